/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the renderers of the elements.
 */
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Keeps the renderer of each element shown.
    /// </summary>
    public static class Platform
    {
        #region Fields

        private static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();

        #endregion

        #region Methods

        /// <summary>
        /// The renderer of <paramref name="bindable"/>, made the first time it is asked for.
        /// </summary>
        public static IVisualElementRenderer GetRenderer(VisualElement bindable) =>
            renderers.GetValue(bindable, element => new ElementRenderer(element));

        #endregion
    }
}
