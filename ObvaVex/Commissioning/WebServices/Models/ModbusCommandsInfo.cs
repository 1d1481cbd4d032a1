/*
 * The largest number of items that a device accepts in one request of each Modbus function; by
 * default the largest that the Modbus protocol allows.
 */
namespace ObvaVex.Commissioning.WebServices.Models
{
    /// <summary>
    /// Item limits per Modbus function of a device
    /// </summary>
    public class ModbusCommandsInfo
    {
        #region Getter / Setters

        /// <summary>
        /// Gets or sets the most coils read at once (FC 1/2)
        /// </summary>
        public ushort ReadCoils { get; set; } = 2000;

        /// <summary>
        /// Gets or sets the most registers read at once (FC 3/4)
        /// </summary>
        public ushort ReadHoldingRegisters { get; set; } = 125;

        /// <summary>
        /// Gets or sets the most coils of a single-coil write (FC 5)
        /// </summary>
        public ushort WriteSingleCoil { get; set; } = 1;

        /// <summary>
        /// Gets or sets the most registers of a single-register write (FC 6)
        /// </summary>
        public ushort WriteSingleRegister { get; set; } = 1;

        /// <summary>
        /// Gets or sets the most coils written at once (FC 15)
        /// </summary>
        public ushort WriteMultipleCoils { get; set; } = 1968;

        /// <summary>
        /// Gets or sets the most registers written at once (FC 16)
        /// </summary>
        public ushort WriteMultipleRegisters { get; set; } = 123;

        #endregion
    }
}
