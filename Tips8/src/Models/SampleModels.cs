/*
 * Both sample models keep their bases' behaviour. SampleMainModel replaces the two tip lists built
 * by its base constructor, and SampleSettingsModel uses local storage for both containers.
 */
using TipsCommon;

namespace Tips8.Models
{
	public class SampleMainModel : MainModel
	{
		public SampleMainModel()
		{
			RecentTips = new SampleTipsListModel();
			FavoriteTips = new SampleTipsListModel();
		}
	}

	public class SampleSettingsModel : SettingsModel
	{
		public SampleSettingsModel() : base(Windows.Storage.ApplicationData.Current.LocalSettings, Windows.Storage.ApplicationData.Current.LocalSettings)
		{ }
	}
}
