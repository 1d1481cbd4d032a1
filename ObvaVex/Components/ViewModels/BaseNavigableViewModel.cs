/*
 * Base of the view models that have a view: Appear marks the view model as shown and asks the
 * navigator for its view, Disappear hides the view again.
 */
using ObvaVex.Components.Services;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Represents a view model shown by a view
    /// </summary>
    public abstract class BaseNavigableViewModel : DisposableEntity, INavigableViewModel
    {
        #region Fields / Attributes

        private bool isShown;

        #endregion

        #region Getter / Setters

        public string BindId { get; set; }
        public bool IsModal { get; set; }
        /// <summary>
        /// Gets if the view is shown (between Appear and Disappear)
        /// </summary>
        public bool IsShown
        {
            get { return isShown; }
            private set { SetProperty(ref isShown, value); }
        }

        #endregion

        #region Methods

        public virtual void Appear()
        {
            IsShown = true;
            Navigator.Instance.Appear(this);
        }
        public virtual void Disappear()
        {
            Navigator.Instance.Disappear(this);
            IsShown = false;
        }

        #endregion
    }
}
