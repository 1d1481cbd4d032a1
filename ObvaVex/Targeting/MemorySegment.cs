namespace ObvaVex.Targeting
{
  public enum MemorySegment : byte
  {
    /// <summary>
    /// This item is a valor
    /// </summary>
    None = 0x00,
    /// <summary>
    /// This variable is a constant
    /// </summary>
    Constant = 0x01,
    /// <summary>
    /// This variable is for intermediate results obtained by the evaluation of operations
    /// </summary>
    Evaluation = 0x02,
    /// <summary>
    /// This variable is a global-only variable
    /// </summary>
    Global = 0x03,
    /// <summary>
    /// This variable is an input specific variable
    /// </summary>
    Input = 0x04,
    /// <summary>
    /// This variable is a local-only variable
    /// </summary>
    Local = 0x05,
    /// <summary>
    /// This variable is a member-only variable
    /// </summary>
    Member = 0x06,
    /// <summary>
    /// This variable is a memory-only variable
    /// </summary>
    Memory = 0x07,
    /// <summary>
    /// This variable is an output-only variable
    /// </summary>
    Output = 0x08,
    /// <summary>
    /// This variable is a persistent-only variable and global too
    /// </summary>
    Persistent = 0x09,
    /// <summary>
    /// This variable is a retain-only variable and global too
    /// </summary>
    Retain = 0x0A,
    /// <summary>
    /// This variable is for a return from functions
    /// </summary>
    Return = 0x0B,
    /// <summary>
    /// This variable is for static fields, spezification need
    /// </summary>
    Static = 0x0C,
    /// <summary>
    /// This variable refers to the application, that it's in a RAM
    /// </summary>
    Ram = 0x0D,
    /// <summary>
    /// This variable refers to the application, that it's in a ROM
    /// </summary>
    Rom = 0x0E,
    /// <summary>
    /// This variable is in an NFC context
    /// </summary>
    Nfc = 0x0F,
    /// <summary>
    /// This variable is in a log context
    /// </summary>
    Log = 0x10
  };
}
