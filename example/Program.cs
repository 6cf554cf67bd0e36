/*
 * Command-line tool that takes an .addin file, an app GUID and a release, builds a
 * GenericToolsProvider from them, finds the tool's library folder through the .addin, writes the
 * two registration files there and prints the folder, component GUID and translated licence name.
 * Exit code 2 means a wrong argument count, 1 means no library folder was found, and 0 means
 * success.
 */
using System;
using System.IO;
using Torvimex.T4RDock.Models.Constants;
using Torvimex.T4RDock.Mui;
using Torvimex.T4RDock.Services.Installation.GenericTools;

namespace Torvimex.T4RDock.Example
{
    /// <summary>
    /// Registers a tool the way the dock does: finds its library from the .addin file and writes
    /// Package.dtx and AppId.txt beside it.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Torvimex.T4RDock.Example.exe ADDIN_FILE APP_GUID REVIT_VERSION");
                return 2;
            }

            // Set before the provider is built, since the tests show profile data depends on this
            // static release value.
            DockConstant.CurrentRevitVersion = args[2];
            string toolName = Path.GetFileNameWithoutExtension(args[0]);
            var provider = new GenericToolsProvider(toolName, toolName, args[2], args[1]);
            string dllPath;
            provider.SetAddinDllData(args[0], out dllPath);
            if (string.IsNullOrEmpty(dllPath))
            {
                Console.Error.WriteLine("No library found for " + args[0]);
                return 1;
            }

            provider.CreateDtxFile(dllPath);
            provider.CreateAppIdTxtFile(dllPath);
            Console.WriteLine("Folder: " + dllPath);
            Console.WriteLine("ComponentGuid: " + provider.ComponentGuid);
            // The key doubles as the fallback, so an untranslated key prints as itself.
            Console.WriteLine("Licence: " + MuiHelper.TranslateText(provider.LicenseNameTranslationKey, provider.LicenseNameTranslationKey));
            return 0;
        }
    }
}
