/*
 * A byte link to a device (TCP, Bluetooth LE, serial...).
 */
using System;

namespace ObvaVex.Communication
{
    /// <summary>
    /// A byte link to a device
    /// </summary>
    public interface ICommChannel : IDisposable
    {
        /// <summary>
        /// Raised when the link opens (true) or closes (false)
        /// </summary>
        event EventHandler<bool> ConnectionStatusChanged;

        /// <summary>
        /// Gets whether the link is open
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Gets the settings of the channel
        /// </summary>
        CommChannelConfig Config { get; }

        /// <summary>
        /// Gets the receive timeout in milliseconds
        /// </summary>
        int ReceiveTimeout { get; }

        /// <summary>
        /// Gets the send timeout in milliseconds
        /// </summary>
        int SendTimeout { get; }

        /// <summary>
        /// Opens the link
        /// </summary>
        Err Connect();

        /// <summary>
        /// Closes the link
        /// </summary>
        Err Disconnect();

        /// <summary>
        /// Sets the receive timeout in milliseconds
        /// </summary>
        void SetReceiveTimeout(int milliseconds);

        /// <summary>
        /// Fills exactly <paramref name="count"/> bytes of the buffer, or fails
        /// </summary>
        Err Receive(byte[] buffer, int offset, int count);

        /// <summary>
        /// Sends <paramref name="count"/> bytes of the buffer
        /// </summary>
        Err Send(byte[] buffer, int offset, int count);

        /// <summary>
        /// Drops the bytes received and not read yet
        /// </summary>
        void Reset();
    }
}
