// Stand-in of Mono.Android's ProgressBar / AbsSeekBar / SeekBar, DatePicker and TimePicker:
// a seek bar keeps Max (100 by default) and a Progress clamped to 0..Max; the date and time
// pickers start at the device's current date and time and keep what they are set to.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        int max = 100, progress;
        public ProgressBar(Context context) : base(context) { }
        public virtual int Max { get => max; set { max = Math.Max(0, value); if (progress > max) progress = max; } }
        public virtual int Progress { get => progress; set => progress = Math.Max(0, Math.Min(max, value)); }
        public Drawable ProgressDrawable { get; set; }
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        public Drawable Thumb { get; private set; }
        public void SetThumb(Drawable thumb) => Thumb = thumb;
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }
    }

    public class DatePicker : FrameLayout
    {
        DateTime date = DateTime.Today;
        public DatePicker(Context context) : base(context) { }
        public int Year => date.Year;
        /// <summary>0 for January, as Android counts months.</summary>
        public int Month => date.Month - 1;
        public int DayOfMonth => date.Day;
    }

    public class TimePicker : FrameLayout
    {
        int hour = DateTime.Now.Hour, minute = DateTime.Now.Minute;
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
        public TimePicker(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context, attrs) { }
        protected TimePicker(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>0..23 whatever the display mode.</summary>
        public Java.Lang.Integer CurrentHour { get => new Java.Lang.Integer(hour); set => hour = value.IntValue(); }
        public Java.Lang.Integer CurrentMinute { get => new Java.Lang.Integer(minute); set => minute = value.IntValue(); }
    }
}
