/*
 * A Modbus master that frames its messages as Modbus TCP.
 */
using ObvaVex.Modbus.IO;

namespace ObvaVex.Modbus.Device
{
    /// <summary>
    /// A Modbus TCP master
    /// </summary>
    public class ModbusIpMaster : ModbusMaster
    {
        #region Constructors

        private ModbusIpMaster(ModbusTransport transport) : base(transport)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a Modbus TCP master over <paramref name="streamResource"/>
        /// </summary>
        public static ModbusIpMaster CreateIp(IStreamResource streamResource)
            => new ModbusIpMaster(new ModbusIpTransport(streamResource));

        #endregion
    }
}
