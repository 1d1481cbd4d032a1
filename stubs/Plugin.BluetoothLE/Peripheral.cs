/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): a peripheral whose serial
 * service (one write and one notify characteristic) carries its bytes to a TCP endpoint on this
 * machine, such as the controller stand-in. Its other characteristics hold values that the app
 * reads and writes while connected: its name (GAP Device Name, 0x1800/0x2A00) and those that
 * AddCharacteristic gives (e.g. the Device Information Service, a password).
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Threading;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// A peripheral whose serial service is bridged to a local TCP endpoint
    /// </summary>
    public class Peripheral : IDevice
    {
        #region Fields / Attributes

        private readonly string host;
        private readonly int port;
        private readonly Guid serviceUuid;
        private readonly Characteristic write;
        private readonly Characteristic notify;
        private readonly Dictionary<(Guid, Guid), Characteristic> values = new Dictionary<(Guid, Guid), Characteristic>();
        private TcpClient client;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the peripheral: its service <paramref name="serviceUuid"/> writes through
        /// <paramref name="writeUuid"/> and notifies through <paramref name="notifyUuid"/>
        /// </summary>
        public Peripheral(string name, string host, int port, Guid serviceUuid, Guid writeUuid, Guid notifyUuid, int mtu = 185)
        {
            AddCharacteristic(GenericAccess, DeviceName, Encoding.UTF8.GetBytes(name));
            this.host = host;
            this.port = port;
            this.serviceUuid = serviceUuid;
            MtuSize = mtu;
            write = new Characteristic(writeUuid, this);
            notify = new Characteristic(notifyUuid, this);
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the Generic Access service and its Device Name characteristic
        /// </summary>
        public static Guid GenericAccess { get; } = new Guid("00001800-0000-1000-8000-00805F9B34FB");

        public static Guid DeviceName { get; } = new Guid("00002A00-0000-1000-8000-00805F9B34FB");

        /// <inheritdoc />
        public string Name => Encoding.UTF8.GetString(Value(GenericAccess, DeviceName));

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
            if (serviceUuid == this.serviceUuid && (characteristicUuid == write.Uuid || characteristicUuid == notify.Uuid))
                return characteristicUuid == write.Uuid ? write : notify;
            return values.TryGetValue((serviceUuid, characteristicUuid), out var characteristic) ? characteristic : null;
        }

        /// <summary>
        /// Gives the device a characteristic that holds a value
        /// </summary>
        public void AddCharacteristic(Guid serviceUuid, Guid characteristicUuid, byte[] value)
            => values[(serviceUuid, characteristicUuid)] = new Characteristic(characteristicUuid, this) { Value = value };

        /// <summary>
        /// Gets the value that a characteristic holds
        /// </summary>
        public byte[] Value(Guid serviceUuid, Guid characteristicUuid) => values[(serviceUuid, characteristicUuid)].Value;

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
            private readonly Peripheral device;

            public Characteristic(Guid uuid, Peripheral device)
            {
                Uuid = uuid;
                this.device = device;
            }

            public event EventHandler<byte[]> NotificationReceived;

            public Guid Uuid { get; }

            // The value of a characteristic other than the serial ones
            public byte[] Value { get; set; }

            public void Write(byte[] value)
            {
                if (Value == null)
                    device.Send(value);
                else if (device.Status != ConnectionStatus.Connected)
                    throw new InvalidOperationException("The peripheral is not connected");
                else
                    Value = value;
            }

            public byte[] Read()
            {
                if (Value == null || device.Status != ConnectionStatus.Connected)
                    throw new InvalidOperationException("The characteristic cannot be read");
                return Value;
            }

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
