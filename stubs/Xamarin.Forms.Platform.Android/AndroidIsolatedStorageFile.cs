/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the app's private store.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The app's isolated storage, as Forms uses it to cache downloaded images.
    /// </summary>
    internal class AndroidIsolatedStorageFile : IIsolatedStorageFile
    {
        #region Fields

        private readonly IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

        #endregion

        #region Methods

        public Task CreateDirectoryAsync(string path) => Task.Run(() => store.CreateDirectory(path));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(store.DirectoryExists(path));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(store.FileExists(path));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(store.GetLastWriteTime(path));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(store.OpenFile(path, mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(store.OpenFile(path, mode, access, share));

        #endregion
    }
}
