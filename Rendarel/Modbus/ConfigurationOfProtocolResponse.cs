namespace Rendarel.Modbus
{
    using ObvaVex.Utils;

    /// <summary>
    /// Risposta alla richiesta di configurazione del protocollo.
    /// </summary>
    /// <seealso cref="Rendarel.Modbus.ConfigurationOfProtocolRequest" />
    public class ConfigurationOfProtocolResponse : ConfigurationOfProtocolRequest
    {
        #region Public Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ConfigurationOfProtocolResponse" />.
        /// </summary>
        public ConfigurationOfProtocolResponse()
        {
            this.responseLength = 7;
        }
        #endregion

        #region Protected Method

        /// <inheritdoc />
        protected override void FillResponse()
        {
            base.FillResponse();
            this.newBaud = BigEndianBytesConverter.Instance.ToUInt16(this.MessageFrame, 3);
            this.newDataLength = this.MessageFrame[5];
            this.newParity = this.MessageFrame[6];
            this.newNStopBit = this.MessageFrame[7];
        }
        #endregion
    }
}
