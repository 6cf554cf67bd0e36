using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Ac.Dock.AppRemover.Model.Install
{
    /// <summary>
    /// The record of one install: what it copied and which folders and registry keys it used. It is
    /// kept as XML in a file named InstallInfo.xml.
    /// </summary>
    public class InstallInfo
    {
        public List<string> CopiedFiles = new List<string>();
        public List<string> UsedRootFolders = new List<string>();
        public List<string> AddedRegistryKeys = new List<string>();
        public List<string> UsedRootRegistryKeys = new List<string>();

        /// <summary>
        /// Null when there is no file at path; a file that cannot be read gives null with
        /// ignoreErrors, and throws without it.
        /// </summary>
        public static InstallInfo Load(string path, bool ignoreErrors, out string loadedPath)
        {
            loadedPath = null;
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    var info = (InstallInfo)new XmlSerializer(typeof(InstallInfo)).Deserialize(stream);
                    loadedPath = path;
                    return info;
                }
            }
            catch
            {
                if (!ignoreErrors)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Loads the first InstallInfo.xml found in folder or its subfolders, or gives null.
        /// </summary>
        public static InstallInfo LookupForInfo(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return null;
            }

            string infoPath = Directory.GetFiles(folder, "InstallInfo.xml", SearchOption.AllDirectories).FirstOrDefault();
            string loadedPath;
            return infoPath == null ? null : Load(infoPath, true, out loadedPath);
        }
    }
}
