/*
 * Code-behind that loads the tile control's XAML layout.
 */
namespace Tips8
{
    public sealed partial class TipTileControl
    {
        public TipTileControl()
        {
            this.InitializeComponent();
        }
    }
}
