using Torvimex.T4RDock.Models;
using Torvimex.T4RDock.Services.Logger;
using Torvimex.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;

namespace Torvimex.T4RDock.Services.Installation.GenericTools
{
    /// <summary>
    /// Implements the profile interface itself so that IsToolGeneric can copy a matched profile's
    /// values onto this instance field by field.
    /// </summary>
    public class GenericToolsProvider : IGenericToolsProfile
    {
        /// <summary>
        /// These three values come only from the constructors and are read only by CreateDtxFile.
        /// </summary>
        private string _appShortName;
        private string _appName;
        private string _revitVersion;

        /// <summary>
        /// These three are filled by whichever SetAddinDllData attempt succeeds; if none succeeds,
        /// they keep their earlier values or stay null.
        /// </summary>
        private string _dllFullPath;
        private string _className;
        private string _assemblyName;
        public string AppGuid { get; set; }
        public string PackageGuid { get; set; }
        public string ComponentGuid { get; set; }
        public string Copyright { get; set; }
        public string AddinName { get; set; }
        public string LicenseNameTranslationKey { get; set; }
        public bool RestartAfterInstallRequired { get; set; }



        public void SetAddinDllData(string addinFullPath, out string dllPath)
        {
            // Stays empty unless an attempt succeeds, so an empty result tells the caller that no
            // DLL was found.
            dllPath = string.Empty;

            IsToolGeneric();

            string content = string.Empty;

            // Attempt 1: Check assembly attribute in Addin File
            try
            {
                // Reads the add-in file's Assembly element; any exception, including one for a
                // missing file, is logged below and the next attempt runs.
                content = XmlSerializerUtils.RetrieveXmlElementValue(XmlReader.Create(addinFullPath), "Assembly");

                // Only a path relative to the add-in folder is handled here; an absolute path
                // falls through to the later attempts.
                if (content.StartsWith("."))
                {
                    // Drops only the leading dot and appends the rest by plain string
                    // concatenation: for an add-in at C:\A\x.addin and content ".\Sub\x.dll" this
                    // gives C:\A\Sub\x.dll.
                    string dllFromAssembly = Path.GetDirectoryName(addinFullPath) + content.Substring(1);

                    if (File.Exists(dllFromAssembly))
                    {
                        _dllFullPath = dllFromAssembly;
                        _assemblyName = Path.GetFileName(dllFromAssembly);
                        // The class name is the DLL file name without its extension, x in the
                        // example above.
                        _className = Path.GetFileNameWithoutExtension(dllFromAssembly);

                        dllPath = Path.GetDirectoryName(_dllFullPath);

                        LoggerInternal.WriteLine("InfoId:4dfe710d-c9a3-478b-ac72-4909a4f1d564\nGeneric Library found from add in file");

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerInternal.WriteLine("ErrId:33506d87-0889-4f84-990c-bc991eb6b8f1\nUnexpected error occurred", ex);
            }

            // Attempt 2: Check for dll of same name as the addin file
            try
            {
                // Replace swaps every occurrence of ".addin" in the path, so C:\A\x.addin becomes
                // C:\A\x.dll.
                if (File.Exists(addinFullPath.Replace(".addin", ".dll")))
                {
                    _dllFullPath = addinFullPath.Replace(".addin", ".dll");
                    _assemblyName = Path.GetFileName(_dllFullPath);
                    // Here the class name comes from the add-in file name, which equals the DLL
                    // name because of how the path above was built.
                    _className = Path.GetFileNameWithoutExtension(addinFullPath);

                    dllPath = Path.GetDirectoryName(_dllFullPath);

                    LoggerInternal.WriteLine("InfoId:02ecd516-9d43-4e9f-bb41-43ec01557a05\nGeneric Library found the same path as  add in file");

                    return;
                }
            }
            catch (Exception ex)
            {
                LoggerInternal.WriteLine("ErrId:36cd131e-a8bd-44ab-956f-b95ea8799544\nUnexpected error occurred", ex);
            }

            // Attempt 3: Find assembly based on assembly reference from Addin file
            try
            {
                // Reads the Assembly element again, so this attempt does not depend on how far the
                // first attempt got.
                content = XmlSerializerUtils.RetrieveXmlElementValue(XmlReader.Create(addinFullPath), "Assembly");
                string dllName = Path.GetFileName(content);

                // Path.GetFileName keeps only the last segment, so ".\Sub\x.dll" and "x.dll" both
                // lead to a search for x.dll; the ".dll" suffix check is case-sensitive.
                if (!string.IsNullOrEmpty(dllName) && dllName.EndsWith(".dll"))
                {
                    // Searches the add-in folder and all of its subfolders; when several files
                    // share the name, the first one returned is used.
                    string[] dllMatchedPath = Directory.GetFiles(Path.GetDirectoryName(addinFullPath), dllName, SearchOption.AllDirectories);

                    if (dllMatchedPath.Any())
                    {
                        _dllFullPath = dllMatchedPath.FirstOrDefault();
                        _assemblyName = Path.GetFileName(dllMatchedPath.FirstOrDefault());
                        _className = Path.GetFileNameWithoutExtension(dllMatchedPath.FirstOrDefault());
                        dllPath = Path.GetDirectoryName(_dllFullPath);

                        LoggerInternal.WriteLine("InfoId:ccc9f905-d79b-4436-9665-757f579eed33\nGeneric Library found in the sub directory");

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerInternal.WriteLine("ErrId:85775171-6558-489c-9989-72626c95ef3b\nUnexpected error occurred", ex);
            }

            // Reached only when all three attempts fail; dllPath is still empty at this point.
            LoggerInternal.WriteLine("ErrId:7e1034d9-7738-4669-a06b-e9dee6f3fbb6\nGeneric Library not found");

        }

        /// <summary>
        /// Copies the app's identity from the extracted app; the profile guids are filled in only
        /// later, by IsToolGeneric.
        /// </summary>
        public GenericToolsProvider(AppModel extractedApp)
        {
            _appShortName = extractedApp.AppShortName;
            _appName = extractedApp.Name;
            _revitVersion = extractedApp.RevitVersion;
            AppGuid = extractedApp.Guid;

        }

        public GenericToolsProvider(string appShortName, string name, string revitVersion, string guid)
        {
            _appShortName = appShortName;
            _appName = name;
            _revitVersion = revitVersion;
            this.AppGuid = guid;
        }

        /// <summary>
        /// Returns freshly built profiles for the current version constant on every call.
        /// </summary>
        public List<IGenericToolsProfile> GetToolsList()
        {
            return GenericToolsProfilesProvider.GetGenericToolsData();
        }

        public bool IsToolGeneric()
        {
            bool isToolGeneric = false;

            try
            {
                // Matches on app guid by exact string comparison; a null AppGuid matches nothing,
                // because every profile sets one.
                isToolGeneric = GetToolsList().Any(x => x.AppGuid == this.AppGuid);

                if (isToolGeneric)
                {
                    // Builds the list a second time to fetch the match; the first profile in list
                    // order wins.
                    var tool = GetToolsList().FirstOrDefault(x => x.AppGuid == this.AppGuid);

                    // The package and component guids copied here belong to
                    // DockConstant.CurrentRevitVersion, because GetToolsList builds the profiles
                    // for that value and not for _revitVersion.
                    this.AppGuid = tool.AppGuid;
                    this.ComponentGuid = tool.ComponentGuid;
                    this.PackageGuid = tool.PackageGuid;
                    this.AddinName = tool.AddinName;
                    this.RestartAfterInstallRequired = tool.RestartAfterInstallRequired;
                    this.LicenseNameTranslationKey = tool.LicenseNameTranslationKey;
                    this.Copyright = tool.Copyright;
                }

                return isToolGeneric;

            }
            catch (Exception exception)
            {
                LoggerInternal.WriteLine("ErrId:ad89f036-504f-4bb3-89c8-96edab7c0591\nUnexpected error occurred", exception);
            }

            // Reached only after an exception, and returns whatever the match check had set before
            // it.
            return isToolGeneric;
        }

        public void CreateDtxFile(string path)
        {
            var dtxName = "Package.dtx";
            var fullFilePath = Path.Combine(path, dtxName);
            // Creating and closing the file first leaves it empty, replacing any earlier one, so
            // the appending writer below starts at zero length.
            File.Create(fullFilePath).Close();

            if (File.Exists(fullFilePath))
            {
                using (var sw = new StreamWriter(fullFilePath, true))
                {
                    sw.WriteLine($@"<?xml version=""1.0""?>");
                    // Text fields pass through SecurityElement.Escape, so quotes, ampersands and
                    // angle brackets stay valid inside attributes; the guids are written
                    // unescaped.
                    sw.WriteLine($@"<Package Title=""{SecurityElement.Escape(_appShortName)}"" VersionMinor=""15"" VersionBuild=""11026"">");
                    // VersionMajor keeps the version from its third character on, so "2023" gives
                    // "23", and a version shorter than two characters throws here. A null
                    // PackageGuid is written as an empty Id.
                    sw.WriteLine($@"  <Definition Id=""{PackageGuid}"" Owner=""PELRELIA"" Solution=""Tools 4 Revit"" Name=""{SecurityElement.Escape(_appName)}"" VersionMajor=""{_revitVersion.Substring(2)}"" />");
                    sw.WriteLine($@"  <Parameters>");
                    sw.WriteLine($@"    <Parameter Key=""ContactSupportEmail"" Value=""support@dockvendor.example"" />");
                    sw.WriteLine($@"    <Parameter Key=""CopyrightLabel"" Value=""{SecurityElement.Escape(Copyright)}"" />");
                    sw.WriteLine($@"    <Parameter Key=""ContactResellersUrl"" Value=""www.dockvendor.example"" />");
                    sw.WriteLine($@"    <Parameter Key=""tools4RevitLogo"" Value=""False"" />");
                    sw.WriteLine($@"    <Parameter Key=""ContactWebUrl"" Value=""www.dockvendor.example"" />");
                    sw.WriteLine($@"    <Parameter Key=""LogoFileName"" Value="""" />");
                    sw.WriteLine($@"    <Parameter Key=""RegistrationEmail"" Value=""activate@dockvendor.example"" />");
                    sw.WriteLine($@"    <Parameter Key=""ContactEmail"" Value=""info@dockvendor.example"" />");
                    sw.WriteLine($@"  </Parameters>");
                    sw.WriteLine($@"  <Components>");
                    sw.WriteLine($@"    <Component Title=""{SecurityElement.Escape(_appShortName)}"" VersionMinor=""15"" VersionBuild=""11026"">");
                    sw.WriteLine($@"      <Definition Id=""{ComponentGuid}"" Name=""{SecurityElement.Escape(_appName)}"" VersionMajor=""{_revitVersion.Substring(2)}"" />");
                    sw.WriteLine($@"      <Parameters>");
                    sw.WriteLine($@"        <Parameter Key=""RibbonTabName"" Value=""Not In Use"" />");
                    sw.WriteLine($@"        <Parameter Key=""AppShortName"" Value=""{SecurityElement.Escape(_appShortName)}"" />");
                    // This is the app guid passed at construction; IsToolGeneric only ever
                    // overwrites it with an identical value.
                    sw.WriteLine($@"        <Parameter Key=""AppGuid"" Value=""{AppGuid}"" />");
                    sw.WriteLine($@"        <Parameter Key=""DocableMenuClass"" Value="""" />");
                    sw.WriteLine($@"        <Parameter Key=""ClassName"" Value=""{SecurityElement.Escape(_className)}"" />");
                    sw.WriteLine($@"        <Parameter Key=""Assembly"" Value=""{SecurityElement.Escape(_assemblyName)}"" />");
                    sw.WriteLine($@"        <Parameter Key=""DocableIcon"" Value="""" />");
                    // Status holds the full version, for example Release2023.
                    sw.WriteLine($@"        <Parameter Key=""Status"" Value=""Release{_revitVersion}"" />");
                    sw.WriteLine($@"      </Parameters>");
                    sw.WriteLine($@"    </Component>");
                    sw.WriteLine($@"  </Components>");
                    sw.WriteLine($@"</Package>");
                }
            }
        }

        public void CreateAppIdTxtFile(string path)
        {
            var appIdName = "AppId.txt";
            var fullFilePath = Path.Combine(path, appIdName);
            // Uses the same create-then-append sequence as the package file, so the id file holds
            // only this one write.
            File.Create(fullFilePath).Close();

            if (File.Exists(fullFilePath))
            {
                using (var sw = new StreamWriter(fullFilePath, true))
                {
                    // Writes the component guid and a line break; with no profile match, the file
                    // holds only the line break.
                    sw.WriteLine(this.ComponentGuid);
                }
            }
        }

    }

}
