/* The language of a set of project texts, as far as the app tells them apart. */
namespace ObvaVex.Targeting
{
  public enum Language
  {
    Other,
    English,
  }
}
