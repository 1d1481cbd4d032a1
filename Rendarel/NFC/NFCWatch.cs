namespace Rendarel.NFC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ObvaVex.Components.Entities;
    using ObvaVex.Targeting;
    using ObvaVex.Targeting.BusinessModels;

    /// <summary>
    /// Rappresenta un watch via NFC.
    /// </summary>
    public class NFCWatch : NotificableEntity, IWatch
    {
        #region Private Data

        private readonly BaseNFCManager nfcManager;
        private readonly ParameterInfo parameterInfo;
        private readonly ParameterLayoutInfo parameterLayout;
        private readonly NFCMemorySection nfcMemorySection;
        private readonly DataTypeFormatter formatter;

        private bool isMonitoring;
        private string oldTextValue;
        private string textValue;
        private IList<WatchValue> values;

        #endregion

        #region Events

        /// <summary>
        /// Evento notificato quando il watch viene sottoscritto e viene fornito un valore aggiornato.
        /// </summary>
        public event EventHandler<WatchValue> ValueChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="NFCWatch"/>.
        /// </summary>
        /// <param name="nfcManager">The NFC manager.</param>
        /// <param name="parameterInfo">Parameter information.</param>
        /// <param name="parameterLayout">Layout della memoria NFC del parametro.</param>
        public NFCWatch(BaseNFCManager nfcManager, ParameterInfo parameterInfo, ParameterLayoutInfo parameterLayout)
        {
            this.nfcManager = nfcManager;
            this.parameterInfo = parameterInfo;
            this.parameterLayout = parameterLayout;
            var sizeBit = parameterInfo.DataKind.GetSizeBit();

            // Se si tratta di un array o di una stringa, il size bit va calcolato a partire dalla dimensione
            // dell'array e dalla dimensione del suo elemento + la lunghezza:
            if (parameterInfo.DataKind.MatchWith(DataKind.Array | DataKind.String))
            {
                var sizeLen = parameterInfo.DataKind == DataKind.Array ? 2 : 4;

                var elementSizeLen = parameterInfo.DataKind == DataKind.Array ? 1 : 2;

                // Bit size della memoria:
                sizeBit = (uint)((sizeLen + ((parameterLayout.Dimension + 1) * elementSizeLen)) * 8);
            }

            this.nfcMemorySection = new NFCMemorySection(
                parameterLayout.Name,
                parameterLayout.Offset,
                parameterLayout.Bit,
                sizeBit);
            this.nfcMemorySection.ValueChanged += this.NfcMemorySection_ValueChanged;

            // Estrae il formattatore di default per ciascun tipo di dato:
            this.formatter = DataTypeFormatter.GetFormatters(this.parameterInfo.DataKind).FirstOrDefault();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene la dimensione dell'array associato al parametro.
        /// </summary>
        public int Capacity => this.parameterLayout.Dimension;

        /// <summary>
        /// Ottiene o imposta un valore booleano che indica se il watch stia monitorando la memoria del device.
        /// </summary>
        public bool IsMonitored
        {
            get => this.isMonitoring;
            set
            {
                if (this.SetProperty(ref this.isMonitoring, value))
                {
                    this.UpdateMonitoring();
                }
            }
        }

        /// <summary>
        /// Ottiene il tipo di dato del parametro.
        /// </summary>
        public DataKind DataKind => this.parameterInfo.DataKind;

        /// <summary>
        /// Ottiene o imposta il valore in formato di testo presente in memoria.
        /// </summary>
        public string TextValue
        {
            get => this.textValue;
            set
            {
                this.oldTextValue = this.textValue;
                if (this.SetProperty(ref this.textValue, value))
                {
                    this.WriteToTarget(value);
                }
            }
        }

        /// <summary>
        /// Ottiene la lista di valori processati nel watch.
        /// </summary>
        public IList<WatchValue> Values
        {
            get => this.values ?? (this.values = new List<WatchValue>());
        }

        /// <summary>
        /// Ottiene il valore standardizzato del bit per tipi digitali.
        /// </summary>
        public byte BitMask
        {
            get => (byte)(1 << (byte)(this.nfcMemorySection.BitOffset % 8));
        }

        /// <summary>
        /// Ottiene un booleano che indica se il dato sia digitale.
        /// </summary>
        public bool IsDigital
        {
            get => this.DataKind.MatchWith(DataKind.Digital);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Aggiorna il valore stampato nel watch.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns>Booleano che indica se la lettura sia andata a buon fine o no.</returns>
        public bool Read(out ValueUnion? val)
        {
            // Effettua la conversione
            val = DataTypeConverter.ConvertBytes(this.nfcMemorySection.Memory, this.DataKind, this.BitMask);
            return true;
        }

        /// <summary>
        /// Scrive un valore nella memoria.
        /// </summary>
        /// <param name="val">Valore da scrivere nella memoria.</param>
        /// <returns>Booleano che indica se l'operazione abbia avuto successo o meno.</returns>
        public bool Write(ValueUnion val)
        {
            // Effettua la conversione in binario
            var data = DataTypeConverter.ConvertValue(val, this.DataKind, this.BitMask);

            // Scrive il valore appena ottenuto nella memoria associata al parametro:
            this.nfcMemorySection.UpdateMemory(data);

            // Richiede al manager un refresh della memoria
            this.nfcManager.AddWriteSection(this.nfcMemorySection);

            return true;
        }
        #endregion

        #region Private Methods

        private void UpdateMonitoring()
        {
            if (this.isMonitoring)
            {
                // Comunica al manager la sezione di memoria da monitorare
                this.nfcManager.AddSection(this.nfcMemorySection);
            }
            else
            {
                // Comunica al manager la sezione di memoria da rimuovere
                this.nfcManager.RemoveSection(this.nfcMemorySection);
            }
        }

        private void WriteToTarget(string textValue)
        {
            if (string.IsNullOrWhiteSpace(textValue))
            {
                return;
            }

            var validation = this.SetWriteValue(textValue);
            if (string.IsNullOrEmpty(validation))
            {
                // Richiede al manager un refresh della memoria
                this.nfcManager.AddWriteSection(this.nfcMemorySection);
            }
            else
            {
                this.textValue = this.oldTextValue;
                this.OnPropertyChanged(nameof(this.TextValue));
            }
        }

        private string SetWriteValue(string textValue)
        {
            var validation = DataTypeConverter.TryParseValue(textValue, this.DataKind, this.formatter, out var val);
            if (string.IsNullOrEmpty(validation))
            {
                validation = this.ValidateValue(val);
            }

            if (!string.IsNullOrEmpty(validation))
            {
                return validation;
            }

            // Effettua la conversione
            var data = DataTypeConverter.ConvertValue(val, this.DataKind, (byte)(1 << (byte)(this.nfcMemorySection.BitOffset % 8)));

            // Scrive il valore appena ottenuto nella memoria associata al parametro:
            this.nfcMemorySection.UpdateMemory(data);
            return null;
        }

        private string ValidateValue(ValueUnion value)
        {
            return DataTypeConverter.ValidateValue(value, this.DataKind, this.parameterInfo.Min, this.parameterInfo.Max, this.Capacity);
        }

        private void NfcMemorySection_ValueChanged(object sender, NFCMemorySectionChangedArgs e)
        {
            var convertedValue = DataTypeConverter.ConvertBytes(e.Memory, this.DataKind, (byte)(1 << (byte)(this.nfcMemorySection.BitOffset % 8)));

            this.textValue = DataTypeConverter.FormatValue(convertedValue, this.DataKind, this.formatter);
            this.OnPropertyChanged(nameof(this.TextValue));
            this.ValueChanged?.Invoke(this, new WatchValue(e.Time, convertedValue, e.Memory));
        }

        #endregion
    }
}
