/*
 * Stand-in for Mono.Android (not served by any registry here): which intents a receiver wants.
 */
using System.Collections.Generic;

namespace Android.Content
{
    /// <summary>
    /// The intent actions that a receiver wants.
    /// </summary>
    public class IntentFilter : Java.Lang.Object
    {
        #region Fields

        private readonly List<string> actions = new List<string>();

        #endregion

        #region Constructors

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Whether the filter takes intents of <paramref name="action"/>.
        /// </summary>
        public bool HasAction(string action) => actions.Contains(action);

        #endregion
    }
}
