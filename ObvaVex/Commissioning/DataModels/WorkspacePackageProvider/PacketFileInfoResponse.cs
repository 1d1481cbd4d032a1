/*
 * The list of the files of a content package's documents folder (its .filesInfo.txt, JSON), with the
 * keywords and tags of each file.
 */
using System.Collections.Generic;

namespace ObvaVex.Commissioning.DataModels.WorkspacePackageProvider
{
    public class PacketFileInfoResponse
    {
        public List<PacketFileInfo> FileListInfo { get; set; } = new List<PacketFileInfo>();
    }
}
