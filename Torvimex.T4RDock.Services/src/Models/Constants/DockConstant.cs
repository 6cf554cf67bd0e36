namespace Torvimex.T4RDock.Models.Constants
{
    /// <summary>
    /// Values the dock shares across its services; the caller sets them.
    /// </summary>
    public static class DockConstant
    {
        /// <summary>
        /// The Revit release the dock works for, e.g. "2023".
        /// </summary>
        public static string CurrentRevitVersion { get; set; }
    }
}
