/*
 * Stand-in for Mono.Android (not served by any registry here): a network the device is on.
 */
namespace Android.Net
{
    /// <summary>
    /// A network the device is (or was) connected to.
    /// </summary>
    public sealed class Network : Java.Lang.Object
    {
        internal Network(NetworkInfo info)
        {
            Info = info;
        }

        internal NetworkInfo Info { get; }
    }
}
