namespace Rendarel.NFC.Messages
{
    using DataModels;

    /// <summary>
    /// Messaggio di lettura sui device NFC.
    /// </summary>
    public class NFCReadMessage : NFCMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCReadMessage"/>.
        /// </summary>
        public NFCReadMessage()
        {
            this.Operation = NFCOperation.ReadParametersData;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Consente di ottenere NFCData associati alla request.
        /// </summary>
        public NFCData NFCData = new NFCData();

        /// <summary>
        /// Posizione della memoria in cui si vuole leggere.
        /// </summary>
        public int Offset { get; set; }
        #endregion
    }
}
