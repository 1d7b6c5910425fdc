/*
 * Draws a vertical colour gradient over the area of a shared View, using a native Android view
 * that it creates and keeps as AndroidView. Colours are held as uint values on the shared side.
 * RENVETOUtils converts them to Android ints before they are handed to the native view, whose
 * setter asks for a redraw. OnDraw then fills the whole view top to bottom through those colours
 * unless IsShow is off. Touches on the native view are passed back to the shared View.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Java.Interop;
namespace Shared
{
    /// <summary>
    /// Gradient mask view.
    /// <para>   2019-05-27 16:39 推出; </para>
    /// </summary>
    public class GradientMaskView : View
    {
        GradientButton mGradientButton
        {
            get { return AndroidView as GradientButton; }
            set { AndroidView = value; }
        }

        /// <summary>
        /// Four default colours, listed from the top of the view to the bottom; the constructor
        /// pushes them to the native view.
        /// </summary>
        uint[] mGradientColors = { 0, 0x40000000, 0x80000000, 0xCC000000 };
        /// <summary>
        /// Initializes a new instance of the <see cref="Shared.GradientMaskView"/> class.
        /// </summary>
        public GradientMaskView()
        {
            mGradientButton = new GradientButton(Application.Activity, this);
            // Must come after the native view is created, because SetGradientColors writes
            // straight into it.
            SetGradientColors(mGradientColors);
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        /// <value><c>true</c> if is show; otherwise, <c>false</c>.</value>
        public bool IsShow { get { return mGradientButton.IsShow; } set { mGradientButton.IsShow = value; } }
        /// <summary>
        /// 渐变色
        /// </summary>
        /// <value>The gradient colors.</value>
        public uint[] GradientColors
        {
            get { return mGradientColors; }
            set {
                // A null or empty array is still stored here, but SetGradientColors ignores it, so
                // the native view keeps drawing the previous colours.
                mGradientColors = value;
                SetGradientColors(mGradientColors);
            }
        }

        /// <summary>
        /// 设置渐变色
        /// </summary>
        /// <param name="colors">Colors.</param>
		private void SetGradientColors(uint[] colors)
		{
            if (colors == null || colors.Length == 0) return;
            int[] androidColors = new int[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                androidColors[i] = RENVETOUtils.GetUIColorWithUint(colors[i]);
            }
			mGradientButton.GradientColors = androidColors;
		}

        public class GradientButton : global::Android.Views.View
        {
			View view;
			public GradientButton(Context context, View view) : base(context)
			{
				this.view = view;
                initPaint();
			}

			public override bool OnTouchEvent(MotionEvent e)
			{
				base.OnTouchEvent(e);
				// The event goes to the shared View and is always reported as handled, so it is
				// not offered to views behind this one.
				view?.TouchEvent(e);
				return true;
			}

			Paint mPaint;
            private void initPaint()
            {
                mPaint = new Paint();
                mPaint.AntiAlias = true;
                mPaint.SetStyle(Android.Graphics.Paint.Style.Fill);
            }

            public int[] mGradientColors = { Android.Graphics.Color.Transparent };
            bool isShow = true;

            protected override void OnDraw(Canvas canvas)
            {
                base.OnDraw(canvas);
                if (isShow)
                {
                    canvas.Save();
                    DrawWithGradient(canvas);
                    canvas.Restore();
                }
            }

            private void DrawWithGradient(Canvas canvas)
            {
                // Built on every draw from the current Height, so the gradient spans exactly top
                // to bottom after a resize. Null positions spread the colours evenly: four colours
                // land at 0, 1/3, 2/3 and the bottom.
                LinearGradient mLinearGradient = new LinearGradient(0, 0, 0, this.Height, mGradientColors, null, Shader.TileMode.Mirror);
                mPaint.SetShader(mLinearGradient);
                canvas.DrawRect(0, 0, this.Width, this.Height, mPaint);
            }

			public int[] GradientColors
			{
				get { return mGradientColors; }
				set
                {
                    mGradientColors=value;
                    this.PostInvalidate();
                }
			}

			/// <summary>
			/// 是否显示
			/// </summary>
			/// <value><c>true</c> if is show; otherwise, <c>false</c>.</value>
			public bool IsShow
            {
                get { return isShow; }
                set
                {
                    isShow = value;
                    this.PostInvalidate();
                }
            }
        }
    }
}
