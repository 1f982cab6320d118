using Windows.UI.Xaml;

namespace Tips8
{
	/// <summary>
	/// Opened by MainModel.SearchCommand; its back button returns to the page before it.
	/// </summary>
	public sealed partial class SearchResultsPage
	{
		public SearchResultsPage()
		{
			this.InitializeComponent();
		}

		void GoBack(object sender, RoutedEventArgs e)
		{
			Frame.GoBack();
		}
	}
}
