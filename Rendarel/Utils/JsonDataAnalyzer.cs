/*
 * What the data of a remote device (cloud or web server) is analyzed against: the driver it is
 * read through, the names of its parameters, the model's version, keys (OEM and project) and
 * machine code.
 */
namespace Rendarel.Utils
{
	public class JsonDataAnalyzer
	{
		public JsonDataAnalyzer(string driverSetup, string[] namesSetup, string versionSetup, string[] keysSetup, string machineCodeSetup)
		{
			Driver = driverSetup;
			Names = namesSetup ?? new string[0];
			Version = versionSetup;
			Keys = keysSetup;
			MachineCode = machineCodeSetup;
		}

		public string Driver { get; }

		public string[] Names { get; }

		public string Version { get; }

		public string[] Keys { get; }

		public string MachineCode { get; }
	}
}
