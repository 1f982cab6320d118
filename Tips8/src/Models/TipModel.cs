/*
 * Wraps a Tip for binding, exposing its fields read-only and adding favorite state and search
 * text. Favorite state is not kept on the tip: IsFavorite reads and rewrites the Id array in
 * App.Model.Settings.Favorites, then calls App.Model.Main.FavoriteTips.Refresh.
 * GetTextualizedDetail swaps glyphs in Detail for words, and SearchTerms pairs that with
 * TextTitle.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Tools.Commands;
using Tools.Model;
using TipsCommon.Data;

namespace Tips8.Models
{
    public class TipModel : ViewModelBase
    {
        private readonly Tip _tip;

        public ICommand ToggleFavoriteCommand { get; private set; }

        public TipModel(Tip tip)
        {
            _tip = tip;

            // The command ignores its parameter and flips IsFavorite, so every side effect of the
            // setter runs.
            ToggleFavoriteCommand = new Command(param => { ToggleFavorite(); });
        }

        private void ToggleFavorite()
        {
            IsFavorite = !IsFavorite;
        }

        public string Title { get { return _tip.Title; } }
        public string Detail
        {
            get { return _tip.Detail; }
        }
        public string Icon { get { return _tip.Icon; } }
        public string TextTitle
        {
            get
            {
                // A null or empty TextTitle falls back to Title, which can contain icon glyphs, as
                // in the sample tip.
                if (!String.IsNullOrEmpty(_tip.TextTitle))
                    return _tip.TextTitle;
                return Title;
            }
        }
        public string LinkUri { get { return _tip.LinkUri; } }
        public string LinkText { get { return _tip.LinkText; } }
        /// <summary>
        /// A LinkUri of only whitespace counts as no link.
        /// </summary>
        public bool HasLink { get { return !String.IsNullOrWhiteSpace(_tip.LinkUri); } }

        public string GetTextualizedDetail()
        {
            // Replacements run in sequence over Detail; two different glyphs both map to "Windows
            // Key".
            return
                this.Detail
                .Replace("\uE138", "Windows Key")
                .Replace("\uE14E", "Windows Key")
                .Replace("\uE07D", "Power")
                .Replace("\uE052", "Eye")
                .Replace("\uE0A5", "Broken Heart")
                .Replace("\uE007", "Heart")
                .Replace("\uE1CE", "Empty Star")
                .Replace("\uE1CF", "Filled Star")
                .Replace("\uE115", "Gear")
                .Replace("\uE242", "Pin")
                .Replace("\uE196", "Unpin")
                .Replace("\uE0D2", "Full Keyboard")
                .Replace("\uE087", "Basic Keyboard")
                .Replace("\uE1C2", "Pencil");
        }

        public bool IsFavorite
        {
            get
            {
                return App.Model.Settings.Favorites.Contains(_tip.Id);
            }
            set
            {
                var favorites = App.Model.Settings.Favorites;
                // Adding does not check for an existing entry, so setting true twice stores the Id
                // twice, while setting false removes every copy.
                if (value)
                    App.Model.Settings.Favorites = favorites.Concat(new[] { _tip.Id }).ToArray();
                else
                    App.Model.Settings.Favorites = favorites.Where(id => { return id != _tip.Id; }).ToArray();
                OnPropertyChanged("IsFavorite");
                OnPropertyChanged(() => IsNotFavorite);

                // Refresh runs after the settings are rewritten, so anything it reads sees the new
                // favorites.
                App.Model.Main.FavoriteTips.Refresh();
            }
        }

        public bool IsNotFavorite { get { return !IsFavorite; } }

        public Tip Tip
        {
            get { return _tip; }
        }

        public int Id { get { return _tip.Id; } }

        public string[] SearchTerms
        {
            get
            {
                return new[] { TextTitle, GetTextualizedDetail() };
            }
        }
    }
}
