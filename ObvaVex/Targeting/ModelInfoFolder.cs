/* The model of a device application as the content folders name it: OEM, project, machine and version. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Identity of a model's content folder
  /// </summary>
  public class ModelInfoFolder
  {
    public ModelInfoFolder(string oemId, string projectGuid, string machineCode, string version)
    {
      OemId = oemId;
      ProjectGuid = projectGuid;
      MachineCode = machineCode;
      Version = version;
    }

    public string OemId { get; }

    public string ProjectGuid { get; }

    public string MachineCode { get; }

    public string Version { get; }
  }
}
