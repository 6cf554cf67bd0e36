/*
 * Reverses an installation from its recorded install info. Copied files are deleted first, then
 * the recorded root folders are pruned of empty directories, then the recorded registry keys are
 * removed along with root keys left without subkeys. The constructors load or receive that info,
 * and UninstallApp does nothing when none was found. Failures are logged per item: file deletion
 * always continues, while the folder and registry steps stop at the first failure and record an
 * error message. A static helper separately removes older version folders of a tool.
 */
using Ac.Dock.AppRemover.Model.Install;
using Ac.Logging;
using Torvimex.T4RDock.Services.Logger;
using Torvimex.T4RDock.Services.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace Torvimex.T4RDock.Services.Installation
{
    public class UninstallService
    {
        /// <summary>
        /// Public so callers can check whether loading found anything; every uninstall step reads
        /// its lists from here.
        /// </summary>
        public InstallInfo Info;
        private string ErrorMessage;

        public UninstallService()
        {
        }
       
        /// <summary>
        /// Tries the given info file first, and searches the installed version folder only when
        /// loading returned null and a folder was given.
        /// </summary>
        public UninstallService(string pathToUninstallInfo, string installedAppVersionFolder)
        {
            string path;
            this.Info = InstallInfo.Load(pathToUninstallInfo, true, out path);
            if(this.Info == null && !string.IsNullOrWhiteSpace(installedAppVersionFolder))
            {
                this.Info = InstallInfo.LookupForInfo(installedAppVersionFolder);
            }
        }

        public UninstallService(InstallInfo installInfo)
        {
            this.Info = installInfo;
        }
        /// <summary>
        /// Order matters: files go first so that the folder pass, which removes only empty
        /// directories, can find them empty.
        /// </summary>
        public void UninstallApp(List<string> foldersToDelete, bool localMachineMode)
        {
            if (Info != null)
            {
                // Set to false, so the folder and registry steps stop at their first failure.
                bool ignoreErrors = false;

                DeleteCopiedFiles();
                DeleteUsedRootFolders(ignoreErrors);
                DeleteRegistryInformation(ignoreErrors, localMachineMode, this.Info.AddedRegistryKeys, this.Info.UsedRootRegistryKeys);

                CommonMemLog.WriteLine(@".UnInstall() completing.");
            }
        }

        /// <summary>
        /// Each file is handled on its own: a missing file is skipped silently, and a failed delete
        /// is logged without stopping the loop.
        /// </summary>
        private void DeleteCopiedFiles()
        {
            foreach (string copiedFile in this.Info.CopiedFiles)
            {
                try
                {
                    if(File.Exists(copiedFile))
                    {
                        File.Delete(copiedFile);
                        CommonMemLog.WriteLine(@".DeleteCopiedFiles() deleted file '" + copiedFile + @"'.");
                    }
                }
                catch (Exception exception)
                {
                    LoggerInternal.WriteLine("ErrId:b24ca864c77d4502a8d9814e7310b370\nUnexpected error occurred.\nDeleteCopiedFiles() failed to delete file "+ copiedFile, exception);
                    CommonMemLog.WriteLine(@".DeleteCopiedFiles() failed to delete file '" + copiedFile + @"'.");
                    CommonMemLog.WriteLine(@".DeleteCopiedFiles() exception "+exception.ToString()+".");
                }
            }
        }

        /// <summary>
        /// Returns the first non-Completed result and skips the remaining root folders; returns
        /// Completed when the list is empty.
        /// </summary>
        private InstallResult DeleteUsedRootFolders(bool ignoreErrors)
        {
            CommonMemLog.WriteLine(@".DeleteUsedRootFolders('" + ignoreErrors + @"').");

            foreach (string usedRootFolder in this.Info.UsedRootFolders)
            {
                var resultCode = DeleteEmptyFolders(usedRootFolder, ignoreErrors);

                if (resultCode != InstallResult.Completed)
                {
                    return resultCode;
                }
            }
            return InstallResult.Completed;
        }

        /// <summary>
        /// Prunes bottom-up: subfolders are visited first, so a folder becomes deletable once all
        /// of its subtrees are gone. For root\a\b with no files anywhere, b, then a, then root are
        /// deleted; if b holds a file, none of the three is deleted.
        /// </summary>
        private InstallResult DeleteEmptyFolders(string path, bool ignoreErrors)
        {
            CommonMemLog.WriteLine(@".DeleteEmptyFolders('" + path + @"','" + ignoreErrors + @"').");

            try
            {
                // A path that no longer exists skips both the recursion and the delete check, and
                // counts as Completed.
                if (Directory.Exists(path))
                {
                    string[] subFolders = Directory.GetDirectories(path);
                    foreach (string subFolder in subFolders)
                    {
                        // A failure deep in one subtree aborts the sibling subfolders that follow
                        // it.
                        InstallResult resultCode = DeleteEmptyFolders(subFolder, ignoreErrors);
                        if (resultCode != InstallResult.Completed)
                        {
                            return resultCode;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LoggerInternal.WriteLine("ErrId:98e8216a4f2f475391eaa15da2f4be77\nUnexpected error occurred\nError deleting file - " + path, exception);
                // With ignoreErrors true, a failed listing is only logged, and the method still
                // tries to delete this folder.
                if (!ignoreErrors)
                {
                    this.ErrorMessage = String.Format("Error deleting file - {0} . Error message - {1}", path, exception.Message);
                    return InstallResult.Failed;
                }
            }

            try
            {
                // Files or any remaining subfolder keep the folder in place; the non-recursive
                // delete below never removes content.
                if (Directory.Exists(path) && Directory.GetFiles(path).Length == 0 && Directory.GetDirectories(path).Length == 0)
                {
                    Directory.Delete(path, false);
                    CommonMemLog.WriteLine(@".DeleteEmptyFolders() deleted folder '" + path + @"'.");
                }
            }
            catch (Exception exception)
            {
                LoggerInternal.WriteLine("ErrId:39ff9f7eeeb340c0b81d8546f2463f13\nUnexpected error occurred\n.DeleteEmptyFolders() failed to delete folder " + path, exception);
                CommonMemLog.WriteLine(@".DeleteEmptyFolders() failed to delete folder '" + path + @"'.");
                CommonMemLog.WriteLine(@".DeleteEmptyFolders() exception " + exception.ToString() + @".");
                // Records a message and fails only when errors are not ignored; otherwise the
                // folder stays and Completed is returned.
                if (!ignoreErrors)
                {
                    this.ErrorMessage = String.Format("Error deleting file - {0} . Error message - {1}", path, exception.Message);
                    return InstallResult.Failed;
                }
            }
            return InstallResult.Completed;
        }
      
        /// <summary>
        /// Works in two passes against the chosen hive: explicit keys under the app keys path are
        /// removed with their subtrees, then the root key chain is trimmed from the deepest key
        /// without subkeys upward.
        /// </summary>
        public InstallResult DeleteRegistryInformation(bool ignoreErrors, bool localMachineMode,List<string> deleteKeys, List<string> usedRootRegistryKeys)
        {
            CommonMemLog.WriteLine(@".DeleteRegistryInformation('" + ignoreErrors + @"').");
            Microsoft.Win32.RegistryKey baseRegister = RegistryUtils.GetBaseRegisterKey(localMachineMode ? Microsoft.Win32.RegistryHive.LocalMachine : Microsoft.Win32.RegistryHive.CurrentUser);
            // Declared outside the loop so the catch block can log the key that failed.
            string registryKey;
            if (deleteKeys != null && deleteKeys.Count > 0)
            {
                
                foreach (string key in deleteKeys)
                {
                    registryKey = Ac.Dock.AppRemover.Model.RegistyConstants.PathToKeys + @"\" + key;
                    try
                    {
                        // Opened only to test that the key exists and closed before the delete; a
                        // key that does not exist is skipped without error.
                        var existingKey = baseRegister.OpenSubKey(registryKey);
                        if (existingKey != null)
                        {
                            existingKey.Close();
                            baseRegister.DeleteSubKeyTree(registryKey);
                            CommonMemLog.WriteLine(@".DeleteRegistryInformation() deleted key '" + registryKey + @"'.");
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerInternal.WriteLine("ErrId:98d9008805f244d2ae1b47a7b1f6576a\nUnexpected error occurred\nDeleteRegistryInformation() failed to delete registry key " + registryKey, exception);
                        if (!ignoreErrors)
                        {
                            CommonMemLog.WriteLine(@".DeleteRegistryInformation() failed to delete registry key '" + registryKey + @"'.");
                            CommonMemLog.WriteLine(@".DeleteRegistryInformation() exception " + exception.ToString() + @".");
                            this.ErrorMessage = String.Format("Error deleting registry key - {0} . Error message - {1}", registryKey, exception.Message);
                            return InstallResult.Failed;
                        }
                    }
                }
            }

            if(usedRootRegistryKeys != null && usedRootRegistryKeys.Count > 0)
            {
                string path = "";
                // Restarts the walk from the top after every deletion, and ends after a full walk
                // deletes nothing, because path is reset to empty only on success.
                while (string.IsNullOrEmpty(path))
                {
                    foreach (var usedRootKey in usedRootRegistryKeys)
                    {
                        // Builds the chain one level at a time: for keys A, B, C the paths tried
                        // are A, then A\B, then A\B\C.
                        path = Path.Combine(path, usedRootKey);
                        var openedKey = baseRegister.OpenSubKey(path, Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);
                        // A key counts as empty when it exists and has no subkeys; any values it
                        // holds do not keep it.
                        var isEmptyKey = openedKey != null && openedKey.SubKeyCount == 0;
                        openedKey?.Close();
                        if (isEmptyKey)
                        {
                            try
                            {
                                baseRegister.DeleteSubKeyTree(path);
                                CommonMemLog.WriteLine(@".DeleteRegistryInformation() deleted key '" + path + @"'.");
                                // Example for A\B\C where C has no subkeys and A and B have no
                                // others: the first walk deletes A\B\C, the next deletes A\B, the
                                // next deletes A, and a final walk finds nothing and stops.
                                path = "";
                                break;
                            }
                            catch (Exception exception)
                            {
                                LoggerInternal.WriteLine("ErrId:d2829936e7d448fb86d63ff5d999700c\nUnexpected error occurred\nDeleteRegistryInformation() failed to delete registry key " + path, exception);
                                // With errors ignored, a failed delete leaves path set, and the
                                // walk moves on to the next deeper key.
                                if (!ignoreErrors)
                                {
                                    CommonMemLog.WriteLine(@".DeleteRegistryInformation() failed to delete registry key '" + path + @"'.");
                                    CommonMemLog.WriteLine(@".DeleteRegistryInformation() exception " + exception.ToString() + @".");
                                    this.ErrorMessage = String.Format("Error deleting registry key - {0} . Error message - {1}", path, exception.Message);
                                    return InstallResult.Failed;
                                }
                            }
                        }
                    }
                }
            }
            
            return InstallResult.Completed;
        }

        /// <summary>
        /// This function checks if there are older versions of the Tools4BimDock inside the Tools4BimDock folder and if yes tries to remove it
        /// </summary>
        /// <param name="rootFolder">
        /// C:\ProgramData\Autodesk\Revit\Addins e.g.
        /// </param>
        /// <param name="toolsFolder">
        /// Tools4BimDock
        /// </param>
        /// <param name="revitVersion">
        /// 2023
        /// </param>
        /// <param name="appName">
        /// Tools4Revit
        /// </param>
        /// <param name="productVersion">
        /// 5.1.4
        /// </param>
        public static void GetOlderVersionFoldersAndRemove(string rootFolder, string toolsFolder, string revitVersion,string appName, string productVersion, string toolFolderAlternative)
        {
            try
            {
                string folderPath = Path.Combine(rootFolder, toolsFolder, revitVersion, appName);

                if(Directory.Exists(folderPath))
                {
                    var listDirectories = Directory.GetDirectories(folderPath);
                    // Acts only when more than one subfolder exists, so a lone subfolder is kept
                    // even if its name differs from productVersion.
                    if(listDirectories != null && listDirectories.Length > 1)
                    {
                        foreach (var dir in listDirectories)
                        {
                            try
                            {
                                DirectoryInfo directoryInfo = new DirectoryInfo(dir);
                                // Names are compared exactly and case-sensitively: with subfolders
                                // 5.1.3 and 5.1.4 and productVersion 5.1.4, only 5.1.3 and its
                                // contents are deleted.
                                if (directoryInfo != null && directoryInfo.Name != productVersion && Directory.Exists(dir))
                                {
                                    // deletes also non empty folders
                                    Directory.Delete(dir, true);
                                }
                            }
                            catch { }
                        }
                    }

                    // Checked only when the main tool folder exists; failures in this block are
                    // swallowed, like every other failure in the method.
                    if (!string.IsNullOrWhiteSpace(toolFolderAlternative))
                    {
                        try
                        {
                            string folderPathAlternative = Path.Combine(rootFolder, toolFolderAlternative);

                            if (Directory.Exists(folderPathAlternative))
                            {
                                var directoriesListAlternative = Directory.GetDirectories(folderPathAlternative);

                                // If the alternative folder has subfolders, only its version and
                                // app folder is targeted; otherwise the alternative folder itself
                                // is.
                                if (directoriesListAlternative.Length > 0)
                                {
                                    string appFolderPathAlternative = Path.Combine(folderPathAlternative, revitVersion, appName);

                                    if (Directory.Exists(appFolderPathAlternative))
                                    {
                                        // Non-recursive, so this removes the folder only when it
                                        // is empty; otherwise the exception is swallowed.
                                        Directory.Delete(appFolderPathAlternative);
                                    }
                                }
                                else
                                {
                                    // Also non-recursive, so it succeeds only when the folder
                                    // holds no files either.
                                    Directory.Delete(folderPathAlternative);
                                }

                            }
                        }
                        catch { }
                    }

                }
            }
            catch { }
        }
        
    }
}
