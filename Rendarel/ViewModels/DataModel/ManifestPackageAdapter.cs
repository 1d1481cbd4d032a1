/*
 * Presents a group of package adapters as one list item. Its manifest is loaded lazily from the
 * first package. Title, subtitle, revision text and status icon come from that manifest, falling
 * back to the adapters' own values. Menu actions are supplied from outside as a function of the
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.DataModels;

namespace Rendarel.ViewModels.DataModel {
	public class ManifestPackageAdapter {
		private ProductManifest manifest;

		public List<PackageAdapter> PackageAdapterList { get; set; } = new List<PackageAdapter>();

		/// <summary>
		/// Reads the first package's manifest file, or its package-info file when that gives null,
		/// and caches the first non-null result. With no packages or no readable file, it returns
		/// null and tries again on the next access.
		/// </summary>
		protected ProductManifest Manifest => (manifest ?? (manifest = (PackageAdapterList?.Count > 0 ? (ProductManifest.Load(PackageAdapterList?[0].PathProvider.ManifestFilePath) ?? ProductManifest.Load(PackageAdapterList?[0].PathProvider.PackageInfoFilePath)) : null)));

		public bool IsConnected { get; set; }

		public bool IsUpdateAvailable => PackageAdapterList.Any(package => package.UpdateAvailable);

		public string OemID { get; set; }

		public string ProjectGuid { get; set; }

		public string Version { get; set; }

		public string MachineCode { get; set; }

		public string Revision => Manifest?.PackageRevision;

		public string Title => Manifest?.PackageMeaningufulName ?? "-----" ?? "";

		/// <summary>
		/// For example, machine code "M100" and version "1.2" give "M100 (1.2)"; the values of this
		/// object or its manifest win over those of the first package.
		/// </summary>
		public string SubTitle => (Manifest?.MachineCode ?? PackageAdapterList.FirstOrDefault()?.MachineCode) + " (" + (Version ?? PackageAdapterList.FirstOrDefault()?.Version) + ")";

		/// <summary>
		/// For example, revision "7" gives "r.7"; a blank or missing revision gives an empty
		/// string.
		/// </summary>
		public string RevisionMessage => (!string.IsNullOrWhiteSpace(Revision) ? $"r.{(Revision ?? PackageAdapterList.FirstOrDefault().Revision)}" : string.Empty);

		/// <summary>
		/// Shows the error icon when there is no revision and no update, the success icon when
		/// there is no update, and the update icon whenever an update is available.
		/// </summary>
		public string Icon => (Revision == null && !IsUpdateAvailable) ? "ic_state_error.png" : ((!IsUpdateAvailable) ? "ic_state_success.png" : "ic_state_update.png");

		public Func<ManifestPackageAdapter, Dictionary<string, Action<ManifestPackageAdapter>>> GetMenuActions { get; set; }
	}
}
