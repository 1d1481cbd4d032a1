/*
 * A Bluetooth LE serial link to a device: bytes go out through the write characteristic of its
 * serial service in packets of MTU - 3 bytes and come back as notifications.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Plugin.BluetoothLE;

namespace ObvaVex.Communication
{
    /// <summary>
    /// A Bluetooth LE serial link to a device
    /// </summary>
    public class CommChannelBluetoothLE : ICommChannel
    {
        #region Fields / Attributes

        private readonly Queue<byte> received = new Queue<byte>();
        private IGattCharacteristic write;
        private IGattCharacteristic notify;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the link to <paramref name="device"/>
        /// </summary>
        public CommChannelBluetoothLE(IDevice device, BLEConfig config = null)
        {
            BleDevice = device;
            BLEConfig = config ?? new BLEConfig();
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event EventHandler<bool> ConnectionStatusChanged;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the peripheral
        /// </summary>
        public IDevice BleDevice { get; }

        /// <summary>
        /// Gets the settings of the Bluetooth link
        /// </summary>
        public BLEConfig BLEConfig { get; }

        /// <inheritdoc />
        public bool Connected => write != null && BleDevice.Status == ConnectionStatus.Connected;

        /// <inheritdoc />
        public CommChannelConfig Config { get; } = new CommChannelConfig();

        /// <inheritdoc />
        public int ReceiveTimeout { get; private set; } = 3000;

        /// <inheritdoc />
        public int SendTimeout { get; private set; } = 3000;

        #endregion

        #region Methods

        /// <inheritdoc />
        public Err Connect()
        {
            if (Connected)
                return Err.Success;
            try
            {
                BleDevice.Connect();
            }
            catch (Exception)
            {
                return Err.ConnectionFailed;
            }
            write = BleDevice.GetKnownCharacteristic(BLEConfig.ServiceUuid, BLEConfig.WriteUuid);
            notify = BleDevice.GetKnownCharacteristic(BLEConfig.ServiceUuid, BLEConfig.NotifyUuid);
            if (write == null || notify == null)
            {
                write = null;
                BleDevice.CancelConnection();
                return Err.ConnectionFailed;
            }
            BLEConfig.Mtu = BleDevice.MtuSize;
            Config.TargetMaxReceiveMessageSize = BleDevice.MtuSize;
            notify.NotificationReceived += Notify_NotificationReceived;
            ConnectionStatusChanged?.Invoke(this, true);
            return Err.Success;
        }

        /// <inheritdoc />
        public Err Disconnect()
        {
            if (write == null)
                return Err.Success;
            notify.NotificationReceived -= Notify_NotificationReceived;
            write = notify = null;
            BleDevice.CancelConnection();
            ConnectionStatusChanged?.Invoke(this, false);
            return Err.Success;
        }

        /// <inheritdoc />
        public void SetReceiveTimeout(int milliseconds) => ReceiveTimeout = milliseconds;

        /// <inheritdoc />
        public Err Receive(byte[] buffer, int offset, int count)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(ReceiveTimeout);
            lock (received)
            {
                while (received.Count < count)
                {
                    if (!Connected)
                        return Err.NotConnected;
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(received, left))
                        return Err.Timeout;
                }
                for (var i = 0; i < count; i++)
                    buffer[offset + i] = received.Dequeue();
            }
            return Err.Success;
        }

        /// <inheritdoc />
        public Err Send(byte[] buffer, int offset, int count)
        {
            if (!Connected)
                return Err.NotConnected;
            var packetSize = Math.Max(1, BLEConfig.Mtu - 3);
            try
            {
                for (var sent = 0; sent < count; sent += packetSize)
                {
                    var packet = new byte[Math.Min(packetSize, count - sent)];
                    Array.Copy(buffer, offset + sent, packet, 0, packet.Length);
                    write.Write(packet);
                }
                return Err.Success;
            }
            catch (Exception)
            {
                return Err.IOError;
            }
        }

        /// <summary>
        /// Sets the password of the link on the device: its UTF-8 bytes go to the password characteristic
        /// </summary>
        /// <returns>True if the device took it</returns>
        public bool SetChannelPassword(string password)
        {
            var characteristic = Connected ? BleDevice.GetKnownCharacteristic(BLEConfig.ServiceUuid, BLEConfig.PasswordUuid) : null;
            if (characteristic == null)
                return false;
            try
            {
                characteristic.Write(Encoding.UTF8.GetBytes(password));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <inheritdoc />
        public void Reset()
        {
            lock (received)
                received.Clear();
        }

        /// <inheritdoc />
        public void Dispose() => Disconnect();

        private void Notify_NotificationReceived(object sender, byte[] value)
        {
            lock (received)
            {
                foreach (var b in value)
                    received.Enqueue(b);
                Monitor.PulseAll(received);
            }
        }

        #endregion
    }
}
