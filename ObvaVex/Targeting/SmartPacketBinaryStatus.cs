namespace ObvaVex.Targeting
{
  public enum SmartPacketBinaryStatus : int
  {
    /// <summary>
    /// xml not found or did not accessed
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// xml found into exchange folder
    /// </summary>
    Present,
    /// <summary>
    /// xml not found into echange folder
    /// </summary>
    NotPresent,
    /// <summary>
    /// xml describe a backup firmware
    /// </summary>
    Reference,
    /// <summary>
    /// xml internal error or version not matching
    /// </summary>
    Invalid,
    /// <summary>
    /// xml is matching with XmlExchange.VersionMatching
    /// </summary>
    VersionMatching,
    /// <summary>
    /// xml not matched  with XmlExchange.VersionMatching
    /// </summary>
    VersionNotMatching
  }
}
