using Android.App;
using Android.Nfc;
using Android.Nfc.Tech;
using Android.OS;
using Java.Lang;
using Plugin.CurrentActivity;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.NFC.Contracts;
using ObvaVex.Mobile.NFC.Extensions;
using ObvaVex.Mobile.NFC.NXP;
using ObvaVex.Mobile.Resources;
using System;
using System.Linq;
using System.Text;

namespace ObvaVex.Mobile.NFC
{
    public abstract class BaseNFCAdapter : Java.Lang.Object, INFCSource, NfcAdapter.IReaderCallback
    {
        #region Member Variables

        NfcAdapter nfcAdapter;

        ITagTechnology basicTag;

        #endregion

        #region Component View Methods
        public BaseNFCAdapter()
        {
            EnableReaderMode();
        }

        public void EnableReaderMode()
        {
            nfcAdapter = NfcAdapter.GetDefaultAdapter(Application.Context);
            if (nfcAdapter != null)
                nfcAdapter.EnableReaderMode(CrossCurrentActivity.Current.Activity, this, NfcReaderFlags.NfcA | NfcReaderFlags.NfcV, null);
        }

        /// <summary>
        /// Checks if password management available for the current tag
        /// </summary>
        /// <returns>True if password managament is available</returns>
        public bool IsPasswordManagementAvailable()
        {
            if (NTAGI2C == null)
                return false;
            return true;
        }

        /// <summary>
        /// Determines if the NFC tag is protected from read and/or write actions or not 
        /// </summary>
        /// <returns></returns>
        public bool IsProtected(out AuthStatus authenticationStatus)
        {
            authenticationStatus = default(AuthStatus);
            if (!IsPasswordManagementAvailable())
                return false;
             var nfc = NTAGI2C;
            if (!nfc.IsConnected)
                return false;
            authenticationStatus = nfc.ObtainAuthStatus();
            if (authenticationStatus == AuthStatus.PwdWriteLabel || authenticationStatus == AuthStatus.PwdLock || authenticationStatus == AuthStatus.PwdWriteLabelUpper || authenticationStatus == AuthStatus.PwdWriteLabelLower)
                return true;
            return false;
        }

        public bool Authenticate(byte[] password)
        {
            if (IsProtected(out var currentAuthMode))
            {
                return NTAGI2C.Auth(password, currentAuthMode);
            }
            else
                throw new AccessViolationException();
        }

        public bool SetPassword(byte[] password)
        {
            return NTAGI2C.Auth(password, AuthStatus.NotProtected);
        }

        public bool ChangePassword(byte[] currentPassword, byte[] newPassword, out bool isValidPassword)
        {
            isValidPassword = Authenticate(currentPassword);
            return isValidPassword && SetPassword(newPassword);
        }

        public bool RemovePassword(byte[] password, out bool isValidPassword)
        {
            isValidPassword = Authenticate(password);
            return isValidPassword && NTAGI2C.Auth(password, AuthStatus.PwdRemoved);
        }

        #endregion

        #region Fields

        public Tag Tag { get; private set; }

        public string TagId { get; private set; }

        /// <summary>
        /// Verifies that the NFC tag of the currently detected <see cref="Tag"/> is connected
        /// </summary>
        public bool IsConnected => basicTag != null && basicTag.IsConnected;

        /// <summary>
        /// Gets the NTAGI2C instance of the currently detected <see cref="Tag"/>
        /// </summary>
        public NTAGI2C NTAGI2C => basicTag as NTAGI2C;

        /// <summary>
        /// Returns the technology supportd by the currently detected <see cref="Tag"/>
        /// </summary>
        public SyteriaNFCTech Tech { get; private set; }

        #endregion

        #region NFC Adapter Methods

        /// <summary>
        /// Reads the specified <paramref name="count"/> of bytes at <paramref name="offset"/> of the current NFC tag
        /// </summary>
        /// <param name="offset">The byte offset to read</param>
        /// <param name="count">The number of bytes to read</param>
        /// <param name="data">The read data is returned through this param</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        public string Read(int offset, int count, out byte[] data)
        {
            switch (Tech)
            {
                case SyteriaNFCTech.MifareUltralight:
                    return ReadMifareUltralight(offset, count, out data);
                case SyteriaNFCTech.NfcV:
                    return ReadNfcV(offset, count, out data);
                default:
                    data = new byte[0];
                    return TagError();
            }
        }

        /// <summary>
        /// Reads all userspace content of the current NFC tag
        /// </summary>
        /// <param name="data">The read data is returned through this data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        public string ReadAll(out byte[] data)
        {
            switch (Tech)
            {
                case SyteriaNFCTech.MifareUltralight:
                    return ReadAllMifareUltralight(out data);
                case SyteriaNFCTech.NfcV:
                    return ReadAllNfcV(out data);
                default:
                    data = new byte[0];
                    return TagError();
            }
        }

        /// <summary>
        /// Writes the specified <paramref name="data"/> at <paramref name="offset"/> of the current NFC tag
        /// </summary>
        /// <param name="offset">The byte offset where to write</param>
        /// <param name="data">The data to write</param>
        /// <returns><see cref="string.Empty"/> if the write operation ended successfully;
        /// otherwise the error message</returns>
        public string Write(int offset, byte[] data)
        {
            switch (Tech)
            {
                case SyteriaNFCTech.MifareUltralight:
                    return WriteMifareUltralight(offset, data);
                case SyteriaNFCTech.NfcV:
                    return WriteNfcV(offset, data);
                default:
                    return TagError();
            }
        }

        #region Helper Methods

        /// <summary>
        /// Selects the correct error message about reading/writing the NFC tag
        /// </summary>
        /// <returns>Returns an accurate error message</returns>
        string TagError()
        {
            if (Tag == null)
                return MobileStrings.NoNFCTag;
            else
                return string.Format(MobileStrings.NoNFCSupportTechsList, string.Join(System.Environment.NewLine, Tag.GetTechList()));
        }

        /// <summary>
        /// Performs a read operation on the current NFC tag
        /// </summary>
        /// <param name="bytesCount">The total number of bytes to read</param>
        /// <param name="totBytes">The total possible bytes readable from the NFC 
        /// tag using <paramref name="readAction"/></param>
        /// <param name="bytesToSkip">The number of bytes to skip and discard before the reading data</param>
        /// <param name="readAction">The function that read the memory</param>
        /// <param name="data">The read data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        string ReadNfc(int bytesCount, int totBytes, int bytesToSkip, Func<Action<int>, byte[]> readAction, out byte[] data)
        {
            data = new byte[0];
            string exceptionMessage = string.Empty;
            try { data = readAction.Invoke(null); }
            catch (System.Exception ex) { exceptionMessage = ex.Message; }
            if (data != null && data.Length == totBytes)
                data = data.Skip(bytesToSkip).Take(bytesCount).ToArray();
            else
            {
                exceptionMessage = string.Format(MobileStrings.ByteReadError, data.Length, totBytes);
                data = new byte[0];
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Performs a write operation on the current NFC tag
        /// </summary>
        /// <param name="data">The data to write</param>
        /// <param name="writeAction">The function that performs the write operation</param>
        /// <returns><see cref="string.Empty"/> if the write operation ended successfully;
        /// otherwise the error message</returns>
        string WriteNfc(byte[] data, Action<Action<int>> writeAction)
        {
            string exceptionMessage = string.Empty;
            var loading = new LoadingOperation(null, "", 0, -1);
            loading.Cancelable = false;
            loading.Indeterminate = false;
            try { writeAction.Invoke(p => loading.UpdateProgress(p, data.Length)); }
            catch (System.Exception ex) { exceptionMessage = ex.Message; }
            return exceptionMessage;
        }

        #endregion

        #region NfcV Management

        /// <summary>
        /// Reads all the memory of the NFC tag
        /// </summary>
        /// <param name="data">The read data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        string ReadAllNfcV(out byte[] data)
        {
            data = new byte[0];
            var nFCV = basicTag as NfcV;
            if (nFCV == null)
                return MobileStrings.CannotGetNfcVFromTag;
            if (!nFCV.IsConnected)
                return MobileStrings.NfcVTagNotConnectedError;
            return ReadNfcV(0, 1912, out data);
        }

        /// <summary>
        /// Reads the specified <paramref name="bytesCount"/> of bytes starting from 
        /// the specified <paramref name="byteOffset"/> on the current NFC tag
        /// </summary>
        /// <param name="bytesCount">The total number of bytes to read</param>
        /// <param name="data">The read data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        string ReadNfcV(int byteOffset, int bytesCount, out byte[] data)
        {
            data = new byte[0];
            var nFCV = basicTag as NfcV;
            if (nFCV == null)
                return MobileStrings.CannotGetNfcVFromTag;
            if (!nFCV.IsConnected)
                return MobileStrings.NfcVTagNotConnectedError;

            int startBlock = NfcVExtensions.GetBlockNumber(byteOffset);
            int endBlock = byteOffset + bytesCount - 1;
            endBlock = NfcVExtensions.GetBlockNumber(endBlock);

            int skip = 0;
            if (byteOffset % 4 != 0)
                skip = byteOffset % 4;

            int s = (endBlock - startBlock + 1) * 4;
            return ReadNfc(bytesCount, s, skip,
                p => nFCV.ReadEEPROM(startBlock, endBlock - startBlock + 1, p), out data);
        }

        /// <summary>
        /// Writes the specified <paramref name="data"/> at the specified <paramref name="byteOffset"/> 
        /// of the current NFC tag
        /// </summary>
        /// <param name="byteOffset">The first offset where to write <paramref name="data"/></param>
        /// <param name="data">The data to write</param>
        /// <returns><see cref="string.Empty"/> if the write operation ended successfully;
        /// otherwise the error message</returns>
        string WriteNfcV(int byteOffset, byte[] data)
        {
            var nFCV = basicTag as NfcV;
            if (nFCV == null)
                return MobileStrings.CannotGetNfcVFromTag;
            if (!nFCV.IsConnected)
                return MobileStrings.NfcVTagNotConnectedError;
            return WriteNfc(data, onProgress =>
            {
                if (byteOffset % 4 != 0)
                {
                    var prepend = new byte[byteOffset % 4];
                    prepend.Fill(0x00);
                    data = data.Prepend(prepend);
                }

                if (data.Length % 4 != 0)
                {
                    var append = new byte[4 - data.Length % 4];
                    append.Fill(0x00);
                    data = data.Append(append);
                }
                int startBlock = NfcVExtensions.GetBlockNumber(byteOffset);
                nFCV.WriteEEPROM(startBlock, data, onProgress);
            });
        }

        #endregion

        #region MifareUltralight Management

        /// <summary>
        /// Reads all the memory of the NFC tag
        /// </summary>
        /// <param name="data">The read data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        string ReadAllMifareUltralight(out byte[] data)
        {
            data = new byte[0];
            var nfc = basicTag as NTAGI2C;
            if (nfc == null)
                return MobileStrings.UnableToGetMifareUltralight;
            if (!nfc.IsConnected)
                return MobileStrings.MifareUltralightNotConnectedError;
            return ReadMifareUltralight(0, (int)nfc.Product, out data);
        }

        /// <summary>
        /// Reads the specified <paramref name="bytesCount"/> of bytes starting from 
        /// the specified <paramref name="byteOffset"/> on the current NFC tag
        /// </summary>
        /// <param name="bytesCount">The total number of bytes to read</param>
        /// <param name="data">The read data</param>
        /// <returns><see cref="string.Empty"/> if the read operation ended successfully;
        /// otherwise the error message</returns>
        string ReadMifareUltralight(int byteOffset, int bytesCount, out byte[] data)
        {
            data = new byte[0];
            var ntag = basicTag as NTAGI2C;
            if (ntag == null)
                return MobileStrings.UnableToGetMifareUltralight;
            if (!ntag.IsConnected)
                return MobileStrings.MifareUltralightNotConnectedError;
            if (byteOffset + bytesCount > (int)ntag.Product)
                return string.Format(MobileStrings.RequestToReadNBytesFromPos,
                    bytesCount, byteOffset, (int)ntag.Product);

            int skip = 0;
            if (byteOffset % 4 != 0)
                skip = byteOffset % 4;

            int startBlock;
            int endBlock;
            NTAGI2C.GetBlocksAbsoluteAddress(byteOffset, bytesCount, out startBlock, out endBlock);

            int s = (endBlock - startBlock + 1) * 4;
            return ReadNfc(bytesCount, s, skip,
                onProgress => ntag.ReadEEPROM(startBlock, endBlock, onProgress), out data);
        }

        /// <summary>
        /// Writes the specified <paramref name="data"/> at the specified <paramref name="byteOffset"/> 
        /// of the current NFC tag
        /// </summary>
        /// <param name="byteOffset">The first offset where to write <paramref name="data"/></param>
        /// <param name="data">The data to write</param>
        /// <returns><see cref="string.Empty"/> if the write operation ended successfully;
        /// otherwise the error message</returns>
        string WriteMifareUltralight(int byteOffset, byte[] data)
        {
            var ntag = basicTag as NTAGI2C;
            if (ntag == null)
                return MobileStrings.UnableToGetMifareUltralight;
            if (!ntag.IsConnected)
                return MobileStrings.MifareUltralightNotConnectedError;

            return WriteNfc(data, onProgress =>
            {
                if (byteOffset % 4 != 0)
                {
                    var prepend = new byte[byteOffset % 4];
                    prepend.Fill(0x00);
                    data = data.Prepend(prepend);
                }

                if (data.Length % 4 != 0)
                {
                    var append = new byte[4 - data.Length % 4];
                    append.Fill(0x00);
                    data = data.Append(append);
                }
                int startBlock = NTAGI2C.GetPageAddress(byteOffset);
                ntag.WriteEEPROM(startBlock, data, onProgress);
            });
        }

        #endregion

        #endregion

        #region Connection

        /// <summary>
        /// Connects to the currently detected NFC <see cref="Tag"/>
        /// </summary>
        /// <returns></returns>
        string Connect()
        {
            if (basicTag != null)
            {
                try { basicTag.Connect(); }
                catch (System.Exception ex)
                {
                    if (ex.Message != null)
                        return ex.Message;
                    return string.Format(MobileStrings.CannotConnectToTagException, Tag.GetId());
                }
                return string.Empty;
            }
            return TagError();
        }

        #endregion

        #region Codice generato da Visual Studio

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                nfcAdapter?.DisableReaderMode(CrossCurrentActivity.Current.Activity);
                try { basicTag?.Close(); } catch {}
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Callbacks

        protected abstract void ProcessNfcPendigRequests();

        public void OnTagDiscovered(Tag tag)
        {
            Tag = tag;

            var technos = tag.GetTechList();

            if (Array.Exists(technos, t => t.Equals("android.nfc.tech.MifareUltralight")))
            {
                Tech = SyteriaNFCTech.MifareUltralight;
                basicTag = NTAGI2C.Get(tag);
            }
            else if (Array.Exists(technos, t => t.Equals("android.nfc.tech.NfcV")))
            {
                Tech = SyteriaNFCTech.NfcV;
                basicTag = NfcV.Get(tag);
            }
            else
                Tech = SyteriaNFCTech.Unknown;

            TagId = BitConverter.ToString(tag.GetId());

            Connect();
            ProcessNfcPendigRequests();
        }

        #endregion
    }
}
