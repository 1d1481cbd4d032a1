/*
 * Stand-in for Plugin.CurrentActivity (not served by any registry here): the entry point of the plug-in.
 */
using System;

namespace Plugin.CurrentActivity
{
    /// <summary>
    /// Gives the one <see cref="ICurrentActivity"/> of the app.
    /// </summary>
    public static class CrossCurrentActivity
    {
        private static readonly Lazy<ICurrentActivity> current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());

        /// <summary>
        /// The app's current-activity tracker.
        /// </summary>
        public static ICurrentActivity Current => current.Value;
    }
}
