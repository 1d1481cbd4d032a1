/* A project opened from a remote device (cloud or web server): its identity and the parameters it publishes. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Project of a remote device
  /// </summary>
  public class CloudProjectInfo
  {
    public string OemId { get; private set; }

    public string ProjectGuid { get; private set; }

    public string Version { get; private set; }

    public string MachineCode { get; private set; }

    /// <summary>
    /// The parameters the device publishes (null = those of the project's model)
    /// </summary>
    public ParameterInfo[] ParametersInfo { get; set; }

    public void Init(string oemId, string projectGuid, string version, string machineCode)
    {
      OemId = oemId;
      ProjectGuid = projectGuid;
      Version = version;
      MachineCode = machineCode;
    }
  }
}
