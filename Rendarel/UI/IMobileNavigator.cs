/*
 * Shows and hides the app's pages: the page host (MainMasterDetailPage) and each page stack in it.
 */
namespace Rendarel.UI
{
    /// <summary>
    /// Navigates between pages
    /// </summary>
    public interface IMobileNavigator
    {
        /// <summary>
        /// Shows a page (a Forms page, given as an object so that the view models need no Forms)
        /// </summary>
        /// <param name="showModal">True to show it over the others, as a modal page</param>
        void NavigateTo(object view, bool showModal);

        /// <summary>
        /// Hides the page in front and waits until it is gone
        /// </summary>
        /// <param name="hideModal">True when that page is modal</param>
        void GoBack(bool hideModal);

        /// <summary>
        /// Hides the page in front without waiting
        /// </summary>
        /// <param name="hideModal">True when that page is modal</param>
        void GoBackAsync(bool hideModal);
    }
}
