namespace Tools.Controls
{
    /// <summary>
    /// A dial drawn as a drum of ticks around the current Value.
    /// </summary>
    public sealed partial class HorizontalDial : HorizontalDialBase
    {
        public HorizontalDial()
        {
            this.InitializeComponent();
            Model = new ViewModel();
            DataContext = Model;
        }

        internal void ValuePropertyChanged()
        {
            Model.Value = Value;
        }
    }
}
