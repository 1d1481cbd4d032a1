/* A GetAlarms request of a web screen: which alarm lists it asks for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class GetAlarmsRequest
    {
        public bool getActive { get; set; }

        public bool getHistory { get; set; }
    }
}
