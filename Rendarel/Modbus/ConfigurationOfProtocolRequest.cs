namespace Rendarel.Modbus
{
    using ObvaVex.Utils;

    /// <summary>
    /// Request del protocollo di configurazione.
    /// </summary>
    /// <seealso cref="Rendarel.Modbus.BootLoaderMessage" />
    public class ConfigurationOfProtocolRequest : BootLoaderMessage
    {
        #region Protected Data

        /// <summary>
        /// Frequenza di trasmissione.
        /// </summary>
        protected ushort newBaud;

        /// <summary>
        /// Lunghezza dei dati.
        /// </summary>
        protected byte newDataLength;

        /// <summary>
        /// Parità: no, pari o dispari.
        /// </summary>
        protected byte newParity;

        /// <summary>
        /// Numero dei bit di stop.
        /// </summary>
        protected byte newNStopBit;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ConfigurationOfProtocolRequest" />.
        /// </summary>
        public ConfigurationOfProtocolRequest()
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ConfigurationOfProtocolRequest" />.
        /// </summary>
        /// <param name="protocolNewBaud">Frequenza di bits al secondo.</param>
        /// <param name="protocolNewDataLength">Lunghezza dei dati (valore possibile: bits).</param>
        /// <param name="protocolNewParity">Parità dei bit inviati.</param>
        /// <param name="protocolStopbit">Numero dei bit di stop.</param>
        public ConfigurationOfProtocolRequest(ProtocolNewBaud protocolNewBaud, ProtocolNewDataLength protocolNewDataLength, ProtocolNewParity protocolNewParity, ProtocolStopbit protocolStopbit)
        {
            this.BuildFrame(7, 0x01);

            // Imposta il baud rate
            this.newBaud = (ushort)(2 << (int)protocolNewBaud);
            this.MessageFrame[3] = BigEndianBytesConverter.Instance.GetBytes(this.newBaud)[0];
            this.MessageFrame[4] = BigEndianBytesConverter.Instance.GetBytes(this.newBaud)[1];

            // Imposta la lunghezza dei dati (8-9 bits)
            this.newDataLength = (byte)(protocolNewDataLength == ProtocolNewDataLength.VALUE8 ? 8 : 9);
            this.MessageFrame[5] = this.newDataLength;

            // Imposta la parità
            switch (protocolNewParity)
            {
                case ProtocolNewParity.None: this.newParity = 0x00; break;
                case ProtocolNewParity.ODDParity: this.newParity = 0x01; break;
                case ProtocolNewParity.EVENParity: this.newParity = 0x02; break;
            }

            this.MessageFrame[6] = this.newParity;

            // Imposta il numero dei bit di stop (1-2)
            this.newNStopBit = (byte)(protocolStopbit == ProtocolStopbit.VALUE1 ? 1 : 2);
            this.MessageFrame[7] = this.newNStopBit;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene il nuoto baud rate associato al configuratore del protocollo.
        /// </summary>
        /// <value>
        /// Nuovo baud rate.
        /// </value>
        public ProtocolNewBaud NewBaud => (ProtocolNewBaud)ShiftOfBaud(this.newBaud);

        /// <summary>
        /// Ottiene la lunghezza dei dati.
        /// </summary>
        /// <value>
        /// Lunghezza dei dati.
        /// </value>
        public ProtocolNewDataLength NewDataLength => (ProtocolNewDataLength)this.newDataLength;

        /// <summary>
        /// Ottiene il valore per la parità dei messaggi trasmessi.
        /// </summary>
        /// <value>
        /// Nuovo tipo di parità.
        /// </value>
        public ProtocolNewParity NewParity => (ProtocolNewParity)this.newParity;

        /// <summary>
        /// Ottiene il numero di bit di stop dei pacchetti trasmessi.
        /// </summary>
        /// <value>
        /// Nuovo numero di bit di stop.
        /// </value>
        public ProtocolStopbit NewNStopBit => (ProtocolStopbit)this.newNStopBit;
        #endregion

        #region Private Methods

        /// <summary>
        /// Ricava il valore dell'enumerazione dal baud rate codificato.
        /// </summary>
        /// <param name="value">Baud rate codificato.</param>
        /// <returns>Valore dell'enumerazione.</returns>
        private static int ShiftOfBaud(ushort value)
        {
            int shift = 0;
            while (value > 2)
            {
                value >>= 1;
                shift++;
            }

            return shift;
        }
        #endregion
    }
}
