using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Flags of the application's meta informations.
  /// </summary>
  [Flags]
  public enum AppMetaFlags : byte
  {
    /// <summary>
    /// Profiling enabled.
    /// </summary>
    Profiling = 1,
  }
}
