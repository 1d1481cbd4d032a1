/*
 * Shows a popup menu of actions on a view of a page (e.g. a list row's menu button).
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Rendarel.UI.Services
{
    public interface IContextMenuService
    {
        /// <summary>
        /// Shows the menu beside <paramref name="viewRoot"/>; the item chosen runs its action on <paramref name="context"/>.
        /// </summary>
        void ShowContextMenu<T>(T context, View viewRoot, Dictionary<string, Action<T>> menuItems);
    }
}
