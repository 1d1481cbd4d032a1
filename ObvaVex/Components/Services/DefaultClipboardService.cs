/*
 * Clipboard service that stores nothing: writes are discarded, and every read reports an empty
 * clipboard.
 */
using System;
using System.Linq;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents the default <see cref="IClipboardService"/> implementation
    /// </summary>
    public class DefaultClipboardService : IClipboardService
    {
		#region Interface IClipboardService

        /// <summary>
        /// Gets the clipboard text
        /// </summary>
        /// <returns>Clipboard text</returns>
        public string GetText()
        {
            // Always an empty string, never null, so callers can use the result without a null
            // check.
            return String.Empty;
        }
        /// <summary>
        /// Sets the clipboard text
        /// </summary>
        /// <param name="text">Text to set</param>
        public void SetText(string text)
        {
        }
		/// <summary>
		/// Gets an object from the clipboard with the specified data type
		/// </summary>
		/// <typeparam name="T">Data type</typeparam>
		/// <returns>The specified data if found; otherwise null</returns>
		public T GetData<T>()
            where T : class
		{
			// Always null, consistent with ContainsData returning false.
			return null;
		}
		/// <summary>
		/// Sets an object to the clipboard
		/// </summary>
		/// <typeparam name="T">Data type</typeparam>
		/// <param name="data">Data to set</param>
		public void SetData<T>(T data)
            where T : class
		{
		}
		/// <summary>
		/// Gets if the clipboard contains an specified type
		/// </summary>
		/// <typeparam name="T">Data type</typeparam>
		/// <returns>True if the clipboard contains the specified object; otherwise false</returns>
		public bool ContainsData<T>()
            where T : class
		{
			// Always false, since SetData keeps nothing.
			return false;
		}
		/// <summary>
		/// Clears all the clipboard contents
		/// </summary>
		public void Clear()
		{
		}

		#endregion
	}
}
