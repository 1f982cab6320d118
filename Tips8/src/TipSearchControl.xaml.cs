/*
 * Runs a search when Enter is pressed in the text box, passing the typed text to a model that the
 * control creates as its own data context.
 */
using Tips8.Models;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace Tips8
{
    public sealed partial class TipSearchControl : UserControl
    {
        public TipSearchControl()
        {
            this.InitializeComponent();
            this.DataContext = new TipSearchModel();
        }

        void SearchTextKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Enter)
            {
                var model = (TipSearchModel)this.DataContext;
                // The text is copied into the model first because the search command is executed
                // with a null parameter.
                model.SearchText = ((TextBox)sender).Text;
                model.SearchCommand.Execute(null);
            }
        }
    }
}
