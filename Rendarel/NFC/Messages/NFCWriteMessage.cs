namespace Rendarel.NFC.Messages
{
    using System.Collections.Generic;

    using DataModels;

    /// <summary>
    /// Messaggio di scrittura sui device NFC.
    /// </summary>
    public class NFCWriteMessage : NFCMessage
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCWriteMessage"/>.
        /// </summary>
        public NFCWriteMessage()
        {
            this.Operation = NFCOperation.Write;
        }
        #endregion

        #region Public Fields

        /// <summary>
        /// La lista di dati da inviare al dispositivo.
        /// </summary>
        public IList<NFCData> NFCDatas = new List<NFCData>();
        #endregion
    }
}
