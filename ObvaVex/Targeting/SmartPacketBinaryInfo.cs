/* A binary (bootloader, firmware or application) carried by a smart packet. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Binary of a smart packet
  /// </summary>
  public class SmartPacketBinaryInfo
  {
    public SmartPacketBinary Binary { get; set; }

    /// <summary>
    /// Packed version of the binary, as the device reports its own
    /// </summary>
    public uint Version { get; set; }

    /// <summary>
    /// Image to write to the device
    /// </summary>
    public byte[] Data { get; set; }

    /// <summary>
    /// Signature of the image, if the packet has one
    /// </summary>
    public BinarySignatureInfo? Signature { get; set; }
  }
}
