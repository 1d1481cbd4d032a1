/* A SetAppConfig request of a web screen: an app setting and its new value. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class SetAppConfigRequest
    {
        public string key { get; set; }

        public string value { get; set; }
    }
}
