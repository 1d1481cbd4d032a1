/*
 * Builds a connection page in code as a three-row grid: a header, a middle row that stacks the
 * NFC, Bluetooth, Wi-Fi, remote login and remote option panels, and a four-tab footer. Each
 * panel's visibility is bound to its own boolean on the binding context. The constructor builds
 * the whole tree first and then trims rows and children according to the connection types
 * MobileWorkspace reports. The list selection handlers pass taps on to the view model's commands
 * and then clear the selection.
 */
using System.Collections.Generic;
using Rendarel.UI.Converters;
using Rendarel.UI.CustomControls;
using Rendarel.UI.Views.BaseClasses;
using Applica.Resources;
using FFImageLoading.Forms;
using ObvaVex.Communication;
using ObvaVex.Targeting;
using Rendarel.Services;
using Rendarel.UI.ViewModels;
using Lottie.Forms;
using Xamarin.Forms;

namespace Rendarel.UI.Views {
    public partial class ConnectionView : InitContentPage {
        private Grid Container;
        private AnimationView LoadingAnimation;
        private AnimationView PageNone;
        private AnimationView PageNFC;
        private Grid PageBLE;
        private ListView ListViewDevices;
        private Grid PageWIFI;
        private ListView ListViewWifi;
        private Grid LoginGrid;
        private Grid ConnectGrid;
        private ListView OptionListView;
        private Grid Footer;

        public ConnectionView() {
            // This must run first, because SetCustomColor and SetVisibility use the Container and
            // Footer fields that it assigns.
            InitializeComponent();
            SetCustomColor();
            SetVisibility();
        }

        private void InitializeComponent() {
            var boolInverter = new InverseBoolConverter();
            Resources = new ResourceDictionary();
            Resources.Add("boolInverter", boolInverter);
            Resources.Add("signalRssiIconConverter", new SignalRssiIconConverter());
            Resources.Add("tabSelectedColor", new TabSelectedColorConverter());
            Resources.Add("bottomBarTabTextColor", new BottomBarTabTextColorConverter());
            Resources.Add("bottomBarTabImageColor", new BottomBarTabImageColorConverter());
            Resources.Add("BLEDeviceItem", CreateDeviceTemplate());
            Resources.Add("NetworkItem", CreateHostnameTemplate());
            Resources.Add("OptionItem", new DataTemplate(CreateItemCell));
            BackgroundColor = StaticResource<Color>("BottomBarBGColor");

            Container = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = StaticResource<Color>("PagesBackgroundColor")
            };
            Container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            Container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header with title and progress animation
            var header = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = StaticResource<Color>("BottomBarBGColor"),
                HeightRequest = 40
            };
            header.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNoneSelected", converter: boolInverter));
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });

            var titleLabel = new Label {
                Margin = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = StaticResource<Color>("LabelColor3")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            Grid.SetColumn(titleLabel, 1);
            header.Children.Add(titleLabel);

            LoadingAnimation = new AnimationView {
                Animation = "loading.json",
                WidthRequest = 40,
                HeightRequest = 40,
                Margin = new Thickness(0, 0, 5, 0),
                AutoPlay = true,
                HorizontalOptions = LayoutOptions.End,
                Loop = true,
                VerticalOptions = LayoutOptions.Center
            };
            LoadingAnimation.SetBinding(AnimationView.IsPlayingProperty, "ShowProgress");
            LoadingAnimation.SetBinding(VisualElement.OpacityProperty, "ProgressOpacity");
            Grid.SetColumn(LoadingAnimation, 2);
            header.Children.Add(LoadingAnimation);
            Container.Children.Add(header);

            // No connection type selected
            var nonePage = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            nonePage.SetBinding(VisualElement.IsVisibleProperty, "IsNoneSelected");
            nonePage.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            nonePage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });

            var chooseLabel = new Label {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ApplicaStrings.ChoseConnection,
                TextColor = StaticResource<Color>("LabelColor1"),
                AutomationId = AutomationConstants.ID_ChooseConnection
            };
            Grid.SetRow(chooseLabel, 0);
            nonePage.Children.Add(chooseLabel);

            PageNone = new AnimationView {
                Animation = "connection-animation.json",
                AutoPlay = true,
                HeightRequest = 400,
                HorizontalOptions = LayoutOptions.Center,
                Loop = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 400
            };
            Grid.SetRow(PageNone, 1);
            nonePage.Children.Add(PageNone);
            Grid.SetRow(nonePage, 1);
            Container.Children.Add(nonePage);

            // NFC
            PageNFC = new AnimationView {
                Animation = "nfc-animation.json",
                AutoPlay = true,
                HeightRequest = 400,
                HorizontalOptions = LayoutOptions.Center,
                Loop = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 400,
                AutomationId = AutomationConstants.ID_NFC_ANIMATION
            };
            PageNFC.SetBinding(VisualElement.IsVisibleProperty, "IsNFCSelected");
            Grid.SetRow(PageNFC, 1);
            Container.Children.Add(PageNFC);

            // Bluetooth
            PageBLE = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            PageBLE.SetBinding(VisualElement.IsVisibleProperty, "IsBLESelected");

            ListViewDevices = new ListView(ListViewCachingStrategy.RecycleElement) {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                AutomationId = AutomationConstants.ID_LIST_BLE_DEVICES,
                ItemTemplate = (DataTemplate)Resources["BLEDeviceItem"],
                SeparatorColor = StaticResource<Color>("SeparatorColor")
            };
            ListViewDevices.ItemSelected += ListViewDevices_ItemSelected;
            ListViewDevices.SetBinding(VisualElement.IsVisibleProperty, "ShowBleList");
            ListViewDevices.SetBinding(ListView.SelectedItemProperty, "SelectedBLEDevice");
            ListViewDevices.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "DevicesBle");
            PageBLE.Children.Add(ListViewDevices);

            var bleIssueLabel = new Label {
                Margin = new Thickness(20, 10, 20, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = StaticResource<string>("Roboto"),
                TextColor = StaticResource<Color>("LabelColor1")
            };
            bleIssueLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowBleIssueMessage");
            bleIssueLabel.SetBinding(Label.TextProperty, "BleIssueMessage");
            PageBLE.Children.Add(bleIssueLabel);
            Grid.SetRow(PageBLE, 1);
            Container.Children.Add(PageBLE);

            // Wi-Fi
            PageWIFI = new Grid();
            PageWIFI.SetBinding(VisualElement.IsVisibleProperty, "IsWIFISelected");

            var networkIssueLabel = new Label {
                Margin = new Thickness(20, 10, 20, 0),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = StaticResource<string>("Roboto"),
                TextColor = StaticResource<Color>("LabelColor1")
            };
            networkIssueLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowNetworkIssueMessage");
            networkIssueLabel.SetBinding(Label.TextProperty, "NetworkIssueMessage");
            PageWIFI.Children.Add(networkIssueLabel);

            ListViewWifi = new ListView(ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                ItemTemplate = (DataTemplate)Resources["NetworkItem"],
                SeparatorColor = StaticResource<Color>("SeparatorColor")
            };
            ListViewWifi.ItemSelected += ListViewWifi_ItemSelected;
            ListViewWifi.SetBinding(VisualElement.IsVisibleProperty, "ShowNetworksList");
            ListViewWifi.SetBinding(ListView.SelectedItemProperty, "SelectedWifiDevice");
            ListViewWifi.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Networks");
            PageWIFI.Children.Add(ListViewWifi);
            Grid.SetRow(PageWIFI, 1);
            Container.Children.Add(PageWIFI);

            // Remote login
            LoginGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            LoginGrid.SetBinding(VisualElement.IsVisibleProperty, "IsRemoteLoginSelected");
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            LoginGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var logo = new CachedImage {
                Margin = new Thickness(30),
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                MinimumHeightRequest = 0,
                MinimumWidthRequest = 0,
                Source = ImageSource.FromFile("tera_logo.png")
            };
            Grid.SetRow(logo, 0);
            LoginGrid.Children.Add(logo);

            var tenantEntry = new CustomImageEntry {
                Margin = new Thickness(20, 0, 20, 0),
                AccentColor = StaticResource<Color>("LoginSeparatorColor")
            };
            tenantEntry.SetValue(CustomImageEntry.LImageSourceProperty, ImageSource.FromFile("ic_remote_tenant_blue.png"));
            tenantEntry.SetBinding(CustomImageEntry.PlaceholderProperty, "TenantPlaceHolder");
            tenantEntry.SetBinding(CustomImageEntry.TextProperty, "Tenant");
            Grid.SetRow(tenantEntry, 1);
            LoginGrid.Children.Add(tenantEntry);

            var userNameEntry = new CustomImageEntry {
                Margin = new Thickness(20, 20, 20, 0),
                AccentColor = StaticResource<Color>("LoginSeparatorColor")
            };
            userNameEntry.SetValue(CustomImageEntry.LImageSourceProperty, ImageSource.FromFile("ic_remote_username_blue.png"));
            userNameEntry.SetValue(CustomImageEntry.PlaceholderProperty, ApplicaStrings.UserName);
            userNameEntry.SetBinding(CustomImageEntry.TextProperty, "UserName");
            Grid.SetRow(userNameEntry, 2);
            LoginGrid.Children.Add(userNameEntry);

            var passwordEntry = new CustomImageEntry {
                Margin = new Thickness(20, 20, 20, 0),
                AccentColor = StaticResource<Color>("LoginSeparatorColor")
            };
            passwordEntry.SetValue(CustomImageEntry.IsPasswordProperty, true);
            passwordEntry.SetValue(CustomImageEntry.LImageSourceProperty, ImageSource.FromFile("ic_remote_password_blue.png"));
            passwordEntry.SetValue(CustomImageEntry.PlaceholderProperty, ApplicaStrings.Password);
            passwordEntry.SetBinding(CustomImageEntry.TextProperty, "Password");
            Grid.SetRow(passwordEntry, 3);
            LoginGrid.Children.Add(passwordEntry);

            var loginButton = new CustomLoginButton {
                Margin = new Thickness(20, 0, 20, 20),
                FontFamily = StaticResource<string>("Roboto"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                HeightRequest = 50,
                Text = ApplicaStrings.Login
            };
            loginButton.SetBinding(Button.CommandProperty, "Login");
            Grid.SetRow(loginButton, 5);
            LoginGrid.Children.Add(loginButton);
            Grid.SetRow(LoginGrid, 1);
            Container.Children.Add(LoginGrid);

            // Remote connection options
            ConnectGrid = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            ConnectGrid.SetBinding(VisualElement.IsVisibleProperty, "IsRemoteNextSelected");
            ConnectGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            ConnectGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            OptionListView = new ListView(ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                ItemTemplate = (DataTemplate)Resources["OptionItem"],
                SeparatorColor = StaticResource<Color>("SeparatorColor")
            };
            OptionListView.ItemSelected += OptionListView_ItemSelected;
            OptionListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Options");
            Grid.SetRow(OptionListView, 0);
            ConnectGrid.Children.Add(OptionListView);

            var connectButton = new CustomLoginButton {
                Margin = new Thickness(20, 0, 20, 20),
                BorderRadius = 0,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                FontFamily = StaticResource<string>("Roboto"),
                HeightRequest = 50
            };
            connectButton.SetBinding(Button.CommandProperty, "Connect");
            connectButton.SetBinding(Button.TextProperty, "ButtonText");
            Grid.SetRow(connectButton, 1);
            ConnectGrid.Children.Add(connectButton);
            Grid.SetRow(ConnectGrid, 1);
            Container.Children.Add(ConnectGrid);

            // Bottom bar
            Footer = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0,
                MinimumHeightRequest = 0,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(0)
            };
            Footer.SetBinding(VisualElement.IsVisibleProperty, "MultipleConnectionTypesSupported");
            Footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Footer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Footer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var footerBackground = new BoxView {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                MinimumHeightRequest = 0,
                BackgroundColor = StaticResource<Color>("BottomBarBGColor")
            };
            Footer.Children.Add(footerBackground, 0, 4, 0, 2);

            AddFooterTab(0, "IsNFCSelected", "ic_bottombar_nfc.png", "NFC", "CmdNFCPage", "0", AutomationConstants.ID_BOTTOMBAR_TAB_CONN_NFC);
            AddFooterTab(1, "IsBLESelected", "ic_bottombar_ble.png", "Bluetooth", "CmdBLEPage", "1", AutomationConstants.ID_BOTTOMBAR_TAB_CONN_BLE);
            AddFooterTab(2, "IsWIFISelected", "ic_bottombar_wifi.png", "WIFI", "CmdWIFIPage", "2", AutomationConstants.ID_BOTTOMBAR_TAB_CONN_WIFI);
            AddFooterTab(3, "IsRemoteSelected", "ic_bottombar_remote.png", ApplicaStrings.Remote, "CmdRemotePage", "2", AutomationConstants.ID_BOTTOMBAR_TAB_CONN_REMOTE);

            Grid.SetRow(Footer, 2);
            Container.Children.Add(Footer);

            Content = Container;
        }

        /// <summary>
        /// Fills one footer column with an icon in row 0 and a label in row 1. A transparent button
        /// is added last so that it sits above both and takes taps anywhere in the column. The icon
        /// and the text colour are both converted from the tab's selected boolean.
        /// </summary>
        private void AddFooterTab(int column, string selectedPath, string icon, string text, string commandPath, string commandParameter, string automationId) {
            var image = new CachedImage {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Fill,
                MinimumHeightRequest = 0,
                MinimumWidthRequest = 0,
                VerticalOptions = LayoutOptions.End,
                Margin = UIConstants.BOTTOM_NAVIGATION_IMG_MARGIN,
                HeightRequest = 18
            };
            // The converter gets the icon file name as its parameter, so one converter serves all
            // four tabs.
            image.SetBinding(CachedImage.SourceProperty, new Binding(selectedPath, converter: (IValueConverter)Resources["bottomBarTabImageColor"], converterParameter: icon));
            Footer.Children.Add(image, column, 0);

            var label = new Label {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = text,
                VerticalOptions = LayoutOptions.End,
                MinimumHeightRequest = 0,
                Margin = UIConstants.BOTTOM_NAVIGATION_TEXT_MARGIN,
                BackgroundColor = StaticResource<Color>("BottomBarBGColor"),
                HeightRequest = 18
            };
            label.SetBinding(Label.TextColorProperty, new Binding(selectedPath, converter: (IValueConverter)Resources["bottomBarTabTextColor"]));
            Footer.Children.Add(label, column, 1);

            var button = new Button {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                BorderRadius = 0,
                CommandParameter = commandParameter,
                HorizontalOptions = LayoutOptions.Fill,
                MinimumHeightRequest = 0,
                MinimumWidthRequest = 0,
                VerticalOptions = LayoutOptions.Fill,
                AutomationId = automationId
            };
            button.SetBinding(Button.CommandProperty, commandPath);
            // The button spans columns column to column+1 and rows 0 to 2. For column 2 that is
            // column 2 alone, covering both the icon row and the label row.
            Footer.Children.Add(button, column, column + 1, 0, 2);
        }

        /// <summary>
        /// An OnPlatform&lt;T&gt; entry resolves to the current platform's value through its
        /// implicit conversion. Any other entry is cast directly, so a value of a different type
        /// throws here.
        /// </summary>
        private static T StaticResource<T>(string key) {
            var value = Application.Current.Resources[key];
            return value is OnPlatform<T> onPlatform ? onPlatform : (T)value;
        }

        private void SetCustomColor() {
            // With a single connection type, the middle row definition is removed, leaving only
            // the two Auto rows.
            if (!MobileWorkspace.IsMultipleConnectionTypesSupported)
                Container.RowDefinitions.RemoveAt(1);
        }

        /// <summary>
        /// Adjusts the footer's children and row definitions according to the connection types
        /// MobileWorkspace reports as supported.
        /// </summary>
        private void SetVisibility() {
            Footer.Children.Remove(PageNFC);
            if (!MobileWorkspace.IsNfcConnectionSupported) 
                Footer.RowDefinitions.RemoveAt(1);
            if (!MobileWorkspace.IsBleConnectionSupported)
                Footer.Children.Remove(PageBLE);
            if (!MobileWorkspace.IsWifiConnectionSupported)
                Footer.Children.Remove(PageWIFI);
        }
        private void ListViewDevices_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Setting SelectedItem to null below raises this event again, and this check ends that
            // second call.
            if (e.SelectedItem == null)
                return;
            if (BindingContext is ConnectionViewModel connection)
            {
                // The device reaches the view model through the SelectedBLEDevice binding, so the
                // command gets an empty parameter. It runs before the clear, because clearing also
                // updates that binding.
                connection.SelectedBleItemChangedCommand.Execute("");
                ((ListView)sender).SelectedItem = null;
            }
        }
        private void OptionListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            // Option rows only have their selection cleared, so the same row can be tapped again.
            OptionListView.SelectedItem = null;
        }

        private void ListViewWifi_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem == null)
                return;
            if (BindingContext is ConnectionViewModel connection)
            {
                // This mirrors the Bluetooth handler, with SelectedWifiDevice carrying the chosen
                // network.
                connection.SelectedWifiItemChangedCommand.Execute("");

                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
