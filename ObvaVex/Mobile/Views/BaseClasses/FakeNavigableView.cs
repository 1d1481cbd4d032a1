/*
 * Base for views that are never pushed as pages, but still take part in navigation through Appear
 * and Disappear calls. Appear stores the typed view model and then calls the OnAppear hook.
 * Disappear calls the OnDisappear hook and then raises the IsDisappeared flag, so a subclass can
 * reach its view model in both hooks.
 */
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.Views.Contracts;

namespace ObvaVex.Mobile.Views.BaseClasses
{
    /// <summary>
    /// Clase que implementa una vista simulada.
    /// </summary>
    public abstract class FakeNavigableView<TViewModel> : INavigableView, IIsDisappeared
        where TViewModel : INavigableViewModel
    {
        #region Propiedades

        /// <summary>
        /// ViewModel que implementa la lógica de la vista.
        /// </summary>
        public TViewModel ViewModel { get; private set; }

        /// <summary>
        /// Obtiene el id del binding.
        /// </summary>
        public string BindId { get; set; }

        /// <summary>
        /// Obtiene un valor que indica si la vista ha desaparecido.
        /// </summary>
        public bool IsDisappeared { get; private set; }

        #endregion
        #region Métodos Públicos

        /// <summary>
        /// Se ejecuta cuando aparece la vista.
        /// </summary>
        /// <param name="viewModel">ViewModel que maneja la vista.</param>
        public void Appear(INavigableViewModel viewModel)
        {
            IsDisappeared = false;
            // The cast throws if the passed view model is not a TViewModel, after IsDisappeared is
            // already reset and before OnAppear runs.
            ViewModel = (TViewModel)viewModel;
            OnAppear();
        }

        /// <summary>
        /// Se ejecuta cuando la vista desaparece.
        /// </summary>
        public void Disappear()
        {
            // Runs while ViewModel is still set and IsDisappeared is still false; ViewModel is
            // never cleared afterwards.
            OnDisappear();
            IsDisappeared = true;
        }

        #endregion
        #region Métodos Protegidos

        /// <summary>
        /// Se ejecuta al aparecer la vista.
        /// </summary>
        protected virtual void OnAppear() { }

        /// <summary>
        /// Se ejecuta al desaparecer la vista.
        /// </summary>
        protected virtual void OnDisappear() { }

        #endregion
    }
}
