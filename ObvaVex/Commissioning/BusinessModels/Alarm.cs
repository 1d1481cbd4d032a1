/*
 * A slot of the device's alarm log: the parameters of its code, time stamp and status
 * (0 while the alarm is active, 1 once it has ended).
 */
namespace ObvaVex.Commissioning.BusinessModels
{
    public class Alarm
    {
        public int Id { get; set; }

        public Parameter Code { get; set; }

        public Parameter TimeStamp { get; set; }

        public Parameter Status { get; set; }
    }
}
