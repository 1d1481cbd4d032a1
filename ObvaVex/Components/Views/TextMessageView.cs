/*
 * Shows the view model's title and message as a modal info dialog with OK and Cancel buttons when
 * the view appears. The dialog result then decides whether the confirm or the cancel command runs.
 */
using ObvaVex.Components.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using ObvaVex.Mobile.Views.BaseClasses;

namespace ObvaVex.Components.Views
{
    /// <summary>
    /// Vista que muestra un mensaje de texto completo de forma modal.
    /// </summary>
    public class TextMessageView : FakeNavigableView<TextMessageViewModel>
    {
        #region Atributos

        /// <summary>
        /// Referencia al servicio de diálogos.
        /// </summary>
        private readonly IDialogService DialogService = IoC.Instance.Resolve<IDialogService>();

        #endregion
        #region BaseView

        protected override void OnAppear()
            => TaskUtils.DoAction(() =>
               {
                   // Mostramos el mensaje de texto
                   int index = (int)DialogService.ShowMessage(new DialogMessageSettings(ViewModel.Message, ViewModel.Title, DialogMessageType.Info, DialogButton.OKCancel));
                   // Only a result of 1 runs CmdConfirm; every other result runs CmdCancel, and a
                   // null command is skipped.
                   if(index == 1)
                       ViewModel.CmdConfirm?.Execute(null);
                   else
                       ViewModel.CmdCancel?.Execute(null);
               }, nameof(OnAppear));

        #endregion
    }
}
