/*
 * Wraps a native roll-curtain seek bar in the shared BaseSeekBar. The constructor creates the
 * widget on the current activity, stores it as AndroidView and registers a nested listener. That
 * listener turns widget callbacks into calls on the three public handler fields. Setters pass
 * their values straight through, and colours arrive packed as 0xAARRGGBB and are split into
 * channels. NowProgressY exposes the widget's current vertical progress position.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Com.Renveto.Widget;
using System;
using static Com.Renveto.Widget.RENVETORollCurtainSeekBar;

namespace Shared
{
	public class CurtainRollSeekBar : BaseSeekBar
	{
		public EventHandler<int> OnProgressChangedEvent;
		public EventHandler<bool> OnStartTrackingTouchEvent;
		public EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		/// <summary>
		/// Typed view of the base AndroidView; it is null if AndroidView holds another widget type.
		/// </summary>
		private Com.Renveto.Widget.RENVETORollCurtainSeekBar mRENVETORollCurtainSeekBar
		{
			get { return AndroidView as Com.Renveto.Widget.RENVETORollCurtainSeekBar; }
			set { AndroidView = value; }
		}

		public CurtainRollSeekBar() : base()
		{
			mRENVETORollCurtainSeekBar = new Com.Renveto.Widget.RENVETORollCurtainSeekBar(Application.Activity);

			mOnProgressChangeListener = new OnProgressChangeListener(this);
			mRENVETORollCurtainSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
		}

		public string ProgressBarUnitSring
		{
			set
			{
				mRENVETORollCurtainSeekBar.SetProgressBarUnitSring(value);
			}
		}

		public int MaxValue
		{
			set
			{
				mRENVETORollCurtainSeekBar.SetMaxValue(value);
			}
		}

		public int MinValue
		{
			set
			{
				mRENVETORollCurtainSeekBar.SetMinValue(value);
			}
		}

		public int Progress
		{
			get
			{
				return mRENVETORollCurtainSeekBar.Progress;
			}
			set
			{
				mRENVETORollCurtainSeekBar.Progress = value;
			}
		}

		public uint ProgressTextColor
		{
			set
			{
				byte r, g, b, a;
				// Channel split of a packed 0xAARRGGBB value: 0x80FF0000 gives a=128, r=255, g=0,
				// b=0.
				r = (byte)(value / 65536 % 256);
				g = (byte)(value / 256 % 256);
				b = (byte)(value % 256);
				a = (byte)(value / 16777216 % 256);

				mRENVETORollCurtainSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
			}
		}

		public int ProgressTextSize { set => mRENVETORollCurtainSeekBar.SetProgressTextSize(value); }

		public bool IsClickable
		{
			set
			{
				mRENVETORollCurtainSeekBar.SetIsClickable(value);
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mRENVETORollCurtainSeekBar.SetProgressTextShow(value);
			}
		}

		public bool IsOffline
        {
            set
            {
				mRENVETORollCurtainSeekBar.SetOffline(value);
			}
        }

		public int NowProgressY
		{
			get
			{
				// Int cast of the widget's ProgressY, dropping any fraction.
				return (int)mRENVETORollCurtainSeekBar.ProgressY;
			}
		}

		public class OnProgressChangeListener : Java.Lang.Object, Com.Renveto.Widget.RENVETORollCurtainSeekBar.IOnProgressChangeListener
		{
			CurtainRollSeekBar _CurtainRollSeekBar;

			public OnProgressChangeListener(CurtainRollSeekBar view)
			{
				_CurtainRollSeekBar = view;
			}

			public void OnProgressChanged(RENVETORollCurtainSeekBar p0, int p1, bool p2)
			{
				// Every change is forwarded here with no delay check. The value comes from
				// p0.Progress, and the sender is this listener.
				_CurtainRollSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
			}

			public void OnStartTrackingTouch(RENVETORollCurtainSeekBar p0)
			{
				_CurtainRollSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public void OnStopTrackingTouch(RENVETORollCurtainSeekBar p0)
			{
				// The change is raised again before the stop event, so both handlers see the final
				// value.
				_CurtainRollSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
				_CurtainRollSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
			}
		}
	}
}
