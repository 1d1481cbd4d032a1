/*
 * An alarm that the device raises: the name of the parameter that tells if it is active, and the
 * name of the parameter that holds its code.
 */
namespace ObvaVex.Commissioning.BusinessModels
{
    public class ActiveAlarm
    {
        public string Name { get; set; }

        public string Code { get; set; }
    }
}
