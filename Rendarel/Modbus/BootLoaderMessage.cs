namespace Rendarel.Modbus
{
    using System;
    using System.Linq;

    using ObvaVex.Modbus.Message;
    using ObvaVex.Utils;

    using Resources;

    /// <summary>
    /// Messaggio del BootLoader.
    /// </summary>
    public class BootLoaderMessage : IModbusMessage
    {
        #region Public Fields

        /// <summary>
        /// Eccezione di frame non valido.
        /// </summary>
        public static readonly Exception WrongFrameExp = new Exception(RendarelStrings.ModbusWrongFrame);
        #endregion

        #region Private Data

        /// <summary>
        /// Indirizzo dello slave.
        /// </summary>
        private byte slaveAddress;

        /// <summary>
        /// Id di transazione.
        /// </summary>
        private ushort transactionId;

        /// <summary>
        /// Campo della funzione modbus.
        /// </summary>
        private byte functionCode = 0x47;

        /// <summary>
        /// Operazione richiesta dal master.
        /// </summary>
        protected byte operationCode;

        /// <summary>
        /// Lunghezza massima dei byte in risposta.
        /// </summary>
        protected int responseLength;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="BootLoaderMessage"/>.
        /// </summary>
        public BootLoaderMessage()
        {
            this.slaveAddress = BootLoaderManager.ModbusSlaveAddress;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Ottiene o imposta il codice della funzione modbus.
        /// </summary>
        public byte FunctionCode
        {
            get { return this.functionCode; }
            set { this.functionCode = value; }
        }

        /// <summary>
        /// Ottiene lo slave address del messaggie modbus.
        /// </summary>
        public byte SlaveAddress
        {
            get => this.slaveAddress;
            set => this.slaveAddress = value;
        }

        /// <summary>
        /// Ottiene un valore intero rappresentante il transaction Id del messaggio.
        /// </summary>
        public ushort TransactionId
        {
            get => this.transactionId;
            set => this.transactionId = value;
        }

        /// <summary>
        /// Ottiene il tipo dell'operazione connessa al messaggio.
        /// </summary>
        public ushort OperationCode => this.operationCode;

        /// <summary>
        /// Ottiene la frame del messaggio modbus.
        /// </summary>
        public byte[] MessageFrame { get; private set; }

        /// <summary>
        /// Ottiene la Protocol Data Unit (PDU) del messaggio.
        /// </summary>
        public byte[] ProtocolDataUnit => this.MessageFrame.Skip(1).ToArray();

        /// <summary>
        /// Ottiene la lunghezza dei byte di risposta
        /// </summary>
        public int ResponseLength => this.responseLength;
        #endregion

        #region Public Methods

        /// <summary>
        /// Inizializza il comando a partire da una risposta grezza.
        /// </summary>
        /// <param name="frame">Dati grezzi.</param>
        public void Initialize(byte[] frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException(nameof(frame));
            }

            if (frame.Length < 3)
            {
                throw new ArgumentException(RendarelStrings.ModbusWrongFrame, nameof(frame));
            }

            this.slaveAddress = frame[0];
            this.functionCode = frame[1];
            this.operationCode = frame[2];

            this.MessageFrame = new byte[frame.Length];
            Array.Copy(frame, this.MessageFrame, frame.Length);

            this.FillResponse();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Crea il messaggio per inviare il comando attraverso il protocollo di comunicazione.
        /// </summary>
        /// <param name="PDULength">Lunghezza della Protocol Data Unit.</param>
        /// <param name="operationCode">Codice dell'operazione.</param>
        protected void BuildFrame(int PDULength, byte operationCode)
        {
            // Controlla se la lunghezza della PDU sia valida:
            if (PDULength < 2)
            {
                throw new Exception("Invalid PDU Length: too short");
            }

            // Assegna gli indirizzi dello slave e la funzione:
            this.MessageFrame = new byte[PDULength + 1];
            this.MessageFrame[0] = this.slaveAddress;
            this.MessageFrame[1] = this.functionCode;
            this.MessageFrame[2] = operationCode;
            this.operationCode = operationCode;
        }

        /// <summary>
        /// Aggiorna il messaggio di risposta modbus in base alla Protocol Data Unit del comando.
        /// </summary>
        protected virtual void FillResponse()
        {
        }
        #endregion
    }
}
