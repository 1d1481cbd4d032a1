/*
 * Kinds of configuration: where it comes from and what may be done with it.
 */
namespace ObvaVex.Commissioning.DataModels
{
    public enum ConfigurationType
    {
        /// <summary>
        /// Shipped with the product content (read only)
        /// </summary>
        Default,
        /// <summary>
        /// Made by the user
        /// </summary>
        Personal,
        /// <summary>
        /// Values cloned from a device, with its firmware versions
        /// </summary>
        Cloned,

        // other spellings of the kinds above (a configuration saved from the device's values is the user's own)
        Cloud = Personal,
        Factory = Default,
        Clone = Cloned,
        Cloning = Cloned,
    }
}
