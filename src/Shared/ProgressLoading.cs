using System;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget;
using Java.Interop;
namespace Shared
{
    /// <summary>
    /// Progress loading
    /// <para>   2018-09-07 11:35 推出  </para>
    /// </summary>
    public class ProgressLoading : View
    {
        /// <summary>
        /// Gets or sets the progress loading view.
        /// </summary>
        /// <value>The progress loading view.</value>
        private ProgressLoadingView mProgressLoadingView
        {
            get { return AndroidView as ProgressLoadingView; }
            set { AndroidView = value; }
        }
        
        bool isNeedRemove = true;
        Android.Graphics.Color mLoadingBackgroundColor = Android.Graphics.Color.Gray;

        /// <summary>
        /// Initializes a new instance of the <see cref="Shared.ProgressLoading"/> class.
        /// </summary>
        public ProgressLoading()
        {
            mProgressLoadingView = new ProgressLoadingView(Application.Activity, this);
            // 0x30696969 is a dim grey with alpha 0x30, about 19% opacity, shown behind the arc
            // while loading.
            LoadingBackgroundColor = 0x30696969;
        }

        /// <summary>
        /// 开始加载动画
        /// </summary>
        Thread mLoadingThread;
        public void StartLoading(int mTime = 3000)
        {
            // Durations under 500 ms are raised to 500 so each of the 100 steps sleeps at least 5
            // ms.
            if (mTime < 500) mTime = 500;
            // Any running animation is stopped first so two threads never drive Progress at once.
            EndLoading();
            mProgressLoadingView.SetBackgroundColor(mLoadingBackgroundColor);
            float progress = 0;
            // The arc advances 1% per step, so each step sleeps mTime/100 ms; 3000 ms gives 30 ms
            // per step.
            int stepMillis = (int)(mTime * 0.01f);
            mLoadingThread = new Thread(new ParameterizedThreadStart((obj) =>
            {
                try
                {
                    IsStartLoading = true;
                    // progress rises by 0.01 each pass and the loop also leaves as soon as EndLoading
                    // clears IsStartLoading.
                    while (progress <= 1 && IsStartLoading)
                    {
                        progress += 0.01f;
                        // Progress touches the Android view, so each update is marshalled to the
                        // main thread.
                        Shared.Application.RunOnMainThread(() =>
                        {
                            Progress = progress;
                        });
                        Thread.Sleep(stepMillis);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    IsStartLoading = false;
                    var thread = Thread.CurrentThread;
					Shared.Application.RunOnMainThread(() =>
					{
                        // A StartLoading made since then owns the view, so this end leaves it be.
                        if (mLoadingThread != thread)
                            return;
                        Progress = 0;
						mProgressLoadingView.SetBackgroundColor(Android.Graphics.Color.Transparent);
                        // When IsNeedRemove is true the control takes itself out of its parent
                        // once loading finishes.
                        RemoveIfNeeded();
					});
                }
            }));
            mLoadingThread.Start();
        }

        bool IsStartLoading=false;
        /// <summary>
        /// 结束加载动画
        /// <para>   2018-09-07 11:40 推出  </para>
        /// </summary>
        public void EndLoading()
        {
            IsStartLoading = false;
            // Aborting the sleeping thread still runs its finally block, which resets progress and
            // may remove the view; it is waited for, so it ends before a new loading starts.
            mLoadingThread?.Abort();
            mLoadingThread?.Join();
            Progress = 0;
            mProgressLoadingView.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }

        private void RemoveIfNeeded() {
            if (IsNeedRemove) {
                this.RemoveFromParent();
            }
        }

        /// <summary>
        /// 是否加载完成自动消失
        /// <para>   2018-09-07 11:49 推出  </para>
        /// </summary>
        /// <value><c>true</c> if this instance is need remove; otherwise, <c>false</c>.</value>
        public bool IsNeedRemove { get { return isNeedRemove; } set { isNeedRemove = value; } }
        /// <summary>
        /// 隐藏加载
        /// </summary>
        public void HideLoading()
		{
			EndLoading();
			// Removal happens here directly as well, since EndLoading alone never removes the
			// view.
			RemoveIfNeeded();
        }
        /// <summary>
        /// 进度
        /// <para>   2018-09-07 11:41 推出  </para>
        /// </summary>
        /// <value>The progress.</value>
        public float Progress
        {
            get
            {
                return (AndroidView as ProgressLoadingView).Progress;
            }
            set
            {
                (AndroidView as ProgressLoadingView).Progress = value;
            }
        }

        /// <summary>
        /// 进度条大小 默认3f
        /// <para>   2018-09-07 11:45 推出  </para>
        /// </summary>
        /// <value>The width of the progress.</value>
        public int ProgressWidth
        {
            get { return (int)(AndroidView as ProgressLoadingView).ProgressWidth; }
            set { (AndroidView as ProgressLoadingView).ProgressWidth = value; }
        }

        /// <summary>
        /// 进度条半径 
        /// </summary>
        /// <value>The progress radius.</value>
        public int ProgressRadius
        {
            get { return (int)(AndroidView as ProgressLoadingView).Radius; }
            set { (AndroidView as ProgressLoadingView).Radius = value; }
        }

        /// <summary>
        /// 获取或者设置进度的颜色
        /// <para>   2018-09-07 11:43 推出  </para>
        /// </summary>
        /// <value>The color of the progress.</value>
        public uint ProgressBarColor {
            // The uint colour is converted by RENVETOUtils before it reaches the Android paint.
            set { (AndroidView as ProgressLoadingView).ProgressBarColor = RENVETOUtils.GetUIColorWithUint(value);
                (AndroidView as ProgressLoadingView).PostInvalidate();
            }
        }

        /// <summary>
        /// 加载背景色
        /// </summary>
        /// <value>The color of the loading background.</value>
		public uint LoadingBackgroundColor
		{
			// Only stored; it is applied at the next StartLoading, not to a loading already in
			// progress.
			set { mLoadingBackgroundColor = RENVETOUtils.GetUIColorWithUint(value); }
        }
        /// <summary>
        /// 进度条视图
        /// </summary>
        public class ProgressLoadingView : global::Android.Views.View
        {
			View view;
			public ProgressLoadingView(Context context, View view) : base(context)
			{
				this.view = view;
                initProgressBarPaint();
                // Assigning Radius builds the arc rectangle so OnDraw has a rect even before the
                // first size change.
                Radius = mRadius;
			}

			public override bool OnTouchEvent(MotionEvent e)
			{
				base.OnTouchEvent(e);
				// Touches are forwarded to the shared View so its handlers still run, and true is
				// returned so this view keeps the gesture.
				view?.TouchEvent(e);
				return true;
			}

            Paint mArcProgressBarPaint;
            RectF mRect;
            public float StartAngle = 0;
            Android.Graphics.Color mProgressBarColor = Android.Graphics.Color.White;
            float mProgressWidth = DensityUtil.Dip2Px(3);
            float mRadius = DensityUtil.Dip2Px(15);
            bool isShow = true;
            float mProgress = 0;

           /// <summary>
           /// Inits the progress bar paint.
           /// </summary>
            private void initProgressBarPaint()
            {
                this.mArcProgressBarPaint = new Paint();
                this.mArcProgressBarPaint.AntiAlias = true;
                this.mArcProgressBarPaint.Color = this.mProgressBarColor;
                this.mArcProgressBarPaint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                this.mArcProgressBarPaint.StrokeCap = Android.Graphics.Paint.Cap.Round;
                this.mArcProgressBarPaint.StrokeJoin = Android.Graphics.Paint.Join.Round;
                this.mArcProgressBarPaint.StrokeWidth = mProgressWidth;
            }

            /// <summary>
            /// Raises the draw event.
            /// </summary>
            /// <param name="canvas">Canvas.</param>
            protected override void OnDraw(Android.Graphics.Canvas canvas)
            {
                base.OnDraw(canvas);
                // Nothing is drawn at zero progress, so the view is then invisible apart from its
                // background.
                if (isShow && mProgress > 0)
                {
                    canvas.Save();
                    // Rotating by -90 degrees about the centre makes the arc start at twelve
                    // o'clock instead of three.
                    canvas.Rotate(-90, this.Width / 2, this.Height / 2);
                    // Progress 0.25 sweeps 90 degrees from StartAngle, a quarter circle.
                    float sweepAngle = mProgress * 360;
                    canvas.DrawArc(mRect, StartAngle, sweepAngle, false, mArcProgressBarPaint);
                    canvas.Restore();
                }
            }

            /// <summary>
            /// Raises the size changed event.
            /// </summary>
            /// <param name="w">The width.</param>
            /// <param name="h">The height.</param>
            /// <param name="oldw">Oldw.</param>
            /// <param name="oldh">Oldh.</param>
            protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
            {
                base.OnSizeChanged(w, h, oldw, oldh);
                RefreshRectF();
            }

            /// <summary>
            /// 刷新Rect
            /// </summary>
            private void RefreshRectF()
            {
                // The arc is a square of side 2*mRadius centred in the view, so it must be rebuilt
                // on each size or radius change.
                mRect = new RectF(this.Width / 2 - mRadius, this.Height / 2 - mRadius, this.Width / 2 + mRadius, this.Height / 2 + mRadius);
            }

            /// <summary>
            /// 设置进度条颜色
            /// </summary>
            /// <value>The color of the progress bar.</value>
            public Android.Graphics.Color ProgressBarColor
            {
                get { return this.mProgressBarColor; }
                set
                {
                    this.mProgressBarColor = value;
                    this.mArcProgressBarPaint.Color = this.mProgressBarColor;
                }
            }

            /// <summary>
            /// 设置进度条大小
            /// </summary>
            /// <value>The width of the progress.</value>
			public float ProgressWidth
            {
                get{ return this.mProgressWidth; }
                set
                {
                    this.mProgressWidth = value;
                    this.mArcProgressBarPaint.StrokeWidth = mProgressWidth;
                }
            }

            /// <summary>
            /// 设置半径大小 
            /// </summary>
            /// <value>The radius.</value>
            public float Radius
            {
                get{ return this.mRadius; }
                set
                {
                    this.mRadius = value;
                    RefreshRectF();
                }
            }

            /// <summary>
            /// 是否显示
            /// </summary>
            /// <value><c>true</c> if is show; otherwise, <c>false</c>.</value>
			public bool IsShow
            {
                get { return isShow; }
                set { 
                    isShow = value;
                    this.PostInvalidate();
                }
            }


            /// <summary>
            /// 进度
            /// </summary>
            /// <value>The progress.</value>
            public float Progress
            {
                get { return mProgress; }
                set
                {
                    // Progress is clamped to 0..1; the loading loop can overshoot 1 slightly and
                    // is held at a full circle here.
                    if (value < 0) value = 0;
                    if (value > 1) value = 1;
                    this.mProgress = value;
                    this.PostInvalidate();
                }

            }
        }
    }
}
