/*
 * Code-behind for an alarm list page that has an alarms tab and a history tab, and that keeps its
 * toolbar matched to the selected tab. On each appearance, OnAppearing checks the active profile's
 * parameters to decide whether a reset-alarms item and a clear-history item should exist. It then
 * runs the tab-change handler for tab 0, and that handler adds or removes the items. A send-report
 * item is kept in the toolbar for every tab. The page raises ToolbarItemAdded after each toolbar
 * update, and it subscribes to the view model's tab changes only while it is visible.
 */
using System;
using System.Linq;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Targeting;
using Applica.Resources;
using Rendarel.UI.Converters;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.DataModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlarmListView: BaseClasses.OptionMenuContentPage
    {
        #region PRIVATE MEMBERS

        //This toolbar items should appear only once
        private ToolbarItem sendReportToolbarItem;

        //This toolbar items should appear only in Alarms Tab
        private ToolbarItem resetAlarmsToolbarItem;

        //This toolbar items should appear only in History Tab
        private ToolbarItem clearLogsToolbarItem;

        #endregion

        #region EVENTS

        /// <summary>
        /// Raised through OnToolbarItemAdded at the end of OnAppearing and after each handled tab
        /// change.
        /// </summary>
        public override event EventHandler ToolbarItemAdded;

        #endregion //EVENTS

        #region PUBLIC PROPERTIES

        /// <summary>
        /// The cast throws if BindingContext holds another type, so the page needs an
        /// AlarmListViewModel as its context before it appears.
        /// </summary>
        public AlarmListViewModel ViewModel => (AlarmListViewModel)BindingContext;

        #endregion //PUBLIC PROPERTIES

        #region CONSTRUCTOR

        public AlarmListView()
        {
            InitializeComponent();
            
            //Add send report toolbar item
            sendReportToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.SendReport,
                Order = ToolbarItemOrder.Primary
            };
            // Bound by property name, so the command is resolved from the item's binding context
            // and not captured here.
            sendReportToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ViewModel.SendReportCommand));
        }

        #endregion //CONSTRUCTOR

        #region OVERRIDES

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removed again in OnDisappearing, so repeated appearances leave one subscription and
            // a hidden page ignores tab changes.
            ViewModel.TabChanged += ViewModel_TabChanged;

            //Add Reset Alarms toolbar item if device has parameter to clear alarms
            if (ViewModel.MobileWorkspace.ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ClearAlarms)) != null)
            {
                // The field is about to point to a new item, and the old instance would otherwise
                // stay in the toolbar where the tab handler could no longer find it.
                if (resetAlarmsToolbarItem != null)
                    ToolbarItems.Remove(resetAlarmsToolbarItem);
                resetAlarmsToolbarItem = new ToolbarItem
                {
                    Order = ToolbarItemOrder.Primary
                };
                // The reset and clear-history items bind to the same command and text property;
                // only the tab decides which of the two items is shown.
                resetAlarmsToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ViewModel.ClearResetCommand));
                resetAlarmsToolbarItem.SetBinding(MenuItem.TextProperty, nameof(ViewModel.ClearResetToolbarItemText));
            }

            //Add Clear History toolbar item if device has parameter to clear history
            if (ViewModel.MobileWorkspace.ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ClearHistory)) != null)
            {
                if (clearLogsToolbarItem != null)
                    ToolbarItems.Remove(clearLogsToolbarItem);
                clearLogsToolbarItem = new ToolbarItem
                {
                    Order = ToolbarItemOrder.Primary
                };
                clearLogsToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ViewModel.ClearResetCommand));
                clearLogsToolbarItem.SetBinding(MenuItem.TextProperty, nameof(ViewModel.ClearResetToolbarItemText));
            }

            //The send report toolbar item must be showed in every tab
            if(sendReportToolbarItem != null && !ToolbarItems.Contains(sendReportToolbarItem))
                ToolbarItems.Add(sendReportToolbarItem);    

            OnToolbarItemAdded ();

            // The items created above are only placed by the handler, and this call sets up the
            // toolbar for tab 0. With both parameters present, the toolbar ends up showing send
            // report and reset alarms.
            ViewModel_TabChanged(this, new AlarmListViewModel.TabChangedEventArgs(0)); 
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing before the base call matches the subscription made after
            // base.OnAppearing.
            ViewModel.TabChanged -= ViewModel_TabChanged;

            base.OnDisappearing();
        }

        protected void OnToolbarItemAdded()
        {
            ToolbarItemAdded?.Invoke(this, new EventArgs());
        }

        #endregion

        #region EVENT HANDLERS

        #region BOTTOMBAR NAVIGATION

        private void ViewModel_TabChanged(object sender, EventArgs e)
        {
            // Any other EventArgs type changes nothing, and in that case the event is not raised.
            if (!(e is AlarmListViewModel.TabChangedEventArgs))
                return;

            //The send report toolbar item must be showed in every tab
            if (sendReportToolbarItem != null && !ToolbarItems.Contains(sendReportToolbarItem))
                ToolbarItems.Add(sendReportToolbarItem);

            // Tab 0 is the alarms tab: it shows reset alarms and hides clear logs. Any index other
            // than 0 or 1 only makes sure send report is present.
            if ((e as AlarmListViewModel.TabChangedEventArgs).TabIndex == 0)
            {
                //Add Reset Alarms toolbar item
                if (resetAlarmsToolbarItem != null && !ToolbarItems.Contains(resetAlarmsToolbarItem))
                {
                    ToolbarItems.Add(resetAlarmsToolbarItem);
                }

                if (clearLogsToolbarItem != null && ToolbarItems.Contains(clearLogsToolbarItem))
                    ToolbarItems.Remove(clearLogsToolbarItem);
            }

            if ((e as AlarmListViewModel.TabChangedEventArgs).TabIndex == 1)
            {
                //Add Clear Logs toolbar item
                if (clearLogsToolbarItem != null && !ToolbarItems.Contains(clearLogsToolbarItem))
                {
                    ToolbarItems.Add(clearLogsToolbarItem);

                    // The reset item is removed here only when clear logs was added in this same
                    // call.
                    if (resetAlarmsToolbarItem != null && ToolbarItems.Contains(resetAlarmsToolbarItem))
                        ToolbarItems.Remove(resetAlarmsToolbarItem);
                }
            }

            OnToolbarItemAdded();
        }

        #endregion //BOTTOMBAR NAVIGATION

        #region LISTVIEW EVENTS

        private void ActiveAlarmsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // Setting SelectedItem to null raises this event again with a null item, and the
                // check above ignores it. Clearing the selection also lets the same row be picked
                // again.
                ViewModel.SelectedActiveAlarm = (AlarmInfoModel)e.SelectedItem;
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void HistoryAlarmsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // The history list follows the same pattern as the active list and stores the
                // picked alarm in a separate view-model property.
                ViewModel.SelectedHistoryAlarm = (AlarmInfoModel)e.SelectedItem;
                ((ListView)sender).SelectedItem = null;
            }
        }

        #endregion //LISTVIEW EVENTS

        #endregion //EVENT HANDLERS
    }
}
