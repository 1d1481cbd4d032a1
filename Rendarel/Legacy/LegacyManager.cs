/*
 * Manages one Modbus link to a device: Connect picks a Modbus IP master or an RTU master for the
 * given channel, Load then builds a ModbusManager on that master, and the read helpers use both to
 * fetch the device identity, date, log bytes and compressed data blocks. Load must follow Connect,
 * because it reads ModbusMaster and the channel's message size. When the ModbusManager reports a
 * lost connection, Disconnect stops monitoring, raises Disconnected and closes the channel.
 * Data-block reads go through a file cache keyed on each block's header, so a block whose header
 * is unchanged is fetched from the device once. The string-returning methods return null on
 * success and an error message otherwise.
 */
using Rendarel.Modbus;
using Rendarel.Resources;
using ObvaVex;
using ObvaVex.Commissioning.WebServices.Client;
using ObvaVex.Commissioning.WebServices.Models;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Modbus.Device;
using ObvaVex.Utils;
using System;
using System.Linq;
using static Rendarel.Modbus.ModbusManager;
using System.IO;

namespace Rendarel.Legacy
{
	public class LegacyManager
	{
		public const int DEFAULT_MODBUS_SLAVE_ADDRESS = 1;

		private const int STC_FILE_NUMBER = 11;
		private const int LOGS_FILE_NUBER = 1000;

		// Services
		private IDialogService dialogService;
		private IPlatformService platformService;

		/// <summary>
		/// Resolved from the IoC container on first use and kept for later calls; PlatformService
		/// below works the same way.
		/// </summary>
		public IDialogService DialogService => dialogService ?? (dialogService = IoC.Instance.Resolve<IDialogService>());

		protected IPlatformService PlatformService => platformService ?? (platformService = IoC.Instance.Resolve<IPlatformService>());

		public ICommChannel Channel { get; set; }

		public ModbusManager ModbusManager { get; private set; }

		public ModbusMaster ModbusMaster { get; set; }

		/// <summary>
		/// Gets the link the Modbus master talks through, with the channel it uses
		/// </summary>
		public ModbusChannelAdapter Master => ModbusMaster?.Transport.StreamResource as ModbusChannelAdapter;

		/// <summary>
		/// Set by StartLegacyComm; GetReportSlaveID returns its response without storing it here.
		/// </summary>
		public ModbusReportSlaveResponse SlaveIDResponse { get; private set; }

		/// <summary>
		/// True when the last identity seen carries BootLoaderManager.BootLoaderHWCode; set by
		/// StartLegacyComm and GetReportSlaveID.
		/// </summary>
		public bool IsInBootMode { get; private set; }

		public event EventHandler<ModbusExceptionEventArgs> Disconnected;

		/// <summary>
		/// False when no channel has been assigned yet.
		/// </summary>
		public bool Connected => Channel?.Connected ?? false;

		/// <summary>
		/// Monitoring stops before the channel closes, so no poll runs on a closing link. Listeners
		/// are told only when an exception argument is given, and a 200 ms pause comes before the
		/// channel's Disconnect. With no channel it returns Success.
		/// </summary>
		public ObvaVex.Communication.Err Disconnect(ModbusExceptionEventArgs e)
		{
			ModbusManager?.StopMonitoring();

			if (e != null)
				Disconnected?.Invoke(this, e);

			ObvaVex.Utils.TaskUtils.Delay(200);

			return Channel?.Disconnect() ?? ObvaVex.Communication.Err.Success;
		}

		/// <summary>
		/// The channel is stored before connecting, so Channel refers to it even when Connect
		/// fails, while ModbusMaster still holds the previous master.
		/// </summary>
		public ObvaVex.Communication.Err Connect(ICommChannel channel)
		{
			Channel = channel;
			var result = Channel.Connect();
			if (result != ObvaVex.Communication.Err.Success)
				return result;
			// TCP channels get a 5000 ms receive timeout and a Modbus IP master; every other
			// channel type gets an RTU serial master, both wrapping the channel in a
			// ModbusChannelAdapter.
			if (Channel is CommChannelTcp)
			{
				Channel.SetReceiveTimeout(5000);
				ModbusMaster = ModbusIpMaster.CreateIp(new ModbusChannelAdapter(Channel));
			}
			else
				ModbusMaster = ModbusSerialMaster.CreateRtu(new ModbusChannelAdapter(Channel));
			return ObvaVex.Communication.Err.Success;
		}

		/// <summary>
		/// Opens the Modbus link on <paramref name="channel"/> unless it is open on it already, and keeps the identity of the device
		/// </summary>
		public ObvaVex.Communication.Err StartLegacyComm(ModbusReportSlaveResponse slaveIDResponse, ICommChannel channel, bool useDelay, System.Threading.CancellationToken token)
		{
			// A cancelled token returns NotConnected before anything is touched.
			if (token.IsCancellationRequested)
				return ObvaVex.Communication.Err.NotConnected;
			// Reconnects when there is no adapter, when the current master runs on a different
			// channel, or when the channel has dropped; otherwise the open link is reused.
			if (Master?.Channel != channel || !Connected)
			{
				var result = Connect(channel);
				if (result != ObvaVex.Communication.Err.Success)
					return result;
			}
			SlaveIDResponse = slaveIDResponse;
			// A null response leaves IsInBootMode false.
			IsInBootMode = slaveIDResponse?.Data.HWCode == BootLoaderManager.BootLoaderHWCode;
			return ObvaVex.Communication.Err.Success;
		}

		public ModbusDateTimeResponse GetDeviceDateTime(byte slaveAddress) => ModbusManager.DeviceDateTime(ModbusMaster, slaveAddress);

		public ModbusReportSlaveResponse GetReportSlaveID(byte slaveAddress)
		{
			var response = ModbusManager.ReportSlaveID(ModbusMaster, slaveAddress);
			// Responses with fewer than 21 data bytes count as no answer, and IsInBootMode then
			// keeps its previous value.
			if (response == null || response.ByteCount < 21)
				return null;
			//Check if in boot mode (HWCode is 0x01E9 in this case)
			IsInBootMode = (response.Data.HWCode == BootLoaderManager.BootLoaderHWCode);

			return response;
		}

		public void Load(ModbusCommandsInfo info, byte slaveAddress, bool useWriteDelay)
		{
			// Each call replaces the manager. The argument before useWriteDelay is the largest
			// message size: the BLE MTU for Bluetooth LE channels, otherwise the channel
			// configuration's TargetMaxReceiveMessageSize.
			ModbusManager = new ModbusManager(
					ModbusMaster,
					slaveAddress,
					info.ReadCoils,
					info.ReadHoldingRegisters,
					info.WriteSingleCoil,
					info.WriteSingleRegister,
					info.WriteMultipleCoils,
					info.WriteMultipleRegisters,
					Channel is CommChannelBluetoothLE le ? (ushort)le.BLEConfig.Mtu : (ushort)Channel.Config.TargetMaxReceiveMessageSize,
					useWriteDelay);

			// Routes a lost connection to Disconnect, which stops monitoring and closes the
			// channel.
			ModbusManager.ConnectionLost += ModbusManagerLegacy_ConnectionLost;
		}
		public byte[] ReadLog(int size, int offset, byte slaveAddress)
		{
			// Reads size bytes at offset from file LOGS_FILE_NUBER without progress reporting.
			return ModbusManager.ReadFile(ModbusMaster, slaveAddress, LOGS_FILE_NUBER, offset, size, null);
		}

		/// <summary>
		/// Reads block 0 of file STC_FILE_NUMBER and loads it as CommissioningInfo;
		/// commissioningInfo stays null if decompression yields nothing, even though null is then
		/// returned.
		/// </summary>
		public string GetCommissioningInfo(out CommissioningInfo commissioningInfo, byte slaveAddress, LoadingOperation operation = null)
		{
			commissioningInfo = null;
			var content = ReadDataBlocks(STC_FILE_NUMBER, out byte[] compressedFile, operation, 0, slaveAddress);
			if (!string.IsNullOrWhiteSpace(content))
				return content;
			if (compressedFile != null)
			{
				var stcFile = CompressionHeader.Decompress(compressedFile);
				if (stcFile != null)
					commissioningInfo = CommissioningInfo.Load(stcFile);

			}
			else
				return RendarelStrings.UnableToRetrieveFileFromDevice;

			return null;
		}

		public string GetLanguageData(out LanguageData[] languageData, byte slaveAddress, LoadingOperation operation = null)
		{
			languageData = null;
			// Block 1 of the same file is a compressed tar archive; only its first entry is
			// loaded, and the entry's name is copied onto the LanguageData.
			var content = ReadDataBlocks(STC_FILE_NUMBER, out byte[] compressedFile, operation, 1, slaveAddress);
			if (!string.IsNullOrWhiteSpace(content))
				return content;
			if (compressedFile != null)
			{
				var tarFile = CompressionHeader.Decompress(compressedFile);
				var tar = tarFile != null ? new TarArchive(tarFile) : null;
				var file = tar?.Files.FirstOrDefault();
				if (file != null)
				{
					var languageFile = LanguageData.Load(file.Content);
					if (languageFile != null)
					{
						languageFile.Name = file.Name;
						languageData = new LanguageData[] { languageFile };
					}
				}
			}
			else
				return RendarelStrings.UnableToRetrieveFileFromDevice;

			return null;
		}
		/// <summary>
		/// Walks the blocks of fileID up to index; each starts with a 40-byte header, and 20
		/// registers are read at its position to parse it. result gets the chosen block's bytes,
		/// header included, from the cache or the device; the return value is null when result is
		/// set and an error message otherwise.
		/// </summary>
		internal string ReadDataBlocks(byte fileID, out byte[] result, LoadingOperation operation, int index, byte slaveAddress)
		{
			result = null;
			// Cache files live in a FileCache folder under the platform data directory; 30 is
			// passed to FileCacheManager as is.
			var cacheManager = new FileCacheManager(PathUtils.Combine(PlatformService.RendareltionDataDirectory, "FileCache"), 30);
			// Position in 16-bit registers, so byte offsets are twice this value.
			ushort currentIndex = 0;
			for (int i = 0; i <= index; i++)
			{
				var response = ModbusManager.ReadFileRecord(ModbusMaster, slaveAddress, fileID, currentIndex, 20);
				if (response == null)
					return RendarelStrings.UnableToRetrieveFileFromDevice;
				var header = CompressionHeader.Parse(response.FirstSubResponseData);
				if (header == null)
					return RendarelStrings.UnableToRetrieveFileFromDevice;
				if (i < index)
					currentIndex += (ushort)((40 + header.CompressedSize + (header.CompressedSize % 2)) / 2); //Round File size (half word multiple) + 40 bytes for header information
				else
				{
					var fileType = (CompressionHeader.FileTypes)header.FileType;
					var fileExtension = string.Empty;
					switch (fileType)
					{
						case CompressionHeader.FileTypes.STCDatablock: fileExtension = ".stc"; break;
						case CompressionHeader.FileTypes.TARDatablock: fileExtension = ".tar"; break;
					}

					// The key joins the header Guid, the hex bytes of CompressedSize and of Crc,
					// and an extension chosen from the file type, so a block with a changed size
					// or CRC gets a new key and misses the cache.
					var key = string.Format("{0}#{1}#{2}{3}", header.Guid.ToString(), BitConverter.ToString(BitConverter.GetBytes(header.CompressedSize)).Replace("-", ""), BitConverter.ToString(BitConverter.GetBytes(header.Crc)).Replace("-", ""), fileExtension);
					var filePath = cacheManager.Retrieve(key);
					if (string.IsNullOrWhiteSpace(filePath))
					{
						// The progress state is pushed for the download and popped after it,
						// whether or not the read throws.
						operation?.PushState();
						try
						{
							//Reading the file from the target + 40 bytes (header)
							result = ModbusManager.ReadFile(ModbusMaster, slaveAddress, fileID, currentIndex * 2, (int)(header.CompressedSize + 40), (double progress, double total) => operation?.UpdateProgress((progress), total)).Take((int)header.CompressedSize + 40).ToArray();
						}
						catch
						{
							// Any failure in the read leaves result null, so nothing is cached and
							// the method returns the error message.
							result = null;
						}
						operation?.PopState();
						// Only successful downloads are cached.
						if (result != null)
							cacheManager.Store(key, result);
					}
					else
						result = File.ReadAllBytes(filePath);
				}
			}
			if (result != null)
				return null;
			return RendarelStrings.UnableToRetrieveFileFromDevice;
		}
		

		private void ModbusManagerLegacy_ConnectionLost(object sender, ModbusExceptionEventArgs e) => Disconnect(e);
	}
}
