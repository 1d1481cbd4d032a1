/*
 * Collects lines in one shared static buffer, each ending with a line break, until Clear empties
 * it.
 */
using System.Text;

namespace Rendarel.Utils {
	public static class LoggerTrace {
		private static StringBuilder builder = new StringBuilder();
		public static void Write(params string[] lines) {
			foreach(string l in lines) {
				builder.AppendLine(l);
			}
		}

		public static new string ToString() => builder.ToString();

		public static void Clear() => builder.Clear();
	}
}
