/*
 * A Modbus exchange that went wrong: a malformed or unexpected reply.
 */
using System;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus
{
    /// <summary>
    /// A Modbus exchange that went wrong
    /// </summary>
    public class ModbusException : Exception
    {
        #region Constructors

        /// <summary>
        /// Creates the exception with the reply that caused it, if any
        /// </summary>
        public ModbusException(string message, IModbusMessage response = null) : base(message)
        {
            Response = response;
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the reply of the device, if any
        /// </summary>
        public IModbusMessage Response { get; }

        #endregion
    }
}
