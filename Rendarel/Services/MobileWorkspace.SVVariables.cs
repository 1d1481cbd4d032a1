/*
 * Turns an SVVariable definition into the two records the workspace keeps for one device
 * parameter: a ParameterLayoutInfo that places the value in the device's register or bit map, and
 * a ParameterInfo that carries its name, limits, category tag, unit and data kind. The two
 * builders are independent static methods, but they accept the same four types (BIT, PASSWORD,
 * DINT32, UINT) and return null for any other, so for one variable a caller gets both records or
 * neither. DINT32 carries a 0.1 scale in both: the layout stores it as Factor, and the parameter
 * info applies it to the numeric min, max and default text. HexToBytesReversed is a separate
 * helper that parses a hex string into bytes in reverse order. No state is shared; each method
 * reads only its arguments.
 */
using Acr.Settings;
using Rendarel.DataModels;
using Rendarel.DataModels.NFC;
using Rendarel.Modbus;
using CsvHelper;
using CsvHelper.Configuration.Attributes;
using File2CFHelper.HighLevel.CF;
using File2CFHelper.HighLevel.CT;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Modbus;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Targeting.DataLogs;
using Microsoft.IdentityModel.Tokens;
using Plugin.BluetoothLE;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;

namespace Rendarel.Services
{
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        /// <summary>
        /// The input needs an even number of hex digits and no prefix or separators. With an odd
        /// count, the last Substring runs past the end and throws. A character that is not a hex
        /// digit makes Convert.ToByte throw.
        /// </summary>
        internal static byte[] HexToBytesReversed(string hex)
        {

            // Each even index starts a two-character pair, and each pair is parsed as one base-16
            // byte before the whole sequence is reversed. For example, "0A1B" yields 0x0A, 0x1B,
            // which becomes { 0x1B, 0x0A }. An empty string gives an empty array.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .Reverse()
                             .ToArray();
        }

        /// <summary>
        /// Returns null for any type it does not handle, so callers must check the result before
        /// use. protocolNumber and bmsExtension only affect UINT variables. They shift the offset,
        /// and combinations not listed below leave the offset at the variable's index.
        /// </summary>
        internal static ParameterLayoutInfo CreateLayoutInfo(SVVariable variable, byte protocolNumber, byte bmsExtension)
        {
            // The offset starts as the variable's index cast to uint. The type-specific cases
            // below may add a protocol-dependent shift to it.
            var layout = new ParameterLayoutInfo()
            {
                Name = variable.Name,
                Offset = (uint) variable.Index
            };


            // Bit-type entries get kind 1 and a bit position. Register-type entries get kind 3 and
            // a register count; for those, Bit is left unset.
            switch (variable.Type)
            {
                // PASSWORD is laid out exactly like BIT, as a single bit at BitPosition within the
                // word at Offset. CreateParameterInfo tells the two apart by adding the Password
                // attribute.
                case SVVarType.BIT:
                case SVVarType.PASSWORD:
                    layout.Kind = 1;
                    layout.Bit = (uint) variable.BitPosition;
                    break;
                case SVVarType.DINT32:
                    layout.Kind = 3;
                    // The dimension is divided by 16 and rounded up, so 16 gives 1, 17 gives 2 and
                    // 0 gives 0. DINT32 takes no protocol offset shift, so its offset always
                    // equals the index.
                    layout.Dimension = (variable.Dimension / 16) + ((variable.Dimension % 16) == 0 ? 0 : 1);
                    // The raw value is scaled by 0.1 when read. CreateParameterInfo applies the
                    // same 0.1 to Min, Max and Default for DINT32, so the shown limits match the
                    // scaled values.
                    layout.Factor = 0.1f;
                    layout.Increment = 0;
                    break;

                // UINT uses the same rounded-up dimension as DINT32, with no Factor set. It is the
                // only type whose offset depends on the protocol and the extension.
                case SVVarType.UINT:
                    layout.Kind = 3;
                    layout.Dimension = (variable.Dimension / 16) + ((variable.Dimension % 16) == 0 ? 0 : 1);
                    // Only the protocol numbers 3, 5, 30, 50 and 33 shift the offset. Any other
                    // protocol falls through with the offset still equal to the variable's index.
                    switch (protocolNumber)
                    {
                        // Protocols 3 and 5 share one table. Extension 0 adds 128 and extension 1
                        // adds 208; any other extension value adds nothing. For example, index 10
                        // with extension 1 gives offset 218.
                        case 3:
                        case 5:
                            switch (bmsExtension)
                            {
                                case 0:
                                    layout.Offset += 128;
                                    break;
                                case 1:
                                    layout.Offset += 208;
                                    break;
                            }
                            break;
                        // Protocols 30 and 50 add 5001 whatever the extension is, so index 10
                        // gives offset 5011.
                        case 30:
                        case 50:
                            layout.Offset += 5001;
                            break;
                        // Protocol 33 mixes the other two tables. Extension 0 adds 128, as for
                        // protocols 3 and 5, and extension 1 adds 5001, as for protocols 30 and
                        // 50. So index 10 gives 138 or 5011, and any other extension leaves it at
                        // 10.
                        case 33:
                            switch (bmsExtension)
                            {
                                case 0:
                                    layout.Offset += 128;
                                    break;
                                case 1:
                                    layout.Offset += 5001;
                                    break;
                            }
                            break;
                    }
                    break;
                // Types other than the four handled above produce no layout at all, matching the
                // null that CreateParameterInfo returns for the same types.
                default:
                    return null;
            }

            return layout;
        }

        /// <summary>
        /// Builds the display and validation metadata. Min and Max come out as strings, either a
        /// formatted number or a reference name. The result is null for unhandled types, in step
        /// with CreateLayoutInfo.
        /// </summary>
        internal static ParameterInfo CreateParameterInfo(SVVariable variable)
        {
            // A non-blank MaxRifName or MinRifName replaces the numeric limit with that name.
            // Otherwise the raw limit is multiplied by 0.1 for DINT32 (1 for other types) and
            // formatted with the current culture, so a DINT32 Max of 250 becomes about 25. The
            // default is always numeric. Only variables whose RW is exactly R are read-only.
            var parameter = new ParameterInfo()
            {
                Name = variable.Name,
                ReadOnly = variable.RW == SVVarRW.R,
                Max = string.IsNullOrWhiteSpace(variable.MaxRifName) ? (variable.Max * (variable.Type == SVVarType.DINT32 ? 0.1f : 1)).ToString() : variable.MaxRifName,
                Min = string.IsNullOrWhiteSpace(variable.MinRifName) ? (variable.Min * (variable.Type == SVVarType.DINT32 ? 0.1f : 1)).ToString() : variable.MinRifName,
                DefaultValue = (variable.Default * (variable.Type == SVVarType.DINT32 ? 0.1f : 1)).ToString(),
                Attributes = (uint)ParameterAttributes.NewFormat
            };

            // Every parameter starts with the NewFormat attribute. Password variables also get the
            // Password flag ORed in, so both bits stay set.
            if (variable.Type == SVVarType.PASSWORD)
                parameter.Attributes = parameter.Attributes | (uint)ParameterAttributes.Password;

            // A non-blank CustomCategory wins outright. Otherwise the numeric category picks a
            // fixed tag text. A category outside 1–61 matches no case, so TagsString is left at
            // whatever ParameterInfo holds by default rather than set to empty.
            if (string.IsNullOrWhiteSpace(variable.CustomCategory))
                switch (variable.Category)
                {
                    // The tag texts are fixed English strings compared as-is elsewhere only
                    // through TagsString. Editing one changes the grouping label every matching
                    // variable receives.
                    case 1:
                        parameter.TagsString = "General";
                        break;
                    case 2:
                        parameter.TagsString = "Commands";
                        break;
                    case 3:
                        parameter.TagsString = "Alarm and digital inputs configuration";
                        break;
                    case 4:
                        parameter.TagsString = "Configuration parameters";
                        break;
                    case 5:
                        parameter.TagsString = "Fan parameters";
                        break;
                    case 6:
                        parameter.TagsString = "Probe parameters";
                        break;
                    case 7:
                        parameter.TagsString = "Compressor/solenoid parameters";
                        break;
                    case 8:
                        parameter.TagsString = "Alarms";
                        break;
                    case 9:
                        parameter.TagsString = "Outputs";
                        break;
                    case 10:
                        parameter.TagsString = "Inputs";
                        break;
                    case 11:
                        parameter.TagsString = "Time bands";
                        break;
                    case 12:
                        parameter.TagsString = "Analog inputs offset and set point";
                        break;
                    case 13:
                        parameter.TagsString = "Digital inputs status";
                        break;
                    case 14:
                        parameter.TagsString = "System status";
                        break;
                    case 15:
                        parameter.TagsString = "Main parameters";
                        break;
                    case 16:
                        parameter.TagsString = "Regulation parameters";
                        break;
                    case 17:
                        parameter.TagsString = "RTC parameters";
                        break;
                    case 18:
                        parameter.TagsString = "Service tools";
                        break;
                    case 19:
                        parameter.TagsString = "Nominal loads power";
                        break;
                    case 20:
                        parameter.TagsString = "Valve parameters";
                        break;
                    case 21:
                        parameter.TagsString = "Setpoint parameters";
                        break;
                    case 22:
                        parameter.TagsString = "Plant power and TA calibration";
                        break;
                    case 23:
                        parameter.TagsString = "Enabling loads shedding";
                        break;
                    case 24:
                        parameter.TagsString = "Shedding priority";
                        break;
                    case 25:
                        parameter.TagsString = "Enabling loads through light sensor";
                        break;
                    case 26:
                        parameter.TagsString = "Enabling loads at STANDARD time bands";
                        break;
                    case 27:
                        parameter.TagsString = "Enabling loads at SPECIAL time bands";
                        break;
                    case 28:
                        parameter.TagsString = "Enabling loads out of time bands (from DI n.6)";
                        break;
                    case 29:
                        parameter.TagsString = "Duty cycle function";
                        break;
                    case 30:
                        parameter.TagsString = "Minimum OFF time";
                        break;
                    case 31:
                        parameter.TagsString = "Maximum OFF time";
                        break;
                    case 32:
                        parameter.TagsString = "Minimum ON time";
                        break;
                    case 33:
                        parameter.TagsString = "Rate bands";
                        break;
                    case 34:
                        parameter.TagsString = "Counters";
                        break;
                    case 35:
                        parameter.TagsString = "Safety parameters";
                        break;
                    case 36:
                        parameter.TagsString = "Defrost parameters";
                        break;
                    case 37:
                        parameter.TagsString = "HACCP";
                        break;
                    case 38:
                        parameter.TagsString = "pLAN/tLAN parameters";
                        break;
                    case 39:
                        parameter.TagsString = "pLAN/tLAN parameters";
                        break;
                    case 40:
                        parameter.TagsString = "Outside alarm";
                        break;
                    case 41:
                        parameter.TagsString = "HACCP alarm";
                        break;
                    case 42:
                        parameter.TagsString = "Hardware alarm";
                        break;
                    case 43:
                        parameter.TagsString = "Compressor alarm";
                        break;
                    case 44:
                        parameter.TagsString = "Defrost alarm";
                        break;
                    case 45:
                        parameter.TagsString = "Pressure alarm";
                        break;
                    case 46:
                        parameter.TagsString = "Temperature alarm";
                        break;
                    case 47:
                        parameter.TagsString = "Connection alarm";
                        break;
                    case 48:
                        parameter.TagsString = "Fan alarm";
                        break;
                    case 49:
                        parameter.TagsString = "Circuit alarm";
                        break;
                    case 50:
                        parameter.TagsString = "EEV alarm";
                        break;
                    case 51:
                        parameter.TagsString = "Maintenance alarm";
                        break;
                    case 52:
                        parameter.TagsString = "Humidity alarm";
                        break;
                    case 53:
                        parameter.TagsString = "Humidifier alarm";
                        break;
                    case 54:
                        parameter.TagsString = "Consumption alarm";
                        break;
                    case 55:
                        parameter.TagsString = "Other";
                        break;
                    case 56:
                        parameter.TagsString = "Log";
                        break;
                    case 57:
                        parameter.TagsString = "Defrost scheduling";
                        break;
                    case 58:
                        parameter.TagsString = "EEV-configuration";
                        break;
                    case 59:
                        parameter.TagsString = "EEV-setpoint";
                        break;
                    case 60:
                        parameter.TagsString = "EEV-alarms";
                        break;
                    case 61:
                        parameter.TagsString = "EEV-other";
                        break;
                }
            else
                parameter.TagsString = variable.CustomCategory;

            // A non-blank CustomUnit wins over the numeric unit code. Unlike the category switch,
            // an unknown unit code is handled by the default case below.
            if (string.IsNullOrWhiteSpace(variable.CustomUnit))
                switch (variable.Unit)
                {
                    case 1:
                        parameter.UomSymbol = "C";
                        break;
                    case 2:
                        parameter.UomSymbol = "C/F";
                        break;
                    case 3:
                        parameter.UomSymbol = "Pa";
                        break;
                    case 4:
                        parameter.UomSymbol = "V";
                        break;
                    case 5:
                        parameter.UomSymbol = "bar";
                        break;
                    case 6:
                        parameter.UomSymbol = "hour";
                        break;
                    case 7:
                        parameter.UomSymbol = "min";
                        break;
                    case 8:
                        parameter.UomSymbol = "sec";
                        break;
                    case 9:
                        parameter.UomSymbol = "ppm";
                        break;
                    case 10:
                        parameter.UomSymbol = "num";
                        break;
                    case 11:
                        parameter.UomSymbol = "day";
                        break;
                    case 12:
                        parameter.UomSymbol = "month";
                        break;
                    case 13:
                        parameter.UomSymbol = "year";
                        break;
                    case 14:
                        parameter.UomSymbol = "%";
                        break;
                    case 15:
                        parameter.UomSymbol = "Kg / h";
                        break;
                    case 16:
                        parameter.UomSymbol = "uS / cm";
                        break;
                    case 17:
                        parameter.UomSymbol = "% Rh";
                        break;
                    case 18:
                        parameter.UomSymbol = "% Rh - %";
                        break;
                    case 19:
                        parameter.UomSymbol = "bar / PSI";
                        break;
                    case 20:
                        parameter.UomSymbol = "ms";
                        break;
                    case 21:
                        parameter.UomSymbol = "% Rh – C";
                        break;
                    case 22:
                        parameter.UomSymbol = "% -C / F";
                        break;
                    case 23:
                        parameter.UomSymbol = "RPM / 30";
                        break;
                    case 24:
                        parameter.UomSymbol = "A";
                        break;
                    case 25:
                        parameter.UomSymbol = "% -C";
                        break;
                    case 26:
                        parameter.UomSymbol = "°C / °F / barg";
                        break;
                    case 27:
                        parameter.UomSymbol = "barg";
                        break;
                    case 28:
                        parameter.UomSymbol = "K";
                        break;
                    case 29:
                        parameter.UomSymbol = "steps";
                        break;
                    // Unit codes outside 1–29, including 0, set an explicit empty symbol, so
                    // UomSymbol is never left unset on this path.
                    default:
                        parameter.UomSymbol = string.Empty;
                        break;
                }
            else
                parameter.UomSymbol = variable.CustomUnit;

            // This switch fixes the value's data kind and repeats the type filter. Because it runs
            // last, an unhandled type still returns null here even after the tags and unit were
            // filled in.
            switch (variable.Type)
            {
                // Both bit-type entries are exposed as booleans, matching the single-bit layout
                // that CreateLayoutInfo gives them.
                case SVVarType.BIT:
                case SVVarType.PASSWORD:
                    parameter.DataKind = DataKind.Bool;
                    break;
                // DINT32 is exposed as a float because its 0.1 Factor yields fractional values.
                // For example, a raw 215 reads as 21.5.
                case SVVarType.DINT32:
                    parameter.DataKind = DataKind.Float32;
                    break;
                // UINT is exposed as 16-bit, signed or unsigned according to the variable's Signed
                // flag. The layout side does not look at this flag; only the data kind records how
                // the register value is to be read.
                case SVVarType.UINT:
                    if (variable.Signed)
                        parameter.DataKind = DataKind.Int16;
                    else
                        parameter.DataKind = DataKind.UInt16;
                    break;
                default:
                    return null;
            }

            // At this point Name, ReadOnly, limits, default, attributes, unit symbol and data kind
            // are all set. TagsString is set unless the category code was unknown and no custom
            // category was given.
            return parameter;
        }

    }

}
