/*
 * Checks that NFCHeader.TryLoad parses the four CRC-tailed blocks built by NfcTagImage.Header into
 * their fields, and that flipping one byte makes it fail with the name of the block whose CRC no
 * longer matches.
 */
using System;
using Rendarel.DataModels.NFC;
using Xunit;

namespace Rendarel.Tests.NFC
{
    public class NfcHeaderTests
    {
        [Fact]
        public void HeaderBlocksAreParsedAfterTheirCrcCheck()
        {
            var project = Guid.NewGuid();
            var header = new NFCHeader();

            Assert.True(header.TryLoad(NfcTagImage.Header(project), out var error), error);
            // 176 is the sum of the four blocks with their 2-byte CRCs: 8 + 20 + 120 + 28.
            Assert.Equal(176, NFCHeader.Size);
            Assert.True(header.GeneralNfcHeader.WrittenFromRF);
            Assert.Equal(0x10u, header.GeneralNfcHeader.PayloadLenght);
            Assert.Equal(NfcTagImage.Serial, header.DeviceInfoNfcHeader.SerialNumber);
            Assert.Equal(0x0102u, header.DeviceInfoNfcHeader.BootloaderVersion);
            Assert.Equal(NfcTagImage.Oem, header.OEMInfoHeader.OEMId);
            Assert.Equal(NfcTagImage.MachineCode, header.OEMInfoHeader.MachineCode);
            Assert.Equal("F3", header.OEMInfoHeader.OEMField3);
            Assert.Equal(86400u, header.OEMInfoHeader.OEMProductionDate);
            Assert.Equal(project, header.StoneNfcHeader.ProjectGuid);
            Assert.Equal("1.2.3", header.StoneNfcHeader.ProjectVersion);
            Assert.Equal(0xCAFEu, header.StoneNfcHeader.VariablesGeometry);
        }

        /// <summary>
        /// Byte 3 lies in the general block at bytes 0 to 7, byte 60 in the OEM block at 28 to 147,
        /// and byte 175 is the last CRC byte of the project block at 148 to 175.
        /// </summary>
        [Theory]
        [InlineData(3, "GeneralNFCHeader")]
        [InlineData(60, "OEMInfoNFCHeader")]
        [InlineData(175, "StoneNFCHeader")]
        public void ABlockWithAWrongCrcIsReportedByName(int corruptedByte, string block)
        {
            var image = NfcTagImage.Header(Guid.NewGuid());
            image[corruptedByte] ^= 0xFF;

            Assert.False(new NFCHeader().TryLoad(image, out var error));
            Assert.Equal(block + ": Wrong data CRC.", error);
        }
    }
}
