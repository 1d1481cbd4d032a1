/*
 * The texts of a product in every language: an .sti18n file is the JSON array of its languages.
 */
using System.IO;
using Newtonsoft.Json;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.DataModels
{
    public class InternationalizationData
    {
        public LanguageData[] Languages { get; set; } = new LanguageData[0];

        /// <summary>
        /// Reads the languages of an .sti18n file; none if it is not one
        /// </summary>
        public static InternationalizationData Load(string path)
        {
            try
            {
                return new InternationalizationData { Languages = JsonConvert.DeserializeObject<LanguageData[]>(File.ReadAllText(path)) ?? new LanguageData[0] };
            }
            catch (JsonException)
            {
                return new InternationalizationData();
            }
        }
    }
}
