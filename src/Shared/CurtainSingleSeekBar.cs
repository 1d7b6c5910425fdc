/*
 * Wraps the native single-curtain seek bar as a shared-layer view. The constructor creates the
 * native widget on the current activity and registers a nested listener. Property setters forward
 * range and styling to the widget, and the listener turns native callbacks into the three C#
 * events. Colours arrive as packed 0xAARRGGBB uints and are split into channels before they reach
 * the widget. Events are raised with the listener as sender, not this wrapper.
 */
using System;
using Android.Graphics;
using Com.Renveto.Widget;

namespace Shared
{
    public class CurtainSingleSeekBar : BaseSeekBar
    {
        public EventHandler<int> OnProgressChangedEvent;
        public EventHandler<bool> OnStartTrackingTouchEvent;
        public EventHandler<int> OnStopTrackingTouchEvent;

        private OnProgressChangeListener mOnProgressChangeListener;

        /// <summary>
        /// Stored in the base view's AndroidView slot, so the getter returns null if AndroidView
        /// holds some other type.
        /// </summary>
        HDLOACSingleCurtainSeekBar mHDLOACSingleCurtainSeekBar
        {
            get { return AndroidView as HDLOACSingleCurtainSeekBar; }
            set { AndroidView = value; }
        }

        public CurtainSingleSeekBar() : base()
        {
            mHDLOACSingleCurtainSeekBar = new HDLOACSingleCurtainSeekBar(Shared.Application.Activity);

            // The listener keeps a reference to this wrapper and reads the event fields only when
            // a callback fires, so handlers attached after construction still run.
            mOnProgressChangeListener = new OnProgressChangeListener(this);
            mHDLOACSingleCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);

        }

        public string ProgressBarUnitSring
        {
            set => mHDLOACSingleCurtainSeekBar.SetProgressBarUnitSring(value);
        }

        public int MaxValue
        {
            set => mHDLOACSingleCurtainSeekBar.SetMaxValue(value);
        }

        public int MinValue
        {
            set => mHDLOACSingleCurtainSeekBar.SetMinValue(value);
        }

        public int Progress
        {
            get => mHDLOACSingleCurtainSeekBar.Progress;
            set => mHDLOACSingleCurtainSeekBar.Progress = value;
        }

        public uint ProgressTextColor
        {
            set
            {
                // For 0xFF336699 the double division by 65536 gives about 65331.4, the remainder
                // about 51.4, and the byte cast gives 51 (0x33). Green, blue and alpha come out as
                // 0x66, 0x99 and 0xFF.
                var red = (byte)(value / Math.Pow(256, 2) % 256);
                var green = (byte)(value / 256 % 256);
                var blue = (byte)(value % 256);
                var alpha = (byte)(value / Math.Pow(256, 3) % 256);

                mHDLOACSingleCurtainSeekBar.SetProgressTextColor(Color.Argb(alpha, red, green, blue));
            }
        }

        public int ProgressTextSize
        {
            set => mHDLOACSingleCurtainSeekBar.SetProgressTextSize(value);
        }

        public bool IsClickable
        {
            set => mHDLOACSingleCurtainSeekBar.SetIsClickable(value);
        }

        public bool IsProgressTextShow
        {
            set => mHDLOACSingleCurtainSeekBar.SetProgressTextShow(value);
        }

        public bool IsOffline
        {
            set => mHDLOACSingleCurtainSeekBar.SetOffline(value);
        }

        /// <summary>
        /// The horizontal progress position reported by the native widget, truncated to an int.
        /// </summary>
        public int NowProgressX
        {
            get => (int)mHDLOACSingleCurtainSeekBar.ProgressX;
        }

        public bool IsRightOpenStyle
        {
            set => mHDLOACSingleCurtainSeekBar.FromLeftToRightOpen = value;
        }


        #region 内部控件
        public class OnProgressChangeListener : Java.Lang.Object, HDLOACSingleCurtainSeekBar.IOnProgressChangeListener
        {
            CurtainSingleSeekBar _CurtainSeekBar;

            public OnProgressChangeListener(CurtainSingleSeekBar view)
            {
                _CurtainSeekBar = view;
            }

            public void OnProgressChanged(HDLOACSingleCurtainSeekBar p0, int p1, bool p2)
            {
                // The native value and flag arguments are ignored, and the progress is read again
                // from the widget.
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
            }

            public void OnStartTrackingTouch(HDLOACSingleCurtainSeekBar p0)
            {
                _CurtainSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
            }

            public void OnStopTrackingTouch(HDLOACSingleCurtainSeekBar p0)
            {
                // Ending a drag raises the progress event once more with the final value before
                // the stop event, so a progress handler alone sees the settled value.
                _CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
                _CurtainSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
            }
        }
        #endregion
    }
}
