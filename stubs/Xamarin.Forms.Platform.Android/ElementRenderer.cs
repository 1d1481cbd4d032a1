/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the renderer of an element.
 */
namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The stand-in's renderer of any element: a plain native view, which the stand-in does not draw.
    /// </summary>
    internal class ElementRenderer : IVisualElementRenderer
    {
        public ElementRenderer(VisualElement element)
        {
            Element = element;
            View = new global::Android.Views.View(global::Android.App.Application.Context);
        }

        public VisualElement Element { get; }

        public global::Android.Views.View View { get; }
    }
}
