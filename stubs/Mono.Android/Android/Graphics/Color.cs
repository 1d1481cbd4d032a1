/*
 * Stand-in for Mono.Android (not served by any registry here): an ARGB colour.
 */
using System;
using System.Globalization;

namespace Android.Graphics
{
    /// <summary>
    /// A colour as alpha, red, green and blue bytes; as an int it is 0xAARRGGBB.
    /// </summary>
    public struct Color
    {
        #region Constructors

        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(int argb) : this((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24))
        {
        }

        #endregion

        #region Properties

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The colour written as #RRGGBB or #AARRGGBB.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            string hex = colorString?.StartsWith("#") == true ? colorString.Substring(1) : null;
            if ((hex?.Length != 6 && hex?.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
                throw new ArgumentException("Unknown color", nameof(colorString));
            return new Color((int)(hex.Length == 6 ? value | 0xFF000000 : value));
        }

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        public static implicit operator int(Color color) => color.ToArgb();

        #endregion
    }
}
