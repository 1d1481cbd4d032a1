/*
 * Event log header that adds no fields to those of the base header.
 */
namespace ObvaVex.Targeting.DataLogs.Headers
{
  public class EventLogHeader : BaseLogHeader
  {
    public EventLogHeader()
    {

    }
  }
}
