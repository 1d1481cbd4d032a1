using ObvaVex.Commissioning.DataModels;
using ObvaVex.Utils;
using System.IO;

namespace Rendarel.Utils {
	public static class RendareltionSettings {
		private const string ENABLE_SECTION = "ENABLE";
		private const string LEGACY_SECTION = "LEGACY";
		private const string ARMILLA_SECTION = "ARMILLA";
		private const string GEOCODING_SECTION = "GEOCODING";
		private const string CONNECTIVITY_SECTION = "CONNECTIVITY";

		private static INIFile Ini {
			get {
				try {
					return new INIFile(File.Exists(WorkspacePathsProvider.RendareltionSettingsPath) ? WorkspacePathsProvider.RendareltionSettingsPath : null);
				} catch {
					return new INIFile(null);
				}
			}
		}

		/// <summary>
		/// Enables web view remote debug. Just for developing.
		/// </summary>
		public static bool EnableWebViewDebug => Ini.GetField(ENABLE_SECTION, "WebViewDebug", false);

		/// <summary>
		/// Enables juniors access to pribero pages.
		/// </summary>
		public static bool EnablePriberoUser => Ini.GetField(ENABLE_SECTION, "PriberoUser", false);

		/// <summary>
		/// Enables update firmware operation
		/// </summary>
		public static bool EnableFirmwareUpdate => Ini.GetField(ENABLE_SECTION, "FirmwareUpdate", false);

		/// <summary>
		/// Enables new incoming languages
		/// </summary>
		public static string EnableLanguages => Ini.GetField<string>(ENABLE_SECTION, "Languages", null);

		/// <summary>
		/// Enables extranet to conect to the ip of a device (legacy path)
		/// </summary>
		public static bool EnableRemote => Ini.GetField(ENABLE_SECTION, "Remote", false);

		/// <summary>
		/// Legacy shadow logs path
		/// </summary>
		public static string LegacyShadowLogsPath => Ini.GetField(LEGACY_SECTION, "ShadowLogsPath", (string)null);

		/// <summary>
		/// Gets service base url
		/// </summary>
		public static string ArmillaBaseURL => Ini.GetField<string>(ARMILLA_SECTION, "BaseURL", null);
		
		/// <summary>
		/// Should notify logs to Armilla (true/false)
		/// </summary>
		public static bool ArmillaNotifyLogs => Ini.GetField<bool>(ARMILLA_SECTION, "NotifyLogs", false);

		/// <summary>
		/// Gets the geocoding service base url
		/// </summary>
		public static string GeocodingBaseURL => Ini.GetField<string>(GEOCODING_SECTION, "BaseURL", null);

		/// <summary>
		/// Gets the addresses that the online check asks (comma separated), or null for the well-known sites
		/// </summary>
		public static string ProbeURLs => Ini.GetField<string>(CONNECTIVITY_SECTION, "ProbeURLs", null);

	}
}
