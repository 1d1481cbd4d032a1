/*
 * Row model for a software package, which reads its title, machine code and revision from a
 * product manifest in the workspace.
 */
using System;
using System.Collections.Generic;
using ObvaVex.Commissioning.DataModels;
using Applica.Resources;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Components.ViewModels;

namespace Rendarel.ViewModels.DataModel
{
    public class PackageAdapter : BaseViewModel
    {
        #region [Private Properties]

        ProductManifest manifest;

        /// <summary>
        /// Loaded on first read from the manifest file, falling back to the package info file. A
        /// null result is not cached, so the next read tries again, while a loaded manifest is kept
        /// even if PathProvider changes.
        /// </summary>
        protected ProductManifest Manifest => manifest ?? (manifest = ProductManifest.Load(PathProvider?.ManifestFilePath) ?? ProductManifest.Load(PathProvider?.PackageInfoFilePath));

        #endregion

        #region [Public Properties]

        public bool IsConnected { get; set; }

        public string OemID { get; set; }

        public string ProjectGuid { get; set; }

        public string Version { get; set; }

        public string MachineCode { get; set; }

        public string Revision => Manifest?.PackageRevision;

        public bool UpdateAvailable { get; set; }

        public string Title => Manifest?.PackageMeaningufulName ?? "-----";

        /// <summary>
        /// Machine code comes from the manifest but the version from the Version property: "X1" and
        /// "2.0" give "X1 (2.0)".
        /// </summary>
        public string SubTitle => $"{Manifest?.MachineCode} ({Version})";

        /// <summary>
        /// Revision "42" gives "r.42"; a blank or missing revision gives empty text.
        /// </summary>
        public string RevisionMessage => !string.IsNullOrWhiteSpace(Revision) ? "r." + Revision : string.Empty;

        /// <summary>
        /// A function that receive an instance of <see cref="PackageAdapter"/> and return
        /// a map between the name of the action for the menu and then action itself.
        /// </summary>
        public Func<PackageAdapter, Dictionary<string, Action<PackageAdapter>>> GetMenuActions { get; set; }

        /// <summary>
        /// The path of the current workspace
        /// </summary>
        public WorkspacePathsProvider PathProvider { get; set; }

        #endregion
    }
}
