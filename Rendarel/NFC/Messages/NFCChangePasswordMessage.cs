namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio di cambio password sui device NFC.
    /// </summary>
    public class NFCChangePasswordMessage : NFCPasswordMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCChangePasswordMessage"/>.
        /// </summary>
        public NFCChangePasswordMessage()
        {
            this.Operation = NFCOperation.ChangePassword;
        }
        #endregion

        #region Public Fields

        /// <summary>
        /// Nuova password da memorizzare.
        /// </summary>
        public string NewPassword;
        #endregion
    }
}
