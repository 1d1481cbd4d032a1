/*
 * What the cpCO controllers' ISAI files mean: the data kind of each variable type and the symbol
 * of each unit of measure (the unit codes are those of ISAI_VarUoMT; 95 is "no unit").
 */
using System.Collections.Generic;
using ObvaVex.Targeting;
using Pribero.Compiler.DataModel;
using Pribero.Compiler.Helpers;

namespace Applica.Cpco
{
    /// <summary>
    /// Helpers of the cpCO controllers
    /// </summary>
    public static class CpcoUtils
    {
        /// <summary>
        /// Symbols of the units of measure
        /// </summary>
        public static IDictionary<ISAI_VarUoMT, string> CatsList { get; } = new Dictionary<ISAI_VarUoMT, string>
        {
            { ISAI_VarUoMT.Item0, "°C" }, { ISAI_VarUoMT.Item1, "°F" }, { ISAI_VarUoMT.Item2, "K" },
            { ISAI_VarUoMT.Item3, "bar" }, { ISAI_VarUoMT.Item4, "psi" }, { ISAI_VarUoMT.Item5, "Pa" },
            { ISAI_VarUoMT.Item6, "kPa" }, { ISAI_VarUoMT.Item7, "%" }, { ISAI_VarUoMT.Item8, "%rH" },
            { ISAI_VarUoMT.Item9, "V" }, { ISAI_VarUoMT.Item10, "mV" }, { ISAI_VarUoMT.Item11, "A" },
            { ISAI_VarUoMT.Item12, "mA" }, { ISAI_VarUoMT.Item13, "W" }, { ISAI_VarUoMT.Item14, "kW" },
            { ISAI_VarUoMT.Item15, "kWh" }, { ISAI_VarUoMT.Item16, "Hz" }, { ISAI_VarUoMT.Item17, "ms" },
            { ISAI_VarUoMT.Item18, "s" }, { ISAI_VarUoMT.Item19, "min" }, { ISAI_VarUoMT.Item20, "h" },
            { ISAI_VarUoMT.Item21, "day" }, { ISAI_VarUoMT.Item22, "rpm" }, { ISAI_VarUoMT.Item23, "l/h" },
            { ISAI_VarUoMT.Item24, "m³/h" }, { ISAI_VarUoMT.Item95, string.Empty },
        };

        /// <summary>
        /// Gets the data kind of a variable type
        /// </summary>
        public static DataKind GetVarType(ISAI_VarTypeT type) => ISAIHelper.ConvertDataType(type);
    }
}
