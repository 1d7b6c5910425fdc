/*
 * Wraps the native arc-shaped seek bar. The constructor creates the widget on the current activity
 * and attaches a listener. Setters push range, widths, angles and colours to the widget, and the
 * listener re-raises touch and progress callbacks as C# events. Every colour setter splits a
 * packed 0xAARRGGBB uint into bytes and rebuilds an Android Color, so the high byte is alpha.
 * Unlike the curtain and wave bars, ending a drag raises only the stop event, not a final progress
 * event.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Com.Renveto.Widget;

namespace Shared
{
    /// <summary>
    /// Wraps the native RENVETODiyArcSeekBar widget and re-raises its listener callbacks as C# events.
    /// </summary>
    public class DiyArcSeekBar : View
    {
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;

        /// <summary>
        /// Backed by the base view's AndroidView, so the widget created in the constructor is the
        /// one the base view exposes.
        /// </summary>
        RENVETODiyArcSeekBar mRENVETODiyArcSeekBar
        {
            get { return AndroidView as RENVETODiyArcSeekBar; }
            set { AndroidView = value; }
        }

        public DiyArcSeekBar() : base()
        {
            mRENVETODiyArcSeekBar = new RENVETODiyArcSeekBar(Shared.Application.Activity);

            // Handlers are read from the event fields when a callback fires, so subscribers added
            // later are still called.
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mRENVETODiyArcSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);

        }

        public int MaxValue
        {
            set => mRENVETODiyArcSeekBar.SetMaxValue(value);
        }

        public int MinValue
        {
            set => mRENVETODiyArcSeekBar.SetMinValue(value);
        }

        public int Progress
        {
            get => mRENVETODiyArcSeekBar.Progress;
            set => mRENVETODiyArcSeekBar.Progress = value;
        }

        public uint ArcColor
        {
            set
            {
                // Bits 16 to 23 hold the red channel, which Argb takes in its red slot.
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                // Integer division keeps this in uint. For example, 0x80FF0000 / 256 = 0x80FF00,
                // and the remainder by 256 leaves 0x00 for green.
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                // Color.Argb packs the four bytes back into one Android colour in the same channel
                // order as the input.
                mRENVETODiyArcSeekBar.SetArcColor(Color.Argb(alpha, red, green, blue));
            }
        }

        public uint ProgressBarColor
        {
            set
            {
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mRENVETODiyArcSeekBar.SetProgressBarColor(Color.Argb(alpha, red, green, blue));
            }
        }

        public int ArcWidth
        {
            set => mRENVETODiyArcSeekBar.SetArcWidth(value);
        }

        public bool IsClickable
        {
            set => mRENVETODiyArcSeekBar.SetIsClickable(value);
        }

        /// <summary>
        /// Builds a two-stop gradient for the progress bar. Each uint is unpacked as 0xAARRGGBB, so
        /// 0xFF00FF00 becomes opaque green and 0x0000FF00 fully transparent green.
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

            // The conversion keeps the bit pattern, so an opaque colour becomes a negative int. That is
            // how Android packs ARGB colours.
            var colorArray = new int[] { startColor2, endColor2 };

            mRENVETODiyArcSeekBar.SetProgressBarColors(colorArray);
        }

        public int OpenAngle
        {
            set => mRENVETODiyArcSeekBar.SetOpenAngle(value);
        }

        public int SeekBarPadding
        {
            set => mRENVETODiyArcSeekBar.SetSeekBarPadding(value);
        }

        public int ThumbImageHeight
        {
            set => mRENVETODiyArcSeekBar.SetThumbImgBtnWidth(value);
        }

        private string thumbImagePath;
        public string ThumbImagePath
        {
            get => thumbImagePath;
            set
            {
                // The path is stored before the image is loaded, so the getter returns it even
                // when no bitmap reached the widget.
                thumbImagePath = value;
                var image = getDrawable(thumbImagePath);
                // A missing drawable or bitmap leaves the current thumb image unchanged.
                if (image == null) return;
                var bd = (BitmapDrawable)image;
                if (bd == null) return;
                var bm = bd.Bitmap;
                if (bm == null) return;
                mRENVETODiyArcSeekBar.SetThumbImgBtnImg(bm);
            }
        }

        public bool IsOffline
        {
            set => mRENVETODiyArcSeekBar.SetOffline(value);
        }

        public uint OfflineProgressBarColor
        {
            set
            {
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mRENVETODiyArcSeekBar.SetProgressBarOfflineColors(Color.Argb(alpha, red, green, blue));
            }
        }

        public bool IsThumbImgBtnShow
        {
            set => mRENVETODiyArcSeekBar.SetThumbImgBtnShow(value);
        }


        #region 内部控件
        public class OnProgressChangeListener : Java.Lang.Object, RENVETODiyArcSeekBar.IOnProgressChangeListener
        {
            DiyArcSeekBar _DiyArcSeekBar;

            public OnProgressChangeListener(DiyArcSeekBar view)
            {
                _DiyArcSeekBar = view;
            }

            /// <summary>
            /// The widget is asked for its progress instead of using the passed value, and the flag
            /// is dropped.
            /// </summary>
            public void OnProgressChanged(RENVETODiyArcSeekBar p0, int p1, bool p2)
            {
                _DiyArcSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(RENVETODiyArcSeekBar p0)
            {
                // The start event always carries true and only signals that a drag began.
                _DiyArcSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(RENVETODiyArcSeekBar p0)
            {
                // Only the stop event fires here, carrying the value at release.
                _DiyArcSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
        #endregion
    }
}
