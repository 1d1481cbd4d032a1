/*
 * Picks the current manual automatically: when the mobile workspace holds exactly one manual, its
 * path becomes CurrentManual; otherwise it stays null.
 */
using System;
using System.Linq;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using Rendarel.Resources;

namespace Rendarel.UI.ViewModels
{
   public class ManualViewModel : BaseMobileNavigableViewModel
    {
        public string CurrentManual { get; set; }

        public ManualViewModel()
        {
            if (MobileWorkspace.Manuals.Count()==1)
                CurrentManual = MobileWorkspace.Manuals.First().Path;
        }
    }
}
