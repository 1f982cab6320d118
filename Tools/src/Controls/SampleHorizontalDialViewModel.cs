/*
 * Presets a 0 to 360 dial with a tick every 15 and a major, labelled tick every 45.
 */
namespace Tools.Controls
{
    public class SampleHorizontalDialViewModel : HorizontalDialBase.ViewModel
    {
        public SampleHorizontalDialViewModel()
        {
            MinValue = 0;
            MaxValue = 360;
            TickInterval = 15;
            MajorTickInterval = 45;
            LabelInterval = 45;
        }
    }
}
