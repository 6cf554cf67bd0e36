using Microsoft.Win32;

namespace Torvimex.T4RDock.Services.Utils
{
    /// <summary>
    /// Opens registry keys for the services.
    /// </summary>
    public static class RegistryUtils
    {
        public static RegistryKey GetBaseRegisterKey(RegistryHive hive)
        {
            return RegistryKey.OpenBaseKey(hive, RegistryView.Default);
        }
    }
}
