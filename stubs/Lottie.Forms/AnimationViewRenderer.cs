/*
 * Stand-in for Lottie.Forms.Droid's AnimationViewRenderer (not served by any registry here): the
 * Android part of AnimationView. Off a phone nothing draws a view; Init registers the renderer
 * with Forms and lets AnimationView open its files from the app's assets, which the app's
 * assembly carries as the embedded resources assets/<file name>.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Lottie.Forms.Droid
{
    /// <summary>
    /// The Android renderer of <see cref="AnimationView"/>.
    /// </summary>
    public class AnimationViewRenderer : IRegisterable
    {
        #region Methods

        /// <summary>
        /// Registers the renderer and the app's assets as the source of the animation files.
        /// </summary>
        public static void Init()
        {
            Registrar.Registered.Register(typeof(AnimationView), typeof(AnimationViewRenderer));
            AnimationView.OpenFile = OpenAsset;
        }

        private static Stream OpenAsset(string name)
        {
            string resource = "assets/" + name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetManifestResourceNames().Contains(resource))
                .Select(assembly => assembly.GetManifestResourceStream(resource))
                .FirstOrDefault() ?? throw new FileNotFoundException("No asset " + name, name);
        }

        #endregion
    }
}
