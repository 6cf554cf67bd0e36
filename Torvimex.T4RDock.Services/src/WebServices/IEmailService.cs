using System.Net;

namespace Torvimex.T4RDock.Services.WebServices
{
    /// <summary>
    /// Sends data to a URL and returns the raw HTTP response to the caller.
    /// </summary>
    public interface IEmailService
    {
        /// <summary>
        /// Method will send email to chosen
        /// Url and return it´s object
        /// </summary>
        HttpWebResponse SendEmail(string url, object data);
	}
}
