/*
 * Stand-in for Mono.Android (not served by any registry here): the resources of a context.
 */
namespace Android.Content.Res
{
    /// <summary>
    /// The resources of a context; only their configuration for now.
    /// </summary>
    public class Resources
    {
        #region Properties

        /// <summary>
        /// The current device configuration.
        /// </summary>
        public Configuration Configuration { get; } = new Configuration();

        #endregion
    }
}
