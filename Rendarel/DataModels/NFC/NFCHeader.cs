/*
 * Builds the full NFC header from four consecutive sub-headers: general, device info, OEM info and
 * stone. Each is loaded, in that fixed order, from its own slice of the input. Parsing stops at
 * the first sub-header that fails, and that sub-header's error is returned.
 */
using Rendarel.Resources;
using ObvaVex;

namespace Rendarel.DataModels.NFC
{
    public class NFCHeader
    {
        /// <summary>
        /// The total length is the sum of the four sub-header sizes, and the slices below are cut
        /// at those same boundaries.
        /// </summary>
        public static int Size => GeneralNFCHeader.Size + DeviceInfoNFCHeader.Size + OEMInfoNFCHeader.Size + StoneNFCHeader.Size;
        public GeneralNFCHeader GeneralNfcHeader { get; } = new GeneralNFCHeader();
        public DeviceInfoNFCHeader DeviceInfoNfcHeader { get; } = new DeviceInfoNFCHeader();
        public OEMInfoNFCHeader OEMInfoHeader { get; } = new OEMInfoNFCHeader();
        public StoneNFCHeader StoneNfcHeader { get; } = new StoneNFCHeader();


        public bool TryLoad(byte[] readedBytes, out string error)
        {
            var headerOffset = 0;

            // Each slice starts where the previous sub-header ended, so changing one Size shifts
            // every later slice.
            if (!GeneralNfcHeader.TryLoad(readedBytes.Slice(headerOffset, GeneralNFCHeader.Size), out error))
                return false;
            headerOffset += GeneralNFCHeader.Size;

            if (!DeviceInfoNfcHeader.TryLoad(readedBytes.Slice(headerOffset, DeviceInfoNFCHeader.Size), out error))
                return false;
            headerOffset += DeviceInfoNFCHeader.Size;

            if (!OEMInfoHeader.TryLoad(readedBytes.Slice(headerOffset, OEMInfoNFCHeader.Size), out error))
                return false;
            headerOffset += OEMInfoNFCHeader.Size;

            if (!StoneNfcHeader.TryLoad(readedBytes.Slice(headerOffset, StoneNFCHeader.Size), out error))
                return false;
            headerOffset += StoneNFCHeader.Size;

            return true;
        }
    }
}
