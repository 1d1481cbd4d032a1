/*
 * Outcome codes of the communication channels.
 */
namespace ObvaVex.Communication
{
    /// <summary>
    /// Result of a channel operation
    /// </summary>
    public enum Err
    {
        /// <summary>
        /// The operation succeeded
        /// </summary>
        Success = 0,
        /// <summary>
        /// Alias of <see cref="Success"/>
        /// </summary>
        OK = Success,
        /// <summary>
        /// The channel is not connected
        /// </summary>
        NotConnected,
        /// <summary>
        /// The connection could not be opened
        /// </summary>
        ConnectionFailed,
        /// <summary>
        /// The data did not arrive in time
        /// </summary>
        Timeout,
        /// <summary>
        /// The link broke while sending or receiving
        /// </summary>
        IOError
    }
}
