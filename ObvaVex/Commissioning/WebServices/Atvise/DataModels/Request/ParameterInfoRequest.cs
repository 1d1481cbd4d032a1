/* A ParameterInfo request of a web screen: the address of a parameter and the information asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class ParameterInfoRequest
    {
        public string paramName { get; set; }

        public string paramInfo { get; set; }
    }
}
