/*
 * Builds the list-row template that shows each item's bound Hostname in a styled label, resolving
 * font and color from page or application resources.
 */
using System.Net.NetworkInformation;

using ObvaVex.Modbus;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ObvaVex.Targeting;
using ObvaVex.Commissioning.WebServices;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using Rendarel.UI.Views.BaseClasses;
using Lottie.Forms;

namespace Rendarel.UI.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ConnectionView : InitContentPage
    {
        private DataTemplate CreateHostnameTemplate()
        {
            // The factory runs once per cell the list creates, so each row gets its own label and
            // grid.
            return new DataTemplate(() =>
            {
                var hostnameLabel = new Label
                {
                    Margin = new Thickness(10, 15, 0, 15),
                    VerticalOptions = LayoutOptions.Center
                };
                hostnameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                hostnameLabel.FontFamily = StaticResource<string>("Roboto");
                // The "Hostname" path is resolved against each row's BindingContext, which is the
                // list item.
                hostnameLabel.SetBinding(Label.TextProperty, "Hostname");
                // If neither dictionary holds "LabelColor1", the returned null cannot be unboxed
                // to the Color struct and this cast throws.
                hostnameLabel.TextColor = (Xamarin.Forms.Color)GetStaticResource("LabelColor1");

                var grid = new Grid();
                grid.Children.Add(hostnameLabel);

                return new ViewCell { View = grid };
            });
        }

        private object GetStaticResource(string key)
        {
            object value;
            // Page resources are checked first, so a page-level key shadows an application-level
            // entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Xamarin.Forms.Application.Current != null
                && Xamarin.Forms.Application.Current.Resources != null
                && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
