/*
 * Code-behind for a parameter list page that manages its toolbar and forwards user input to the
 * view model's workspace. The constructor builds the write, create-configuration, clone and alarm
 * toolbar items, but only when the parameter list feature is supported. OnAppearing adds whichever
 * items the workspace state allows and subscribes to alarm parameters and to the workspace.
 * OnDisappearing removes those same subscriptions. Alarm parameter value changes and completion of
 * the first monitoring pass re-run AlarmsIconManagement, which shows or hides the alarm item.
 * Search text is debounced before it reaches the workspace, and switch toggles write boolean
 * parameter values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Applica.Resources;
using Rendarel.UI.Converters;
using Rendarel.UI.CustomControls;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using ObvaVex.Components.Entities;
using ObvaVex.Components.Services;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class VariableListView
    {
        #region Fields
        
        /// <summary>
        /// Time of the most recent keystroke, shared by all pending debounce actions so that only
        /// the last one within the delay applies its text.
        /// </summary>
        private DateTime lastSeachTextRefreshTime;
        /// <summary>
        /// A const is a compile-time value, so declaring it after this field still gives 500 ms
        /// here.
        /// </summary>
        private static readonly TimeSpan DELAY_REFRESH = TimeSpan.FromMilliseconds(DELAY_REFRESH_MILLISECONDS);
        private const int DELAY_REFRESH_MILLISECONDS = 500;
        private ToolbarItem applyChangesToolbarItem;
        private ToolbarItem createConfigToolbarItem;
        private ToolbarItem cloneMachineToolbarItem;
        private ToolbarItem alarmToolbarItem;
        /// <summary>
        /// Alarm parameters subscribed in OnAppearing, kept so that OnDisappearing detaches the
        /// handlers from the same objects.
        /// </summary>
        private List<Parameter> alarmParamList;
        private IDispatcherService dispatcherService;

        #endregion

        #region Events

        public override event EventHandler ToolbarItemAdded;

        #endregion

        #region Properties

        /// <summary>
        /// A null BindingContext yields null, and any type other than VariableListViewModel throws
        /// on cast.
        /// </summary>
        private VariableListViewModel ViewModel => (VariableListViewModel) BindingContext;

        /// <summary>
        /// Resolved from the IoC container on first access and cached after that.
        /// </summary>
        protected IDispatcherService DispatcherService => dispatcherService ?? (dispatcherService = IoC.Instance.Resolve<IDispatcherService>());

        #endregion

        #region Constructors

        public VariableListView()
        {
            this.InitializeComponent();

            // When the feature is unsupported, every toolbar field stays null, so the null checks
            // in OnAppearing and AlarmsIconManagement skip them.
            if (!Rendarel.Services.MobileWorkspace.IsParameterListFeatureSupported)
                return;

            // Create toolbar items
            applyChangesToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.Write,
                Order = ToolbarItemOrder.Secondary
            };

            // The icon and command are bound by path, so they come from the binding context rather
            // than being set here.
            applyChangesToolbarItem.SetBinding(ToolbarItem.IconProperty, "ApplyChangesImageSource");
            applyChangesToolbarItem.SetBinding(ToolbarItem.CommandProperty, "ApplyChanges");

            createConfigToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.CreateConfiguration,
                Order = ToolbarItemOrder.Secondary
            };

            createConfigToolbarItem.SetBinding(ToolbarItem.CommandProperty, "CreateConfiguration");

            cloneMachineToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.CloneMachine,
                Order = ToolbarItemOrder.Secondary
            };

            cloneMachineToolbarItem.SetBinding(ToolbarItem.CommandProperty, "CloneMachineCommand");

            // This item has no Order, so it is a primary item, and it is never added here.
            // AlarmsIconManagement adds and removes it.
            alarmToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.Alarms,
                Icon = "ic_toolbar_alarms.png"
            };

            alarmToolbarItem.SetBinding(MenuItem.CommandProperty, "GoToAlarms");
        }
        
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!Rendarel.Services.MobileWorkspace.IsParameterListFeatureSupported)
                return;
            
            // Add the config toolbar item
            if (createConfigToolbarItem != null && !ToolbarItems.Contains(createConfigToolbarItem) && 
                ViewModel.MobileWorkspace.IsConfigurationAvailable && 
                ViewModel.CurrentConfiguration == null)
            {
                // The Contains check prevents duplicates, because items added on an earlier
                // appearance stay in ToolbarItems.
                ToolbarItems.Add(createConfigToolbarItem);
            }

            // Add the clone item
            if (cloneMachineToolbarItem != null && !ToolbarItems.Contains(cloneMachineToolbarItem) && 
                ViewModel.MobileWorkspace.IsCloneAvailable && 
                ViewModel.CurrentConfiguration == null)
            {
                ToolbarItems.Add(cloneMachineToolbarItem);
            }

            // Add the apply changes item
            if (applyChangesToolbarItem != null && !ToolbarItems.Contains(applyChangesToolbarItem))
            {
                // The write item is shown when the connection is down or a configuration is
                // loaded. With a live connection and no configuration it stays hidden, and nothing
                // here removes it once added.
                bool showApplyButton = !ViewModel.MobileWorkspace.IsConnectionAlive || ViewModel.CurrentConfiguration != null;

                if (showApplyButton)
                    ToolbarItems.Add(applyChangesToolbarItem);
            }

            AlarmsIconManagement();
            // Raised on every appearance, even when no item was added.
            OnToolbarItemAdded();
            
            // Alarm parameters are re-read on each appearance, so parameters added later are not
            // subscribed until the page appears again.
            alarmParamList = ViewModel.MobileWorkspace.Workspace.Parameters.Where(p => p.HasAttribute(ParameterAttributes.Alarm)).ToList();
            alarmParamList?.ForEach(p => p.PropertyChanged += ParamName_PropertyChanged);

            ViewModel.MobileWorkspace.PropertyChanged += MobileWorkspace_PropertyChanged;
            TaskUtils.DoAction(() =>
            {
                ViewModel.MobileWorkspace.UpdateVisibleParameters();
            }, nameof(OnAppearing));
        }

        protected override void OnDisappearing()
        {
            // OnAppearing subscribes again each time, so these handlers must be removed here to
            // avoid duplicate handling when the page reappears.
            ViewModel.MobileWorkspace.PropertyChanged -= MobileWorkspace_PropertyChanged;
            alarmParamList?.ForEach(p => p.PropertyChanged -= ParamName_PropertyChanged);

            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // ShowFilterButton true selects the bottom bar color. False, or a null view model,
            // selects the page background color.
            BackgroundColor = ViewModel?.ShowFilterButton == true ? (Color)Application.Current.Resources["BottomBarBGColor"] :
                                                                    (Color)Application.Current.Resources["PagesBackgroundColor"];
        }

        #region Alarms management

        private void AlarmsIconManagement()
        {
            if (!Rendarel.Services.MobileWorkspace.IsAlarmFeatureSupported)
                return;
            if (alarmToolbarItem == null)
                return;

            // Alarm values are not evaluated until the first monitoring pass completes.
            // MobileWorkspace_PropertyChanged calls this method again at that point.
            if (!ViewModel.MobileWorkspace.FirstMonitoringCompleted)
                return;

            TaskUtils.DoAction(() =>
            {
                // Serializes the scan across concurrent value-change events. The toolbar change
                // itself is queued to the UI thread and may run after the lock is released.
                lock (this)
                {
                    // An alarm is active only when the parameter has the alarm attribute, is
                    // watched, and has a BOOL value of true. A null ValueUnion counts as inactive.
                    bool showAlarm = ViewModel.MobileWorkspace.Workspace.Parameters.Any(p =>
                        p.HasAttribute(ParameterAttributes.Alarm) && p.Watch != null && (p.ValueUnion?.BOOL ?? false));
                
                    IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThread(() =>
                    {
                        // Add the alarm toolbar item if there are alarms
                        if (showAlarm && !ToolbarItems.Contains(alarmToolbarItem))
                            ToolbarItems.Add(alarmToolbarItem);
                        // Remove the alarm toolbar item if there are no alarms
                        if (!showAlarm && ToolbarItems.Contains(alarmToolbarItem))
                            ToolbarItems.Remove(alarmToolbarItem);                        
                    });
                }
            }, nameof(AlarmsIconManagement));

        }

        #endregion Alarms enable

        protected void OnToolbarItemAdded()
        {
            ToolbarItemAdded?.Invoke(this, new EventArgs());
        }
    
        /// <summary>
        /// Each keystroke stores the time and waits 500 ms. For example, keys at 0 ms and 200 ms:
        /// the first wakes at 500 ms and sees only 300 ms since the last keystroke, so it skips.
        /// The second wakes at 700 ms, sees 500 ms, and applies its own captured text.
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Delay filter refresh while user is typing
            TaskUtils.DoAction(() =>
            {
                lastSeachTextRefreshTime = DateTime.UtcNow;
                TaskUtils.Delay(DELAY_REFRESH_MILLISECONDS);
                if ((DateTime.UtcNow - lastSeachTextRefreshTime) >= DELAY_REFRESH && ViewModel!=null)
                    ViewModel.MobileWorkspace.SearchText = e.NewTextValue;
            }, nameof(Entry_TextChanged));
        }

        /// <summary>
        /// Resetting SelectedItem to null lets the same row be tapped again. The resulting null
        /// selection event is ignored by the check above.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Go to the detail view
            if (e.SelectedItem != null)
            {
                // Get the SelectedParameter
                ViewModel.SelectedParameter = (Parameter)e.SelectedItem;
                ((ListView)sender).SelectedItem = null;
            }
        }

        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            // Set the value
            if (!(sender is Switch switchElement))
                return;
            var newValue = e?.Value;
            var param = switchElement.BindingContext as Parameter;
            // Ignores contexts that are not Parameter, non-boolean parameters, missing values, and
            // toggles equal to the stored value, such as one caused by the binding updating the
            // switch.
            if (param == null || !param.DataKind.MatchWith(DataKind.BOOLEAN) ||
                !param.ValueUnion.HasValue || !newValue.HasValue ||
                param.ValueUnion.Value.BOOL == newValue)
                return;
            
            TaskUtils.DoAction(() =>
            {
                // The parameter is selected first, then its value is set, then the change command
                // is executed with the name "Value".
                ViewModel.MobileWorkspace.SelectedParameter = param;
                // bool.ToString gives "True" or "False", which ToUpper turns into "TRUE" or
                // "FALSE".
                param.Value = newValue?.ToString()?.ToUpper();
                ViewModel.MobileWorkspace.CmdParameterChanged?.Execute(nameof(Parameter.Value));
            }, nameof(Switch_Toggled));
        }

        private void ParamName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes can alter alarm state, so other property changes are ignored.
            if (e.PropertyName == nameof(Parameter.Value))
                AlarmsIconManagement();
        }

        private void MobileWorkspace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WorkspaceDesignerViewModel.FirstMonitoringCompleted))
                AlarmsIconManagement();
        }
    }
}
