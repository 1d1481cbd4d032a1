namespace Rendarel.Modbus
{
    /// <summary>
    /// Request del control check.
    /// </summary>
    public class ControlCheckRequest : BootLoaderMessage
    {
        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="ControlCheckRequest" />.
        /// </summary>
        public ControlCheckRequest()
        {
            this.BuildFrame(2, 0x07);
        }
    }
}
