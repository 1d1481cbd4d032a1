namespace ObvaVex.Targeting
{
  /// <summary>
  /// Represents the possible errors during the binary file validation
  /// </summary>
  public enum BinaryFileInfoError
  {
    /// <summary>
    /// Ok. No errors encountered during the validation.
    /// </summary>
    Ok = 0,

    /// <summary>
    /// No file selected.
    /// </summary>
    NotSelected = 1,

    /// <summary>
    /// File does not exist.
    /// </summary>
    FileDoesNotExist = 2,

    /// <summary>
    /// File invalid. 
    /// </summary>
    Invalid = 3,

    /// <summary>
    /// Crc mismatch. The binary has been corrupted during the compilation or the parsing.
    /// </summary>
    CrcMismatch = 4,

    /// <summary>
    /// HeaderInvalid. The header does not respect the requirements. The file has been probably corrupted.
    /// </summary>
    HeaderInvalid = 5,

    /// <summary>
    /// Size mismatch. The file is bigger than expected.
    /// </summary>
    SizeMismatch = 6,
  }
}
