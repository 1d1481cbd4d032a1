/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): what draws a Forms element.
 */
namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Draws a Forms element with a native view.
    /// </summary>
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        /// <summary>
        /// The native view of the element.
        /// </summary>
        global::Android.Views.View View { get; }
    }
}
