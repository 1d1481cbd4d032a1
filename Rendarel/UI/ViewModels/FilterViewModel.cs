/*
 * View model whose only work is setting its page title to the localized categories string.
 */
using Rendarel.ViewModels.BaseClasses;

namespace Rendarel.UI.ViewModels
{
	public class FilterViewModel : BaseMobileNavigableViewModel
    {
		#region Constructors

		public FilterViewModel()
        {
            PageTitle = Resources.RendarelStrings.Categories;
        }

        #endregion
    }
}
