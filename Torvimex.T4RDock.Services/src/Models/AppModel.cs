namespace Torvimex.T4RDock.Models
{
    /// <summary>
    /// An app of the dock as it was extracted for one Revit release.
    /// </summary>
    public class AppModel
    {
        public string AppShortName { get; set; }
        public string Name { get; set; }
        public string RevitVersion { get; set; }
        public string Guid { get; set; }
    }
}
