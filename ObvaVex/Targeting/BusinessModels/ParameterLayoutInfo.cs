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

    // What the device application's model (ISAI, 2CF) tells of the parameter, kept with its layout
    public int PlainAddress { get; set; }

    public int NumElements { get; set; }

    public DataKind DataType { get; set; }

    public bool IsArray { get; set; }

    public double ValueFactor { get; set; }

    public double ValueOffset { get; set; }

    public double MinLimit { get; set; }

    public double MaxLimit { get; set; }

    public bool? Read_Only { get; set; }

    public string UdmID { get; set; }

    public string Visible { get; set; }

    public string AllowedValues { get; set; }

    public float? Exponent { get; set; }

    public string ComputeValues { get; set; }

    public string OrderCode { get; set; }

    public bool Parametric { get; set; }

    public int Profile { get; set; }

    public ushort? ProfileSet { get; set; }

    public ushort? ProfileClear { get; set; }

    public ushort? ProfileCat { get; set; }

    public string TranslationUDM { get; set; }
  }
}
