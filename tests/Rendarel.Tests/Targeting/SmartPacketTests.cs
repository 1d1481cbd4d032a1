/*
 * Builds packets in a block format and checks that SmartPacket finds the binaries, the signature
 * tied to the firmware and the commissioning info, and that malformed input throws
 * InvalidDataException whose message names a BinaryFileInfoError member. A packet is a uint total
 * length, a ushort block count, the blocks and a CRC16 over all bytes before it; each block is a
 * short code, a short subcode, a uint payload length and the payload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using Xunit;

namespace Rendarel.Tests.Targeting
{
    public class SmartPacketTests
    {
        private static readonly Guid Project = Guid.NewGuid();

        private static IEnumerable<byte> Block(short code, short subcode, byte[] payload)
            => BitConverter.GetBytes(code).Concat(BitConverter.GetBytes(subcode)).Concat(BitConverter.GetBytes((uint)payload.Length)).Concat(payload);

        private static byte[] Packet(params IEnumerable<byte>[] blocks)
        {
            var body = blocks.SelectMany(b => b).ToArray();
            // The total length counts the 4-byte length, the 2-byte block count and the 2 CRC
            // bytes on top of the body, so an empty body gives 8.
            var data = BitConverter.GetBytes((uint)(body.Length + 8)).Concat(BitConverter.GetBytes((ushort)blocks.Length)).Concat(body).ToArray();
            return data.Concat(new Crc16().ComputeChecksumBytes(data, 0)).ToArray();
        }

        /// <summary>
        /// Bootloader and OS payloads start with a uint version; the Security block's first byte
        /// names the binary its signature belongs to (OS here); the Commissioning block holds a
        /// 16-byte GUID, the uint 77 and the version text.
        /// </summary>
        private static byte[] Sample() => Packet(
            Block(BinaryBlockCodes.Bootloader, 0, BitConverter.GetBytes(0x01020003u).Concat(new byte[] { 9, 9 }).ToArray()),
            Block(BinaryBlockCodes.Os, 0, BitConverter.GetBytes(0x02000001u).Concat(new byte[] { 1, 2, 3 }).ToArray()),
            Block(BinaryBlockCodes.Security, BinaryBlockCodes.SecurityRsakey, new[] { (byte)BinaryType.OS }.Concat(Encoding.UTF8.GetBytes("SIG")).ToArray()),
            Block(BinaryBlockCodes.Commissioning, BinaryBlockCodes.CommissioningInfo, Project.ToByteArray().Concat(BitConverter.GetBytes(77u)).Concat(Encoding.UTF8.GetBytes("1.4")).ToArray()));

        [Fact]
        public void PacketGivesBinariesSignatureAndCommissioningInfo()
        {
            var packet = new SmartPacket(Sample());

            // The OS block counts as firmware, and no application block is present.
            Assert.True(packet.ContainsBoot && packet.ContainsFirmware && !packet.ContainsRendareltion);
            Assert.Equal(0x01020003u, packet.TryGetBinaryInfo(SmartPacketBinary.MainBoot).Version);
            var firmware = packet.TryGetBinaryInfo(SmartPacketBinary.Firmware);
            Assert.Equal(new byte[] { 1, 2, 3 }, firmware.Data);
            Assert.Equal("SIG", firmware.Signature?.Value);
            Assert.Null(packet.TryGetBinaryInfo(SmartPacketBinary.Application));
            Assert.Equal("1.4", packet.TryGetCommissioningInfo().Info.Version);
            Assert.Equal(Project, packet.TryGetCommissioningInfo().Info.Guid);
        }

        [Fact]
        public void BadPacketsReportTheirError()
        {
            var crc = Sample();
            // Byte 12 falls in the first block's payload length (that block header spans bytes
            // 6–13); the CRC is left as it was, so the CRC check reports first.
            crc[12] ^= 1;
            var overrun = Sample();
            // Setting the length's low byte to 255 makes the first block run past the packet; the
            // CRC is recomputed so only the walk through the blocks can fail.
            overrun[10] = 0xFF;
            Array.Copy(new Crc16().ComputeChecksumBytes(overrun.Take(overrun.Length - 2).ToArray(), 0), 0, overrun, overrun.Length - 2, 2);

            Assert.Equal(nameof(BinaryFileInfoError.CrcMismatch), Assert.Throws<InvalidDataException>(() => new SmartPacket(crc)).Message);
            // One trailing byte makes the buffer longer than its stored total length.
            Assert.Equal(nameof(BinaryFileInfoError.SizeMismatch), Assert.Throws<InvalidDataException>(() => new SmartPacket(Sample().Concat(new byte[1]).ToArray())).Message);
            Assert.Equal(nameof(BinaryFileInfoError.HeaderInvalid), Assert.Throws<InvalidDataException>(() => new SmartPacket(Sample().Take(5).ToArray())).Message);
            Assert.Equal(nameof(BinaryFileInfoError.Invalid), Assert.Throws<InvalidDataException>(() => new SmartPacket(overrun)).Message);
            // A packet with no blocks is also rejected as Invalid.
            Assert.Equal(nameof(BinaryFileInfoError.Invalid), Assert.Throws<InvalidDataException>(() => new SmartPacket(Packet())).Message);
        }
    }
}
