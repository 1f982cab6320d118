using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Tools.Storage;

namespace TipsCommon.Data
{
    /// <summary>
    /// Wraps the tip data loaded from the app package. Before Load finishes, Tips is an empty list
    /// and CachedAt is the default DateTime.
    /// </summary>
    public class TipCache
    {
        /// <summary>
        /// Relative to the installed location, so the file must ship inside the app package under
        /// Data.
        /// </summary>
        private const string FileName = "Data\\Tips.cache";
        private TipCacheData _cache;

        /// <summary>
        /// Initializes a new instance of the <see cref="TipCache"/> class.
        /// </summary>
        public TipCache()
        {
            _cache = new TipCacheData();
        }

        /// <summary>
        /// Gets the tips.
        /// </summary>
        /// <value>
        /// The tips.
        /// </value>
        public IList<Tip> Tips
        {
            get
            {
                return _cache.Tips;
            }
        }

        /// <summary>
        /// Gets the cached at.
        /// </summary>
        /// <value>
        /// The cached at.
        /// </value>
        public DateTime CachedAt
        {
            get
            {
                return _cache.CachedAt;
            }
        }


        /// <summary>
        /// Loads the tips cache file from the installed location.
        /// </summary>
        public async Task Load()
        {
            var storage = new XmlStorageProvider(Package.Current.InstalledLocation);
            // Replaces the whole data object, so a list obtained from Tips before this call keeps
            // the old tips. Callers should read Tips again after awaiting Load.
            _cache = await storage.TryLoad<TipCacheData>(FileName);
        }
    }
}
