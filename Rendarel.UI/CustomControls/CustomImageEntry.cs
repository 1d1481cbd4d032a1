/*
 * Login entry with an icon on its left and an underline in an accent colour: an Entry and an Image
 * joined in a ContentView, so it needs no renderer of its own.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    /// <summary>
    /// A login-style entry built from an Image and an Entry side by side in a two-column grid, with
    /// a one-unit BoxView under both as an underline. Text, Placeholder, IsPassword and
    /// LImageSource are bindable on the control and the inner views bind to them with the control
    /// as source, so values set or bound on the control reach the inner views. AccentColor is not
    /// bindable: it reads and writes the underline's colour directly.
    /// </summary>
    public class CustomImageEntry : ContentView
    {
        /// <summary>
        /// Two-way by default, so a view-model binding onto Text carries typed text back without
        /// naming a mode.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomImageEntry), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomImageEntry), default(string));

        public static readonly BindableProperty IsPasswordProperty =
            BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomImageEntry), false);

        public static readonly BindableProperty LImageSourceProperty =
            BindableProperty.Create(nameof(LImageSource), typeof(ImageSource), typeof(CustomImageEntry), default(ImageSource));

        /// <summary>
        /// Kept as a field so AccentColor can reach it after construction.
        /// </summary>
        private readonly BoxView underline = new BoxView { HeightRequest = 1 };

        public CustomImageEntry()
        {
            var image = new Image { WidthRequest = 24, HeightRequest = 24, VerticalOptions = LayoutOptions.Center };
            // With source set to the control itself rather than its BindingContext, the page's
            // context stays free to set LImageSource from outside.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(LImageSource), source: this));

            var entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            // Without this two-way binding, typing in the inner Entry would not update Text.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            entry.SetBinding(Entry.IsPasswordProperty, new Binding(nameof(IsPassword), source: this));

            var grid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 0,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } }
            };
            grid.Children.Add(image, 0, 0);
            grid.Children.Add(entry, 1, 0);
            // Left 0, right 2, top 1, bottom 2 puts the line in row 1 across both columns, below
            // the icon and entry.
            grid.Children.Add(underline, 0, 2, 1, 2);
            Content = grid;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }

        public ImageSource LImageSource
        {
            get { return (ImageSource)GetValue(LImageSourceProperty); }
            set { SetValue(LImageSourceProperty, value); }
        }

        /// <summary>
        /// The colour of the underline.
        /// </summary>
        public Color AccentColor
        {
            // Having no bindable property, this colour can be set but not bound.
            get { return underline.Color; }
            set { underline.Color = value; }
        }
    }
}
