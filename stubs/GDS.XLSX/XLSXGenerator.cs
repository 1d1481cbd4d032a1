/*
 * Stand-in for GDS.XLSX's XLSXGenerator (not served by any registry): writes a DataTable as the
 * one sheet of an .xlsx workbook through ClosedXML. The sheet takes the table's name; its first
 * row holds the column names, each later row one data row.
 */
using System.Data;
using ClosedXML.Excel;

namespace GDS.XLSX
{
    /// <summary>
    /// Writes data tables to Excel workbooks
    /// </summary>
    public class XLSXGenerator
    {
        /// <summary>
        /// Saves the table as a workbook at the path (an existing file is replaced)
        /// </summary>
        public void SaveXLSX(DataTable table, string filePath)
        {
            using (var workbook = new XLWorkbook())
            {
                workbook.Worksheets.Add(table);
                workbook.SaveAs(filePath);
            }
        }
    }
}
