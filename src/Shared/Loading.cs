/*
 * Provides a full-screen dimmed overlay with a spinner and a line of text, shown by Start and
 * hidden by Hide. Loading wraps MyLoading, a centered LinearLayout whose inner MiddleLinearLayout
 * box holds the ProgressBar and the TextView. CurStatus records whether Start or Hide ran last.
 * MyLoading consumes all touches, so nothing beneath it reacts while it is shown.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Color = Android.Graphics.Color;
using Exception = System.Exception;

namespace Shared
{
    public class Loading : View
    {
        public Loading()
        {
            AndroidView = new MyLoading(Application.Activity);
            CurStatus = false;
        }
        //当属性发生变化时，应具有响应性。
        public override void Refresh()
        {
            base.Refresh();
            // Refreshing always hides the overlay and resets its text.
            Hide();
        }
        /// <summary>
        /// 隐藏view。
        /// </summary>
        public void Hide()
        {
            (AndroidView as MyLoading).textView.Text = "Loading......";
            AndroidView.Visibility = ViewStates.Gone;
            CurStatus = false;
        }
        /// <summary>
        /// 显示view 不隐藏。
        /// </summary>
        public void Start()
        {
            (AndroidView as MyLoading).textView.Text = "Loading......";
            // Bringing it to the front lets it cover siblings added after it.
            AndroidView.BringToFront();
            AndroidView.Visibility = ViewStates.Visible;
            CurStatus = true;
        }
        /// <summary>
        /// 显示view 不隐藏。
        /// </summary>
        public void Start(string s)
        {
            (AndroidView as MyLoading).textView.Text = s;
            AndroidView.BringToFront();
            AndroidView.Visibility = ViewStates.Visible;
            CurStatus = true;
        }
        //当前获取控制器状态。
        public bool CurStatus = false;
        //文字
        public string Text
        {
            get
            {
                return (AndroidView as MyLoading).textView.Text;
            }
            set
            {
                (AndroidView as MyLoading).textView.Text = value;
            }
        }
        /// <summary>
        /// Only stored when set, so the getter returns 0 until TextColor is assigned.
        /// </summary>
        uint mTextColor;//设置文字颜色。
        public uint TextColor
        {
            get
            {
                return mTextColor;
            }
            set
            {
                mTextColor = value;
                (AndroidView as MyLoading).textView.SetTextColor(RENVETOUtils.GetUIColorWithUint(mTextColor));
            }
        }
        public virtual uint LodingBackgroundColor
        {
            get
            {
                return (AndroidView as MyLoading).LodingBackgroundColor;
            }
            set
            {
                (AndroidView as MyLoading).LodingBackgroundColor = value;

            }
        }
        public float TextSize
        {
            get
            {
                // TextView.TextSize is in pixels, so it is converted back to sp to match the
                // setter.
                return DensityUtil.Px2Sp((AndroidView as MyLoading).textView.TextSize);
            }
            set
            {
                (AndroidView as MyLoading).textView.SetTextSize(Android.Util.ComplexUnitType.Sp, value);
            }
        }
    }
    /// <summary>
    /// A centered layout holding a rounded box that stacks a spinner above a text line.
    /// </summary>
    class MyLoading : LinearLayout
    {
        public MyLoading(Android.Content.Context context) : base(context)
        {
            Progress = new ProgressBar(context);
            // Gray with alpha 50 of 255 dims whatever is behind the overlay.
            SetBackgroundColor(Color.Argb(50, 50, 50, 50));//设置view背景色。
            SetGravity(GravityFlags.Center);
            // MiddleLinearLayout caps the box width at three quarters of the screen, so long text
            // wraps.
            tempLinearLayout = new MiddleLinearLayout(context) { Orientation = Orientation.Vertical };//中间布局
            tempLinearLayout.SetGravity(GravityFlags.CenterHorizontal);
            LayoutParams progressParams = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            tempLinearLayout.AddView(Progress, progressParams);//设置加载图标。

            textView = new Android.Widget.TextView(context);
            textView.Text = "Loading......";
            LayoutParams textParams = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            textParams.SetMargins(0, 20, 0, 0);
            tempLinearLayout.AddView(textView, textParams);
            AddView(tempLinearLayout, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

            tempLinearLayout.SetPadding(40, 40, 40, 40);//设置padding才能显示
            // Keeps the box at least 100 dp wide for short text.
            tempLinearLayout.SetMinimumWidth(DensityUtil.Dip2Px(100));

        }
        ProgressBar Progress;
        public Android.Widget.TextView textView;

        LinearLayout tempLinearLayout;

        uint loadingBackgroundColor;
        public virtual uint LodingBackgroundColor
        {
            get
            {
                return loadingBackgroundColor;
            }
            set
            {
                loadingBackgroundColor = value;
                if (GetType() != typeof(ImageView))
                {
                    // An existing GradientDrawable is reused; any other background is replaced.
                    if (tempLinearLayout.Background == null ||
                        tempLinearLayout.Background.GetType() != typeof(GradientDrawable))
                    {
                        tempLinearLayout.Background = new GradientDrawable();
                    }
                    var gradientDrawable = (GradientDrawable)tempLinearLayout.Background;
                    // Gives the box 6 dp rounded corners.
                    gradientDrawable.SetCornerRadius(DensityUtil.Dip2Px(6));
                    var _red = (byte)((loadingBackgroundColor / 256 / 256) % 256);
                    var _green = (byte)((loadingBackgroundColor / 256) % 256);
                    var _blue = (byte)(loadingBackgroundColor % 256);
                    var _alpha = (byte)(loadingBackgroundColor / 256 / 256 / 256 % 256);
                    gradientDrawable.SetColor(Color.Argb(_alpha, _red, _green, _blue));
                }
            }
        }
        /// <summary>
        /// Consuming every touch blocks interaction with the views underneath while the overlay is
        /// visible.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            return true;
        }
    }
}
