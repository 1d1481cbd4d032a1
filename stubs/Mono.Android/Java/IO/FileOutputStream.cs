/*
 * Stand-in for Mono.Android (not served by any registry here): a stream that writes a file.
 */
using System.IO;

namespace Java.IO
{
    /// <summary>
    /// Creates (or empties) a file and writes bytes to it.
    /// </summary>
    public class FileOutputStream : Lang.Object
    {
        #region Fields

        private readonly FileStream stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Opens <paramref name="file"/> for writing from its start.
        /// </summary>
        public FileOutputStream(File file)
        {
            stream = new FileStream(file.AbsolutePath, FileMode.Create, FileAccess.Write);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes <paramref name="count"/> bytes of <paramref name="buffer"/> from <paramref name="offset"/>.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                stream.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
