/*
 * The HTTP backend of a cpCO controller's web server at the address that the user gives:
 * GET /vars?name=A&name=B answers the values of the named variables as a JSON array of
 * {name, value} (a variable that the controller does not hold is left out; with no name, all
 * its variables), and POST /vars with one {name, value} writes a variable (404 when the
 * controller does not hold it).
 */
using Applica.Http;
using Newtonsoft.Json;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Applica.CpcoWeb
{
    /// <summary>
    /// Reads and writes the variables of a cpCO controller through its web server
    /// </summary>
    public class CpcoWebManager : BaseHttpManager
    {
        private readonly string ip;
        private readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(3000) };

        protected override int MaxReadCount => 50;

        protected override int MaxWriteCount => 8;

        protected override int MinPollingDelay => 1000;

        public CpcoWebManager(string ip)
        {
            this.ip = ip;
        }

        public override Task<bool> ReadSection(HttpSection section)
        {
            return ReadSections(new HttpSection[] { section });
        }

        public override async Task<bool> ReadSections(IEnumerable<HttpSection> sections)
        {
            var query = string.Join("&", sections.Select(s => "name=" + Uri.EscapeDataString(s.Name)));
            try
            {
                using (var response = await httpClient.GetAsync("http://" + ip + "/vars?" + query))
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                        return false;
                    var variables = JsonConvert.DeserializeObject<Variable[]>(await response.Content.ReadAsStringAsync());
                    foreach (var section in sections)
                        section.Value = variables.FirstOrDefault(v => v.Name == section.Name)?.Value;
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the names of all the variables that the controller holds, or null when it does not answer
        /// </summary>
        public async Task<string[]> ReadVariableNames()
        {
            try
            {
                using (var response = await httpClient.GetAsync("http://" + ip + "/vars"))
                    return response.StatusCode != HttpStatusCode.OK ? null
                        : JsonConvert.DeserializeObject<Variable[]>(await response.Content.ReadAsStringAsync()).Select(v => v.Name).ToArray();
            }
            catch
            {
                return null;
            }
        }

        public override async Task<bool> WriteSection(HttpSection section)
        {
            var content = new StringContent(new { name = section.Name, value = section.Value }.ToJson(), Encoding.UTF8, "application/json");
            try
            {
                using (var response = await httpClient.PostAsync("http://" + ip + "/vars", content))
                    return response.StatusCode == HttpStatusCode.OK;
            }
            catch
            {
                return false;
            }
        }

        private class Variable
        {
            public string Name { get; set; }

            public object Value { get; set; }
        }
    }
}
