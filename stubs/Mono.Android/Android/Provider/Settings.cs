/*
 * Stand-in for Mono.Android (not served by any registry here): the system settings.
 */
namespace Android.Provider
{
    /// <summary>
    /// The screens of the system settings that an app may open.
    /// </summary>
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";

        public const string ActionNfcSettings = "android.settings.NFC_SETTINGS";

        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";

        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
    }
}
