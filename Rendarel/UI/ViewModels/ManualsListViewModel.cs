/*
 * Lists the workspace's manuals and opens a chosen one. PDF documents go to the PDF opener. HTML
 * manuals are shown in an HtmlManualViewModel that is titled and pointed at the manual's folder.
 */
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components;
using Rendarel.Services.Contracts;
using Applica.Resources;
using System.Collections.Generic;
using System.Linq;

namespace Rendarel.UI.ViewModels
{
	public class ManualsListViewModel : BaseMobileNavigableViewModel
	{
		#region Internal Public Methods

		public class ManualAdapter
		{
			#region Properties

			public Manual Manual { get; }
			/// <summary>
			/// Falls back to an empty string when Manual is null.
			/// </summary>
			public string Name => Manual?.Name ?? string.Empty;

			#endregion

			#region Constructors

			public ManualAdapter(Manual manual)
			{
				Manual = manual;
			}

			#endregion
		}

		#endregion

		#region Properties

		public IEnumerable<ManualAdapter> Manuals { get; }

		#endregion

		#region Constructors

		public ManualsListViewModel()
		{
			// InitializeManuals runs before Manuals is read so that the list below is populated.
			MobileWorkspace.InitializeManuals();

			// ToList takes a snapshot, so the bound list does not re-run the projection on each
			// enumeration.
			Manuals = MobileWorkspace.Manuals.Select(manual => new ManualAdapter(manual)).ToList();

			PageTitle = ApplicaStrings.Manuals;
		}

		#endregion

		#region Private Methods

		public void ExecuteOpenPDF(ManualAdapter manualAdapter)
		{
			// Manual types other than Document and Html fall through and do nothing.
			switch (manualAdapter.Manual.Type)
			{
				case Manual.ManualType.Document:
					IoC.Instance.Resolve<IPdfOpener>().OpenPDF(manualAdapter.Manual.Path);
					break;
				case Manual.ManualType.Html:
					HtmlManualViewModel htmlManual = IoC.Instance.Resolve<HtmlManualViewModel>();
					htmlManual.PageTitle = manualAdapter.Name;
					// UpdateUrl(path) opens index.htm inside the manual's path.
					htmlManual.UpdateUrl(manualAdapter.Manual.Path);
					htmlManual.Appear();
					break;
			}
		}

		#endregion
	}
}
