/*
 * An in-memory reader of a tar archive (POSIX ustar): the regular files it holds, by name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ObvaVex.Utils
{
    /// <summary>
    /// Files of a tar archive
    /// </summary>
    public class TarArchive
    {
        #region Constants

        private const int BlockSize = 512;

        #endregion

        #region Nested types

        /// <summary>
        /// A file of the archive
        /// </summary>
        public class TarFile
        {
            public string Name { get; set; }

            public byte[] Content { get; set; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Reads the archive <paramref name="tar"/>
        /// </summary>
        public TarArchive(byte[] tar)
        {
            var files = new List<TarFile>();
            for (var offset = 0; offset + BlockSize <= tar.Length && tar[offset] != 0;)
            {
                var size = (int)Convert.ToInt64(Text(tar, offset + 124, 12).Trim(), 8);
                var prefix = Text(tar, offset + 345, 155);
                var type = tar[offset + 156];
                if ((type == '0' || type == 0) && offset + BlockSize + size <= tar.Length)
                    files.Add(new TarFile
                    {
                        Name = prefix.Length > 0 ? prefix + "/" + Text(tar, offset, 100) : Text(tar, offset, 100),
                        Content = tar.Slice(offset + BlockSize, size)
                    });
                offset += BlockSize + (size + BlockSize - 1) / BlockSize * BlockSize;
            }
            Files = files;
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the regular files, in archive order
        /// </summary>
        public IEnumerable<TarFile> Files { get; }

        #endregion

        #region Methods

        private static string Text(byte[] block, int offset, int length)
        {
            var end = Array.IndexOf(block, (byte)0, offset, length);
            return Encoding.ASCII.GetString(block, offset, (end < 0 ? offset + length : end) - offset);
        }

        #endregion
    }
}
