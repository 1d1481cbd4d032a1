/*
 * Keys of the settings that the app keeps per product (e.g. the Modbus node of a device).
 */
using System.Linq;

namespace ObvaVex.Commissioning
{
    public static class RegistryKeys
    {
        /// <summary>
        /// Gets the key of a setting of a product, e.g. ModbusNode_Boiler or ContentUpdateCheck_oem_product_version
        /// </summary>
        public static string GetProductKey(string name, params string[] parts) => string.Join("_", new[] { name }.Concat(parts));
    }
}
