/*
 * Stand-in for Mono.Android (not served by any registry here): brings the resource ids of the
 * app and its libraries together.
 */
using Android.Content.Res;

namespace Android.Runtime
{
    /// <summary>
    /// Called by the generated resource classes before their ids are used. On a phone it copies the
    /// app's ids into its libraries' classes; here every library keeps its own numbers, so it reads
    /// the ids of every resource class into the resource table, which fails when two resources
    /// share a number.
    /// </summary>
    public static class ResourceIdManager
    {
        #region Methods

        public static void UpdateIdValues() => ResourceTable.Load();

        #endregion
    }
}
