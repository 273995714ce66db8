// Stand-in for Syncfusion.SfRangeSlider.XForms, which the package registry does not serve: a view
// that keeps its Value and raises ValueChanged whenever the value changes.
using System;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfRangeSlider.XForms
{
    public enum Orientation { Horizontal, Vertical }

    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class SfRangeSlider : View
    {
        double value;

        public SfRangeSlider()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public event EventHandler<ValueEventArgs> ValueChanged;

        public double Value
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                ValueChanged?.Invoke(this, new ValueEventArgs(value));
            }
        }

        /// <summary>
        /// Minimum, Maximum, the colours and Orientation are only stored: nothing draws a track or
        /// knob or takes touches, so Value changes only when code sets it.
        /// </summary>
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double RangeStart { get; set; }
        public bool ShowRange { get; set; }
        public Color TrackSelectionColor { get; set; }
        public Color TrackColor { get; set; }
        public Color KnobColor { get; set; }
        public Orientation Orientation { get; set; }
    }
}
