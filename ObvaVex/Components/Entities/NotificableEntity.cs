/*
 * Base of every bindable object. SetProperty raises PropertyChanging before the field is
 * assigned (handlers still read the old value) and PropertyChanged after it, and only when the
 * value really changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ObvaVex.Components.Entities
{
    /// <summary>
    /// Represents an entity that notifies the changes of its properties
    /// </summary>
    public abstract class NotificableEntity : INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the field and notifies the change
        /// </summary>
        /// <returns>True if the value has changed</returns>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            OnPropertyChanging(propertyName);
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// Raises the PropertyChanging event
        /// </summary>
        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
