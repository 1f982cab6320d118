/*
 * Shows the tips as a vertical list or a horizontal grid, switched by the Snapped property, and
 * keeps both views' selection in step with the model's SelectedTip. On load it registers
 * SelectedTipChanged with ModelBinder for the DataContext model's SelectedTip. Each tip change,
 * and each Snapped change, goes through ShowSelectedTip, which selects the tip in both views and
 * scrolls only the visible one.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Tools.Model;
using Tips8.Models;

namespace Tips8
{
    public sealed partial class TipsListControl
    {
        /// <summary>
        /// True shows only the vertical list and false only the horizontal grid; the callback runs
        /// on each change and then re-shows the selected tip.
        /// </summary>
        public static readonly DependencyProperty SnappedProperty =
            DependencyProperty.Register("Snapped",
                typeof(bool),
                typeof(TipsListControl),
                new PropertyMetadata(false, SnappedPropertyChanged));

        public bool Snapped
        {
            get { return (bool)GetValue(SnappedProperty); }
            set { SetValue(SnappedProperty, value); }
        }

        public TipsListControl()
        {
            this.InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// The cast runs on each read: a null DataContext gives null, and one of another type
        /// throws.
        /// </summary>
        TipsListModel Model
        {
            get { return (TipsListModel)DataContext; }
        }

        static void SnappedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TipsListControl)d;

            var snapped = (bool)e.NewValue;
            control.verticalView.Visibility = snapped ? Visibility.Visible : Visibility.Collapsed;
            control.horizontalView.Visibility = snapped ? Visibility.Collapsed : Visibility.Visible;

            // Re-shown here so the scroll moves to whichever view has just become visible.
            control.ShowSelectedTip();
        }

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // With no model in DataContext at load time, SelectedTip changes are never followed.
            if (Model == null) return;

            ModelBinder.Bind(Model, () => Model.SelectedTip, SelectedTipChanged);
        }

        void SelectedTipChanged()
        {
            ShowSelectedTip();
        }

        void ShowSelectedTip()
        {
            var selectedTip = Model.SelectedTip;
            // Both views always hold the selection, so switching Snapped needs no copying between
            // them.
            horizontalView.SelectedItem = selectedTip;
            verticalView.SelectedItem = selectedTip;
            // A null tip clears both selections and skips scrolling.
            if (selectedTip == null) return;
            if (Snapped) verticalView.ScrollIntoView(selectedTip);
            else horizontalView.ScrollIntoView(selectedTip);
        }
    }
}
