/*
 * Tests the Tools helper library against a simulated platform. The fakes record what the code
 * under test does: MessageDialog keeps its last shown dialog and takes queued answers, and
 * Launcher keeps every launched URI. Tests also install a synchronization context, so they share
 * static state, which is why the assembly attribute turns off parallel test runs. Each test drives
 * a helper directly and checks its formatting, its URIs or the notices it raises.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Tools.BackgroundTasks;
using Tools.Bug;
using Tools.Commands;
using Tools.Controls;
using Tools.Dialog;
using Tools.Geo;
using Tools.Model;
using Tools.Reflection;
using Tools.Storage;
using Tools.Text;
using Tools.UI;
using Tools.Xaml;
using Windows.Devices.Geolocation;
using Windows.Devices.Sensors;
using Windows.Storage;
using Windows.System;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ToolsTests
    {
        [Fact]
        public void BackgroundTaskHelperRegistersAndUnregistersEveryTaskOfTheName()
        {
            // The name "refresh" is registered twice with different intervals. Unregistering it
            // removes both registrations and leaves "other" in place.
            BackgroundTaskHelper.RegisterTask("refresh", typeof(ToolsTests), 15);
            BackgroundTaskHelper.RegisterTask("refresh", typeof(ToolsTests), 30);
            BackgroundTaskHelper.RegisterTask("other", typeof(ToolsTests), 15);
            Assert.True(BackgroundTaskHelper.IsTaskRegistered("refresh"));

            BackgroundTaskHelper.UnregisterTask("refresh");

            Assert.False(BackgroundTaskHelper.IsTaskRegistered("refresh"));
            Assert.True(BackgroundTaskHelper.IsTaskRegistered("other"));
        }

        [Fact]
        public void BugHelperReportsIgnoresAndIgnoresAll()
        {
            var error = new InvalidOperationException("outer", new IOException("inner"));

            // The queued answer is the button the next dialog returns. "Report" opens a bug mail
            // whose body has the context, a colon, a blank line and then the exception.
            MessageDialog.Answers.Enqueue("Report");
            BugHelper.ReportError("Saving", error);
            Assert.Same(error, BugHelper.LastError);
            Assert.Equal(new[] { "Report", "Ignore", "Ignore all" }, MessageDialog.LastShown.Commands.Select(c => c.Label));
            var mail = Launcher.Launched.Last().OriginalString;
            Assert.StartsWith("mailto:bug@callatia.net?subject=Tips8%3A%20Bug%20report&body=", mail);
            Assert.Contains(Uri.EscapeDataString("Saving:\n \nSystem.InvalidOperationException: outer"), mail);

            // After "Ignore all", later reports show no dialog, since LastShown stays the same
            // object, but LastError still records the newest error.
            MessageDialog.Answers.Enqueue("Ignore all");
            BugHelper.ReportError("Saving", error);
            var shown = MessageDialog.LastShown;
            var later = new Exception("later");
            BugHelper.ReportError("Saving", later);
            Assert.Same(shown, MessageDialog.LastShown);
            Assert.Same(later, BugHelper.LastError);

            // allowIgnoreAll false still shows, without "Ignore all"; Ignore clears the setting.
            MessageDialog.Answers.Enqueue("Ignore");
            BugHelper.ReportError("Saving", error, false);
            Assert.Equal(2, MessageDialog.LastShown.Commands.Count);
            Assert.False(BugHelper.IgnoreAllErrors);
        }

        [Fact]
        public void CommandRunsOnlyWhileAllowed()
        {
            var allowed = false;
            var runs = 0;
            var changes = 0;
            // The first Execute runs nothing because allowed is false. CanExecuteChanged fires
            // only on NotifyCanExecuteChanged, so changes ends at 1 and runs ends at 1.
            var command = new Command(p => allowed, p => runs++);
            command.CanExecuteChanged += (s, e) => changes++;

            command.Execute(null);
            allowed = true;
            command.NotifyCanExecuteChanged();
            command.Execute(null);

            Assert.Equal(1, runs);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void HorizontalDialHandsValueToItsModel()
        {
            // The dial uses its own model as DataContext. Setting 150 without wrapping leaves 100
            // in the model, while 120 is kept once WrapValue is on.
            var dial = new HorizontalDial();
            Assert.Same(dial.Model, dial.DataContext);
            dial.Value = 150;
            Assert.Equal(100, dial.Model.Value);
            dial.Model.WrapValue = true;
            dial.Value = 120;
            Assert.Equal(120, dial.Model.Value);
        }

        [Fact]
        public void HorizontalDialTicksAndRotation()
        {
            var model = new SampleHorizontalDialViewModel();
            // There are 24 ticks and every third one is wide and labelled. This fits 15-degree
            // steps: tick 3 is 3 × 15 = 45, 24 ticks span 360, and tick 1 gets a blank label.
            Assert.Equal(24, model.Ticks.Count);
            Assert.Equal(8, model.Ticks.Count(t => t.TickWidth == 4));
            Assert.Equal("45", model.Ticks[3].Label);
            Assert.Equal(" ", model.Ticks[1].Label);
            // The last argument is the number of decimal places compared.
            Assert.Equal(Math.PI / 2, model.ValueToRadians(90), 10);

            // At value 0, ticks near 0 stay visible: tick 3 at 45 and tick 23 at 345. Tick 12 at
            // 180 is culled. In the centred range, tick 12 is −180 + 12 × 15 = 0, so it is
            // visible.
            model.Value = 0;
            Assert.Equal(Visibility.Visible, model.Ticks[3].IsNotCulledVisibility);
            Assert.Equal(Visibility.Collapsed, model.Ticks[12].IsNotCulledVisibility);
            Assert.Equal(Visibility.Visible, model.Ticks[23].IsNotCulledVisibility);
            var centred = new HorizontalDialBase.ViewModel { MinValue = -180, MaxValue = 180, TickInterval = 15 };
            Assert.Equal(Visibility.Visible, centred.Ticks[12].IsNotCulledVisibility);

            // With wrapping on, 450 maps as 90 does, to π/2, and −450 maps to −π/2.
            model.WrapValue = true;
            Assert.Equal(Math.PI / 2, model.ValueToRadians(450), 10);
            Assert.Equal(-Math.PI / 2, model.ValueToRadians(-450), 10);
        }

        [Fact]
        public async Task SimpleMessageShowsMessagesAndErrorChains()
        {
            // The plain message dialog's only answer is labelled "Close".
            var answer = await SimpleMessage.ShowMessageAsync("Saved.");
            Assert.Equal("Close", answer.Label);

            // The content is each message in the exception chain, outer first, each followed by a
            // newline.
            await SimpleMessage.ShowErrorAsync("Failed", new Exception("outer", new Exception("inner")));
            Assert.Equal("Failed", MessageDialog.LastShown.Title);
            Assert.Equal("outer" + Environment.NewLine + "inner" + Environment.NewLine, MessageDialog.LastShown.Content);
        }

        [Fact]
        public void CommonTasksOpenMailAndStoreLinks()
        {
            // The subject gets the escaped "Tips8: " prefix. The unescaped body starts with device
            // details, including the platform line, and ends with the given text after " \n \n".
            CommonTasks.SendMail("me@example.com", "Hello", "Details");
            var body = Uri.UnescapeDataString(Launcher.Launched.Last().OriginalString.Split("&body=")[1]);
            Assert.StartsWith("mailto:me@example.com?subject=Tips8%3A%20Hello&body=", Launcher.Launched.Last().OriginalString);
            Assert.Contains("Platform: Windows 8 Metro", body);
            Assert.EndsWith(" \n \nDetails", body);

            // Both store links put the given family name after "PFN=", one for the product page
            // and one for reviews.
            CommonTasks.ShowApp("family");
            Assert.Equal("ms-windows-store:PDP?PFN=family", Launcher.Launched.Last().OriginalString);
            CommonTasks.RateAndReview("family");
            Assert.Equal("ms-windows-store:REVIEW?PFN=family", Launcher.Launched.Last().OriginalString);
        }

        public class Item
        {
            public string Name { get; set; }
        }

        [Fact]
        public async Task XmlStorageProviderSavesLoadsAndFallsBack()
        {
            // A new temporary directory gives each run an empty folder.
            var folder = new StorageFolder(Directory.CreateTempSubdirectory().FullName);
            var storage = new XmlStorageProvider(folder);

            await storage.Save(new Item { Name = "a" }, "item.xml");
            Assert.Equal("a", (await storage.Load<Item>("item.xml")).Name);

            // A missing file loads as a new default Item with a null Name, unless the second
            // argument is true, which makes Load throw FileNotFoundException.
            Assert.Null((await storage.Load<Item>("missing.xml")).Name);
            await Assert.ThrowsAsync<FileNotFoundException>(() => storage.Load<Item>("missing.xml", true));

            // The unclosed element makes Load throw InvalidOperationException, while TryLoad
            // returns a default Item instead.
            File.WriteAllText(Path.Combine(folder.Path, "bad.xml"), "<Item>");
            await Assert.ThrowsAsync<InvalidOperationException>(() => storage.Load<Item>("bad.xml"));
            Assert.Null((await storage.TryLoad<Item>("bad.xml")).Name);
        }

        class Model : ViewModelBase
        {
            public string Name { get; set; }
            /// <summary>
            /// Passes the post flag straight to NotifyPropertyChanged so the test can try null,
            /// false and true.
            /// </summary>
            public void Raise(bool? post) { NotifyPropertyChanged(() => Name, post); }
        }

        /// <summary>
        /// Stores each posted callback in Queued instead of running it, so the test decides when
        /// posted notices arrive. Queued stays null until something is posted.
        /// </summary>
        class QueueContext : SynchronizationContext
        {
            public Action Queued;
            public override void Post(SendOrPostCallback d, object state) { Queued += () => d(state); }
        }

        [Fact]
        public void ChangeNoticesAreRaisedInlinePostedOrSent()
        {
            var model = new Model();
            var notices = 0;
            // Counts change notices for Name raised by the model.
            ModelBinder.Bind(model, () => model.Name, () => notices++);
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            // ModelHelper reads the current context, so it must be called after the queue context
            // is installed. It is called again in finally after clearing the context.
            ModelHelper.SetSynchronizationContext();
            try
            {
                // With null and false the notice arrives inline, giving two. With true it is
                // posted, so the count stays at 2 until the queued callback runs.
                model.Raise(null);
                model.Raise(false);
                Assert.Equal(2, notices);
                model.Raise(true);
                Assert.Equal(2, notices);
                context.Queued();
                Assert.Equal(3, notices);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(null);
                ModelHelper.SetSynchronizationContext();
            }
        }

        [Fact]
        public void HelpersFormatAsTheirCommentsSay()
        {
            var address = new CivicAddress { City = "Oslo", Country = "Norway", State = "" };
            // The empty State still gets its separator, which leaves the trailing ", ".
            Assert.Equal("Oslo, Norway, ", CivicAddressHelper.FormatAll(address, ", "));

            // Ninety degrees counter-clockwise gives −90, and 180 counter-clockwise gives π
            // radians. A value outside the enum throws ArgumentOutOfRangeException.
            Assert.Equal(-90, OrientationHelper.GetRotation(SimpleOrientation.Rotated90DegreesCounterclockwise));
            Assert.Equal(Math.PI, OrientationHelper.GetRotationRadians(SimpleOrientation.Rotated180DegreesCounterclockwise));
            Assert.Throws<ArgumentOutOfRangeException>(() => OrientationHelper.GetRotation((SimpleOrientation)42));

            var assembly = typeof(ToolsTests).Assembly;
            Assert.Equal(assembly.GetName().Version, VersionHelper.TryGetAssemblyVersion(assembly));
            // Both helpers read the given assembly's metadata.
            Assert.Equal("Tests", VersionHelper.TryGetAssemblyTitle(assembly));

            var error = new InvalidOperationException("outer", new IOException("inner"));
            // FormatName joins the type names from outer to inner with " > ", and InnerMessage
            // gives the inner exception's message.
            Assert.Equal("InvalidOperationException > IOException", ExceptionFormatter.FormatName(error));
            Assert.Equal("inner", ExceptionFormatter.InnerMessage(error));

            // The text is wrapped in a paragraph, and each "\n" becomes "<br/>" while the "\r"
            // before it stays.
            Assert.Equal("<p>a\r<br/>b</p>", HtmlBuilder.TextToHtml("a\r\nb"));
            // Each all-caps sentence is lowered apart from its first letter.
            Assert.Equal("Hi. There! Ok?", TextFormatter.AllCapsToLowerWhenAppropriate("HI. THERE! OK?"));
        }
    }
}
