using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Smart packet content
  /// </summary>
  [Flags]
  public enum SmartPacketBinary
  {
    /// <summary>
    /// no smart packet tracking or false value
    /// </summary>
    None = 0,

    /// <summary>
    /// bootloader
    /// </summary>
    Boot = 1,

    /// <summary>
    /// firmware
    /// </summary>
    Firmware = 2,

    /// <summary>
    /// application
    /// </summary>
    Application = 4,

    /// <summary>
    /// bootloader (other spelling)
    /// </summary>
    MainBoot = Boot
  }
}
