/*
 * Stand-in for Mono.Android (not served by any registry here): Java reflection on a class.
 */
namespace Java.Lang
{
    /// <summary>
    /// A Java class: the one that stands for a .NET type of the app, or one looked up by name; the
    /// stand-in device runs no Java code, so no class is found by name.
    /// </summary>
    public sealed class Class : Object
    {
        #region Constructors

        private Class(System.Type type)
        {
            Type = type;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The class name, that of the .NET type.
        /// </summary>
        public string Name => Type.FullName;

        internal System.Type Type { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The Java class that stands for <paramref name="type"/>.
        /// </summary>
        public static Class FromType(System.Type type) => new Class(type);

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
