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
    /// CurtainSeekBar 类.
    /// <para>   2018-11-21 11:12 推出  </para>
    /// </summary>
    public class CurtainRollSeekBarOn : BaseSeekBar
    {
        /// <summary>
        /// Gets or sets the renveto on oac curtain seek bar.
        /// </summary>
        /// <value>The renveto on oac curtain seek bar.</value>
        private RENVETOOnRollCurtainSeekBar mRENVETOOnRollCurtainSeekBar
        {
            get { return AndroidView as RENVETOOnRollCurtainSeekBar; }
            set { AndroidView = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shared.CurtainRollSeekBarOn"/> class.
        /// <para>   2018-11-21 11:15 推出  </para>
        /// </summary>
        public CurtainRollSeekBarOn()
        {
            // The roller-blind seek bar becomes this control's AndroidView, so every property
            // below writes straight through to it.
            mRENVETOOnRollCurtainSeekBar = new RENVETOOnRollCurtainSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mRENVETOOnRollCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }

        /// <summary>
        /// 设置ProgressBarUnitSring单位
        /// </summary>
        /// <value>The the progress bar unit string.</value>
        public string ProgressBarUnitSring { 
            set { mRENVETOOnRollCurtainSeekBar.SetProgressBarUnitSring(value); } 
        }

        /// <summary>
        /// 设置最大进度
        /// </summary>
        /// <value>The max value.</value>
        public int MaxValue { 
            set { mRENVETOOnRollCurtainSeekBar.SetMaxValue(value); } 
        }

        /// <summary>
        /// 设置 最小进度
        /// </summary>
        /// <value>The minimum value.</value>
        public int MinValue { 
            set { mRENVETOOnRollCurtainSeekBar.SetMinValue(value); } 
        }

        /// <summary>
        /// 当前进度
        /// </summary>
        /// <value>The progress.</value>
        public int Progress
        {
            get
            {
                return mRENVETOOnRollCurtainSeekBar.Progress;
            }
            set
            {
                mRENVETOOnRollCurtainSeekBar.Progress = value;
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
                mRENVETOOnRollCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        public int ProgressTextSize {
            set => mRENVETOOnRollCurtainSeekBar.SetProgressTextSize(value);
        }

        /// <summary>
        /// 是否外部可控制
        /// </summary>
        /// <value>The is clickable.</value>
        public bool IsClickable { 
            set { mRENVETOOnRollCurtainSeekBar.SetIsClickable(value); } 
        }

        public bool IsProgressTextShow { 
            set { 
                mRENVETOOnRollCurtainSeekBar.SetProgressTextShow(value); 
            } 
        }

        /// <summary>
        /// 设置为离线模式
        /// </summary>
        /// <value><c>true</c> if is offline; otherwise, <c>false</c>.</value>
        public bool IsOffline { 
            set { mRENVETOOnRollCurtainSeekBar.SetOffline(value); } 
        }
        public int NowProgressY {
            get {
                return (int)mRENVETOOnRollCurtainSeekBar.ProgressY;
            }
        }

        public void SetBlindsType(bool isTrue) {
            mRENVETOOnRollCurtainSeekBar.SetBlindsType(isTrue);
        }

		/// <summary>
		/// 滑动条进度方向 
		/// </summary>
		/// <value><c>true</c> if is inverted progress; otherwise, <c>false</c>.</value>
		public bool IsInvertedProgress
		{
			set
			{
				mRENVETOOnRollCurtainSeekBar.SetInvertedProgress(value);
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
		public class OnProgressChangeListener : Java.Lang.Object, RENVETOOnRollCurtainSeekBar.IOnProgressChangeListener
		{
			CurtainRollSeekBarOn _CurtainRollSeekBarOn;
			public OnProgressChangeListener(CurtainRollSeekBarOn view) {
				_CurtainRollSeekBarOn = view;
			}

			public void OnProgressChanged(RENVETOOnRollCurtainSeekBar p0, int p1, bool p2)
			{
				// Every change is raised with no throttle; ProgressChangeDelayTime has no effect
				// on this control.
				_CurtainRollSeekBarOn.OnProgressChangedEvent?.Invoke(this, p0.Progress);
			}

			public void OnStartTrackingTouch(RENVETOOnRollCurtainSeekBar p0)
			{
				_CurtainRollSeekBarOn.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public void OnStopTrackingTouch(RENVETOOnRollCurtainSeekBar p0)
			{
				// On release the final value is raised as a change too, so handlers of only
				// OnProgressChangedEvent still see where the drag ended.
				_CurtainRollSeekBarOn.OnProgressChangedEvent?.Invoke(this, p0.Progress);
				_CurtainRollSeekBarOn.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
			}
		}
    }
}
