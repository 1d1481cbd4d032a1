/*
 * Stand-in for Mono.Android (not served by any registry here): the look of a progress dialog.
 */
namespace Android.App
{
    /// <summary>
    /// The look of a progress dialog.
    /// </summary>
    public enum ProgressDialogStyle
    {
        /// <summary>A spinning wheel.</summary>
        Spinner = 0,

        /// <summary>A horizontal bar.</summary>
        Horizontal = 1,
    }
}
