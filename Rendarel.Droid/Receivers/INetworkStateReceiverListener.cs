/*
 * Told by the network-state receiver when the device gains or loses its network.
 */
namespace Rendarel.Droid.Receivers
{
    public interface INetworkStateReceiverListener
    {
        void NetworkAvailable();

        void NetworkUnavailable();
    }
}
