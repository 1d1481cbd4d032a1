/*
 * Stand-in for Mono.Android (not served by any registry here): a tag in the phone's NFC field.
 */
using System;

namespace Android.Nfc
{
    /// <summary>
    /// A discovered tag: its id and technologies. The stand-in tags (stubs/NfcTag) derive from it
    /// and answer the frames that the technologies send, from their memory.
    /// </summary>
    public abstract class Tag : Java.Lang.Object
    {
        #region Fields

        private readonly byte[] id;
        private readonly string[] techList;
        private bool inField;

        #endregion

        #region Constructors

        /// <summary>
        /// A tag with the UID <paramref name="id"/> that offers the technologies <paramref name="techList"/> (e.g. "android.nfc.tech.NfcV").
        /// </summary>
        protected Tag(byte[] id, params string[] techList)
        {
            this.id = id;
            this.techList = techList;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: whether the tag is in the field. It powers up when it comes in; the host sets
        /// false to take it away, after which every exchange fails as with a lost tag.
        /// </summary>
        public bool InField
        {
            get => inField;
            set
            {
                if (value && !inField)
                    PowerUp();
                inField = value;
            }
        }

        #endregion

        #region Methods

        public byte[] GetId() => (byte[])id.Clone();

        public string[] GetTechList() => (string[])techList.Clone();

        /// <summary>
        /// The tag enters the field: it reads its configuration and starts afresh.
        /// </summary>
        protected virtual void PowerUp()
        {
        }

        /// <summary>
        /// A technology connects to the tag (selects it).
        /// </summary>
        protected internal virtual void Select()
        {
        }

        /// <summary>
        /// The tag's answer to <paramref name="frame"/>; throws an IOException when it gives none (a timeout).
        /// </summary>
        protected internal abstract byte[] Answer(byte[] frame);

        internal void CheckInField()
        {
            if (!inField)
                throw new System.IO.IOException("Tag was lost.");
        }

        #endregion
    }
}
