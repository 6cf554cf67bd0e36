/*
 * Declares asynchronous download of one or several products into app models, with an auto-install
 * flag and an optional update flag that defaults to null.
 */
using Torvimex.T4RDock.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torvimex.T4RDock.Services.Installation
{
    public interface IAppDownloader
    {
        Task<List<AppModel>> DownloadMultipleProducts(List<ProductModel> pack, bool isAutoInstall, bool? isUpdate = null);

        Task<List<AppModel>> DownloadSingleProduct(ProductModel product, bool isAutoInstall, bool? isUpdate = null);
    }
}
