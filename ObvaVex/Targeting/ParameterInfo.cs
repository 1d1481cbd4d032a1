/* A parameter of the commissioning model: its name, kind and limits. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Description of a device parameter
  /// </summary>
  public class ParameterInfo
  {
    public string Name { get; set; }

    public DataKind DataKind { get; set; }

    public bool ReadOnly { get; set; }

    /// <summary>
    /// Lowest value, as text of the kind (empty = none)
    /// </summary>
    public string Min { get; set; }

    /// <summary>
    /// Highest value, as text of the kind (empty = none)
    /// </summary>
    public string Max { get; set; }

    public string DefaultValue { get; set; }

    /// <summary>
    /// The parameter's <see cref="ParameterAttributes"/> flags
    /// </summary>
    public uint Attributes { get; set; }

    /// <summary>
    /// Tags of the parameter, separated by commas
    /// </summary>
    public string TagsString { get; set; }

    public string UomSymbol { get; set; }

    /// <summary>
    /// Name of the boolean parameter that shows or hides this one (empty = always shown)
    /// </summary>
    public string Visibility { get; set; }

    /// <summary>
    /// Code of the parameter in the device application (e.g. 2451, the password has expired)
    /// </summary>
    public int Code { get; set; }

    /// <summary>
    /// Name of the driver through which a remote device reads the parameter (null = the device's own)
    /// </summary>
    public string Driver { get; set; }
  }
}
