/*
 * Runs reads, writes and password operations on an NFC tag through an INFCSource, one request at a
 * time. Each public request method puts a message in pendingRequest through ExecuteRequest and
 * then calls ManageRequest right away. ManageRequest switches on the message's operation, does the
 * tag I/O, raises the matching event and, on success, moves the operation to its Performed value
 * so that later calls do nothing. Tag memory holds a header at offset 0, then dataSize data bytes,
 * then a two-byte CRC16; reads split the data area into the registered memory sections, and writes
 * rebuild the area from those sections. Password, protection and authentication state is cached
 * per tag id, and every action run through PerformAuthenticatedAction clears the tag's
 * authenticated flag afterwards, so the next action authenticates again with the cached password.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ObvaVex;
using ObvaVex.Utils;
using ObvaVex.Targeting;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.NFC;
using ObvaVex.Mobile.NFC.Contracts;
using ObvaVex.Mobile.NFC.Events;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Mobile.Services.Contracts;

using Rendarel.Resources;
using Rendarel.DataModels.NFC;
using Rendarel.NFC.Messages;
using Rendarel.NFC.DataModels;
using Rendarel.NFC.Events;

namespace Rendarel.NFC
{
    /// <summary>
    /// Abstract base: IsNfcEnabled, IsNfcFeatureAvailable and Enable are virtual and have no
    /// behaviour here.
    /// </summary>
    public abstract class BaseNFCManager : DisposableEntity
    {
        #region protected members
        /// <summary>
        /// Length in bytes of the CRC16 stored right after the data area; it is both the read
        /// length for the stored CRC and the tail of the image built by ComposeNfcDataMemory.
        /// </summary>
        protected const uint NFC_CRC_SIZE = 2u;

        /// <summary>
        /// Parsed header of the current tag, or null. While it is null, ReadRequest reads only the
        /// header; once it is set, ReadRequest reads the whole header, data and CRC block. Clear
        /// and Reset set it back to null.
        /// </summary>
        protected NFCHeader NfcHeader;
        /// <summary>
        /// Length in bytes of the data area between header and CRC, set by SetNfcDataModel. Every
        /// data offset is derived from it: with 10 data bytes, the CRC starts at NFCHeader.Size +
        /// 10 and takes two bytes.
        /// </summary>
        protected int dataSize;
        protected bool isNfcEnabled;
        /// <summary>
        /// CRC16 the tag should hold, recomputed by UpdateExpectedCrc after each checked read and
        /// each write. WriteMemoryDataWithCrcValidation compares it with the tag's stored CRC to
        /// detect changes made since then.
        /// </summary>
        protected byte[] expectedCrc;
        /// <summary>
        /// Expected project identity checked by ValidateHeader; while this is null, the identity
        /// check is skipped and any header that parses is accepted.
        /// </summary>
        protected ApplicationInfo targetRendareltionInfo;
        protected ObvaVex.Communication.CommMasterTypes.OemInfo targetOemInfo;
        protected ulong serialNumber;
        protected INFCSource nfcSource;
        /// <summary>
        /// Current request. ManageRequest acts on its Operation, and read operations also store the
        /// bytes read and any error text in it.
        /// </summary>
        protected NFCMessage pendingRequest;

        /// <summary>
        /// Sections loaded from the data area, kept sorted by BitOffset through AddSection. A
        /// section whose BitSize is a multiple of 8 holds whole bytes; any other section holds a
        /// single bit.
        /// </summary>
        protected IList<NFCMemorySection> memorySections = new List<NFCMemorySection>();
        /// <summary>
        /// Sections to send on the next write, sorted the same way. GetDataToWrite turns them into
        /// aligned chunks, and a successful Write clears them.
        /// </summary>
        protected IList<NFCMemorySection> writeSections = new List<NFCMemorySection>();
        /// <summary>
        /// These three maps are keyed by NFCSource.TagId, so one tag's password or authentication
        /// is never reused for another; ClearCachedPasswords empties all three.
        /// </summary>
        protected IDictionary<string, bool> isAuthenticated = new Dictionary<string, bool>();
        protected IDictionary<string, byte[]> password = new Dictionary<string, byte[]>();
        protected IDictionary<string, bool> isPasswordProtected = new Dictionary<string, bool>();
        #endregion

        #region private fields
        /// <summary>
        /// Set when a handler subscribes to FirstMonitoringCompleted and cleared when
        /// OnFirstMonitoringCompleted fires, so the event fires once per round of subscriptions.
        /// </summary>
        private bool firstMonitoring;
        /// <summary>
        /// Whole tag memory captured by ReadHeaderAndCacheData; ReadCachedParametersData slices
        /// from it without touching the tag.
        /// </summary>
        private byte[] cachedData;
        /// <summary>
        /// Data area from the last read that passed the CRC check. ComposeNfcDataMemory starts from
        /// it, so bytes that no section covers keep their read values.
        /// </summary>
        private byte[] readData;
        private IDialogService dialogService;
        private CommunicationStatusService communicationStatus;
        #endregion

        #region events
        public event EventHandler NfcAuthRequired;
        public event EventHandler<AuthenticationEventArg> NfcAuthCompleted;
        public event EventHandler<NFCHeaderEventArg> NfcReadHeaderCompleted;
        public event EventHandler<byte[]> NfcReadDataCompleted;
        public event EventHandler NfcWriteCompleted;
        public event EventHandler NfcWriteHeaderCompleted;
        public event EventHandler NfcPasswordSet;
        public event EventHandler NfcPasswordChanged;
        public event EventHandler NfcPasswordRemoved;
        public event EventHandler<NFCHeaderEventArg> ProjectChanged;

        /// <summary>
        /// Backing delegate for FirstMonitoringCompleted; the custom accessors below arm the
        /// one-shot flag.
        /// </summary>
        private event EventHandler firstMonitoringCompleted;

        public event EventHandler FirstMonitoringCompleted
        {
            add
            {
                // Each subscription sets the flag again, even when other handlers are already
                // attached.
                this.firstMonitoring = true;
                this.firstMonitoringCompleted += value;
            }
            remove
            {
                this.firstMonitoringCompleted -= value;
            }
        }
        #endregion

        #region properties
        public INFCSource NFCSource => this.nfcSource;

        /// <summary>
        /// Resolved from the container on first use and reused afterwards.
        /// </summary>
        protected IDialogService DialogService => this.dialogService ?? (this.dialogService = IoC.Instance.Resolve<IDialogService>());

        public CommunicationStatusService CommunicationStatus => this.communicationStatus ?? (this.communicationStatus = IoC.Instance.Resolve<CommunicationStatusService>());

        public NFCMessage PendingRequest => this.pendingRequest;

        public virtual bool IsNfcEnabled { get; }

        public virtual bool IsNfcFeatureAvailable { get; }

        /// <summary>
        /// While this is false, ManageRequest returns at once and leaves the pending request
        /// untouched.
        /// </summary>
        public bool CanPerformAction { get; set; } = true;

        /// <summary>
        /// Starts true and is set to false by SetNfcDataModel; nothing in this class reads it.
        /// </summary>
        public bool IsPaused { get; set; } = true;
        #endregion

        #region constructor
        protected BaseNFCManager()
        {
        }
        #endregion

        #region private members

        #region private methods
        /// <summary>
        /// This methods manages request.
        /// </summary>
        public void ManageRequest()
        {
            // Retrieve the notification service utility to provide more visual feedback
            // because the following code could be executed on background.
            // Device specification are required in order to be implemented, so skip the exception.
            INotificationsUtility notificationsUtility;
            // The utility is optional. A failed resolve leaves it null, and every beep and
            // vibration below is then skipped through the ?. calls.
            try { notificationsUtility = IoC.Instance.Resolve<INotificationsUtility>(); }
            catch { notificationsUtility = null; }

            // && binds tighter than ||, so this returns when there is no source or no request,
            // when CanPerformAction is false, or when the tag is disconnected. A disconnected tag
            // is allowed only for ReadCachedParametersData, which works from cachedData alone.
            if (NFCSource == null || this.pendingRequest == null || (!NFCSource.IsConnected && this.pendingRequest.Operation != NFCOperation.ReadCachedParametersData || !this.CanPerformAction)) { return; }

            try
            {
                // Set by any successful branch, including from inside the lambdas given to
                // PerformAuthenticatedAction; those lambdas run synchronously before the switch
                // ends.
                var vibrate = false;
                switch (pendingRequest.Operation)
                {
                    // Checks authentication only and reads no memory.
                    case NFCOperation.Auth:
                        var isProtected = IsPasswordProtected();

                        // A protected tag that is not authenticated only raises NfcAuthRequired.
                        // The operation stays Auth, so a later call checks again.
                        if (!IsAuthenticated() && isProtected) { this.NotifyNfcAuthRequired(); }
                        else
                        {
                            // A tag already known to be unprotected gets Reset, which drops the
                            // header and every cached password and protection flag, including this
                            // tag's entry, so the next query asks the tag again.
                            if (this.isPasswordProtected.TryGetValue(NFCSource.TagId, out var valueInDictionary) && !valueInDictionary) { this.Reset(); }

                            this.NotifyNfcAuthCompleted(isProtected);
                            // Marking the operation performed makes later ManageRequest calls fall
                            // to the default case.
                            if (pendingRequest.Operation == NFCOperation.Auth) { this.pendingRequest.Operation = NFCOperation.AuthPerformed; }
                            else { this.ManageRequest(); }
                        }

                        vibrate = true;
                        break;
                    // Reads only the header bytes from offset 0 into the message. If the header
                    // does not parse, Clear drops the header and all sections.
                    case NFCOperation.ReadHeader:
                        this.PerformAuthenticatedAction(
                            () =>
                            {
                                var readRequest = (NFCReadMessage)this.pendingRequest;
                                // Read returns error text, null or empty on success, and fills the
                                // message's data buffer through the out parameter.
                                this.pendingRequest.Error = this.NFCSource.Read(0, NFCHeader.Size, out readRequest.NFCData.Data);

                                if (string.IsNullOrEmpty(this.pendingRequest.Error))
                                {
                                    if (this.ReadNFCHeader())
                                    {
                                        this.NotifyNfcReadHeaderCompleted(this.NfcHeader);
                                        this.pendingRequest.Operation = NFCOperation.ReadHeaderPerformed;
                                        vibrate = true;
                                    }
                                    else { this.Clear(); }
                                }
                            }
                        );
                        break;
                    // Reads the range set by ReadRequest, from offset 0 through the CRC.
                    // ReadNFCData then validates the header and the CRC and splits the data area
                    // into sections.
                    case NFCOperation.ReadParametersData:
                        this.PerformAuthenticatedAction(
                            () =>
                            {
                                var readRequest = (NFCReadMessage)this.pendingRequest;
                                this.pendingRequest.Error = this.NFCSource.Read(readRequest.Offset, (int)readRequest.DataLen, out readRequest.NFCData.Data);

                                if (string.IsNullOrEmpty(this.pendingRequest.Error))
                                {
                                    if (this.ReadNFCData())
                                    {
                                        this.NotifyNfcReadDataCompleted(readRequest.NFCData.Data);
                                        this.pendingRequest.Operation = NFCOperation.ReadParametersDataPerformed;
                                        vibrate = true;
                                        notificationsUtility?.PerformPositiveBeep();
                                    }
                                    else { this.Clear(); }
                                }
                            }
                        );
                        break;
                    // ReadAll fetches the whole memory. The header is parsed from its start, and
                    // the full image is kept for later ReadCachedParametersData requests.
                    case NFCOperation.ReadHeaderAndCacheData:
                        this.PerformAuthenticatedAction(
                        () =>
                        {
                            var readRequest = (NFCReadMessage)this.pendingRequest;
                            readRequest.Error = this.NFCSource.ReadAll(out readRequest.NFCData.Data);

                            if (string.IsNullOrEmpty(this.pendingRequest.Error))
                            {
                                if (this.ReadNFCHeader())
                                {
                                    // The cache is replaced only when the header parses, so a bad
                                    // read keeps the previous image.
                                    this.cachedData = readRequest.NFCData.Data;

                                    this.NotifyNfcReadHeaderCompleted(this.NfcHeader);
                                    this.pendingRequest.Operation = NFCOperation.ReadHeaderAndCacheDataPerformed;
                                    vibrate = true;
                                    notificationsUtility?.PerformPositiveBeep();
                                }
                                else { this.Clear(); }
                            }
                        }
                        );
                        break;
                    // Needs no connection and no authentication. A missing or empty cache sets
                    // WrongLengthException as the error, and nothing else happens.
                    case NFCOperation.ReadCachedParametersData:
                        {
                            var readRequest = (NFCReadMessage)pendingRequest;
                            this.pendingRequest.Error =
                                this.cachedData == null || this.cachedData.Length == 0 ? RendarelStrings.WrongLengthException : null;

                            if (string.IsNullOrEmpty(this.pendingRequest.Error))
                            {
                                // Takes DataLen bytes from Offset. With the values set by
                                // ReadCachedDataRequest, this is the same header, data and CRC
                                // block a live read returns, and ReadNFCData checks it the same
                                // way.
                                readRequest.NFCData.Data = this.cachedData.Slice(readRequest.Offset, (int)readRequest.DataLen).ToArray();
                                if (this.ReadNFCData())
                                {
                                    this.NotifyNfcReadDataCompleted(readRequest.NFCData.Data);
                                    this.pendingRequest.Operation = NFCOperation.ReadCachedParametersDataPerformed;
                                }
                                else { this.Clear(); }
                            }
                        }
                        break;
                    case NFCOperation.Write:
                        // The tag's header and stored CRC are checked before anything is written.
                        this.PerformAuthenticatedAction(
                        () =>
                        {
                            if (WriteMemoryDataWithCrcValidation() && string.IsNullOrEmpty(this.pendingRequest.Error))
                            {
                                // After a successful write, every workspace parameter is marked
                                // unmodified and the write sections are dropped, so the next
                                // WriteRequest only sends later changes.
                                foreach (var parameter in IoC.Instance.Resolve<WorkspaceDesignerViewModel>().Workspace.Parameters) { parameter.IsModified = false; }
                                this.ClearWriteSections();
                                this.NotifyNfcWriteCompleted();
                                this.pendingRequest.Operation = NFCOperation.WritePerformed;
                                vibrate = true;
                                notificationsUtility?.PerformPositiveBeep();
                            }
                        }
                        );
                        break;
                    case NFCOperation.WriteHeader:
                        // Writes the given header bytes at offset 0, without the header or CRC
                        // checks used for data writes.
                        this.PerformAuthenticatedAction(
                            () =>
                            {
                                if (WriteMemoryData() && string.IsNullOrEmpty(this.pendingRequest.Error))
                                {
                                    this.NotifyNfcWriteHeaderCompleted();
                                    this.pendingRequest.Operation = NFCOperation.WriteHeaderPerformed;
                                    vibrate = true;
                                    notificationsUtility?.PerformPositiveBeep();
                                }
                            }
                        );
                        break;
                    case NFCOperation.SetPassword:
                        // Password operations do not go through PerformAuthenticatedAction. Each
                        // one sends the passwords from its message to the source and sets its
                        // Performed operation only on success.
                        if (this.SetPassword())
                        {
                            vibrate = true;
                            notificationsUtility?.PerformPositiveBeep();
                        }
                        break;
                    case NFCOperation.ChangePassword:
                        if (this.ChangePassword())
                        {
                            vibrate = true;
                            notificationsUtility?.PerformPositiveBeep();
                        }
                        break;
                    case NFCOperation.RemovePassword:
                        if (this.RemovePassword())
                        {
                            vibrate = true;
                            notificationsUtility?.PerformPositiveBeep();
                        }
                        break;
                    default:
                        return;
                }

                // A single vibration follows any successful branch.
                if (vibrate) { notificationsUtility?.Vibrate(100); }
            }
            catch (Exception ex)
            {
                // Any exception from the tag I/O, the parsing or the event handlers is shown as a
                // dialog, and the operation keeps its current value.
                this.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Execute request.
        /// </summary>
        /// <param name="requestToExecute">Request to execute.</param>
        private void ExecuteRequest(Action requestToExecute)
        {
            // The builder only replaces pendingRequest. Running ManageRequest right after means a
            // connected tag is handled at once, while a disconnected one leaves the request
            // pending for a later ManageRequest call.
            requestToExecute();
            this.ManageRequest();
        }

        /// <summary>
        /// Show error.
        /// </summary>
        /// <param name="errorMessage">Error to show.</param>
        protected void ShowError(string errorMessage) => this.DialogService.ShowMessageAsync(new DialogMessageSettings(message: errorMessage), 2000);

        /// <summary>
        /// Raises the first monitoring completed event once.
        /// </summary>
        protected void OnFirstMonitoringCompleted()
        {
            // Does nothing unless a subscription armed the flag, so repeated successful reads fire
            // the event only once.
            if (!this.firstMonitoring) { return; }

            this.firstMonitoring = false;
            this.firstMonitoringCompleted?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region private methods manage memory data
        /// <summary>
        /// This method writes data and crc under memory.
        /// </summary>
        /// <returns>True if writed succesfully</returns>
        private bool WriteMemoryDataWithCrcValidation()
        {
            byte[] nfcHeader;
            // The header is read again from the tag before writing, so a tag that was swapped or
            // reprogrammed since the last read is rejected by ValidateHeader.
            this.pendingRequest.Error = this.NFCSource.Read(0, NFCHeader.Size, out nfcHeader);
            if (!string.IsNullOrWhiteSpace(this.pendingRequest.Error))
            {
                this.ShowError(this.pendingRequest.Error);
                return false;
            }

            if (!this.ValidateHeader(nfcHeader))
            {
                this.Clear();
                return false;
            }

            byte[] memoryCrc;
            // The stored CRC sits right after the data area: with 10 data bytes it is the two
            // bytes at NFCHeader.Size + 10.
            this.pendingRequest.Error = this.NFCSource.Read(NFCHeader.Size + this.dataSize, (int)NFC_CRC_SIZE, out memoryCrc);
            if (!string.IsNullOrEmpty(this.pendingRequest.Error))
            {
                this.ShowError(this.pendingRequest.Error);
                return false;
            }

            // A different CRC means the tag's data changed since it was last read here. Writing
            // now would compute the new CRC over the stale readData, so a new read starts instead.
            // ReadRequest replaces pendingRequest and runs it at once, so when this returns,
            // pendingRequest is the new read message.
            if (!memoryCrc.SequenceEqual(this.expectedCrc))
            {
                this.ShowError(RendarelStrings.DataHasChanged + RendarelStrings.ANewReadIsRquired);
                this.ReadRequest();
                return false;
            }

            if (!this.WriteMemoryData()) { return false; };

            // After the chunks are written, the expected CRC is recomputed from the composed
            // image; it matches the CRC chunk that was just written.
            this.UpdateExpectedCrc();
            return true;
        }

        /// <summary>
        /// This method writes data under memory without update NFCHeader.
        /// </summary>
        /// <returns>True if writed succesfully</returns>
        private bool WriteMemoryData()
        {
            // Chunks are written in list order. The first error stops the loop, leaving the
            // earlier chunks on the tag and the error text in the request.
            foreach (var item in ((NFCWriteMessage)this.pendingRequest).NFCDatas)
            {
                this.pendingRequest.Error = this.NFCSource.Write((int)item.Offset, item.Data);
                if (!string.IsNullOrEmpty(this.pendingRequest.Error)) { return false; }
            }

            return true;
        }

        /// <summary>
        /// This method updates expected crc in memory.
        /// </summary>
        private void UpdateExpectedCrc()
        {
            // ComposeNfcDataMemory has already placed this CRC in its last two bytes; it is
            // computed again here over the first dataSize bytes only.
            var dataMemoryArray = this.ComposeNfcDataMemory();
            if (dataMemoryArray == null) { return; }
            var crc = new Crc16();

            this.expectedCrc = crc.ComputeChecksumBytes(((IEnumerable<byte>)dataMemoryArray).Take(this.dataSize).ToArray(), 0);
        }

        /// <summary>
        /// This method creates byte[] data array.
        /// </summary>
        /// <returns>Data memory array.</returns>
        private byte[] ComposeNfcDataMemory()
        {
            // Image of the data area plus the CRC. Bytes that neither readData nor any section
            // covers stay zero.
            var dataMemory = new byte[this.dataSize + NFC_CRC_SIZE];
            this.readData?.CopyTo(dataMemory, 0);

            // Sections are split by whether they cover whole bytes or a single bit; the two kinds
            // are applied differently below.
            var wholByteSections = this.memorySections.Where(section => section.BitSize % 8 == 0);
            var linearSections = this.memorySections.Where(section => section.BitSize % 8 != 0);

            // Whole-byte sections are copied at BitOffset / 8. For example, BitOffset 48 with
            // BitSize 16 fills bytes 6 and 7.
            foreach (var section in wholByteSections) { Array.Copy(section.Memory, 0, dataMemory, section.BitOffset / 8, section.BitSize / 8); }

            // BitArray counts bits from the least significant bit of byte 0, so index BitOffset is
            // bit BitOffset % 8 of byte BitOffset / 8. A one-bit section at BitOffset 13 takes bit
            // 5 of its Memory[0] and sets bit 5 of byte 1. Bit sections are applied after byte
            // sections, so they win where both cover the same bit.
            var bitArray = new BitArray(dataMemory);
            foreach (var section in linearSections) { bitArray[(int)section.BitOffset] = (section.Memory[0] & (1 << (int)(section.BitOffset % 8))) != 0; }
            // Copying the bits back is needed because BitArray works on its own copy of the bytes.
            bitArray.CopyTo(dataMemory, 0);

            var crc = new Crc16();
            // The CRC covers only the data area and goes into the two trailing bytes.
            Array.Copy(crc.ComputeChecksumBytes(((IEnumerable<byte>)dataMemory).Take(this.dataSize).ToArray(), 0), 0, dataMemory, this.dataSize, NFC_CRC_SIZE);

            return dataMemory;
        }

        /// <summary>
        /// This method creates list with the minimum quantity of data to write.
        /// </summary>
        /// <param name="fullData">Data modified to write.</param>
        /// <param name="fixedOffset">Fixed offset to the start fo memory.</param>
        /// <returns>Minimum quantity of data to write.</returns>
        private IList<NFCData> GetDataToWrite(byte[] fullData, uint fixedOffset)
        {
            // Builds chunks relative to the start of the data area, each one 4-byte aligned, with
            // adjoining or overlapping chunks merged.
            var dataToWrite = new List<NFCData>();

            // The image is copied into a buffer sized by AlignSize with a block of 4; any bytes
            // past fullData stay zero.
            var completedData = new byte[BytesUtils.AlignSize(fullData.Length, 4)];
            Array.Copy(fullData, completedData, fullData.Length);

            // fullData ends with the CRC, so with 12 bytes the CRC starts at 10.
            var crcOffset = (uint)(fullData.Length - NFC_CRC_SIZE);

            var crcSection = new NFCMemorySection("Crc16", crcOffset, 0, 16) { Memory = completedData.Slice((int)crcOffset, (int)NFC_CRC_SIZE) };
            // The CRC is added as a temporary write section so its bytes are always sent with the
            // data; it is removed again before returning.
            this.AddWriteSection(crcSection);

            foreach (var section in this.writeSections)
            {
                var offset = section.BitOffset / 8;
                // A one-bit section still needs its whole byte written, so its length is 1.
                var dataLength = (uint)(section.BitSize % 8 == 0 ? section.BitSize / 8 : 1);

                //Ajusta los datos a un tamaño acorde con el tamaño que admite la tarjeta
                if (offset % 4 != 0)
                {
                    // Alignment example: BitOffset 48 and BitSize 16 give offset 6 and length 2; 6
                    // % 4 is 2, so the length becomes 4 and the offset 4. A bit at BitOffset 13
                    // gives offset 1 and length 1, then offset 0 and length 2, and the padding
                    // below brings it to 4.
                    dataLength += offset % 4;
                    offset -= offset % 4;
                }

                // Pads the length up to a multiple of 4 bytes.
                if (dataLength % 4 != 0) { dataLength += 4 - (dataLength % 4); }

                // An existing chunk is extended when the new one starts inside it or right at its
                // end. A 4-byte chunk at 0 and a new chunk at offset 4 of length 4 give diff 4 - 0
                // + 4 = 8, so the chunk becomes bytes 0 to 7. Because writeSections is sorted,
                // aligned offsets never decrease.
                var dataAlreadyPresent = dataToWrite.FirstOrDefault(item => item.Offset <= offset && !(offset > item.Offset + item.Data.Length));
                if (dataAlreadyPresent != null)
                {
                    var diff = offset - dataAlreadyPresent.Offset + dataLength;
                    dataAlreadyPresent.Data = completedData.Slice((int)dataAlreadyPresent.Offset, (int)diff);
                }
                else { dataToWrite.Add(new NFCData { Offset = offset, Data = completedData.Slice((int)offset, (int)dataLength) }); }
            }

            this.RemoveWriteSection(crcSection);
            // Shifts every chunk by fixedOffset; WriteRequest passes NFCHeader.Size, so the chunks
            // land after the header.
            foreach (var item in dataToWrite) { item.Offset += fixedOffset; }

            return dataToWrite;
        }

        /// <summary>
        /// This method gets a vaiable end index.
        /// </summary>
        /// <param name="section">Memory section.</param>
        /// <returns>The variable end index.</returns>
        private long GetVariableEndIndex(NFCMemorySection section) => (section.BitOffset / 8) + (section.Memory.Length - 1);
        #endregion

        #region private methods manage nfc data
        /// <summary>
        /// Check if NFCHeader is valid and manageable.
        /// </summary>
        /// <param name="data">NFCHeader data in array.</param>
        /// <returns>True if NFCHeader is valid.</returns>
        private bool ValidateHeader(byte[] data = null)
        {
            // With no data argument, the header is parsed from the pending read message.
            if (this.TryReadNFCHeader(out var nfcHeader, data))
            {
                if (this.targetRendareltionInfo != null)
                {
                    // Project guid, version, machine code, OEM id and serial number must all
                    // match. Version, machine code and OEM id are compared case-insensitively,
                    // with OEM ids compared as strings.
                    if (!this.targetRendareltionInfo.Guid.Equals(nfcHeader.StoneNfcHeader.ProjectGuid) ||
                    !this.targetRendareltionInfo.Version.Equals(nfcHeader.StoneNfcHeader.ProjectVersion, StringComparison.OrdinalIgnoreCase) ||
                    !this.targetOemInfo.MachineCode.Equals(nfcHeader.OEMInfoHeader.MachineCode, StringComparison.OrdinalIgnoreCase) ||
                    !this.targetOemInfo.OemId.ToString().Equals(nfcHeader.OEMInfoHeader.OEMId.ToString(), StringComparison.OrdinalIgnoreCase) ||
                    !this.serialNumber.Equals(nfcHeader.DeviceInfoNfcHeader.SerialNumber))
                    {
                        // A mismatch raises ProjectChanged, so listeners learn that the tag holds
                        // another project; the callers then Clear.
                        this.NotifyProjectChanged(nfcHeader);
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Read NFCHeader from memory.
        /// </summary>
        /// <param name="nfcHeader">Readed nfcHeader.</param>
        /// <param name="data">NFCHeader data in array.</param>
        /// <returns>True if readed successfully.</returns>
        private bool TryReadNFCHeader(out NFCHeader nfcHeader, byte[] data = null)
        {
            nfcHeader = null;

            if (data == null)
            {
                // A request that is not a read message gives false without showing any error.
                if (!(this.pendingRequest is NFCReadMessage readRequest)) { return false; }
                if (readRequest.NFCData.Data.Length == 0)
                {
                    this.ShowError(RendarelStrings.NoDataReceived);
                    return false;
                }

                data = readRequest.NFCData.Data;
            }

            nfcHeader = new NFCHeader();
            // TryLoad reports its own error text, which is shown, and the out header is left null.
            if (!nfcHeader.TryLoad(data, out string errorString))
            {
                nfcHeader = null;
                this.ShowError(errorString);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read NFCHeader from memory.
        /// </summary>
        /// <returns>True if readed successfully.</returns>
        private bool ReadNFCHeader() => TryReadNFCHeader(out this.NfcHeader);

        /// <summary>
        /// Read NFCData from memory.
        /// </summary>
        /// <returns>True if readed successfully.</returns>
        private bool ReadNFCData()
        {
            if (!(this.pendingRequest is NFCReadMessage readRequest)) { return false; }

            // The header at the start of the read buffer must match the target before the data is
            // used.
            if (!this.ValidateHeader())
            {
                this.Clear();
                return false;
            }

            if (readRequest.NFCData.Data.Length == 0)
            {
                this.ShowError(RendarelStrings.NoDataReceived);
                return false;
            }

            // Layout example: with header size H and 10 data bytes, the data is bytes H to H+9 and
            // the CRC is bytes H+10 and H+11.
            var dataMemoryArray = readRequest.NFCData.Data.Skip(NFCHeader.Size).Take(this.dataSize).ToArray();
            var crcMemoryArray = readRequest.NFCData.Data.Skip(NFCHeader.Size + this.dataSize).Take((int)NFC_CRC_SIZE).ToArray();
            var crc = new Crc16().ComputeChecksumBytes(dataMemoryArray, 0);

            // On a mismatch, readData and the sections keep their previous contents.
            if (!crcMemoryArray.SequenceEqual(crc))
            {
                this.ShowError(RendarelStrings.WrongDataCRC);
                return false;
            }
            // readData is replaced only after the CRC check passes.
            this.readData = dataMemoryArray;

            var byteSections = this.memorySections.Where(section => section.BitSize % 8 == 0);
            var linearSections = this.memorySections.Where(section => section.BitSize % 8 != 0);

            // Each byte section receives its own copy of its bytes.
            foreach (var section in byteSections) { section.Memory = dataMemoryArray.Skip((int)section.BitOffset / 8).Take((int)section.BitSize / 8).ToArray(); }

            var bitArray = new BitArray(dataMemoryArray);
            // A bit section stores one byte with only its bit at position BitOffset % 8, the same
            // position ComposeNfcDataMemory reads back. A set bit at BitOffset 13 gives 0x20.
            foreach (var section in linearSections) { section.Memory = new byte[] { (byte)(bitArray[(int)section.BitOffset] ? 1 << (int)(section.BitOffset % 8) : 0) }; }

            // The sections now reflect the data that was just verified, so the expected CRC is
            // recomputed from them.
            this.UpdateExpectedCrc();
            // The first successful data read fires the one-shot event for the current subscribers.
            this.OnFirstMonitoringCompleted();
            return true;
        }
        #endregion

        #region private methods manage events
        /// <summary>
        /// This method notifies that authentication is required.
        /// </summary>
        private void NotifyNfcAuthRequired() => NfcAuthRequired?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This method notifies that write request is completed successfully.
        /// </summary>
        private void NotifyNfcWriteCompleted()
        {
            // The status text is updated before the event handlers run.
            this.CommunicationStatus.UpdateStatus(RendarelStrings.NfcStatusMemWrite);
            this.NfcWriteCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method notifies that write header request is completed successfully.
        /// </summary>
        private void NotifyNfcWriteHeaderCompleted() => this.NfcWriteHeaderCompleted?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This method notifies that read header request is completed successfully.
        /// </summary>
        /// <param name="nfcHeader">Readed NFCHeader.</param>
        private void NotifyNfcReadHeaderCompleted(NFCHeader nfcHeader) => this.NfcReadHeaderCompleted?.Invoke(this, new NFCHeaderEventArg(nfcHeader));

        /// <summary>
        /// This method notifies that read data request is completed successfully.
        /// </summary>
        /// <param name="readedData">Readed NFCData.</param>
        private void NotifyNfcReadDataCompleted(byte[] readedData)
        {
            this.CommunicationStatus.UpdateStatus(RendarelStrings.NfcStatusMemRead);
            this.NfcReadDataCompleted?.Invoke(this, readedData);
        }

        /// <summary>
        /// This method notifies that authentication request is completed successfully.
        /// </summary>
        /// <param name="isAuthenticated">True if is authenticated.</param>
        /// <param name="isPasswordProtected">True if is protected.</param>
        private void NotifyNfcAuthCompleted(bool isAuthenticated, bool isPasswordProtected) => this.NfcAuthCompleted?.Invoke(this, new AuthenticationEventArg(isAuthenticated, isPasswordProtected));

        /// <summary>
        /// This method notifies that set password request is completed successfully.
        /// </summary>
        private void NotifyNfcPasswordSet() => this.NfcPasswordSet?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This method notifies that change password request is completed successfully.
        /// </summary>
        private void NotifyNfcPasswordChanged() => this.NfcPasswordChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This method notifies that password deletion request is completed successfully.
        /// </summary>
        private void NotifyNfcPasswordRemoved() => this.NfcPasswordRemoved?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// This method notifies that authentication request is completed successfully.
        /// </summary>
        /// <param name="isPasswordProtected">True if is protected.</param>
        private void NotifyNfcAuthCompleted(bool isPasswordProtected) => this.NotifyNfcAuthCompleted(this.IsAuthenticated(), isPasswordProtected);

        /// <summary>
        /// This method notifies that has set up another project in NFC memory.
        /// </summary>
        /// <param name="nfcHeader">Loaded NFCHeader.</param>
        private void NotifyProjectChanged(NFCHeader nfcHeader) => this.ProjectChanged?.Invoke(this, new NFCHeaderEventArg(nfcHeader));
        #endregion

        #region authenticated actions
        /// <summary>
        /// This method performs authenticated action.
        /// </summary>
        /// <param name="actionToPerform">Action to perform.</param>
        private void PerformAuthenticatedAction(Action actionToPerform)
        {
            // May authenticate with the cached password first, or raise NfcAuthRequired when that
            // is not possible.
            this.ManageAuthentication();

            // If the tag is protected and still not authenticated, the action is skipped silently.
            // The operation keeps its value, so a later ManageRequest can retry.
            if (this.IsAuthenticated() || !this.IsPasswordProtected())
            {
                // The finally block clears the tag's authenticated flag even when the action
                // throws, so every authenticated action needs a fresh authentication.
                try { actionToPerform(); }
                finally { this.isAuthenticated[this.NFCSource.TagId] = false; }
            }
        }

        /// <summary>
        /// This method manages authentication process.
        /// </summary>
        private void ManageAuthentication()
        {
            if (!this.IsAuthenticated() && this.IsPasswordProtected())
            {
                var notifyAuthRequired = true;

                if (this.password != null)
                {
                    // Success with the cached password flips the flag so no event is raised;
                    // otherwise listeners are asked for a password.
                    if (this.Authenticate()) { notifyAuthRequired = !notifyAuthRequired; }
                }

                if (notifyAuthRequired) { this.NotifyNfcAuthRequired(); }
            }
        }

        #region authenticated secure actions
        /// <summary>
        /// This method authenticates the tag.
        /// </summary>
        /// <returns>True if authenticate successfully.</returns>
        private bool Authenticate()
        {
            var isAuthenticated = false;
            // The dictionary lookup throws KeyNotFoundException when no password is cached for
            // this tag.
            try { isAuthenticated = this.NFCSource.Authenticate(this.password[this.NFCSource.TagId]); }
            catch (Exception ex)
            {
                if (ex is AccessViolationException)
                {
                    // An AccessViolationException from the source resets the caches and returns
                    // true without recording any authenticated flag.
                    this.Reset();
                    return true;
                }
                if (ex is KeyNotFoundException)
                {
                    // With no cached password, the caches are reset and the caller falls back to
                    // NfcAuthRequired.
                    this.Reset();
                    return false;
                }
                // Other exceptions propagate up to ManageRequest's handler, which shows them.
                throw;
            }

            // The result is stored per tag, and the completion event reports the tag as protected.
            this.isAuthenticated[this.NFCSource.TagId] = isAuthenticated;
            this.NotifyNfcAuthCompleted(true);

            return isAuthenticated;
        }

        /// <summary>
        /// This methods set up tag password.
        /// </summary>
        /// <returns>True if initialize successfully.</returns>
        private bool SetPassword()
        {
            var pendingRequest = (NFCSetPasswordMessage)this.pendingRequest;
            // Passwords are encoded as UTF-8 here and in Authenticate(string), so the cached bytes
            // match what the tag was given.
            var passwordBytes = Encoding.UTF8.GetBytes(pendingRequest.Password);

            var passwordSetted = this.NFCSource.SetPassword(passwordBytes);
            if (passwordSetted)
            {
                // The new password is cached so later actions can authenticate without asking the
                // user.
                this.password[this.NFCSource.TagId] = passwordBytes;
                this.isPasswordProtected[this.NFCSource.TagId] = true;
                this.NotifyNfcPasswordSet();
                this.pendingRequest.Operation = NFCOperation.SetPasswordPerformed;
            }

            return passwordSetted;
        }

        /// <summary>
        /// This method changes actual tag password.
        /// </summary>
        /// <returns>True if change successfully.</returns>
        private bool ChangePassword()
        {
            var pendingRequest = (NFCChangePasswordMessage)this.pendingRequest;
            var passwordBytes = Encoding.UTF8.GetBytes(pendingRequest.Password);
            var newPasswordBytes = Encoding.UTF8.GetBytes(pendingRequest.NewPassword);

            var passwordChanged = this.NFCSource.ChangePassword(passwordBytes, newPasswordBytes, out bool isCorrectPassword);
            // A wrong current password is reported and ends the operation before the changed flag
            // is looked at.
            if (!isCorrectPassword)
            {
                this.ShowError(RendarelStrings.InvalidPassword);
                return false;
            }

            if (passwordChanged)
            {
                // The cache is replaced with the new password so later authentications use it.
                this.password[this.NFCSource.TagId] = newPasswordBytes;
                this.NotifyNfcPasswordChanged();
                this.pendingRequest.Operation = NFCOperation.ChangePasswordPerformed;
            }

            return passwordChanged;
        }

        /// <summary>
        /// This method removes actual tag password.
        /// </summary>
        /// <returns>True if deletion successfully.</returns>
        private bool RemovePassword()
        {
            var pendingRequest = (NFCRemovePasswordMessage)this.pendingRequest;
            var passwordBytes = Encoding.UTF8.GetBytes(pendingRequest.Password);

            var passwordRemoved = this.NFCSource.RemovePassword(passwordBytes, out bool isCorrectPassword);
            if (!isCorrectPassword)
            {
                this.ShowError(RendarelStrings.InvalidPassword);
                return false;
            }

            if (passwordRemoved)
            {
                // Dropping the cached password and marking the tag unprotected lets later actions
                // run without authenticating.
                this.password.Remove(this.NFCSource.TagId);
                this.isPasswordProtected[this.NFCSource.TagId] = false;
                this.NotifyNfcPasswordRemoved();
                this.pendingRequest.Operation = NFCOperation.RemovePasswordPerformed;
            }

            return passwordRemoved;
        }
        #endregion
        #endregion
        #endregion

        #region public methods
        /// <summary>
        /// Clears the header and every memory section.
        /// </summary>
        public void Clear()
        {
            // Password caches and cachedData are kept; the next ReadRequest starts again from the
            // header.
            this.NfcHeader = null;
            this.readData = null;
            this.memorySections.Clear();
            this.writeSections.Clear();
        }

        /// <summary>
        /// Adds a memory section ordered by its bit offset.
        /// </summary>
        /// <param name="memorySection">Memory section to add.</param>
        public void AddSection(NFCMemorySection memorySection)
        {
            // Contains skips duplicates.
            if (this.memorySections.Contains(memorySection)) { return; }

            // Inserts before the first section with a larger BitOffset, so equal offsets go after
            // existing ones. Adding offset 8 to offsets 0, 8, 16 gives index 2, placing it after
            // the existing 8.
            var index = IEnumerableExtensions.IndexOf(this.memorySections, section => section.BitOffset > memorySection.BitOffset);
            if (index == -1) { index = this.memorySections.Count; }

            this.memorySections.Insert(index, memorySection);
        }

        /// <summary>
        /// Removes a memory section.
        /// </summary>
        /// <param name="memorySection">Memory section to remove.</param>
        public void RemoveSection(NFCMemorySection memorySection)
        {
            if (!this.memorySections.Contains(memorySection)) { return; }

            this.memorySections.Remove(memorySection);
        }

        /// <summary>
        /// Adds a section to write ordered by its bit offset.
        /// </summary>
        /// <param name="memorySection">Memory section to add.</param>
        public void AddWriteSection(NFCMemorySection memorySection)
        {
            // Same ordered insertion as AddSection; GetDataToWrite relies on this order when it
            // merges chunks.
            if (this.writeSections.Contains(memorySection)) { return; }

            var index = IEnumerableExtensions.IndexOf(this.writeSections, section => section.BitOffset > memorySection.BitOffset);
            if (index == -1) { index = this.writeSections.Count; }

            this.writeSections.Insert(index, memorySection);
        }

        /// <summary>
        /// Clears the sections to write.
        /// </summary>
        public void ClearWriteSections() => this.writeSections.Clear();

        /// <summary>
        /// Removes a section to write.
        /// </summary>
        /// <param name="memorySection">Memory section to remove.</param>
        public void RemoveWriteSection(NFCMemorySection memorySection)
        {
            if (!this.writeSections.Contains(memorySection)) { return; }

            this.writeSections.Remove(memorySection);
        }

        /// <summary>
        /// Clears the pending request.
        /// </summary>
        public void ClearPendingRequest() => this.pendingRequest = null;

        /// <summary>
        /// Requests the tag authentication.
        /// </summary>
        public void AuthenticateRequest()
        {
            this.ExecuteRequest(() =>
            {
                // Reset runs first so that the protection state and the cached passwords are
                // queried again from the tag.
                this.Reset();
                this.pendingRequest = new NFCAuthMessage();
            });
        }

        /// <summary>
        /// Requests the header, or the parameters data when the header is already known.
        /// </summary>
        public void ReadRequest()
        {
            this.ExecuteRequest(() =>
            {
                if (this.NfcHeader != null)
                {
                    // Once the header is known, the whole header, data and CRC block is read from
                    // 0, so ReadNFCData can check the header and the CRC together.
                    this.pendingRequest = new NFCReadMessage { Operation = NFCOperation.ReadParametersData, DataLen = (uint)(NFCHeader.Size + this.dataSize + NFC_CRC_SIZE), Offset = 0 };
                    return;
                }

                // First stage: only the header is read, which sets NfcHeader for the next call.
                this.pendingRequest = new NFCReadMessage { Operation = NFCOperation.ReadHeader, DataLen = (uint)NFCHeader.Size, Offset = 0 };
            });
        }

        /// <summary>
        /// Requests the parameters data from the cached memory.
        /// </summary>
        public void ReadCachedDataRequest()
        {
            this.ExecuteRequest(() =>
            {
                // Same range as a live data read, taken from cachedData instead of the tag.
                this.pendingRequest = new NFCReadMessage { Operation = NFCOperation.ReadCachedParametersData, DataLen = (uint)(NFCHeader.Size + this.dataSize + NFC_CRC_SIZE), Offset = 0 };
            });
        }

        /// <summary>
        /// Requests the header and caches the whole memory.
        /// </summary>
        public void ReadHeaderAndCacheDataRequest()
        {
            this.ExecuteRequest(() =>
            {
                // No offset or length is set, because ReadAll reads the whole memory.
                this.pendingRequest = new NFCReadMessage { Operation = NFCOperation.ReadHeaderAndCacheData };
            });
        }

        /// <summary>
        /// Requests the write of the modified sections.
        /// </summary>
        public void WriteRequest()
        {
            this.ExecuteRequest(() =>
            {
                // The image is composed when the request is made, so the chunks reflect the
                // sections at that moment.
                var dataMemory = this.ComposeNfcDataMemory();
                if (dataMemory == null) { return; }

                this.pendingRequest = new NFCWriteMessage { Operation = NFCOperation.Write, DataLen = (uint)dataMemory.Length, NFCDatas = this.GetDataToWrite(dataMemory, (uint)NFCHeader.Size) };
            });
        }

        /// <summary>
        /// Requests to protect the tag with a password.
        /// </summary>
        /// <param name="password">Password to set.</param>
        public void SetPasswordRequest(string password) => this.ExecuteRequest(() => this.pendingRequest = new NFCSetPasswordMessage { Password = password });

        /// <summary>
        /// Requests to change the tag password.
        /// </summary>
        /// <param name="password">Current password.</param>
        /// <param name="newPassword">New password.</param>
        public void ChangePasswordRequest(string password, string newPassword) => this.ExecuteRequest(() => this.pendingRequest = new NFCChangePasswordMessage { Password = password, NewPassword = newPassword });

        /// <summary>
        /// Requests to remove the tag password.
        /// </summary>
        /// <param name="password">Current password.</param>
        public void RemovePasswordRequest(string password) => this.ExecuteRequest(() => this.pendingRequest = new NFCRemovePasswordMessage { Password = password });

        /// <summary>
        /// Requests the write of the header at the start of the tag memory.
        /// </summary>
        /// <param name="header">Header bytes, each block with its CRC.</param>
        public void WriteHeaderRequest(byte[] header) => this.ExecuteRequest(() => this.pendingRequest = new NFCWriteMessage { Operation = NFCOperation.WriteHeader, DataLen = (uint)header.Length, NFCDatas = { new NFCData { Offset = 0, Data = header } } });

        /// <summary>
        /// Checks whether the pending request has already been performed.
        /// </summary>
        /// <returns>True if performed.</returns>
        public bool PendigRequestAlreadyPerformed()
        {
            // A null request falls to the default case and gives false.
            switch (this.pendingRequest?.Operation)
            {
                case NFCOperation.AuthPerformed:
                case NFCOperation.ReadHeaderPerformed:
                case NFCOperation.ReadParametersDataPerformed:
                case NFCOperation.ReadHeaderAndCacheDataPerformed:
                case NFCOperation.ReadCachedParametersDataPerformed:
                case NFCOperation.WritePerformed:
                case NFCOperation.WriteHeaderPerformed:
                case NFCOperation.SetPasswordPerformed:
                case NFCOperation.ChangePasswordPerformed:
                case NFCOperation.RemovePasswordPerformed:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Authenticates the tag with the given password.
        /// </summary>
        /// <param name="password">Password of the tag.</param>
        /// <returns>True if authenticated.</returns>
        public bool Authenticate(string password)
        {
            // If the tag is already authenticated, this returns true and the given password is not
            // used.
            var authenticated = this.IsAuthenticated();
            if (!authenticated)
            {
                // The given password replaces any cached one before authentication is tried.
                this.password[this.NFCSource.TagId] = Encoding.UTF8.GetBytes(password);
                return this.Authenticate();
            }

            return authenticated;
        }

        /// <summary>
        /// Resets the header and the cached passwords.
        /// </summary>
        public void Reset()
        {
            this.NfcHeader = null;
            this.ClearCachedPasswords();
        }

        /// <summary>
        /// Sets the NFC source, disposing the previous one.
        /// </summary>
        /// <param name="nfcSource">New NFC source.</param>
        public void SetNfcSource(INFCSource nfcSource)
        {
            // A null source is rejected before the current one is disposed.
            if (nfcSource == null) { throw new ArgumentNullException(nameof(nfcSource)); }

            ((IDisposable)this.NFCSource)?.Dispose();
            this.nfcSource = nfcSource;
        }

        /// <summary>
        /// Sets the data model expected in the tag memory.
        /// </summary>
        /// <param name="size">Data size.</param>
        /// <param name="targetRendareltionInfo">Expected rendareltion.</param>
        /// <param name="targetOemInfo">Expected OEM info.</param>
        /// <param name="serialNumber">Expected serial number.</param>
        public void SetNfcDataModel(int size, ApplicationInfo targetRendareltionInfo, ObvaVex.Communication.CommMasterTypes.OemInfo? targetOemInfo, ulong serialNumber)
        {
            // dataSize is stored before the argument checks, so it is already updated if one of
            // them throws.
            this.dataSize = size;

            if (targetRendareltionInfo == null) { throw new ArgumentNullException(nameof(targetRendareltionInfo)); }
            if (!targetOemInfo.HasValue) { throw new ArgumentNullException(nameof(targetOemInfo)); }

            this.targetRendareltionInfo = targetRendareltionInfo;
            this.targetOemInfo = targetOemInfo.Value;
            this.serialNumber = serialNumber;
            // Unpauses the manager once a complete data model is set.
            this.IsPaused = false;
        }

        /// <summary>
        /// Checks whether the current tag is password protected.
        /// </summary>
        /// <returns>True if protected.</returns>
        public bool IsPasswordProtected()
        {
            AuthStatus authStatus = default;
            // The first query for a tag asks the source and caches the answer. Later queries use
            // the cache until a password operation changes it or Reset or ClearCachedPasswords
            // empties it.
            if (!this.isPasswordProtected.TryGetValue(this.NFCSource.TagId, out var isProtected))
            {
                isProtected = this.NFCSource.IsProtected(out authStatus);
                this.isPasswordProtected.Add(this.NFCSource.TagId, isProtected);
            }

            return isProtected;
        }

        /// <summary>
        /// Checks whether the current tag is authenticated.
        /// </summary>
        /// <returns>True if authenticated.</returns>
        public bool IsAuthenticated()
        {
            // A tag with no entry counts as not authenticated.
            if (!this.isAuthenticated.TryGetValue(this.NFCSource.TagId, out var authenticated)) { return false; }

            return authenticated;
        }

        /// <summary>
        /// Clears the cached authentication data.
        /// </summary>
        public void ClearCachedPasswords()
        {
            // The header is not touched here; Reset also clears it.
            this.isAuthenticated.Clear();
            this.password.Clear();
            this.isPasswordProtected.Clear();
        }

        /// <summary>
        /// Enables the NFC feature.
        /// </summary>
        public virtual void Enable()
        {
        }
        #endregion

        #region dispose
        protected override void OnDispose()
        {
            // The source is disposed together with the manager.
            if (this.NFCSource != null) { ((IDisposable)this.NFCSource).Dispose(); }

            base.OnDispose();
        }
        #endregion
    }
}
