namespace Rendarel.NFC.DataModels
{
    /// <summary>
    /// Mappa un singolo blocco di dati del device NFC.
    /// </summary>
    public class NFCData
    {
        #region Public Fields

        /// <summary>
        /// Offset in cui il dato va salvato.
        /// </summary>
        public uint Offset;

        /// <summary>
        /// Dato da inviare al device.
        /// </summary>
        public byte[] Data = new byte[0];
        #endregion
    }
}
