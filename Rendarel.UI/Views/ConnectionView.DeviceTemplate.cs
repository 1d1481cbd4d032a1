/*
 * Builds the row template for a device list: each row is a one-row grid with the advertised local
 * name on the left and a signal-strength icon on the right, wrapped in a ViewCell. Colours and the
 * converter are looked up through a helper that checks the page's own resources before the
 * application-wide ones.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class ConnectionView : Views.BaseClasses.InitContentPage
    {
        private DataTemplate CreateDeviceTemplate()
        {
            // The factory runs once per created cell, so each row gets its own grid and controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // The row is a fixed 50 units high; the name column takes all width left after the
                // 40-unit icon column.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontFamily = StaticResource<string>("Roboto"),
                    TextColor = (Color)FindTemplateResource("LabelColor1"),
                    AutomationId = AutomationConstants.ID_CONN_LIST_ELEMENT
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "AdvertisementData.LocalName");
                grid.Children.Add(nameLabel);

                var signalImage = new CachedImage
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true,
                    HeightRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 25
                };
                Grid.SetColumn(signalImage, 1);
                signalImage.SetBinding(VisualElement.IsVisibleProperty, "ShowDevice");
                // Rssi is passed through the converter, which produces the icon source.
                signalImage.SetBinding(CachedImage.SourceProperty,
                    new Binding("Rssi", converter: (IValueConverter)FindTemplateResource("signalRssiIconConverter")));
                grid.Children.Add(signalImage);

                return new ViewCell { View = grid };
            });
        }

        private object FindTemplateResource(string key)
        {
            // Page resources override application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
