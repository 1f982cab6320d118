using System;
using System.Text;
using Tools.Links;
using Tools.Model;
using Windows.System;

namespace Tools.UI
{
    /// <summary>
    /// General projectless UI tasks.
    /// </summary>
    public static class CommonTasks
    {
        #region Email

        /// <summary>
        /// Opens the email client with prepopulated feedback template.
        /// </summary>
        /// <param name="recipient">The recipient of the e-mail.</param>
        /// <param name="subject">What the e-mail is about.</param>
        /// <param name="body">Additional text appended after the platform info.</param>
        public static void SendMail(string recipient, string subject, string body = "")
        {
            // add platform info to the end of the message
            var bodyBuilder = new StringBuilder(" \n \nType your message above this line. \n \n");
            bodyBuilder.AppendLine("Platform: Windows 8 Metro");
            bodyBuilder.AppendLine(string.Format("System Culture: {0}", System.Globalization.CultureInfo.CurrentCulture.Name));
            bodyBuilder.AppendLine(string.Format("Configured Culture: {0}", System.Globalization.CultureInfo.CurrentUICulture.Name));
            // A whitespace-only body is dropped, so the message ends with the culture lines.
            if (!string.IsNullOrWhiteSpace(body))
                bodyBuilder.Append(" \n \n" + body);

            // create mail builder
            var emailBuilder = new MailToBuilder(new[] { recipient })
            {
                // The subject is prefixed with the app title, as in "Title: subject".
                Subject = string.Format("{0}: {1}", ModelHelper.GetAppTitle(), subject),
                Body = bodyBuilder.ToString(),
            };

            ShowLink(emailBuilder.GetUrl());
        }

        #endregion

        #region Launchers

        /// <summary>
        /// Because this is async void, callers cannot await it or catch its failures. A malformed
        /// link makes the Uri constructor throw.
        /// </summary>
        public static async void ShowLink(string link)
        {
            await Launcher.LaunchUriAsync(new Uri(link));
        }

        public static async void ShowApp(string packageFamilyName)
        {
            // Opens the store's product page for the package family name, while RateAndReview
            // opens its review page.
            await Launcher.LaunchUriAsync(new Uri(string.Format("ms-windows-store:PDP?PFN={0}", packageFamilyName)));
        }

        public static async void RateAndReview(string packageFamilyName)
        {
            await Launcher.LaunchUriAsync(new Uri(string.Format("ms-windows-store:REVIEW?PFN={0}", packageFamilyName)));
        }

        #endregion
    }
}
