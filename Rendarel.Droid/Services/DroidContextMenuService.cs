/*
 * Shows a native popup menu anchored to a Xamarin.Forms view, built from a map of titles to
 * actions that receive the caller's context object. Two instance flags block a second menu while
 * one is shown and allow only one selection per menu. The dismiss handler resets both flags.
 */
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using Rendarel.UI.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rendarel.Droid.Services
{
    public class DroidContextMenuService : IContextMenuService
    {
        private bool isShowing = false;
        private bool optionSelected = false;

        public void ShowContextMenu<T>(T context, Xamarin.Forms.View viewRoot, Dictionary<string, Action<T>> menuItems)
        {
            if (isShowing)
                return;

            isShowing = true;
            Context wrapper = new ContextThemeWrapper(Android.App.Application.Context, Resource.Style.MainTheme);
            PopupMenu popupMenu = null;

            // API level 22 and above accept a style attribute, so the overflow menu style is
            // applied there; older levels use the plain constructor.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 22)
                popupMenu = new PopupMenu(wrapper, Xamarin.Forms.Platform.Android.Platform.GetRenderer(viewRoot).View, GravityFlags.End, Resource.Attribute.actionOverflowMenuStyle, 0);
            else
                popupMenu = new PopupMenu(wrapper, Xamarin.Forms.Platform.Android.Platform.GetRenderer(viewRoot).View, GravityFlags.End);

            foreach (var item in menuItems)
            {
                popupMenu.Menu.Add(item.Key);
            }

            popupMenu.MenuItemClick += (sender, e) =>
            {
                if (optionSelected)
                    return;

                optionSelected = true;
                // The clicked item's title is matched back against the dictionary keys, since only
                // the titles were added to the menu.
                var title = e.Item.TitleFormatted.ToString();
                if (menuItems.ContainsKey(title))
                    menuItems[title].Invoke(context);
            };

            popupMenu.DismissEvent += (sender, e) => { isShowing = false; optionSelected = false; };

            popupMenu.Show();
        }
    }
}
