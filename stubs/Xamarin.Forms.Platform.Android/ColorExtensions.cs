/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): Forms colours on Android.
 */
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Turns Forms colours into Android ones.
    /// </summary>
    public static class ColorExtensions
    {
        /// <summary>
        /// The Android colour of <paramref name="self"/> (each component from 0-1 to 0-255).
        /// </summary>
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }
}
