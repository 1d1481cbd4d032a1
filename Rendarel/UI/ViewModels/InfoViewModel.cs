/*
 * Fills two tabbed lists of label/value rows: device details from the mobile workspace and
 * application details from the platform. Both are built once in the constructor. AddInfo drops any
 * row whose label is blank, and any row with no value and no click action, so absent data produces
 * no rows. OnChangePage switches the selected tab and the title. The Credits row is clickable and
 * opens the credits page.
 */
using Applica.Resources;
using Rendarel.Services;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.Contracts;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Components;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Utils;
using System;
using System.Collections.ObjectModel;
using System.Net.Mail;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
	public class InfoViewModel : BaseMobileNavigableViewModel
	{
		#region Private Fields

		private ICommand cmdChangePage;

		#endregion

		#region Internal Public Methods

		/// <summary>
		/// One display row. OnClick is null for rows that only show data.
		/// </summary>
		public class InfoAdapter : BaseViewModel
		{
			#region Properties

			public string Name { get; }
			public string Value { get; }
			public Action OnClick { get; }

			#endregion

			#region Constructors

			public InfoAdapter(string name, string value, Action onClick)
			{
				Name = name;
				Value = value;
				OnClick = onClick;
			}

			#endregion
		}

		#endregion

		#region Properties

		/// <summary>
		/// PageIndex starts at 0 through its default. The constructor also calls
		/// OnChangePage(AppPageIndex), so that the title is set as well.
		/// </summary>
		private int PageIndex { get; set; }

		public int AppPageIndex => 0;

		public int DevicePageIndex => 1;
		public ObservableCollection<InfoAdapter> ApplicaInfos { get; set; } = new ObservableCollection<InfoAdapter>();
		public ObservableCollection<InfoAdapter> DeviceInfos { get; set; } = new ObservableCollection<InfoAdapter>();

		/// <summary>
		/// Computed on read without change notification. It is still accurate because DeviceInfos
		/// is filled only in the constructor.
		/// </summary>
		public bool IsDeviceInfoVisible => DeviceInfos.Count > 0;

		public bool IsApplicaInfoSelected => PageIndex == AppPageIndex;

		public bool IsDeviceInfoSelected => PageIndex == DevicePageIndex;

		public string ApplicationName => WorkspacePathsProvider.AppName;

		/// <summary>
		/// The command takes the tab index as its parameter and passes it on to OnChangePage.
		/// </summary>
		public ICommand ChangePage => cmdChangePage ?? (cmdChangePage = new DelegateCommand<int>((index) => OnChangePage(index)));
		
		#endregion

		#region Constructors

		public InfoViewModel()
		{
			#region Device Info

			AddDeviceInfo(ApplicaStrings.Plant, MobileWorkspace.ArmillaPlant);
			AddDeviceInfo(ApplicaStrings.DeviceName, MobileWorkspace.ArmillaDeviceName);
			// Three device-name sources share one label. Each one that holds a non-blank value
			// adds its own row, so zero to three "DeviceName" rows can appear.
			AddDeviceInfo(ApplicaStrings.DeviceName, MobileWorkspace.PgdxDeviceName);
			AddDeviceInfo(ApplicaStrings.DeviceName, MobileWorkspace.BleDeviceName);

			AddDeviceInfo(ApplicaStrings.SerialNumberAcu, MobileWorkspace.DeviceInfo?.SerialNumber);
			AddDeviceInfo(ApplicaStrings.OemField + " 1", MobileWorkspace.TargetOemInfo.OemField1);
			AddDeviceInfo(ApplicaStrings.OemField + " 2", MobileWorkspace.TargetOemInfo.OemField2);
			AddDeviceInfo(ApplicaStrings.OemField + " 3", MobileWorkspace.TargetOemInfo.OemField3);
			AddDeviceInfo(ApplicaStrings.BootVersion, MobileWorkspace.DeviceInfo?.BootloaderVersion);
			AddDeviceInfo(ApplicaStrings.AFirmwareVersion, MobileWorkspace.DeviceInfo?.FirmwareVersion);
			// The label depends on whether firmware is known. With a blank FirmwareVersion, the
			// workspace version is shown as "Version". Otherwise it is shown as the B firmware
			// version, next to the A version row above.
			AddDeviceInfo(string.IsNullOrWhiteSpace(MobileWorkspace.DeviceInfo?.FirmwareVersion) ? ApplicaStrings.Version : ApplicaStrings.BFirmwareVersion, MobileWorkspace.Workspace?.Info?.Version);
			// Uses OV_MachineCode only when OV_OemID is a valid GUID, and MachineCode otherwise.
			AddDeviceInfo(ApplicaStrings.MachineType, GuidExtensions.IsValid(MobileWorkspace.TargetOemInfo.OV_OemID) ? MobileWorkspace.TargetOemInfo.OV_MachineCode : MobileWorkspace.TargetOemInfo.MachineCode);
			AddDeviceInfo(ApplicaStrings.MeaningfulName, MobileWorkspace.ProductManifest?.PackageMeaningufulName);

			AddDeviceInfo(ApplicaStrings.BLEManufacturer, MobileWorkspace.BLEDeviceInformation?.ManufacturerNameString);
			AddDeviceInfo(ApplicaStrings.BLEModel, MobileWorkspace.BLEDeviceInformation?.ModelNumberString);
			AddDeviceInfo(ApplicaStrings.BLESerial, MobileWorkspace.BLEDeviceInformation?.SerialNumberString);
			AddDeviceInfo(ApplicaStrings.BLEHardware, MobileWorkspace.BLEDeviceInformation?.HardwareRevisionString);
			AddDeviceInfo(ApplicaStrings.BLEFirmware, MobileWorkspace.BLEDeviceInformation?.FirmwareRevisionString);

			#endregion

			#region AppInfo

			var webViewInfo = IoC.Instance.Resolve<IWebViewInfo>()?.GetCurrent();

			AddApplicationInfo(ApplicaStrings.Version, IoC.Instance.Resolve<IPlatformService>().AssemblyVersion);

			// The WebView row is added only when both Name and Version are non-null.
			if (webViewInfo?.Name != null && webViewInfo?.Version != null)
			{
				AddApplicationInfo("WebView", webViewInfo?.Name + " (" + webViewInfo?.Version + ")");
			}

			// The value is empty, but the row is still added because it has a click action.
			AddApplicationInfo(ComponentsStrings.Credits, string.Empty, () =>
			{
				IoC.Instance.Resolve<CreditsViewModel>()?.Appear();
			});
			#endregion

			OnChangePage(AppPageIndex);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Any index other than DevicePageIndex gets the application title. Both Selected flags are
		/// read-only computations over PageIndex, so each change must be announced explicitly.
		/// </summary>
		public void OnChangePage(int index)
		{
			PageTitle = index == DevicePageIndex ? ApplicaStrings.DeviceInfo : ApplicaStrings.ApplicationInfo;

			PageIndex = index;

			OnPropertyChanged(nameof(IsApplicaInfoSelected));
			OnPropertyChanged(nameof(IsDeviceInfoSelected));
		}

		#endregion

		#region Private Methods

		private void AddDeviceInfo(string key, string value, Action onClick = null)
		{
			AddInfo(DeviceInfos, key, value, onClick);
		}

		private void AddApplicationInfo(string key, string value, Action onClick = null)
		{
			AddInfo(ApplicaInfos, key, value, onClick);
		}

		/// <summary>
		/// Filtering rules: a blank key never adds a row. A non-blank key adds a row if the value
		/// is non-blank or onClick is set. For example, ("Plant", null, null) is skipped, while
		/// ("Credits", "", action) is kept.
		/// </summary>
		private void AddInfo(ObservableCollection<InfoAdapter> collection, string key, string value, Action onClick)
		{
			if (!string.IsNullOrWhiteSpace(key))
			{
				if (!string.IsNullOrWhiteSpace(value) || onClick != null)
				{
					collection.Add(new InfoAdapter(key, value, onClick));
				}
			}
		}

		#endregion
	}
}
