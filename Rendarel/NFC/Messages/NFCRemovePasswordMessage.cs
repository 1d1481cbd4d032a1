namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio di rimozione password del device NFC.
    /// </summary>
    public class NFCRemovePasswordMessage : NFCPasswordMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCRemovePasswordMessage"/>.
        /// </summary>
        public NFCRemovePasswordMessage()
        {
            this.Operation = NFCOperation.RemovePassword;
        }
        #endregion
    }
}
