namespace Rendarel.Modbus
{
    /// <summary>
    /// Rappresenta la richiesta di modalità di management del bootloader.
    /// </summary>
    /// <seealso cref="Rendarel.Modbus.BootLoaderMessage" />
    public class BootModeManagementRequest : BootLoaderMessage
    {
        #region Protected Method

        /// <summary>
        /// Stato di boot comunicato nell'intestazione della trama.
        /// </summary>
        protected byte statusBoot;

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="BootModeManagementRequest" />.
        /// </summary>
        public BootModeManagementRequest()
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="BootModeManagementRequest" />.
        /// </summary>
        /// <param name="statusBoot">Stato del bootloader.</param>
        public BootModeManagementRequest(StatusBootType statusBoot)
        {
            this.BuildFrame(3, 0x0A);
            this.statusBoot = (byte)statusBoot;
            this.MessageFrame[3] = this.statusBoot;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene la tipologia dello stato di boot.
        /// </summary>
        /// <value>
        /// Stato di boot.
        /// </value>
        public StatusBootType StatusBoot => (StatusBootType)this.statusBoot;
        #endregion
    }
}
