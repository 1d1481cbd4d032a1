/*
 * Reads ISAI files (the XML description of a device application's variables, root element
 * "isai" in the ISAI namespace) and converts ISAI variable types to data kinds.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using ObvaVex.Targeting;
using Pribero.Compiler.DataModel;

namespace Pribero.Compiler.Helpers
{
    /// <summary>
    /// Helpers of the ISAI files
    /// </summary>
    public static class ISAIHelper
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(ISAI_section_list));

        /// <summary>
        /// Loads an ISAI file; null when it cannot be read or is not an ISAI file
        /// </summary>
        public static ISAI_section_list Load(string xmlPath)
        {
            try
            {
                using (var stream = File.OpenRead(xmlPath))
                {
                    return (ISAI_section_list)serializer.Deserialize(stream);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the data kind of an ISAI variable type
        /// </summary>
        public static DataKind ConvertDataType(ISAI_VarTypeT type)
        {
            switch (type)
            {
                case ISAI_VarTypeT.Item0: return DataKind.BOOL;
                case ISAI_VarTypeT.Item1: return DataKind.SINT;
                case ISAI_VarTypeT.Item2: return DataKind.USINT;
                case ISAI_VarTypeT.Item3: return DataKind.INT;
                case ISAI_VarTypeT.Item4: return DataKind.UINT;
                case ISAI_VarTypeT.Item5: return DataKind.REAL;
                case ISAI_VarTypeT.Item6: return DataKind.DINT;
                case ISAI_VarTypeT.Item7: return DataKind.UDINT;
                case ISAI_VarTypeT.Item8: return DataKind.LINT;
                case ISAI_VarTypeT.Item9: return DataKind.ULINT;
                case ISAI_VarTypeT.Item10: return DataKind.TIME;
                case ISAI_VarTypeT.Item11: return DataKind.DATE;
                case ISAI_VarTypeT.Item12: return DataKind.TOD;
                case ISAI_VarTypeT.Item13: return DataKind.DT;
                case ISAI_VarTypeT.Item14: return DataKind.STRING;
                case ISAI_VarTypeT.Item15: return DataKind.LREAL;
                default: return DataKind.NONE;
            }
        }
    }
}
