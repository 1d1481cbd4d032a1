/*
 * Serves command requests from the web view. NFC read and write requests go to the NFC manager. An
 * alarm-log export translates the workspace's alarms into a CSV file in the reports folder and
 * opens a mail draft with that file attached. Translations are loaded into a static map of
 * namespace, then two-letter language, then key, and the nested CSV row type reads that map while
 * each row is built. The map therefore has to be loaded before any row is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using Rendarel.NFC;
using Rendarel.Services.Contracts;

using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex;
using ObvaVex.Targeting;
using Newtonsoft.Json;

namespace Rendarel.Services.Atvise
{
    public class InvokeCommandService : BaseInvokeCommandService
    {

        private readonly WorkspaceDesignerViewModel workspaceDesigner;
        private readonly BaseNFCManager nfcService;
        /// <summary>
        /// Static and shared by every instance. It stays null until a load succeeds, and a later
        /// load whose locales folder is missing keeps the previous map.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> i18NextNamespaceTranslastions;

        /// <summary>
        /// Both dependencies are required and are null-checked before either field is set.
        /// </summary>
        public InvokeCommandService(BaseNFCManager nfcService, WorkspaceDesignerViewModel workspaceDesignerViewModel)
        {
            if (workspaceDesignerViewModel == null)
            {
                throw new ArgumentNullException(nameof(workspaceDesignerViewModel));
            }
            if (nfcService == null)
            {
                throw new ArgumentNullException(nameof(nfcService));
            }
            workspaceDesigner = workspaceDesignerViewModel;
            this.nfcService = nfcService;
        }

        /// <summary>
        /// The response starts as error and becomes ok only after the command's handler returns. An
        /// unknown command throws ArgumentException instead of returning a response, and an
        /// exception from a handler also skips the ok step.
        /// </summary>
        protected override InvokeCommandResponse ComposeAtviseResponse(InvokeCommandRequest invokeCommandRequest)
        {
            InvokeCommandResponse currentResponse = new InvokeCommandResponse() { result = InvokeCommandResponseResult.error };
            switch (invokeCommandRequest.command)
            {
                case ("nfcWrite"):
                    nfcService.WriteRequest();
                    break;
                case ("nfcRead"):
                    nfcService.ReadRequest();
                    break;
                case ("exportAlarmsLog"):
                    SendAlarmsLogByMail();
                    break;
                default:
                    throw new ArgumentException("Command " + invokeCommandRequest.command + " not managed");
            }
            currentResponse.result = InvokeCommandResponseResult.ok;
            return (currentResponse);
        }

        /// <summary>
        /// With no alarms, the method returns early, so no file is written and no draft is shown.
        /// </summary>
        public  void SendAlarmsLogByMail()
        {
            IEnumerable<Alarm> alarms = workspaceDesigner.GetAlarms();
            if (alarms.Count() == 0)
            {
                return;
            }
            // Translations must be loaded before the rows below are built, because each AlarmCsv
            // constructor looks its code up in the static map.
            LoaderNfcAppAlarmsTranslations();
            // Alarms are sorted oldest first, and those whose code equals "0" are dropped. The
            // query is lazy and runs when ToCsv enumerates it.
            IEnumerable<AlarmCsv> entries = alarms.OrderBy(alarm => alarm.TimeStamp.Value).Where(alarm => alarm.Code.Value.CompareTo("0") != 0).Select(alarm => new AlarmCsv(alarm, CultureInfo.DefaultThreadCurrentUICulture));
            var configuration = ObvaVex.Utils.CsvUtils.GetDefaultConfiguration();
            configuration.HasHeaderRecord = true;
            string content = ObvaVex.Utils.CsvUtils.ToCsv(entries, configuration);

            ApplicationInfo info = workspaceDesigner.Workspace.Info;
            // The name is the application name, the version and a local-time yyyyMMddHHmm stamp.
            // Two exports in the same minute get the same name, so WriteAllText overwrites the
            // earlier file.
            string csvFileName = info.Name + "_" + info.Version + "_alarms_log_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".csv";
            string csvFilePath = ObvaVex.Utils.PathUtils.Combine(workspaceDesigner.PersonalPaths.ReportsFolder, csvFileName);
            Directory.CreateDirectory(workspaceDesigner.PersonalPaths.ReportsFolder);
            File.WriteAllText(csvFilePath, content, System.Text.Encoding.UTF8);
            SendAlarmsLogEmail(csvFilePath, workspaceDesigner.Workspace.Info);
        }


 
        /// <summary>
        /// Subject and body are built from the project name and version, and the CSV path is the
        /// only attachment.
        /// </summary>
        private void SendAlarmsLogEmail(string logCsvFilePath, ApplicationInfo projectInfo)
        {
            string[] attachments = new string[] { logCsvFilePath };
            IoC.Instance.Resolve<IMailSender>().ShowDraft(
                string.Format("Alarm log {0} v{1}", projectInfo.Name, projectInfo.Version),
                $"Attached file “{Path.GetFileName(logCsvFilePath)}” contains the export of alarms of application {projectInfo.Name} version {projectInfo.Version}.",
                false,
                new string[0],
                new string[0],
                new string[0],
                attachments);
        }

        /// <summary>
        /// If web_common/locales is absent under the current UI folder, the method returns without
        /// touching the map.
        /// </summary>
        public static void LoaderNfcAppAlarmsTranslations()
        {
            WorkspaceDesignerViewModel workspace = IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
            string translationsFolder = ObvaVex.Utils.PathUtils.Combine(workspace.GetCurrentUIFolderPath(), "web_common", "locales");
            if (!Directory.Exists(translationsFolder))
            {
                return;
            }
            i18NextNamespaceTranslastions = Loadi18NextTranslationsMap(translationsFolder);
        }
        /// <summary>
        /// Expects one subdirectory per culture, each holding one JSON file per namespace with flat
        /// string pairs. For example, locales/it/ns.alarms.descriptions.json ends up under
        /// map["ns.alarms.descriptions"]["it"]. A directory name that is not a culture makes
        /// GetCultureInfo throw.
        /// </summary>
        public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> Loadi18NextTranslationsMap(string loadPath)
        {
            string[] baselangDirectories = Directory.GetDirectories(loadPath);
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> i18NextNamespaceTranslastions = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            foreach (string baseLangDirectory in baselangDirectories)
            {
                // The culture name is the name of the directory
                CultureInfo culture = CultureInfo.GetCultureInfo(Path.GetFileName(baseLangDirectory));
                foreach (string translationFileName in Directory.GetFiles(baseLangDirectory, "*.json"))
                {
                    string namespaceName = Path.GetFileNameWithoutExtension(translationFileName);
                    if (!i18NextNamespaceTranslastions.TryGetValue(namespaceName, out var i18NextTranslations))
                    {
                        i18NextTranslations = new Dictionary<string, Dictionary<string, string>>();
                        i18NextNamespaceTranslastions.Add(namespaceName, i18NextTranslations);
                    }
                    string text = File.ReadAllText(translationFileName);
                    // Entries are keyed by two-letter language, so en-US and en-GB folders both
                    // map to "en", and the one read later replaces the other.
                    i18NextTranslations[culture.TwoLetterISOLanguageName] = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
                }
            }
            return i18NextNamespaceTranslastions;
        }
        /// <summary>
        /// A namespace with only one language answers regardless of the requested culture.
        /// Otherwise the requested language is used, and the fallback is tried only when that
        /// language is absent entirely. A language that exists but lacks the key returns false
        /// without trying the fallback.
        /// </summary>
        private static bool TryGetTranslatedValue(string namespaceName, string key, CultureInfo cultureInfo, out string translatedString, CultureInfo cultureInfoFallback = null)
        {
            // Assume no translation is found
            translatedString = null;
            if (i18NextNamespaceTranslastions == null)
            {
                return false;
            }
            if (!i18NextNamespaceTranslastions.TryGetValue(namespaceName, out var i18NextTranslations))
            {
                // No translation found for this namespace
                return false;
            }
            if (i18NextTranslations.Keys.Count == 1)
            {
                // Get the first translation ignoring cultureInfo
                string firstTranslation = i18NextTranslations.Keys.First();
                return i18NextTranslations[firstTranslation].TryGetValue(key, out translatedString);
            }
            if (i18NextTranslations.TryGetValue(cultureInfo.TwoLetterISOLanguageName, out var namespaceTranslations))
            {
                // Try to get the translated key (may fail)
                return namespaceTranslations.TryGetValue(key, out translatedString);
            }
            if (cultureInfoFallback == null)
            {
                return false;
            }
            if (i18NextTranslations.TryGetValue(cultureInfoFallback.TwoLetterISOLanguageName, out var namespaceTranslationsFallback))
            {
                // Some alarms are not translated (missing en translations)
                return namespaceTranslationsFallback.TryGetValue(key, out translatedString);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// CodeDescription and Description stay null when no translation is found for the alarm's
        /// code.
        /// </summary>
        public class AlarmCsv
        {
            public string TimeStamp { get; set; }
            public string Code { get; set; }
            public string CodeDescription { get; set; }
            public string Description { get; set; }

            public AlarmCsv(Alarm alarm, CultureInfo currentCulture)
            {
                Code = alarm.Code.Value;
                if(TryGetTranslatedValue("ns.alarms.HMIcodes", Code, currentCulture, out string values) == true)
                {
                    CodeDescription = values;
                }
                if(TryGetTranslatedValue("ns.alarms.descriptions", Code, currentCulture, out string value) == true)
                {
                    Description = value;
                }
                var valueUnion = alarm.TimeStamp.ValueUnion;
                TimeStamp = valueUnion.Value.DATE.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
    }
}
