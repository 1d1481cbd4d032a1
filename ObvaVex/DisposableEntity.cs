/*
 * Base of the objects that release resources once, on Dispose.
 */
using System;

namespace ObvaVex
{
    /// <summary>
    /// An object that releases its resources once
    /// </summary>
    public class DisposableEntity : IDisposable
    {
        #region Getter / Setters

        /// <summary>
        /// Gets whether the object has been disposed
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Releases the resources, the first time only
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            OnDispose();
        }

        /// <summary>
        /// Releases the resources of the object
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        #endregion
    }
}
