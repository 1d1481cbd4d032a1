/* The texts of a project in one language, as the device or a package holds them (a JSON document). */
using System.Text;
using Newtonsoft.Json;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Project texts in one language
  /// </summary>
  public class LanguageData
  {
    public string Name { get; set; }

    public LanguageValue[] Values { get; set; } = new LanguageValue[0];

    /// <summary>
    /// Gets the language, as its name tells it (e.g. "en", "EN", "en-US" are English)
    /// </summary>
    [JsonIgnore]
    public Language Language => Name != null && Name.StartsWith("en", System.StringComparison.OrdinalIgnoreCase) ? Language.English : Language.Other;

    /// <summary>
    /// Reads the language from its UTF-8 JSON document, or null if it is not one
    /// </summary>
    public static LanguageData Load(byte[] content)
    {
      try
      {
        return JsonConvert.DeserializeObject<LanguageData>(Encoding.UTF8.GetString(content));
      }
      catch (JsonException)
      {
        return null;
      }
    }
  }
}
