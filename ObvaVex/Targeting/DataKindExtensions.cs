/* Questions on a DataKind: the flags it shares with a mask, and its size in device memory. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Extensions of <see cref="DataKind"/>
  /// </summary>
  public static class DataKindExtensions
  {
    /// <summary>
    /// True when the kind has at least one flag of the mask
    /// </summary>
    public static bool MatchWith(this DataKind kind, DataKind mask)
      => (kind & mask) != 0;

    /// <summary>
    /// Size of a value of the kind in bits (0 when it has no fixed size)
    /// </summary>
    public static uint GetSizeBit(this DataKind kind)
    {
      if (kind.MatchWith(DataKind.BOOL)) return 1;
      if (kind.MatchWith(DataKind.ANY_INT_8 | DataKind.ENUM)) return 8;
      if (kind.MatchWith(DataKind.ANY_INT_16 | DataKind.DATE | DataKind.CENTURY_DATE)) return 16;
      if (kind.MatchWith(DataKind.ANY_32 | DataKind.TIMESTAMP)) return 32;
      if (kind.MatchWith(DataKind.ANY_LONG)) return 64;
      return 0;
    }
  }
}
