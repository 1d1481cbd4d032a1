namespace ObvaVex.Targeting
{
  /// <summary>
  /// Int and Lrows header type.
  /// </summary>
  public enum HeaderKind : int
  {
    /// <summary>
    /// Symbol and not value.
    /// </summary>
    None = 0,
    /// <summary>
    /// 2 bytes.
    /// </summary>
    Short,
    /// <summary>
    /// 4 bytes.
    /// </summary>
    Long
  };
}
