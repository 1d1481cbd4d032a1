/*
 * Writes a table of strings to an XLSX file as a single sheet. The first row supplies the column
 * names and every later row becomes a data row.
 */
using GDS.XLSX;
using System.Data;
using Xamarin.Forms.Internals;

namespace Rendarel.Utils
{
    public static class XlsxWriter
    {
        public static void WriteEntries(string filePath, string[][] values)
        {
            var dt = new DataTable("Sheet1");
            // values must hold at least a header row. Duplicate header names make DataTable throw.
            values[0].ForEach(c => dt.Columns.Add(c, typeof(string)));
            for (int i = 1; i < values.Length; i++)
                dt.Rows.Add(values[i]);
            var xlsx = new XLSXGenerator();
            xlsx.SaveXLSX(dt, filePath);
        }
    }
}
