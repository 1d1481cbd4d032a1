/*
 * Stand-in for Mono.Android (not served by any registry here): an Android context.
 */
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// Access to the application environment: here, the resources of the stand-in device.
    /// </summary>
    public class Context
    {
        #region Properties

        /// <summary>
        /// The resources (and their configuration) of the device this context runs on.
        /// </summary>
        public virtual Resources Resources { get; } = new Resources();

        #endregion
    }
}
