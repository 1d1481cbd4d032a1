/*
 * Stand-in for Mono.Android (not served by any registry here): HTML to styled text.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    /// <summary>
    /// Turns HTML into styled text.
    /// </summary>
    public static class Html
    {
        #region Methods

        /// <summary>
        /// The text of <paramref name="source"/>: line breaks for &lt;br&gt; and the ends of paragraphs
        /// and blocks (one line between paragraphs with <see cref="FromHtmlOptions.SeparatorLineBreakParagraph"/>,
        /// else two), the other tags dropped and the entities decoded.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            string paragraph = flags.HasFlag(FromHtmlOptions.SeparatorLineBreakParagraph) ? "\n" : "\n\n";
            string text = Regex.Replace(source ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</(p|div|h[1-6]|li)\s*>", paragraph, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new SpannedString(WebUtility.HtmlDecode(text).TrimEnd('\n'));
        }

        /// <summary>
        /// The text of <paramref name="source"/> as before Android 7: two lines between paragraphs.
        /// </summary>
        public static ISpanned FromHtml(string source) => FromHtml(source, 0);

        #endregion
    }
}
