/*
 * Stand-in for Mono.Android (not served by any registry here): Java reflection on a class.
 */
namespace Java.Lang
{
    /// <summary>
    /// A Java class looked up by name; the stand-in device runs no Java code, so no class is found.
    /// </summary>
    public sealed class Class : Object
    {
        #region Constructors

        private Class()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds a Java class by name: always fails here, as a missing class does on a phone.
        /// </summary>
        public static Class ForName(string className) => throw new System.TypeLoadException($"Class {className} not found");

        /// <summary>
        /// Finds a public method of the class.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes) => throw new System.MissingMethodException(name);

        #endregion
    }
}
