/*
 * Validates an Entry by asking its binding context, as IDataErrorInfo, for the error of the
 * property named in PropertyName. Each context change moves the PropertyChanged subscription to
 * the new context, and each later property change re-reads the error, stores it in ErrorMessage
 * and sets IsNotValid when it is non-empty.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Rendarel.UI.Behaviors
{
    public class IDataErrorInfoValidator : BaseBehavior<Entry>
    {
        public static readonly BindableProperty PropertyNameProperty = BindableProperty.Create("PropertyName", typeof(string),
                                        typeof(IDataErrorInfoValidator), null, BindingMode.OneWay, null, null, null, null, null);

        private INotifyPropertyChanged notifyPropertyChanged;

        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set => SetValue(PropertyNameProperty, value);
        }

        protected override void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            base.Bindable_BindingContextChanged(sender, e);
            // Unsubscribe from the previous context first, so an old view model no longer updates
            // this behavior.
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged -= NotifyPropertyChanged_PropertyChanged;
                notifyPropertyChanged = null;
            }

            if (BindingContext != null)
            {
                notifyPropertyChanged = (INotifyPropertyChanged)BindingContext;
                notifyPropertyChanged.PropertyChanged += NotifyPropertyChanged_PropertyChanged;
            }
        }

        private void NotifyPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindingContext != null)
            {
                // The context must implement IDataErrorInfo as well, and the error is re-read on
                // every property change, not only on changes to PropertyName.
                var cast = (IDataErrorInfo)BindingContext;
                ErrorMessage = cast[PropertyName];
                IsNotValid = !string.IsNullOrEmpty(ErrorMessage);
            }
        }
    }
}
