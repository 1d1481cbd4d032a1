/*
 * Stand-in for Mono.Android (not served by any registry here): what every tag technology does.
 */
namespace Android.Nfc.Tech
{
    /// <summary>
    /// Connects to a tag in the field and exchanges raw frames with it.
    /// </summary>
    public abstract class BasicTagTechnology : Java.Lang.Object, ITagTechnology
    {
        #region Constructors

        internal BasicTagTechnology(Tag tag)
        {
            Tag = tag;
        }

        #endregion

        #region Properties

        public Tag Tag { get; }

        public bool IsConnected { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Selects the tag; fails when it has left the field.
        /// </summary>
        public void Connect()
        {
            Tag.CheckInField();
            Tag.Select();
            IsConnected = true;
        }

        public void Close() => IsConnected = false;

        /// <summary>
        /// Sends <paramref name="data"/> and returns the tag's answer; an IOException when the tag is
        /// gone or does not answer.
        /// </summary>
        public byte[] Transceive(byte[] data)
        {
            if (!IsConnected)
                throw new System.InvalidOperationException("Call connect() first!");
            Tag.CheckInField();
            return Tag.Answer(data);
        }

        #endregion
    }
}
