namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio di set password del device NFC.
    /// </summary>
    public class NFCSetPasswordMessage : NFCPasswordMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCSetPasswordMessage"/>.
        /// </summary>
        public NFCSetPasswordMessage()
        {
            this.Operation = NFCOperation.SetPassword;
        }
        #endregion
    }
}
