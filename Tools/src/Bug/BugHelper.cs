/*
 * Shows a dialog for an exception and lets the user mail a report, dismiss it, or silence later
 * dialogs. The silence choice is kept in the app's local settings, so it survives restarts. The
 * latest exception is always stored in LastError, whether or not a dialog appears.
 */
using System;
using Windows.UI.Popups;
using Tools.Text;
using Tools.UI;
using Windows.Storage;

namespace Tools.Bug
{
    public static class BugHelper
    {
        #region IgnoreAllErrors

        private const string IgnoreAllErrorsKey = "BugHelper.IgnoreAllErrors";

        private static ApplicationDataContainer Settings { get { return ApplicationData.Current.LocalSettings; } }

        public static bool IgnoreAllErrors
        {
            get
            {
                // A missing key reads as false, so dialogs keep appearing until the user picks
                // Ignore all.
                return Settings.Values.ContainsKey(IgnoreAllErrorsKey) && (bool) Settings.Values[IgnoreAllErrorsKey];
            }
            set
            {
                Settings.Values[IgnoreAllErrorsKey] = value;
            }
        }

        #endregion

        /// <summary>
        /// Because this is async void, callers cannot await or observe the dialog, and control
        /// returns to them at the first await.
        /// </summary>
        public static async void ReportError(string description, Exception error, bool allowIgnoreAll = true)
        {
            LastError = error;

            // LastError is set before this check, so it is recorded even when the dialog is
            // suppressed; passing allowIgnoreAll as false forces the dialog whatever the stored
            // flag says.
            if (IgnoreAllErrors && allowIgnoreAll) return;

            var msg = new MessageDialog(string.Format("{0}\n\n{1}", error.FormatMessage(), "Would you like to report this error to callatia.net?"), description);
            msg.Commands.Add(new UICommand("Report") { Id = 1 });
            msg.Commands.Add(new UICommand("Ignore") { Id = 2 });
            if (allowIgnoreAll) msg.Commands.Add(new UICommand("Ignore all") { Id = 3 });

            // The Id set on each command picks the branch; Report and Ignore both clear a stored
            // ignore-all flag, even on a dialog that was forced.
            switch ((int)(await msg.ShowAsync()).Id)
            {
                case 1:
                    CommonTasks.SendMail("bug@callatia.net", "Bug report", string.Format("{0}:\n \n{1}", description, error));
                    IgnoreAllErrors = false;
                    break;
                case 2:
                    IgnoreAllErrors = false;
                    break;
                case 3:
                    IgnoreAllErrors = true;
                    break;
            }
        }

        public static Exception LastError { get; private set; }
    }
}
