/*
 * Defines the operations a tag source offers; NFCFileSource implements them over a file. Reads and
 * writes hand data back through out parameters and report failure as a returned error string, with
 * null meaning success, instead of throwing. Password operations return a success flag, and an out
 * flag tells whether the given password was accepted. IsProtected describes the tag's protection
 * through AuthStatus, and IsPasswordManagementAvailable tells callers whether password management
 * is offered. Sources are IDisposable, so whoever creates one is responsible for disposing it.
 */
using System;

namespace ObvaVex.Mobile.NFC.Contracts
{
    /// <summary>
    /// Provides a base interface for NFC Source      
    /// </summary>
    public interface INFCSource : IDisposable
    {
        /// <summary>
        /// Indicates wheter the tag is connected or not
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Tag identifier
        /// </summary>
        string TagId { get; }

        /// <summary>
        /// Returns TRUE if password management is available for the given tag, FALSE if not
        /// </summary>
        bool IsPasswordManagementAvailable();

        /// <summary>
        /// Checks if the tag is password protected despite the unloack status
        /// </summary>
        /// <param name="authenticationStatus">Authentication status of the tag</param>
        /// <returns>True if the tag is password protected, False if not</returns>
        bool IsProtected(out AuthStatus authenticationStatus);

        /// <summary>
        /// Authenticate the tag with the given password
        /// </summary>
        /// <param name="password">Authentication password</param>
        /// <returns>True if authenticated, false if not</returns>
        bool Authenticate(byte[] password);

        /// <summary>
        /// Set password for the given tag
        /// </summary>
        /// <param name="password">Password for the selected tag</param>
        /// <returns>Whether or not the password has been set properly</returns>
        bool SetPassword(byte[] password);

        /// <summary>
        /// Change password for the given tag
        /// </summary>
        /// <param name="currentPassword">Current password of the selected tag</param>
        /// <param name="newPassword">New password to save and use for the selected tag</param>
        /// <param name="isValidPassword"> Indicates wheter the current password is valid or not</param>
        /// <returns>Whether or not the password has been successfully changed</returns>
        bool ChangePassword(byte[] currentPassword, byte[] newPassword, out bool isValidPassword);

        /// <summary>
        /// Remove password from the given tag
        /// </summary>
        /// <param name="password">Password of the selected tag</param>
        /// <param name="isValidPassword">Indicates wheter the password is valid or not</param>
        /// <returns>Whether or not the password has been successfully removed</returns>
        bool RemovePassword(byte[] password, out bool isValidPassword);

        /// <summary>
        /// Read byte from given away and position with the given lenght
        /// </summary>
        /// <param name="offset">The location from which the bytes are to be read</param>
        /// <param name="count">The number of bytes that needs to be read from the tag</param>
        /// <param name="data">Readed bytes that are of lenght the one specified</param>
        /// <returns>Execution Error if any (Or null if no error).</returns>
        string Read(int offset, int count, out byte[] data);

        /// <summary>
        /// Read all bytes of tag
        /// </summary>
        /// <param name="data">Readed bytes</param>
        /// <returns>Execution Error if any . (Or null if no error).</returns>
        string ReadAll(out byte[] data);

        /// <summary>
        /// Write byte to selected position and location
        /// </summary>
        /// <param name="offset">The offset specifing location to which the bytes are to be written</param>
        /// <param name="data">The array of bytes to write to the tag</param>
        /// <returns>Execution Error if any . (Or null if no error).</returns>
        string Write(int offset, byte[] data);

        /// <summary>
        /// Takes and returns nothing; NFCFileSource implements it as an empty method, so on a
        /// file-backed source the call has no effect.
        /// </summary>
        void EnableReaderMode();
    }
}
