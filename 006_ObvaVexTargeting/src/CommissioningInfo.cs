/* The commissioning model of a device: its project, parameters and memory layouts. */
using System.Linq;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Memory model of a device project
  /// </summary>
  public class CommissioningInfo
  {
    #region Public properties

    public ApplicationInfo Info { get; set; } = new ApplicationInfo();

    public TargetDeviceInfo DeviceInfo { get; set; } = new TargetDeviceInfo();

    public CommissioningLayoutInfo[] Layouts { get; set; } = new CommissioningLayoutInfo[0];

    public ParameterInfo[] Parameters { get; set; } = new ParameterInfo[0];

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the parameter of that name, or null
    /// </summary>
    public ParameterInfo GetParameter(string name)
      => Parameters.FirstOrDefault(item => item.Name == name);

    #endregion
  }
}
