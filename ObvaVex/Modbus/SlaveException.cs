/*
 * A Modbus exception reply of a slave (function code + 0x80 and an exception code).
 */
using System;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus
{
    /// <summary>
    /// A Modbus exception reply of a slave
    /// </summary>
    public class SlaveException : Exception
    {
        #region Constructors

        /// <summary>
        /// Creates the exception from the slave's reply
        /// </summary>
        public SlaveException(ModbusMessage response)
            : base($"Slave {response.SlaveAddress} answered function {response.FunctionCode & 0x7F} with exception {(response.Data.Length > 0 ? response.Data[0] : 0)}")
        {
            SlaveExceptionResponse = response;
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the exception reply
        /// </summary>
        public IModbusMessage SlaveExceptionResponse { get; }

        #endregion
    }
}
