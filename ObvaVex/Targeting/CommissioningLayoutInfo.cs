/* A memory layout of the commissioning model (a log, the NFC image, the Modbus map...). */
using ObvaVex.Targeting.BusinessModels;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Memory layout of a group of parameters
  /// </summary>
  public class CommissioningLayoutInfo
  {
    public CommissioningLayoutType Type { get; set; }

    /// <summary>
    /// Identifier of the layout among those of its type (the log id for a log)
    /// </summary>
    public ushort Id { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// CRC of the layout's geometry
    /// </summary>
    public uint Crc { get; set; }

    /// <summary>
    /// Size of the layout's memory in bytes
    /// </summary>
    public int Size { get; set; }

    public ParameterLayoutInfo[] Parameters { get; set; } = new ParameterLayoutInfo[0];

    /// <summary>
    /// Gets where the parameter of that name lies, or null
    /// </summary>
    public ParameterLayoutInfo GetParameter(string name)
      => System.Array.Find(Parameters, item => item.Name == name);
  }
}
