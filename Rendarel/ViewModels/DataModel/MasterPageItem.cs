/*
 * Side menu entry whose view model is built on demand by ProduceTargetViewModel.
 */
using System;
using Rendarel.ViewModels.BaseClasses;

namespace Rendarel.ViewModels.DataModel
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        /// <summary>
        /// Title "Home" gives "ID_MASTER_PAGE_ITEM_Home".
        /// </summary>
        public string ContentDescription { get { return AutomationConstants.ID_MASTER_PAGE_ITEM + "_" + Title; } }
        public string IconSource { get; set; }
        public bool IsEnabled { get; set; }
        public Func<BaseMobileNavigableViewModel> ProduceTargetViewModel { get; set; }
    }
}
