/*
 * Stand-in for Mono.Android (not served by any registry here): an item of a menu.
 */
namespace Android.Views
{
    /// <summary>
    /// An item of a menu.
    /// </summary>
    public interface IMenuItem
    {
        /// <summary>
        /// The title shown.
        /// </summary>
        Java.Lang.ICharSequence TitleFormatted { get; }
    }
}
