// Stand-in for the Windows Runtime (Windows.UI.Popups, Notifications, ApplicationSettings,
// ViewManagement, Windows.ApplicationModel.DataTransfer): what Windows would show the user is
// printed to the console. It is not the real host; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using Windows.Foundation;
using Windows.UI.Popups;

namespace Windows.UI.Popups
{
    public delegate void UICommandInvokedHandler(IUICommand command);

    public interface IUICommand
    {
        string Label { get; set; }
        object Id { get; set; }
        UICommandInvokedHandler Invoked { get; set; }
    }

    public class UICommand : IUICommand
    {
        public UICommand(string label) { Label = label; }
        public UICommand(string label, UICommandInvokedHandler action, object commandId)
        {
            Label = label;
            Invoked = action;
            Id = commandId;
        }

        public string Label { get; set; }
        public object Id { get; set; }
        public UICommandInvokedHandler Invoked { get; set; }
    }

    public class MessageDialog
    {
        /// <summary>Stand-in: labels of the commands the user will pick, in order; a test queues them.</summary>
        public static readonly Queue<string> Answers = new Queue<string>();

        /// <summary>Stand-in: the dialog shown last.</summary>
        public static MessageDialog LastShown { get; private set; }

        public MessageDialog(string content) : this(content, "") { }
        public MessageDialog(string content, string title)
        {
            Content = content;
            Title = title;
            Commands = new List<IUICommand>();
        }

        public string Content { get; set; }
        public string Title { get; set; }
        public IList<IUICommand> Commands { get; private set; }

        /// <summary>Prints the dialog and answers with the queued command, else the first; a
        /// dialog with no commands has Windows' own Close.</summary>
        public IAsyncOperation<IUICommand> ShowAsync()
        {
            LastShown = this;
            var commands = Commands.Count > 0 ? Commands : new List<IUICommand> { new UICommand("Close") };
            Console.WriteLine("[Dialog] {0}\n{1}\n[{2}]", Title, Content, string.Join("] [", commands.Select(c => c.Label)));
            var answer = Answers.Count > 0 ? Answers.Dequeue() : null;
            // Only the chosen command is returned; its Invoked handler is not called here, whereas
            // Windows calls it when the user picks that command.
            var chosen = commands.FirstOrDefault(c => c.Label == answer) ?? commands[0];
            return new AsyncOperation<IUICommand>(Task.FromResult(chosen));
        }
    }
}

namespace Windows.UI.ApplicationSettings
{
    public class SettingsCommand : UICommand
    {
        public SettingsCommand(object settingsCommandId, string label, UICommandInvokedHandler handler)
            : base(label, handler, settingsCommandId) { }
    }

    public class SettingsPaneCommandsRequest
    {
        internal SettingsPaneCommandsRequest() { ApplicationCommands = new List<SettingsCommand>(); }
        public IList<SettingsCommand> ApplicationCommands { get; private set; }
    }

    public class SettingsPaneCommandsRequestedEventArgs
    {
        internal SettingsPaneCommandsRequestedEventArgs() { Request = new SettingsPaneCommandsRequest(); }
        public SettingsPaneCommandsRequest Request { get; private set; }
    }

    public class SettingsPane
    {
        public event TypedEventHandler<SettingsPane, SettingsPaneCommandsRequestedEventArgs> CommandsRequested;

        /// <summary>Stand-in: the commands of the pane shown last, for a test to invoke.</summary>
        public static IList<SettingsCommand> ShownCommands { get; private set; }

        public static SettingsPane GetForCurrentView() { return Xaml.Window.Current.SettingsPane; }

        public static void Show()
        {
            var pane = GetForCurrentView();
            var args = new SettingsPaneCommandsRequestedEventArgs();
            var handler = pane.CommandsRequested;
            if (handler != null) handler(pane, args);
            ShownCommands = args.Request.ApplicationCommands;
            Console.WriteLine("[Settings] {0}", string.Join(" | ", ShownCommands.Select(c => c.Label)));
        }
    }
}

namespace Windows.UI.ViewManagement
{
    public enum ApplicationViewState { FullScreenLandscape, Filled, Snapped, FullScreenPortrait }

    public static class ApplicationView
    {
        /// <summary>
        /// Stays FullScreenLandscape, the enum's first value, until Window.SetViewState sets it;
        /// Windows reports the view's actual state.
        /// </summary>
        public static ApplicationViewState Value { get; internal set; }
    }
}

namespace Windows.UI.Notifications
{
    public enum NotificationSetting { Enabled, DisabledForApplication }

    public class TileNotification
    {
        public TileNotification(XmlDocument content) { Content = content; }
        public XmlDocument Content { get; private set; }
    }

    public class ScheduledTileNotification
    {
        public ScheduledTileNotification(XmlDocument content, DateTimeOffset deliveryTime)
        {
            Content = content;
            DeliveryTime = deliveryTime;
        }

        public XmlDocument Content { get; private set; }
        public DateTimeOffset DeliveryTime { get; private set; }
        public string Id { get; set; }
    }

    public class ScheduledToastNotification
    {
        public ScheduledToastNotification(XmlDocument content, DateTimeOffset deliveryTime)
        {
            Content = content;
            DeliveryTime = deliveryTime;
        }

        /// <summary>
        /// The snooze interval and count are dropped unchecked; Windows keeps them to show the
        /// toast again and rejects values outside its ranges.
        /// </summary>
        public ScheduledToastNotification(XmlDocument content, DateTimeOffset deliveryTime, TimeSpan snoozeInterval, uint maximumSnoozeCount)
            : this(content, deliveryTime) { }

        public XmlDocument Content { get; private set; }
        public DateTimeOffset DeliveryTime { get; private set; }
        public string Id { get; set; }
    }

    /// <summary>The app's toast schedule, kept for the process as Windows keeps it for the app.</summary>
    public class ToastNotifier
    {
        internal static readonly List<ScheduledToastNotification> Schedule = new List<ScheduledToastNotification>();

        /// <summary>
        /// Always Enabled; Windows reports DisabledForApplication when the user has turned off this
        /// app's notifications.
        /// </summary>
        public NotificationSetting Setting { get { return NotificationSetting.Enabled; } }
        public IReadOnlyList<ScheduledToastNotification> GetScheduledToastNotifications() { return Schedule.ToList(); }
        public void AddToSchedule(ScheduledToastNotification scheduledToast) { Schedule.Add(scheduledToast); }
        public void RemoveFromSchedule(ScheduledToastNotification scheduledToast) { Schedule.Remove(scheduledToast); }
    }

    public static class ToastNotificationManager
    {
        public static ToastNotifier CreateToastNotifier() { return new ToastNotifier(); }
    }

    public class TileUpdater
    {
        internal static readonly List<ScheduledTileNotification> Schedule = new List<ScheduledTileNotification>();

        /// <summary>Stand-in: what the tile shows now.</summary>
        public static TileNotification Tile { get; private set; }

        /// <summary>
        /// Always Enabled, unlike Windows, as for toasts.
        /// </summary>
        public NotificationSetting Setting { get { return NotificationSetting.Enabled; } }
        public IReadOnlyList<ScheduledTileNotification> GetScheduledTileNotifications() { return Schedule.ToList(); }
        public void AddToSchedule(ScheduledTileNotification scheduledTile) { Schedule.Add(scheduledTile); }
        public void RemoveFromSchedule(ScheduledTileNotification scheduledTile) { Schedule.Remove(scheduledTile); }

        public void Update(TileNotification notification)
        {
            Tile = notification;
            Console.WriteLine("[Tile] {0}", notification.Content.GetXml());
        }
    }

    public static class TileUpdateManager
    {
        public static TileUpdater CreateTileUpdaterForApplication() { return new TileUpdater(); }
    }
}

namespace Windows.ApplicationModel.DataTransfer
{
    public class DataPackagePropertySet
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class DataPackage
    {
        public DataPackage() { Properties = new DataPackagePropertySet(); }
        public DataPackagePropertySet Properties { get; private set; }
        public string Text { get; private set; }
        public string Html { get; private set; }
        public void SetText(string value) { Text = value; }
        public void SetHtmlFormat(string value) { Html = value; }
    }

    public class DataRequest
    {
        internal DataRequest() { Data = new DataPackage(); }
        public DataPackage Data { get; private set; }
        /// <summary>Stand-in: the text given to FailWithDisplayText, else null.</summary>
        public string FailureText { get; private set; }
        public void FailWithDisplayText(string value) { FailureText = value; }
    }

    public class DataRequestedEventArgs
    {
        internal DataRequestedEventArgs() { Request = new DataRequest(); }
        public DataRequest Request { get; private set; }
    }

    public class DataTransferManager
    {
        public event TypedEventHandler<DataTransferManager, DataRequestedEventArgs> DataRequested;

        /// <summary>Stand-in: the request of the last share.</summary>
        public static DataRequest LastRequest { get; private set; }

        public static DataTransferManager GetForCurrentView() { return UI.Xaml.Window.Current.DataTransferManager; }

        /// <summary>Asks the app for its data, then prints what is shared or why it can't be.</summary>
        public static void ShowShareUI()
        {
            var manager = GetForCurrentView();
            var args = new DataRequestedEventArgs();
            var handler = manager.DataRequested;
            if (handler != null) handler(manager, args);
            var request = LastRequest = args.Request;
            // The package is printed whatever it holds; Windows also refuses to share a package
            // with no Title or no data, which is not checked here.
            if (request.FailureText != null)
                Console.WriteLine("[Share] {0}", request.FailureText);
            else
                Console.WriteLine("[Share] {0}: {1}\n{2}", request.Data.Properties.Title, request.Data.Properties.Description, request.Data.Text);
        }
    }
}
