/*
 * A variable of a 2CF supervisor port ("Variable" element). Its attributes carry the properties
 * of the same names; absent ones leave 0, R, false or null (Type is required).
 */
using System;
using System.Xml.Linq;

namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// Variable published on a supervisor port
    /// </summary>
    public class SVVariable
    {
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the index of the variable in its table
        /// </summary>
        public int Index { get; set; }
        public SVVarType Type { get; set; }
        public SVVarRW RW { get; set; }
        /// <summary>
        /// Gets or sets the bit of a BIT or PASSWORD variable
        /// </summary>
        public int BitPosition { get; set; }
        /// <summary>
        /// Gets or sets the size in bits
        /// </summary>
        public int Dimension { get; set; }
        public bool Signed { get; set; }
        /// <summary>
        /// Gets or sets the raw limits and default value
        /// </summary>
        public int Min { get; set; }
        public int Max { get; set; }
        public int Default { get; set; }
        /// <summary>
        /// Gets or sets the names of the variables that hold the limits, if any
        /// </summary>
        public string MinRifName { get; set; }
        public string MaxRifName { get; set; }
        /// <summary>
        /// Gets or sets the category and unit codes, and the texts that replace them, if any
        /// </summary>
        public int Category { get; set; }
        public int Unit { get; set; }
        public string CustomCategory { get; set; }
        public string CustomUnit { get; set; }

        internal static SVVariable Read(XElement element)
        {
            int Number(string name) => (int?)element.Attribute(name) ?? 0;
            return new SVVariable
            {
                Name = (string)element.Attribute("Name"),
                Index = Number("Index"),
                Type = (SVVarType)Enum.Parse(typeof(SVVarType), (string)element.Attribute("Type"), true),
                RW = element.Attribute("RW") == null ? SVVarRW.R : (SVVarRW)Enum.Parse(typeof(SVVarRW), (string)element.Attribute("RW"), true),
                BitPosition = Number("BitPosition"),
                Dimension = Number("Dimension"),
                Signed = (bool?)element.Attribute("Signed") ?? false,
                Min = Number("Min"),
                Max = Number("Max"),
                Default = Number("Default"),
                MinRifName = (string)element.Attribute("MinRifName"),
                MaxRifName = (string)element.Attribute("MaxRifName"),
                Category = Number("Category"),
                Unit = Number("Unit"),
                CustomCategory = (string)element.Attribute("CustomCategory"),
                CustomUnit = (string)element.Attribute("CustomUnit")
            };
        }
    }
}
