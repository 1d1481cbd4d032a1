/*
 * A file of a content package: its path in the package, its keywords and its tags (both comma
 * separated; a tag lang_<ISO 639-1 code> or lang_default names its language).
 */
namespace ObvaVex.Commissioning.DataModels.WorkspacePackageProvider
{
    public class PacketFileInfo
    {
        public string PacketPath { get; set; }

        public string Keywords { get; set; }

        public string Tags { get; set; }
    }
}
