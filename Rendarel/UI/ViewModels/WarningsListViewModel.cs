/*
 * Shows a configurations list's import diagnostics as warnings and lets the user clear them or
 * send them by email. SetConfigurationsListViewModel must be called first: it stores the source
 * and snapshots its issues into Warnings, and both commands and CanExportLog read that source.
 * Export writes the issues to a CSV in the reports folder and opens a mail draft with the CSV and
 * the configuration file attached.
 */
using Rendarel.Services.Contracts;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Commands;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Rendarel.Resources;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Rendarel.ViewModels.DataModel;
using System.IO;
using ObvaVex.Commissioning.BusinessModels;

namespace Rendarel.UI.ViewModels
{
    public class WarningsListViewModel : BaseMobileNavigableViewModel
    {
        public ObservableCollection<WarningAdapter> Warnings => warnings;

        private ObservableCollection<WarningAdapter> warnings;

        public ConfigurationsListViewModel ConfigurationsListViewModel { get; private set; }

        public DelegateCommand Clear => clearCommand;

        private readonly DelegateCommand clearCommand;

        public DelegateCommand ExportLog => exportLogCommand;

        private readonly DelegateCommand exportLogCommand;

        protected readonly IMailSender MailSender = IoC.Instance.Resolve<IMailSender>();

        public WarningsListViewModel()
        {
            clearCommand = new DelegateCommand(ExecuteClear);
            exportLogCommand = new DelegateCommand(ExecuteExportLog, CanExportLog);

            PageTitle = RendarelStrings.Warning;
        }

        private void ExecuteClear()
        {
            // Clears the diagnostic container on the source as well as the local snapshot,
            // notifies that Warnings is now null, then closes the page.
            ConfigurationsListViewModel.ImportDiagnosticContainer = null;
            warnings = null;
            OnPropertyChanged(nameof(Warnings));
            Disappear();
        }

        private void ExecuteExportLog()
        {
            // One catch covers everything inside the action, from file writing to the mail draft,
            // and shows only the generic error message.
            TaskUtils.DoAction(() => 
            {
                try
                {
                    ConfigurationListView_ElementAdapter elementAdapter = ConfigurationsListViewModel.ConfigurationAdapterWithDiagnostic;

                    // For a configuration named Plant the file is Plant_import_logs.csv in the
                    // personal reports folder.
                    string csvFileName = elementAdapter.Name + "_import_logs.csv";
                    string logCsvFilePath = PathUtils.Combine(MobileWorkspace.PersonalPaths.ReportsFolder, csvFileName);

                    var csvConfig = CsvUtils.GetDefaultConfiguration();

                    Directory.CreateDirectory(MobileWorkspace.PersonalPaths.ReportsFolder);

                    CsvUtils.ToCsv(ConfigurationsListViewModel.ImportDiagnosticContainer.Issues, logCsvFilePath, csvConfig);

                    SendEmail(logCsvFilePath, elementAdapter);
                }
                catch
                {
                    DialogService.ShowMessageAsync(new DialogMessageSettings(RendarelStrings.Error), 2000);
                }
            });
        }

        private void SendEmail(string logCsvFilePath, ConfigurationListView_ElementAdapter elementAdapter)
        {
            // Both the CSV and the configuration file at the adapter's path are attached; the body
            // names the CSV by file name only.
            var logCsvFilePaths = new[] { logCsvFilePath, elementAdapter.Path };

            MailSender.ShowDraft(string.Format(RendarelStrings.ImportConfigurationErrorEmailSubject, elementAdapter.Name),
                                 string.Format(RendarelStrings.ImportConfigurationErrorEmailMessage, elementAdapter.Name, elementAdapter.Path, Path.GetFileName(logCsvFilePath)),
                                 false, new string[0], new string[0], new string[0], logCsvFilePaths);
        }

        /// <summary>
        /// Enables export only when the container holds at least one issue; the container must be
        /// set, since Issues is read directly.
        /// </summary>
        public bool CanExportLog() => ConfigurationsListViewModel.ImportDiagnosticContainer.Issues.Count() > 0;

        public void SetConfigurationsListViewModel(ConfigurationsListViewModel configurationsListViewModel)
        {
            ConfigurationsListViewModel = configurationsListViewModel;

            // A one-time snapshot: later changes to the issues are not reflected, and no change
            // notification is raised here.
            warnings = new ObservableCollection<WarningAdapter>(ConfigurationsListViewModel.ImportDiagnosticContainer.Issues.Select(warning => new WarningAdapter(warning)));
        }

        /// <summary>
        /// Wraps one diagnostic for display; Action is settable but not assigned in this class.
        /// </summary>
        public class WarningAdapter
        {
            public string Description => DiagnosticEntity.Description;

            public Diagnostic DiagnosticEntity { get; private set; }

            public DelegateCommand<WarningAdapter> Action { get; set; }

            public WarningAdapter(Diagnostic diagnosticEntity)
            {
                DiagnosticEntity = diagnosticEntity;
            }
        }
    }
}
