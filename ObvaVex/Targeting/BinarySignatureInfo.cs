namespace ObvaVex.Targeting
{
  /// <summary>
  /// Class to represent how to access a signature
  /// </summary>
  public struct BinarySignatureInfo
  {
    /// <summary>
    /// Value of the signature
    /// </summary>
    public string Value;

    /// <summary>
    /// Description of the signature
    /// </summary>
    public string Description;

    /// <summary>
    /// Type of the signature
    /// </summary>
    public BinaryType Type;
  }
}
