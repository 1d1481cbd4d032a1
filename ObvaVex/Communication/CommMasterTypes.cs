/*
 * Types that the communication master hands out about the connected device.
 */
using System;

namespace ObvaVex.Communication
{
    public static class CommMasterTypes
    {
        /// <summary>
        /// Run-time options that can be asked of the device
        /// </summary>
        public enum RTOptions
        {
            /// <summary>
            /// The platform information: an <see cref="OemInfo"/>
            /// </summary>
            PlatformInfo,
        }

        /// <summary>
        /// Identity of the device's manufacturer (OEM) and of its overriding OEM (OV), if any
        /// </summary>
        public struct OemInfo
        {
            public Guid OemId { get; set; }
            public string MachineCode { get; set; }
            public Guid OV_OemID { get; set; }
            public string OV_MachineCode { get; set; }
            public string OemField1 { get; set; }
            public string OemField2 { get; set; }
            public string OemField3 { get; set; }
            public DateTime ProductionDate { get; set; }
        }

        /// <summary>
        /// Identifier of the connected device (its serial number)
        /// </summary>
        public struct DeviceID
        {
            public ulong ID { get; set; }
        }

        /// <summary>
        /// Device firmware and bootloader versions, held in 4 bytes: major, minor, build and an optional letter
        /// </summary>
        public static class DevVer
        {
            /// <summary>
            /// Gives the text of a version, e.g. 0x01020300 as "1.2.3" and 0x01020362 as "1.2.3b"
            /// </summary>
            public static string Format(uint version)
            {
                string text = $"{version >> 24}.{(version >> 16) & 0xFF}.{(version >> 8) & 0xFF}";
                return (version & 0xFF) == 0 ? text : text + (char)(version & 0xFF);
            }
        }
    }
}
