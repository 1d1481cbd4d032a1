/*
 * A Modbus master that frames its messages as RTU (serial lines, Bluetooth LE).
 */
using ObvaVex.Modbus.IO;

namespace ObvaVex.Modbus.Device
{
    /// <summary>
    /// A Modbus RTU master
    /// </summary>
    public class ModbusSerialMaster : ModbusMaster
    {
        #region Constructors

        private ModbusSerialMaster(ModbusTransport transport) : base(transport)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates an RTU master over <paramref name="streamResource"/>
        /// </summary>
        public static ModbusSerialMaster CreateRtu(IStreamResource streamResource)
            => new ModbusSerialMaster(new ModbusRtuTransport(streamResource));

        #endregion
    }
}
