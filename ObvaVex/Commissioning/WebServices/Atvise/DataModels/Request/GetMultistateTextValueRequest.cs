/* A GetEnumDescription request of a web screen: the address of the multistate parameter whose value label it asks for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class GetMultistateTextValueRequest
    {
        public string paramName { get; set; }
    }
}
