/*
 * A Bluetooth LE serial link to a device: bytes go out through the write characteristic of its
 * serial service in packets of MTU - 3 bytes and come back as notifications. The device's name
 * (GAP Device Name), its Device Information Service and the link's password are GATT
 * characteristics too.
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

        private static readonly Guid GenericAccessService = BluetoothUuid(0x1800);
        private static readonly Guid DeviceNameCharacteristic = BluetoothUuid(0x2A00);
        private static readonly Guid DeviceInformationService = BluetoothUuid(0x180A);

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

        /// <summary>
        /// Gets what the device's Device Information Service tells, or null when it has none or is not connected
        /// </summary>
        public BLEDeviceInformation DeviceInformation => !Connected || BleDevice.GetKnownCharacteristic(DeviceInformationService, BluetoothUuid(0x2A29)) == null ? null : new BLEDeviceInformation
        {
            ManufacturerNameString = ReadString(DeviceInformationService, BluetoothUuid(0x2A29)),
            ModelNumberString = ReadString(DeviceInformationService, BluetoothUuid(0x2A24)),
            SerialNumberString = ReadString(DeviceInformationService, BluetoothUuid(0x2A25)),
            HardwareRevisionString = ReadString(DeviceInformationService, BluetoothUuid(0x2A27)),
            FirmwareRevisionString = ReadString(DeviceInformationService, BluetoothUuid(0x2A26)),
        };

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
        /// Renames the device (its GAP Device Name)
        /// </summary>
        /// <returns>True if the device took the name</returns>
        public bool SetDeviceName(string name) => WriteCharacteristic(GenericAccessService, DeviceNameCharacteristic, Encoding.UTF8.GetBytes(name ?? string.Empty));

        /// <summary>
        /// Changes the link's password: <paramref name="request"/> is handed the action that writes a password to the device
        /// </summary>
        /// <returns>What <paramref name="request"/> gives: true when the password was written, false when not, null when no password was given</returns>
        public bool? SetChannelPassword(Func<Func<string, bool>, bool?> request)
            => request?.Invoke(password => WriteCharacteristic(BLEConfig.ServiceUuid, BLEConfig.PasswordUuid, Encoding.UTF8.GetBytes(password)));

        /// <inheritdoc />
        public void Reset()
        {
            lock (received)
                received.Clear();
        }

        /// <inheritdoc />
        public void Dispose() => Disconnect();

        // A standard 16-bit Bluetooth UUID in the Bluetooth base UUID
        private static Guid BluetoothUuid(ushort id) => new Guid($"0000{id:X4}-0000-1000-8000-00805F9B34FB");

        private string ReadString(Guid service, Guid characteristic)
        {
            var value = BleDevice.GetKnownCharacteristic(service, characteristic)?.Read();
            return value == null ? null : Encoding.UTF8.GetString(value);
        }

        private bool WriteCharacteristic(Guid service, Guid characteristic, byte[] value)
        {
            var target = Connected ? BleDevice.GetKnownCharacteristic(service, characteristic) : null;
            try
            {
                target?.Write(value);
                return target != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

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
