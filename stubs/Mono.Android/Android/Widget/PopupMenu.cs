/*
 * Stand-in for Mono.Android (not served by any registry here): a menu that pops up at a view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// A menu shown next to a view; the person picks one of its items (see <see cref="App.DeviceUser"/>),
    /// or leaves it, which dismisses it.
    /// </summary>
    public class PopupMenu : Java.Lang.Object
    {
        #region Fields

        private static readonly List<PopupMenu> showing = new List<PopupMenu>();
        private readonly ItemList items = new ItemList();

        #endregion

        #region Constructors

        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor, gravity, 0, 0)
        {
        }

        public PopupMenu(Context context, View anchor, GravityFlags gravity, int popupStyleAttr, int popupStyleRes)
        {
            Anchor = anchor;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the person picks an item.
        /// </summary>
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        /// <summary>
        /// Raised when the menu goes away.
        /// </summary>
        public event EventHandler<DismissEventArgs> DismissEvent;

        #endregion

        #region Properties

        /// <summary>
        /// The items of the menu.
        /// </summary>
        public IMenu Menu => items;

        /// <summary>
        /// Stand-in only: the view the menu is shown at.
        /// </summary>
        public View Anchor { get; }

        /// <summary>
        /// Stand-in only: the titles of the items, in order.
        /// </summary>
        public IReadOnlyList<string> Titles => items.Select(i => i.TitleFormatted.ToString()).ToArray();

        #endregion

        #region Methods

        /// <summary>
        /// Puts the menu on the screen.
        /// </summary>
        public void Show()
        {
            lock (showing)
            {
                showing.Add(this);
                Monitor.PulseAll(showing);
            }
        }

        /// <summary>
        /// Takes the menu off the screen.
        /// </summary>
        public void Dismiss()
        {
            lock (showing)
                if (!showing.Remove(this))
                    return;
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        /// <summary>
        /// The person picks item <paramref name="which"/>, which closes the menu.
        /// </summary>
        internal void Pick(int which)
        {
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, items[which]));
            Dismiss();
        }

        /// <summary>
        /// The newest menu on the screen, waiting up to <paramref name="timeoutMillis"/> ms for one.
        /// </summary>
        internal static PopupMenu WaitForShown(int timeoutMillis)
        {
            lock (showing)
            {
                if (showing.Count == 0)
                    Monitor.Wait(showing, timeoutMillis);
                return showing.LastOrDefault();
            }
        }

        #endregion

        #region Nested types

        /// <summary>
        /// The item picked.
        /// </summary>
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }

        /// <summary>
        /// The menu that went away.
        /// </summary>
        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu)
            {
                Menu = menu;
            }

            public PopupMenu Menu { get; }
        }

        private class ItemList : List<Item>, IMenu
        {
            IMenuItem IMenu.Add(string title)
            {
                var item = new Item(title);
                Add(item);
                return item;
            }
        }

        private class Item : Java.Lang.Object, IMenuItem
        {
            public Item(string title)
            {
                TitleFormatted = new Java.Lang.String(title);
            }

            public Java.Lang.ICharSequence TitleFormatted { get; }
        }

        #endregion
    }
}
