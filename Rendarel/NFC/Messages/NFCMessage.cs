namespace Rendarel.NFC.Messages
{
    /// <summary>
    /// Messaggio generico degli NFC.
    /// </summary>
    public abstract class NFCMessage
    {
        #region Public Fields

        /// <summary>
        /// Operazione eseguita dal device NFC.
        /// </summary>
        public NFCOperation Operation;

        /// <summary>
        /// Lunghezza dei byte associati all'operazione.
        /// </summary>
        public uint DataLen;

        /// <summary>
        /// Errore del device.
        /// </summary>
        public string Error;

        /// <summary>
        /// Tempo richiesto dall'esito della scrittura o lettura.
        /// </summary>
        public long ExecutionTime;
        #endregion
    }
}
