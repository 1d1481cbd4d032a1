/*
 * Persistent store of typed settings by key.
 */
namespace ObvaVex.Components.Services
{
    public interface IRegistryService
    {
        bool TryGetValue<T>(string key, out T value, T defaultValue = default(T));
        bool TrySetValue<T>(string key, T value);
        bool Remove(string key);
        void BeginEdit();
        void EndEdit();
    }
}
