/*
 * Stand-in for the controller device: what it holds (coils, discrete inputs, registers, the
 * report-slave-ID record, a clock, file records and the bootloader) and how it answers a Modbus
 * PDU from it. The folder it loads from holds map.ini and the file records as fileN.bin.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Controller
{
    /// <summary>
    /// The memory of the controller stand-in and its Modbus answers
    /// </summary>
    public class ControllerMemory
    {
        #region Fields / Attributes

        // A file number holds 10000 records of 2 bytes; longer images go on in the next numbers
        private const int FileRecords = 10000;
        private readonly Dictionary<int, byte[]> files = new Dictionary<int, byte[]>();
        private TimeSpan clockOffset;

        #endregion

        #region Constructors

        /// <summary>
        /// Loads the memory from <paramref name="folder"/>: map.ini ([device] slave, slaveId (hex),
        /// clock, segment; [coils], [inputs], [holding], [input] as address = value) and fileN.bin
        /// </summary>
        public ControllerMemory(string folder)
        {
            var section = "";
            foreach (var raw in File.ReadAllLines(Path.Combine(folder, "map.ini")))
            {
                var line = raw.Trim();
                if (line.StartsWith("["))
                {
                    section = line.Trim('[', ']').ToLowerInvariant();
                    continue;
                }
                var parts = line.Split(new[] { '=' }, 2);
                if (parts.Length < 2 || line.StartsWith(";"))
                    continue;
                var key = parts[0].Trim();
                var value = parts[1].Trim();
                switch (section)
                {
                    case "device":
                        if (key == "slave") SlaveAddress = byte.Parse(value);
                        if (key == "slaveId") SlaveId = Enumerable.Range(0, value.Length / 2).Select(i => Convert.ToByte(value.Substring(i * 2, 2), 16)).ToArray();
                        if (key == "clock") clockOffset = DateTime.Parse(value, CultureInfo.InvariantCulture) - DateTime.Now;
                        if (key == "segment") Bootloader.MaxSegment = ushort.Parse(value);
                        break;
                    case "coils": Coils[ushort.Parse(key)] = value != "0"; break;
                    case "inputs": Inputs[ushort.Parse(key)] = value != "0"; break;
                    case "holding": HoldingRegisters[ushort.Parse(key)] = ushort.Parse(value); break;
                    case "input": InputRegisters[ushort.Parse(key)] = ushort.Parse(value); break;
                }
            }
            foreach (var path in Directory.GetFiles(folder, "file*.bin"))
            {
                var number = int.Parse(Path.GetFileNameWithoutExtension(path).Substring(4));
                var image = File.ReadAllBytes(path);
                for (var part = 0; part * FileRecords * 2 < image.Length; part++)
                    files[number + part] = image.Skip(part * FileRecords * 2).Take(FileRecords * 2).ToArray();
            }
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the Modbus address the controller answers to
        /// </summary>
        public byte SlaveAddress { get; } = 1;

        /// <summary>
        /// Gets or sets the record that Report Slave ID answers with (map.ini's slaveId)
        /// </summary>
        public byte[] SlaveId { get; set; }

        /// <summary>
        /// Gets the coils
        /// </summary>
        public bool[] Coils { get; } = new bool[65536];

        /// <summary>
        /// Gets the discrete inputs
        /// </summary>
        public bool[] Inputs { get; } = new bool[65536];

        /// <summary>
        /// Gets the holding registers
        /// </summary>
        public ushort[] HoldingRegisters { get; } = new ushort[65536];

        /// <summary>
        /// Gets the input registers
        /// </summary>
        public ushort[] InputRegisters { get; } = new ushort[65536];

        /// <summary>
        /// Gets the bootloader and its flash areas
        /// </summary>
        public Bootloader Bootloader { get; } = new Bootloader();

        /// <summary>
        /// Gets the controller's clock
        /// </summary>
        public DateTime Clock => DateTime.Now + clockOffset;

        #endregion

        #region Methods

        /// <summary>
        /// Answers a request PDU with the reply PDU
        /// </summary>
        public byte[] Process(byte[] pdu)
        {
            lock (this)
            {
                var code = pdu[0];
                try
                {
                    switch (code)
                    {
                        case 1: return ReadBits(code, Coils, pdu);
                        case 2: return ReadBits(code, Inputs, pdu);
                        case 3: return ReadWords(code, HoldingRegisters, pdu);
                        case 4: return ReadWords(code, InputRegisters, pdu);
                        case 15:
                            for (var i = 0; i < Word(pdu, 3); i++)
                                Coils[Word(pdu, 1) + i] = (pdu[6 + i / 8] & (1 << (i % 8))) != 0;
                            return pdu.Take(5).ToArray();
                        case 16:
                            for (var i = 0; i < Word(pdu, 3); i++)
                                HoldingRegisters[Word(pdu, 1) + i] = (ushort)Word(pdu, 6 + i * 2);
                            return pdu.Take(5).ToArray();
                        case 17: return Counted(code, Bootloader.InBootMode ? BootSlaveId() : SlaveId);
                        case 20: return ReadFileRecord(pdu);
                        case 105: return Counted(code, Encoding.ASCII.GetBytes(Clock.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
                        case 0x47: return Bootloader.Process(pdu) ?? Exception(code, 1);
                        default: return Exception(code, 1);
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    return Exception(code, 2);
                }
            }
        }

        private byte[] ReadBits(byte code, bool[] bits, byte[] pdu)
        {
            int start = Word(pdu, 1), count = Word(pdu, 3);
            if (count < 1 || count > 2000)
                return Exception(code, 3);
            var data = new byte[(count + 7) / 8];
            for (var i = 0; i < count; i++)
                if (bits[start + i])
                    data[i / 8] |= (byte)(1 << (i % 8));
            return Counted(code, data);
        }

        private byte[] ReadWords(byte code, ushort[] words, byte[] pdu)
        {
            int start = Word(pdu, 1), count = Word(pdu, 3);
            if (count < 1 || count > 125)
                return Exception(code, 3);
            return Counted(code, Enumerable.Range(start, count).SelectMany(a => new[] { (byte)(words[a] >> 8), (byte)words[a] }).ToArray());
        }

        // One sub-request of reference type 6: file, first record, record count
        private byte[] ReadFileRecord(byte[] pdu)
        {
            int file = Word(pdu, 3), record = Word(pdu, 5), count = Word(pdu, 7);
            if (pdu[2] != 6 || !files.TryGetValue(file, out var image) || (record + count) * 2 > image.Length + image.Length % 2)
                return Exception(20, 2);
            var data = new byte[count * 2];
            Array.Copy(image, record * 2, data, 0, Math.Min(data.Length, image.Length - record * 2)); // an odd image ends in a half record
            return Counted(20, new[] { (byte)(data.Length + 1), (byte)6 }.Concat(data).ToArray());
        }

        // In boot mode the record names the bootloader's hardware code (489)
        private byte[] BootSlaveId()
        {
            var id = SlaveId.Take(21).ToArray();
            id[6] = 0x01;
            id[7] = 0xE9;
            return id;
        }

        private static int Word(byte[] data, int index) => (data[index] << 8) | data[index + 1];

        private static byte[] Counted(byte code, byte[] data) => new[] { code, (byte)data.Length }.Concat(data).ToArray();

        private static byte[] Exception(byte code, byte exception) => new[] { (byte)(code | 0x80), exception };

        #endregion
    }
}
