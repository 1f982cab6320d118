/*
 * Exposes two tip lists and the page commands. The recent list accepts every tip it is given, and
 * the favourites list keeps only tips whose ids are in the stored favourites. Choosing a tip in
 * favourites moves the recent selection to it, or to the first favourite when cleared. The
 * favourite and unfavourite commands change the selected recent tip and do nothing when none is
 * selected.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Windows.ApplicationModel.DataTransfer;
using Tools.Commands;

namespace Tips8.Models
{
	public class MainModel : Tools.Model.ViewModelBase
	{
		public MainModel()
		{
			RecentTips = new TipsListModel(tip => true);

			// The filter reads the favourites from App.Model each time it runs, so it follows
			// later changes.
			FavoriteTips = new TipsListModel(tip => App.Model.Settings.Favorites.Contains(tip.Id));
			// Whenever the favourites selection changes, the recent selection follows it, so
			// sharing and favouriting act on it.
			Tools.Model.ModelBinder.Bind(FavoriteTips, () => FavoriteTips.SelectedTip, () =>
			{
				RecentTips.SelectedTip = FavoriteTips.SelectedTip ?? FavoriteTips.Tips.FirstOrDefault();
			});

			ShareCommand = new Command(param =>
			{
				DataTransferManager.ShowShareUI();
			});

			SearchCommand = new Command(param =>
			{
				App.Current.Navigate(typeof(SearchResultsPage));
			});

			ShowFavoritesCommand = new Command(param =>
			{
				IsShowingFavorites = !IsShowingFavorites;
			});

			// The first lambda lets the command run in any state.
			FavoriteCommand = new Command(param => true, param =>
			{
				MakeFavoriteTip();
			});

			UnfavoriteCommand = new Command(param => true, param =>
			{
				MakeUnfavoriteTip();
			});
		}

		#region Tips

		private void MakeUnfavoriteTip()
		{
			if (RecentTips.SelectedTip == null)
			{
				return;
			}

			RecentTips.SelectedTip.IsFavorite = false;
		}

		private void MakeFavoriteTip()
		{
			if (RecentTips.SelectedTip == null)
			{
				return;
			}

			RecentTips.SelectedTip.IsFavorite = true;
		}

		public TipsListModel RecentTips { get; protected set; }
		public TipsListModel FavoriteTips { get; protected set; }

		#endregion

		#region Commands

		public ICommand ShareCommand { get; private set; }
		public ICommand SearchCommand { get; private set; }
		public ICommand ShowFavoritesCommand { get; private set; }
		public ICommand FavoriteCommand { get; private set; }
		public ICommand UnfavoriteCommand { get; private set; }

		#endregion

		public bool IsShowingFavorites
		{
			get { return _isShowingFavorites; }
			set
			{
				_isShowingFavorites = value;
				OnPropertyChanged("IsShowingFavorites");
			}
		}

		bool _isShowingFavorites;

		/// <summary>
		/// Always false in this model.
		/// </summary>
		public bool IsMasterMode
		{
			get
			{
				return false;
			}
		}
	}
}
