/*
 * Persists the whole registry data as one value under one fixed key through Acr.Settings. The base
 * class decides when to load and save it.
 */
using Acr.Settings;
using ObvaVex.Components.Services;
using Newtonsoft.Json;

namespace Rendarel.Services
{
    public class MobileSettingsService : BaseRegistryService
    {
        const string ValuesKey = "SettingsServiceValuesKey";

        protected override RegistryData Deserialize()
        {
            // A fresh RegistryData is returned when nothing is stored yet. When
            // CrossSettings.Current is null, the result is null.
            return CrossSettings.Current?.Get<RegistryData>(ValuesKey, new RegistryData());
        }
        protected override void Serialize(RegistryData data)
        {
            // With no CrossSettings.Current, the data is silently not saved.
            CrossSettings.Current?.Set(ValuesKey, data);
        }
    }
}
