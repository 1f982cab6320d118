// Stand-in for the Windows Runtime's XAML framework (Windows.UI.Xaml and below): elements hold
// their plain properties and raise their events; no binding engine, no layout, no rendering. The
// host's part of a launch is done here too. It is not the real host; see README.md.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI.ApplicationSettings;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace Windows.UI.Xaml
{
    public class ApplicationInitializationCallbackParams { }
    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public class Application
    {
        private static HostContext host = new HostContext();

        public Application() { Current = this; }

        public static Application Current { get; private set; }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args) { }

        /// <summary>The host's part: launches with the command line as the arguments, then runs
        /// until standard input ends.</summary>
        public static void Start(ApplicationInitializationCallback callback)
        {
            Launch(callback, string.Join(" ", Environment.GetCommandLineArgs().Skip(1)));
            var input = Task.Run(() => Console.In.ReadToEnd());
            RunUntil(() => input.IsCompleted, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Stand-in: starts the app as a new process of the host would, in a new window,
        /// and runs until the app activates it.</summary>
        public static void Launch(ApplicationInitializationCallback callback, string arguments)
        {
            // Static fields of the app's own types keep their values from an earlier Launch in
            // this process, where a new process would start with them unset.
            host = new HostContext();
            Window.Current = new Window();
            host.Post(state =>
            {
                callback(new ApplicationInitializationCallbackParams());
                Current.OnLaunched(new LaunchActivatedEventArgs(arguments));
            }, null);
            if (!RunUntil(() => Window.Current.Visible, TimeSpan.FromSeconds(15)))
                throw new TimeoutException("The app did not activate its window.");
        }

        /// <summary>Stand-in: runs the UI thread's queue (continuations, timer ticks) on this thread
        /// until done, or false once the timeout has passed.</summary>
        public static bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(host);
            try
            {
                var watch = Stopwatch.StartNew();
                while (!done())
                {
                    if (timeout != Timeout.InfiniteTimeSpan && watch.Elapsed > timeout) return false;
                    Action work;
                    if (host.Queue.TryTake(out work, 20)) work();
                }
                return true;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Send is left to the base class, which runs the callback at once on the calling thread;
        /// the Windows Runtime's UI context throws NotSupportedException for Send.
        /// </summary>
        private class HostContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
            public override void Post(SendOrPostCallback d, object state) { Queue.Add(() => d(state)); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>The XAML compiler's stand-in at run time: reads the markup embedded under the
        /// URI's file name, creates the elements, sets plain attribute values, fills the named
        /// fields and hooks the named event handlers. {Binding} and {StaticResource} values,
        /// property elements and templates are left unapplied.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var name = resourceLocator.AbsolutePath.Split('/').Last();
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(name))
            {
                Apply(component, XElement.Load(stream), component);
            }
        }

        private static readonly XNamespace XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static void Apply(object target, XElement element, object component)
        {
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XamlNamespace + "Name")
                    component.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, target);
                if (attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{")) continue;

                var type = target.GetType();
                var eventInfo = type.GetEvent(attribute.Name.LocalName);
                if (eventInfo != null)
                {
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, attribute.Value));
                    continue;
                }
                var property = type.GetProperty(attribute.Name.LocalName);
                var propertyType = property.PropertyType;
                property.SetValue(target, propertyType.IsEnum ? Enum.Parse(propertyType, attribute.Value)
                    : propertyType == typeof(object) ? attribute.Value
                    : Convert.ChangeType(attribute.Value, propertyType, CultureInfo.InvariantCulture));
            }

            foreach (var childElement in element.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                var child = (UIElement)Activator.CreateInstance(FindType(childElement.Name));
                Apply(child, childElement, component);
                var panel = target as Panel;
                if (panel != null) panel.Children.Add(child);
                else target.GetType().GetProperty("Content").SetValue(target, child);
            }
        }

        private static Type FindType(XName name)
        {
            var ns = name.NamespaceName.StartsWith("using:") ? name.NamespaceName.Substring(6) : "Windows.UI.Xaml.Controls";
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(ns + "." + name.LocalName))
                .First(type => type != null);
        }
    }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; private set; }
        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty(PropertyMetadata metadata) { Metadata = metadata; }

        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata);
        }
    }

    public class DependencyPropertyChangedEventArgs
    {
        /// <summary>
        /// Only NewValue is carried; Windows' arguments also give OldValue and Property.
        /// </summary>
        internal DependencyPropertyChangedEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; private set; }
    }

    /// <summary>Keeps the values and calls the metadata's callback on a change.</summary>
    public class DependencyObject
    {
        /// <summary>
        /// Values may be read and set from any thread; Windows throws when a DependencyObject is
        /// used off the thread that created it.
        /// </summary>
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = GetValue(dp);
            values[dp] = value;
            if (!Equals(oldValue, value) && dp.Metadata.PropertyChangedCallback != null)
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(value));
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class DataTemplate : DependencyObject { }

    public class UIElement : DependencyObject
    {
        public UIElement() { Visibility = Visibility.Visible; }

        public Visibility Visibility { get; set; }
        /// <summary>
        /// Raised only on this element; in Windows KeyDown also bubbles up to the ancestors until
        /// it is handled.
        /// </summary>
        public event KeyEventHandler KeyDown;

        /// <summary>Stand-in: the user presses a key while this element has focus.</summary>
        public void RaiseKeyDown(Windows.System.VirtualKey key)
        {
            var handler = KeyDown;
            if (handler != null) handler(this, new KeyRoutedEventArgs(key));
        }

        internal bool IsLoaded { get; private set; }
        internal virtual IEnumerable<UIElement> LogicalChildren { get { return Enumerable.Empty<UIElement>(); } }

        /// <summary>Raises Loaded on this element and all below it, once each.</summary>
        internal void EnterWindow()
        {
            // IsLoaded is never cleared and there is no Unloaded, so an element shown again gets
            // no second Loaded, which Windows raises each time it enters the tree.
            if (IsLoaded) return;
            IsLoaded = true;
            OnLoaded();
            foreach (var child in LogicalChildren.ToList()) child.EnterWindow();
        }

        internal virtual void OnLoaded() { }

        internal void ShowChild(object child)
        {
            var element = child as UIElement;
            if (IsLoaded && element != null) element.EnterWindow();
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// A plain property: children don't inherit it and nothing bound updates from it; in
        /// Windows it flows down the element tree.
        /// </summary>
        public object DataContext { get; set; }
        public event RoutedEventHandler Loaded;

        internal override void OnLoaded()
        {
            var handler = Loaded;
            if (handler != null) handler(this, new RoutedEventArgs());
        }
    }

    public delegate void WindowSizeChangedEventHandler(object sender, WindowSizeChangedEventArgs e);

    public sealed class Window
    {
        private UIElement content;

        internal Window()
        {
            SettingsPane = new SettingsPane();
            DataTransferManager = new DataTransferManager();
        }

        public static Window Current { get; internal set; } = new Window();

        internal SettingsPane SettingsPane { get; private set; }
        internal DataTransferManager DataTransferManager { get; private set; }

        public bool Visible { get; private set; }
        public event WindowSizeChangedEventHandler SizeChanged;

        public UIElement Content
        {
            get { return content; }
            set
            {
                content = value;
                // Loaded runs at once inside this setter, before Activate; Windows raises it
                // later, once the tree is laid out.
                if (value != null) value.EnterWindow();
            }
        }

        public void Activate()
        {
            Visible = true;
            Console.WriteLine("[Window] activated");
        }

        /// <summary>Stand-in: the user snaps or unsnaps the app.</summary>
        public void SetViewState(ApplicationViewState state)
        {
            ApplicationView.Value = state;
            var handler = SizeChanged;
            if (handler != null) handler(this, new WindowSizeChangedEventArgs());
        }
    }

    public class DispatcherTimer
    {
        private Timer timer;

        public TimeSpan Interval { get; set; }
        public event EventHandler<object> Tick;

        /// <summary>Ticks for real; a tick runs on the thread that started the timer where it has a
        /// UI queue.</summary>
        public void Start()
        {
            Stop();
            var context = SynchronizationContext.Current;
            Timer started = null;
            started = timer = new Timer(state =>
            {
                if (context != null) context.Post(s => OnTick(started), null);
                else OnTick(started);
            }, null, Interval, Interval);
        }

        public void Stop()
        {
            if (timer != null) timer.Dispose();
            timer = null;
        }

        private void OnTick(Timer from)
        {
            var handler = Tick;
            if (from == timer && handler != null) handler(this, null);
        }
    }
}

namespace Windows.UI.Core
{
    public class WindowSizeChangedEventArgs { }
}

namespace Windows.UI.Xaml.Input
{
    public class KeyRoutedEventArgs : RoutedEventArgs
    {
        public KeyRoutedEventArgs(Windows.System.VirtualKey key) { Key = key; }
        public Windows.System.VirtualKey Key { get; private set; }
    }

    public delegate void KeyEventHandler(object sender, KeyRoutedEventArgs e);
}

namespace Windows.UI.Xaml.Media
{
    public class Transform : DependencyObject { }
    public class TranslateTransform : Transform
    {
        public double X { get; set; }
    }

    public class Projection : DependencyObject { }
    public class PlaneProjection : Projection
    {
        public double RotationY { get; set; }
    }
}

namespace Windows.UI.Xaml.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        public Control() { IsEnabled = true; }
        public bool IsEnabled { get; set; }
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set { content = value; ShowChild(value); }
        }

        internal override IEnumerable<UIElement> LogicalChildren { get { return Content is UIElement ? new[] { (UIElement)Content } : base.LogicalChildren; } }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set { content = value; ShowChild(value); }
        }

        internal override IEnumerable<UIElement> LogicalChildren { get { return Content != null ? new[] { Content } : base.LogicalChildren; } }
    }

    public class Page : UserControl
    {
        public Frame Frame { get; internal set; }
    }

    /// <summary>Navigation creates a new page each time, as a page that isn't cached.</summary>
    public class Frame : ContentControl
    {
        private readonly Stack<Type> backStack = new Stack<Type>();

        /// <summary>
        /// Always returns true; there is no navigation parameter and no OnNavigatedTo or
        /// OnNavigatedFrom call, which Windows makes on the pages.
        /// </summary>
        public bool Navigate(Type sourcePageType)
        {
            if (Content != null) backStack.Push(Content.GetType());
            Show(sourcePageType);
            return true;
        }

        public void GoBack()
        {
            // No forward stack is kept; Windows' frame keeps the page left for GoForward. An empty
            // back stack makes Pop throw InvalidOperationException.
            Show(backStack.Pop());
        }

        private void Show(Type pageType)
        {
            var page = (Page)Activator.CreateInstance(pageType);
            page.Frame = this;
            Content = page;
            Console.WriteLine("[Frame] {0}", pageType.Name);
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>Stand-in: the user clicks the button, which only reaches an enabled one.</summary>
        public void RaiseClick()
        {
            var handler = Click;
            if (IsEnabled && handler != null) handler(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        /// <summary>
        /// Starts as null; Windows' TextBox starts with an empty string.
        /// </summary>
        public string Text { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new List<UIElement>(); }
        public IList<UIElement> Children { get; private set; }
        internal override IEnumerable<UIElement> LogicalChildren { get { return Children; } }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class ItemsControl : Control { }

    public class ListViewBase : ItemsControl
    {
        /// <summary>
        /// A plain property: setting it raises no SelectionChanged, which Windows raises.
        /// </summary>
        public object SelectedItem { get; set; }

        /// <summary>There is no layout here, so nothing scrolls.</summary>
        public void ScrollIntoView(object item) { }
    }

    public class GridView : ListViewBase { }
    public class ListView : ListViewBase { }
}
