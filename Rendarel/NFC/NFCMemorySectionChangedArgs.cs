namespace Rendarel.NFC
{
    using System;

    /// <summary>
    /// Fornisce dati per l'evento <see cref="NFCMemorySection.ValueChanged"/>.
    /// </summary>
    public class NFCMemorySectionChangedArgs
    {
        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCMemorySectionChangedArgs"/>.
        /// </summary>
        /// <param name="memory">Sezione di memoria aggiornata.</param>
        /// <param name="time">Ora relativa al campionamento della memoria letta dal device.</param>
        public NFCMemorySectionChangedArgs(byte[] memory, DateTime time)
        {
            Memory = memory;
            Time = time;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene la sezione di memoria aggiornata.
        /// </summary>
        public byte[] Memory { get; private set; }

        /// <summary>
        /// Ottiene l'ora relativa al campionamento della memoria letta.
        /// </summary>
        public DateTime Time { get; private set; }
        #endregion
    }
}
