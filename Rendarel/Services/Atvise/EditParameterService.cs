/*
 * Opens the edit dialog for a profile parameter through the IDialogOpener resolved from the IoC
 * container. It does so only for a parameter that exists, holds a value and is writable; any other
 * call does nothing.
 */
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using Rendarel.Services.Contracts;

namespace Rendarel.Services.Atvise
{
    public class EditParameterService : BaseEditParameterService
    {
        #region Constructors

        public EditParameterService(WorkspaceDesignerViewModel workspaceDesignerViewModel) : base(workspaceDesignerViewModel)
        {
        }

        #endregion

        #region Protected method

        protected override void ShowEditParameterView(ProfileParameter parameter)
        {
            if (parameter != null)
            {
                // ValueUnion is nullable, so a parameter with no value gets no dialog, and neither
                // does a read-only one.
                if (parameter.ValueUnion.HasValue && !parameter.ReadOnly)
                {
                    IoC.Instance.Resolve<IDialogOpener>().ShowDialog(parameter);
                }
            }
        }

        #endregion
    }
}
