/*
 * The Bluetooth radio of the platform.
 */
namespace Rendarel.Services.Contracts
{
    public interface IBluetootService
    {
        /// <summary>
        /// Turns the radio on
        /// </summary>
        void Enable();
    }
}
