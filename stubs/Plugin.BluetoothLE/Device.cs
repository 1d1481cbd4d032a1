/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): a peripheral whose serial
 * service (one write and one notify characteristic) carries its bytes to a TCP endpoint on this
 * machine, such as the controller stand-in.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// A peripheral whose serial service is bridged to a local TCP endpoint
    /// </summary>
    public class Device : IDevice
    {
        #region Fields / Attributes

        private readonly string host;
        private readonly int port;
        private readonly Guid serviceUuid;
        private readonly Characteristic write;
        private readonly Characteristic notify;
        private TcpClient client;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the peripheral: its service <paramref name="serviceUuid"/> writes through
        /// <paramref name="writeUuid"/> and notifies through <paramref name="notifyUuid"/>
        /// </summary>
        public Device(string name, string host, int port, Guid serviceUuid, Guid writeUuid, Guid notifyUuid, int mtu = 185)
        {
            Name = name;
            this.host = host;
            this.port = port;
            this.serviceUuid = serviceUuid;
            MtuSize = mtu;
            write = new Characteristic(writeUuid, this);
            notify = new Characteristic(notifyUuid, this);
        }

        #endregion

        #region Getter / Setters

        /// <inheritdoc />
        public string Name { get; }

        /// <inheritdoc />
        public object NativeDevice => this;

        /// <inheritdoc />
        public ConnectionStatus Status => client?.Connected == true ? ConnectionStatus.Connected : ConnectionStatus.Disconnected;

        /// <inheritdoc />
        public int MtuSize { get; }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Connect()
        {
            if (Status == ConnectionStatus.Connected)
                return;
            client = new TcpClient { NoDelay = true };
            client.Connect(host, port);
            var stream = client.GetStream();
            var reader = new Thread(() =>
            {
                var buffer = new byte[MtuSize - 3];
                try
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        notify.Notify(buffer, read);
                }
                catch (Exception)
                {
                    // The connection was cancelled
                }
            }) { IsBackground = true };
            reader.Start();
        }

        /// <inheritdoc />
        public void CancelConnection()
        {
            client?.Dispose();
            client = null;
        }

        /// <inheritdoc />
        public IGattCharacteristic GetKnownCharacteristic(Guid serviceUuid, Guid characteristicUuid)
        {
            if (serviceUuid != this.serviceUuid)
                return null;
            return characteristicUuid == write.Uuid ? write : characteristicUuid == notify.Uuid ? notify : null;
        }

        private void Send(byte[] value)
        {
            if (Status != ConnectionStatus.Connected)
                throw new InvalidOperationException("The peripheral is not connected");
            if (value.Length > MtuSize - 3)
                throw new ArgumentException("The value is longer than the MTU allows");
            client.GetStream().Write(value, 0, value.Length);
        }

        #endregion

        #region Nested types

        private class Characteristic : IGattCharacteristic
        {
            private readonly Device device;

            public Characteristic(Guid uuid, Device device)
            {
                Uuid = uuid;
                this.device = device;
            }

            public event EventHandler<byte[]> NotificationReceived;

            public Guid Uuid { get; }

            public void Write(byte[] value) => device.Send(value);

            public void Notify(byte[] buffer, int count)
            {
                var value = new byte[count];
                Array.Copy(buffer, value, count);
                NotificationReceived?.Invoke(this, value);
            }
        }

        #endregion
    }
}
