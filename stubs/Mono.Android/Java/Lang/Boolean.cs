/*
 * Stand-in for Mono.Android (not served by any registry here): a boxed Java boolean.
 */
namespace Java.Lang
{
    /// <summary>
    /// A boolean as a Java object.
    /// </summary>
    public sealed class Boolean : Object
    {
        #region Fields

        private readonly bool value;

        #endregion

        #region Constructors

        private Boolean(bool value)
        {
            this.value = value;
        }

        #endregion

        #region Methods

        public static Boolean ValueOf(bool value) => new Boolean(value);

        public bool BooleanValue() => value;

        public override string ToString() => value ? "true" : "false";

        #endregion
    }
}
