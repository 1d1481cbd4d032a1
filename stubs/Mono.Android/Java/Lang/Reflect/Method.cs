/*
 * Stand-in for Mono.Android (not served by any registry here): a Java method found by reflection.
 */
namespace Java.Lang.Reflect
{
    /// <summary>
    /// A Java method; none exists on the stand-in device (see <see cref="Class.ForName"/>).
    /// </summary>
    public sealed class Method : Object
    {
        #region Constructors

        private Method()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calls the method on <paramref name="receiver"/> (null for a static method).
        /// </summary>
        public Object Invoke(Object receiver, params Object[] args) => throw new System.NotSupportedException();

        #endregion
    }
}
