/*
 * Sample tip with every field filled in, plus a TipModel that wraps it.
 */
using System.Linq;
using TipsCommon.Data;

namespace Tips8.Models
{
    public class SampleTip : Tip
    {
		public SampleTip()
		{
			Title = "\uE138 + X";
            // TextTitle spells out the glyph in Title, so TipModel.TextTitle returns this text
            // rather than Title.
            TextTitle = "Windows Key + X";
			Detail = "Brings up a shortcuts menu including many common tools like Run, Control Panel, Task Manager, Explorer, Command Prompt, and much more.";
			Icon = "\uE138";
            LinkUri = "http://www.google.com";
            LinkText = "Get Jack of Tools free from the Store";
		}
	}

	public class SampleTipModel : TipModel
	{
		public SampleTipModel()
            : base(new SampleTip()) { }
	}
}
