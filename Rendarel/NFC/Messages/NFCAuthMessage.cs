namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio di log in sui device NFC.
    /// </summary>
    public class NFCAuthMessage : NFCMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCAuthMessage"/>.
        /// </summary>
        public NFCAuthMessage()
        {
            this.Operation = NFCOperation.Auth;
        }
        #endregion
    }
}
