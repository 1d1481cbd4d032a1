/*
 * Shows a multistate parameter's non-blank state labels in a selection dialog and, if the user
 * picks one, writes the encoded value for that state back to the parameter and runs the
 * workspace's parameter-changed command. The work runs through TaskUtils.DoAction, with the method
 * name passed as its label.
 */
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using System.Linq;

namespace Rendarel.Services.Atvise
{
    public class EditMultistateParameterService : BaseEditMultistateParameterService
    {
        #region Constructors

        public EditMultistateParameterService(WorkspaceDesignerViewModel workspaceDesignerViewModel) : base(workspaceDesignerViewModel)
        {
        }

        #endregion

        #region Protected method

        protected override void ShowEditMultistateParameterView(ProfileParameter profileParameter, string[] index, string[] values)
        {
            TaskUtils.DoAction(() =>
            {
                string result = IoC.Instance.Resolve<IDialogService>().SelectInput(new DialogInputSettings(profileParameter.Name, null, values.Where(v => !string.IsNullOrWhiteSpace(v)).ToArray())).FirstOrDefault();
                // A cancelled dialog yields null from FirstOrDefault, so a cancelled or blank
                // choice leaves the parameter unchanged.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The parameter is made the selected one before its value changes and before
                    // the change command runs.
                    workspaceDesignerViewModel.SelectedParameter = profileParameter;
                    // A single index entry acts as a prefix with the label's position appended
                    // (index ["S"], position 2 gives "S2"); otherwise the position picks the value
                    // from index directly.
                    profileParameter.Value = index.Length == 1 ? $"{index[0]}{values.IndexOf(result)}" : index[values.IndexOf(result)];
                    workspaceDesignerViewModel.CmdParameterChanged?.Execute(nameof(profileParameter.Value));
                }
            }, nameof(ShowEditMultistateParameterView));
        }

        #endregion
    }
}
