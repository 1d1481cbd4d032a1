/*
 * Test helper: starts Xamarin.Forms once, as MainActivity does on a phone.
 */
using Android.App;

namespace Rendarel.Tests
{
    /// <summary>
    /// Calls Forms.Init once for the whole test run (thread-safe).
    /// </summary>
    public static class FormsFixture
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Makes sure Forms is initialised.
        /// </summary>
        public static void Init()
        {
            lock (sync)
                if (!Xamarin.Forms.Forms.IsInitialized)
                    Xamarin.Forms.Forms.Init(new Activity(), null);
        }
    }
}
