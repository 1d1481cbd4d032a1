/*
 * Stand-in for Mono.Android (not served by any registry here): the client side of a bound service.
 */
namespace Android.Content
{
    /// <summary>
    /// Told when the service it bound is connected, and when its process is lost.
    /// </summary>
    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, OS.IBinder service);

        void OnServiceDisconnected(ComponentName name);
    }
}
