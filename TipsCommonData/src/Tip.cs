namespace TipsCommon.Data
{
    /// <summary>
    /// Plain data holder for one tip, loaded from the installed cache file by property name, so
    /// renaming a property changes which XML element fills it. No property is checked or defaulted;
    /// any of them may be null when the file omits it, and Id is zero then.
    /// </summary>
    public class Tip
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the text title.
        /// </summary>
        /// <value>
        /// The text title.
        /// </value>
        public string TextTitle { get; set; }

        /// <summary>
        /// Gets or sets the detail.
        /// </summary>
        /// <value>
        /// The detail.
        /// </value>
        public string Detail { get; set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>
        /// The icon.
        /// </value>
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets the link URI.
        /// </summary>
        /// <value>
        /// The link URI.
        /// </value>
        public string LinkUri { get; set; }

        /// <summary>
        /// Gets or sets the link text.
        /// </summary>
        /// <value>
        /// The link text.
        /// </value>
        public string LinkText { get; set; }
    }
}
