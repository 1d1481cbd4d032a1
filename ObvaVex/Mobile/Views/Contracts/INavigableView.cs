/*
 * A view that the navigator shows for a view model.
 */
using ObvaVex.Components.ViewModels;

namespace ObvaVex.Mobile.Views.Contracts
{
    public interface INavigableView
    {
        /// <summary>
        /// Gets or sets the id shared with the view model
        /// </summary>
        string BindId { get; set; }

        /// <summary>
        /// Shows the view for the view model
        /// </summary>
        void Appear(INavigableViewModel viewModel);
        /// <summary>
        /// Hides the view
        /// </summary>
        void Disappear();
    }
}
