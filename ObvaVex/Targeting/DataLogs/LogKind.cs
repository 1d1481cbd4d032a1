/*
 * Log kind stored as a byte; LogUtils rejects any other value as invalid.
 */
namespace ObvaVex.Targeting.DataLogs
{
  public enum LogKind : byte
  {
    Periodic = 0,
    Event = 1,
  }
}
