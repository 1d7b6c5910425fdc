/*
 * Builds a horizontal slider inside a frame layout by stacking four layers: a thin background bar,
 * a progress bar, a round thumb button, and a transparent SeekBar on top that receives the
 * touches. The inner SeekBar holds Max and Progress and decides whether a drag is horizontal. It
 * forwards only horizontal moves, and every lift, to TouchEvent. TouchEvent calls setValue, which
 * maps the finger's x position to a progress value, moves the thumb, widens the progress bar and
 * raises ProgressChanged, throttled by SleepTime. Each touch stamps delayDateTime, and Progress
 * writes arriving within DelayTime ms of it are dropped.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Console = System.Console;
using Exception = System.Exception;
using Math = System.Math;
using Thread = System.Threading.Thread;

namespace Shared
{
    public class HorizontalSeekBar : View
    {
        /// <summary>
        /// Full-width bar 2 dp high, centered behind the progress bar; its color comes from the
        /// constructor or from BackgroundColor.
        /// </summary>
        Android.Widget.ImageView backImageView;
        Android.Widget.ImageView progressImageView;
        Android.Widget.Button thumbButton;
        AndroidHorizontalSeekBar androidHorizontalSeekBar;
        /// <summary>
        /// 进度条改变时执行。
        /// </summary>
        public Action<View, int> ProgressChanged;
        int beforValue = 0;
        /// <summary>
        /// Read as 0xAARRGGBB, but only applied when ProgressColor is assigned or Refresh runs;
        /// until then the bar shows the color set in the constructor.
        /// </summary>
        uint progressColor = 0xffeb642c;
        /// <summary>
        /// 设置进度条改变执行的睡眠时间，用于减轻服务器压力，单位毫秒。
        /// </summary>
        public int SleepTime = 0;
        /// <summary>
        /// Only applied when BackgroundColor is assigned; Refresh does not reapply it.
        /// </summary>
        uint backgroundColor = (uint)Color.WhiteSmoke.ToArgb();

        /// <summary>
        /// 每次发送指令的最小间隔时间。
        /// </summary>
        public int DelayTime = 100;

        /// <summary>
        /// Children are added bottom to top. The inner SeekBar is added last and fills the frame,
        /// so it lies over the bars and thumb and receives the touches.
        /// </summary>
        public HorizontalSeekBar()
        {
            AndroidView = new AndroidFrameLayout(Application.Activity, null);
            backImageView = new Android.Widget.ImageView(Application.Activity, null) { Enabled = false };
            backImageView.SetBackgroundColor(Color.WhiteSmoke);
            (AndroidView as AndroidFrameLayout).AddView(backImageView, new Android.Widget.FrameLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Dip2Px(2), GravityFlags.Center));

            progressImageView = new Android.Widget.ImageView(Application.Activity, null) { Enabled = false };
            progressImageView.SetBackgroundColor(Color.Rgb(254, 94, 0));
            (AndroidView as AndroidFrameLayout).AddView(progressImageView, new Android.Widget.FrameLayout.LayoutParams(0, Dip2Px(2), GravityFlags.CenterVertical));

            // The thumb starts as a ThumbRadius dp square; the ThumbRadius setter later makes it 2
            // × ThumbRadius and round.
            thumbButton = new Android.Widget.Button(Application.Activity, null) { Background = new GradientDrawable(), Enabled = false };
            (AndroidView as AndroidFrameLayout).AddView(thumbButton, new Android.Widget.FrameLayout.LayoutParams(Dip2Px(ThumbRadius), Dip2Px(ThumbRadius), GravityFlags.CenterVertical));

            // Passing this lets the inner SeekBar forward accepted touches to TouchEvent.
            androidHorizontalSeekBar = new AndroidHorizontalSeekBar(Application.Activity, this);
            (AndroidView as AndroidFrameLayout).AddView(androidHorizontalSeekBar, new Android.Widget.FrameLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));
        }
        /// <summary>
        /// 进度条滑块颜色。
        /// </summary>
        public uint ProgressColor
        {
            get
            {
                return progressColor;
            }
            set
            {
                progressColor = value;
                // The uint is read as 0xAARRGGBB; for example 0xffeb642c gives red 0xeb,
                // green 0x64, blue 0x2c.
                var _red = (byte)((progressColor / 256 / 256) % 256);
                var _green = (byte)((progressColor / 256) % 256);
                var _blue = (byte)(progressColor % 256);
                var _alpha = (byte)(progressColor / 256 / 256 / 256 % 256);
                progressImageView.SetBackgroundColor(Color.Argb(_alpha, _red, _green, _blue));
            }
        }
        public uint BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
                var _red = (byte)((backgroundColor / 256 / 256) % 256);
                var _green = (byte)((backgroundColor / 256) % 256);
                var _blue = (byte)(backgroundColor % 256);
                var _alpha = (byte)(backgroundColor / 256 / 256 / 256 % 256);
                backImageView.SetBackgroundColor(Color.Argb(_alpha, _red, _green, _blue));
            }
        }
        /// <summary>
        /// Max lives in the inner SeekBar and is the divisor in the thumb position math, so it is
        /// expected to be positive.
        /// </summary>
        public int Max
        {
            get
            {
                return androidHorizontalSeekBar.Max;
            }
            set
            {
                androidHorizontalSeekBar.Max = value;
            }
        }
        /// <summary>
        /// 判断是否可以移动。
        /// </summary>
        public bool IsCanScrolled
        {
            get
            {
                return androidHorizontalSeekBar.Enabled;
            }
            set
            {
                // Hiding the thumb and disabling the inner bar go together; TouchEvent also
                // ignores touches while this is false.
                thumbButton.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
                androidHorizontalSeekBar.Enabled = value;
            }
        }
        public int Progress
        {
            get
            {
                return androidHorizontalSeekBar.Progress;
            }
            set
            {
                // Drops writes within DelayTime ms of the last touch or the last report, so a
                // value pushed back while the user drags does not make the thumb jump.
                if ((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime)
                {
                    return;
                }
                androidHorizontalSeekBar.Progress = value;
                // When refreshing is not allowed, the value is stored but the layout is not moved;
                // Refresh reapplies it later.
                if (!IsCanRefresh)
                {
                    return;
                }
                // Example: Width 300, thumb 40, Max 100, Progress 50 gives 0.5 × 260 = 130, so the
                // thumb's left margin is 130 and the bar width is 130 + 20 = 150, ending at the
                // thumb's center.
                int thumbValue = (int)((androidHorizontalSeekBar.Progress * 1.0 / androidHorizontalSeekBar.Max) * (Width - thumbButton.LayoutParameters.Width));
                progressImageView.LayoutParameters.Width = thumbValue + thumbButton.LayoutParameters.Width / 2;
                Android.Widget.FrameLayout.LayoutParams frameLayoutParams = thumbButton.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
                frameLayoutParams.LeftMargin = thumbValue;
                thumbButton.LayoutParameters = frameLayoutParams;
            }
        }
        /// <summary>
        /// 进度条滑动点颜色。
        /// </summary>
        uint thumbColor = 0xffffffff;
        public uint ThumbColor
        {
            get
            {
                return thumbColor;
            }
            set
            {
                thumbColor = value;
                var _red = (byte)((thumbColor / 256 / 256) % 256);
                var _green = (byte)((thumbColor / 256) % 256);
                var _blue = (byte)(thumbColor % 256);
                var _alpha = (byte)(thumbColor / 256 / 256 / 256 % 256);
                (thumbButton.Background as GradientDrawable).SetColor(Color.Argb(_alpha, _red, _green, _blue));
            }
        }
        /// <summary>
        /// 用于滑动。
        /// </summary>
        internal override bool TouchEvent(MotionEvent e)
        {
            // Touches are consumed without moving anything while moving, the view or scrolling is
            // disabled.
            if (!IsCanMove || !Enable || !IsCanScrolled)
            {
                return true;
            }
            // Every accepted touch starts a new DelayTime window that blocks Progress writes from
            // code.
            delayDateTime = DateTime.Now;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // Down clears dateTime, so the first Move opens a fresh SleepTime window.
                    dateTime = DateTime.MinValue;
                    break;
                case MotionEventActions.Move:
                    // dateTime marks the start of the current throttle window.
                    if (dateTime == DateTime.MinValue)
                    {
                        dateTime = DateTime.Now;
                    }
                    setValue(e.GetX());
                    break;
                case MotionEventActions.Up:
                    // Clearing dateTime before setValue means the lift position passes the change
                    // check and the SleepTime check, so the final value is reported whenever a
                    // handler is set.
                    dateTime = DateTime.MinValue;
                    setValue(e.GetX());
                    break;
            }
            return base.TouchEvent(e);
        }
        /// <summary>
        /// Clamps x to the track 0..Width − thumb width and truncates the ratio into a progress
        /// value. For example, x 195 on a 260 px track with Max 100 gives 75, and x 400 clamps to
        /// 260, giving 100.
        /// </summary>
        void setValue(float x)
        {
            if (x < 0)
            {
                x = 0;
            }
            if (Width - thumbButton.LayoutParameters.Width < x)
            {
                x = Width - thumbButton.LayoutParameters.Width;
            }
            // This local holds the value before the move and hides the field of the same name.
            int beforValue = androidHorizontalSeekBar.Progress;
            androidHorizontalSeekBar.Progress = (int)(x / (Width - thumbButton.LayoutParameters.Width) * Max);

            int thumbValue = (int)((androidHorizontalSeekBar.Progress * 1.0 / androidHorizontalSeekBar.Max) * (Width - thumbButton.LayoutParameters.Width));
            progressImageView.LayoutParameters.Width = thumbValue + thumbButton.LayoutParameters.Width / 2;
            Android.Widget.FrameLayout.LayoutParams frameLayoutParams = thumbButton.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
            frameLayoutParams.LeftMargin = thumbValue;
            thumbButton.LayoutParameters = frameLayoutParams;
            // A report is considered when the value changed, when the previous value sat at either
            // end, or when no throttle window is open, as after Up.
            if (beforValue != androidHorizontalSeekBar.Progress ||
                beforValue == 0 || beforValue == Max ||
                dateTime == DateTime.MinValue)
            {
                // The report goes out only if more than SleepTime ms have passed since the window
                // opened.
                if (ProgressChanged != null && SleepTime < (DateTime.Now - dateTime).TotalMilliseconds)
                {
                    // Closing the window makes the next Move open a new one, so reports during a
                    // drag are spaced by at least SleepTime ms.
                    dateTime = DateTime.MinValue;
                    delayDateTime = DateTime.Now;
                    ProgressChanged(this, androidHorizontalSeekBar.Progress);
                }
            }
        }
        public DateTime delayDateTime = DateTime.MinValue;
        public DateTime dateTime = DateTime.MinValue;
        /// <summary>
        /// 允许进度改变。
        /// </summary>
        public bool IsCanMove = true;
        /// <summary>
        /// Radius in dp; the thumb's diameter is twice this.
        /// </summary>
        int thumbRadius = 10;
        public int ThumbRadius
        {
            get
            {
                return thumbRadius;
            }
            set
            {
                thumbRadius = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                // With a corner radius equal to half the side, the GradientDrawable draws a
                // circle.
                thumbButton.LayoutParameters.Width = Dip2Px(ThumbRadius) * 2;
                thumbButton.LayoutParameters.Height = Dip2Px(ThumbRadius) * 2;
                var gd = thumbButton.Background as GradientDrawable;
                gd.SetCornerRadius(Dip2Px(ThumbRadius));
                gd.SetSize(Dip2Px(ThumbRadius) * 2, Dip2Px(ThumbRadius) * 2);
                thumbButton.Background = gd;
                // Reassigning the color reapplies it to the reshaped drawable.
                ThumbColor = thumbColor;
            }
        }
        public override void Refresh()//刷新
        {
            base.Refresh();
            // The radius is set first so that the thumb width is final before Progress computes
            // positions from it.
            ThumbRadius = thumbRadius;
            ProgressColor = progressColor;
            Progress = androidHorizontalSeekBar.Progress;
        }
        /// <summary>
        /// This SeekBar has its drawables removed, so it draws nothing. It serves as the touch
        /// surface and as the store for Max and Progress.
        /// </summary>
        class AndroidHorizontalSeekBar : SeekBar
        {
            View view;
            /// <summary>
            /// Set once a drag is treated as horizontal; after that, vertical travel no longer
            /// hands the gesture back to the parent.
            /// </summary>
            bool isHorizontalActioned;
            float mLastMotionX;
            float mLastMotionY;
            public AndroidHorizontalSeekBar(Context context, View view) : base(context)
            {
                this.view = view;
                //去掉系统默认的绘画属性。
                ProgressDrawable = null;
                SetThumb(null);
            }
            /// <summary>
            /// Returns true for every event without calling the base handler, so the SeekBar's own
            /// dragging never runs; only what is forwarded has an effect.
            /// </summary>
            public override bool OnTouchEvent(MotionEvent e)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        {
                            isHorizontalActioned = false;
                            //父View不拦截触摸事件
                            Parent?.RequestDisallowInterceptTouchEvent(true);
                            //获取本次按下的X、Y坐标
                            this.mLastMotionX = e.RawX;
                            this.mLastMotionY = e.RawY;
                            break;
                        }
                    case MotionEventActions.Move:
                        {
                            //根据滑动方向把MotionEvent事件上报给合适的父View
                            //判断是横向滑动还是纵向滑动
                            var horizontalMove = this.mLastMotionX - e.RawX;
                            var verticalMove = this.mLastMotionY - e.RawY;
                            // When vertical travel dominates and exceeds the touch slop before any
                            // horizontal drag, the parent is allowed to intercept, for example to
                            // scroll a list.
                            if (Math.Abs(horizontalMove) < Math.Abs(verticalMove))
                            {
                                //垂直方向的滑动可以交给下层的ListView处理，但是水平方向的滑动需要拦截
                                if (ViewConfiguration.Get(Context).ScaledTouchSlop < Math.Abs(verticalMove) && !isHorizontalActioned)
                                {
                                    //父View不再拦截触摸事件
                                    Parent?.RequestDisallowInterceptTouchEvent(false);
                                }
                                return true;
                            }
                            else if (Math.Abs(horizontalMove) < ViewConfiguration.Get(Context).ScaledTouchSlop)
                            {
                                return true;
                            }
                            isHorizontalActioned = true;
                            view?.TouchEvent(e);
                        }
                        break;
                    case MotionEventActions.Up:
                        // Up is always forwarded, so a simple tap moves the thumb to the tapped
                        // position through setValue.
                        view?.TouchEvent(e);
                        break;
                }
                return true;
            }
        }
    }
}
