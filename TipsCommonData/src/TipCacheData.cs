/*
 * Holds the tip list and cache time that TipCache loads from its XML cache file.
 */
using System;
using System.Collections.Generic;

namespace TipsCommon.Data
{
    public class TipCacheData
    {
        public TipCacheData()
        {
            // A new instance exposes an empty list, not null.
            Tips = new List<Tip>();
        }

        public List<Tip> Tips { get; set; }
        public DateTime CachedAt { get; set; }
    }
}
