/*
 * Drives DefaultNFCManager as the workspace and popup do, over an NFCFileSource on a temp file
 * that holds a full tag image. The constructor resets the IoC container, registers the services
 * used here, writes the tag and records the header that each completed read reports. Each test
 * reads the header first, creates NFCWatch items on the data area and hands the manager the data
 * model through SetDataModel. It then reads, writes, authenticates or works from the cached tag.
 * Messages shown by the manager land in RecordingDialogService, where LastMessage polls for them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.NFC;
using ObvaVex.Mobile.NFC.Events;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Utils;
using Rendarel.DataModels.NFC;
using Rendarel.NFC;
using Rendarel.Services;
using Xunit;

namespace Rendarel.Tests.NFC
{
    /// <summary>The NFC jobs through the manager, as the workspace and the popup drive it, over a file-backed tag.</summary>
    [Collection("IoC")]
    public class NfcManagerTests : IDisposable
    {
        // Data area: Speed (INT) at 0, Run (BOOL) at byte 2 bit 1, byte 3 not in the layout, Level (INT) at 4.
        private static readonly byte[] Data = { 0xD2, 0x04, 0x02, 0x5A, 0x07, 0x00 };
        /// <summary>
        /// A fresh project GUID per test, written into the tag's project block.
        /// </summary>
        private readonly Guid project = Guid.NewGuid();
        /// <summary>
        /// GetTempFileName creates an empty file; the constructor overwrites it with the tag image
        /// and Dispose deletes it.
        /// </summary>
        private readonly string path = Path.GetTempFileName();
        private readonly RecordingDialogService dialogs;
        private readonly DefaultNFCManager manager = new DefaultNFCManager();
        /// <summary>
        /// Set by NfcReadHeaderCompleted; stays null until a header read completes.
        /// </summary>
        private NFCHeader header;

        public NfcManagerTests()
        {
            IoC.Reset();
            IoC.Instance.Register<IDispatcherService, DefaultDispatcherService>(true);
            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<IDialogService, RecordingDialogService>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            IoC.Instance.Register<ObvaVex.Targeting.Services.ITargetsManager, ObvaVex.Targeting.Services.TargetsManager>(true);
            IoC.Instance.Register<ObvaVex.Commissioning.ViewModels.WorkspaceDesignerViewModel>(true);
            // The container builds the dialog service, so the instance is fetched back to read its
            // Shown list.
            dialogs = (RecordingDialogService)IoC.Instance.Resolve<IDialogService>();
            File.WriteAllBytes(path, NfcTagImage.Tag(project, Data));
            manager.SetNfcSource(new NFCFileSource(path));
            manager.NfcReadHeaderCompleted += (s, e) => header = e.NfcHeader;
        }

        public void Dispose() => File.Delete(path);

        /// <summary>
        /// Offset is a byte offset into the data area; bit is used only by BOOL, and IsMonitored
        /// lets reads fill the watch.
        /// </summary>
        private NFCWatch Watch(string name, DataKind kind, uint offset, uint bit = 0)
            => new NFCWatch(manager, new ParameterInfo { DataKind = kind }, new ParameterLayoutInfo { Name = name, Offset = offset, Bit = bit }) { IsMonitored = true };

        /// <summary>
        /// Gives the 6-byte data length plus the project, version, OEM and serial that the tag
        /// header must match; a different GUID makes the tag belong to another project.
        /// </summary>
        private void SetDataModel(Guid expectedProject)
            => manager.SetNfcDataModel(Data.Length, new ApplicationInfo { Guid = expectedProject, Version = "1.2.3" },
                new CommMasterTypes.OemInfo { MachineCode = NfcTagImage.MachineCode, OemId = NfcTagImage.Oem }, NfcTagImage.Serial);

        private string LastMessage()
        {
            // Waits up to 10 s for any message, then returns the latest one, or null if none came.
            SpinWait.SpinUntil(() => dialogs.Shown.Count > 0, 10000);
            return dialogs.Shown.LastOrDefault();
        }

        [Fact]
        public void ReadsTheHeaderThenTheMonitoredParameters()
        {
            // Before a data model is set, a read request only reads the header.
            manager.ReadRequest();
            Assert.Equal(project, header.StoneNfcHeader.ProjectGuid);
            Assert.True(manager.PendigRequestAlreadyPerformed());

            var speed = Watch("Speed", DataKind.INT, 0);
            var run = Watch("Run", DataKind.BOOL, 2, 1);
            var firstMonitoring = false;
            manager.FirstMonitoringCompleted += (s, e) => firstMonitoring = true;
            SetDataModel(project);
            Assert.False(manager.IsPaused);

            // Now the read fills the watches: bytes D2 04 read little-endian give 1234, and byte 2
            // is 0x02, so bit 1 is set.
            manager.ReadRequest();
            Assert.Equal(NFCOperation.ReadParametersDataPerformed, manager.PendingRequest.Operation);
            Assert.Equal("1234", speed.TextValue);
            Assert.True(run.Read(out var value) && value.Value.ToObject(DataKind.BOOL).Equals(true));
            Assert.True(firstMonitoring);

            var image = File.ReadAllBytes(path);
            // Byte 20 lies in the device info block at bytes 8 to 27, so that block's CRC fails
            // and the error is shown as a toast.
            image[20] ^= 0xFF;
            File.WriteAllBytes(path, image);
            manager.ReadRequest();
            Assert.Equal("toast Information DeviceInfoNFCHeader: Wrong data CRC.", LastMessage());
        }

        [Fact]
        public void WritesTheModifiedParametersWithTheDataCrcAndReadsThemBack()
        {
            manager.ReadRequest();
            var speed = Watch("Speed", DataKind.INT, 0);
            var level = Watch("Level", DataKind.INT, 4);
            SetDataModel(project);
            manager.ReadRequest();
            var written = false;
            manager.NfcWriteCompleted += (s, e) => written = true;

            // -2 as a 16-bit INT is 0xFFFE, stored little-endian as FE FF at offset 4, while the
            // other data bytes must stay as read.
            level.TextValue = "-2";
            manager.WriteRequest();

            Assert.True(written, LastMessage());
            var data = File.ReadAllBytes(path).Skip(NFCHeader.Size).ToArray();
            Assert.Equal(new byte[] { 0xD2, 0x04, 0x02, 0x5A, 0xFE, 0xFF }, data.Take(Data.Length).ToArray());
            // The data CRC, CRC16 with seed 0, follows the 6 data bytes that come after the
            // 176-byte header.
            Assert.Equal(new Crc16().ComputeChecksumBytes(data.Take(Data.Length).ToArray(), 0), data.Skip(Data.Length).ToArray());
            manager.ReadRequest();
            Assert.Equal("-2", level.TextValue);
            Assert.Equal("1234", speed.TextValue);
        }

        [Fact]
        public void AWriteWhoseHeaderCannotBeReadShowsTheErrorAndKeepsTheChange()
        {
            manager.ReadRequest();
            var level = Watch("Level", DataKind.INT, 4);
            SetDataModel(project);
            manager.ReadRequest();
            var written = false;
            manager.NfcWriteCompleted += (s, e) => written = true;

            level.TextValue = "-2";
            // Holding the file open without sharing makes the tag unreachable, so the write fails
            // with an error naming the file, and the edited value must survive for the retry.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                manager.WriteRequest();
            Assert.False(written);
            Assert.Contains(Path.GetFileName(path), LastMessage());

            manager.WriteRequest();
            Assert.True(written, LastMessage());
            // Offset 4 of the data area is Level.
            Assert.Equal(new byte[] { 0xFE, 0xFF }, File.ReadAllBytes(path).Skip(NFCHeader.Size + 4).Take(2).ToArray());
        }

        [Fact]
        public void PasswordIsSetUsedChangedAndRemoved()
        {
            AuthenticationEventArg auth = null;
            var events = "";
            manager.NfcAuthCompleted += (s, e) => auth = e;
            manager.NfcPasswordSet += (s, e) => events += "set ";
            manager.NfcPasswordChanged += (s, e) => events += "changed ";
            manager.NfcPasswordRemoved += (s, e) => events += "removed";

            // A tag without a password authenticates as not protected.
            manager.AuthenticateRequest();
            Assert.False(auth.IsPasswordProtected);
            Assert.Equal(NFCOperation.AuthPerformed, manager.PendingRequest.Operation);

            manager.SetPasswordRequest("1234");
            Assert.True(manager.IsPasswordProtected());
            // Once a password is set, a read authenticates first and still gets the header.
            manager.ReadRequest();
            Assert.True(auth.IsAuthenticated && auth.IsPasswordProtected);
            Assert.NotNull(header);

            // Changing takes the current password and the new one, and removing takes the new one;
            // the three events must fire in that order.
            manager.ChangePasswordRequest("1234", "5678");
            manager.RemovePasswordRequest("5678");
            Assert.False(manager.IsPasswordProtected());
            Assert.Equal("set changed removed", events);
        }

        [Fact]
        public void ATagOfAnotherProjectRaisesProjectChanged()
        {
            manager.ReadRequest();
            var speed = Watch("Speed", DataKind.INT, 0);
            // A data model for another project makes the next read raise ProjectChanged with the
            // tag's header and leave the watches unread.
            SetDataModel(Guid.NewGuid());
            NFCHeader changed = null;
            manager.ProjectChanged += (s, e) => changed = e.NfcHeader;

            manager.ReadRequest();

            Assert.Equal(project, changed.StoneNfcHeader.ProjectGuid);
            Assert.Null(speed.TextValue);
        }

        [Fact]
        public void CachedTagIsReadWithoutTheTag()
        {
            // Reads the header and keeps the data area; deleting the file afterwards shows that
            // the later read is served from that copy.
            manager.ReadHeaderAndCacheDataRequest();
            Assert.Equal(NFCOperation.ReadHeaderAndCacheDataPerformed, manager.PendingRequest.Operation);
            Assert.Equal(project, header.StoneNfcHeader.ProjectGuid);
            File.Delete(path);

            var speed = Watch("Speed", DataKind.INT, 0);
            SetDataModel(project);
            manager.ReadCachedDataRequest();

            Assert.Equal(NFCOperation.ReadCachedParametersDataPerformed, manager.PendingRequest.Operation);
            Assert.Equal("1234", speed.TextValue);
        }
    }
}
