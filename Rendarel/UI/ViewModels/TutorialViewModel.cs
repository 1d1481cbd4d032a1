/*
 * Pages through a fixed list of three tutorial image steps. The Next command advances Position one
 * step at a time, and on the last step it shows NextViewModel instead of advancing.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Rendarel.Resources;
using Rendarel.Utils;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.ViewModels;

namespace Rendarel.UI.ViewModels
{
    public class TutorialViewModel : BaseMobileNavigableViewModel
    {
        public BaseMobileNavigableViewModel NextViewModel { get; set; }
        /// <summary>
        /// Each step carries only the image file name used for that page.
        /// </summary>
        public List<StepViewModel> MyDataSource { get; private set; }

        private int position;
        /// <summary>
        /// The current step index, starting at 0 and raising change notifications for the view.
        /// </summary>
        public int Position
        {
            get => position;
            set => this.SetProperty(ref position, value);
        }

        private readonly DelegateCommand nextCommand;
        public ICommand Next => nextCommand;

        public TutorialViewModel()
        {
            ShowInChildPage = false;

            MyDataSource = new List<StepViewModel>();

            MyDataSource.Add(new StepViewModel {Name = "tutorial_0.png"});
            MyDataSource.Add(new StepViewModel {Name = "tutorial_1.png"});
            MyDataSource.Add(new StepViewModel {Name = "tutorial_2.png"});

            // CanOnNext is the command's enable check.
            nextCommand = new DelegateCommand(OnNext, CanOnNext);
        }

        /// <summary>
        /// On next button is pressed.
        /// </summary>
        private void OnNext()
        {
            // With three steps, positions 0 and 1 advance. At position 2, 2 + 1 equals the count,
            // so NextViewModel appears and Position stays unchanged. NextViewModel must be set
            // before the last step is reached.
            if (position + 1 == MyDataSource.Count)
            {
                NextViewModel.Appear();
                return;
            }
            Position++;
        }

        public bool CanOnNext()
        {
            // For every position from 0 to 2 this is true, so Next stays enabled on every step.
            return position + 1 <= MyDataSource.Count;
        }

        public class StepViewModel : BaseViewModel
        {
            public string Name { get; set; }
            public StepViewModel()
            { }
        }
    }
}
