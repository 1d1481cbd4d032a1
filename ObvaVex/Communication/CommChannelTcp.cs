/*
 * A TCP client link to a device (Wi-Fi), used for Modbus TCP.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace ObvaVex.Communication
{
    /// <summary>
    /// A TCP client link to a device
    /// </summary>
    public class CommChannelTcp : ICommChannel
    {
        #region Fields / Attributes

        /// <summary>
        /// The host and port are kept until Connect; client and stream stay null until a connection
        /// succeeds and are set back to null by Disconnect.
        /// </summary>
        private readonly string host;
        private readonly int port;
        private TcpClient client;
        private NetworkStream stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the link to the device at <paramref name="host"/>:<paramref name="port"/>
        /// </summary>
        public CommChannelTcp(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event EventHandler<bool> ConnectionStatusChanged;

        #endregion

        #region Getter / Setters

        /// <inheritdoc />
        public bool Connected => client?.Connected ?? false;

        /// <inheritdoc />
        public CommChannelConfig Config { get; } = new CommChannelConfig();

        /// <inheritdoc />
        public int ReceiveTimeout { get; private set; } = 3000;

        /// <inheritdoc />
        public int SendTimeout { get; private set; } = 3000;

        /// <summary>
        /// Gets or sets the time allowed to open the connection, in milliseconds
        /// </summary>
        public int ConnectTimeout { get; set; } = 5000;

        #endregion

        #region Methods

        /// <inheritdoc />
        public Err Connect()
        {
            if (Connected)
                return Err.Success;
            // NoDelay turns off Nagle's algorithm, so short frames are sent at once instead of
            // waiting to be merged with later writes.
            var tcp = new TcpClient { NoDelay = true };
            try
            {
                // Wait returns false when ConnectTimeout runs out before the attempt ends; a
                // refused connection surfaces as an AggregateException from Wait and is caught
                // below.
                if (!tcp.ConnectAsync(host, port).Wait(ConnectTimeout) || !tcp.Connected)
                {
                    tcp.Dispose();
                    return Err.ConnectionFailed;
                }
            }
            catch (Exception)
            {
                tcp.Dispose();
                return Err.ConnectionFailed;
            }
            // The fields are only set after a successful attempt, so a failed Connect leaves the
            // channel disconnected and raises no event.
            client = tcp;
            stream = tcp.GetStream();
            // With these timeouts, a blocked Read or Write throws an IOException instead of
            // waiting forever.
            stream.ReadTimeout = ReceiveTimeout;
            stream.WriteTimeout = SendTimeout;
            ConnectionStatusChanged?.Invoke(this, true);
            return Err.Success;
        }

        /// <inheritdoc />
        public Err Disconnect()
        {
            // Calling Disconnect without a connection does nothing and raises no event.
            if (client == null)
                return Err.Success;
            client.Dispose();
            client = null;
            stream = null;
            ConnectionStatusChanged?.Invoke(this, false);
            return Err.Success;
        }

        /// <inheritdoc />
        public void SetReceiveTimeout(int milliseconds)
        {
            ReceiveTimeout = milliseconds;
            // Before Connect there is no stream; the value kept in ReceiveTimeout is applied when
            // Connect opens one.
            if (stream != null)
                stream.ReadTimeout = milliseconds;
        }

        /// <inheritdoc />
        public Err Receive(byte[] buffer, int offset, int count)
        {
            if (!Connected)
                return Err.NotConnected;
            try
            {
                // Read may return fewer bytes than asked, so the loop continues until count is
                // filled: asking for 8, a read of 5 moves offset by 5 and leaves 3. A read of 0
                // means the peer closed the connection.
                while (count > 0)
                {
                    var read = stream.Read(buffer, offset, count);
                    if (read == 0)
                        return Err.IOError;
                    offset += read;
                    count -= read;
                }
                return Err.Success;
            }
            catch (IOException e) when (e.InnerException is SocketException se && se.SocketErrorCode == SocketError.TimedOut)
            {
                return Err.Timeout;
            }
            catch (Exception)
            {
                return Err.IOError;
            }
        }

        /// <inheritdoc />
        public Err Send(byte[] buffer, int offset, int count)
        {
            if (!Connected)
                return Err.NotConnected;
            try
            {
                stream.Write(buffer, offset, count);
                return Err.Success;
            }
            catch (Exception)
            {
                return Err.IOError;
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            var scrap = new byte[256];
            // Only bytes that have already arrived are thrown away, 256 at a time, so leftovers
            // are not taken as part of the next reply; bytes arriving later are kept.
            while (Connected && stream.DataAvailable)
                stream.Read(scrap, 0, scrap.Length);
        }

        /// <inheritdoc />
        public void Dispose() => Disconnect();

        #endregion
    }
}
