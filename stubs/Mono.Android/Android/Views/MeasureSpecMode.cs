/*
 * Stand-in for Mono.Android (not served by any registry here): the mode of a measure spec.
 */
namespace Android.Views
{
    /// <summary>
    /// How a parent constrains the size of a child.
    /// </summary>
    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = int.MinValue,
    }
}
