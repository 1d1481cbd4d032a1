/*
 * Switches the menu page between a collapsed layout while the mobile workspace is disconnected and
 * an expanded header layout once it has loaded, and hides empty title or subtitle rows. Whenever
 * the binding context changes, the page subscribes to the workspace's LoadCompleted and
 * Disconnected events and to the view model's PropertyChanged, keeping a reference so it can
 * unsubscribe from the previous model. Every handler applies its layout changes through the
 * dispatcher service's UI-thread call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views.BaseClasses;
using Rendarel.ViewModels;
using ObvaVex;
using ObvaVex.Components.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class MasterPageView : InitContentPage
    {
        #region Properties

        public ListView MasterPageItems
        {
            get => listView;
        }

        public MasterPageViewModel ViewModel
        {
            get => BindingContext as MasterPageViewModel;
        }

        #endregion

        #region Constructors

        public MasterPageView()
        {
            InitializeComponent();

            // Applies the collapsed layout up front, so the page starts collapsed until a load
            // completes.
            MobileWorkspace_Disconnected(this, EventArgs.Empty);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Model whose events are currently subscribed; BindingContext already holds the new model
        /// when the override runs, so the old one can only be unsubscribed through this field.
        /// </summary>
        MasterPageViewModel attachedViewModel;

        protected override void OnBindingContextChanged()
        {
            if (attachedViewModel != null)
            {
                attachedViewModel.MobileWorkspace.LoadCompleted -= MobileWorkspace_LoadCompleted;
                attachedViewModel.MobileWorkspace.Disconnected -= MobileWorkspace_Disconnected;
                attachedViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            base.OnBindingContextChanged();
            attachedViewModel = ViewModel;
            if (ViewModel != null)
            {
                ViewModel.MobileWorkspace.LoadCompleted += MobileWorkspace_LoadCompleted;
                ViewModel.MobileWorkspace.Disconnected += MobileWorkspace_Disconnected;
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
        }

        #endregion

        #region Events

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection right away lets the same item raise ItemSelected again when
            // it is tapped twice.
            listView.SelectedItem = null;
        }

        void MobileWorkspace_Disconnected(object sender, EventArgs e)
        {
            IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThreadAsync(() =>
            {
                Container.RowDefinitions[0].Height = new GridLength(0, GridUnitType.Absolute);
                Container.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Absolute);
                Container.RowDefinitions[2].Height = GridLength.Star;
                // With the header rows hidden, the top margin is 30 on iOS and 15 on other
                // platforms.
                listView.Margin = new Thickness(0, 15 + (DeviceInfo.Platform == DevicePlatform.iOS ? 15 : 0), 0, 0);
            });
        }

        void MobileWorkspace_LoadCompleted(object sender, EventArgs e)
        {
            IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThreadAsync(() =>
            {
                // The header row is 115 units tall on iOS and 100 elsewhere, and row 1 becomes a
                // 1-unit strip.
                Container.RowDefinitions[0].Height = new GridLength(100 + (DeviceInfo.Platform == DevicePlatform.iOS ? 15 : 0), GridUnitType.Absolute);
                Container.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Absolute);
                Container.RowDefinitions[2].Height = GridLength.Star;
                listView.Margin = new Thickness(0, 15, 0, 0);

                // Uses the last PNG the enumeration returns from the custom folder; if the folder
                // is missing or holds none, the image falls back to the placeholder source name.
                var imgPath = Directory.Exists(ViewModel.MobileWorkspace.Paths.CustomFolder)
                ? Directory.EnumerateFiles(ViewModel.MobileWorkspace.Paths.CustomFolder, "*.png").LastOrDefault()
                : null;

                CustomImage.Source = new ImageSourceConverter().ConvertFromInvariantString(
                    imgPath ?? "ic_device_placeholder") as ImageSource;
            });
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThreadAsync(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(ViewModel.Title):
                        // A blank or whitespace title collapses its row to zero height; otherwise
                        // the row sizes to its content, and the subtitle row below follows the
                        // same rule.
                        DescriptionsGrid.RowDefinitions[1].Height = string.IsNullOrWhiteSpace(ViewModel?.Title) ? new GridLength(0, GridUnitType.Absolute) : GridLength.Auto;
                        break;

                    case nameof(ViewModel.Subtitle):
                        DescriptionsGrid.RowDefinitions[2].Height = string.IsNullOrWhiteSpace(ViewModel?.Subtitle) ? new GridLength(0, GridUnitType.Absolute) : GridLength.Auto;
                        break;
                }
            });
        }

        #endregion
    }
}
