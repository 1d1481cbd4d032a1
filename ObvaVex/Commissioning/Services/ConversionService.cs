/*
 * The zones of units of measure that the user chooses from (SI first, the default, then Imperial)
 * and the symbol of a parameter's unit in the chosen one. A device gives a unit as its SI symbol,
 * or as the pair of its symbols in the two zones ("C/F", "bar / PSI").
 */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.Services
{
    /// <summary>
    /// Service of the units of measure
    /// </summary>
    public class ConversionService
    {
        public ConversionService()
        {
            ConversionZone = AvailableZones[0];
        }

        /// <summary>
        /// Gets the zones
        /// </summary>
        public IList<ConversionZone> AvailableZones { get; } = new List<ConversionZone>
        {
            new ConversionZone("SI", new Dictionary<string, string> { ["C/F"] = "C", ["bar / PSI"] = "bar" }),
            new ConversionZone("Imperial", new Dictionary<string, string> { ["C"] = "F", ["C/F"] = "F", ["bar"] = "PSI", ["bar / PSI"] = "PSI" }),
        };

        /// <summary>
        /// Gets or sets the zone that the values are shown in
        /// </summary>
        public ConversionZone ConversionZone { get; set; }

        /// <summary>
        /// Gets the symbol of a unit in the chosen zone.
        /// </summary>
        /// <param name="uom">The unit's symbol, as the device gives it.</param>
        /// <returns>The symbol shown.</returns>
        public string GetSymbol(string uom)
        {
            return ConversionZone.Symbols.TryGetValue(uom, out string symbol) ? symbol : uom;
        }
    }
}
