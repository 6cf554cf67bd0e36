using System.Collections.Generic;

namespace Torvimex.T4RDock.Services.Installation.GenericTools.Profiles
{


    /// <summary>
    /// Profile whose add-in needs no restart after installation.
    /// </summary>
    public class GenericToolProfilePelvodorIcs : GenericToolsProfileBase
    {
        /// <summary>
        /// GetGuidList is static because it runs as a base-constructor argument, before the
        /// instance exists.
        /// </summary>
        public GenericToolProfilePelvodorIcs(string revitVersion) : base(revitVersion, GetGuidList())
        {
            InitializeData();
        }

        /// <summary>
        /// Runs after the base constructor, so it cannot affect the guid lookup, and it leaves
        /// PackageGuid and ComponentGuid untouched.
        /// </summary>
        private void InitializeData()
        {
            AppGuid = "62822f68-62c9-4dcd-ad85-5e8c8359e6a1";
            Copyright = "Copyright ©  2022 PelreLia";
            AddinName = "510.Ac.Revit.InfiniClassifier.addin";
            LicenseNameTranslationKey = "labelPelvodorLicense";
            RestartAfterInstallRequired = false;
        }

        private static List<GenericToolGuidsModel> GetGuidList()
        {
            // Each call replaces the static field with a new list, so every constructed profile
            // receives its own five-entry table.
            _guidList = new List<GenericToolGuidsModel>();

            // Keys are compared as exact strings with the requested version, so "2020" would not
            // match "20".
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2020",
                PackageGuid = "b86d357a-bc76-4004-87df-d437e2861099",
                ComponentGuid = "3457efa9-6878-42e7-943d-ca95671d8578"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2021",
                PackageGuid = "2637d898-7297-44df-940f-86685ece593c",
                ComponentGuid = "b414ae98-9b73-4411-8b1b-e4b700af1123"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2022",
                PackageGuid = "fbfbd273-a6d5-4a06-b7ed-903717b1c46e",
                ComponentGuid = "6eff365d-a4ef-4693-b5d4-d50a0fe73cc8"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2023",
                PackageGuid = "b25bb0d5-c175-43d4-93e3-aa640f378592",
                ComponentGuid = "6bc8fd38-c54c-4238-92fc-69de90a52d18"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2024",
                PackageGuid = "b20e75c2-35a3-467e-adbc-aeee616ae10c",
                ComponentGuid = "47f7c297-3411-4a36-b7bb-447ea4b356a5"
            });

            // Returns the same list object that the static field now holds.
            return _guidList;
        }

        /// <summary>
        /// Static, so it belongs to this class alone and is shared by all of its instances; it
        /// holds the table from the latest GetGuidList call.
        /// </summary>
        private static List<GenericToolGuidsModel> _guidList = new List<GenericToolGuidsModel>();
    }

    /// <summary>
    /// Profile that requires a restart after installation.
    /// </summary>
    public class GenericToolProfileValrizoT4RBronzeSilverSuite : GenericToolsProfileBase
    {
        /// <summary>
        /// Same construction order as the profile above: static table, base lookup, then
        /// InitializeData.
        /// </summary>
        public GenericToolProfileValrizoT4RBronzeSilverSuite(string revitVersion) : base(revitVersion, GetGuidList())
        {
            InitializeData();
        }

        private void InitializeData()
        {
            AppGuid = "06e0ca9d-18ed-43e8-9eb7-db1a3110dd8a";
            Copyright = "Copyright © 2022 Ixsato Systems CZ s.r.o.";
            AddinName = "RevitTools.addin";
            LicenseNameTranslationKey = "labelValrizoLicense";
            // True here, unlike the first profile; IsToolGeneric copies this flag onto the
            // provider.
            RestartAfterInstallRequired = true;
        }

        /// <summary>
        /// Builds this profile's own five-entry table covering 2020 to 2024.
        /// </summary>
        private static List<GenericToolGuidsModel> GetGuidList()
        {
            _guidList = new List<GenericToolGuidsModel>();

            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2020",
                PackageGuid = "f90c1a64-d3eb-4c44-94ea-8ea2e3ee5a20",
                ComponentGuid = "232d3bfb-3da4-4e58-9f69-65d5edf95a22"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2021",
                PackageGuid = "54c3f5a0-d78e-4265-94be-c800a9be9158",
                ComponentGuid = "847c3886-d337-41f4-a695-f28a2f39fd37"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2022",
                PackageGuid = "a13c7e52-c701-4648-89b7-b447cb17ca45",
                ComponentGuid = "714b748d-b0b1-45af-86da-71540400c430"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2023",
                PackageGuid = "882b6168-410a-4a90-8a51-4e205d6f137a",
                ComponentGuid = "26e42c35-b402-42b6-8665-7cf3738ed5d2"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2024",
                PackageGuid = "bb9b468e-dfe4-4cc3-b70b-113b2b408e1f",
                ComponentGuid = "41bffcf6-6bbb-416e-a5f6-37750910f8df"
            });

            return _guidList;

        }

        private static List<GenericToolGuidsModel> _guidList = new List<GenericToolGuidsModel>();
    }

    /// <summary>
    /// Profile that shares its license translation key with the second profile but has its own app
    /// guid, add-in name and table.
    /// </summary>
    public class GenericToolProfileIxsatoExternalApp2 : GenericToolsProfileBase
    {
        /// <summary>
        /// Same construction order: static table, base lookup, then InitializeData.
        /// </summary>
        public GenericToolProfileIxsatoExternalApp2(string revitVersion) : base(revitVersion, GetGuidList())
        {
            InitializeData();
        }

        private void InitializeData()
        {
            AppGuid = "b6b5bb4a-4c09-43be-9d7b-ee4bdd895aff";
            Copyright = "Ixsato Systems CZ s.r.o.";
            AddinName = "Tools4BimDock.IxsatoExternalApp2.addin";
            LicenseNameTranslationKey = "labelValrizoLicense";
            // Restart flag set, as in the second profile.
            RestartAfterInstallRequired = true;
        }

        /// <summary>
        /// Rebuilds its five-entry table on every call, replacing this class's static field.
        /// </summary>
        private static List<GenericToolGuidsModel> GetGuidList()
        {
            _guidList = new List<GenericToolGuidsModel>();

            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2020",
                PackageGuid = "26d2efe9-82bc-454a-bd7a-52fd0667f0c9",
                ComponentGuid = "27162858-45be-4343-9f11-20ec63353e73"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2021",
                PackageGuid = "edf7cf5f-5596-4105-ae14-f40e113527c0",
                ComponentGuid = "fa7f964f-e3a4-4417-b38c-31528a47f32b"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2022",
                PackageGuid = "d2fb6c0e-e43e-46d5-9a55-23d1cea5d8f0",
                ComponentGuid = "e518afe1-1bab-4203-b9ac-ba758037a7c5"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2023",
                PackageGuid = "7e9cdc6e-66e6-4eb0-a1c0-bfe89b4371c6",
                ComponentGuid = "3e70eb70-0674-49f1-88fb-81e04199d09f"
            });
            _guidList.Add(new GenericToolGuidsModel()
            {
                RevitVersion = "2024",
                PackageGuid = "5aa061f2-41ed-49fd-8234-c793f58fecd3",
                ComponentGuid = "6c2e7cb4-d72e-44b1-8d5d-a30e74e65cbc"
            });

            return _guidList;
        }

        /// <summary>
        /// A separate static field from the other two classes' fields of the same name, since each
        /// class declares its own.
        /// </summary>
        private static List<GenericToolGuidsModel> _guidList = new List<GenericToolGuidsModel>();
    }
}
