/*
 * Connects a polling base class to the API for one fixed tenant, plant and device, chosen at
 * construction, using each section's Name as a metric code. ReadSections fetches many metrics in
 * one PATCH request, ReadSection fetches one, and WriteSection patches one. Each returns false on
 * any non-200 status, including the API's synthetic 409, or on any exception, and none of them
 * throws.
 */
using Applica.Http;
using ObvaVex;
using Newtonsoft.Json;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Rendarel.Armilla
{
    public class ArmillaManager : BaseHttpManager
    {
        protected override int MaxReadCount => 50;

        protected override int MaxWriteCount => 8;

        protected override int MinPollingDelay => 500;

        readonly string token;
        readonly string tenant;
        readonly string plant;
        readonly string device;

        /// <summary>
        /// This is the body of a single metric read; only its "value" key is bound.
        /// </summary>
        class MetricsResponse
        {
            public object Value { get; }

            [JsonConstructor]
            public MetricsResponse(object value)
            {
                Value = value;
            }
        }

        /// <summary>
        /// This is the body of a multi-metric read: an array of code/value pairs.
        /// </summary>
        class ValuesResponse
        {
            public Metric[] Metrics { get; }

            [JsonConstructor]
            public ValuesResponse(Metric[] metrics)
            {
                Metrics = metrics;
            }
        }

        /// <summary>
        /// Inside this manager, this nested Metric hides the namespace-level Metric class.
        /// ValuesResponse therefore binds only code and value.
        /// </summary>
        class Metric
        {
            public string Code { get; }
            public object Value { get; }

            [JsonConstructor]
            public Metric(object value, string code)
            {
                Value = value;
                Code = code;
            }
        }

        public ArmillaManager(string token, string tenant, string plant, string device)
        {
            this.token = token;
            this.tenant = tenant;
            this.plant = plant;
            this.device = device;
        }

        public override async Task<bool> ReadSections(IEnumerable<HttpSection> sections)
        {
            try
            {
                // One request carries the names of all sections. Sections whose metric is not
                // returned keep their previous value.
                using (var response = (await ArmillaAPI.GetValues(token, tenant, plant, device, sections.Select(s => s.Name).ToArray())))
                {
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        return false;
                    string content = await response.Content.ReadAsStringAsync();
                    ValuesResponse resp = JsonConvert.DeserializeObject<ValuesResponse>(content);
                    // Each returned value goes to the first section with the same Name, so with
                    // duplicate names only the first one is updated. A code that matches no
                    // section makes First throw, which returns false, but sections assigned before
                    // it keep their new values.
                    resp.Metrics.ForEach(v => sections.First(s => s.Name == v.Code).Value = v.Value);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        public override async Task<bool> ReadSection(HttpSection section)
        {
            try
            {
                using (var response = (await ArmillaAPI.GetMetric(token, tenant, plant, device, section.Name)))
                {
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        return false;
                    string content = await response.Content.ReadAsStringAsync();
                    MetricsResponse resp = JsonConvert.DeserializeObject<MetricsResponse>(content);
                    // A null or missing value counts as a failed read and leaves the section's
                    // value unchanged.
                    if (resp.Value == null)
                        return false;
                    else
                    {
                        section.Value = resp.Value;
                        return true;
                    }

                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        public override async Task<bool> WriteSection(HttpSection section)
        {
            try
            {
                using (var response = (await ArmillaAPI.PatchMetric(token, tenant, plant, device, section.Name, section.Value)))
                {
                    // Only 200 counts as success, so any other 2xx status, such as 204, returns
                    // false.
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        return false;
                    else
                        return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
