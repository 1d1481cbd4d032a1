/*
 * Stand-in for Mono.Android (not served by any registry here): number formats.
 */
namespace Java.Text
{
    /// <summary>
    /// A number format; only the percent format is asked for, to show a progress as a percentage.
    /// </summary>
    public class NumberFormat : Lang.Object
    {
        #region Constructors

        private NumberFormat()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The percent format of the device's language.
        /// </summary>
        public static NumberFormat PercentInstance => new NumberFormat();

        #endregion
    }
}
