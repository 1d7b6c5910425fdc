/*
 * Wraps a native curtain seek bar in the shared BaseSeekBar. The constructor creates the widget on
 * the current activity, stores it as AndroidView and registers a nested listener. That listener
 * forwards widget progress and touch callbacks to the three public handler fields. Setters pass
 * values straight to the widget, with packed 0xAARRGGBB colours split into channels first.
 * NowProgressX exposes the widget's current horizontal progress position.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Com.Renveto.Widget;
using System;
using static Com.Renveto.Widget.HDLOACCurtainSeekBar;

namespace Shared
{
	public class CurtainSeekBar : BaseSeekBar
	{
		public EventHandler<int> OnProgressChangedEvent;
		public EventHandler<bool> OnStartTrackingTouchEvent;
		public EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		/// <summary>
		/// Typed view of the base AndroidView; it is null if AndroidView holds another widget type.
		/// </summary>
		private Com.Renveto.Widget.HDLOACCurtainSeekBar mHDLOACCurtainSeekBar
		{
			get { return AndroidView as Com.Renveto.Widget.HDLOACCurtainSeekBar; }
			set { AndroidView = value; }
		}

		public CurtainSeekBar() : base()
		{
			mHDLOACCurtainSeekBar = new Com.Renveto.Widget.HDLOACCurtainSeekBar(Application.Activity);

			mOnProgressChangeListener = new OnProgressChangeListener(this);
			mHDLOACCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
		}

		public string ProgressBarUnitSring
		{
			set
			{
				mHDLOACCurtainSeekBar.SetProgressBarUnitSring(value);
			}
		}

		public int MaxValue
		{
			set
			{
				mHDLOACCurtainSeekBar.SetMaxValue(value);
			}
		}

		public int MinValue
		{
			set
			{
				mHDLOACCurtainSeekBar.SetMinValue(value);
			}
		}

		public int Progress
		{
			get
			{
				return mHDLOACCurtainSeekBar.Progress;
			}
			set
			{
				mHDLOACCurtainSeekBar.Progress = value;
			}
		}

		public uint ProgressTextColor
		{
			set
			{
				byte r, g, b, a;
				// Channel split of a packed 0xAARRGGBB value: 0x00FFFFFF gives a=0, r=255, g=255,
				// b=255, which is fully transparent white.
				r = (byte)(value / 65536 % 256);
				g = (byte)(value / 256 % 256);
				b = (byte)(value % 256);
				a = (byte)(value / 16777216 % 256);

				mHDLOACCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
			}
		}

		public int ProgressTextSize { set => mHDLOACCurtainSeekBar.SetProgressTextSize(value); }

		public bool IsClickable
		{
			set
			{
				mHDLOACCurtainSeekBar.SetIsClickable(value);
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mHDLOACCurtainSeekBar.SetProgressTextShow(value);
			}
		}

		public bool IsOffline
        {
            set
            {
				mHDLOACCurtainSeekBar.SetOffline(value);
			}
        }

		public int NowProgressX
        {
			get
            {
				// Int cast of the widget's ProgressX, dropping any fraction.
				return (int)mHDLOACCurtainSeekBar.ProgressX;
            }
        }

		public class OnProgressChangeListener : Java.Lang.Object, Com.Renveto.Widget.HDLOACCurtainSeekBar.IOnProgressChangeListener
		{
			CurtainSeekBar _CurtainSeekBar;

			public OnProgressChangeListener(CurtainSeekBar view)
			{
				_CurtainSeekBar = view;
			}

			public void OnProgressChanged(HDLOACCurtainSeekBar p0, int p1, bool p2)
			{
				// Every change is forwarded with no delay check; the value is read from
				// p0.Progress, not from p1.
				_CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
			}

			public void OnStartTrackingTouch(HDLOACCurtainSeekBar p0)
			{
				_CurtainSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public void OnStopTrackingTouch(HDLOACCurtainSeekBar p0)
			{
				// The change is raised before the stop event, so both handlers receive the final
				// value.
				_CurtainSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
				_CurtainSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
			}
		}
	}
}
