/*
 * The byte stream a Modbus transport runs over.
 */
using System;

namespace ObvaVex.Modbus.IO
{
    /// <summary>
    /// The byte stream a Modbus transport runs over
    /// </summary>
    public interface IStreamResource : IDisposable
    {
        /// <summary>
        /// Gets the value that means "no timeout"
        /// </summary>
        int InfiniteTimeout { get; }

        /// <summary>
        /// Gets or sets the read timeout in milliseconds
        /// </summary>
        int ReadTimeout { get; set; }

        /// <summary>
        /// Gets or sets the write timeout in milliseconds
        /// </summary>
        int WriteTimeout { get; set; }

        /// <summary>
        /// Drops the bytes received and not read yet
        /// </summary>
        void DiscardInBuffer();

        /// <summary>
        /// Reads up to <paramref name="count"/> bytes and returns how many were read
        /// </summary>
        int Read(byte[] buffer, int offset, int count);

        /// <summary>
        /// Writes <paramref name="count"/> bytes
        /// </summary>
        void Write(byte[] buffer, int offset, int count);
    }
}
