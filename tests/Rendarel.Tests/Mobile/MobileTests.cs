/*
 * Checks the mobile helpers: the dialog service with its toasts and loading dialog, the crash log
 * written on an unhandled exception, and the NFC tag memory kept in a file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.Helpers;
using ObvaVex.Mobile.NFC;
using Xunit;

namespace Rendarel.Tests.Mobile
{
    /// <summary>
    /// Tests in the IoC collection do not run in parallel, so resetting the shared container here
    /// cannot disturb another test.
    /// </summary>
    [Collection("IoC")]
    public class MobileTests
    {
        [Fact]
        public void DialogServiceQueuesToastsAndSuspendsLoadingForDialogs()
        {
            // The container is cleared and filled with only these services, so the loading service
            // shows its dialogs through the recording service.
            IoC.Reset();
            IoC.Instance.Register<IDispatcherService, DefaultDispatcherService>(true);
            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<IDialogService, RecordingDialogService>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            var dialogs = (RecordingDialogService)IoC.Instance.Resolve<IDialogService>();

            // A success message given a duration is recorded as a toast, and the wait covers its
            // asynchronous display.
            dialogs.ShowMessageAsync(new DialogMessageSettings("Saved", DialogMessageType.Success), 10);
            SpinWait.SpinUntil(() => dialogs.Shown.Count > 0, 10000);
            Assert.Equal("toast Success Saved", dialogs.Shown.Single());

            IoC.Instance.Resolve<ILoadingService>().ExecuteOperation(new LoadingOperation("Writing", "NFC"),
                () => dialogs.ShowMessage(new DialogMessageSettings("Tag removed", DialogMessageType.Error)));
            // The loading dialog is hidden while the error message shows and shown again after it,
            // and the two final hides close it when the operation ends.
            Assert.Equal(new[] { "dialog NFC|Writing|True|0/0|", "hide", "message Error Tag removed", "dialog NFC|Writing|True|0/0|", "hide", "hide" },
                dialogs.Shown.Skip(1).ToArray());
        }

        [Fact]
        public void CrashLogIsWrittenWithDeviceInformation()
        {
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string queue = Path.Combine(documents, "CrashLogsQueue");
            // Removing the queue leaves only the file written below, so Single finds it.
            if (Directory.Exists(queue))
                Directory.Delete(queue, true);
            Directory.CreateDirectory(Path.Combine(documents, "LogInfos"));
            // This device-information file gives the log its _S7_C42 name ending and supplies the
            // Client:C42 text.
            File.WriteAllLines(Path.Combine(documents, "LogInfos", "logInfos.nfo"), new[] { "Client:C42", "S7" });
            LogFileGenerator.CurrentDomain_UnhandledException(this,
                new DetailedUnhandledExceptionEventArgs(new InvalidOperationException("boom"), true, new[] { "trace line" }));
            string file = Directory.GetFiles(queue).Single();
            Assert.EndsWith("_S7_C42.txt", file);
            string text = File.ReadAllText(file);
            Assert.Contains("Client:C42", text);
            Assert.Contains("boom", text);
            Assert.Contains("trace line", text);
        }

        [Fact]
        public void FileSourceReadsWritesAndReadsBackTagMemory()
        {
            string path = Path.GetTempFileName();
            // Sixteen bytes, 0 to 15, make up the tag memory.
            File.WriteAllBytes(path, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray());
            using (var source = new NFCFileSource(path))
            {
                Assert.True(source.IsConnected);
                Assert.Null(source.Read(4, 4, out byte[] data));
                Assert.Equal(new byte[] { 4, 5, 6, 7 }, data);
                // Five bytes from offset 12 overrun the 16-byte memory by one; the write still
                // succeeds and the memory keeps its length, so only A0 to A3 remain.
                Assert.Null(source.Write(12, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4 }));
                Assert.Null(source.ReadAll(out data));
                Assert.Equal(16, data.Length);
                Assert.Equal(new byte[] { 11, 0xA0, 0xA1, 0xA2, 0xA3 }, data.Skip(11).ToArray());
                Assert.False(source.IsProtected(out AuthStatus status));
                Assert.Equal(AuthStatus.Unprotected, status);
            }
            File.Delete(path);
            // Once the file is gone, a read returns an error and gives no data.
            Assert.NotNull(new NFCFileSource(path).Read(0, 4, out byte[] none));
            Assert.Null(none);
        }

        [Fact]
        public void FileSourceWritePastTheEndKeepsTagMemory()
        {
            string path = Path.GetTempFileName();
            byte[] memory = Enumerable.Range(0, 16).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(path, memory);
            using (var source = new NFCFileSource(path))
                Assert.NotNull(source.Write(20, new byte[] { 0xA0, 0xA1 }));
            Assert.Equal(memory, File.ReadAllBytes(path));
            File.Delete(path);
        }
    }
}
