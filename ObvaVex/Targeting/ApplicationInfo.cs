/* Identity of the application (project) that runs on a device. */
using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Project loaded on the device
  /// </summary>
  public class ApplicationInfo
  {
    public Guid Guid { get; set; }

    public string Name { get; set; }

    public string Version { get; set; }

    /// <summary>
    /// CRC of the memory geometry of the project
    /// </summary>
    public uint Crc { get; set; }

    /// <summary>
    /// Bootloader version of the device a clone was taken from
    /// </summary>
    public string BootloaderVersion { get; set; }

    /// <summary>
    /// Firmware version of the device a clone was taken from
    /// </summary>
    public string FirmwareVersion { get; set; }
  }
}
