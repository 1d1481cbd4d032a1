using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Rendarel.Resources;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.Services;

namespace Rendarel.UI.ViewModels
{
	/// <summary>
	/// Class representing the page main ViewModel
	/// </summary>
	public class ConfigurationsListViewModel : BaseMobileNavigableViewModel
	{
		#region Commands

		/// <summary>
		/// Gets the command to launch configuration page
		/// </summary>
		public ICommand CmdConfigurationPage => cmdConfigurationPage ?? (cmdConfigurationPage = new DelegateCommand(ShowConfigurationPage));
		ICommand cmdConfigurationPage;

		/// <summary>
		/// Gets the command to launch clone page
		/// </summary>
		public ICommand CmdClonePage => cmdClonePage ?? (cmdClonePage = new DelegateCommand(ShowClonePage));
		ICommand cmdClonePage;

		/// <summary>
		/// Gets the command to launch factory page
		/// </summary>
		public ICommand CmdFactoryPage => cmdFactoryPage ?? (cmdFactoryPage = new DelegateCommand(ShowFactoryPage));
		ICommand cmdFactoryPage;

		/// <summary>
		/// Gets the warning DelegateCommand.
		/// </summary>
		public ICommand Warning => warningCommand ?? (warningCommand = new DelegateCommand(ExecuteWarning, CanWarning));
		DelegateCommand warningCommand;
		/// <summary>
		/// Occurs when the CanExecute of the WarningCommand has changed.
		/// </summary>
		public event EventHandler WarningCommandCanExecuteChanged;
		/// <summary>
		/// Notify the Warning when it  can execute it should have
		/// </summary>
		void NotifyWarningCommandCanExecuteChanged(DiagnosticsContainer importConfigurationDiagnosticContainer, ConfigurationListView_ElementAdapter importedConfigurationWithDiagnostic)
		{
			ImportDiagnosticContainer = importConfigurationDiagnosticContainer;
			ConfigurationAdapterWithDiagnostic = importedConfigurationWithDiagnostic;
			DispatcherService.ExecuteOnUiThread(() =>
			{
				((DelegateCommand)Warning).RaiseCanExecuteChanged();
				WarningCommandCanExecuteChanged?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Gets the RefreshDelegateCommand.
		/// </summary>
		public ICommand Refresh => refreshCommand ?? (refreshCommand = new DelegateCommand(ExecuteRefresh));
		DelegateCommand refreshCommand;

		/// <summary>
		/// Occurs when refresh command execute a background task. Notify end of refresh operation.
		/// </summary>
		public event EventHandler RefreshEnd;
		void NotifyRefreshEnd()
		{
			DispatcherService.ExecuteOnUiThread(() =>
			{
				RefreshEnd?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Gets the BrowseConfigurationsCommand.
		/// </summary>
		public ICommand Browse => browseCommand ?? (browseCommand = new DelegateCommand(ExecuteBrowse));
		DelegateCommand browseCommand;

		#endregion Commands
		#region Properties

		/// <summary>
		/// Check if selected tab is factory configuration
		/// </summary>
		public bool IsFactorySelected => SelectedType == ConfigurationType.Factory;

		/// <summary>
		/// Check if selected tab is personal configuration
		/// </summary>
		public bool IsPersonalSelected => SelectedType == ConfigurationType.Personal;

		/// <summary>
		/// Check if selected tab is clones
		/// </summary>
		public bool IsCloneSelected => SelectedType == ConfigurationType.Clone;

		/// <summary>
		/// Breadcrumb is visible in factory configurations if a filter is not applied and is not on root.
		/// </summary>
		public bool IsBreadcrumbTextVisible => (SelectedType == ConfigurationType.Factory && string.IsNullOrWhiteSpace(FilterText) && !IsOnRootFolder);

		/// <summary>
		/// Flags if the current path is on root folder
		/// </summary>
		public bool IsOnRootFolder
		{
			get => isOnRootFolder;
			private set
			{
				if (SetProperty(ref isOnRootFolder, value))
				{
					OnPropertyChanged(nameof(IsBreadcrumbTextVisible));
				}
			}
		}
		bool isOnRootFolder;

		/// <summary>
		/// Filter text
		/// </summary>
		public string FilterText
		{
			get => filterText;
			set
			{
				SetProperty(ref filterText, value);
				ExecuteChangeList();
			}
		}
		string filterText;

		/// <summary>
		/// Breadcrumb for factory configurations
		/// </summary>
		public string BreadcrumbText
		{
			get => breadcrumbText;
			set
			{
				SetProperty(ref breadcrumbText, value);
			}
		}
		string breadcrumbText;

		/// <summary>
		/// Gets the currently selected tab type
		/// </summary>
		public ConfigurationType SelectedType
		{
			get => selectedType;
			private set
			{
				if (SetProperty(ref selectedType, value))
				{
					OnPropertyChanged(nameof(IsFactorySelected));
					OnPropertyChanged(nameof(IsPersonalSelected));
					OnPropertyChanged(nameof(IsCloneSelected));
					ExecuteChangeList();
				}
			}
		}
		ConfigurationType selectedType = ConfigurationType.Personal;

		/// <summary>
		/// Gets the last selected Personal Folder (default = -1).
		/// </summary>
		int selectedPersonalFolder_Index = -1;

		/// <summary>
		/// Gets the CommunicationStatusService instance.
		/// </summary>
		protected CommunicationStatusService CommunicationStatus => communicationStatus ?? (communicationStatus = IoC.Instance.Resolve<CommunicationStatusService>());
		CommunicationStatusService communicationStatus;
		/// <summary>
		/// Gets the import diagnostic container.
		/// </summary>
		public DiagnosticsContainer ImportDiagnosticContainer { get; set; }
		/// <summary>
		/// Gets the imported configuration.
		/// </summary>
		public ConfigurationListView_ElementAdapter ConfigurationAdapterWithDiagnostic { get; private set; }
		/// <summary>
		/// Gets the list of elements.
		/// </summary>
		public ObservableCollection<ConfigurationListView_ElementAdapter> ElementsList
		{
			get => elementsList ?? (elementsList = new ObservableCollection<ConfigurationListView_ElementAdapter>());
			private set
			{
				if (SetProperty(ref elementsList, value))
				{
					ExecuteChangeList();
				}
			}
		}
		ObservableCollection<ConfigurationListView_ElementAdapter> elementsList;
		/// <summary>
		/// Gets a filtered list of elements grouped by folders
		/// </summary>
		public ObservableCollection<ConfigurationListView_ElementAdapter> SelectedElementsGroup
		{
			get => selectedElementsGroup ?? (selectedElementsGroup = new ObservableCollection<ConfigurationListView_ElementAdapter>());
			set => SetProperty(ref selectedElementsGroup, value);
		}
		ObservableCollection<ConfigurationListView_ElementAdapter> selectedElementsGroup;
		/// <summary>
		/// Gets the list of paths indexes used to visualize folders and sub-folders of factory configurations
		/// </summary>
		public Dictionary<ConfigurationType, List<string>> PathIndex
		{
			get => pathIndex ?? (pathIndex = new Dictionary<ConfigurationType, List<string>>());
			set
			{
				if (SetProperty(ref pathIndex, value))
				{
					ExecuteChangeList();
				}
			}
		}
		Dictionary<ConfigurationType, List<string>> pathIndex;
		#endregion properties
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ConfigurationsListViewModel()
		{
			PageTitle = RendarelStrings.Configurations;
			PathIndex = new Dictionary<ConfigurationType, List<string>>();
			PathIndex.Add(ConfigurationType.Personal, new List<string> { MobileWorkspace.PersonalPaths.ConfigurationsFolder });
			PathIndex.Add(ConfigurationType.Clone, new List<string> { MobileWorkspace.PersonalPaths.ConfigurationsFolder });
			PathIndex.Add(ConfigurationType.Factory, new List<string> { MobileWorkspace.Paths.ConfigurationsFolder });
			NotifyWarningCommandCanExecuteChanged(null, null);
		}
		#endregion Constructors
		#region Methods

		bool CopyFileStream(string dest, Stream inputStream)
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(dest));
				using (var fileStream = File.Create(dest))
				{
					byte[] bytes = new byte[1024];
					int length;
					while ((length = inputStream.Read(bytes, 0, bytes.Length)) > 0)
					{
						fileStream.Write(bytes, 0, length);
					}
					fileStream.Flush();
					fileStream.Close();
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		static string CONFIGURATIONS_FOLDER_NAME = "configurations";

		/// <summary>
		/// Initializes <see cref="ElementsList"/> filling it with elements in local configuration path.
		/// </summary>
		void InitConfigurationList()
		{
			var elementSupp = new List<ConfigurationListView_ElementAdapter>
			{
				new ConfigurationListView_ElementAdapter(MobileWorkspace.PersonalPaths.ConfigurationsFolder, null, ConfigurationType.Personal) { IsRootFolder = true },
				new ConfigurationListView_ElementAdapter(MobileWorkspace.PersonalPaths.ConfigurationsFolder, null, ConfigurationType.Clone) { IsRootFolder = true },
				new ConfigurationListView_ElementAdapter(MobileWorkspace.Paths.ConfigurationsFolder, null, ConfigurationType.Factory) { IsRootFolder = true }
			};
			try
			{
				MobileWorkspace.GetAllConfigurations().Where(confPath => confPath.ToLower().Contains(CONFIGURATIONS_FOLDER_NAME)).
				ForEach(confPath =>
				{
					try
					{
					var conf = MobileWorkspace.LoadConfiguration(confPath);
					if (conf == null)
					{
						return;
					}
					var tmp = confPath.Split(new string[] { CONFIGURATIONS_FOLDER_NAME + "/" }, StringSplitOptions.None);
					var parentPath = tmp[0] + CONFIGURATIONS_FOLDER_NAME;
					var subfolders = tmp[1].Split('/');
					for (int i = 0; i < subfolders.Length; i++)
					{
						var curPath = Path.Combine(parentPath, subfolders[i]);
						if (i == subfolders.Length - 1)// if is the file
						{
							elementSupp.Add(new ConfigurationListView_ElementAdapter(curPath, conf, conf.Type)
							{
								GetMenuActions = GetMenuActions
							});
						}
						else
						{
							if (!elementSupp.Any(f => f.Path == curPath))// control if the subfolder was not created before
							{
								if (i == 0 && SelectedType == ConfigurationType.Personal)
								{
									if (!elementSupp.Any(e => e.IsRootFolder && e.Path == parentPath))
									{
										elementSupp.Add(new ConfigurationListView_ElementAdapter(parentPath, null, SelectedType) { IsRootFolder = true });
										PathIndex[SelectedType].Add(parentPath);
									}
								}
								elementSupp.AddRange(new List<ConfigurationListView_ElementAdapter>
								{
									new ConfigurationListView_ElementAdapter(curPath, null, conf.Type),
									new ConfigurationListView_ElementAdapter(curPath + "/..", null, conf.Type) { IsBackFolder = true }
								});
							}
							parentPath = curPath;// update the path for next subfolder
						}
					}
					}
					catch { }
				});
			}
			catch { }
			ElementsList = new ObservableCollection<ConfigurationListView_ElementAdapter>(elementSupp);
		}

		/// <summary>
		/// Filter list by selected type. Updates <see cref="SelectedElementsGroup"/>.
		/// </summary>
		void ExecuteChangeList()
		{
			if (PathIndex.Count <= 0) { return; }

			UpdateBreadcrumb();

			SelectedElementsGroup = new ObservableCollection<ConfigurationListView_ElementAdapter>
				(
				ElementsList.Where(element => !element.IsRootFolder)
				.Where(element => SelectedType == ConfigurationType.Personal ? element.Type == ConfigurationType.Personal || element.Type == ConfigurationType.Factory : element.Type == SelectedType)
				.Where(element =>
				{
					if (IsFactorySelected && !string.IsNullOrWhiteSpace(FilterText))
					{
						return element.Name.ToLower().Contains(FilterText.ToLower()) && element.ParentPath.StartsWith(MobileWorkspace.Paths.ConfigurationsFolder);
					}
					return PathIndex[SelectedType].Contains(element.ParentPath);
				})
				.OrderByDescending(e => e.IsFolder)
				.ThenBy(e => e.Name)
				);

		}
		
		void UpdateBreadcrumb()
		{
			var tmp = PathIndex[ConfigurationType.Factory].First().Split(new string[] { CONFIGURATIONS_FOLDER_NAME + "/" }, StringSplitOptions.None);

			BreadcrumbText = tmp.Length > 1 ? String.Join(" > ", tmp[1].Split('/')) : String.Empty;

			OnPropertyChanged(nameof(IsBreadcrumbTextVisible));
		}
		#endregion Methods
		#region Command Methods
		/// <summary>
		/// Selects the personal configurations tab
		/// </summary>
		private void ShowConfigurationPage()
		{
			SelectedType = ConfigurationType.Personal;
		}
		/// <summary>
		/// Selects the clones tab
		/// </summary>
		private void ShowClonePage()
		{
			SelectedType = ConfigurationType.Clone;
		}

		private void ShowFactoryPage()
		{
			SelectedType = ConfigurationType.Factory;
		}

		/// <summary>
		/// Launches <see cref="WarningsListViewModel"/>.
		/// </summary>
		void ExecuteWarning()
		{
			var diagViewModel = IoC.Instance.Resolve<WarningsListViewModel>();
			diagViewModel.SetConfigurationsListViewModel(this);
			diagViewModel.Appear();
		}

		/// <summary>
		/// Imports local configurations
		/// </summary>
		void ExecuteRefresh()
		{
			TaskUtils.DoAction(() =>
			{
				InitConfigurationList();
				NotifyRefreshEnd();
			}, "ExecuteRefresh");
		}

		/// <summary>
		/// Opens a file browser to select the file to import.
		/// </summary>
		/// <remarks>The selected file is copied into the personal configurations folder and the list is reloaded.</remarks>
		void ExecuteBrowse()
		{
			TaskUtils.DoAction(() =>
			{
				string fileName = null;
				var stream = (DialogService as IMobileDialogService)?.BrowseFile(RendarelStrings.ImportConfiguration, null, "*.stconfiguration", out fileName);
				if (fileName == null) { stream?.Dispose(); return; }
				if (stream != null)
				{
					var dest = PathUtils.Combine(MobileWorkspace.PersonalPaths.ConfigurationsFolder, fileName);
					bool copied;
					using (stream)
					{
						copied = CopyFileStream(dest, stream);
					}
					if (copied)
					{
						DialogService.ShowMessageAsync(new DialogMessageSettings(string.Format(RendarelStrings.ConfClone0_ImportSucceded, IsCloneSelected ? RendarelStrings.Clone : RendarelStrings.Configurations), null, DialogMessageType.Info), 2000);
					}
					else
					{
						DialogService.ShowMessageAsync(new DialogMessageSettings(RendarelStrings.ImportFailed, null, DialogMessageType.Info), 2000);
					}
					InitConfigurationList();
				}
				else
				{
					DialogService.ShowMessageAsync(new DialogMessageSettings(RendarelStrings.ImportFailed, null, DialogMessageType.Error), 2000);
				}
			}, "ExecuteBrowse");
		}

		#endregion Command Methods

		#region Ellipsis Menu Actions

		/// <summary>
		/// Gets the dictionary of the possible <see cref="Action"/>s and relative names for each <see cref="ConfigurationListView_ElementAdapter"/> element.
		/// </summary>
		/// <param name="configurationAdapter">The configuration adapter.</param>
		/// <returns></returns>
		Dictionary<string, Action<ConfigurationListView_ElementAdapter>> GetMenuActions(ConfigurationListView_ElementAdapter configurationAdapter)
		{
			var result = new Dictionary<string, Action<ConfigurationListView_ElementAdapter>>
			{
				{ RendarelStrings.Apply, ExecuteApply }
			};
			if (configurationAdapter.Configuration.Type != ConfigurationType.Clone)
			{
				result.Add(RendarelStrings.Edit, ExecuteEdit);
				if (configurationAdapter.Path.StartsWith(MobileWorkspace.PersonalPaths.ProductPath))
				{
					result.Add(RendarelStrings.ShareConfiguration, ExecuteShareConfiguration);
				}
			}
			if (configurationAdapter.Path.StartsWith(MobileWorkspace.PersonalPaths.ProductPath))
			{
				result.Add(RendarelStrings.Delete, ExecuteDelete);
			}
			return result;
		}

		/// <summary>
		/// Try to load the specified configuration file in the <see cref="VariableListViewModel"/>
		/// </summary>
		/// <param name="element">The selected element</param>
		void ExecuteEdit(ConfigurationListView_ElementAdapter element)
		{
			TaskUtils.DoAction(() =>
			{
				if (!MobileWorkspace.FirstMonitoringCompleted)
				{
					DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.InitializingParameters, DialogMessageType.Info, DialogButton.Ok));
					return;
				}

				if (MobileWorkspace.ActiveProfile.Parameters.Where(parameter => parameter.IsModified && parameter.Watch != null).ToList().Count > 0)
				{
					DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.UnableToCompleteOperation + Environment.NewLine + RendarelStrings.PleaseApplyOrRevertChanges, null, DialogMessageType.Info, DialogButton.Ok));
					return;
				}
				if (DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.OpenConfigurationRequest, null, DialogMessageType.Question, DialogButton.OkCancel)) == DialogResult.Ok)
				{
					// loads CONFIGURATION
					var loadingOperation = new LoadingOperation(null, RendarelStrings.OpenConfigurations, totalValue: -1)
					{
						Cancelable = false,
						Indeterminate = true
					};
					LoadingService.ExecuteOperationAsync(loadingOperation, () =>
					{
						var variablesVM = MasterPageViewModel.ParametersListViewModelFactory();
						variablesVM.CurrentConfiguration = element.Configuration;
						variablesVM.ShowInChildPage = true;
						variablesVM.PageTitle = RendarelStrings.Edit;
						variablesVM.Appear();
					});
				}
			}, "ExecuteEdit");
		}

		/// <summary>
		/// Saves the file using the dialog service.
		/// </summary>
		/// <param name="element">The element.</param>
		void ExecuteShareConfiguration(ConfigurationListView_ElementAdapter element)
		{
			TaskUtils.DoAction(() =>
			{
				(DialogService as XamarinFormsDialogService).SaveFile(element.Path);
			}, "ExecuteShareConfiguration");
		}

		/// <summary>
		/// Delete the configuration file at the selected adapter path
		/// </summary>
		/// <param name="element">The adapter element</param>
		void ExecuteDelete(ConfigurationListView_ElementAdapter element)
		{
			TaskUtils.DoAction(() =>
			{
				if (DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.DeleteConfigurationRequest, null, DialogMessageType.Question, DialogButton.OkCancel)) != DialogResult.Ok)
				{
					return;
				}

				if (MobileWorkspace.DeleteLocalConfiguration(element.Path))
				{
					if (ElementsList.Remove(element))
					{
						ExecuteChangeList();
					}
				}
			}, nameof(ExecuteDelete));
		}
		#endregion Ellipsis Menu Actions

		#region Public Methods

		/// <summary>
		/// Open a loading status to imports local configurations.
		/// </summary>
		public void InitConfigurationListAsync()
		{

			var loadingOperation = new LoadingOperation(null, RendarelStrings.Updating)
			{
			};
			LoadingService.ExecuteOperationAsync(loadingOperation, () =>
			{
				InitConfigurationList();
			});
		}

		/// <summary>
		/// Applies the configuration and show a pop-up to notify the result.
		/// </summary>
		/// <param name="element">The selected element.</param>
		public void ExecuteApply(ConfigurationListView_ElementAdapter element)
		{
			TaskUtils.DoAction(() =>
			{
				if (!MobileWorkspace.FirstMonitoringCompleted)
				{
					DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.InitializingParameters, DialogMessageType.Info, DialogButton.Ok));
					return;
				}
				if (MobileWorkspace.ActiveProfile.Parameters.Where(parameter => parameter.IsModified && parameter.Watch != null).ToList().Count > 0)
				{
					DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.UnableToCompleteOperation + Environment.NewLine + RendarelStrings.PleaseApplyOrRevertChanges, null, DialogMessageType.Info, DialogButton.Ok));
					return;
				}

				if (DialogService.ShowMessage(new DialogMessageSettings(string.Format(RendarelStrings.ApplyConfigurationRequest, IsCloneSelected ? RendarelStrings.Clone.ToLower() : CommissioningStrings.Configuration.ToLower()), null, DialogMessageType.Question, DialogButton.OkCancel)) == DialogResult.Ok)
				{
					// Applies the CONFIGURATION
					var operation = new LoadingOperation(null, string.Format(RendarelStrings.ApplyingConfiguration, IsCloneSelected ? RendarelStrings.Clone.ToLower() : CommissioningStrings.Configuration.ToLower()), totalValue: -1)
					{
						Cancelable = false,
						Indeterminate = true
					};
					LoadingService.ExecuteOperationAsync(operation, () =>
					{
						var isSuccess = MobileWorkspace.ApplyConfiguration(element.Configuration, operation, out var importDiagnosticContainer);
						NotifyWarningCommandCanExecuteChanged(importDiagnosticContainer, element);

						if (isSuccess)
						{
							DialogService.ShowMessageAsync(new DialogMessageSettings(RendarelStrings.OperationComplete, DialogMessageType.Info), 2000);

							CommunicationStatus.UpdateStatus(string.Format(RendarelStrings.NfcStatusLoadConfiguration, element.Configuration.Name));

							if (!MobileWorkspace.IsConnectionAlive)
							{
								var nfcPopup = IoC.Instance.Resolve<NfcPopupViewModel>();
								nfcPopup.Title = RendarelStrings.ApproachNFCToWrite;
								nfcPopup.NfcRequest = NfcRequest.Write;
								nfcPopup.Appear();
							}
						}
					});
				}
			}, "ExecuteApply");
		}

		/// <summary>
		/// Shows a subfolder. Executed by the nested <see cref="ConfigurationListView"/>.
		/// </summary>
		/// <param name="element">The selected element.</param>
		public void ExecuteOpenFolder(ConfigurationListView_ElementAdapter element)
		{
			PathIndex[SelectedType][0] = element.TargetPath;
			IsOnRootFolder = ElementsList.FirstOrDefault(e => e.Type == SelectedType && e.Path == element.TargetPath)?.IsRootFolder ?? false;
			ExecuteChangeList();
		}

		/// <summary>
		/// Allows the Warning to execute
		/// </summary>
		/// <returns></returns>
		public bool CanWarning()
		{
			return ImportDiagnosticContainer != null && ImportDiagnosticContainer.Issues.Count() > 0;
		}

		#endregion Public Methods
	}
}
