/*
 * Builds a vertical slider from a FrameLayout that holds a 1-dp track, a 1-dp fill and a 24-dp
 * round thumb. Touches on the layout reach TouchEvent, which passes the finger's y to
 * setButtonLocation. That method clamps y to 0..validHeight, uses it as the thumb's top margin,
 * stretches the fill from the thumb's centre to the bottom and may raise ProgressChanged. Progress
 * is read back from that margin. Setting Progress moves the thumb the other way, unless
 * IsCanRefresh is false or a touch happened within the last DelayTime ms. Colours are packed ARGB
 * uints, split into bytes for the views.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Content;

namespace Shared
{
    /// <summary>
    /// 进度条。
    /// </summary>
    public class VerticalSeekBar : View
    {
        #region 字段
        private Android.Widget.ImageView btnBackgroundColor;
        private Android.Widget.ImageView btnProgressColor;
        private Android.Widget.ImageView btnThum;
        /// <summary>
        /// Notification timer for drags. DateTime.MinValue marks a released finger, which makes
        /// setButtonLocation report at once instead of waiting out SleepTime.
        /// </summary>
        private DateTime dateTime;
        #endregion

        #region 属性
        /// <summary>
        /// Keeps the layout only in AndroidView. Because of the as cast, the getter yields null if
        /// AndroidView is later replaced by a view of another type.
        /// </summary>
        private VerticalSeekBarAndroidFrameLayout verticalSeekBarAndroidFrameLayout
        {
            get
            {
                return this.AndroidView as VerticalSeekBarAndroidFrameLayout;
            }
            set
            {
                this.AndroidView = value;
            }
        }
        #endregion

        #region 初始化
        /// <summary>
        /// 初始化。
        /// </summary>
        public VerticalSeekBar()
        {
            // Created first because the three ImageViews below are added to it. FrameLayout draws
            // later children on top, so the thumb covers the track and fill.
            verticalSeekBarAndroidFrameLayout = new VerticalSeekBarAndroidFrameLayout(Application.Activity, this);
            btnBackgroundColor = new Android.Widget.ImageView(Application.Activity);
            // The track starts with height 0 and only gets its full height when the Height setter
            // runs.
            verticalSeekBarAndroidFrameLayout.AddView(btnBackgroundColor, new Android.Widget.FrameLayout.LayoutParams(DensityUtil.Dip2Px(1), 0, GravityFlags.CenterHorizontal));
            btnProgressColor = new Android.Widget.ImageView(Application.Activity);
            // The fill also starts at height 0 and is sized by the Progress setter or by a drag.
            verticalSeekBarAndroidFrameLayout.AddView(btnProgressColor, new Android.Widget.FrameLayout.LayoutParams(DensityUtil.Dip2Px(1), 0, GravityFlags.CenterHorizontal));
            btnThum = new Android.Widget.ImageView(Application.Activity);
            // The thumb's height is subtracted in validHeight, and ThumbColor's 12-dp corner
            // radius is half of this 24-dp size, which makes it round.
            verticalSeekBarAndroidFrameLayout.AddView(btnThum, new Android.Widget.FrameLayout.LayoutParams(DensityUtil.Dip2Px(24), DensityUtil.Dip2Px(24), GravityFlags.CenterHorizontal));
        }
        #endregion

        #region 事件
        /// <summary>
        /// Down starts the notification timer, and Up or Cancel resets it to MinValue. That way the
        /// final position on release is always reported in setButtonLocation when the value
        /// changed.
        /// </summary>
        internal override bool TouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    dateTime = DateTime.Now;
                    // The raw y becomes the thumb's top margin, so the thumb's top edge, not its
                    // centre, follows the finger.
                    setButtonLocation((int)e.GetY());
                    break;
                case MotionEventActions.Move:
                    setButtonLocation((int)e.GetY());
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    dateTime = DateTime.MinValue;
                    setButtonLocation((int)e.GetY());
                    break;
            }
            return base.TouchEvent(e);
        }
        #endregion

        #region 公开属性
        /// <summary>
        /// 高度。
        /// </summary>
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Only the track is resized here. The thumb and fill keep their margins until
                // Progress is set or the user drags.
                base.Height = value;
                var btnBackgroundColor2 = btnBackgroundColor.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
                btnBackgroundColor2.Height = base.Height;
                btnBackgroundColor.LayoutParameters = btnBackgroundColor2;
            }
        }
        /// <summary>
        /// 获取或设置最大数值。
        /// </summary>
        private int max = 100;
        public int Max
        {
            get
            {
                return max;
            }
            set
            {
                // Changing Max does not move the thumb; the new scale only applies on the next
                // Progress read or set.
                max = value;
            }
        }
        /// <summary>
        /// 是否可以拖拽。
        /// </summary>
        private bool isCanScrolled = true;
        public bool IsCanScrolled
        {
            get
            {
                return isCanScrolled;
            }
            set
            {
                // When false, setButtonLocation returns at once, so touches neither move the thumb
                // nor raise ProgressChanged; setting Progress still works.
                isCanScrolled = value;
            }
        }
        /// <summary>
        /// The range the thumb's top margin may take. With a height of 224 px and a 24-px thumb,
        /// this is 200.
        /// </summary>
        private int validHeight
        {
            get
            {
                return this.Height - btnThum.LayoutParameters.Height;
            }
        }
        /// <summary>
        /// The last requested value. It is kept even when a refresh is skipped, so Refresh can
        /// apply it later.
        /// </summary>
        int progress;
        public int Progress
        {
            get
            {
                // Progress is derived from the thumb position, with the top of the track meaning
                // Max. With Max 100, validHeight 200 and thumb top 50, this gives 100*150/200 =
                // 75. The thumb's top margin is read, as a layout pass may not have placed it yet.
                return this.Max * (validHeight - (btnThum.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).TopMargin) / validHeight;
            }
            set
            {
                // Stored before the early returns, so a skipped update is not lost.
                progress = value;
                if (IsCanRefresh == false)
                    return;
                // setButtonLocation stamps delayDateTime on every touch, so a value set within
                // DelayTime ms of a drag is dropped and cannot pull the thumb from under the
                // finger.
                if ((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime)
                {
                    //如果距离上次更改时间没有大于DelayTime不做刷新。
                    return;
                }
                // Only the upper bound is enforced here, and the clamped value also replaces the
                // stored field.
                if (Max < progress)
                {
                    progress = Max;
                }
                //更改btnProgressColor的位置(高度减少)和高度(增加)
                var btnThum2 = btnThum.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
                // Float arithmetic avoids truncating before the multiply. With Max 100, progress
                // 25 and validHeight 200, the margin is 0.75*200 = 150.
                btnThum2.TopMargin = (int)(1f * (Max - progress) / Max * validHeight);
                btnThum.LayoutParameters = btnThum2;

                var btnProgressColor2 = btnProgressColor.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
                // The fill starts at the thumb's centre: with a 24-px thumb at margin 150, it
                // starts at 162.
                btnProgressColor2.TopMargin = btnThum2.TopMargin + btnThum2.Height / 2;
                // The fill's height is measured against the layout params height of AndroidView,
                // so it reaches the bottom: 224-162 = 62.
                btnProgressColor2.Height = this.AndroidView.LayoutParameters.Height - btnProgressColor2.TopMargin;
                btnProgressColor.LayoutParameters = btnProgressColor2;
            }
        }
        /// <summary>
        /// 刷新本控件。
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // Re-runs each setter with its stored value, so changes skipped while IsCanRefresh was
            // false reach the views. The colours go first, then the thumb position.
            ProgressColor = progressColor;
            // Reads the stored backgroundColor through its own getter, then sets it back.
            BackgroundColor = BackgroundColor;
            ThumbColor = thumbColor;
            Progress = progress;
        }
        #endregion
        #region 公开事件
        /// <summary>
        /// 进度改变。
        /// </summary>
        public Action<Shared.View, int> ProgressChanged;
        #endregion

        #region 其他公开属性
        /// <summary>
        /// Layout is 0xAARRGGBB: alpha in bits 24-31, then red, green and blue.
        /// </summary>
        private uint progressColor = 0x99996699, backgroundColor = 0xffffffff, thumbColor = 0xffffffff;
        public uint ProgressColor
        {
            get
            {
                return progressColor;
            }
            set
            {
                progressColor = value;
                if (IsCanRefresh == false)
                    return;
                // Repeated division by 256 shifts each byte down; for 0x80FF0000 this gives a
                // 0x80, r 0xFF, g 0 and b 0.
                byte r = (byte)(progressColor / 256 / 256 % 256);
                byte g = (byte)(progressColor / 256 % 256);
                byte b = (byte)(progressColor % 256);
                byte a = (byte)(progressColor / 256 / 256 / 256 % 256);
                btnProgressColor.SetBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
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
                if (IsCanRefresh == false)
                    return;
                byte r = (byte)(backgroundColor / 256 / 256 % 256);
                byte g = (byte)(backgroundColor / 256 % 256);
                byte b = (byte)(backgroundColor % 256);
                byte a = (byte)(backgroundColor / 256 / 256 / 256 % 256);
                btnBackgroundColor.SetBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        public uint ThumbColor
        {
            get
            {
                return thumbColor;
            }
            set
            {
                // Unlike the other colours, this setter ignores IsCanRefresh and builds a new
                // GradientDrawable on every set.
                thumbColor = value;
                Android.Graphics.Drawables.GradientDrawable gd = new Android.Graphics.Drawables.GradientDrawable();//创建drawable
                gd.SetCornerRadius(DensityUtil.Dip2Px(12));
                byte r = (byte)(thumbColor / 256 / 256 % 256);
                byte g = (byte)(thumbColor / 256 % 256);
                byte b = (byte)(thumbColor % 256);
                byte a = (byte)(thumbColor / 256 / 256 / 256 % 256);
                gd.SetColor(Android.Graphics.Color.Argb(a, r, g, b).ToArgb());
                btnThum.Background = gd;
            }
        }
        #endregion

        #region 其他公开字段
        /// <summary>
        /// The window in milliseconds after a touch during which Progress sets are ignored.
        /// </summary>
        public int DelayTime = 100;
        DateTime delayDateTime = DateTime.MinValue;
        /// <summary>
        /// The minimum number of milliseconds between ProgressChanged calls during a drag. With 0,
        /// every Move that changes the value reports.
        /// </summary>
        public int SleepTime = 0;
        #endregion

        /// <summary>
        /// The last value reported through ProgressChanged; it suppresses duplicate notifications.
        /// </summary>
        private int beforValue = 0;
        /// <summary>
        /// 设置按钮位置。
        /// </summary>
        /// <param name="y"></param>
        private void setButtonLocation(int y)
        {
            if (IsCanScrolled == false)
                return;
            // Stamped before the clamping, so even a touch that leaves the thumb where it is
            // blocks Progress sets for DelayTime ms.
            delayDateTime = DateTime.Now;
            if (y < 0)
            {
                y = 0;
            }
            // A finger at y 230 with validHeight 200 clamps to 200, the bottom, where Progress
            // reads 0.
            if (validHeight < y)
            {
                y = validHeight;
            }
            var btnThum2 = btnThum.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
            btnThum2.TopMargin = y;
            btnThum.LayoutParameters = btnThum2;

            var btnProgressColor2 = btnProgressColor.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;
            btnProgressColor2.TopMargin = btnThum2.TopMargin + btnThum2.Height / 2;
            btnProgressColor2.Height = this.AndroidView.LayoutParameters.Height - btnProgressColor2.TopMargin;
            btnProgressColor.LayoutParameters = btnProgressColor2;

            // After Up or Cancel, a changed value is reported without waiting. Reporting sets
            // dateTime to now, so later calls before the next Down go through the SleepTime
            // branch.
            if (dateTime == DateTime.MinValue)
            {
                // Progress is computed from the margin that was just set, so it already reflects
                // this touch.
                if (ProgressChanged != null&&beforValue != this.Progress)
                {
                    dateTime = DateTime.Now;
                    delayDateTime = DateTime.Now;
                    ProgressChanged(this, beforValue = this.Progress);
                }
            }
            else
            {
                //如果事件触发时间小于SleepTime毫秒不触发滑动事件。
                if (SleepTime < (DateTime.Now - dateTime).TotalMilliseconds)
                {
                    dateTime = DateTime.Now;
                    delayDateTime = DateTime.Now;
                    if (ProgressChanged != null && beforValue != this.Progress)
                    {
                        ProgressChanged(this, beforValue = this.Progress);
                    }
                }
            }
        }

        private class VerticalSeekBarAndroidFrameLayout : Android.Widget.FrameLayout
        {
            private View _view;
            public VerticalSeekBarAndroidFrameLayout(Android.Content.Context context, View view) : base(context)
            {
                _view = view;
                // Forwards each touch on the layout to the owning control's TouchEvent.
                this.Touch += (sender, e) =>
                {
                    if (_view != null)
                        _view.TouchEvent(e.Event);
                };
            }

            /// <summary>
            /// Returning true takes every gesture away from the ImageViews, so this layout's own
            /// Touch handler receives it.
            /// </summary>
            public override bool OnInterceptTouchEvent(MotionEvent ev)
            {
                return true;
            }
            float startPointX = 0;
            public override bool DispatchTouchEvent(MotionEvent e)
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        startPointX = e.RawX;
                        // Stops ancestors from stealing a vertical drag, for example a scrolling
                        // parent.
                        requestParentDisallowInterceptTouchEvent(true);
                        break;
                    case MotionEventActions.Move:
                        // Horizontal movement of more than 20 px since Down hands interception
                        // back, so a parent can take a sideways swipe.
                        if (Math.Abs(e.RawX - startPointX) > 20)
                        {
                            requestParentDisallowInterceptTouchEvent(false);
                        }
                        break;
                    case MotionEventActions.Up:
                    case MotionEventActions.Cancel:
                        // Restores normal interception for the next gesture.
                        requestParentDisallowInterceptTouchEvent(false);
                        break;
                }
                return base.DispatchTouchEvent(e);
            }
            void requestParentDisallowInterceptTouchEvent(bool b)
            {
                // Walks the whole parent chain and sets the flag on each ancestor in turn.
                var p = this.Parent;
                while (p != null)
                {
                    p.RequestDisallowInterceptTouchEvent(b);
                    p = p.Parent;
                }
            }
        }
    }
}
