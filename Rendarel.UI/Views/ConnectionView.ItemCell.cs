/*
 * Builds the cell for the connection list. The cell is a grid with two auto-height rows: the top
 * label is bound to Name and the bottom label to DisplayValue. Fonts and text colors come from
 * dynamic resource keys, so they follow later changes to those resources.
 */
using FFImageLoading.Forms;

using Applica.Resources;
using Rendarel.UI.Views.BaseClasses;
using Rendarel.Utils;
using ObvaVex.Targeting;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class ConnectionView : InitContentPage
    {
        private static ViewCell CreateItemCell()
        {
            // The name label has a 15 top margin and the value label a 15 bottom margin, with
            // nothing between them, so the two lines sit together inside 30 units of vertical
            // padding.
            var nameLabel = new Label
            {
                Margin = new Thickness(10, 15, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoBold");
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "LabelColor1");

            var valueLabel = new Label
            {
                Margin = new Thickness(10, 0, 0, 15),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            Grid.SetRow(valueLabel, 1);
            valueLabel.SetDynamicResource(Label.FontFamilyProperty, "RobotoLight");
            valueLabel.SetBinding(Label.TextProperty, "DisplayValue");
            valueLabel.SetDynamicResource(Label.TextColorProperty, "LabelColor2");

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.Children.Add(nameLabel);
            grid.Children.Add(valueLabel);

            // Each call builds a new cell whose bindings resolve against the item set as its
            // binding context.
            return new ViewCell { View = grid };
        }
    }
}
