/*
 * Stand-in for Mono.Android (not served by any registry here): an editable text field.
 */
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A text field the person types into.
    /// </summary>
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        /// <summary>
        /// Stand-in only: true when the whole text is selected, so that typing replaces it.
        /// </summary>
        public bool AllSelected { get; private set; }

        /// <summary>
        /// Selects the whole text.
        /// </summary>
        public void SelectAll() => AllSelected = true;
    }
}
