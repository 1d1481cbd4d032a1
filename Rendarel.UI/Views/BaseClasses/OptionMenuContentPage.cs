/*
 * Page base that exposes the options menu's look as overridable properties with defaults: cell and
 * menu colors, row height, shadow and table width. It also implements IAddToolbarItem through a
 * virtual ToolbarItemAdded event. When the page disappears, it removes the command binding from
 * every toolbar item and empties ToolbarItems before the inherited handler releases the view model
 * context.
 */
using Applica.Behaviors;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System;

using Rendarel.ViewModels;
using Rendarel.ViewModels.BaseClasses;

namespace Rendarel.UI.Views.BaseClasses
{
	public abstract class OptionMenuContentPage: InitContentPage, IAddToolbarItem
    {
        public virtual event EventHandler ToolbarItemAdded;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Unbinding happens before the context is released, so the removed items keep no
            // Command binding to it.
            ToolbarItems.ForEach(item =>
                item.RemoveBinding(MenuItem.CommandProperty));

            ToolbarItems.Clear();

            base.OnDisappearing();
        }

        public virtual Color CellBackgroundColor { get; set; } = Color.White;

        public virtual Color CellTextColor { get; set; } = Color.Black;

        public virtual Color MenuBackgroundColor { get; set; } = Color.White;

        public virtual float RowHeight { get; set; } = 56;

        public virtual Color ShadowColor { get; set; } = Color.Black;

        public virtual float ShadowOpacity { get; set; } = 0.3f;

        public virtual float ShadowRadius { get; set; } = 5;

        public virtual float ShadowOffsetDimension { get; set; } = 5;

        public virtual float TableWidth { get; set; } = 250.0f;
    }
}
