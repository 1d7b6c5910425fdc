/*
 * Wraps the widget library's wave seek bar as a shared BaseSeekBar. Most properties are write-only
 * and forward straight to the native bar. Colors arrive as packed 0xAARRGGBB values, which are
 * split into bytes and rebuilt with Color.Argb. A listener registered in the constructor turns the
 * bar's native callbacks into the three EventHandler fields, passing itself as sender and the
 * bar's current progress or a touch flag as the argument.
 */
using System;
using Android.Graphics;
using Android.Views;
using Com.Renveto.Widget;

namespace Shared
{
    public class WaveSeekBar : BaseSeekBar
    {
        /// <summary>
        /// Raised on every native progress change, and once more when a touch ends.
        /// </summary>
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        /// <summary>
        /// Receives the progress at the moment the touch ends.
        /// </summary>
        public EventHandler<int> OnStopTrackingTouchEvent;

        RENVETOWaveSeekBar mRENVETOWaveSeekBar { get => AndroidView as RENVETOWaveSeekBar; set => AndroidView = value; }
        OnProgressChangeListener mOnProgressChangeListener;

        public WaveSeekBar()
        {
            mRENVETOWaveSeekBar = new RENVETOWaveSeekBar(Application.Activity);
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mRENVETOWaveSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
        }

        public string ProgressBarUnitSring
        {
            set
            {
                mRENVETOWaveSeekBar.SetProgressBarUnitSring(value);
            }
        }

        public int MaxValue
        {
            set
            {
                mRENVETOWaveSeekBar.SetMaxValue(value);
            }
        }

        public int MinValue
        {
            set
            {
                mRENVETOWaveSeekBar.SetMinValue(value);

            }
        }

        /// <summary>
        /// 进度
        /// </summary>
        public int Progress
        {
            // Reads and writes the native bar directly, so no copy of the value is kept here.
            get => mRENVETOWaveSeekBar.Progress;
            set => mRENVETOWaveSeekBar.Progress = value;
        }

        public uint ProgressTextColor
        {
            set
            {
                // For example, 0xFFFF8800 gives a = 0xFF, r = 0xFF, g = 0x88 and b = 0x00.
                byte r = (byte)((value / 256 / 256) % 256);
                byte g = (byte)((value / 256) % 256);
                byte b = (byte)(value % 256);
                byte a = (byte)((value / 256 / 256 / 256) % 256);

                mRENVETOWaveSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        public int ProgressTextSize
        {
            set => mRENVETOWaveSeekBar.SetProgressTextSize(value);
        }



        /// <summary>
        /// 是否可以点击进度条滑动
        /// </summary>
        public bool IsClickable
        {
            set
            {
                mRENVETOWaveSeekBar.SetIsClickable(value);
            }
        }

        /// <summary>
        /// 显示进度的文字
        /// </summary>
        public bool IsProgressTextShow
        {
            set
            {
                mRENVETOWaveSeekBar.SetProgressTextShow(value);
            }
        }


        /// <summary>
        /// 波浪的宽度
        /// </summary>
        public int WaveBorderWidth
        {
            set
            {
                mRENVETOWaveSeekBar.SetBorderWidth(value);
            }
        }

        public int CornerRadius
        {
            set
            {
                mRENVETOWaveSeekBar.SetCornerRadius(value);
            }
        }

        public void SetProgressBarColors(uint startColor, uint endColor)
        {
            byte r = (byte)((startColor / 256 / 256) % 256);
            byte g = (byte)((startColor / 256) % 256);
            byte b = (byte)(startColor % 256);
            byte a = (byte)((startColor / 256 / 256 / 256) % 256);
            Color _startColor = Android.Graphics.Color.Argb(a, r, g, b);


            byte _r = (byte)((endColor / 256 / 256) % 256);
            byte _g = (byte)((endColor / 256) % 256);
            byte _b = (byte)(endColor % 256);
            byte _a = (byte)((endColor / 256 / 256 / 256) % 256);
            Color _endColor = Android.Graphics.Color.Argb(_a, _r, _g, _b);

            // The array holds the start color first and the end color second; each Color converts
            // implicitly to its int ARGB value.
            int[] colors = new int[] { _startColor, _endColor };
            mRENVETOWaveSeekBar.SetProgressBarColors(colors);
            // PostInvalidate queues a redraw, which can be requested from any thread, so the new
            // colors appear.
            mRENVETOWaveSeekBar.PostInvalidate();
        }



        public uint WaveBorderColor
        {
            set
            {
                byte r = (byte)((value / 256 / 256) % 256);
                byte g = (byte)((value / 256) % 256);
                byte b = (byte)(value % 256);
                byte a = (byte)((value / 256 / 256 / 256) % 256);
                mRENVETOWaveSeekBar.SetWaveBorderColor(Android.Graphics.Color.Argb(a, r, g, b));
                // Requests a redraw so the new border color is drawn.
                mRENVETOWaveSeekBar.PostInvalidate();
            }
        }


        public int WavePadding
        {
            set
            {
                mRENVETOWaveSeekBar.SetWavePadding(value);
            }
        }

        /// <summary>
        /// The native float position is truncated to an int.
        /// </summary>
        public int NowProgressY => (int)mRENVETOWaveSeekBar.ProgressY;

        public class OnProgressChangeListener : Java.Lang.Object, RENVETOWaveSeekBar.IOnProgressChangeListener
        {
            WaveSeekBar _WaveSeekBar;
            public OnProgressChangeListener(WaveSeekBar view)
            {
                _WaveSeekBar = view;
            }

            public void OnProgressChanged(RENVETOWaveSeekBar p0, int p1, bool p2)
            {
                // Ignores the int and bool arguments and reads Progress from the bar instead.
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETOWaveSeekBar p0)
            {
                _WaveSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETOWaveSeekBar p0)
            {
                // Progress-changed fires again before the stop event, so a handler attached to
                // both receives the final value twice.
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
                _WaveSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
    }
}
