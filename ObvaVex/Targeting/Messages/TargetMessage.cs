/* A request about a connected device, sent through the Messenger to the targets manager. */
using ObvaVex.Targeting.Operations;

namespace ObvaVex.Targeting.Messages
{
  public class TargetMessage
  {
    public TargetOperation Operation { get; }

    public RuntimeTarget Target { get; }

    public TargetMessage(TargetOperation operation, RuntimeTarget target)
    {
      Operation = operation;
      Target = target;
    }
  }
}
