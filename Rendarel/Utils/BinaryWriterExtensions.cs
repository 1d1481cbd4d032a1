/*
 * Writes each element of a ushort array in order, with no length prefix.
 */
using System.IO;

namespace Rendarel.Utils {
	public static class BinaryWriterExtensions {
		public static void WriteUshortArray(this BinaryWriter w, ushort[] value) {
			for(int i = 0; i < value.Length; i++) {
				w.Write(value[i]);
			}
		}
	}
}
