/* A zone of units of measure: its name and the symbol it shows for each unit it converts. */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.Services
{
    /// <summary>
    /// Zone of units of measure
    /// </summary>
    public class ConversionZone
    {
        public ConversionZone(string id, IDictionary<string, string> symbols)
        {
            Id = id;
            Symbols = symbols;
        }

        /// <summary>
        /// Gets the name of the zone
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the symbol shown in the zone for the symbol of a unit, for the units it converts
        /// </summary>
        public IDictionary<string, string> Symbols { get; }
    }
}
