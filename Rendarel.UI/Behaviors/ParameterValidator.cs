/*
 * Checks an Entry's text against a Parameter on every text change and stores the result in the
 * inherited ErrorMessage and IsNotValid. For time, date and duration kinds the typed text is first
 * parsed and rewritten into a fixed form, so ParametersHelpers.IsValidValueForVariable receives a
 * normalized value; other kinds are passed on as typed. ConversionZoneUomApplied is forwarded
 * unchanged to that check.
 */
using System;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Targeting;
using Xamarin.Forms;

namespace Rendarel.UI.Behaviors
{
    public class ParameterValidator : BaseBehavior<Entry>
    {
        public static readonly BindableProperty VariableProperty = BindableProperty.Create("Variable", typeof(Parameter),
                                        typeof(ParameterValidator), null, BindingMode.OneWay, null, null, null, null, null);

        public static readonly BindableProperty VariableValueProperty = BindableProperty.Create("VariableValue", typeof(object),
                                        typeof(ParameterValidator), null, BindingMode.OneWay, null, null, null, null, null);

        public Parameter Variable
        {
            get => (Parameter)GetValue(VariableProperty);
            set => SetValue(VariableProperty, value);
        }

        public object VariableValue
        {
            get => GetValue(VariableValueProperty);
            set => SetValue(VariableValueProperty, value);
        }

        public bool ConversionZoneUomApplied { get; set; }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            // The TextChanged hook is added on top of the base binding-context hook, and it is
            // removed before the base detach runs.
            bindable.TextChanged += bindable_TextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= bindable_TextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Without a Parameter the entry is flagged invalid, but ErrorMessage keeps whatever it
            // held before.
            if (Variable == null)
            {
                IsNotValid = true;
                return;
            }

            string errorMessage;

            // nel caso time or date family avevamo dei problemi sul controllo, siccome le stringhe vengono 
            // convertite, serve fare un parse di data prima 
            var value = e.NewTextValue;

            DateTime dateTime;
            // Time and TimeOfDay keep only a 24-hour time, so input parsed as 2:05 PM becomes
            // 14:05:00; text that fails to parse is validated as typed.
            if ((long)Variable.DataKind == (long)DataKind.Time ||
                (long)Variable.DataKind == (long)DataKind.TimeOfDay)
            {
                if (DateTime.TryParse(e.NewTextValue, out dateTime))
                {
                    value = dateTime.ToString("HH:mm:ss");
                }
            }

            // Date and DateTime become year-month-day and hours:minutes:seconds joined by a dash.
            if ((long)Variable.DataKind == (long)DataKind.DateTime ||
                (long)Variable.DataKind == (long)DataKind.Date)
            {
                if (DateTime.TryParse(e.NewTextValue, out dateTime))
                {
                    value = dateTime.ToString("yyyy-MM-dd-HH:mm:ss");
                }
            }

            // TimeDelta and STime32 are replaced by the text that Duration.ToString produces for
            // the parsed value.
            if ((long)Variable.DataKind == (long)DataKind.TimeDelta ||
                (long)Variable.DataKind == (long)DataKind.STime32)
            {
                if (Duration.TryParse(e.NewTextValue, out Duration duration))
                {
                    value = duration.ToString();
                }
            }

            if (!Rendarel.Utils.ParametersHelpers.IsValidValueForVariable(Variable, value, ConversionZoneUomApplied,
                out errorMessage))
            {
                ErrorMessage = errorMessage;
                IsNotValid = true;
                return;
            }

            // A valid value clears the message to an empty string rather than null.
            ErrorMessage = string.Empty;
            IsNotValid = false;
        }
    }
}
