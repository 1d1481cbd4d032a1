/*
 * Mirrors the view model's current loading operation into a native progress dialog drawn by the
 * dialog service, since this view has no page of its own. On appear it listens to the view model's
 * changing and changed notifications and to the current operation. When CurrentOperation is
 * replaced, the handler is detached from the old operation before the swap, then attached to the
 * new one and the dialog redrawn. Relevant operation property changes redraw the dialog, and
 * disappearing undoes every subscription and hides it.
 */
using System.ComponentModel;
using PropertyChangingEventArgs = System.ComponentModel.PropertyChangingEventArgs;
using ObvaVex.Components.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.Views.BaseClasses;
using ObvaVex.Utils;
using Xamarin.Forms;

namespace ObvaVex.Components.Views
{
    /// <summary>
    /// Vista que muestra el estado de las operaciones que se están ejecutando en un momento dado.
    /// </summary>
    public class LoadingView : FakeNavigableView<LoadingViewModel>
    {
        #region Atributos

        /// <summary>
        /// Referencia al sevicio de diálogos.
        /// </summary>
        private readonly IMobileDialogService MobileUserDialogs = IoC.Instance.Resolve<IDialogService>() as IMobileDialogService;

        #endregion
        #region BaseNavigableView

        protected override void OnAppear()
        {
            // Nos suscribimos a los eventos
            ViewModel.PropertyChanging += OnPropertyChanging;
            ViewModel.PropertyChanged += OnPropertyChanged;

            // Actualizamos la vista en función de la operación actual
            LoadingOperation oper = ViewModel.CurrentOperation;
            // With no current operation the dialog is left untouched here; a later
            // CurrentOperation change will show or hide it.
            if(oper != null)
            {
                oper.PropertyChanged += OnOperationPropertyChanged;
                // Draws the dialog straight away, because a running operation raises no event
                // until one of its properties changes.
                UpdateProgress(oper);
            }
        }

        protected override void OnDisappear()
        {
            // Nos desuscribimos de los eventos
            LoadingOperation oper = ViewModel.CurrentOperation;
            // This must be the same object subscribed to, which holds because the changing and
            // changed handlers keep the subscription in step with CurrentOperation.
            if(oper != null)
                oper.PropertyChanged -= OnOperationPropertyChanged;
            ViewModel.PropertyChanged -= OnPropertyChanged;
            ViewModel.PropertyChanging -= OnPropertyChanging;

            // Ocultamos el progreso
            MobileUserDialogs.HideDialog();
        }

        #endregion
        #region Metodos Privados

        /// <summary>
        /// Actualiza el estado del grid de progreso.
        /// </summary>
        private void UpdateProgress(LoadingOperation operation)
        {
            // Comprobamos si hay alguna operación pendiente
            if(ViewModel.IsShown && operation != null && !operation.IsCompleted && !operation.IsCanceled && !operation.IsDisposed)
                MobileUserDialogs.ShowDialog(operation.Title, operation.Message, operation.Indeterminate, (int)operation.Progress, (int)operation.Total, operation.Cancelable, operation.FormattedProgress);
            else
                MobileUserDialogs.HideDialog();
        }

        /// <summary>
        /// Se ejecuta al notificarnos cambios en el view model.
        /// </summary>
        private void OnPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Obtenemos el view model
            LoadingViewModel viewModel = sender as LoadingViewModel;
            
            // Comprobamos qué propiedad ha cambiado
            switch(e.PropertyName)
            {
                // Nos desuscribimos de la operación actual
                case nameof(LoadingViewModel.CurrentOperation):
                    // PropertyChanging fires before the new value is stored, so this still reads
                    // the outgoing operation; without this detach it would keep redrawing the
                    // dialog after being replaced.
                    LoadingOperation operation = viewModel.CurrentOperation;
                    if(operation != null)
                        operation.PropertyChanged -= OnOperationPropertyChanged;
                    break;
            }
        }

        /// <summary>
        /// Se ejecuta al notificarnos cambios en el view model.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Obtenemos el view model
            LoadingViewModel viewModel = sender as LoadingViewModel;

            // Comprobamos qué propiedad ha cambiado
            switch(e.PropertyName)
            {
                // Nos suscribimos a la nueva operación
                case nameof(LoadingViewModel.CurrentOperation):
                    // By now CurrentOperation holds the new value; a null one still reaches
                    // UpdateProgress, which then hides the dialog.
                    LoadingOperation operation = viewModel.CurrentOperation;
                    if(operation != null)
                        operation.PropertyChanged += OnOperationPropertyChanged;
                    UpdateProgress(operation);
                    break;
            }
        }

        /// <summary>
        /// Se ejecuta al notificarnos cambios en la operación.
        /// </summary>
        private void OnOperationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Obtenemos la operación
            LoadingOperation operation = sender as LoadingOperation;

            // Comprobamos qué propiedad ha cambiado
            switch(e.PropertyName)
            {
                // Repintamos el control
                case nameof(LoadingOperation.Indeterminate):
                case nameof(LoadingOperation.Title):
                case nameof(LoadingOperation.Message):
                case nameof(LoadingOperation.Progress):
                case nameof(LoadingOperation.ProgressFormat):
                case nameof(LoadingOperation.Total):
                case nameof(LoadingOperation.Cancelable):
                    // Only these display properties redraw here; any other property name, such as
                    // a completion flag, is ignored by this handler and does not hide the dialog.
                    UpdateProgress(operation);
                    break;
            }
        }

        #endregion
    }
}
