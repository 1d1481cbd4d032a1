/*
 * Stand-in for Mono.Android (not served by any registry here): a Java string.
 */
namespace Java.Lang
{
    /// <summary>
    /// A Java string, as a .NET string passed where a Java object is expected becomes.
    /// </summary>
    public sealed class String : Object, ICharSequence
    {
        #region Fields

        private readonly string value;

        #endregion

        #region Constructors

        public String(string value)
        {
            this.value = value;
        }

        #endregion

        #region Methods

        public override string ToString() => value;

        #endregion
    }
}
