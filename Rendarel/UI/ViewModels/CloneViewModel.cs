/*
 * Saves the current profile as a named clone configuration after checking its name and confirming
 * any overwrite. Clone stops early if the first monitoring pass has not finished, if the name
 * dialog returns null, if the name is invalid, or if the user declines to replace an existing
 * clone file; otherwise the workspace writes the file.
 */
using System.IO;
using ObvaVex;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Applica.Resources;
using Unity;

namespace Rendarel.UI.ViewModels {

    public class CloneViewModel : Rendarel.ViewModels.BaseClasses.BaseMobileNavigableViewModel {

        public void Clone() {

            // Check that the profile has been monitored completely
            if (!MobileWorkspace.FirstMonitoringCompleted) {
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.InitializingParameters, DialogMessageType.Error));
                return;
            }

            // Request the new configuration name
            var name = DialogService.RequestInput(new DialogInputSettings(
                string.Format(ApplicaStrings.InsertConfigurationName, ApplicaStrings.Clone.ToLower()),
                string.Format(ApplicaStrings.SaveConfiguration, ApplicaStrings.Clone.ToLower()),
                DialogInputType.Text,
                ApplicaStrings.Name) {
                // The suggested name comes from the designer view model, and IsTextSelected
                // selects it so that typing replaces it.
                DefaultValue = IoC.Instance.Resolve<WorkspaceDesignerViewModel>().GenerateDefaultConfigurationName(),
                IsTextSelected = true
            });
            // A null result means the input dialog was dismissed without a name.
            if (name == null) { return; }

            // Check for invalid values
            if ((name != Path.GetFileNameWithoutExtension(name)) || (name == "")) {
                DialogService.ShowMessageAsync(new DialogMessageSettings(string.Format(ApplicaStrings.InvalidConfigurationName, ApplicaStrings.Clone.ToLower()), null, DialogMessageType.Warning), 2000);
                return;
            }

            // Check if such configuration already exists
            if (File.Exists(PathUtils.Combine(MobileWorkspace.PersonalPaths.ConfigurationsFolder, name + ".stclone"))) {
                var result = DialogService.ShowMessage(new DialogMessageSettings(string.Format(ApplicaStrings.LocalConfigurationAlreadyExist, ApplicaStrings.Clone.ToLower(), name) + System.Environment.NewLine + ApplicaStrings.ReplaceRequest, null, DialogMessageType.Question, DialogButton.YesNo));
                if (result == DialogResult.No) { return; }
            }

            // Store the configuration to disk
            MobileWorkspace.SaveCloneConfiguration(name);
        }

    }

}
