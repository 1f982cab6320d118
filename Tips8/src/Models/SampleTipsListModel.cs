/*
 * List model with an accept-all filter, holding two sample tips added straight to Tips.
 */
namespace Tips8.Models
{
    public class SampleTipsListModel : TipsListModel
    {
        public SampleTipsListModel()
            : base(tip=>true)
        {
            Tips.Add(new SampleTipModel());
            Tips.Add(new SampleTipModel());
        }
    }
}
