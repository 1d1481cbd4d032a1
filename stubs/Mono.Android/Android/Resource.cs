/*
 * Stand-in for Mono.Android (not served by any registry here): the resource ids of the Android framework.
 */
namespace Android
{
    /// <summary>
    /// The ids of the framework's own resources that the app names.
    /// </summary>
    public sealed class Resource
    {
        /// <summary>
        /// Attributes, here the view states.
        /// </summary>
        public sealed class Attribute
        {
            public const int StateEnabled = 16842910;

            public const int StatePressed = 16842919;
        }

        /// <summary>
        /// Drawables, here the system's icons.
        /// </summary>
        public sealed class Drawable
        {
            public const int StatSysWarning = 17301543;
        }

        /// <summary>
        /// Colours.
        /// </summary>
        public sealed class Color
        {
            public const int HoloBlueBright = 17170459;
        }
    }
}
