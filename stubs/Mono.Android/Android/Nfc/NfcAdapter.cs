/*
 * Stand-in for Mono.Android (not served by any registry here): the phone's NFC controller.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Nfc
{
    /// <summary>
    /// The NFC controller of the stand-in phone. In reader mode it hands each tag that comes into
    /// the field (<see cref="Discover"/>, the host's side) to the reader callback.
    /// </summary>
    public sealed class NfcAdapter : Java.Lang.Object
    {
        #region Constants

        /// <summary>
        /// The action of the intent that brings a discovered tag to an activity.
        /// </summary>
        public const string ActionTechDiscovered = "android.nfc.action.TECH_DISCOVERED";

        /// <summary>
        /// The extra of that intent that holds the tag.
        /// </summary>
        public const string ExtraTag = "android.nfc.extra.TAG";

        #endregion

        #region Fields

        private static readonly NfcAdapter device = new NfcAdapter();
        private IReaderCallback reader;
        private NfcReaderFlags readerFlags;

        #endregion

        #region Constructors

        private NfcAdapter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether NFC is on (at first it is); stand-in only setter: the person turns it on or off in the settings.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        #endregion

        #region Methods

        /// <summary>
        /// The NFC controller of the device.
        /// </summary>
        public static NfcAdapter GetDefaultAdapter(Context context) => device;

        /// <summary>
        /// While <paramref name="activity"/> is shown, hands tags of the technologies in
        /// <paramref name="flags"/> to <paramref name="callback"/>.
        /// </summary>
        public void EnableReaderMode(Activity activity, IReaderCallback callback, NfcReaderFlags flags, Bundle extras)
        {
            lock (this)
                (reader, readerFlags) = (callback, flags);
        }

        /// <summary>
        /// Ends reader mode.
        /// </summary>
        public void DisableReaderMode(Activity activity)
        {
            lock (this)
                reader = null;
        }

        /// <summary>
        /// Stand-in only: <paramref name="tag"/> comes into the field (and powers up). In reader mode,
        /// a tag of a polled technology goes, while NFC is on, to the reader callback on the calling thread (the
        /// controller's binder thread); returns false when no reader took it.
        /// </summary>
        public bool Discover(Tag tag)
        {
            IReaderCallback callback;
            lock (this)
                callback = !IsEnabled ? null : readerFlags.HasFlag(NfcReaderFlags.NfcA) && tag.GetTechList().Contains("android.nfc.tech.NfcA")
                    || readerFlags.HasFlag(NfcReaderFlags.NfcV) && tag.GetTechList().Contains("android.nfc.tech.NfcV") ? reader : null;
            tag.InField = true;
            callback?.OnTagDiscovered(tag);
            return callback != null;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Told of each tag discovered in reader mode.
        /// </summary>
        public interface IReaderCallback : IDisposable
        {
            void OnTagDiscovered(Tag tag);
        }

        #endregion
    }
}
