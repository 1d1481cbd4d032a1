/*
 * Stand-in for Mono.Android (not served by any registry here): the tap on a dialog button.
 */
using System;

namespace Android.Content
{
    /// <summary>
    /// Which button of a dialog was tapped.
    /// </summary>
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        /// <summary>
        /// The button (see <see cref="DialogButtonType"/>).
        /// </summary>
        public int Which { get; }
    }
}
