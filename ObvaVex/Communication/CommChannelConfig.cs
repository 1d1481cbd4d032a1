/*
 * Settings of a communication channel.
 */
namespace ObvaVex.Communication
{
    /// <summary>
    /// Settings of a communication channel
    /// </summary>
    public class CommChannelConfig
    {
        #region Getter / Setters

        /// <summary>
        /// Gets or sets the largest message, in bytes, that the target can receive
        /// </summary>
        public int TargetMaxReceiveMessageSize { get; set; } = 256;

        #endregion
    }
}
