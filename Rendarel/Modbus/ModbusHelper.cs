/*
 * Appends and checks the Modbus RTU CRC-16. Both AddCRCToFrame overloads compute the checksum over
 * everything before the two trailing bytes and store it in BitConverter order, which is low byte
 * first on little-endian machines. IsCRCCorrect recomputes the checksum the same way and compares.
 */
using System;
using System.Linq;

using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public static class ModbusHelper
    {
        public static byte[] AddCRCToFrame(int slaveAddress,byte[] frame)
        {
            // Leaves room for the address byte in front and two CRC bytes at the end; for example,
            // a 5-byte body gives an 8-byte result.
            var result = new  byte[frame.Length +3];
            Array.Copy(frame, 0, result, 1, frame.Length);
            result[0] = (byte)slaveAddress;
            // The CRC covers the address byte as well as the body.
            var CRCs = ModRTU_CRC(result.Take(result.Length - 2).ToArray());
            result[result.Length -2] = CRCs[0];
            result[result.Length -1] = CRCs[1];
            return result;
        }

        public static byte[] AddCRCToFrame(byte[] frame)
        {
            // Frames under four bytes return null instead of a frame with a CRC.
            if(frame.Length < 4)
            {
                return null;
            }
            var result = new  byte[frame.Length + 2];
            var CRCs = ModRTU_CRC(frame);
            Array.Copy(frame, result, frame.Length);
            result[result.Length -2] = CRCs[0];
            result[result.Length -1] = CRCs[1];
            return result;
        }

        public static bool IsCRCCorrect(byte[] frame)
        {
            // Frames under four bytes are reported as incorrect without computing a CRC.
            if(frame.Length <4)
            {
                return false;
            }
            var CRCs = ModRTU_CRC(frame.Take(frame.Length - 2).ToArray());
            return CRCs[0] ==  frame[frame.Length - 2] && CRCs[1] == frame[frame.Length -1];
        }


        private static byte[] ModRTU_CRC(byte[] frame)
        {
            // Starts at 0xFFFF and XORs in each byte, then shifts right eight times, XORing 0xA001
            // whenever the bit shifted out was 1.
            ushort crc = 0xFFFF;

            for (int pos = 0; pos < frame.Length; pos++)
            {
                crc ^= frame[pos];

                for (int i = 8; i != 0; i--)
                {
                    if ((crc & 0x0001) != 0)
                    {
                        crc >>= 1;
                        crc ^= 0xA001;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }

            var result = BitConverter.GetBytes(crc);
            return result;
        }
    }
}
