using System;
using System.Collections.Generic;
using System.Linq;
using ObvaVex;
using ObvaVex.Utils;
using ObvaVex.Modbus;
using ObvaVex.Modbus.Device;
using ObvaVex.Modbus.IO;
using ObvaVex.Modbus.Message;
using System.Threading.Tasks;
using System.Threading;

namespace Rendarel.Modbus
{
	public class ModbusManager : DisposableEntity
	{
		public event EventHandler<ModbusExceptionEventArgs> ConnectionLost;

		// Max number of index that can be read/write in the file
		private const int MAX_FILE_CHUNK_SIZE_WORD = 50;
		private const int MAX_FILE_SIZE_WORD = 10000;
		// Delay for devices with long update frequency (from the last command) - in milliseconds
		private const int POINTS_DELAY = 6000;
		// Delay between write commands - in milliseconds
		private const int WRITE_DELAY = 30;
		// Delay between monitoring commands - in milliseconds
		private const int MONITORING_DELAY = 50;
		// Monitoring wating timeout - in milliseconds
		private const int MONITORING_MAX_DURATION = 3000;

		public ModbusMaster ModbusMaster => master;

		// Write points by 0x0F command (Write Multiple coils) or 0x10 command (Write Multiple registers)
		private readonly Dictionary<ModbusKind, List<ModbusPoint>> writePointsMap = new Dictionary<ModbusKind, List<ModbusPoint>>();
		// Monitoring points
		private readonly Dictionary<ModbusParameterPriority, ParametersFamily> parametersFamilies;
		private Dictionary<ModbusPoint, DateTime> pointsToDelay;
		// Modbus communicator
		private readonly ModbusMaster master;
		private readonly byte slaveAddress;
		// Max number of coils that can be read by 0x01 or 0x02 commands
		private readonly ushort maxReadStatus;
		// Max number of registers that can be read by 0x03 or 0x04 commands
		private readonly ushort maxReadRegisters;
		// Max number of coils that can be writen by 0x0F command
		private readonly ushort maxWriteStatus;
		// Max number of registers that can be writen by 0x06 command
		private readonly ushort maxWriteRegister;
		private readonly ushort maxWriteMultipleStatus;
		// Max number of registers that can be writen by 0x10 command
		private readonly ushort maxWriteMultipleRegisters;
		private readonly ushort maxPacketSize;
		private Task monitoringTask;
		private CancellationTokenSource monitoringToken;
		private bool firstMonitoring = false;
		private bool stopMonitoringReadings = false;
		private bool useWriteDelay = false;

		public ModbusManager(ModbusMaster master, byte slaveAddress, ushort maxReadStatus, ushort maxReadRegisters, ushort maxWriteStatus, ushort maxWriteRegisters, ushort maxWriteMultipleStatus, ushort maxWriteMultipleRegisters, ushort maxPacketSize, bool useWriteDelay)
		{
			this.master = master;

			this.slaveAddress = slaveAddress;

			this.maxReadStatus = maxReadStatus;

			this.maxReadRegisters = maxReadRegisters;

			this.maxWriteStatus = maxWriteStatus;

			this.maxWriteRegister = maxWriteRegisters;

			this.maxWriteMultipleStatus = maxWriteMultipleStatus;

			this.maxWriteMultipleRegisters = maxWriteMultipleRegisters;

			this.maxPacketSize = Math.Min(maxPacketSize, (ushort)256);

			this.pointsToDelay = new Dictionary<ModbusPoint, DateTime>();

			this.parametersFamilies = new Dictionary<ModbusParameterPriority, ParametersFamily>();

			this.useWriteDelay = useWriteDelay;
		}
		
		private event EventHandler firstMonitoringCompleted;
		public event EventHandler FirstMonitoringCompleted
		{
			add
			{
				firstMonitoring = true;
				firstMonitoringCompleted += value;
			}
			remove
			{
				firstMonitoringCompleted -= value;
			}
		}

		public static byte[] ReadFile(ModbusMaster master, byte slaveAddress, int fileNumber, int offset_B, int size_B, Action<double, double> onProgress)
		{
			// Get the lower supported word
			ushort offset_W = (ushort)((offset_B - offset_B % 2) / 2);
			// Get the size in word (upper bound)
			ushort size_W = (ushort)(((offset_B + size_B + (offset_B + size_B) % 2) / 2) - offset_W);

			// Read data from file
			byte[] allData = new byte[size_W * 2];

			// Data read
			ushort completed = 0;
			// First chunk index
			var firstK = (ushort)(offset_W / MAX_FILE_SIZE_WORD);
			// Last chunk index
			var lastK = (ushort)((offset_W + size_W) / MAX_FILE_SIZE_WORD);
			// For each file group
			for (ushort k = firstK; k <= lastK; k++)
			{
				// Offset of the chunk
				ushort chunkOffset = (ushort)((k == firstK) ? (offset_W % MAX_FILE_SIZE_WORD) : 0);
				// Chunk size
				ushort chunkSize = (ushort)((k == firstK) ? Math.Min(MAX_FILE_SIZE_WORD - (offset_W % MAX_FILE_SIZE_WORD), size_W) : Math.Min(MAX_FILE_SIZE_WORD, size_W - completed - chunkOffset));

				for (ushort j = 0; j < chunkSize;)
				{
					// Read size of message
					ushort readSize = (ushort)Math.Min(MAX_FILE_CHUNK_SIZE_WORD, chunkSize - j);
					// Read the record data
					ModbusReadFileResponse response = ReadFileRecord(master, slaveAddress, (ushort)(k + fileNumber), (ushort)(chunkOffset + j), readSize);

					if (response == null)
					{
						return null;
					}

					byte[] data = response.FirstSubResponseData;
					if (data == null || data.Length > readSize * 2)
					{
						return null;
					}
					Array.Copy(data, 0, allData, ((completed + j) * 2), data.Length);

					j += readSize;

					onProgress?.Invoke((completed + j) * 2, size_B);
				}
				completed += chunkSize;
			}

			byte[] result = new byte[size_B];
			// Get the offset in the readed data
			int index = offset_B - (offset_W * 2);
			Array.Copy(allData, index, result, 0, size_B);

			return result;
		}

		public static ModbusReadFileResponse ReadFileRecord(ModbusMaster master, byte slaveAddress, ushort fileNumber, ushort recordOffset, ushort recordsCount)
		{
			ModbusReadFileResponse response = null;

			try
			{
				ModbusReadFileRequest request = new ModbusReadFileRequest(slaveAddress, fileNumber, recordOffset, recordsCount);
				response = master.ExecuteCustomMessage<ModbusReadFileResponse>(request);
			}
			catch (Exception)
			{
				response = null;
			}

			return response;
		}

		public static ModbusReportSlaveResponse ReportSlaveID(ModbusMaster master, byte slaveAddress)
		{
			ModbusReportSlaveResponse response = null;

			try
			{
				ModbusReportSlaveRequest request = new ModbusReportSlaveRequest(slaveAddress);
				response = master.ExecuteCustomMessage<ModbusReportSlaveResponse>(request);
			}
			catch (Exception)
			{
				response = null;
			}

			return response;
		}

		public static ModbusDateTimeResponse DeviceDateTime(ModbusMaster master, byte slaveAddress)
		{
			ModbusDateTimeResponse response = null;

			try
			{
				ModbusDateTimeRequest request = new ModbusDateTimeRequest(slaveAddress);
				response = master.ExecuteCustomMessage<ModbusDateTimeResponse>(request);
			}
			catch (Exception)
			{
				response = null;
			}

			return response;
		}

		public void AddPoint(ModbusPoint point)
		{
			// Create the paramater family if it not exist
			if (!parametersFamilies.TryGetValue(point.Priority, out var pPriority))
			{
				pPriority = new ParametersFamily(point.Priority);
				parametersFamilies[point.Priority] = pPriority;
			}
			// Get the map
			var pointsMap = pPriority.PointsMap;

			// Check if at least one point of that kind was added
			if (pointsMap.TryGetValue(point.Kind, out var pointsList))
			{
				// Get the index of point that easier than the new point
				var indexAfterNewPoint = pointsList.IndexOf(item => item.Address > point.Address);

				// If the neww address is contained in the list
				if (indexAfterNewPoint != -1)
				{
					// Add the new point before the first addresss after the new one
					pointsList.Insert(indexAfterNewPoint, point);
				}
				// Otherwise, add the new point as last of the list
				else
				{
					pointsList.Add(point);
				}
			}
			else
			{
				// Create new list with the point
				var newList = new List<ModbusPoint> { point };
				pointsMap.Add(point.Kind, newList);
			}
		}

		public void RemovePoint(ModbusPoint point)
		{
			// For each map
			foreach (var param in parametersFamilies)
			{
				List<ModbusPoint> points = null;

				// Check if the point kind exists and remove the object
				if (param.Value?.PointsMap.TryGetValue(point.Kind, out points) ?? false)
				{
					points.Remove(point);
				}
			}
		}

		public void QueueWritePoint(ModbusPoint point)
		{
			// Wait the map writing completion
			lock (writePointsMap)
			{
				// Check if is already a delayed point
				if (pointsToDelay.Keys.Contains(point))
				{
					// Check if use the new point write
					if (useWriteDelay && pointsToDelay[point] > DateTime.Now - TimeSpan.FromMilliseconds(MONITORING_MAX_DURATION))
					{
						// Don't use the new point to write
						return;
					}
					// Otherwise, enstablish a new delay for the point
					pointsToDelay[point] = DateTime.Now + TimeSpan.FromMilliseconds(POINTS_DELAY);
				}
				else
				{
					// Enstablis a delay for the point
					pointsToDelay.Add(point, DateTime.Now + TimeSpan.FromMilliseconds(POINTS_DELAY));
				}

				// Stop monitoring: force write
				stopMonitoringReadings = true;

				// Get the list of point with the same kind
				List<ModbusPoint> tmpPoints = null;

				// Check if some point is mapped
				if (writePointsMap.TryGetValue(point.Kind, out tmpPoints))
				{
					// A point already queued is written once, with its latest value
					if (tmpPoints.Contains(point))
					{
						return;
					}

					// Get the index of the first point with higher address than the new point
					int indexAfterNewPoint = tmpPoints.IndexOf(item => item.Address > point.Address);

					// Check that an address higher than the new one were already inserted
					if (indexAfterNewPoint != -1)
					{
						// Insert the new point before the first address greater than it
						tmpPoints.Insert(indexAfterNewPoint, point);
					}
					else
					{
						// Add the new point as last of list
						tmpPoints.Add(point);
					}
				}
				else
				{
					// Create the list of points with the point to write only
					List<ModbusPoint> toWrite = new List<ModbusPoint> { point };
					// Save the list as writing family
					writePointsMap.Add(point.Kind, toWrite);
				}
			}
		}

		// Start/restart polling with the specificed interval.
		public void StartMonitoring()
		{
			// Stop the previus monitoring
			StopMonitoring();

			// Check if it don't exis the polling task
			if (monitoringTask == null)
			{
				// Create the cancellation token for the monitoring task
				this.monitoringToken = new CancellationTokenSource();
				// Run the monitoring task
				this.monitoringTask = TaskUtils.DoAction(DoMonitoring, this.monitoringToken.Token, "StartMonitoring");
			}
		}

		// Run polling operations.
		public void DoMonitoring()
		{
			var monitoringToken = this.monitoringToken;
			while (!this.IsDisposed && !monitoringToken.IsCancellationRequested)
			{
				try
				{
					// Execute write actions
					List<ModbusPoint> subPoints = new List<ModbusPoint>();

					// Lock the write points map
					lock (writePointsMap)
					{
						foreach (KeyValuePair<ModbusKind, List<ModbusPoint>> pointFamily in writePointsMap)
						{
							// For each point write sub range: get the range of points contiguous in memory, then write the interval
							ModbusPoint[] points = pointFamily.Value.ToArray();
							for (int i = 0; i < points.Length; i++)
							{
								// Check cancellation token
								if (monitoringToken.IsCancellationRequested)
								{
									return;
								}

								// Add new point
								subPoints.Add(points[i]);

								// Check if exit the subrange (no next point or the next address is not contiguous to the actual sub range)
								if (i + 1 >= points.Length || points[i + 1].Address > points[i].Address + points[i].Lenght)
								{
									// Write the sub range
									WriteContiguousPoints(pointFamily.Key, subPoints);
									// Reset the list
									subPoints.Clear();
								}
							}
						}

						// Clear the write points after the ending of the writing operation. 
						writePointsMap.Clear();
					}

					// Re-enable the readings: the write action is done
					stopMonitoringReadings = false;

					DateTime startPolling = DateTime.Now;

					// Execute reading operations
					foreach (KeyValuePair<ModbusParameterPriority, ParametersFamily> elements in this.parametersFamilies)
					{
						float priorityPeriod = (int)elements.Value.Priority;

						// Check if the actual priority needs to be readed
						if ((DateTime.Now - elements.Value.LastScanTime).TotalSeconds < priorityPeriod) continue;

						// Read each sub range of each different type of family
						List<ModbusPoint> queue = new List<ModbusPoint>();
						// For each families
						foreach (KeyValuePair<ModbusKind, List<ModbusPoint>> param in elements.Value.PointsMap)
						{
							// Read count
							int limit = ReadCountLimit(param.Key);

							// For each sub ranges
							ModbusPoint[] points = param.Value.ToArray();
							for (int i = 0; i < points.Length; i++)
							{
								// Check cancellation token
								if (monitoringToken.IsCancellationRequested)
								{
									return;
								}

								// Check if the write process start during the execution
								if (stopMonitoringReadings)
								{
									break;
								}

								queue.Add(points[i]);

								// Check if exit the subrange (no next point or the next address is not contiguous to the actual sub range)
								if ((i + 1) >= points.Length || (points[i + 1].Address > (points[i].Address + points[i].Lenght)))
								{
									// Create a pause between readings
									if (DateTime.Now - startPolling > TimeSpan.FromMilliseconds(MONITORING_MAX_DURATION))
									{
										TaskUtils.Delay(MONITORING_DELAY);
										startPolling = DateTime.Now;
									}

									// Send the request. This implementation read only limited range per call to the device.
									ReadContiguousPoints(param.Key, queue);
									// Clear queue to read new elements
									queue.Clear();
								}
							}
						}
						// Update last read time
						elements.Value.LastScanTime = DateTime.Now;
					}

					UpdateDelayedPoints();

					// Raise firstMonitoringCompleted event
					OnFirstMonitoringCompleted();
				}
				catch (Exception)
				{
				}
			}
		}

		// Stop poller thread and reclaims resources.
		public void StopMonitoring()
		{
			// Stop the monitoring timer
			if (monitoringTask != null)
			{
				monitoringToken?.Cancel();
				monitoringTask = null;
			}
		}

		// Send a read request and update the point value
		public void ReadContiguousPoints(ModbusKind kind, List<ModbusPoint> points)
		{
			// Check the point validity
			if (points == null || points.Count == 0)
				return;

			// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte), 252 -> 126 words
			int limit = ReadCountLimit(kind);

			// Get the startAddress
			ushort startAddress = points.First().Address;

			// Get the read length: subtract to the last point the first one to get the offset from the address, then add the lenght to get the span of the elements
			ushort length = (ushort)((points.Last().Address - points.First().Address) + points.Last().Lenght);

			// Save reading instant
			DateTime readTime = DateTime.Now;

			// For each read step ((read time max to 50ms), read the contiguous interval
			List<byte> readBytes = new List<byte>();
			// Read contiguous registers
			for (ushort i = 0; i < length; /*Don't update counter clause, now it's managed in the loop*/)
			{
				// Check if stop monitoring readings because write process has started
				if (stopMonitoringReadings)
				{
					return;
				}

				// Check cancellation token
				if (this.monitoringToken?.IsCancellationRequested ?? false)
				{
					return;
				}

				// Number of Register to read
				ushort readCount = (ushort)Math.Min((length - i), limit);

				// Read points
				byte[] registers = ReadRegisters(kind, (ushort)(startAddress + i), readCount);

				// A failed read (the connection lost is raised) leaves the points as they are
				if (registers == null)
				{
					return;
				}

				readBytes.AddRange(registers);

				// Update the index
				i += readCount;
			}

			// Transfer read bytes to "normal" array.
			byte[] allBytes = readBytes.ToArray();

			// Update points
			foreach (ModbusPoint point in points)
			{
				// Ignore the update from monitoring if the point is delayed. This can happen only if the write delay is enabled.
				// If the point is writed before the monitoring started, the check below prevents that the value is overwrited by the monitoring.
				bool isNotDelayed;
				// Wait the map writing completion (the lock is not held while the point raises its events)
				lock (writePointsMap)
				{
					isNotDelayed = !pointsToDelay.Keys.Contains(point) || !(pointsToDelay[point] > DateTime.Now);
				}
				if (isNotDelayed)
				{
					// Get addresses to read for Coil or read for Register
					int bytesOffset = (point.Address - points.First().Address) * (kind == ModbusKind.HoldingRegister || kind == ModbusKind.InputRegister ? 2 : 1);

					point.UpdateValue(allBytes.Slice(bytesOffset, point.BytesCount), readTime);
				}
			}
		}

		// Send a write request and update the point value
		public void WriteContiguousPoints(ModbusKind kind, List<ModbusPoint> points)
		{
			// Check the point validity
			if (points == null || points.Count == 0)
				return;

			// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte), 252 -> 126 words
			int limit = WriteCountLimit(kind);

			// Get the startAddress
			ushort startAddress = points.First().Address;

			// Get the read length: subtract to the last point the first one to get the offset from the address, then add the lenght to get the span of the elements
			ushort length = (ushort)((points.Last().Address - points.First().Address) + points.Last().Lenght);

			int byteLen = (kind == ModbusKind.CoilStatus || kind == ModbusKind.InputStatus) ? 1 : 2;

			// In case of write multiple coils/registers, All data need to be written with one write command.
			// So creates a list of bytes by collecting all bytes of the points.
			List<byte> tmpBytes = new List<byte>();
			points.ForEach(point => tmpBytes.AddRange(point.Value));
			byte[] allBytes = tmpBytes.ToArray();

			// For each write step 
			for (ushort i = 0; i < length;)
			{
				TaskUtils.Delay(WRITE_DELAY);

				// Number of Register to write
				ushort writeCount = (ushort)Math.Min((length - i), limit);

				// Write registers with slice array by the number of registers to write.
				WriteRegisters(kind, (ushort)(startAddress + i), allBytes.Slice(i * byteLen, writeCount * byteLen));

				// Update the index
				i += writeCount;
			}
		}
		
		// Get the max number of element for each kind of data that can be readed in a single packet
		private int ReadCountLimit(ModbusKind kind)
		{
			switch (kind)
			{
				// Coil read uses function code 0x01
				case ModbusKind.CoilStatus:
				// Input read uses function code 0x02
				case ModbusKind.InputStatus:
					
					// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte)
					// 252 -> 2016 bits
					return Math.Min(maxReadStatus, ((maxPacketSize - 6) * 8));

				// Holding read uses function code 0x03
				case ModbusKind.HoldingRegister:
				// Input register read uses function code 0x04
				case ModbusKind.InputRegister:

					// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte)
					// 252 -> 126 words (0..125)
					return Math.Min(maxReadRegisters, ((maxPacketSize - 6) / 2));
			}

			return 0;
		}

		// Get the max number of element for each kind of data that can be writed in a single packet
		private int WriteCountLimit(ModbusKind kind)
		{
			switch (kind)
			{
				// Coil write uses function code 0x0F
				case ModbusKind.CoilStatus:
				// Input can't be writed: phisically read-only
				case ModbusKind.InputStatus:

					// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte)
					// 252 -> 2016 bits
					return Math.Min(maxWriteMultipleStatus, ((maxPacketSize - 6) * 8));

				// Holding write uses function code 0x10
				case ModbusKind.HoldingRegister:
				// Input register can't be writed: phisically read-only
				case ModbusKind.InputRegister:

					// The http interface has the max packet size less or equal to 256: +1 (index), +1 (fn code), +2 (num. byte)
					// 252 -> 126 words (0..125)
					return Math.Min(maxWriteMultipleRegisters, ((maxPacketSize - 6) / 2));
			}

			return 0;
		}

		// Read all Bytes for each point kind.
		private byte[] ReadRegisters(ModbusKind kind, ushort startAddress, ushort numberOfPoints)
		{
			bool[] boolData = null;
			ushort[] ushortData = null;

			// Get bool or ushort array from device by kind.
			try
			{
				switch (kind)
				{
					case ModbusKind.CoilStatus:
						boolData = master.ReadCoils(slaveAddress, startAddress, numberOfPoints);
						break;
					case ModbusKind.InputStatus:
						boolData = master.ReadInputs(slaveAddress, startAddress, numberOfPoints);
						break;
					case ModbusKind.InputRegister:
						ushortData = master.ReadInputRegisters(slaveAddress, startAddress, numberOfPoints);
						break;
					case ModbusKind.HoldingRegister:
						ushortData = master.ReadHoldingRegisters(slaveAddress, startAddress, numberOfPoints);
						break;
				}
			}
			catch (Exception ex)
			{
				OnConnectionLost(ex);
			}

			// Bool elements are transfered to byte number (1 or 0).
			byte[] allBytes = null;
			if (boolData != null)
			{
				allBytes = new byte[boolData?.Length ?? 0];
				for (int i = 0; i < (allBytes?.Length ?? 0); i++)
				{
					allBytes[i] = (boolData[i] == true) ? (byte)1 : (byte)0;
				}
			}

			// Ushort elements are tranfered to BigEndian by using BigEndianBytesConverter.
			if (ushortData != null)
			{
				allBytes = new byte[ushortData?.Length * 2 ?? 0];
				for (int i = 0; i < (ushortData?.Length ?? 0); i++)
				{
					Array.Copy(BigEndianBytesConverter.Instance.GetBytes(ushortData[i]), 0, allBytes, i * 2, 2);
				}
			}

			return allBytes;
		}

		// Write all Bytes for each point kind.
		private void WriteRegisters(ModbusKind kind, ushort startAddress, byte[] data)
		{
			try
			{
				switch (kind)
				{
					case ModbusKind.CoilStatus:
					case ModbusKind.InputStatus:
						// Byte number (1 or 0) are tranfered to Boolean (False or True).
						bool[] boolData = data.Select(b => (b == 0) ? false : true).ToArray();
						master.WriteMultipleCoils(slaveAddress, startAddress, boolData);
						break;
					case ModbusKind.InputRegister:
					case ModbusKind.HoldingRegister:
						// Ushort elements are transfered from BigEndian by using BigEndianBytesConverter.
						ushort[] ushortData = new ushort[(data.Length / 2)];
						for (int i = 0; i < ushortData.Length; i++)
						{
							ushortData[i] = BigEndianBytesConverter.Instance.ToUInt16(data, i * 2);
						}
						master.WriteMultipleRegisters(slaveAddress, startAddress, ushortData);
						break;
				}
			}
			catch (Exception ex)
			{
				OnConnectionLost(ex);
			}
		}

		// Remove expired write delay time and update delayedPoints.
		private void UpdateDelayedPoints()
		{
			// Wait the map writing completion
			lock (writePointsMap)
			{
				pointsToDelay.Where(p => p.Value < DateTime.Now).Select(s => s.Key).ToList().ForEach(point => pointsToDelay.Remove(point));
			}
		}

		private void OnConnectionLost(Exception exception)
		{
			if (!(this.monitoringToken?.IsCancellationRequested ?? false))
			{
				ModbusManager.ModbusExceptionEventArgs args = new ModbusManager.ModbusExceptionEventArgs();
				if (exception is ModbusException)
				{
					args.Response = (exception as ModbusException).Response;
				}

				if (exception is SlaveException)
				{
					args.Response = (exception as SlaveException).SlaveExceptionResponse;
				}

				ConnectionLost?.Invoke(this, args);
			}
		}

		// Raise the first monitoring completed event.
		protected void OnFirstMonitoringCompleted()
		{
			// Check the enabling flag.
			if (!firstMonitoring)
			{
				return;
			}
			// Disable the first monitoring flag after sending the event.
			firstMonitoring = false;
			// Raise the event
			firstMonitoringCompleted?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Arguments for a Modbus error.
		/// </summary>
		public class ModbusExceptionEventArgs : EventArgs
		{
			/// <summary>
			/// Gets the response message from the device
			/// </summary>
			public IModbusMessage Response { get; set; }
		}

		private class ParametersFamily
		{
			public Dictionary<ModbusKind, List<ModbusPoint>> PointsMap { get; }

			public ModbusParameterPriority Priority { get; }

			public DateTime LastScanTime { get; set; }

			public ParametersFamily(ModbusParameterPriority priority)
			{
				Priority = priority;

				LastScanTime = DateTime.MinValue;

				PointsMap = new Dictionary<ModbusKind, List<ModbusPoint>>();
			}
		}
	}
}
