/*
 * Binds one device parameter to a watch. The constructor creates an HttpSection named after the
 * parameter and subscribes to its changes. TryParse turns a raw value read from the device into a
 * ValueUnion according to the parameter's DataKind. The Write overloads hand a new section
 * carrying the value to the manager's AddWriteSection.
 */
using Applica.Http;
using ObvaVex.Targeting;
using System;

namespace Rendarel.Pgdx
{
    public class PgdxWatch : BaseHttpWatch
    {
        public PgdxWatch(BaseHttpManager baseHttpManager, ParameterInfo parameterInfo)
            : base(baseHttpManager, parameterInfo)
        {
            // The section name must equal the device tag name, because PgdxManager.ReadSections
            // matches tags by name.
            HttpSection = new HttpSection(parameterInfo.Name);

            HttpSection.PropertyChanged += HttpSection_PropertyChanged;
        }


        public override bool TryParse(object val, out ValueUnion? result)
        {
            result = null;

            // PgdxManager sets null for a missing tag or a blank value. That counts as success
            // with a null result, which is distinct from a parse failure.
            if (val == null)
                return true;

            var valResult = default(ValueUnion);

            try
            {
                // Numbers are parsed from the value's string form using the current culture. An
                // out-of-range value fails, e.g. "300" for INTEGER8, since sbyte tops out at 127.
                // A DataKind not listed leaves valResult at its default and still returns true.
                switch (DataKind)
                {
                    case DataKind.INTEGER8:
                        if (!sbyte.TryParse(val?.ToString(), out valResult.SINT))
                            return false;
                        break;
                    case DataKind.INTEGER16:
                        if (!short.TryParse(val?.ToString(), out valResult.INT))
                            return false;
                        break;
                    case DataKind.INTEGER32:
                        if (!int.TryParse(val?.ToString(), out valResult.DINT))
                            return false;
                        break;
                    case DataKind.INTEGER64:
                        if (!long.TryParse(val?.ToString(), out valResult.LINT))
                            return false;
                        break;
                    case DataKind.UNSIGNED8:
                        if (!byte.TryParse(val?.ToString(), out valResult.USINT))
                            return false;
                        break;
                    // ENUM is held as an unsigned byte, the same as UNSIGNED8.
                    case DataKind.ENUM:
                        if (!byte.TryParse(val?.ToString(), out valResult.USINT))
                            return false;
                        break;
                    case DataKind.UNSIGNED16:
                        if (!ushort.TryParse(val?.ToString(), out valResult.UINT))
                            return false;
                        break;
                    case DataKind.UNSIGNED32:
                        if (!uint.TryParse(val?.ToString(), out valResult.UDINT))
                            return false;
                        break;
                    case DataKind.UNSIGNED64:
                        if (!ulong.TryParse(val?.ToString(), out valResult.ULINT))
                            return false;
                        break;
                    case DataKind.FLOAT:
                        if (!float.TryParse(val?.ToString(), out valResult.REAL))
                            return false;
                        break;
                    case DataKind.DOUBLE:
                        if (!double.TryParse(val?.ToString(), out valResult.LREAL))
                            return false;
                        break;
                    case DataKind.STRING:
                        // A non-string value makes this cast throw, and the catch turns that into
                        // false.
                        valResult.STRING = (string)val;
                        break;
                }
            }
            catch (Exception)
            {
                return false;
            }

            result = valResult;
            return true;
        }

        public override bool Write(object val)
        {
            // Returns true once the section is handed over; the outcome of the eventual request is
            // not reflected here.
            baseHttpManager.AddWriteSection(new HttpSection(parameterInfo.Name) { Value = val });

            return true;
        }

        public override bool Write(ValueUnion val)
        {
            // Picks the ValueUnion field that matches DataKind and boxes it through Write(object).
            // A kind not listed returns false without writing.
            switch (DataKind)
            {
                case DataKind.INTEGER8:
                    return Write(val.SINT);
                case DataKind.INTEGER16:
                    return Write(val.INT);
                case DataKind.INTEGER32:
                    return Write(val.DINT);
                case DataKind.INTEGER64:
                    return Write(val.LINT);
                case DataKind.UNSIGNED8:
                    return Write(val.USINT);
                case DataKind.ENUM:
                    return Write(val.USINT);
                case DataKind.UNSIGNED16:
                    return Write(val.UINT);
                case DataKind.UNSIGNED32:
                    return Write(val.UDINT);
                case DataKind.UNSIGNED64:
                    return Write(val.ULINT);
                case DataKind.FLOAT:
                    return Write(val.REAL);
                case DataKind.DOUBLE:
                    return Write(val.LREAL);
                case DataKind.STRING:
                    return Write(val.STRING);
            }

            return false;
        }
    }
}
