/* An InvokeCommand request of a web screen: the app command to run. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class InvokeCommandRequest
    {
        public string command { get; set; }
    }
}
