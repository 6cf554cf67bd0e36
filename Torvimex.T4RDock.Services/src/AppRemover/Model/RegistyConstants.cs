namespace Ac.Dock.AppRemover.Model
{
    /// <summary>
    /// Where the dock keeps its registry keys.
    /// </summary>
    public static class RegistyConstants
    {
        /// <summary>
        /// The key under which each installed app has its own key.
        /// </summary>
        public const string PathToKeys = @"Software\Torvimex\T4RDock";
    }
}
