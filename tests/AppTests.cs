/*
 * Exercises the Tips8 app end to end through a simulated host. Each test starts with empty roaming
 * and local settings, launches the App with optional toast arguments through Launch, and then
 * checks the resulting MainModel. It also checks the visual tree of the current page and side
 * effects the host records, such as scheduled toasts and tiles, share requests, shown dialogs and
 * launched URIs. Page and Child walk the visual tree by position, so every index used here depends
 * on the order of children in the app's pages and controls.
 */
using System;
using System.Linq;
using Tips8;
using Tips8.Models;
using TipsCommon.Data;
using Tools.Model;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.System;
using Windows.UI.ApplicationSettings;
using Windows.UI.Notifications;
using Windows.UI.Popups;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xunit;

namespace Tests
{
    /// <summary>Each test launches the App as the host does, in a new process with new settings.</summary>
    public class AppTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so clearing both settings containers here
        /// makes every test begin as a first launch. Tests that need stored state write it after
        /// this and before calling Launch.
        /// </summary>
        public AppTests()
        {
            ApplicationData.Current.RoamingSettings.Values.Clear();
            ApplicationData.Current.LocalSettings.Values.Clear();
        }

        /// <summary>
        /// Clears the static Model property of App through reflection before launching, so a model
        /// left by an earlier launch in the same test isn't reused, just as with a new process. The
        /// arguments string is the one a toast's launch attribute carries, such as "TipId=3".
        /// </summary>
        static MainModel Launch(string arguments = "")
        {
            typeof(App).GetProperty("Model").SetValue(null, null);
            Application.Launch(p => new App(), arguments);
            return App.Model.Main;
        }

        /// <summary>
        /// Throws InvalidCastException unless the window content is a Frame currently showing a
        /// Page.
        /// </summary>
        static Page Page { get { return (Page)((Frame)Window.Current.Content).Content; } }

        /// <summary>
        /// A UserControl is unwrapped to its Content first. The content must be a Panel, and the
        /// index must be within its children, or the call throws. For example, Child(Page, 3) is
        /// the fourth child of the page's root panel.
        /// </summary>
        static UIElement Child(UIElement element, int index)
        {
            var content = element is UserControl ? ((UserControl)element).Content : element;
            return ((Panel)content).Children[index];
        }

        /// <summary>
        /// Turns a tips list into its Id sequence so a whole list can be compared with one
        /// Assert.Equal.
        /// </summary>
        static int[] Ids(TipsListModel list) { return list.Tips.Select(t => t.Id).ToArray(); }

        [Fact]
        public void FirstLaunchRevealsSchedulesAndShowsTheTile()
        {
            // A first launch reveals tips 1 and 2 and selects the later one.
            var main = Launch();

            Assert.IsType<MainPage>(Page);
            Assert.Equal(new[] { 1, 2 }, Ids(main.RecentTips));
            Assert.Equal(2, main.RecentTips.SelectedTip.Id);

            // The remaining tips are scheduled as toasts, with the tip Id as the toast Id, four
            // hours apart. Tip 3 is due at LastTipTime + 4h and tip 7 at LastTipTime + 20h (i = 4
            // gives 4 + 16).
            var toasts = ToastNotificationManager.CreateToastNotifier().GetScheduledToastNotifications();
            Assert.Equal(new[] { "3", "4", "5", "6", "7" }, toasts.Select(t => t.Id));
            var nextReveal = App.Model.Settings.LastTipTime + TimeSpan.FromHours(4);
            Assert.Equal(Enumerable.Range(0, 5).Select(i => (DateTimeOffset)nextReveal.AddHours(4 * i)), toasts.Select(t => t.DeliveryTime));
            // The launch attribute holds the same "TipId=n" string that Launch passes when a toast
            // is opened.
            Assert.Contains("launch=\"TipId=3\"", toasts[0].Content.GetXml());
            Assert.Contains(">Windows Key + I<", TileUpdater.Tile.Content.GetXml());
            Assert.Equal(4, TileUpdateManager.CreateTileUpdaterForApplication().GetScheduledTileNotifications().Count);
        }

        [Fact]
        public void LaunchFromAToastRevealsThatTip()
        {
            // Opening tip 6's toast reveals every tip up to 6. Settings aren't cleared before the
            // second launch, so opening the older tip 3 only changes the selection and hides
            // nothing already revealed.
            var main = Launch("TipId=6");
            Assert.Equal(6, main.RecentTips.SelectedTip.Id);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Ids(main.RecentTips));
            main = Launch("TipId=3");
            Assert.Equal(3, main.RecentTips.SelectedTip.Id);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Ids(main.RecentTips));

            // Only roaming settings are cleared between these launches, which is enough to return
            // to the first-launch tips. An Id that doesn't parse ("x") and an Id with no tip (99)
            // both fall back to the default selection of tip 2.
            ApplicationData.Current.RoamingSettings.Values.Clear();
            Assert.Equal(2, Launch("TipId=x").RecentTips.SelectedTip.Id);
            ApplicationData.Current.RoamingSettings.Values.Clear();
            Assert.Equal(2, Launch("TipId=99").RecentTips.SelectedTip.Id);
        }

        [Fact]
        public void TimerRevealsTheNextTipWhenDue()
        {
            // DevMode is static, so the finally block resets it for the tests that follow.
            ViewModelBase.DevMode = true;
            try
            {
                // Writes stored state through the same containers the App reads, before it
                // launches. GreatestTipIndex 1 means two tips are out (Ids 1 and 2), and index 2
                // means tip 3, as the asserts below show.
                var settings = new SettingsModel(ApplicationData.Current.RoamingSettings, ApplicationData.Current.LocalSettings);
                settings.GreatestTipIndex = 1;
                settings.LastTipTime = DateTime.Now - TimeSpan.FromSeconds(59);
                // Launched from the toast of a tip already out, the timer still reveals the next.
                var main = Launch("TipId=2");
                Assert.Equal(2, main.RecentTips.Tips.Count);

                // Fails if GreatestTipIndex hasn't reached 2 within ten seconds of running the
                // app.
                Assert.True(Application.RunUntil(() => settings.GreatestTipIndex == 2, TimeSpan.FromSeconds(10)));
                Assert.Equal(3, main.RecentTips.SelectedTip.Id);
            }
            finally
            {
                ViewModelBase.DevMode = false;
            }
        }

        [Fact]
        public void FavouritesAreKeptAndFollowed()
        {
            var main = Launch();
            // FavoriteCommand adds the selected tip 2, then toggling Tips[0] adds tip 1. The
            // stored and shown order is the order they were added, [2, 1].
            main.FavoriteCommand.Execute(null);
            main.RecentTips.Tips[0].ToggleFavoriteCommand.Execute(null);
            Assert.Equal(new[] { 2, 1 }, (int[])ApplicationData.Current.RoamingSettings.Values["Favorites"]);
            Assert.Equal(new[] { 2, 1 }, Ids(main.FavoriteTips));

            // Selecting a favourite also selects it in the recent list. UnfavoriteCommand then
            // removes that selected favourite, tip 1.
            main.FavoriteTips.SelectedTip = main.FavoriteTips.Tips[1];
            Assert.Equal(1, main.RecentTips.SelectedTip.Id);
            main.UnfavoriteCommand.Execute(null);
            Assert.Equal(new[] { 2 }, Ids(main.FavoriteTips));

            // The favourites view is the fourth child of the page and stays collapsed until
            // ShowFavoritesCommand runs.
            var favoritesView = Child(Page, 3);
            Assert.Equal(Visibility.Collapsed, favoritesView.Visibility);
            main.ShowFavoritesCommand.Execute(null);
            Assert.Equal(Visibility.Visible, favoritesView.Visibility);
        }

        [Fact]
        public void SearchFindsTipsAndReportsFailures()
        {
            var main = Launch();
            // SearchCommand navigates to the results page. Its second child is the search control,
            // whose DataContext is the search model and whose first child is the query box.
            main.SearchCommand.Execute(null);
            var page = Assert.IsType<SearchResultsPage>(Page);
            var control = (TipSearchControl)Child(page, 1);
            var model = (TipSearchModel)control.DataContext;
            var box = (TextBox)Child(control, 0);

            box.Text = "desktop";
            // Enter runs the search. "desktop" matches only tip 8, and an empty query matches all
            // eight tips.
            box.RaiseKeyDown(VirtualKey.Enter);
            Assert.Equal("1 tip(s) found.", model.Summary);
            Assert.Equal(8, model.Tips.Single().Id);

            box.Text = "";
            box.RaiseKeyDown(VirtualKey.Enter);
            Assert.Equal("8 tip(s) found.", model.Summary);

            // A tip without a readable title is still searched; one that omits its title and
            // detail can't be.
            App.Model.Cache.Tips.Add(new Tip { Id = 9, Title = "9", Icon = "", Detail = "desktop" });
            box.Text = "desktop";
            box.RaiseKeyDown(VirtualKey.Enter);
            Assert.Equal(new[] { 8, 9 }, model.Tips.Select(t => t.Id));
            App.Model.Cache.Tips.Add(new Tip { Id = 10 });
            box.RaiseKeyDown(VirtualKey.Enter);
            // Comparing with a fresh exception's message avoids hard-coding the runtime's text.
            // The Summary shows that message and a dialog titled "Search Failed" is also shown.
            Assert.Equal(new NullReferenceException().Message, model.Summary);
            Assert.Equal("Search Failed", MessageDialog.LastShown.Title);

            ((Button)Child(Child(page, 0), 0)).RaiseClick();
            // The button clicked just above is the first child of the page's first child, and it
            // returns to MainPage.
            Assert.IsType<MainPage>(Page);
        }

        [Fact]
        public void ShareGivesTheSelectedTip()
        {
            var main = Launch();
            // Sharing fills the host's last data request from the selected tip 2. The text is "Tip
            // #2 ", the title, a line break and the detail, and the HTML form puts "<br/>" after
            // the "\r".
            main.ShareCommand.Execute(null);
            var data = DataTransferManager.LastRequest.Data;
            Assert.StartsWith("Tip #2 Windows Key + C\r\nOpens the charms", data.Text);
            Assert.StartsWith("<p>Tip #2 Windows Key + C\r<br/>Opens the charms", data.Html);
            Assert.Equal("Tips8", data.Properties.Title);
            Assert.Equal("Windows Key + C", data.Properties.Description);

            // With no tip selected the request is failed with a message instead of data.
            main.RecentTips.SelectedTip = null;
            main.ShareCommand.Execute(null);
            Assert.Equal("No tip is selected.", DataTransferManager.LastRequest.FailureText);
        }

        [Fact]
        public void SettingsCharmOpensMailAndLinks()
        {
            Launch();
            // The settings pane lists six commands in this order. Index 1 opens a mail with an
            // escaped "Tips8: Feedback" subject, and index 5 has the Id "privacy" and opens a web
            // page.
            App.Model.ShowSettings();
            var commands = SettingsPane.ShownCommands;
            Assert.Equal(new[] { "Support", "Feedback", "Facebook", "Twitter", "FAQ", "Privacy Statement" }, commands.Select(c => c.Label));

            commands[1].Invoked(commands[1]);
            Assert.StartsWith("mailto:support@tipsmaker.example?subject=Tips8%3A%20Feedback&", Launcher.Launched.Last().OriginalString);
            commands[5].Invoked(commands[5]);
            Assert.Equal("privacy", commands[5].Id);
            Assert.Equal("http://www.tipsmaker.example/tips/privacy", Launcher.Launched.Last().OriginalString);
        }

        [Fact]
        public void TitleControlShowsTitleAndEnabledButtons()
        {
            Launch();
            // The title control is the page's first child, with the back and home buttons first
            // and second and the title text third.
            var title = (TitleControl)Child(Page, 0);
            var back = (Button)Child(title, 0);
            var home = (Button)Child(title, 1);
            var clicks = "";
            title.GoBackClicked += (s, e) => clicks += "back ";
            title.GoHomeClicked += (s, e) => clicks += "home ";
            Assert.Equal("Tips8", ((TextBlock)Child(title, 2)).Text);
            Assert.Equal(Visibility.Collapsed, back.Visibility);

            // These first two clicks come before either button is enabled and add nothing to
            // clicks. Only the two clicks after enabling are counted, giving "back home ".
            back.RaiseClick();
            home.RaiseClick();
            title.IsGoBackEnabled = true;
            title.IsGoHomeEnabled = true;
            back.RaiseClick();
            home.RaiseClick();
            title.IsGoHomeEnabled = false;

            Assert.Equal("back home ", clicks);
            // Enabling back makes the button visible, and disabling home turns its IsEnabled off
            // rather than hiding it.
            Assert.Equal(Visibility.Visible, back.Visibility);
            Assert.False(home.IsEnabled);
        }

        [Fact]
        public void TipsListControlFollowsSnapAndSelection()
        {
            var main = Launch();
            // The recent list is the page's third child, holding a GridView first and a ListView
            // second.
            var recent = (TipsListControl)Child(Page, 2);
            var grid = (GridView)Child(recent, 0);
            var list = (ListView)Child(recent, 1);

            // Snapped view shows the ListView and collapses the GridView, and full-screen
            // landscape shows the grid again.
            Window.Current.SetViewState(ApplicationViewState.Snapped);
            Assert.Equal(Visibility.Visible, list.Visibility);
            Assert.Equal(Visibility.Collapsed, grid.Visibility);
            Window.Current.SetViewState(ApplicationViewState.FullScreenLandscape);
            Assert.Equal(Visibility.Visible, grid.Visibility);

            // Setting SelectedTip on the model selects the same object in both the grid and the
            // list.
            main.RecentTips.SelectedTip = main.RecentTips.Tips[0];
            Assert.Same(main.RecentTips.Tips[0], grid.SelectedItem);
            Assert.Same(main.RecentTips.Tips[0], list.SelectedItem);
        }
    }
}
