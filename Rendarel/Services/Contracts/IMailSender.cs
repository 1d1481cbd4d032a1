/*
 * Opens a mail draft in the platform's mail application.
 */
using System.Collections.Generic;

namespace Rendarel.Services.Contracts
{
    /// <summary>
    /// Prepares mails for the user to send
    /// </summary>
    public interface IMailSender
    {
        /// <summary>
        /// Opens a draft with the given recipients and attached files
        /// </summary>
        /// <param name="html">True when the body is HTML</param>
        void ShowDraft(string subject, string body, bool html, string[] to, string[] cc, string[] bcc, IEnumerable<string> attachmentPaths = null);
    }
}
