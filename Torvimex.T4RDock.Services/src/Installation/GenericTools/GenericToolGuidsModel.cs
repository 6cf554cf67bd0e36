/*
 * One version key with its package and component guids; profiles pick an entry by exact version
 * string.
 */
namespace Torvimex.T4RDock.Services.Installation.GenericTools
{
    public class GenericToolGuidsModel
    {
        public string RevitVersion { get; set; }
        public string PackageGuid { get; set; }
        public string ComponentGuid { get; set; }
    }
}
