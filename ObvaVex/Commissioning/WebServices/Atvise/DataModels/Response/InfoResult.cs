/* The answer to an Information request: the app's server took it. */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class InfoResult
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public CurrentStatusResult result { get; set; } = CurrentStatusResult.processed;
    }
}
