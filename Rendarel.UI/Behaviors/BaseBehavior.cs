/*
 * Gives validation behaviors a shared base: a read-only IsNotValid flag and an ErrorMessage, both
 * bindable, plus a BindingContext that follows the attached object's own. Subclasses set the two
 * properties through the protected setters and override the binding-context handler to react when
 * the control receives new data.
 */
using System;
using Xamarin.Forms;

namespace Rendarel.UI.Behaviors
{
    public abstract class BaseBehavior<T> : Behavior<T> where T : BindableObject
    {
        /// <summary>
        /// Read-only key, so IsNotValid can be set only through the protected setter that holds it;
        /// the OneWayToSource default pushes each new value out to a bound source.
        /// </summary>
        private static readonly BindablePropertyKey IsNotValidPropertyKey = BindableProperty.CreateReadOnly("IsNotValid", typeof(bool),
                                        typeof(ParameterValidator), false, BindingMode.OneWayToSource, null, null, null, null, null);

        public static readonly BindableProperty IsNotValidProperty = IsNotValidPropertyKey.BindableProperty;

        public static readonly BindableProperty ErrorMessageProperty = BindableProperty.Create("ErrorMessage", typeof(string),
                                        typeof(ParameterValidator), null, BindingMode.OneWay, null, null, null, null, null);

        public bool IsNotValid
        {
            get => (bool)GetValue(IsNotValidProperty);
            protected set => SetValue(IsNotValidPropertyKey, value);
        }

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            protected set => SetValue(ErrorMessageProperty, value);
        }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            // Clearing the context on detach stops bindings on this behavior from still pointing
            // at the old control's data.
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        protected virtual void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }
    }
}
