/*
 * An object whose values can be put back to their defaults.
 */
namespace ObvaVex.Components.Contracts
{
    public interface IResettable
    {
        /// <summary>
        /// Gets if the object can be reset
        /// </summary>
        bool CanReset { get; }

        /// <summary>
        /// Resets the object to its default values
        /// </summary>
        void Reset();
    }
}
