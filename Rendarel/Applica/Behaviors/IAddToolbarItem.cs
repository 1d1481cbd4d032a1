/*
 * A page that tells when it has added items to its toolbar, so that the platform's page renderer
 * can rebuild the toolbar and its overflow menu.
 */
using System;

namespace Applica.Behaviors
{
    public interface IAddToolbarItem
    {
        /// <summary>
        /// Raised after the page has added toolbar items
        /// </summary>
        event EventHandler ToolbarItemAdded;
    }
}
