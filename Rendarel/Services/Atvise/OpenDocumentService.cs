/*
 * Opens a document either by keyword or by relative path. PDFs go to the PDF opener, and anything
 * else goes to the HTML manual view with the requested title and bookmark. A keyword is resolved
 * through the .filesInfo.txt index in the documents folder and opened from the version folder. A
 * path is opened from the documents folder only after a containment check. A non-empty keyword
 * takes precedence over path, and any exception, such as a missing or malformed index, yields
 * false.
 */
using System.IO;
using System.Linq;
using ObvaVex.Commissioning.DataModels.WorkspacePackageProvider;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex;
using ObvaVex.Utils;
using Newtonsoft.Json;
using System.Globalization;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.Services.Contracts;
using System;
using File2CFHelper;
using Rendarel.UI.ViewModels;




namespace Rendarel.Services.Atvise
{
    public class OpenDocumentService : BaseOpenDocumentService
    {
        protected override bool CreateRequestedViewModel(OpenDocumentRequest openDocumentRequest)
        {

            try
            {
                WorkspaceDesignerViewModel workspaceDesigner = IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
                if (string.IsNullOrWhiteSpace(openDocumentRequest.keyword) == false)
                {
                    string curLang = CultureInfo.DefaultThreadCurrentUICulture.TwoLetterISOLanguageName.ToLowerInvariant();
                    string filesInfoJson = File.ReadAllText(Path.Combine(workspaceDesigner.Paths.DocumentsFolder, ".filesInfo.txt"));
                    PacketFileInfoResponse packetFileInfoResponse = JsonConvert.DeserializeObject<PacketFileInfoResponse>(filesInfoJson);
                    // Keywords and tags are comma-split without trimming, so "a, b" yields " b".
                    // Keywords match case-sensitively, while tags are compared lower-cased.
                    // Language preference is the UI language (such as lang_it), then lang_default,
                    // then lang_en, taking the first match at each level.
                    var packetPath = packetFileInfoResponse.FileListInfo.FirstOrDefault(info => info.Keywords?.Split(',')?.Contains(openDocumentRequest.keyword) == true && info.Tags?.Split(',')?.Any(t => t.ToLowerInvariant() == $"lang_{curLang}") == true)?.PacketPath;
                    if (packetPath == null)
                    {
                        packetPath = packetFileInfoResponse.FileListInfo.FirstOrDefault(info => info.Keywords?.Split(',')?.Contains(openDocumentRequest.keyword) == true && info.Tags?.Split(',')?.Any(t => t.ToLowerInvariant() == $"lang_default") == true)?.PacketPath;
                    }
                    if (packetPath == null)
                    {
                        packetPath = packetFileInfoResponse.FileListInfo.FirstOrDefault(info => info.Keywords?.Split(',')?.Contains(openDocumentRequest.keyword) == true && info.Tags?.Split(',')?.Any(t => t.ToLowerInvariant() == $"lang_en") == true)?.PacketPath;
                    }
                    if(packetPath == null)
                    {return false;}
                    // A leading "/" is removed so the entry is combined under the version folder
                    // as a relative path.
                    if (packetPath.StartsWith(@"/")) { packetPath = packetPath.Remove(0, 1); }
                    if (packetPath.ToLower().EndsWith(".pdf") == true)
                    {
                        IoC.Instance.Resolve<IPdfOpener>().OpenPDF(PathUtils.Combine(workspaceDesigner.Paths.VersionFolder, packetPath));
                    }
                    else
                    {
                        HtmlManualViewModel manual = IoC.Instance.Resolve<HtmlManualViewModel>();
                        manual.PageTitle = openDocumentRequest.navBarTitle;
                        manual.UpdateUrl(PathUtils.Combine(workspaceDesigner.Paths.VersionFolder, packetPath), openDocumentRequest.bookmark);
                        manual.Appear();
                    }
                    return true;
                }
                else if (string.IsNullOrWhiteSpace(openDocumentRequest.path) == false)
                {
                    string documentPath = PathUtils.Combine(workspaceDesigner.Paths.DocumentsFolder, openDocumentRequest.path);
                    // Rejects a requested path that resolves outside the documents folder.
                    if (!IsInsideFolder(workspaceDesigner.Paths.DocumentsFolder, documentPath))
                    {
                        return false;
                    }
                    if (openDocumentRequest.path.ToLower().EndsWith(".pdf") == true)
                    {
                        IoC.Instance.Resolve<IPdfOpener>().OpenPDF(documentPath);
                    }
                    else
                    {
                        HtmlManualViewModel manual = IoC.Instance.Resolve<HtmlManualViewModel>();
                        manual.PageTitle = openDocumentRequest.navBarTitle;
                        manual.UpdateUrl(documentPath, openDocumentRequest.bookmark);
                        manual.Appear();
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Both paths are made absolute, which resolves "." and ".." segments. The base also gets a
        /// trailing separator so "/data/docs2/x" is not counted as inside "/data/docs". For
        /// example, "/data/docs/../secret.pdf" resolves to "/data/secret.pdf" and returns false.
        /// The comparison is ordinal and case-sensitive, and an empty folder means the current
        /// directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFullPath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseFullPath, StringComparison.Ordinal);
        }
    }
}
