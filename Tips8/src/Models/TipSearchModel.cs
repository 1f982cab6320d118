/*
 * Searches all tips from App.Model.GetAllTips and publishes the matches as a fresh list of
 * TipModel wrappers. SearchCommand drives Search; IsBusy brackets the work, and Summary reports
 * either the match count or the error message. Changing SearchText only notifies the command and
 * does not start a search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tools.Commands;
using Tools.Model;
using TipsCommon.Data;
using Tools.Bug;

namespace Tips8.Models
{
    public class TipSearchModel : ViewModelBase
    {
        private bool _isBusy;
        private string _searchText;
        private string _summary;
        private TipModel _selectedTip;

        public Command SearchCommand { get; private set; }

        public List<TipModel> Tips { get; protected set; }

        public TipModel SelectedTip
        {
            get { return _selectedTip; }
            set
            {
                _selectedTip = value;
                OnPropertyChanged("SelectedTip");
            }
        }

        public TipSearchModel()
        {
            // CanSearch is always true, so the command is always enabled and the guard in Search
            // never returns early.
            SearchCommand = new Command(param => CanSearch, param => Search());
        }
        
        public bool CanSearch
        {
            get
            {
                return true;
            }
        }

        private void Search()
        {
            if (!CanSearch)
                return;

            IsBusy = true;
            try
            {
                // Each model is unwrapped to its Tip so that matching runs on the raw fields.
                var tips = from model in App.Model.GetAllTips() select model.Tip;
                List<Tip> results;
                // A null or empty query returns every tip.
                if (String.IsNullOrEmpty(SearchText))
                {
                    results = tips.ToList();
                }
                else
                {
                    // String.Contains is case-sensitive, and a null TextTitle is skipped rather
                    // than matched.
                    results =
                        (
                            from tip in tips
                            where 
                                tip.Title.Contains(SearchText) ||
                                (tip.TextTitle != null && tip.TextTitle.Contains(SearchText)) ||
                                tip.Icon.Contains(SearchText) ||
                                tip.Detail.Contains(SearchText)
                            select tip
                        ).ToList();
                }
                // New TipModel instances are built for the results, so the property is replaced
                // rather than changed in place and needs the explicit change notification that
                // follows.
                Tips =
                    new List<TipModel>(
                        from tip in results 
                        select new TipModel(tip)
                    );
                OnPropertyChanged(() => Tips);

                // For example, three matches give "3 tip(s) found.".
                Summary = string.Format("{0} tip(s) found.", Tips.Count);
            }
            catch (Exception ex)
            {
                // A failure is reported through BugHelper and shown in Summary instead of being
                // passed to the caller.
                BugHelper.ReportError("Search Failed", ex, true);

                Summary = ex.Message;
            }
            finally
            {
                // Clearing IsBusy in finally keeps it from staying set after an error.
                IsBusy = false;
            }
        }

        public string Summary
        {
            get { return _summary; }
            set
            {
                _summary = value;
                OnPropertyChanged("Summary");
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
                SearchCommand.NotifyCanExecuteChanged();
            }
        }
    }
}
