using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Renveto.Widget;
using Java.Interop;

namespace Shared
{
	/// <summary>
	/// DiyImageSeekBar 类.
	/// <para>   2017-12-11 16:35 推出  </para>	
	/// </summary>
	public class DiyImageSeekBar : BaseSeekBar
	{
		/// <summary>
		/// 获取或者设置 滑动条 阿安卓视图 
		/// </summary>	
		private RENVETODiyImageSeekBar mRENVETODiyImageSeekBar {
			get { return AndroidView as RENVETODiyImageSeekBar; }
			set { AndroidView = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Shared.DiyImageSeekBar"/> class.
		/// </summary>
		public DiyImageSeekBar()
		{
			// The native seek bar becomes this control's AndroidView, so every property below
			// writes straight through to it.
			mRENVETODiyImageSeekBar = new Com.Renveto.Widget.RENVETODiyImageSeekBar(Application.Activity);
			// The listener is held in a field so the Java-side callback object stays referenced
			// for as long as this control lives.
			mOnProgressChangeListener = new OnProgressChangeListener(this);
			mRENVETODiyImageSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
		}

		/// <summary>
		/// 设置ProgressBarUnitSring单位
		/// </summary>
		/// <value>The the progress bar unit string.</value>
		public string ProgressBarUnitSring
		{
			set { mRENVETODiyImageSeekBar.SetProgressBarUnitSring(value); }
		}

		/// <summary>
		/// 设置最大进度
		/// </summary>
		/// <value>The max value.</value>
		public int MaxValue
		{
			set { mRENVETODiyImageSeekBar.SetMaxValue(value); }
		}

		/// <summary>
		/// 设置 最小进度
		/// </summary>
		/// <value>The minimum value.</value>
		public int MinValue
		{
			set { mRENVETODiyImageSeekBar.SetMinValue(value); }
		}

		/// <summary>
		/// 当前进度
		/// </summary>
		/// <value>The progress.</value>
		public int Progress
		{
			get
			{
				return mRENVETODiyImageSeekBar.Progress;
			}
			set
			{
				mRENVETODiyImageSeekBar.Progress = value;
			}
		}

		/// <summary>
		/// 当前进度文字颜色
		/// </summary>
		/// <value>The color of the progress text.</value>
		public uint ProgressTextColor
		{
			set
			{
				// The uint is read as 0xAARRGGBB, so 0x80FF0000 gives a=0x80, r=0xFF, g=0, b=0, a
				// half-transparent red.
				byte r = (byte)((value / 256 / 256) % 256);
				byte g = (byte)((value / 256) % 256);
				byte b = (byte)(value % 256);
				byte a = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETODiyImageSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
			}
		}
        public int ProgressTextSize
        {
            set => mRENVETODiyImageSeekBar.SetProgressTextSize(value);
        }
        /// <summary>
        /// 是否外部可控制
        /// </summary>
        /// <value>The is clickable.</value>
        public bool IsClickable
		{
			set { mRENVETODiyImageSeekBar.SetIsClickable(value); }
		}
        public bool IsProgressTextShow
        {
            set { mRENVETODiyImageSeekBar.SetProgressTextShow(value); }
        }
		/// <summary>
		/// 进度区域颜色
		/// </summary>
		/// <value>The color of the progress bar.</value>
		public uint ProgressBarColor
		{
			set {
				byte r = (byte)((value / 256 / 256) % 256);
				byte g = (byte)((value / 256) % 256);
				byte b = (byte)(value % 256);
				byte a = (byte)((value / 256 / 256 / 256) % 256);
				mRENVETODiyImageSeekBar.SetProgressBarColor(Android.Graphics.Color.Argb(a, r, g, b));
                // Invalidation is posted so the new colour shows even when the setter runs off the
                // UI thread.
                mRENVETODiyImageSeekBar.PostInvalidate();
			}
		}

		/// <summary>
		/// 底本框背景颜色
		/// </summary>
		/// <value>The color of the seek bar background.</value>
		public uint SeekBarBackgroundColor
		{
			set
			{
				byte r = (byte)((value / 256 / 256) % 256);
				byte g = (byte)((value / 256) % 256);
				byte b = (byte)(value % 256);
				byte a = (byte)((value / 256 / 256 / 256) % 256);
				mRENVETODiyImageSeekBar.SetBarBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
                mRENVETODiyImageSeekBar.PostInvalidate();
			}
		}

		/// <summary>
		/// 设置滑动条左右间隙
		/// </summary>
		/// <value>The seek bar padding.</value>
		public int SeekBarPadding
		{
			set { mRENVETODiyImageSeekBar.SetDiySeekBarPadding(value); }
		}

		/// <summary>
		/// 设置滑动条高度 
		/// </summary>
		/// <value>The height of the seek bar view.</value>
		public int SeekBarViewHeight
		{
			set { mRENVETODiyImageSeekBar.SetDiySeekBarViewHeight(value); }
		}
                
        /// <summary>
        /// 设置图片按钮高度
        /// </summary>
        /// <value>The height of the thumb image.</value>
        public int ThumbImageHeight
		{
			set { mRENVETODiyImageSeekBar.SetBitmapButtonHeight(value); }
		}

        string thumbImagePath;
		/// <summary>
		/// 设置图片按钮
		/// </summary>
		/// <value>The path to the thumb image.</value>
		public string ThumbImagePath
        {
            get
            {
                return thumbImagePath;
            }
            set
            {
                thumbImagePath = value;
                // A missing or unreadable image leaves the current thumb in place; the path is
                // still remembered for the getter.
                Drawable drawable = getDrawable(thumbImagePath);
                if (drawable == null) return;
                // The thumb must come from a BitmapDrawable; any other drawable type makes this
                // cast throw.
                BitmapDrawable bitmapDrawable = (BitmapDrawable)drawable;
                if (bitmapDrawable == null) return;
                var bitmap = bitmapDrawable.Bitmap;
                if (bitmap == null) return;
                mRENVETODiyImageSeekBar.SetBgBitmapButton(bitmap);
            }
        }

		/// <summary>
		/// 设置为离线模式
		/// </summary>
		/// <value><c>true</c> if is offline; otherwise, <c>false</c>.</value>
		public bool IsOffline
		{
			set { mRENVETODiyImageSeekBar.SetOffline(value); }
		}



        /// <summary>
        /// 当前进度x轴位置
        /// </summary>
        /// <value>The now progress x.</value>
        public int NowProgressX
		{
			get
			{
				return (int)mRENVETODiyImageSeekBar.ProgressX;
			}
		}

		/// <summary>
		/// 滑动条进度方向 
		/// </summary>
		/// <value><c>true</c> if is inverted progress; otherwise, <c>false</c>.</value>
		public bool IsInvertedProgress
		{
			set{
				mRENVETODiyImageSeekBar.SetInvertedProgress(value);
			}
		}

		/// <summary>
		/// 滑动条 事件
		/// </summary>
		public EventHandler<int> OnProgressChangedEvent;
		/// <summary>
		/// 开始滑动
		/// </summary>
		public EventHandler<bool> OnStartTrackingTouchEvent;
		/// <summary>
		/// 滑动结束
		/// </summary>
		public EventHandler<int> OnStopTrackingTouchEvent;

		OnProgressChangeListener mOnProgressChangeListener;
		/// <summary>
		/// On progress change listener.
		/// </summary>
		public class OnProgressChangeListener : Java.Lang.Object, RENVETODiyImageSeekBar.IOnProgressChangeListener
		{
			DiyImageSeekBar _DiyImageSeekBar;
			public OnProgressChangeListener(DiyImageSeekBar view) {
				_DiyImageSeekBar = view;
			}

			public void OnProgressChanged(RENVETODiyImageSeekBar p0, int p1, bool p2)
			{
                // Drag updates are throttled by the base class, so at most one change is raised
                // per ProgressChangeDelayTime window.
                if (_DiyImageSeekBar.IsProgressChangeDelay()) return;
				_DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
			}

			public void OnStartTrackingTouch(RENVETODiyImageSeekBar p0)
			{
				_DiyImageSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public void OnStopTrackingTouch(RENVETODiyImageSeekBar p0)
			{
				// The final value is always raised on release, even when the last drag updates
				// were swallowed by the throttle.
				_DiyImageSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
				_DiyImageSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
			}
		}
    }
}
