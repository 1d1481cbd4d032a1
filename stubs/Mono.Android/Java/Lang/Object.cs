/*
 * Stand-in for Mono.Android (not served by any registry here): the base of every Java object.
 */
using System;
using System.Threading;

namespace Java.Lang
{
    /// <summary>
    /// A Java object; here there is no Java VM, so its handle is just a number that Dispose clears.
    /// </summary>
    public class Object : IDisposable
    {
        #region Fields

        private static long handles;

        #endregion

        #region Properties

        /// <summary>
        /// The handle of the object, zero once disposed.
        /// </summary>
        public IntPtr Handle { get; private set; } = new IntPtr(Interlocked.Increment(ref handles));

        #endregion

        #region Methods

        /// <summary>
        /// A .NET string given where a Java object is expected becomes a Java string.
        /// </summary>
        public static implicit operator Object(string value) => value == null ? null : new String(value);

        /// <summary>
        /// Releases the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the object; subclasses release what they hold and call the base.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }

        #endregion
    }
}
