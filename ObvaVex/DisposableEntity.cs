/*
 * Base of the framework's disposable objects. Dispose runs the OnDispose hook once and raises
 * IsDisposed; a finalizer is not used, so only an explicit Dispose releases resources.
 */
using ObvaVex.Components.Entities;
using System;

namespace ObvaVex
{
    /// <summary>
    /// Represents a notificable entity that can be disposed
    /// </summary>
    public abstract class DisposableEntity : NotificableEntity, IDisposable
    {
        #region Fields / Attributes

        private bool isDisposed;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets if the entity has been disposed
        /// </summary>
        public bool IsDisposed
        {
            get { return isDisposed; }
            private set { SetProperty(ref isDisposed, value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases the entity (only the first call has effect)
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed)
                return;
            OnDispose();
            IsDisposed = true;
        }
        /// <summary>
        /// Releases the resources of the entity
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        #endregion
    }
}
