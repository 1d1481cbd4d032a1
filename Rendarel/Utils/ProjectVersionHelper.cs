/*
 * Converts a project version between a 4-byte form and text: three numeric parts and an optional
 * one-character suffix held in the last byte.
 */
using System;

namespace Rendarel.Utils
{
    public static class ProjectVersionHelper
    {
        public static string ToString(byte[] data)
        {
            if(data.Length != 4)
            {
                throw new Exception("Invalid Length");
            }

            // For example, {1, 2, 3, 0} gives "1.2.3", and a fourth byte of 'b' gives "1.2.3b"
            // with no dot before the suffix.
            string res = $"{(int)data[0]}.{(int)data[1]}.{(int)data[2]}";
            if(data[3] != 0)
                res += $"{(char)data[3]}";
            return res;
        }

        public static byte[] ToByteArray(string data)
        {
            var dataval = data.Split('.');
            if(dataval.Length != 3 && dataval.Length != 4)
            {
                throw new Exception("Invalid Length");
            }

            byte[] res = new byte[4];
            for (int i = 0; i < dataval.Length; i++)
            {               
                switch(i)
                {
                    case 0:
                    case 1:
                    case 2:
                        // byte.Parse throws on non-digits or on values above 255.
                        res[i] = byte.Parse(dataval[i]);
                        break;

                    case 3:
                        // char.Parse needs exactly one character. With only three parts, res[3]
                        // stays 0, which ToString reads as no suffix.
                        res[i] = (byte) char.Parse(dataval[i]);
                        break;
                }
                
            }
            return res;
        }
    }
}
