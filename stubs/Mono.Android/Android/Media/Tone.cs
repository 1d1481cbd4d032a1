/*
 * Stand-in for Mono.Android (not served by any registry here): the tones of the tone generator.
 */
namespace Android.Media
{
    /// <summary>
    /// The tones the phone plays.
    /// </summary>
    public enum Tone
    {
        SupError = 25,
        CdmaAlertCallGuard = 93,
    }
}
