/*
 * Declares installation of one or several products, or of their updates, with each call returning
 * the resulting app models.
 */
using System.Collections.Generic;
using Torvimex.T4RDock.Models;

namespace Torvimex.T4RDock.Services.Installation
{
    public interface IAppInstaller
    {
        List<AppModel> InstallProduct(ProductModel pack);

        List<AppModel> InstallMultipleProducts(IEnumerable<ProductModel> products);

        List<AppModel> InstallProductUpdate(ProductModel pack);

        List<AppModel> InstallMultipleProductUpdates(List<ProductModel> products);
    }
}
