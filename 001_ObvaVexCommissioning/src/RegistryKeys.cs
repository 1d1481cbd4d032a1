/*
 * The keys of the settings that the app keeps per product (per OEM, product and version, or per
 * device name).
 */
using System.Linq;

namespace ObvaVex.Commissioning
{
    public static class RegistryKeys
    {
        /// <summary>
        /// Gets the key of the setting <paramref name="name"/> of the product named by <paramref name="parts"/>:
        /// the name and the parts joined by '.'
        /// </summary>
        public static string GetProductKey(string name, params string[] parts)
        {
            return string.Join(".", new[] { name }.Concat(parts));
        }
    }
}
