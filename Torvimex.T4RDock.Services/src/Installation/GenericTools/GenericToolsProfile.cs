using Torvimex.T4RDock.Services.Installation.GenericTools.Profiles;
using System.Collections.Generic;
using System.Linq;

namespace Torvimex.T4RDock.Services.Installation.GenericTools
{
    /// <summary>
    /// The IGenericToolsProfile interface represents a generic tools profile that provides information about a specific tool. Descendants of the interface should properly set the guids.
    /// </summary>
    public interface IGenericToolsProfile
    {
        string AppGuid { get; set; }
        string PackageGuid { get; set; }
        string ComponentGuid { get; set; }
        string Copyright { get; set; }
        string AddinName { get; set; }
        string LicenseNameTranslationKey { get; set; }
        bool RestartAfterInstallRequired { get; set; }
    }

    public class GenericToolsProfileBase : IGenericToolsProfile
    {
        public string AppGuid { get; set; }
        public string PackageGuid { get; set; }
        public string ComponentGuid { get; set; }
        public string Copyright { get; set; }
        public string AddinName { get; set; }
        public string LicenseNameTranslationKey { get; set; }
        public bool RestartAfterInstallRequired { get; set; }
        private List<GenericToolGuidsModel> _guidList = new List<GenericToolGuidsModel>();

        public GenericToolsProfileBase(string revitVersion, List<GenericToolGuidsModel> guidList)
        {
            // Runs during construction, before any derived constructor body, so a derived class
            // can set its own fields only after the guid lookup is done.
            SetGuidsForCurrentRevitVersion(revitVersion, guidList);
        }

        public void SetGuidsForCurrentRevitVersion(string revitVersion, List<GenericToolGuidsModel> guidList)
        {
            // Exact, case-sensitive match on the version string; if the table holds two entries
            // for one version, the first one wins.
            GenericToolGuidsModel genericToolGuidsModel = guidList.FirstOrDefault(x => x.RevitVersion == revitVersion);
            // With no match, for example "2025" against a table ending at "2024", both guids keep
            // their values, which are null on a fresh instance.
            if (genericToolGuidsModel != null)
            {
                PackageGuid = genericToolGuidsModel.PackageGuid;
                ComponentGuid = genericToolGuidsModel.ComponentGuid;
            }
        }
    }

    /// <summary>
    /// The <c>GenericToolsProfilesProvider</c> class represents a provider for generic tools profiles.
    /// </summary>
    public static class GenericToolsProfilesProvider
    {
        public static List<IGenericToolsProfile> GetGenericToolsData()
        {
            // Every call builds new instances, so a change made to one returned profile is not
            // seen by the next call.
            return new List<IGenericToolsProfile>
            {
                new GenericToolProfileIxsatoExternalApp2(Torvimex.T4RDock.Models.Constants.DockConstant.CurrentRevitVersion),
                new GenericToolProfileValrizoT4RBronzeSilverSuite(Torvimex.T4RDock.Models.Constants.DockConstant.CurrentRevitVersion),
                new GenericToolProfilePelvodorIcs(Torvimex.T4RDock.Models.Constants.DockConstant.CurrentRevitVersion)
            };
        }
    }
}
