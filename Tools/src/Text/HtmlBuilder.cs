using System;

namespace Tools.Text
{
    /// <summary>
    /// Provides helper method for building HTML code.
    /// </summary>
    public static class HtmlBuilder
    {
        /// <summary>
        /// Converts plain text formatted with single CRs into HTML formatted with paragraphs.
        /// </summary>
        /// <param name="text">Plain text to be converted.</param>
        /// <returns>HTML code representing the text.</returns>
        public static string TextToHtml(string text)
        {
            // Only "\n" becomes a break, so "a\r\nb" gives "<p>a\r<br/>b</p>", and the whole text
            // stays one paragraph.
            text = text.Replace("\n", "<br/>");
            return string.Format("<p>{0}</p>", text);
        }
    }
}
