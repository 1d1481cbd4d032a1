/*
 * Stand-in for Mono.Android (not served by any registry here): an on/off switch.
 */
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A switch the person turns on or off.
    /// </summary>
    public class Switch : Button
    {
        public Switch(Context context) : base(context)
        {
        }

        /// <summary>
        /// Whether the switch is on.
        /// </summary>
        public bool Checked { get; set; }
    }
}
