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
    public class CurtainSeekBarOn : BaseSeekBar
    {
        /// <summary>
        /// Gets or sets the renveto on oac curtain seek bar.
        /// </summary>
        /// <value>The renveto on oac curtain seek bar.</value>
        private RENVETOOnOACCurtainSeekBar mRENVETOOnOACCurtainSeekBar
        {
            get { return AndroidView as RENVETOOnOACCurtainSeekBar; }
            set { AndroidView = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Shared.CurtainSeekBarOn"/> class.
        /// <para>   2018-11-21 11:15 推出  </para>
        /// </summary>
        public CurtainSeekBarOn()
        {
            // The curtain seek bar becomes this control's AndroidView, so every property below
            // writes straight through to it.
            mRENVETOOnOACCurtainSeekBar = new RENVETOOnOACCurtainSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mRENVETOOnOACCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }

        /// <summary>
        /// 设置ProgressBarUnitSring单位
        /// </summary>
        /// <value>The the progress bar unit string.</value>
        public string ProgressBarUnitSring
        {
            set { mRENVETOOnOACCurtainSeekBar.SetProgressBarUnitSring(value); }
        }

        /// <summary>
        /// 设置最大进度
        /// </summary>
        /// <value>The max value.</value>
        public int MaxValue
        {
            set { mRENVETOOnOACCurtainSeekBar.SetMaxValue(value); }
        }

        /// <summary>
        /// 设置 最小进度
        /// </summary>
        /// <value>The minimum value.</value>
        public int MinValue
        {
            set { mRENVETOOnOACCurtainSeekBar.SetMinValue(value); }
        }

        /// <summary>
        /// 当前进度
        /// </summary>
        /// <value>The progress.</value>
        public int Progress
        {
            get
            {
               return mRENVETOOnOACCurtainSeekBar.Progress;
            }
            set
            {
                mRENVETOOnOACCurtainSeekBar.Progress = value;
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
                mRENVETOOnOACCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        public int ProgressTextSize
        {
            set => mRENVETOOnOACCurtainSeekBar.SetProgressTextSize(value);
        }


        /// <summary>
        /// 是否外部可控制
        /// </summary>
        /// <value>The is clickable.</value>
        public bool IsClickable
        {
            set { mRENVETOOnOACCurtainSeekBar.SetIsClickable(value); }
        }

        public bool IsProgressTextShow
        {
            set
            {
                mRENVETOOnOACCurtainSeekBar.SetProgressTextShow(value);
            }
        }

        /// <summary>
        /// 设置为离线模式
        /// </summary>
        /// <value><c>true</c> if is offline; otherwise, <c>false</c>.</value>
        public bool IsOffline
        {
            set { mRENVETOOnOACCurtainSeekBar.SetOffline(value); }
        }




        /// <summary>
        /// 当前进度x轴位置
        /// </summary>
        /// <value>The now progress x.</value>
        public int NowProgressX
        {
            get
            {
                return (int)mRENVETOOnOACCurtainSeekBar.ProgressX;
            }
        }


        /// <summary>
        /// 滑动条进度方向 
        /// </summary>
        /// <value><c>true</c> if is inverted progress; otherwise, <c>false</c>.</value>
        public bool IsInvertedProgress
        {
            set
            {
                mRENVETOOnOACCurtainSeekBar.SetInvertedProgress(value);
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
        public class OnProgressChangeListener : Java.Lang.Object, RENVETOOnOACCurtainSeekBar.IOnProgressChangeListener
        {
            CurtainSeekBarOn _CurtainSeekBar;
            public OnProgressChangeListener(CurtainSeekBarOn view)
            {
                _CurtainSeekBar = view;
            }

            public void OnProgressChanged(RENVETOOnOACCurtainSeekBar p0, int p1, bool p2)
            {
                // Unlike the image seek bars, every change is raised here with no throttle from
                // ProgressChangeDelayTime.
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETOOnOACCurtainSeekBar p0)
            {
                _CurtainSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETOOnOACCurtainSeekBar p0)
            {
                // On release the final value is raised as a change too, so handlers of only
                // OnProgressChangedEvent still see where the drag ended.
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
                _CurtainSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
    }
}
