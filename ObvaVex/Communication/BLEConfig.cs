/*
 * Settings of a Bluetooth LE serial link: the GATT service that carries the bytes and the MTU.
 */
using System;

namespace ObvaVex.Communication
{
    /// <summary>
    /// Settings of a Bluetooth LE serial link
    /// </summary>
    public class BLEConfig
    {
        #region Getter / Setters

        /// <summary>
        /// Gets or sets the MTU in bytes (the largest packet is MTU - 3)
        /// </summary>
        public int Mtu { get; set; } = 23;

        /// <summary>
        /// Gets or sets the serial service (by default the Nordic UART service)
        /// </summary>
        public Guid ServiceUuid { get; set; } = new Guid("6E400001-B5A3-F393-E0A9-E50E24DCCA9E");

        /// <summary>
        /// Gets or sets the characteristic the app writes to
        /// </summary>
        public Guid WriteUuid { get; set; } = new Guid("6E400002-B5A3-F393-E0A9-E50E24DCCA9E");

        /// <summary>
        /// Gets or sets the characteristic the device notifies on
        /// </summary>
        public Guid NotifyUuid { get; set; } = new Guid("6E400003-B5A3-F393-E0A9-E50E24DCCA9E");

        /// <summary>
        /// Gets or sets the characteristic of the serial service that takes the link's password (8 bytes)
        /// </summary>
        public Guid PasswordUuid { get; set; } = new Guid("6E400004-B5A3-F393-E0A9-E50E24DCCA9E");

        #endregion
    }
}
