/*
 * Shows App.Model.Main's recent and favourite tip lists, each with its own data context; the
 * favourites follow IsShowingFavorites, and each window resize tells both lists whether the view
 * is snapped.
 */
using Tips8.Models;
using Tools.Model;
using Windows.UI.Core;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;

namespace Tips8
{
	/// <summary>
	/// The recent tips, and the favourites while IsShowingFavorites.
	/// </summary>
	public sealed partial class MainPage
	{
		public MainPage()
		{
			this.InitializeComponent();

			var model = App.Model.Main;
			DataContext = model;
			recentTips.DataContext = model.RecentTips;
			favoriteTips.DataContext = model.FavoriteTips;

			ModelBinder.Bind(model, () => model.IsShowingFavorites, ShowFavorites);
			// The binding reacts only to later changes, so the current value is applied once here.
			ShowFavorites();

			Window.Current.SizeChanged += WindowSizeChanged;
		}

		void ShowFavorites()
		{
			favoriteTips.Visibility = App.Model.Main.IsShowingFavorites ? Visibility.Visible : Visibility.Collapsed;
		}

		void WindowSizeChanged(object sender, WindowSizeChangedEventArgs e)
		{
			var snapped = ApplicationView.Value == ApplicationViewState.Snapped;
			recentTips.Snapped = snapped;
			favoriteTips.Snapped = snapped;
		}
	}
}
