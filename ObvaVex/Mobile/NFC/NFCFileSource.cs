/*
 * Emulates an NFC tag with a file whose bytes serve as the tag memory. The tag counts as connected
 * while the file exists, and reads and writes go straight to the file. Password handling always
 * reports success and an unprotected tag. Errors follow the INFCSource rule: the exception message
 * is returned, and null means success.
 */
using ObvaVex.Mobile.NFC.Contracts;
using System;
using System.IO;
using System.Linq;

namespace ObvaVex.Mobile.NFC
{
    /// <summary>
    /// Provides a base interface for NFC Sources files
    /// </summary>
    public class NFCFileSource : DisposableEntity, INFCSource
    {
        private readonly string sourcePath;

        /// <inheritdoc/>
        public bool IsConnected
        {
            get
            {
                return File.Exists(this.sourcePath);
            }
        }

        /// <inheritdoc/>
        public string TagId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCFileSource"/> class.
        /// </summary>
        public NFCFileSource(string sourcePath)
        {
            if (String.IsNullOrEmpty(sourcePath))
                throw new ArgumentNullException(nameof(sourcePath));

            this.sourcePath = sourcePath;
            // A new GUID for each instance, so two sources on the same file report different tag
            // ids.
            this.TagId = Guid.NewGuid().ToString();
        }

        /// <inheritdoc/>
        public bool Authenticate(byte[] password)
        {
            return true;
        }

        /// <inheritdoc/>
        public bool ChangePassword(byte[] currentPassword, byte[] newPassword, out bool isValidPassword)
        {
            isValidPassword = true;
            return true;
        }

        /// <inheritdoc/>
        public bool IsPasswordManagementAvailable()
        {
            return false;
        }

        /// <inheritdoc/>
        public bool IsProtected(out AuthStatus authenticationStatus)
        {
            authenticationStatus = AuthStatus.Unprotected;
            return false;
        }

        /// <inheritdoc/>
        public string Read(int offset, int count, out byte[] data)
        {
            try
            {
                StreamReader sr = new StreamReader(this.sourcePath);

                using (BinaryReader reader = new BinaryReader(sr.BaseStream))
                {
                    // ReadBytes returns fewer bytes than count near the end of the file: with a
                    // 10-byte file, Read(8, 5) yields 2 bytes.
                    reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                    data = reader.ReadBytes(count);
                }
            }
            catch (Exception ex)
            {
                data = null;
                return ex.Message;
            }

            return null;
        }

        /// <inheritdoc/>
        public string ReadAll(out byte[] data)
        {
            try
            {
                StreamReader sr = new StreamReader(this.sourcePath);

                using (BinaryReader reader = new BinaryReader(sr.BaseStream))
                {
                    data = reader.ReadBytes((int)reader.BaseStream.Length);
                }
            }
            catch (Exception ex)
            {
                data = null;
                return ex.Message;
            }

            return null;
        }

        /// <inheritdoc/>
        public bool RemovePassword(byte[] password, out bool isValidPassword)
        {
            isValidPassword = true;
            return true;
        }

        /// <inheritdoc/>
        public bool SetPassword(byte[] password)
        {
            return true;
        }

        /// <inheritdoc/>
        public string Write(int offset, byte[] data)
        {
            try
            {
                byte[] mainData;

                // The current contents must be read before the StreamWriter opens the file,
                // because opening it that way truncates it; a failed read leaves mainData null.
                ReadAll(out mainData);

                // If the file is missing, empty or shorter than data, it is replaced by data
                // alone and offset is ignored: a 4-byte file written with 8 bytes at offset 2
                // becomes exactly those 8 bytes.
                if (mainData == null || mainData.Length < data.Length)
                {
                    mainData = data;
                }
                else
                {
                    // Otherwise the file keeps its length and data is trimmed to fit: for a
                    // 16-byte file, Write(12, 8 bytes) keeps 4 bytes and overwrites positions
                    // 12 to 15. An offset past the end throws here, before the file is opened,
                    // so the file keeps its contents.
                    if (mainData.Length < offset + data.Length)
                        data = data.Take(mainData.Length - offset).ToArray();

                    data.CopyTo(mainData, offset);
                }

                StreamWriter sr = new StreamWriter(this.sourcePath);

                using (BinaryWriter writer = new BinaryWriter(sr.BaseStream))
                {
                    writer.Write(mainData);
                }
            }
            catch (Exception ex)
            {
                data = null;
                return ex.Message;
            }

            return null;
        }

        /// <inheritdoc/>
        public void EnableReaderMode()
        {

        }
    }
}
