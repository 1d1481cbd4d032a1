namespace Rendarel.NFC
{
    using System;
    using ObvaVex;

    /// <summary>
    /// Rappresenta una sezione della memoria di un dispositivo compatibile SYTERIA61131.
    /// Questa classe viene utilizzata dal manager NFC per scrivere e leggere dati sul dispositivo.
    /// </summary>
    public class NFCMemorySection
    {
        #region Private Data

        private readonly uint byteSize;
        private bool memoryInitialized;
        private byte[] memory;

        #endregion

        #region Events

        /// <summary>
        /// Evento notificato quando il valore della cella di memoria cambia.
        /// </summary>
        public event EventHandler<NFCMemorySectionChangedArgs> ValueChanged;

        #endregion

        #region Public Methods

        /// <inheritdoc />
        public NFCMemorySection(string name, uint offset, uint bit, uint bitSize)
        {
            this.Name = name;
            this.BitOffset = (offset * 8) + bit;
            this.BitSize = bitSize;
            this.byteSize = (uint)((this.BitSize / 8) + ((this.BitSize % 8 == 0 ? 0 : 1)));
            this.memory = new byte[(int)this.byteSize];
        }

        #region Public properties

        /// <summary>
        /// Ottiene il nome della memoria caricata nel dispositivo.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Ottiene la dimensione della memoria in bits.
        /// </summary>
        public uint BitSize { get; }

        /// <summary>
        /// Ottiene l'offset in bit della memoria.
        /// </summary>
        public uint BitOffset { get; }

        /// <summary>
        /// Ottiene o imposta i byte associati alla sezione di memoria.
        /// </summary>
        public byte[] Memory
        {
            get
            {
                return this.memory;
            }

            set
            {
                if (!this.memory.EqualTo(value) || !this.memoryInitialized)
                {
                    this.memoryInitialized = true;
                    Array.Copy(value, this.memory, (int)this.byteSize);

                    // Notifica al sottoscrittore
                    this.ValueChanged?.Invoke(this, new NFCMemorySectionChangedArgs(this.memory, DateTime.Now));
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Aggiorna la memoria con i data forniti.
        /// </summary>
        /// <param name="data">Dati.</param>
        public void UpdateMemory(byte[] data)
        {
            Array.Copy(data, this.memory, Math.Min(data.Length, this.byteSize));
        }
    }
}
