/*
 * Holds the app-wide state: roaming and local settings, the tip cache, the main view model, and a
 * timer that reveals one new tip per interval. Load fills the cache, seeds both tip lists and
 * calls RefreshCurrentTip, which is the central step: it may reveal a tip, rebuild the lists, pick
 * a selection and rearm the timer for the next reveal. Each reveal stores the greatest revealed
 * index and the reveal time, then replaces the scheduled toasts and tile updates for upcoming
 * tips. ProcessArguments records a launch tip id that only the next refresh reads and then clears.
 * Share requests are answered from the selected recent tip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.Notifications;
using Windows.UI.Xaml;
using NotificationsExtensions.TileContent;
using NotificationsExtensions.ToastContent;
using Tools;
using Tools.Commands;
using Tools.Model;
using Tools.Reflection;
using Tools.Text;
using Tools.UI;
using Tools8;
using TipsCommon.Data;

namespace Tips8.Models
{
	public class AppModel:ViewModelBase
	{
		#region Common

		public AppModel()
		{
			ModelHelper.SetSynchronizationContext();

			// The first container backs every value SettingsModel reads and writes; the second is
			// kept as its device container.
			Settings = new SettingsModel(Windows.Storage.ApplicationData.Current.RoamingSettings, Windows.Storage.ApplicationData.Current.LocalSettings);

			_settingsHelper = new SettingsHelper();
			_settingsHelper.AddCommand("Support", () => { CommonTasks.SendMail("support@tipsmaker.example", "Support"); });
			_settingsHelper.AddCommand("Feedback", () => { CommonTasks.SendMail("support@tipsmaker.example", "Feedback"); });
			_settingsHelper.AddCommand("Facebook", () => { CommonTasks.ShowLink("http://www.facebook.com/pages/tipsmaker?sk=wall"); });
			_settingsHelper.AddCommand("Twitter", () => { CommonTasks.ShowLink("http://twitter.com/tipsmaker"); });
			_settingsHelper.AddCommand("FAQ", () => { CommonTasks.ShowLink("http://www.tipsmaker.example/tips/faq"); }, "faq");
			_settingsHelper.AddCommand("Privacy Statement", () => { CommonTasks.ShowLink("http://www.tipsmaker.example/tips/privacy"); }, "privacy");

			Cache = new TipCache();
			Main = new MainModel();

			// The timer is not started here. Only RefreshCurrentTip starts it, with the time left
			// until the next reveal, so ticks cannot come before Load has run.
			_timer = new DispatcherTimer { Interval = TipInterval };
			_timer.Tick += (s, e) =>
			{
				RefreshCurrentTip();
			};

			SetupDataTransfer();
		}

		private void SetupDataTransfer()
		{
			var dataTransferManager = DataTransferManager.GetForCurrentView();
			if (dataTransferManager != null)
			{
				dataTransferManager.DataRequested += OnDataRequested;
			}
		}

		/// <summary>
		/// Share fails with a visible message when the cache has no tips or no recent tip is
		/// selected. Otherwise the plain text and its HTML form come from the same body string.
		/// </summary>
		private void OnDataRequested(DataTransferManager sender, DataRequestedEventArgs args)
		{
			var request = args.Request;

			if (Cache.Tips == null)
			{
				request.FailWithDisplayText("There are no tips to share yet.");
				return;
			}

			var tip = Main.RecentTips.SelectedTip;
			if (tip == null)
			{
				request.FailWithDisplayText("No tip is selected.");
				return;
			}

			string body = string.Format("Tip #{0} {1}\r\n{2}\n\rCheck out more tips for yourself in Windows 8 Cheat Keys.\n{3}",
				tip.Id, tip.TextTitle, tip.GetTextualizedDetail(), AppLink);

			request.Data.SetText(body);
			request.Data.Properties.Title = ManifestHelper.GetTitle();
			request.Data.SetHtmlFormat(HtmlBuilder.TextToHtml(body));
			request.Data.Properties.Description = string.Format("{0}", tip.TextTitle);
		}

		#endregion

		#region Tips

		/// <summary>
		/// With no stored reveal time, LastTipTime is DateTime.MinValue, so this is long past and
		/// the first refresh reveals a tip.
		/// </summary>
		private DateTime NextTipTime
		{
			get { return Settings.LastTipTime + TipInterval; }
		}

		/// <summary>
		/// In normal mode a reveal at 08:00 makes the next one due at 12:00.
		/// </summary>
		private static TimeSpan TipInterval
		{
			get { return DevMode ? TimeSpan.FromSeconds(60) : TimeSpan.FromHours(4); }
		}

		/// <summary>
		/// The recent list gets only the revealed tips and favourited ones, while the favourites
		/// list gets every tip and filters it itself.
		/// </summary>
		public async Task Load()
		{
			await Cache.Load();

			var allTips = GetAllTips();
			Main.RecentTips.Start(GetAvailableTips());
			Main.FavoriteTips.Start(allTips);

			RefreshCurrentTip();
		}

		#endregion

		public SettingsModel Settings { get; private set; }
		public TipCache Cache { get; private set; }

		public MainModel Main { get; private set; }

		#region Navigation

		private void RefreshCurrentTip()
		{
			// A launch tip id only counts when the loaded cache holds it, so a stale or unknown id
			// falls back to the time-based reveal. Only a tip not yet revealed is revealed by it; an
			// older one is just selected.
			var goesToTip = GoToTipId > 0 && Cache.Tips.Any(tip => tip.Id == GoToTipId);
			// This is the number of tips before the match, or Cache.Tips.Count when none matches.
			// For ids 5, 7, 9 and GoToTipId 9 it gives 2.
			var goToIndex = Cache.Tips.TakeWhile(tip => tip.Id != GoToTipId).Count();
			var revealsTip = goesToTip && goToIndex > Settings.GreatestTipIndex;
			if (DateTime.Now > NextTipTime || revealsTip)
			{
				int newIndex;
				if (revealsTip)
				{
					//find the index of the tip we want to go to
					newIndex = goToIndex;
				}
				else
				{
					// The stored index defaults to 0 and the tip at index 0 is always available,
					// so the first timed reveal raises it to 1.
					newIndex = Settings.GreatestTipIndex + 1;
				}

				// Once every tip is revealed, newIndex equals Count and nothing is stored.
				// LastTipTime stays old, so the timer below is not restarted.
				if (newIndex < Cache.Tips.Count)
				{
					Settings.GreatestTipIndex = newIndex;
					Settings.LastTipTime = DateTime.Now;
					// The schedule is built from GreatestTipIndex and LastTipTime, so it must
					// follow their update.
					ScheduleNotifications();
				}
			}

			//update the lists
			var allTips = GetAllTips();
			Main.RecentTips.Update(GetAvailableTips());
			Main.FavoriteTips.Update(allTips);

			//move to the recently selected tip
			TipModel selectedTip = null;
			if (goesToTip)
			{
				selectedTip = allTips.SkipWhile(tip => tip.Id != GoToTipId)
					.FirstOrDefault();
			}
			if (selectedTip == null)
			{
				// Without a launch tip this selects the most recently revealed tip.
				selectedTip = allTips.Skip(Settings.GreatestTipIndex)
					.FirstOrDefault();
			}
			Main.RecentTips.SelectedTip = selectedTip;
			// The launch tip is gone to once; later ticks reveal by time.
			GoToTipId = 0;

			//update the timer
			_timer.Stop();
			// A non-positive gap leaves the timer stopped. Later reveals then depend on a new
			// refresh, such as the one Load makes.
			var timeTillTip = NextTipTime - DateTime.Now;
			if (timeTillTip > TimeSpan.Zero)
			{
				_timer.Interval = timeTillTip;
				_timer.Start();
			}
		}

		/// <summary>
		/// Returns the revealed prefix plus unrevealed tips the user has favourited, in cache
		/// order. For 10 tips, index 3 and the tip at position 6 favourited, this returns positions
		/// 0 to 3 and 6.
		/// </summary>
		private List<TipModel> GetAvailableTips()
		{
			var allTips = GetAllTips();
			var availableTips = allTips
				.Take(Settings.GreatestTipIndex + 1)
				.Concat(
					allTips.Skip(Settings.GreatestTipIndex + 1)
						.Where(tip => Settings.Favorites.Contains(tip.Id))
				);
			return availableTips.ToList();
		}

		/// <summary>
		/// These are the tips not yet revealed, in the order they will be revealed.
		/// </summary>
		private List<TipModel> GetFutureTips()
		{
			var allTips = GetAllTips();

			return allTips.Skip(Settings.GreatestTipIndex + 1).ToList();
		}

		/// <summary>
		/// Each call wraps the cache in new TipModel objects, so separate calls hand the two lists
		/// different objects for the same tip.
		/// </summary>
		public List<TipModel> GetAllTips()
		{
			if (Cache.Tips == null)
			{
				return new List<TipModel>();
			}

			return Cache.Tips.Select(tip => new TipModel(tip)).ToList();
		}

		#endregion

		#region Settings

		readonly SettingsHelper _settingsHelper;
		readonly DispatcherTimer _timer;

		public void ShowSettings()
		{
			_settingsHelper.Show("General");
		}

		#endregion

		#region Tiles and Notifications

		private void ScheduleNotifications()
		{
			ScheduleToastNotifications(false);
		}

		/// <summary>
		/// Clears whatever toasts and tiles are already scheduled, then queues up to five upcoming
		/// tips. Toasts start at NextTipTime, while tiles start now. DateTime.Now has moved on by
		/// the check, so the first tile is applied at once and later ones follow. With a 4-hour
		/// interval, tiles land at now, +4h and +8h, and toasts at the next reveal, +4h and +8h.
		/// </summary>
		private void ScheduleToastNotifications(bool repeat)
		{
			var toastNotifier = ToastNotificationManager.CreateToastNotifier();
			if (toastNotifier.Setting == NotificationSetting.Enabled)
			{
				var scheduledNotifications = toastNotifier.GetScheduledToastNotifications();
				foreach (var notification in scheduledNotifications)
				{
					toastNotifier.RemoveFromSchedule(notification);
				}
			}

			var tileUpdater = TileUpdateManager.CreateTileUpdaterForApplication();
			if (tileUpdater.Setting == NotificationSetting.Enabled)
			{
				var scheduledTileNotifications = tileUpdater.GetScheduledTileNotifications();
				foreach (var notification in scheduledTileNotifications)
				{
					tileUpdater.RemoveFromSchedule(notification);
				}
			}

			var futureTips = GetFutureTips();
			var nextTipTime = NextTipTime;
			var nextTileTime = DateTime.Now;
			foreach (var tip in futureTips.Take(5))
			{
				if (toastNotifier.Setting == NotificationSetting.Enabled)
				{
					var notification = CreateScheduledToastNotification(repeat, tip, nextTipTime);
					// Using the tip id as the notification id ties each entry to its tip.
					notification.Id = tip.Id.ToString();
					toastNotifier.AddToSchedule(notification);
				}

				if (tileUpdater.Setting == NotificationSetting.Enabled)
				{
					var xmlContent = CreateTileContent(tip);
					if (nextTileTime > DateTime.Now)
					{
						var notification = new ScheduledTileNotification(xmlContent.GetXml(), nextTileTime);
						notification.Id = tip.Id.ToString();
						tileUpdater.AddToSchedule(notification);
					}
					else
					{
						var notification = new TileNotification(xmlContent.GetXml());
						tileUpdater.Update(notification);
					}
				}

				nextTipTime += TipInterval;
				nextTileTime += TipInterval;
			}
		}

		/// <summary>
		/// With repeat set, the toast may snooze at one-day intervals, up to 5 times.
		/// ScheduleNotifications always passes false.
		/// </summary>
		private static ScheduledToastNotification CreateScheduledToastNotification(bool repeat, TipModel tip, DateTime nextTipTime)
		{
			//Toast Notification
			var toast = ToastContentFactory.CreateToastText02();
			toast.TextHeading.Text = tip.TextTitle;
			toast.TextBodyWrap.Text = tip.GetTextualizedDetail();
			// This launch string, such as "TipId=12", is what ProcessArguments parses when the
			// toast opens the app.
			toast.Launch = string.Format("{0}={1}", TipIdArgument, tip.Id);

			ScheduledToastNotification notification;
			if (repeat)
			{
				notification = new ScheduledToastNotification(toast.GetXml(), nextTipTime, TimeSpan.FromDays(1), 5);
			}
			else
			{
				notification = new ScheduledToastNotification(toast.GetXml(), nextTipTime);
			}
			return notification;
		}

		private const string TipIdArgument = "TipId";

		/// <summary>
		/// Builds a wide text tile and attaches a square tile, which packs the title and detail
		/// into one wrapped text.
		/// </summary>
		private static ITileNotificationContent CreateTileContent(TipModel tip)
		{
			var detail = tip.GetTextualizedDetail();

			//Tile Content
			//Wide
			var wideTile = TileContentFactory.CreateTileWideText09();
			wideTile.TextHeading.Text = tip.TextTitle;
			wideTile.TextBodyWrap.Text = detail;

			//Square Tile
			var squareTile = TileContentFactory.CreateTileSquareText04();
			squareTile.TextBodyWrap.Text = string.Format("{0}\n{1}", tip.TextTitle, detail);

			wideTile.SquareContent = squareTile;
			return wideTile;
		}

		/// <summary>
		/// Splits on '&amp;' and takes each TipId value that parses as an int, so the last valid
		/// one wins. "TipId=12&amp;x=1" sets 12, and "TipId=abc" leaves the id unchanged.
		/// </summary>
		public void ProcessArguments(string arguments)
		{
			var args = arguments.Split('&');
			foreach (var arg in args)
			{
				if (arg.StartsWith(string.Format("{0}=", TipIdArgument)))
				{
					var strValue = arg.Substring(TipIdArgument.Length + 1);
					int value;
					if (int.TryParse(strValue, out value))
					{
						GoToTipId = value;
					}
				}
			}
		}

		/// <summary>
		/// 0 means no launch tip. RefreshCurrentTip reads it once and resets it.
		/// </summary>
		private int GoToTipId { get; set; }

		#endregion

		#region Entitlements

		public string AppLink
		{
			get
			{
				return "http://tinyurl.com/W8CheatKeys";
			}
		}

		#endregion
	}
}
