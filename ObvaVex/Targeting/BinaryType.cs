namespace ObvaVex.Targeting
{
  /// <summary>
  /// Represents the type of a binary file.
  /// </summary>
	public enum BinaryType
	{
    /// <summary>
    /// Unknown type of binary file.
    /// </summary>
		Unknown = 0,

    /// <summary>
    /// Bootloader.
    /// </summary>
		Boot,

    /// <summary>
    /// Firmware OS.
    /// </summary>
		OS,

    /// <summary>
    /// Application.
    /// </summary>
		Application,
	}

}
