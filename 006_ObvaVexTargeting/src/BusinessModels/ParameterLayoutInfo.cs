/* Where a parameter lies in a memory layout, and how its raw value is scaled. */
namespace ObvaVex.Targeting.BusinessModels
{
  /// <summary>
  /// Position of a parameter in a layout
  /// </summary>
  public class ParameterLayoutInfo
  {
    public string Name { get; set; }

    /// <summary>
    /// Modbus table of the parameter: 0 coils, 1 discrete inputs, 2 input registers, 3 holding registers
    /// </summary>
    public int? Kind { get; set; }

    /// <summary>
    /// Offset in bytes from the start of the record
    /// </summary>
    public uint Offset { get; set; }

    /// <summary>
    /// Bit in the byte at Offset
    /// </summary>
    public uint Bit { get; set; }

    /// <summary>
    /// Last index of an array or a text
    /// </summary>
    public int Dimension { get; set; }

    /// <summary>
    /// Shown value = raw value * Factor + Increment
    /// </summary>
    public double Factor { get; set; } = 1;

    public int Increment { get; set; }
  }
}
