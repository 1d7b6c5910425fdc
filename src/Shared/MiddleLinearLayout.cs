/*
 * A LinearLayout whose measured width is capped at three quarters of the display's real width;
 * height measuring is left unchanged.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using static Android.Graphics.Drawables.Drawable;

namespace Shared
{
    class MiddleLinearLayout : LinearLayout
    {
        public MiddleLinearLayout(Context context) : base(context)
        {
        }
        /// <summary>
        /// Recomputed on every read from the full display size. For example, a 1080 px wide display
        /// gives 810.
        /// </summary>
        private int mMaxWidth
        {
            get
            {
                var metric = new Android.Util.DisplayMetrics();
                Application.Activity.WindowManager.DefaultDisplay.GetRealMetrics(metric);
                return metric.WidthPixels * 3 / 4;

            }
        }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var width = MeasureSpec.GetSize(widthMeasureSpec);
            if (widthMode == MeasureSpecMode.Exactly)
            {
                // An exact width is reduced to the cap but stays exact, so 1000 px becomes 810 on
                // that display.
                width = width <= mMaxWidth ? width : mMaxWidth;
            }

            if (widthMode == MeasureSpecMode.Unspecified)
            {
                // Unspecified would let the children take any width, so it becomes at most the cap.
                width = mMaxWidth;
                widthMode = MeasureSpecMode.AtMost;
            }

            if (widthMode == MeasureSpecMode.AtMost)
            {
                // After the Unspecified case, width already equals the cap, so this only trims
                // larger AtMost sizes.
                width = width <= mMaxWidth ? width : mMaxWidth;
            }

            // Only the size is capped; an Exactly or AtMost mode is kept.
            var newWidthMeasureSpec = MeasureSpec.MakeMeasureSpec(width, widthMode);
            base.OnMeasure(newWidthMeasureSpec, heightMeasureSpec);
        }
    }
}
