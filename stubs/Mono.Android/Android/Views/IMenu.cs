/*
 * Stand-in for Mono.Android (not served by any registry here): a menu.
 */
namespace Android.Views
{
    /// <summary>
    /// The items of a menu.
    /// </summary>
    public interface IMenu
    {
        /// <summary>
        /// Adds an item titled <paramref name="title"/> after the others.
        /// </summary>
        IMenuItem Add(string title);
    }
}
