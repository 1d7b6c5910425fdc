// Stand-in helper of the com.renveto.widget seek bars (not a Java class): it keeps Progress
// within Min..Max, maps a touch point to a value along the bar's extent (across, up, down or
// around an arc with its gap at the bottom) and calls the bar's listener as Android's SeekBar
// does: start on down, a change on each move that changes the value, the value at the lift and
// then stop; a value set from code is reported with fromUser false.
using System;
using Android.Views;

namespace Com.Renveto.Widget
{
    internal enum Along { Across, Up, Down, Arc }

    internal sealed class SeekTrack
    {
        readonly View view;
        readonly Along along;
        readonly Action<int, bool> changed;
        readonly Action start, stop;
        int min, max = 100, progress;
        public bool Clickable = true, Inverted;
        /// <summary>Pixels kept off both ends of the extent.</summary>
        public int Padding;
        /// <summary>The arc's gap at the bottom, in degrees.</summary>
        public int OpenAngle = 90;

        public SeekTrack(View view, Along along, Action<int, bool> changed, Action start, Action stop)
        {
            this.view = view; this.along = along; this.changed = changed; this.start = start; this.stop = stop;
        }

        public int Progress => progress;
        public void SetMin(int value) { min = value; progress = Clamp(progress); view.Invalidate(); }
        public void SetMax(int value) { max = value; progress = Clamp(progress); view.Invalidate(); }
        int Clamp(int v) => Math.Max(min, Math.Min(Math.Max(min, max), v));

        public void Set(int value, bool fromUser)
        {
            value = Clamp(value);
            if (value == progress) return;
            progress = value;
            view.Invalidate();
            changed(value, fromUser);
        }

        /// <summary>Where Progress stands along the extent, 0 at the start.</summary>
        float Fraction
        {
            get
            {
                float f = max > min ? (progress - min) / (float)(max - min) : 0;
                return Inverted ? 1 - f : f;
            }
        }

        /// <summary>The thumb's centre in pixels: x across, y up or down.</summary>
        public float Position
        {
            get
            {
                switch (along)
                {
                    case Along.Up: return view.Height - Padding - Fraction * (view.Height - 2 * Padding);
                    case Along.Down: return Padding + Fraction * (view.Height - 2 * Padding);
                    default: return Padding + Fraction * (view.Width - 2 * Padding);
                }
            }
        }

        int ValueAt(float x, float y)
        {
            float f;
            switch (along)
            {
                case Along.Up: f = (view.Height - Padding - y) / (view.Height - 2f * Padding); break;
                case Along.Down: f = (y - Padding) / (view.Height - 2f * Padding); break;
                case Along.Arc:
                    // Degrees clockwise from straight down; the arc runs from the gap's left edge.
                    double a = Math.Atan2(-(x - view.Width / 2f), y - view.Height / 2f) * 180 / Math.PI;
                    if (a < 0) a += 360;
                    f = (float)((a - OpenAngle / 2.0) / (360 - OpenAngle));
                    break;
                default: f = (x - Padding) / (view.Width - 2f * Padding); break;
            }
            if (float.IsNaN(f)) f = 0;
            f = Math.Max(0, Math.Min(1, f));
            if (Inverted) f = 1 - f;
            return min + (int)Math.Round(f * (max - min));
        }

        public bool Touch(MotionEvent e)
        {
            if (!Clickable) return false;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    view.Parent?.RequestDisallowInterceptTouchEvent(true);
                    start();
                    break;
                case MotionEventActions.Move:
                    Set(ValueAt(e.GetX(), e.GetY()), true);
                    break;
                case MotionEventActions.Up:
                    Set(ValueAt(e.GetX(), e.GetY()), true);
                    stop();
                    break;
                case MotionEventActions.Cancel:
                    stop();
                    break;
            }
            return true;
        }
    }
}
