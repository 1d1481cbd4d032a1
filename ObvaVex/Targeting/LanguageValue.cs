/* One text of a language: the key it is known by and its translation. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Translated text of a key
  /// </summary>
  public class LanguageValue
  {
    public LanguageValue(string name, string text)
    {
      Name = name;
      Text = text;
    }

    public string Name { get; }

    public string Text { get; }
  }
}
