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
  }
}
