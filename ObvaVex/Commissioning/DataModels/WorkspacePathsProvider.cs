/*
 * Folder layout of one product version's content package:
 * <AppFolder>/<OemId>/<ProductId>/<ProjectVersion>[_<MachineCode>]/ holds one folder per content category,
 * beside it <version folder>.json holds the package information of the last download.
 */
using System;
using ObvaVex.Utils;

namespace ObvaVex.Commissioning.DataModels
{
    /// <summary>
    /// Paths of the content of a product version, under an application folder.
    /// </summary>
    public class WorkspacePathsProvider
    {
        /// <summary>
        /// Separator between the project version and the machine code in the version folder name.
        /// </summary>
        public const char MACHINE_CODE_SEPARATOR = '_';

        /// <summary>
        /// Gets or sets the name of the application's folder.
        /// </summary>
        public static string AppName { get; set; } = "Rendarel";

        /// <summary>
        /// Gets the path of the application's settings file.
        /// </summary>
        public static string RendareltionSettingsPath => PathUtils.Combine(CommissioningConstants.ApplicationDataDir, "Rendareltion.ini");

        /// <summary>
        /// Gets or sets the root folder of the products.
        /// </summary>
        public string AppFolder { get; set; }

        public string OemId { get; private set; }

        public string ProductId { get; private set; }

        public string ProjectVersion { get; private set; }

        public string MachineCode { get; private set; }

        public string ProductPath => PathUtils.Combine(AppFolder, OemId, ProductId);

        public string VersionFolder => PathUtils.Combine(ProductPath, string.IsNullOrEmpty(MachineCode) ? ProjectVersion : ProjectVersion + MACHINE_CODE_SEPARATOR + MachineCode);

        public string PackageInfoFilePath => VersionFolder + ".json";

        public string ManifestFilePath => PathUtils.Combine(VersionFolder, "manifest.json");

        public string CloningFolder => PathUtils.Combine(VersionFolder, "cloning");

        public string ConfigurationsFolder => PathUtils.Combine(VersionFolder, "configurations");

        public string CustomFolder => PathUtils.Combine(VersionFolder, "logo");

        public string DocumentsFolder => PathUtils.Combine(VersionFolder, "docs");

        public string FirmwareFolder => PathUtils.Combine(VersionFolder, "firmware");

        public string LocalizationsFolder => PathUtils.Combine(VersionFolder, "i18n");

        public string MemoryLayoutFolder => PathUtils.Combine(VersionFolder, "variables");

        public string MultistateFolder => PathUtils.Combine(VersionFolder, "multistate");

        public string ProfilesFolder => PathUtils.Combine(VersionFolder, "profiles");

        public string ReportsFolder => PathUtils.Combine(VersionFolder, "reports");

        public string UIDesktopFolder => PathUtils.Combine(VersionFolder, "cweb", "desktop");

        public string UIMobileFolder => PathUtils.Combine(VersionFolder, "cweb", "mobile");

        public string UITabletFolder => PathUtils.Combine(VersionFolder, "cweb", "tablet");

        /// <summary>
        /// Sets the product version whose content the paths point at.
        /// </summary>
        public void SetProductPath(Guid oemId, Guid productId, string version, string machineCode)
        {
            SetProductPath(oemId.ToString(), productId.ToString(), version, machineCode);
        }

        /// <summary>
        /// Sets the product version whose content the paths point at.
        /// </summary>
        public void SetProductPath(string oemId, string productId, string version, string machineCode)
        {
            OemId = oemId;
            ProductId = productId;
            ProjectVersion = version;
            MachineCode = machineCode;
        }
    }
}
