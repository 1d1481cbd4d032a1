/*
 * CSV helpers over CsvHelper: records written with a configuration, as text or into a file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;

namespace ObvaVex.Utils
{
    public static class CsvUtils
    {
        /// <summary>
        /// Gets the configuration of the app's CSV files: invariant culture, comma separated, no header row,
        /// the columns mapped from the records' members (not from their constructor's parameters: the files are written)
        /// </summary>
        public static Configuration GetDefaultConfiguration()
        {
            return new Configuration(CultureInfo.InvariantCulture) { Delimiter = ",", HasHeaderRecord = false, ShouldUseConstructorParameters = type => false };
        }

        /// <summary>
        /// Writes the records as CSV text
        /// </summary>
        public static string ToCsv<T>(IEnumerable<T> records, Configuration configuration)
        {
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                Write(records, writer, configuration);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Writes the records as CSV into the file (UTF-8)
        /// </summary>
        public static void ToCsv<T>(IEnumerable<T> records, string filePath, Configuration configuration)
        {
            using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
                Write(records, writer, configuration);
        }

        private static void Write<T>(IEnumerable<T> records, TextWriter writer, Configuration configuration)
        {
            using (var csv = new CsvWriter(writer, configuration, true))
                csv.WriteRecords(records);
        }
    }
}
