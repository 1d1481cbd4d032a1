/*
 * Stand-in for Acr.Settings' ISettings (not served by any registry): typed values stored under a
 * key.
 */
namespace Acr.Settings
{
    /// <summary>
    /// Persistent key/value settings
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Gets the value stored under the key, or the default when there is none
        /// </summary>
        T Get<T>(string key, T defaultValue = default(T));

        /// <summary>
        /// Stores the value under the key
        /// </summary>
        void Set<T>(string key, T value);
    }
}
