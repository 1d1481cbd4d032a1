/*
 * A view model that has a view of its own, shown and hidden through the navigator.
 */
namespace ObvaVex.Components.ViewModels
{
    public interface INavigableViewModel
    {
        /// <summary>
        /// Gets or sets the id shared with the view
        /// </summary>
        string BindId { get; set; }
        /// <summary>
        /// Gets or sets if the view is shown modally
        /// </summary>
        bool IsModal { get; set; }

        /// <summary>
        /// Shows the view
        /// </summary>
        void Appear();
        /// <summary>
        /// Hides the view
        /// </summary>
        void Disappear();
    }
}
