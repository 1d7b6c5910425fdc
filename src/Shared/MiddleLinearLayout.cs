using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using static Android.Graphics.Drawables.Drawable;

namespace Shared
{
    /// <summary>
    /// A LinearLayout whose measured width never exceeds three quarters of the real screen width,
    /// so long messages wrap.
    /// </summary>
    class MiddleLinearLayout : LinearLayout
    {
        public MiddleLinearLayout(Context context) : base(context)
        {
        }
        private int mMaxWidth
        {
            get
            {
                var metric = new Android.Util.DisplayMetrics();
                Application.Activity.WindowManager.DefaultDisplay.GetRealMetrics(metric);
                // GetRealMetrics includes system bars; for example a 1080 pixel wide screen caps
                // the width at 810.
                return metric.WidthPixels * 3 / 4;

            }
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            if (widthMode == MeasureSpecMode.Exactly)
            {
                width = width <= mMaxWidth ? width : mMaxWidth;
            }

            if (widthMode == MeasureSpecMode.Unspecified)
            {
                width = width <= mMaxWidth ? width : mMaxWidth;
            }

            if (widthMode == MeasureSpecMode.AtMost)
            {
                width = width <= mMaxWidth ? width : mMaxWidth;
            }

            // The mode is kept and only the size is capped, so an Unspecified size of 0 stays 0.
            var newWidthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, widthMode);
            base.OnMeasure(newWidthMeasureSpec, heightMeasureSpec);
        }
    }
}
