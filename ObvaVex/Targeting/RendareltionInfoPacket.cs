/* The commissioning identity of the application carried by a smart packet. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Commissioning information of a smart packet
  /// </summary>
  public class RendareltionInfoPacket
  {
    public ApplicationInfo Info { get; set; }
  }
}
