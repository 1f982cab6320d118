/*
 * Shows a message dialog and returns its pending operation, which yields the command the user
 * picked; the error variant uses the exception's formatted text as the body.
 */
using System;
using Windows.UI.Popups;
using Windows.Foundation;
using Tools.Text;

namespace Tools.Dialog
{
    public static class SimpleMessage
    {
        public static IAsyncOperation<IUICommand> ShowMessageAsync(string message, string title = null)
        {
            var dialog = new MessageDialog(message);
            // A null title leaves the dialog's default title in place.
            if (title != null) dialog.Title = title;
            return dialog.ShowAsync();
        }

        public static IAsyncOperation<IUICommand> ShowErrorAsync(string title, Exception ex)
        {
            return ShowMessageAsync(ex.FormatMessage(), title);
        }
    }
}
