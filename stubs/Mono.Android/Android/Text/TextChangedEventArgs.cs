/*
 * Stand-in for Mono.Android (not served by any registry here): a change of a view's text.
 */
using System;
using System.Collections.Generic;

namespace Android.Text
{
    /// <summary>
    /// The new text of a view.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text)
        {
            Text = text;
        }

        /// <summary>
        /// The whole new text.
        /// </summary>
        public IEnumerable<char> Text { get; }
    }
}
