/*
 * Exercises the services library inside a fresh temp folder per test instance, which Dispose
 * deletes with everything below it. The tests cover profile GUIDs chosen by
 * DockConstant.CurrentRevitVersion, matching a provider to a known profile, finding a tool's
 * library folder from an .addin file, writing Package.dtx and AppId.txt, uninstalling from an
 * InstallInfo record and pruning older version folders. The release value is static, so each test
 * that needs it sets it itself rather than relying on test order. The uninstall test writes to the
 * current user's registry and undoes that in a finally block.
 */
using Ac.Dock.AppRemover.Model;
using Ac.Dock.AppRemover.Model.Install;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Torvimex.T4RDock.Models;
using Torvimex.T4RDock.Models.Constants;
using Torvimex.T4RDock.Services.Installation;
using Torvimex.T4RDock.Services.Installation.GenericTools;
using Torvimex.T4RDock.Services.Installation.GenericTools.Profiles;
using Xunit;

namespace Torvimex.T4RDock.Tests
{
    /// <summary>
    /// The jobs of the services library, through its own classes.
    /// </summary>
    public class ServicesTests : IDisposable
    {
        /// <summary>
        /// App GUID of one known profile; tests pass it to get that profile's package and component
        /// GUIDs.
        /// </summary>
        private const string PelvodorAppGuid = "62822f68-62c9-4dcd-ad85-5e8c8359e6a1";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and cannot
        /// see another's files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "T4RDockTests", Guid.NewGuid().ToString("N"));

        public ServicesTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Paths are relative to the test folder; missing parent folders are created first, and the
        /// default content gives an empty file.
        /// </summary>
        private string WriteFile(string relativePath, string content = "")
        {
            string path = Path.Combine(_root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// A minimal manifest with one Application add-in whose Assembly element holds the given
        /// path verbatim, so tests can pass relative, rooted or missing paths.
        /// </summary>
        private string WriteAddin(string relativePath, string assembly)
        {
            return WriteFile(relativePath, "<RevitAddIns><AddIn Type=\"Application\"><Assembly>" + assembly + "</Assembly></AddIn></RevitAddIns>");
        }

        [Fact]
        public void ProfilesCarryTheGuidsOfTheCurrentRevitVersion()
        {
            // Profile GUIDs are read for the release set at call time, so the value is set before
            // each call.
            DockConstant.CurrentRevitVersion = "2023";
            List<IGenericToolsProfile> profiles = GenericToolsProfilesProvider.GetGenericToolsData();

            Assert.Equal(3, profiles.Count);
            // The profile is picked by type, not by its position in the list.
            IGenericToolsProfile pelvodor = profiles.OfType<GenericToolProfilePelvodorIcs>().Single();
            Assert.Equal(PelvodorAppGuid, pelvodor.AppGuid);
            Assert.Equal("b25bb0d5-c175-43d4-93e3-aa640f378592", pelvodor.PackageGuid);
            Assert.Equal("6bc8fd38-c54c-4238-92fc-69de90a52d18", pelvodor.ComponentGuid);

            // For this release no profile has GUIDs; the ?? gives null only when both the package
            // and the component GUID are null.
            DockConstant.CurrentRevitVersion = "2019";
            Assert.All(GenericToolsProfilesProvider.GetGenericToolsData(), p => Assert.Null(p.PackageGuid ?? p.ComponentGuid));
        }

        [Fact]
        public void IsToolGenericCopiesTheKnownProfile()
        {
            DockConstant.CurrentRevitVersion = "2024";
            // The AppModel's Guid matches a known profile, so the values asserted below are that
            // profile's.
            var provider = new GenericToolsProvider(new AppModel { AppShortName = "Tools", Name = "Suite", RevitVersion = "2024", Guid = "06e0ca9d-18ed-43e8-9eb7-db1a3110dd8a" });

            Assert.True(provider.IsToolGeneric());
            Assert.Equal("bb9b468e-dfe4-4cc3-b70b-113b2b408e1f", provider.PackageGuid);
            Assert.Equal("41bffcf6-6bbb-416e-a5f6-37750910f8df", provider.ComponentGuid);
            Assert.Equal("RevitTools.addin", provider.AddinName);
            Assert.Equal("labelValrizoLicense", provider.LicenseNameTranslationKey);
            Assert.True(provider.RestartAfterInstallRequired);
            Assert.Equal("Copyright © 2022 Ixsato Systems CZ s.r.o.", provider.Copyright);

            // A fresh random GUID matches no profile, so the check is false and ComponentGuid
            // stays null.
            var unknown = new GenericToolsProvider("X", "X", "2024", Guid.NewGuid().ToString());
            Assert.False(unknown.IsToolGeneric());
            Assert.Null(unknown.ComponentGuid);
        }

        [Fact]
        public void SetAddinDllDataFindsTheLibraryByEachWay()
        {
            var provider = new GenericToolsProvider("X", "X", "2023", PelvodorAppGuid);
            string dllPath;

            // Case one: the relative Assembly path exists beside the .addin, so its folder one/Lib
            // is returned.
            WriteFile("one/Lib/A.dll");
            provider.SetAddinDllData(WriteAddin("one/t.addin", "./Lib/A.dll"), out dllPath);
            Assert.Equal(Path.Combine(_root, "one", "Lib"), dllPath);

            // Case two: the named library is missing, but a .dll with the .addin's own name sits
            // beside it, giving the .addin's folder.
            WriteFile("two/Tool.dll");
            provider.SetAddinDllData(WriteAddin("two/Tool.addin", "Missing.dll"), out dllPath);
            Assert.Equal(Path.Combine(_root, "two"), dllPath);

            // Case three: the rooted path does not exist, yet B.dll two levels below the .addin's
            // folder is found and its folder returned.
            WriteFile("three/sub/deep/B.dll");
            provider.SetAddinDllData(WriteAddin("three/t.addin", "/nowhere/B.dll"), out dllPath);
            Assert.Equal(Path.Combine(_root, "three", "sub", "deep"), dllPath);

            // Case four: no library anywhere, so the out value is the empty string rather than
            // null.
            provider.SetAddinDllData(WriteAddin("four/t.addin", "./Missing.dll"), out dllPath);
            Assert.Equal(string.Empty, dllPath);
        }

        [Fact]
        public void RegistrationFilesReplaceOlderOnesWithTheToolsData()
        {
            DockConstant.CurrentRevitVersion = "2023";
            var provider = new GenericToolsProvider("ICS", "Classifier", "2023", PelvodorAppGuid);
            string dllPath;
            WriteFile("app/Lib/Ics.dll");
            provider.SetAddinDllData(WriteAddin("app/t.addin", "./Lib/Ics.dll"), out dllPath);
            // The 5000-character old files are longer than the new content, so the asserts only
            // pass if the files are replaced rather than overwritten in place, which would leave
            // old bytes at the end.
            string stale = new string('x', 5000);
            WriteFile("app/Lib/Package.dtx", stale);
            WriteFile("app/Lib/AppId.txt", stale);

            // Both files go into the library folder that SetAddinDllData returned.
            provider.CreateDtxFile(dllPath);
            provider.CreateAppIdTxtFile(dllPath);

            // AppId.txt holds just the component GUID followed by a newline.
            Assert.Equal("6bc8fd38-c54c-4238-92fc-69de90a52d18" + Environment.NewLine, File.ReadAllText(Path.Combine(dllPath, "AppId.txt")));
            XElement package = XElement.Load(Path.Combine(dllPath, "Package.dtx"));
            Assert.Equal("b25bb0d5-c175-43d4-93e3-aa640f378592", (string)package.Element("Definition").Attribute("Id"));
            Assert.Equal("23", (string)package.Element("Definition").Attribute("VersionMajor"));
            XElement component = package.Element("Components").Element("Component");
            Assert.Equal("6bc8fd38-c54c-4238-92fc-69de90a52d18", (string)component.Element("Definition").Attribute("Id"));
            // Reads the Value attribute of the one child of parent's Parameters element whose Key
            // equals key; Single throws if there is none or more than one.
            Func<XElement, string, string> parameter = (parent, key) => (string)parent.Element("Parameters").Elements().Single(e => (string)e.Attribute("Key") == key).Attribute("Value");
            Assert.Equal("Copyright ©  2022 PelreLia", parameter(package, "CopyrightLabel"));
            // ClassName is the library's file name without extension, and Assembly is the bare
            // file name without any folder.
            Assert.Equal("Ics", parameter(component, "ClassName"));
            Assert.Equal("Ics.dll", parameter(component, "Assembly"));
            Assert.Equal(PelvodorAppGuid, parameter(component, "AppGuid"));
        }

        [Fact]
        public void UninstallRemovesWhatTheRecordNames()
        {
            RegistryKey user = Registry.CurrentUser;
            // Decides the cleanup: if the parent key existed before, only the test's app key is
            // removed, otherwise the whole parent key that this test created.
            bool dockKeyExisted = user.OpenSubKey(@"Software\Torvimex") != null;
            string appKey = RegistyConstants.PathToKeys + @"\T4RDockTestApp";
            // Creates an app key under the dock key, a vendor key chain named in the record, and
            // an unrelated vendor key that must survive.
            user.CreateSubKey(appKey + @"\Settings").Close();
            user.CreateSubKey(@"Software\T4RDockTestVendor\Tools").Close();
            user.CreateSubKey(@"Software\T4RDockTestOtherVendor").Close();
            try
            {
                // A recorded file, an unrecorded file whose folder must stay, and empty nested
                // folders that uninstall is expected to prune.
                string copied = WriteFile("App/bin/a.dll");
                string kept = WriteFile("App/keep/user.txt");
                Directory.CreateDirectory(Path.Combine(_root, "App", "empty", "deeper"));
                var info = new InstallInfo
                {
                    CopiedFiles = { copied },
                    UsedRootFolders = { Path.Combine(_root, "App") },
                    AddedRegistryKeys = { "T4RDockTestApp" },
                    UsedRootRegistryKeys = { "Software", "T4RDockTestVendor", "Tools" }
                };
                // The record sits in a version subfolder, so finding it from the version folder
                // needs a search of subfolders.
                string infoPath = WriteFile("version/1.0/InstallInfo.xml");
                // File.Create truncates the empty file WriteFile made before the record is
                // serialised into it.
                using (var stream = File.Create(infoPath))
                {
                    new XmlSerializer(typeof(InstallInfo)).Serialize(stream, info);
                }

                Assert.Equal(new[] { copied }, new UninstallService(infoPath, null).Info.CopiedFiles);
                // The given path is not XML, so the asserts below can only pass if the record is
                // found under the folder passed as the second argument.
                var service = new UninstallService(WriteFile("broken.xml", "not xml"), Path.Combine(_root, "version"));
                service.UninstallApp(null, false);

                // Afterwards the recorded file and its emptied folder are gone, along with the
                // empty folders, while the unrecorded file remains; the app key and the recorded
                // vendor key are deleted and the unrelated vendor key is kept.
                Assert.False(File.Exists(copied));
                Assert.False(Directory.Exists(Path.Combine(_root, "App", "bin")));
                Assert.False(Directory.Exists(Path.Combine(_root, "App", "empty")));
                Assert.True(File.Exists(kept));
                Assert.Null(user.OpenSubKey(appKey));
                Assert.Null(user.OpenSubKey(@"Software\T4RDockTestVendor"));
                Assert.NotNull(user.OpenSubKey(@"Software\T4RDockTestOtherVendor"));
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw when a key is already gone, as
                // happens after a passing run.
                user.DeleteSubKeyTree(dockKeyExisted ? appKey : @"Software\Torvimex", false);
                user.DeleteSubKeyTree(@"Software\T4RDockTestVendor", false);
                user.DeleteSubKeyTree(@"Software\T4RDockTestOtherVendor", false);
            }
        }

        [Fact]
        public void OlderVersionFoldersAreRemoved()
        {
            // Addins holds two versions of the app plus an alternate folder; Single holds only one
            // older version.
            WriteFile("Addins/Dock/2023/App/5.1.3/old.dll");
            WriteFile("Addins/Dock/2023/App/5.1.4/new.dll");
            Directory.CreateDirectory(Path.Combine(_root, "Addins", "Alt"));
            WriteFile("Single/Dock/2023/App/4.0.0/only.dll");

            // With 5.1.4 current, folder 5.1.3 is removed and so is the alternate folder named by
            // the last argument.
            UninstallService.GetOlderVersionFoldersAndRemove(Path.Combine(_root, "Addins"), "Dock", "2023", "App", "5.1.4", "Alt");
            // With null as that argument, the lone 4.0.0 folder is left in place even though it is
            // older than 5.1.4.
            UninstallService.GetOlderVersionFoldersAndRemove(Path.Combine(_root, "Single"), "Dock", "2023", "App", "5.1.4", null);

            Assert.Equal(new[] { "5.1.4" }, Directory.GetDirectories(Path.Combine(_root, "Addins", "Dock", "2023", "App")).Select(Path.GetFileName));
            Assert.False(Directory.Exists(Path.Combine(_root, "Addins", "Alt")));
            Assert.True(Directory.Exists(Path.Combine(_root, "Single", "Dock", "2023", "App", "4.0.0")));
        }
    }
}
