/* The commissioning model of a device: its project, parameters and memory layouts (an .stc file is its UTF-8 JSON document). */
using System.Linq;
using System.Text;
using Newtonsoft.Json;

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

    /// <summary>
    /// Reads the model from the content of an .stc file, or null if it is not one
    /// </summary>
    public static CommissioningInfo Load(byte[] stcFile)
    {
      try
      {
        return JsonConvert.DeserializeObject<CommissioningInfo>(Encoding.UTF8.GetString(stcFile));
      }
      catch (JsonException)
      {
        return null;
      }
    }

    /// <summary>
    /// Reads the model from an .stc file, or null if it is not one
    /// </summary>
    public static CommissioningInfo Load(string path) => Load(System.IO.File.ReadAllBytes(path));

    #endregion
  }
}
