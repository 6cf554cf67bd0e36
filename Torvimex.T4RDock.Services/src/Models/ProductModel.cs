namespace Torvimex.T4RDock.Models
{
    /// <summary>
    /// A product that the dock downloads and installs.
    /// </summary>
    public class ProductModel
    {
    }
}
