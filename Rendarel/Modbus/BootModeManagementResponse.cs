namespace Rendarel.Modbus
{
    /// <summary>
    /// Risposta del management boot.
    /// </summary>
    /// <seealso cref="Rendarel.Modbus.BootModeManagementRequest" />
    public class BootModeManagementResponse : BootModeManagementRequest
    {
        #region Public Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="BootModeManagementResponse" />.
        /// </summary>
        public BootModeManagementResponse()
        {
            this.responseLength = 3;
        }
        #endregion

        #region Protected

        /// <summary>
        /// Aggiorna lo stato di boot basato su una frame di risposta.
        /// </summary>
        protected override void FillResponse()
        {
            base.FillResponse();
            this.statusBoot = this.MessageFrame[3];
        }
        #endregion
    }
}
