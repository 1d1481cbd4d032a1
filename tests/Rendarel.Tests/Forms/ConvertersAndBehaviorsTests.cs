/*
 * The pages' value converters and the parameter-value behaviour, as the pages bind them.
 */
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using Rendarel.Modbus;
using Rendarel.UI.Behaviors;
using Rendarel.UI.Converters;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Forms
{
    public class ConvertersAndBehaviorsTests
    {
        /// <summary>
        /// Each property of Row is the input of one of the converters checked below.
        /// </summary>
        private class Row
        {
            public bool Selected { get; set; }
            public bool ReadOnly { get; set; }
            public int Rssi { get; set; }
            public string Value { get; set; }
            public string UoMSymbol { get; set; }
        }

        /// <summary>
        /// Binds the property on a fresh Label whose context is the row and reads the converted
        /// value back, so each converter is checked as a page binding applies it.
        /// </summary>
        private static T Bound<T>(BindableProperty property, BindingBase binding, object row)
        {
            var label = new Label { BindingContext = row };
            label.SetBinding(property, binding);
            return (T)label.GetValue(property);
        }

        [Fact]
        public void ConvertersTurnTheRowsValuesIntoWhatThePageShows()
        {
            FormsFixture.Init();
            var row = new Row { Selected = false, ReadOnly = true, Rssi = -80, Value = "true", UoMSymbol = "rpm" };

            // Selected false turns into visible true.
            Assert.True(Bound<bool>(VisualElement.IsVisibleProperty, new Binding(nameof(Row.Selected), converter: new InverseBoolConverter()), row));
            // An unselected tab gets the disabled image, with _disabled put before the extension
            // of the image given as parameter.
            Assert.Equal("ic_tab_x_disabled.png", Bound<string>(Label.TextProperty, new Binding(nameof(Row.Selected), converter: new BottomBarTabImageColorConverter(), converterParameter: "ic_tab_x.png"), row));
            Assert.Equal(Color.FromHex("#A8A8A8"), Bound<Color>(Label.TextColorProperty, new Binding(nameof(Row.Selected), converter: new BottomBarTabTextColorConverter()), row));
            Assert.Equal(Color.Transparent, Bound<Color>(Label.BackgroundColorProperty, new Binding(nameof(Row.Selected), converter: new TabSelectedColorConverter()), row));
            // Read-only text is grey.
            Assert.Equal(Color.FromHex("#999999"), Bound<Color>(Label.TextColorProperty, new Binding(nameof(Row.ReadOnly), converter: new TextEnabledColorConverter()), row));
            // An RSSI of -80 maps to strength 1; -120 and -40 are converted directly and give
            // strengths 0 and 4.
            Assert.Equal(Constants.SIGNAL_STRENGTH_1, Bound<string>(Label.TextProperty, new Binding(nameof(Row.Rssi), converter: new SignalRssiIconConverter()), row));
            Assert.Equal((Constants.SIGNAL_STRENGTH_0, Constants.SIGNAL_STRENGTH_4), (new SignalRssiIconConverter().Convert(-120, null, null, null), new SignalRssiIconConverter().Convert(-40, null, null, null)));

            var toggle = new Switch { BindingContext = row };
            // In this two-way binding the text "true" turns the switch on, and turning it off
            // writes FALSE back in capitals.
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(Row.Value), BindingMode.TwoWay, new TextToBoleanConverter()));
            Assert.True(toggle.IsToggled);
            toggle.IsToggled = false;
            Assert.Equal("FALSE", row.Value);

            // The MultiBinding reads the value the switch wrote, so this check depends on the step
            // above.
            var multi = new Rendarel.Utils.MultiBinding { StringFormat = "{0} {1}", Bindings = { new Binding(nameof(Row.Value)), new Binding(nameof(Row.UoMSymbol)) } };
            Assert.Equal("FALSE rpm", Bound<string>(Label.TextProperty, multi.ProvideValue(null), row));
        }

        [Fact]
        public void TheParameterValueBehaviourAcceptsAndRejectsInputByKind()
        {
            FormsFixture.Init();
            var validator = new ParameterValidator();
            var entry = new Entry();
            // Once attached, the behaviour checks every change of the entry's text.
            entry.Behaviors.Add(validator);

            bool Accepts(string text)
            {
                entry.Text = text;
                return !validator.IsNotValid;
            }

            Assert.False(Accepts("1"));    // no parameter to check against
            // An INT parameter with maximum 5000 accepts 42, refuses 6000 with a message naming
            // the limit, and refuses text.
            validator.Variable = Parameter(DataKind.INT, null, "5000");
            Assert.True(Accepts("42"));
            Assert.False(Accepts("6000"));
            Assert.Contains("5000", validator.ErrorMessage);
            Assert.False(Accepts("abc"));
            // A time of day earlier than the minimum 08:00:00 is refused.
            validator.Variable = Parameter(DataKind.TimeOfDay, "08:00:00", null);
            Assert.True(Accepts("10:30"));
            Assert.False(Accepts("07:00"));
            // A duration without limits accepts 1h30m but refuses 1x.
            validator.Variable = Parameter(DataKind.TimeDelta, null, null);
            Assert.True(Accepts("1h30m"));
            Assert.False(Accepts("1x"));
        }

        // A workspace parameter with its Modbus watch, as the workspace builds it
        private static Parameter Parameter(DataKind kind, string min, string max)
        {
            // The same kind and limits go both into the info the watch uses and into the data the
            // parameter holds.
            var info = new ParameterInfo { Name = "P", DataKind = kind, Min = min, Max = max };
            // The watch is laid out as a holding register of dimension 4.
            var layout = new ParameterLayoutInfo { Name = "P", Kind = (int)ModbusKind.HoldingRegister, Dimension = 4 };
            return new Parameter(null, new ParameterData { Name = "P", DataKind = kind, Min = min, Max = max })
            {
                Watch = new ModbusWatch(null, info, layout, ModbusParameterPriority.Default)
            };
        }
    }
}
