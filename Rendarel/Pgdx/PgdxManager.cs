/*
 * Connects the generic HTTP polling manager to the device API. A read fetches the whole default
 * group's values in one request and copies each matching tag onto the requested sections. A write
 * sends one tag per request. Both use the token and IP fixed at construction and report failure as
 * false rather than throwing. The nested classes mirror the JSON returned by the group read.
 */
using Applica.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Rendarel.Pgdx
{
    public class PgdxManager : BaseHttpManager
    {
        private readonly string ip;
        private readonly string token;

        /// <summary>
        /// int.MaxValue leaves the read and write counts effectively unlimited.
        /// </summary>
        protected override int MaxReadCount => int.MaxValue;

        protected override int MaxWriteCount => int.MaxValue;

        protected override int MinPollingDelay => 1000;

        public PgdxManager(string token, string ip)
        {
            this.token = token;
            this.ip = ip;
        }

        public override async Task<bool> ReadSection(HttpSection section)
        {
            // A single section still triggers a full group read.
            return await ReadSections(new HttpSection[] { section });
        }

        public override async Task<bool> ReadSections(IEnumerable<HttpSection> sections)
        {
            try
            {
                using (var response = PgdxApi.GetParametersValue(ip, token).Result)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var getParametersValueResponse = JsonConvert.DeserializeObject<GetParametersValueResponse>(await response.Content.ReadAsStringAsync());

                        foreach (var section in sections)
                        {
                            // Only the first group in the response is searched, matching tag names
                            // exactly. A section with no matching tag ends up with null.
                            var tag = getParametersValueResponse.gs.FirstOrDefault()?.tgs.FirstOrDefault(t => t.name == section.Name);
                            var val = tag?.value;

                            // Blank values are stored as null, so a tag value of "" or " " leaves
                            // the section empty.
                            section.Value = string.IsNullOrWhiteSpace(val?.ToString()) ? null : val;
                        }

                        return true;
                    }
                }
            }
            catch {}

            return false;
        }

        public override async Task<bool> WriteSection(HttpSection section)
        {
            try
            {
                using (var response = PgdxApi.SetParameterValue(ip, token, section.Name, section.Value).Result)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // The body is read but not inspected, so an OK status alone counts as
                        // success.
                        await response.Content.ReadAsStringAsync();
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        public class GetParametersValueResponse
        {
            public G[] gs { get; set; }
        }

        public class G
        {
            public Tg[] tgs { get; set; }
        }

        public class Tg
        {
            public string name { get; set; }
            public string code { get; set; }

            public object value { get; set; }
            public int type { get; set; }
            public int quality { get; set; }
            public DateTime ts { get; set; }
        }
    }
}
