/*
 * Opens a PDF file in the platform's viewer.
 */
namespace Rendarel.Services.Contracts
{
    public interface IPdfOpener
    {
        /// <summary>
        /// Shows the PDF file
        /// </summary>
        void OpenPDF(string filePath);
    }
}
