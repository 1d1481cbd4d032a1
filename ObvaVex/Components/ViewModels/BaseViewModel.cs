/*
 * Base of the view models: property notification and dispose; disposing a view model finalizes it
 * (OnFinalize), which is where a view model lets go of what it took when it was shown.
 */
namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Represents a view model
    /// </summary>
    public abstract class BaseViewModel : DisposableEntity
    {
        #region Methods

        /// <summary>
        /// Lets go of what the view model holds, when it is disposed
        /// </summary>
        protected virtual void OnFinalize()
        {
        }
        protected override void OnDispose()
        {
            OnFinalize();
            base.OnDispose();
        }

        #endregion
    }
}
