namespace ObvaVex.Targeting.DataLogs
{
  /// <summary>
  /// Delegate called to read a log
  /// </summary>
  /// <param name="offset">Offset on memory.</param>
  /// <param name="size">Number of bytes to read.</param>
  /// <param name="data">Out parameter, it will contains the record.</param>
  public delegate string ReadLogData(uint offset, uint size, out byte[] data);
}
