/*
 * Builds a string matrix from groups of logs and hands it to XlsxWriter. Row 0 holds a blank
 * corner cell and then one header for each log in the first group. Each later row holds a
 * timestamp followed by that group's log values, matched to the headers by position. The column
 * count comes from the first group alone.
 */
using Rendarel.Services;
using ObvaVex;
using ObvaVex.Commissioning;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.Services;

namespace Rendarel.Utils {
	public class ExcelUtils {
		public static void WriteTwoWayTable(string filePath, List<LogsForTimestamp> timestampGroupings, Dictionary<string, string> descriptions) {
			if(string.IsNullOrWhiteSpace(filePath) || timestampGroupings == null) {
				throw new ArgumentException();
			}
			// An empty list returns without writing any file.
			if(timestampGroupings.Count == 0) {
				return;
			}

			List<LogItem> firstRowElements = timestampGroupings.First().AssociatedLogs;

			int rowCount = timestampGroupings.Count + 1;
			int columnCount = firstRowElements.Count + 1;
			string[][] values = new string[rowCount][];

			for(int rowIndex = 0; rowIndex < values.Length; rowIndex++) {
				values[rowIndex] = new string[columnCount];
			}

			/* -------------- WRITE FIRST ROW OF THE MATRIX ----------*/
			int col = 1;
			firstRowElements.ForEach(log => {
				values[0][0] = " ";

				// A header is VarName, plus " - " and the description when the description is
				// present and not blank; appending null adds nothing.
				values[0][col] = log.VarName + (descriptions.ContainsKey(log.VarName) && !string.IsNullOrWhiteSpace(descriptions[log.VarName]) ? " - " + descriptions[log.VarName] : null);
				// Row 1 comes from the first group's own logs and takes its timestamp from a log's
				// TimeStampString, not from the group's Timestamp.
				values[1][0] = log.TimeStampString;
				values[1][col] = log.Value;
				col++;
			});

			/* -------------- WRITE MATRIX ----------*/
			int row = 2;
			// The remaining groups fill rows 2 onward; for example, three groups give rows 0 to 3,
			// and row 3 holds the third group.
			timestampGroupings.Skip(1).ForEach(group => {
				// Reset col to write the first element of each row.
				col = 0;

				values[row][col++] = group.Timestamp;

				group.AssociatedLogs.ForEach(log => {
					values[row][col++] = log.Value;
				});

				row++;
			});

			XlsxWriter.WriteEntries(filePath, values);
		}
	}
}
