/* An EditParameter request of a web screen: the address of the parameter to edit in the app's editor. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class EditParameterRequest
    {
        public string paramName { get; set; }
    }
}
