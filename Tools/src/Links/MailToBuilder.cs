/*
 * Builds a mailto URL: the recipients joined by commas, then the escaped subject and body as query
 * fields, each only when set.
 */
using System;
using System.Collections.Generic;

namespace Tools.Links
{
    /// <summary>
    /// Builds a mailto: link; the subject and body are escaped.
    /// </summary>
    public class MailToBuilder
    {
        private readonly string[] _recipients;

        public MailToBuilder(string[] recipients)
        {
            _recipients = recipients;
        }

        public string Subject { get; set; }
        public string Body { get; set; }

        public string GetUrl()
        {
            var fields = new List<string>();
            if (Subject != null) fields.Add("subject=" + Uri.EscapeDataString(Subject));
            if (Body != null) fields.Add("body=" + Uri.EscapeDataString(Body));
            var url = "mailto:" + string.Join(",", _recipients);
            // With recipients r1 and r2 and only Subject "a b", the URL is
            // mailto:r1,r2?subject=a%20b; with neither set, no "?" is added.
            return fields.Count == 0 ? url : url + "?" + string.Join("&", fields);
        }
    }
}
