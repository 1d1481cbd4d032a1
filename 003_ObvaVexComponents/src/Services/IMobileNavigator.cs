/*
 * The page host of the phone app: it shows the pages of the view models and goes back from them.
 */
namespace ObvaVex.Components.Services
{
    public interface IMobileNavigator
    {
        /// <summary>
        /// Shows the page (over the current one, or modally)
        /// </summary>
        void NavigateTo(object view, bool showModal);
        /// <summary>
        /// Goes back from the current page, waiting until it is done
        /// </summary>
        void GoBack(bool hideModal);
        /// <summary>
        /// Goes back from the current page without waiting
        /// </summary>
        void GoBackAsync(bool hideModal);
    }
}
