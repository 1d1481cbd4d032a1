/*
 * Stand-in for Mono.Android (not served by any registry here): how an asset is read.
 */
namespace Android.Content.Res
{
    /// <summary>
    /// How an asset is going to be read.
    /// </summary>
    public enum Access
    {
        Unknown = 0,
        Random = 1,
        Streaming = 2,
        Buffer = 3,
    }
}
