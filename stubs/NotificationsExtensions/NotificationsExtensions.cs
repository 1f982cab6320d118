// Stand-in for NotificationsExtensions, a library of the Windows SDK samples that no registry
// serves: only the templates this project uses, built as the template XML that holds the texts.
// It is not the real library; see README.md.
using System.Xml.Linq;
using Windows.Data.Xml.Dom;

namespace NotificationsExtensions
{
    public class NotificationContentText
    {
        public string Text { get; set; }
    }

    /// <summary>One template binding: its name and its texts, numbered from 1.</summary>
    public abstract class NotificationContent
    {
        private readonly string template;
        private readonly NotificationContentText[] texts;

        protected NotificationContent(string template, params NotificationContentText[] texts)
        {
            this.template = template;
            this.texts = texts;
        }

        internal XElement GetBinding()
        {
            var binding = new XElement("binding", new XAttribute("template", template));
            for (var i = 0; i < texts.Length; i++)
                binding.Add(new XElement("text", new XAttribute("id", i + 1), texts[i].Text ?? ""));
            return binding;
        }

        protected static XmlDocument ToXml(XElement element)
        {
            var document = new XmlDocument();
            document.LoadXml(element.ToString());
            return document;
        }
    }

    /// <summary>A template with a heading and a wrapped body.</summary>
    public abstract class HeadingContent : NotificationContent
    {
        protected HeadingContent(string template) : this(template, new NotificationContentText(), new NotificationContentText()) { }
        private HeadingContent(string template, NotificationContentText heading, NotificationContentText body)
            : base(template, heading, body)
        {
            TextHeading = heading;
            TextBodyWrap = body;
        }

        public NotificationContentText TextHeading { get; private set; }
        public NotificationContentText TextBodyWrap { get; private set; }
    }
}

namespace NotificationsExtensions.TileContent
{
    public interface ITileNotificationContent
    {
        XmlDocument GetXml();
    }

    public class TileSquareText04 : NotificationContent
    {
        internal TileSquareText04() : this(new NotificationContentText()) { }
        private TileSquareText04(NotificationContentText body) : base("TileSquareText04", body) { TextBodyWrap = body; }

        public NotificationContentText TextBodyWrap { get; private set; }
    }

    public class TileWideText09 : HeadingContent, ITileNotificationContent
    {
        internal TileWideText09() : base("TileWideText09") { }

        public TileSquareText04 SquareContent { get; set; }

        public XmlDocument GetXml()
        {
            var visual = new XElement("visual", GetBinding());
            // A wide tile without SquareContent gets a single binding here; the library throws in
            // that case unless RequireSquareContent, true by default, is turned off.
            if (SquareContent != null) visual.Add(SquareContent.GetBinding());
            return ToXml(new XElement("tile", visual));
        }
    }

    public static class TileContentFactory
    {
        /// <summary>
        /// Both factories return the classes themselves; the library's return interfaces such as
        /// ITileWideText09.
        /// </summary>
        public static TileWideText09 CreateTileWideText09() { return new TileWideText09(); }
        public static TileSquareText04 CreateTileSquareText04() { return new TileSquareText04(); }
    }
}

namespace NotificationsExtensions.ToastContent
{
    public class ToastText02 : HeadingContent
    {
        internal ToastText02() : base("ToastText02") { }

        public string Launch { get; set; }

        public XmlDocument GetXml()
        {
            var toast = new XElement("toast", new XElement("visual", GetBinding()));
            if (Launch != null) toast.Add(new XAttribute("launch", Launch));
            return ToXml(toast);
        }
    }

    public static class ToastContentFactory
    {
        public static ToastText02 CreateToastText02() { return new ToastText02(); }
    }
}
