/*
 * Stand-in for Mono.Android (not served by any registry here): styled text that does not change.
 */
namespace Android.Text
{
    /// <summary>
    /// Text with styles; the stand-in keeps its characters and drops the styles.
    /// </summary>
    public sealed class SpannedString : Java.Lang.Object, ISpanned
    {
        #region Fields

        private readonly string text;

        #endregion

        #region Constructors

        public SpannedString(string text)
        {
            this.text = text;
        }

        #endregion

        #region Methods

        public override string ToString() => text;

        #endregion
    }
}
