/*
 * The communication master of a device on the Modbus link of a LegacyManager: its identity and OEM
 * information come from the Report Slave ID answer the link was opened with, its model, languages
 * and profiles from the datablocks of file 11 (0: the model, 1: a tar of languages, 2: a tar of
 * .stprofile files, if the device holds one), its log from file 1000, and its parameters from the
 * registers and coils that the Modbus layouts give.
 */
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.WebServices.Models;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Utils;
using Rendarel.Modbus;
using Rendarel.Resources;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Rendarel.Legacy
{
	/// <summary>
	/// Sends each call on to the LegacyManager for the one slave address given at construction;
	/// identity data comes from the manager's SlaveIDResponse, and watches and monitoring go
	/// through its ModbusManager.
	/// </summary>
	public class LegacyCommMaster : CommMaster
	{
		private const byte STC_FILE_NUMBER = 11;
		private const int PROFILES_DATABLOCK = 2;

		private readonly LegacyManager legacyManager;
		private readonly byte slaveAddress;

		/// <summary>
		/// Creates the master of the device that the link of the manager was opened with (StartLegacyComm)
		/// </summary>
		public LegacyCommMaster(LegacyManager legacyManager, byte slaveAddress)
		{
			this.legacyManager = legacyManager;
			this.slaveAddress = slaveAddress;
			// Runs before any other member can be called, so the manager is set up for this slave
			// address by the time watches or reads use it.
			legacyManager.Load(new ModbusCommandsInfo(), slaveAddress, false);
			// The handler captures this master, so the manager's event keeps it referenced for as
			// long as the manager lives.
			legacyManager.Disconnected += (sender, e) => RaiseConnectionLost();
		}

		/// <summary>
		/// Stores no handlers of its own: adding or removing subscribes directly to the
		/// ModbusManager's event.
		/// </summary>
		public override event EventHandler FirstMonitoringCompleted
		{
			add => legacyManager.ModbusManager.FirstMonitoringCompleted += value;
			remove => legacyManager.ModbusManager.FirstMonitoringCompleted -= value;
		}

		public override ICommChannel Channel => legacyManager.Channel;

		/// <summary>
		/// The legacy PJ firmware section wins over the v3 standard one; with neither, or with no
		/// SlaveIDResponse at all, the ID is 0.
		/// </summary>
		public override CommMasterTypes.DeviceID DeviceID => new CommMasterTypes.DeviceID
		{
			ID = Section<LegacyPJFirmwareOptionalSection>(OptionalSectionType.v2_Legacy_PJ_Firmware)?.UUIDPribero
				?? Section<StandardOptionalSection>(OptionalSectionType.v3_Standard)?.UUIDPribero ?? 0
		};

		public override CommissioningLayoutType LayoutType => CommissioningLayoutType.Modbus;

		public override bool IsConnected() => legacyManager.Connected;

		public override string GetRTOption(CommMasterTypes.RTOptions option, out object result)
		{
			result = null;
			var v3 = Section<ApplicaOptionalSection>(OptionalSectionType.v3_Applica);
			var v2 = Section<LegacyPJFirmwareOptionalSection>(OptionalSectionType.v2_Legacy_PJ_Firmware);
			// The v3 Applica section wins over the v2 one; v2 has no overriding OEM id, so only
			// its overriding machine code is set, to empty.
			if (v3 != null)
				result = new CommMasterTypes.OemInfo { OemId = v3.OemID, MachineCode = v3.MachineCode, OV_OemID = v3.OvOemID, OV_MachineCode = v3.OvMachineCode };
			else if (v2 != null)
				result = new CommMasterTypes.OemInfo { OemId = v2.OemID, MachineCode = v2.MachineCode, OV_MachineCode = string.Empty };
			// Null means success; the error text is returned only when neither section was found.
			return result == null ? RendarelStrings.UnableToRetrieveFileFromDevice : null;
		}

		/// <summary>
		/// The manager's error wins; with no error but no info either, the generic retrieval error
		/// is returned.
		/// </summary>
		public override string ReadCommissioningInfo(out CommissioningInfo info, LoadingOperation operation)
			=> legacyManager.GetCommissioningInfo(out info, slaveAddress, operation) ?? (info == null ? RendarelStrings.UnableToRetrieveFileFromDevice : null);

		public override string ReadLanguages(out LanguageData[] languages, LoadingOperation operation)
			=> legacyManager.GetLanguageData(out languages, slaveAddress, operation);

		public override string ReadProfiles(out ProfileData[] profiles, LoadingOperation operation)
		{
			// Set first so that every failure path still leaves the caller an empty array.
			profiles = new ProfileData[0];
			var error = legacyManager.ReadDataBlocks(STC_FILE_NUMBER, out byte[] block, operation, PROFILES_DATABLOCK, slaveAddress);
			// A failed read skips decompression; a null from Decompress also ends in the generic
			// error.
			var tarFile = error == null ? CompressionHeader.Decompress(block) : null;
			if (tarFile == null)
				return error ?? RendarelStrings.UnableToRetrieveFileFromDevice;
			// Each tar entry is parsed as UTF-8 text; entries that parse to null are dropped, so
			// the count can be lower than the number of files.
			profiles = new TarArchive(tarFile).Files.Select(file => SecuredData<ProfileData>.Parse(Encoding.UTF8.GetString(file.Content))).Where(profile => profile != null).ToArray();
			return null;
		}

		public override DateTime? ReadClock()
		{
			var response = legacyManager.GetDeviceDateTime(slaveAddress);
			// Reads ByteCount ASCII bytes starting after the first three bytes of the frame; a
			// missing response or unparsable text gives null.
			if (response != null && DateTime.TryParse(Encoding.ASCII.GetString(response.MessageFrame, 3, response.ByteCount), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime time))
				return time;
			return null;
		}

		public override string ReadLog(uint offset, uint size, out byte[] data)
		{
			// The manager takes size before offset; a null result becomes the error.
			data = legacyManager.ReadLog((int)size, (int)offset, slaveAddress);
			return data == null ? RendarelStrings.UnableToRetrieveFileFromDevice : null;
		}

		/// <summary>
		/// Every watch uses the Normal polling family.
		/// </summary>
		public override IWatch CreateWatch(ParameterInfo info, ParameterLayoutInfo layout)
			=> new ModbusWatch(legacyManager.ModbusManager, info, layout, ModbusParameterPriority.Normal);

		public override void StartMonitoring() => legacyManager.ModbusManager.StartMonitoring();

		public override void StopMonitoring() => legacyManager.ModbusManager.StopMonitoring();

		/// <summary>
		/// Flashes the firmware package (a zip of the bootloader's header and area files) through the bootloader
		/// </summary>
		public override string FullDownloadSmart(string path, LoadingOperation operation)
		{
			// A fresh temporary folder per call, so concurrent downloads don't share extracted
			// files.
			var folder = PathUtils.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			try
			{
				ZipFile.ExtractToDirectory(path, folder);
				var bootloader = new BootLoaderManager(legacyManager.ModbusMaster);
				// The operation may be null, and then progress is not reported.
				bootloader.Progress += (sender, e) => operation?.UpdateProgress(e.UploadedBytes, e.TotalBytes);
				var outcome = bootloader.Start(folder, path);
				return outcome.Response == OperationResponse.Ok ? null : outcome.Message;
			}
			catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
			{
				return ex.Message;
			}
			finally
			{
				// Runs on success, on a returned error and on an exception, so the extracted files
				// never outlive the call.
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		protected override void CloseLink() => legacyManager.Disconnect(null);

		/// <summary>
		/// Null when there is no SlaveIDResponse, when no section has the type, or when the first
		/// match is not a T.
		/// </summary>
		private T Section<T>(OptionalSectionType type) where T : OptionalSection
			=> legacyManager.SlaveIDResponse?.Data.OptionalSections.FirstOrDefault(section => section.SectionType == type) as T;
	}
}
