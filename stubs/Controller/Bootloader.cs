/*
 * Stand-in for the controller device: its bootloader (Modbus function 0x47). It enters and leaves
 * boot mode, stores the segments sent to the selected area (selecting an area erases it) and
 * answers the CRC-16 (Modbus polynomial, high byte first) over the stored image of an area. The
 * CRC request (op 5) carries one byte, the package's CRC_TYPE: this stand-in reads it as the code
 * of the area (the AREAVAL that selected it), so each area of a package is checked after all are sent.
 */
using System.Collections.Generic;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// The bootloader of the controller stand-in
    /// </summary>
    public class Bootloader
    {
        #region Fields / Attributes

        private readonly Dictionary<ushort, SortedDictionary<uint, byte[]>> areas = new Dictionary<ushort, SortedDictionary<uint, byte[]>>();

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets the largest segment the bootloader takes
        /// </summary>
        public ushort MaxSegment { get; set; } = 128;

        /// <summary>
        /// Gets whether the controller is in boot mode
        /// </summary>
        public bool InBootMode { get; private set; }

        /// <summary>
        /// Gets the area selected for the upload
        /// </summary>
        public ushort SelectedArea { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the image stored in an area, from its lowest address (gaps read as 0xFF)
        /// </summary>
        public byte[] Image(ushort area)
        {
            if (!areas.TryGetValue(area, out var segments) || segments.Count == 0)
                return new byte[0];
            var start = segments.Keys.First();
            var image = Enumerable.Repeat((byte)0xFF, (int)segments.Max(s => s.Key + s.Value.Length - start)).ToArray();
            foreach (var segment in segments)
                segment.Value.CopyTo(image, (int)(segment.Key - start));
            return image;
        }

        /// <summary>
        /// Answers a 0x47 request PDU, or null when the operation is not available
        /// </summary>
        public byte[] Process(byte[] pdu)
        {
            var op = pdu[1];
            if (op == 0x0A)
            {
                InBootMode = pdu[2] != 0;
                return pdu.Take(3).ToArray();
            }
            if (!InBootMode)
                return null;
            switch (op)
            {
                case 0x02:
                    SelectedArea = (ushort)((pdu[2] << 8) | pdu[3]);
                    areas[SelectedArea] = new SortedDictionary<uint, byte[]>();
                    return pdu.Take(4).ToArray();
                case 0x03:
                    return new byte[] { 0x47, op, 0, 0, 8, 0, 0, (byte)(MaxSegment >> 8), (byte)MaxSegment };
                case 0x04:
                case 0x07:
                    return new byte[] { 0x47, op, 0, 0, 0, 0 };
                case 0x06:
                    var address = (uint)((pdu[2] << 24) | (pdu[3] << 16) | (pdu[4] << 8) | pdu[5]);
                    if (!areas.ContainsKey(SelectedArea) || pdu[6] > MaxSegment || pdu.Length != 7 + pdu[6])
                        return null;
                    areas[SelectedArea][address] = pdu.Skip(7).ToArray();
                    return pdu.Take(7).Concat(new byte[4]).ToArray();
                case 0x0F:
                    return new byte[] { 0x47, op };
                case 0x05:
                    var crc = Crc16(Image(pdu[2]));
                    return new byte[] { 0x47, op, 2, (byte)(crc >> 8), (byte)crc };
            }
            return null;
        }

        private static ushort Crc16(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        #endregion
    }
}
