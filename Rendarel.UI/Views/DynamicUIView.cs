/*
 * A web-content page that manages three toolbar items bound to view-model commands, and rebuilds
 * its web view when the orientation flips. On appearing, it sets the background from the workspace
 * colour and adds the create-configuration and write items when their conditions hold. It then
 * evaluates the alarm item and subscribes to the alarm parameters and to the workspace; on
 * disappearing, it unsubscribes and removes all three items. Alarm visibility is recomputed
 * through TaskUtils.DoAction when an alarm parameter's Value or FirstMonitoringCompleted changes,
 * and the toolbar is updated on the UI thread.
 */
using Applica.Resources;
using Rendarel.Services;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public class DynamicUIView : WebContentView
    {
        private ToolbarItem applyChangesToolbarItem;
        private ToolbarItem createConfigurationToolbarItem;
        private ToolbarItem alarmToolbarItem;
        /// <summary>
        /// Alarm-flagged parameters captured in OnAppearing, so the same instances are unsubscribed
        /// in OnDisappearing even if the workspace's parameter list changes in between.
        /// </summary>
        private List<Parameter> alarmParamList;

        #region Properties
        /// <summary>
        /// Casts BindingContext, so the lifecycle methods need a DynamicUIViewModel bound before
        /// the page appears; another context type throws InvalidCastException.
        /// </summary>
        private DynamicUIViewModel ViewModel
        {
            get
            {
                return (DynamicUIViewModel)BindingContext;
            }
        }

        /// <summary>
        /// Null until the first size allocation, then true when width is less than height.
        /// </summary>
        private bool? IsPortrate { get; set; }
        #endregion Properties

        public DynamicUIView() : base()
        {
            createConfigurationToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.CreateConfiguration,
                Icon = "ic_toolbar_save.png"
            };
            // Command bindings are resolved by property name against BindingContext.
            createConfigurationToolbarItem.SetBinding(ToolbarItem.CommandProperty, nameof(ViewModel.CreateConfiguration));

            applyChangesToolbarItem = new ToolbarItem
            {
                Text = ApplicaStrings.Write,
                Icon = "ic_toolbar_apply.png"
            };
            // The bound ApplyChangesImageSource replaces the initial icon once the binding
            // resolves.
            applyChangesToolbarItem.SetBinding(ToolbarItem.IconProperty, nameof(ViewModel.ApplyChangesImageSource));
            applyChangesToolbarItem.SetBinding(ToolbarItem.CommandProperty, nameof(ViewModel.ApplyChanges));

            alarmToolbarItem = new ToolbarItem 
            { 
                Text = ApplicaStrings.Alarms,
                Icon = "ic_toolbar_alarms.png"
            };
            alarmToolbarItem.SetBinding(ToolbarItem.CommandProperty, nameof(ViewModel.GoToAlarms));

            AllowZoom = false;
        }

        #region Life Cycle
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Color.FromHex can throw on a malformed colour string, and any exception falls
                // back to transparent.
                BackgroundColor = Color.FromHex(ViewModel.MobileWorkspace.UIBackgroundColor);
            }
            catch
            {
                BackgroundColor = Color.Transparent;
            }

            // The Contains checks keep an item from being added twice when the page appears again.
            if (MobileWorkspace.IsConfigurationFeatureSupported && 
                createConfigurationToolbarItem != null && 
                !ToolbarItems.Contains(createConfigurationToolbarItem) && 
                ViewModel.MobileWorkspace.IsConfigurationAvailable)
            {
                ToolbarItems.Add(createConfigurationToolbarItem);
            }

            // The write item is offered only while the connection is not alive, and this is
            // checked once per appearance.
            if(applyChangesToolbarItem != null && 
                !ViewModel.MobileWorkspace.IsConnectionAlive && 
                !ToolbarItems.Contains(applyChangesToolbarItem))
            {
                ToolbarItems.Add(applyChangesToolbarItem);
            }

            AlarmsIconManagement();

            alarmParamList = ViewModel.MobileWorkspace.Workspace.Parameters.Where(p => p.HasAttribute(ParameterAttributes.Alarm)).ToList();
            // Paired with the removal in OnDisappearing; the handler reacts only to Value changes.
            alarmParamList?.ForEach(p => p.PropertyChanged += ParamName_PropertyChanged);

            ViewModel.MobileWorkspace.PropertyChanged += MobileWorkspace_PropertyChanged;
        }

        protected override void OnDisappearing()
        {
            ViewModel.MobileWorkspace.PropertyChanged -= MobileWorkspace_PropertyChanged;
            alarmParamList?.ForEach(p => p.PropertyChanged -= ParamName_PropertyChanged);

            if (applyChangesToolbarItem != null && ToolbarItems.Contains(applyChangesToolbarItem))
            {
                ToolbarItems.Remove(applyChangesToolbarItem);
            }

            if (MobileWorkspace.IsConfigurationFeatureSupported &&
                createConfigurationToolbarItem != null && 
                ToolbarItems.Contains(createConfigurationToolbarItem))
            {
                ToolbarItems.Remove(createConfigurationToolbarItem);
            }

            if (alarmToolbarItem != null && ToolbarItems.Contains(alarmToolbarItem))
            {
                ToolbarItems.Remove(alarmToolbarItem);
            }
            
            base.OnDisappearing();
        }
        #endregion Life Cycle

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The first allocation only records the orientation; for example, 400 by 800 stores
            // true without rebuilding anything.
            if (IsPortrate == null)
            {
                IsPortrate = width < height;
                return;
            }

            // A later 800 by 400 gives false, which differs from the stored true, so the flag
            // flips and the web view is removed and re-added; repeated allocations in the same
            // orientation do nothing.
            if (IsPortrate != (width < height))
            {
                IsPortrate = !IsPortrate;

                RemoveWebView();
                AddWebView();
            }
        }

        private void AlarmsIconManagement()
        {
            if (!MobileWorkspace.IsAlarmFeatureSupported ||
                alarmToolbarItem == null)
            {
                return;
            }

            // Before the first monitoring pass, the alarm item is neither added nor removed; the
            // FirstMonitoringCompleted handler triggers the evaluation later.
            if (ViewModel.MobileWorkspace.FirstMonitoringCompleted)
            {
                TaskUtils.DoAction(() =>
                {
                    // Locking on the page serializes evaluations started by several parameter
                    // changes close together.
                    lock (this)
                    {
                        // An alarm shows when any alarm parameter is watched and its boolean value
                        // is true; a null ValueUnion counts as no alarm.
                        bool showAlarm = ViewModel.MobileWorkspace.Workspace.Parameters.Any(p => p.HasAttribute(ParameterAttributes.Alarm) && p.Watch != null && p.ValueUnion?.BOOL == true);

                        // Toolbar changes are marshalled to the UI thread because this block runs
                        // inside the TaskUtils.DoAction action.
                        IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThread(() =>
                        {
                            if (showAlarm && !ToolbarItems.Contains(alarmToolbarItem))
                            {
                                ToolbarItems.Add(alarmToolbarItem);
                            }

                            if (!showAlarm && ToolbarItems.Contains(alarmToolbarItem))
                            {
                                ToolbarItems.Remove(alarmToolbarItem);
                            }
                        });
                    }
                }, nameof(AlarmsIconManagement));
            }
        }

        #region Event Handlers

        #region MobileWorkspace Event Handlers
        /// <summary>
        /// Only Value changes trigger a re-evaluation; other property notifications are ignored.
        /// </summary>
        private void ParamName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Parameter.Value))
            {
                AlarmsIconManagement();
            }
        }
        /// <summary>
        /// Matches on the property name alone, so any sender raising FirstMonitoringCompleted
        /// triggers the evaluation.
        /// </summary>
        private void MobileWorkspace_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WorkspaceDesignerViewModel.FirstMonitoringCompleted))
            {
                AlarmsIconManagement();
            }
        }
        #endregion MobileWorkspace Event Handlers

        #endregion Event Handlers
    }
}
