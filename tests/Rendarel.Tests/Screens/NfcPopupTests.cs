/*
 * The NFC popup (NfcPopupViewModel) as the app opens it, over the file-backed tag of a device whose
 * package is on the content stand-in: each request that it is given reaches the tag through the
 * app's NFC manager, and the popup closes when the tag has answered.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using Rendarel.DataModels.NFC;
using Rendarel.NFC;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class NfcPopupTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        // Opens the popup with the request; true once the popup has closed on the tag's answer
        private static bool Request(NfcRequest request)
        {
            var completed = new ManualResetEventSlim();
            var popup = IoC.Instance.Resolve<NfcPopupViewModel>();
            popup.OperationCompleted += (sender, e) => completed.Set();
            popup.NfcRequest = request;
            return completed.Wait(10000);
        }

        [Fact]
        public void TheTagIsRead_WrittenWithTheChangedValue_AndAuthenticated()
        {
            string tag = session.UseNfcTag();
            IoC.Instance.Resolve<BaseNFCManager>().ReadRequest(); // the header: the device's workspace opens
            Assert.True(Request(NfcRequest.Read));
            var level = session.Mobile.Workspace.GetParameter("Level");
            Assert.Equal(("1234", "7"), (session.Mobile.Workspace.GetParameter("Speed").Value, level.Value));

            Assert.True(session.SetValue(level, "-2"));
            Assert.True(Request(NfcRequest.Write));
            Assert.Equal(new byte[] { 0xFE, 0xFF }, File.ReadAllBytes(tag).Skip(NFCHeader.Size + 4).Take(2));

            Assert.True(Request(NfcRequest.Auth));
        }
    }
}
