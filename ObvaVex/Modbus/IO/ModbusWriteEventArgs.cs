/*
 * Arguments of a request that a Modbus transport has sent.
 */
using System;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus.IO
{
    /// <summary>
    /// Arguments of a request that a transport has sent
    /// </summary>
    public class ModbusWriteEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Creates the arguments for the request sent
        /// </summary>
        public ModbusWriteEventArgs(IModbusMessage message) => Message = message;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the request sent
        /// </summary>
        public IModbusMessage Message { get; }

        #endregion
    }
}
