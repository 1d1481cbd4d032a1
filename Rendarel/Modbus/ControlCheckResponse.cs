namespace Rendarel.Modbus
{
    using ObvaVex.Utils;

    /// <summary>
    /// Risposta al control check.
    /// </summary>
    /// <seealso cref="Rendarel.Modbus.BootLoaderMessage" />
    public class ControlCheckResponse : BootLoaderMessage
    {
        /// <summary>
        /// Tempo che deve trascorrere dopo aver inviato un segmento prima di poter interrogare nuovamente il dispositivo.
        /// </summary>
        private uint time;

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ControlCheckResponse" />.
        /// </summary>
        public ControlCheckResponse()
        {
            this.responseLength = 6;
        }

        /// <summary>
        /// Ottiene il tempo di attesa con cui riprovare la comunicazione con il device.
        /// </summary>
        public uint Time => this.time;

        /// <inheritdoc />
        protected override void FillResponse()
        {
            base.FillResponse();
            this.time = BigEndianBytesConverter.Instance.ToUInt32(this.MessageFrame, 3);
        }
    }
}
