/*
 * Reads the fields of a web screen's request: a JSON object in the body or, with no body, the
 * query string, where a field named with "[]" is a list given once per item
 * (?address[]=A&address[]=B). The field names are those of the request type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request
{
    /// <summary>
    /// Parser of the requests of one type
    /// </summary>
    /// <typeparam name="TRequest">Type of the request.</typeparam>
    public class AtviseRequestDAL<TRequest> where TRequest : new()
    {
        /// <summary>
        /// Reads the request's fields.
        /// </summary>
        /// <param name="request">Request of the web screen.</param>
        /// <returns>The request, with the fields that it gives.</returns>
        public TRequest ReadAtviseRequestData(HttpListenerRequest request)
        {
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    return JsonConvert.DeserializeObject<TRequest>(reader.ReadToEnd()) ?? new TRequest();
                }
            }

            var fields = new JObject();
            foreach (string key in request.QueryString.AllKeys)
            {
                if (key == null)
                {
                    continue;
                }

                fields[key.TrimEnd('[', ']')] = key.EndsWith("[]") ? new JArray(request.QueryString.GetValues(key)) : (JToken)request.QueryString[key];
            }

            return fields.ToObject<TRequest>();
        }
    }
}
