/*
 * Wraps the native wave-style seek bar for the shared layer. The constructor builds the widget on
 * the current activity and registers a nested listener. Setters forward range, text, corner, thumb
 * and colour settings, converting each packed 0xAARRGGBB uint into an Android Color first. The
 * listener re-raises native callbacks as C# events, and finishing a drag fires a final progress
 * event before the stop event. NowProgressY reads back the widget's vertical progress position.
 */
using System;
using Android.Graphics;
using Com.Renveto.Widget;

namespace Shared
{
    /// <summary>
    /// Wraps the native RENVETOOnWaveSeekBar, exposes its styling as properties and forwards its
    /// callbacks as events.
    /// </summary>
    public class WaveSeekBarOn : BaseSeekBar
    {
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;

        /// <summary>
        /// Held in the base view's AndroidView, so the getter yields null if another view type is
        /// stored there.
        /// </summary>
        RENVETOOnWaveSeekBar mRENVETOOnWaveSeekBar
        {
            get { return AndroidView as RENVETOOnWaveSeekBar; }
            set { AndroidView = value; }
        }

        public WaveSeekBarOn() : base()
        {
            mRENVETOOnWaveSeekBar = new RENVETOOnWaveSeekBar(Shared.Application.Activity);

            // The listener reads the event fields only when a callback arrives, so handlers
            // subscribed after construction are picked up.
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mRENVETOOnWaveSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);

        }

        public string ProgressBarUnitSring
        {
            set => mRENVETOOnWaveSeekBar.SetProgressBarUnitSring(value);
        }

        public int MaxValue
        {
            set => mRENVETOOnWaveSeekBar.SetMaxValue(value);
        }

        public int MinValue
        {
            set => mRENVETOOnWaveSeekBar.SetMinValue(value);
        }

        public int Progress
        {
            get => mRENVETOOnWaveSeekBar.Progress;
            set => mRENVETOOnWaveSeekBar.Progress = value;
        }

        public uint ProgressTextColor
        {
            set
            {
                // Bits 16 to 23 hold the red channel, which Argb receives in its red slot.
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                // Integer division keeps green in range. For example, 0x40A0B0C0 / 256 = 0x40A0B0,
                // and the remainder by 256 leaves 0xB0.
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                // The double division leaves a fraction that the byte cast drops. For example,
                // 0x40A0B0C0 / 16777216 is about 64.63, so alpha is 64 (0x40).
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mRENVETOOnWaveSeekBar.SetProgressTextColor(Color.Argb(alpha, red, green, blue));
            }
        }

        public int ProgressTextSize
        {
            set => mRENVETOOnWaveSeekBar.SetProgressTextSize(value);
        }

        public bool IsClickable
        {
            set => mRENVETOOnWaveSeekBar.SetIsClickable(value);
        }

        public bool IsProgressTextShow
        {
            set => mRENVETOOnWaveSeekBar.SetProgressTextShow(value);
        }

        public int CornerRadius
        {
            set => mRENVETOOnWaveSeekBar.SetCornerRadius(value);
        }

        /// <summary>
        /// Builds a two-colour gradient. For example, 0xFF0000FF and 0xFFFF0000 become opaque blue
        /// and opaque red.
        /// </summary>
        public void SetProgressBarColors(uint startColor, uint endColor)
        {
            var red = (byte)(startColor / Math.Pow(256, 2) % 256);
            var green = (byte)(startColor / 256 % 256);
            var blue = (byte)(startColor % 256);
            var alpha = (byte)(startColor / Math.Pow(256, 3) % 256);

            var startColor2 = Color.Argb(alpha, red, green, blue);



            var red2 = (byte)(endColor / Math.Pow(256, 2) % 256);
            var green2 = (byte)(endColor / 256 % 256);
            var blue2 = (byte)(endColor % 256);
            var alpha2 = (byte)(endColor / Math.Pow(256, 3) % 256);

            var endColor2 = Color.Argb(alpha2, red2, green2, blue2);

            // The conversion to int keeps the ARGB bits. Opaque colours become negative ints.
            var colorArray = new int[] { startColor2, endColor2 };

            mRENVETOOnWaveSeekBar.SetProgressBarColors(colorArray);
            // PostInvalidate queues a redraw and may be called off the UI thread, so the new
            // gradient appears without waiting for another change.
            mRENVETOOnWaveSeekBar.PostInvalidate();
        }

        public int NowProgressY
        {
            // The widget's float position is truncated toward zero.
            get => (int)mRENVETOOnWaveSeekBar.ProgressY;
        }

        public bool IsOffline
        {
            set => mRENVETOOnWaveSeekBar.SetOffline(value);
        }

        public uint OfflineProgressBarColor
        {
            set
            {
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mRENVETOOnWaveSeekBar.SetProgressBarOfflineColors(Color.Argb(alpha, red, green, blue));
            }
        }

        public bool IsThumbBtnShow
        {
            set => mRENVETOOnWaveSeekBar.SetThumbBtnShow(value);
        }

        public int ThumbBtnHeight
        {
            set => mRENVETOOnWaveSeekBar.SetThumbBtnHeight(value);
        }

        public uint ThumbBtnColor
        {
            set
            {
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                // Uses the same unpacking as the other colour setters, so 0x80FFFFFF gives roughly
                // half-transparent white.
                mRENVETOOnWaveSeekBar.SetThumbBtnColor(Color.Argb(alpha, red, green, blue));
            }
        }

        public uint WaveBackgroundColor
        {
            set
            {
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mRENVETOOnWaveSeekBar.SetWaveBackgroundColor(Color.Argb(alpha, red, green, blue));
            }
        }
            
        #region 内部控件
        public class OnProgressChangeListener : Java.Lang.Object, RENVETOOnWaveSeekBar.IOnProgressChangeListener
        {
            WaveSeekBarOn _WaveSeekBar;

            public OnProgressChangeListener(WaveSeekBarOn view)
            {
                _WaveSeekBar = view;
            }

            public void OnProgressChanged(RENVETOOnWaveSeekBar p0, int p1, bool p2)
            {
                // The passed progress and user flag are ignored, and the value comes from the
                // widget.
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETOOnWaveSeekBar p0)
            {
                // Always true, since it only marks that a drag has begun.
                _WaveSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETOOnWaveSeekBar p0)
            {
                // Raising progress before stop means a handler on the progress event alone still
                // receives the released value.
                _WaveSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
                _WaveSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
        #endregion
    }
}
