namespace Rendarel.NFC.Events
{
    using System;
    using Rendarel.DataModels.NFC;

    /// <summary>
    /// Fornisce dati per l'evento NFC Header.
    /// </summary>
    /// <seealso cref="System.EventArgs"/>
    public class NFCHeaderEventArg : EventArgs
    {
        #region Private Data

        /// <summary>
        /// <see cref="NfcHeader"/>
        /// </summary>
        private readonly NFCHeader nfcHeader;
        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCHeaderEventArg"/>.
        /// </summary>
        /// <param name="nfcHeader">Intestazione NFC.</param>
        /// <exception cref="System.ArgumentNullException">nfcHeader</exception>
        public NFCHeaderEventArg(NFCHeader nfcHeader)
        {
            if (nfcHeader == null)
            {
                throw new ArgumentNullException(nameof(nfcHeader));
            }

            this.nfcHeader = nfcHeader;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene l'intestazione NFC del device.
        /// </summary>
        /// <value>
        /// The intestazione NFC.
        /// </value>
        public NFCHeader NfcHeader => this.nfcHeader;
        #endregion
    }
}
