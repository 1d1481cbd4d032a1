/*
 * A channel that runs over another one (e.g. a service-port enabler).
 */
namespace ObvaVex.Communication
{
    /// <summary>
    /// A channel that runs over another one
    /// </summary>
    public interface ICommChannel2ndLevel : ICommChannel
    {
        /// <summary>
        /// Gets the channel underneath, for low-level transfers
        /// </summary>
        ICommChannel BaseChannel { get; }
    }
}
