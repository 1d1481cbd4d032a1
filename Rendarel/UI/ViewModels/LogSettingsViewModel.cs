/*
 * Edits the log-export settings that are persisted in the registry service: whether the feature is
 * on, the export period, the default recipient mails and the default attachment file name. Each
 * Appear rebuilds the period map and the three setting rows from the registry. Each row's OnClick
 * opens a dialog. A confirmed answer is written back to the registry and updates the row's
 * subtitle. Cancelling a dialog changes nothing.
 */
using Applica.Resources;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mail;

namespace Rendarel.UI.ViewModels
{
	public class LogSettingsViewModel : BaseMobileNavigableViewModel
	{
		#region Private Fields

		/// <summary>
		/// Maps a period length in days (1, 7, 31) to its localized label. The dialogs show labels,
		/// and the registry stores the day count.
		/// </summary>
		private Dictionary<int, string> logExportPeriods;

		private bool isLogFeatureEnabled;

		private IRegistryService registryService;

		#endregion
		#region Internal Public Methods

		/// <summary>
		/// One setting row. ListValue is the subtitle shown to the user. Value carries the raw
		/// stored data where it differs, as with the full mail list.
		/// </summary>
		public class LogAdapter : BaseViewModel
		{
			#region Private Fields

			private string listValue;

			private string value;

			#endregion

			#region Properties

			public string Name { get; }

			public string ListValue
			{
				get => listValue;
				set => SetProperty(ref listValue, value);
			}

			public string Value
			{
				get => value;
				set => SetProperty(ref this.value, value);
			}

			public Action<LogAdapter> OnClick { get; }

			#endregion

			#region Constructors

			public LogAdapter(string name, string listValue, string value, Action<LogAdapter> onClick)
			{
				Name = name;
				ListValue = listValue;
				Value = value;
				OnClick = onClick;
			}

			/// <summary>
			/// For rows whose shown text and raw value are the same.
			/// </summary>
			public LogAdapter(string name, string value, Action<LogAdapter> onClick) : this(name, value, value, onClick)
			{

			}

			#endregion
		}

		#endregion

		#region Properties

		public Dictionary<int, string> LogExportPeriods
		{
			get => logExportPeriods;
			private set => SetProperty(ref logExportPeriods, value);
		}

		/// <summary>
		/// Writes to the registry and refreshes LogFeatureStateText only when the value actually
		/// changes.
		/// </summary>
		public bool IsLogFeatureEnabled
		{
			get => isLogFeatureEnabled;
			set
			{
				if (SetProperty(ref isLogFeatureEnabled, value))
				{
					RegistryService.TrySetValue("LogExportFeature", value);
					OnPropertyChanged(nameof(LogFeatureStateText));
				}
			}
		}

		public string LogFeatureStateText => IsLogFeatureEnabled ? ApplicaStrings.Enabled : ApplicaStrings.Disabled;

		/// <summary>
		/// Resolved lazily on first use and cached after that.
		/// </summary>
		protected IRegistryService RegistryService => registryService ?? (registryService = IoC.Instance.Resolve<IRegistryService>());

		public IList<LogAdapter> LogSettings { get; private set; } = new ObservableCollection<LogAdapter>();

		#endregion

		#region Public Methods

		public override void Initialize()
		{
			base.Initialize();
		}

		/// <summary>
		/// Settings are reloaded on every Appear, so the rows reflect the registry even if it
		/// changed while the page was hidden.
		/// </summary>
		public override void Appear()
		{
			base.Appear();

			RefreshSettings();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Finds the day count of the current label so the dialog can preselect it. The chosen
		/// label is then mapped back to its key. For example, choosing the weekly label stores 7. A
		/// null or blank selection leaves everything unchanged.
		/// </summary>
		private void ExecuteSelectPeriod(LogAdapter logAdapter)
		{
			var value = LogExportPeriods.FirstOrDefault(kvp => kvp.Value == logAdapter.ListValue).Key;
			var newPeriodText = DialogService.SelectInput(new DialogInputSettings(
				title: logAdapter.Name,
				inputs: LogExportPeriods.Values.ToList(),
				autoSelect: false,
				value: LogExportPeriods[value]))?.FirstOrDefault();

			if (!string.IsNullOrWhiteSpace(newPeriodText))
			{
				var newPeriod = LogExportPeriods.FirstOrDefault(kvp => kvp.Value == newPeriodText).Key;
				RegistryService.TrySetValue("LogExportPeriodDayCount", newPeriod);
				logAdapter.ListValue = newPeriodText;
			}
		}

		private void ExecuteRequestMail(LogAdapter logAdapter)
		{
			var value = DialogService.RequestInput(
				new DialogInputSettings(ApplicaStrings.LogFeatureDefaultReceiverMail, inputType: DialogInputType.Email, placeholder: "john.doe@email.com") { DefaultValue = logAdapter.Value });

			// Operación cancelada
			if (value == null) return;

			if ((value = value.Trim()) == string.Empty)
			{
				value = string.Empty;
			}

			var defaultMails = new List<string>();
			var wrongMail = false;

			(value == string.Empty ? new string[0] : value.Split(',')).ForEach((mail) =>
			{
				if (IsEmailValid(mail))
				{
					defaultMails.Add(mail);
				}
				else
				{
					wrongMail = true;
				}
			});

			RegistryService.TrySetValue("LogExportDefaultMail", string.Join(",", defaultMails));
			logAdapter.ListValue = GetMailSubtitle();

			if (wrongMail) IoC.Instance.Resolve<IDialogService>().ShowMessageAsync(new DialogMessageSettings(ApplicaStrings.LogFeatureMailNotValid, DialogMessageType.Error, DialogButton.OK), 2000);
		}

		/// <summary>
		/// A null answer is a cancel. Whitespace-only input is stored as empty, which makes the
		/// subtitle show the "no default file name" text.
		/// </summary>
		private void ExecuteRequestDefaultFileName(LogAdapter logAdapter)
		{
			var value = DialogService.RequestInput(new DialogInputSettings(ApplicaStrings.LogFeatureDefaultFileName, inputType: DialogInputType.NotEmptyText, placeholder: string.Empty));

			if (value == null) return;

			if (value.Trim() == string.Empty)
			{
				value = string.Empty;
			}

			RegistryService.TrySetValue("LogExportDefaultAttachmentFileName", value);
			logAdapter.ListValue = GetAttachmentSubtitle();
		}

		private string GetMailSubtitle()
		{
			RegistryService.TryGetValue("LogExportDefaultMail", out string defaultMails, string.Empty);

			var dafaultMailsArray = defaultMails.Split(',');
			var firstDefaultMail = dafaultMailsArray[0];

			return !string.IsNullOrWhiteSpace(defaultMails) ? firstDefaultMail + " " + (dafaultMailsArray.Length > 1 ? "..." : null) : ApplicaStrings.LogFeatureNoDefaultMailSet;
		}

		private string GetDefaultMails()
		{
			RegistryService.TryGetValue("LogExportDefaultMail", out string defaultMails, string.Empty);
			return defaultMails;
		}

		private string GetAttachmentSubtitle()
		{
			RegistryService.TryGetValue("LogExportDefaultAttachmentFileName", out string defaultAttachmentFileName, string.Empty);
			return !string.IsNullOrWhiteSpace(defaultAttachmentFileName) ? defaultAttachmentFileName : ApplicaStrings.LogFeatureNoDefaultFileNameSet;
		}

		/// <summary>
		/// Validity here means only that the MailAddress constructor accepts the string. Any
		/// exception counts as invalid.
		/// </summary>
		private bool IsEmailValid(string emailAddress)
		{
			try
			{
				var _ = new MailAddress(emailAddress);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads with defaults: the feature is off and the period is 1 day. The rows are cleared
		/// and re-added in a fixed order: period, mail, file name.
		/// </summary>
		private void RefreshSettings()
		{
			LogExportPeriods = new Dictionary<int, string>() {
				{ 1, ApplicaStrings.LogLengthDaily },
				{ 7, ApplicaStrings.LogLengthWeekly },
				{ 31, ApplicaStrings.LogLengthMontly }
			};

			RegistryService.TryGetValue("LogExportFeature", out bool isLogFeatureEnabled, false);
			RegistryService.TryGetValue("LogExportPeriodDayCount", out int defaultLogPeriodDayCount, 1);

			// Goes through the property, so the registry is written back only if this differs from
			// the current field.
			IsLogFeatureEnabled = isLogFeatureEnabled;

			LogSettings.Clear();
			LogSettings.Add(new LogAdapter(ApplicaStrings.LogFeatureLength, LogExportPeriods[defaultLogPeriodDayCount], ExecuteSelectPeriod));
			// The subtitle shows the first mail, while Value holds the full comma-joined list that
			// the mail dialog offers as its default.
			LogSettings.Add(new LogAdapter(ApplicaStrings.LogFeatureDefaultReceiverMail, GetMailSubtitle(), GetDefaultMails(), ExecuteRequestMail));
			LogSettings.Add(new LogAdapter(ApplicaStrings.LogFeatureDefaultFileName, GetAttachmentSubtitle(), ExecuteRequestDefaultFileName));
		}

		#endregion
	}
}
