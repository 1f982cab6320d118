/*
 * Keeps an observable, filtered view over a set of TipModels. Start snapshots the source and fills
 * Tips with the items the filter accepts. Refresh re-applies the filter to that snapshot and adds
 * or removes items in place, so bound views update one item at a time. Start must run before
 * Refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tools.Model;
using TipsCommon.Data;

namespace Tips8.Models
{
    public class TipsListModel : ViewModelBase
    {
        private readonly Func<TipModel, bool> _filter;
        private TipModel _selectedTip;

        public ObservableCollection<TipModel> Tips { get; private set; }

        public TipsListModel(Func<TipModel, bool> filter)
        {
            _filter = filter;
            Tips = new ObservableCollection<TipModel>();
        }

        public TipModel SelectedTip
        {
            get
            {
                return _selectedTip;
            }
            set
            {
                _selectedTip = value;
                // A non-null value is replaced by the instance in Tips with the same Id, or by
                // null if there is none.
                if (value != null)
                    _selectedTip = Tips.FirstOrDefault(tip => tip.Id == value.Id);
                OnPropertyChanged("SelectedTip");
            }
        }

        private IEnumerable<TipModel> _tips;
        public void Start(IEnumerable<TipModel> tips)
        {
            Tips.Clear();
            // Materialized once so that Refresh reuses this snapshot instead of enumerating the
            // source again.
            tips = tips.ToArray();
            foreach (var tip in tips.Where(_filter))
            {
                Tips.Add(tip);
            }
            _tips = tips;
        }

        public void Refresh()
        {
            foreach (var tip in _tips)
            {
                bool passes = _filter(tip);
                // Only items whose membership changed are touched, and newly passing items are
                // appended, so the order can differ from Start's.
                if (passes != Tips.Contains(tip))
                {
                    if (passes)
                        Tips.Add(tip);
                    else
                        Tips.Remove(tip);
                }
            }
        }

        public void Update(IEnumerable<TipModel> tips)
        {
            Start(tips);
        }
    }
}
