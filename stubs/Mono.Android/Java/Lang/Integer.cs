/*
 * Stand-in for Mono.Android (not served by any registry here): a boxed Java int.
 */
namespace Java.Lang
{
    /// <summary>
    /// An int as a Java object.
    /// </summary>
    public sealed class Integer : Object
    {
        #region Fields

        private readonly int value;

        #endregion

        #region Constructors

        public Integer(int value)
        {
            this.value = value;
        }

        #endregion

        #region Methods

        public int IntValue() => value;

        public override string ToString() => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        #endregion
    }
}
