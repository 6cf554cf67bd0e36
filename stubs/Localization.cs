// Stand-in for the maker's Ac.Mui localisation library, which can't be had: only the members the
// dock calls, written from its callers. Strings come from an assembly's embedded .resources.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Ac.Mui
{
    /// <summary>
    /// Looks up translated strings in an assembly's resources for the current UI culture.
    /// </summary>
    public static class Localization
    {
        private const string ResourcesExtension = ".resources";

        /// <summary>
        /// The string for key from the assembly's embedded resources, else defaultValue.
        /// </summary>
        public static string GetString(Assembly assembly, string key, string defaultValue)
        {
            foreach (string resourceName in assembly.GetManifestResourceNames().Where(n => n.EndsWith(ResourcesExtension)))
            {
                var resourceManager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ResourcesExtension.Length), assembly);
                string value = resourceManager.GetString(key, CultureInfo.CurrentUICulture);
                if (value != null)
                {
                    return value;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The string for key from the calling assembly's resources, else defaultValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue)
        {
            return GetString(Assembly.GetCallingAssembly(), key, defaultValue);
        }

        /// <summary>
        /// The string for key from the calling assembly's resources, else the key itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return GetString(Assembly.GetCallingAssembly(), key, key);
        }
    }
}
