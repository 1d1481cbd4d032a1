/*
 * The Wi-Fi radio of the platform.
 */
namespace Rendarel.Services.Contracts
{
    public interface IWifiService
    {
        /// <summary>
        /// Asks for Wi-Fi to be turned on; gives whether the request was accepted
        /// </summary>
        bool EnsureWifi();
    }
}
