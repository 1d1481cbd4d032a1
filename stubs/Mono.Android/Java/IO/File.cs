/*
 * Stand-in for Mono.Android (not served by any registry here): a file path.
 */
namespace Java.IO
{
    /// <summary>
    /// A path on the device's file system (here, this machine's).
    /// </summary>
    public class File : Lang.Object
    {
        #region Constructors

        /// <summary>
        /// The file at <paramref name="path"/>.
        /// </summary>
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The absolute path of the file.
        /// </summary>
        public string AbsolutePath { get; }

        #endregion

        #region Methods

        public override string ToString() => AbsolutePath;

        #endregion
    }
}
