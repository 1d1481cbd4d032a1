using System.Threading;
using ObvaVex.Mobile.Services;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Mobile
{
    public class DispatcherTests
    {
        /// <summary>The platform part: the UI thread is the one Forms runs main-thread work on.</summary>
        private class FormsDispatcher : MobileDispatcherService
        {
            public override bool CheckAccess() => !Device.IsInvokeRequired;
        }

        [Fact]
        public void RunsOnTheUiThreadAndBack()
        {
            FormsFixture.Init();
            var dispatcher = new FormsDispatcher();
            int caller = Thread.CurrentThread.ManagedThreadId;
            int ui = dispatcher.ExecuteOnUiThread(() => Thread.CurrentThread.ManagedThreadId);
            Assert.NotEqual(caller, ui);
            int background = dispatcher.ExecuteOnUiThread(() =>
            {
                Assert.True(dispatcher.CheckAccess());
                int inline = 0;
                dispatcher.ExecuteOnUiThread(() => inline = Thread.CurrentThread.ManagedThreadId);
                Assert.Equal(ui, inline);
                var done = new ManualResetEventSlim();
                int other = 0;
                dispatcher.ExecuteOnBackgroundThread(() => { other = Thread.CurrentThread.ManagedThreadId; done.Set(); });
                done.Wait(2000);
                return other;
            });
            Assert.NotEqual(ui, background);
            Assert.NotEqual(0, background);
        }
    }
}
