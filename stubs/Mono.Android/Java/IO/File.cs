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

        /// <summary>
        /// Lets everyone (or only the owner) read the file; the stand-in's files are readable by
        /// the person at the phone already, so this only tells whether the file exists.
        /// </summary>
        public bool SetReadable(bool readable, bool ownerOnly) => System.IO.File.Exists(AbsolutePath);

        public override string ToString() => AbsolutePath;

        #endregion
    }
}
