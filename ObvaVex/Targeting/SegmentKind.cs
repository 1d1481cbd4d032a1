namespace ObvaVex.Targeting
{
  /// <summary>
  /// Segment type
  /// </summary>
  public enum SegmentKind : int
  {
    /// <summary>
    /// No variable can be saved on this segment
    /// </summary>
    Invalid = -1,
    /// <summary>
    /// Variable is in the 'Global' variables area
    /// </summary>
    Global = 0,
    /// <summary>
    /// Variable is in the 'Retain' variables area
    /// </summary>
    Retain,
    /// <summary>
    /// Variable is in the 'Input' variables area
    /// </summary>
    Input,
    /// <summary>
    /// Variable is in the 'Output' variables area
    /// </summary>
    Output,
    /// <summary>
    /// Variable is in the 'Memory' variables area
    /// </summary>
    Memory,
    /// <summary>
    /// Variable is in the 'Constant' variables area
    /// </summary>
    Constant
  }
}
