namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio relativo alle password del device NFC.
    /// </summary>
    public abstract class NFCPasswordMessage : NFCMessage
    {
        #region Public Fields

        /// <summary>
        /// Password associata al device.
        /// </summary>
        public string Password;
        #endregion
    }
}
