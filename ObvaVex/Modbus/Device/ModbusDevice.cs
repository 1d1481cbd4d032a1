/*
 * A Modbus device (master) and the transport it talks through.
 */
using System;
using ObvaVex.Modbus.IO;

namespace ObvaVex.Modbus.Device
{
    /// <summary>
    /// A Modbus device and its transport
    /// </summary>
    public abstract class ModbusDevice : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Creates the device over <paramref name="transport"/>
        /// </summary>
        protected ModbusDevice(ModbusTransport transport) => Transport = transport;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the transport
        /// </summary>
        public ModbusTransport Transport { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the transport and its stream
        /// </summary>
        public void Dispose() => Transport.Dispose();

        #endregion
    }
}
