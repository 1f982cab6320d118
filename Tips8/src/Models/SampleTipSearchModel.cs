/*
 * Search model preloaded with one sample tip, so Tips is filled without running a search.
 */
using System.Collections.Generic;

namespace Tips8.Models
{
    public class SampleTipSearchModel : TipSearchModel
    {
        public SampleTipSearchModel()
        {
            Tips = new List<TipModel>
            {
                new SampleTipModel(),
            };
        }
    }
}
