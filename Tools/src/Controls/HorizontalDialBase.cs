/*
 * Backs a horizontally scrolling dial drawn as a ring of ticks seen edge on. The control's
 * dependency properties feed a nested ViewModel, which builds a list of TickModel items once and
 * tells each to refresh when the value or the extents change. Each tick measures its angle from
 * the dial's current value, so the tick under the value sits at zero. From that angle it derives a
 * sideways offset, a tilt about Y, and whether it is shown. LabelTemplate changes are pushed from
 * the control into the ViewModel and on to every tick.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Tools.Model;

namespace Tools.Controls
{
    public class HorizontalDialBase : UserControl
    {
        public ViewModel Model { get; protected set; }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(double), typeof(HorizontalDialBase), new PropertyMetadata(0.0, ValuePropertyChanged));
        private static void ValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dial = (HorizontalDial)d;
            dial.ValuePropertyChanged();
        }

        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate)GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty
            .Register("LabelTemplate", typeof(DataTemplate), typeof(HorizontalDialBase),
                      new PropertyMetadata(null, LabelTemplatePropertyChanged));
        private static void LabelTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dial = (HorizontalDialBase)d;
            // Model must already be set when this fires, because the new template is copied
            // straight into it.
            dial.Model.LabelTemplate = dial.LabelTemplate;
        }

        public class ViewModel : ViewModelBase
        {
            /// <summary>
            /// Starts at 1 by 1; X is the dial's width and feeds Radius and Scale, while Y is not
            /// read here.
            /// </summary>
            private Point extents = new Point(1.0, 1.0);
            private List<TickModel> ticks;
            private double value;
            private DataTemplate labelTemplate;

            /// <summary>
            /// These defaults give a 0 to 100 dial with a tick every 5, a major tick every 10 and a
            /// label every 20, clamped rather than wrapped.
            /// </summary>
            public ViewModel()
            {
                MaxValue = 100.0;
                TickInterval = 5.0;
                MajorTickInterval = 10.0;
                LabelInterval = 20.0;
                WrapValue = false;
            }

            public double Value
            {
                get { return value; }
                set
                {
                    // Without wrapping, values are clamped to the MinValue to MaxValue range; with
                    // WrapValue on they are stored as given and ValueToRadians folds them.
                    if (value < this.MinValue && WrapValue == false)
                    {
                        value = MinValue;
                    }
                    if (value > this.MaxValue && WrapValue == false)
                    {
                        value = MaxValue;
                    }

                    // The equality check skips the tick refresh when the value, after clamping,
                    // has not changed.
                    if (this.value == value) return;

                    this.value = value;

                    UpdateTicks();
                }
            }

            public double MaxValue { get; set; }
            public double MinValue { get; set; }
            public double TickInterval { get; set; }
            public double MajorTickInterval { get; set; }
            public double LabelInterval { get; set; }
            public bool WrapValue { get; set; }

            public List<TickModel> Ticks
            {
                get
                {
                    // The list is built once, on first read, from the settings at that moment;
                    // later changes to MinValue, MaxValue or the intervals do not rebuild it.
                    // TickInterval must be positive for the loop to end. With settings 0, 360, 15,
                    // 45, 45 this yields 24 ticks at 0 to 345, of which 0, 45 and so on up to 315
                    // are major and labelled. MaxValue gets no tick, since it maps to the same
                    // angle as MinValue.
                    if (ticks == null)
                    {
                        ticks = new List<TickModel>();
                        for(var current = MinValue; current < MaxValue; current +=TickInterval)
                        {
                            ticks.Add(new TickModel(this, current, 
                                (current - MinValue) % MajorTickInterval == 0, 
                                (current - MinValue) % LabelInterval == 0){LabelTemplate = this.LabelTemplate});
                        }
                    }
                    return ticks;
                }
            }

            public Point Extents
            {
                get { return extents; }
                set
                {
                    if (extents == value) return;
                    extents = value;
                    UpdateTicks();
                }
            }

            private void UpdateTicks()
            {
                // There is nothing to refresh until Ticks has been read once.
                if (ticks == null) return;
                foreach (var tick in ticks)
                {
                    tick.UpdateLocation();
                }
            }

            #region Properties used by other ViewModels
            public double Range
            {
                get { return MaxValue - MinValue; }
            }

            public double Scale
            {
                // This is the width per half range; Extents.X 200 with Range 100 gives 200 / 50 =
                // 4.
                get { return Extents.X / (Range / 2.0); }
            }
            #endregion

            #region Properties used by View
            public double Rotation
            {
                get
                {
                    // The current value as an angle, with a full turn across the range.
                    return ValueToRadians(Value);
                }
            }

            public double Radius
            {
                get
                {
                    // Half the width, so ticks at ±90° land on the left and right edges.
                    return Extents.X / 2.0;
                }
            }

            public DataTemplate LabelTemplate
            {
                get { return labelTemplate; }
                set
                {
                   labelTemplate = value;
                    // Ticks not yet built pick up the template when Ticks creates them.
                    if (ticks == null) return;
                    foreach (var tick in ticks)
                    {
                        tick.LabelTemplate = this.labelTemplate;
                    }
               }
            }

            #endregion

            #region Shared helpers

            public double ValueToRadians(double val)
            {
                // Maps val to a fraction of the range, times 2π. With WrapValue on, a fraction
                // beyond ±1 keeps only its fractional part, sign included: MinValue 0, Range 360
                // and val 450 give 1.25, then 0.25, so π/2; val -450 gives -π/2. A fraction of
                // exactly ±1 is left as is and maps to ±2π.
                var frac = (val - MinValue) / Range;
                if (Math.Abs(frac) > 1 && WrapValue)
                {
                    frac = frac - (int)frac;
                }

                return frac * 2.0 * Math.PI;
            }
            #endregion
        }

        public class TickModel : ViewModelBase
        {
            private readonly ViewModel dial;
            private readonly bool isMajor;
            private DataTemplate labelTemplate;

            public TickModel(ViewModel dial, double value, bool isMajor, bool isLabel)
            {
                this.dial = dial;
                this.isMajor = isMajor;
                Value = value;
                // Unlabelled ticks get a single space as their label.
                Label = isLabel ? value.ToString() : " ";
            }

            public string Label { get; set; }
            public double Value { get; private set; }
            public double TickWidth { get { return this.isMajor ? 4 : 2; } }

            public Transform Transform
            {
                get
                {
                    // The sideways offset is sin(angle) times the radius: with Radius 200, a tick
                    // 30° away shifts 100 right and one at -90° shifts 200 left.
                    return new TranslateTransform()
                               {
                                   X = Math.Sin(Rotation) * dial.Radius,
                               };
                }
            }

            public PlaneProjection Projection
            {
                get
                {
                    // Tilts each tick about Y by up to 75°, so a tick at 90° turns -75° and the
                    // tick under the value faces straight on.
                    return new PlaneProjection()
                               {
                                   RotationY = -(Math.Sin(Rotation) * 75),
                               };
                }
            }

            public Visibility IsNotCulledVisibility
            {
                get
                {
                    // Shows only ticks within 81° of the value either way. Angles fall within ±2π,
                    // so the bands near ±360° cover the same front arc reached the other way
                    // round. Example: on a 0 to 360 dial at value 0, tick 345 sits at 345°, inside
                    // 279 to 360, so it is visible; tick 90 is collapsed.
                    var local = Rotation;
                    // 279 - 360
                    return (local > 279.0 * Math.PI / 180.0) && local < 2.0 * Math.PI ||
                        // -81 - 81
                        (local > -81.0 * Math.PI / 180.0) && local < (81.0 * Math.PI / 180.0) ||
                        // -360 - -279
                        (local < -279.0 * Math.PI / 180.0) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            private double Rotation
            {
                get
                {
                    // Angle relative to the current dial value, so the tick under the current
                    // value is at zero; MinValue is added back since ValueToRadians takes it off.
                    return dial.ValueToRadians(Value - dial.Value + dial.MinValue);
                }
            }

            public DataTemplate LabelTemplate
            {
                get { return labelTemplate; }
                set
                {
                  labelTemplate = value;
                    // Passing false sends the notification through ModelHelper.Send rather than
                    // Post.
                    NotifyPropertyChanged(()=>LabelTemplate, false);
                }
            }

            public void UpdateLocation()
            {
                // A null post raises the three change events inline, so bindings re-read the
                // angle-based properties after Value or Extents change.
                NotifyPropertyChanged(null, ()=> IsNotCulledVisibility, ()=>Transform, ()=>Projection);
            }
        }
    }
}
