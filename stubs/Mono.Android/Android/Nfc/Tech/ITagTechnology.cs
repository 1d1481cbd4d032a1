/*
 * Stand-in for Mono.Android (not served by any registry here): a way of talking to a tag.
 */
using System;

namespace Android.Nfc.Tech
{
    /// <summary>
    /// A technology of a tag, connected to exchange frames with it.
    /// </summary>
    public interface ITagTechnology : IDisposable
    {
        IntPtr Handle { get; }

        Tag Tag { get; }

        bool IsConnected { get; }

        void Connect();

        void Close();
    }
}
