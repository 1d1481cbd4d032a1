/*
 * The framing of Modbus requests and replies over a stream: one exchange at a time, with the
 * slave's exception replies turned into SlaveException.
 */
using System;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus.IO
{
    /// <summary>
    /// The framing of Modbus exchanges over a stream
    /// </summary>
    public abstract class ModbusTransport : IDisposable
    {
        #region Fields / Attributes

        private readonly object exchangeLock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the transport over <paramref name="streamResource"/>
        /// </summary>
        protected ModbusTransport(IStreamResource streamResource) => StreamResource = streamResource;

        #endregion

        #region Events

        /// <summary>
        /// Raised after each request is sent
        /// </summary>
        public event EventHandler<ModbusWriteEventArgs> WriteExecuted;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the stream the transport runs over
        /// </summary>
        public IStreamResource StreamResource { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Sends a request and reads its reply as a <typeparamref name="T"/>
        /// </summary>
        public T UnicastMessage<T>(IModbusMessage request) where T : IModbusMessage, new()
        {
            var response = new T();
            byte[] frame;
            lock (exchangeLock)
            {
                StreamResource.DiscardInBuffer();
                Write(request);
                WriteExecuted?.Invoke(this, new ModbusWriteEventArgs(request));
                frame = ReadResponse(request, ResponsePduLength(response));
            }
            if (frame[1] == (request.FunctionCode | 0x80))
            {
                var exception = new ModbusMessage();
                exception.Initialize(frame);
                throw new SlaveException(exception);
            }
            if (frame[0] != request.SlaveAddress || frame[1] != request.FunctionCode)
            {
                var unexpected = new ModbusMessage();
                unexpected.Initialize(frame);
                throw new ModbusException("The reply does not match the request", unexpected);
            }
            response.Initialize(frame);
            response.TransactionId = request.TransactionId;
            return response;
        }

        /// <summary>
        /// Sends the frame of a request
        /// </summary>
        protected abstract void Write(IModbusMessage request);

        /// <summary>
        /// Reads the reply to a request: the slave address followed by the PDU
        /// </summary>
        /// <param name="request">The request sent</param>
        /// <param name="pduLength">The reply's PDU length stated by the reply type, or 0</param>
        protected abstract byte[] ReadResponse(IModbusMessage request, int pduLength);

        /// <summary>
        /// Reads exactly <paramref name="count"/> bytes from the stream
        /// </summary>
        protected byte[] Read(int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = StreamResource.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new ModbusException("The stream closed during a reply");
                read += n;
            }
            return buffer;
        }

        /// <summary>
        /// Closes the stream
        /// </summary>
        public void Dispose() => StreamResource.Dispose();

        // Custom messages with no byte count in their reply (the bootloader's) state the length
        // of the reply's PDU in a ResponseLength property; 0 means that a byte count follows.
        private static int ResponsePduLength(IModbusMessage response)
            => response.GetType().GetProperty("ResponseLength")?.GetValue(response) as int? ?? 0;

        #endregion
    }
}
