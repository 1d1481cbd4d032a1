/*
 * A folder that keeps downloaded files under a key (the key is the file name), holding at most
 * a given number of files: storing one more drops the least recently used.
 */
using System.IO;
using System.Linq;

namespace ObvaVex.Commissioning.WebServices.Client
{
    /// <summary>
    /// Keyed cache of downloaded files
    /// </summary>
    public class FileCacheManager
    {
        #region Fields / Attributes

        private readonly string directory;
        private readonly int limit;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the cache in <paramref name="directory"/>, holding at most <paramref name="limit"/> files
        /// </summary>
        public FileCacheManager(string directory, int limit = 30)
        {
            this.directory = directory;
            this.limit = limit;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the path of the file cached under <paramref name="key"/>, or null
        /// </summary>
        public string Retrieve(string key)
        {
            var path = Path.Combine(directory, key);
            if (!File.Exists(path))
                return null;
            File.SetLastWriteTimeUtc(path, System.DateTime.UtcNow);
            return path;
        }

        /// <summary>
        /// Stores <paramref name="data"/> under <paramref name="key"/>, dropping the least recently used files over the limit
        /// </summary>
        public void Store(string key, byte[] data)
        {
            Directory.CreateDirectory(directory);
            File.WriteAllBytes(Path.Combine(directory, key), data);
            foreach (var old in new DirectoryInfo(directory).GetFiles().OrderByDescending(file => file.LastWriteTimeUtc).Skip(limit))
                old.Delete();
        }

        #endregion
    }
}
