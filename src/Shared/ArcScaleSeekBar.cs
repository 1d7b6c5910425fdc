/*
 * Wraps a native arc-shaped scale seek bar in the shared BaseSeekBar, so shared code can drive it
 * with plain values. The constructor creates the native widget on the current activity, stores it
 * as the base AndroidView and registers a nested listener. Touch and progress callbacks from the
 * widget then flow through that listener into the three public handler fields. Most properties are
 * set-only and pass straight to the widget. Colours arrive as packed 0xAARRGGBB integers and are
 * split into channels before they are applied.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Com.Renveto.Widget;
using System;
using static Com.Renveto.Widget.RENVETOArcScaleSeekBar;

namespace Shared
{
	public class ArcScaleSeekBar : BaseSeekBar
	{
		public EventHandler<int> OnProgressChangedEvent;
		public EventHandler<bool> OnStartTrackingTouchEvent;
		public EventHandler<int> OnStopTrackingTouchEvent;

		private OnProgressChangeListener mOnProgressChangeListener;

		/// <summary>
		/// Typed view of the base AndroidView; the as cast yields null if AndroidView holds any
		/// other widget type.
		/// </summary>
		private Com.Renveto.Widget.RENVETOArcScaleSeekBar mRENVETOArcScaleSeekBar
		{
			get { return AndroidView as Com.Renveto.Widget.RENVETOArcScaleSeekBar; }
			set { AndroidView = value; }
		}

		public ArcScaleSeekBar() : base()
		{
			mRENVETOArcScaleSeekBar = new Com.Renveto.Widget.RENVETOArcScaleSeekBar(Application.Activity);

			mOnProgressChangeListener = new OnProgressChangeListener(this);
			mRENVETOArcScaleSeekBar.SetOnProgressChangeListener(mOnProgressChangeListener);
		}

		public string ProgressBarUnitSring
		{
			set
			{
				mRENVETOArcScaleSeekBar.SetProgressBarUnitSring(value);
			}
		}

		public int MaxValue
		{
			set
			{
				mRENVETOArcScaleSeekBar.SetMaxValue(value);
			}
		}

		public int MinValue
		{
			set
			{
				mRENVETOArcScaleSeekBar.SetMinValue(value);
			}
		}

		public int Progress
		{
			get
			{
				return mRENVETOArcScaleSeekBar.Progress;
			}
			set
			{
				mRENVETOArcScaleSeekBar.Progress = value;
			}
		}

		public uint ProgressTextColor
		{
			set
			{
				byte r, g, b, a;
				// Splits a packed 0xAARRGGBB value into channels, e.g. 0xFF3366CC gives a=255,
				// r=51, g=102, b=204.
				r = (byte)(value / 65536 % 256);
				g = (byte)(value / 256 % 256);
				b = (byte)(value % 256);
				a = (byte)(value / 16777216 % 256);

				mRENVETOArcScaleSeekBar.SetProgressTextColor(Android.Graphics.Color.Argb(a, r, g, b));
			}
		}

		public int ProgressTextSize { set => mRENVETOArcScaleSeekBar.SetProgressTextSize(value); }

		public bool IsClickable
		{
			set
			{
				mRENVETOArcScaleSeekBar.SetIsClickable(value);
			}
		}

		public bool IsProgressTextShow
		{
			set
			{
				mRENVETOArcScaleSeekBar.SetProgressTextShow(value);
			}
		}

		public void SetProgressBarColors(uint startColor,uint endColor)
        {
			byte r1, g1, b1, a1, r2, g2, b2, a2;
			r1 = (byte)(startColor / 65536 % 256);
			g1 = (byte)(startColor / 256 % 256);
			b1 = (byte)(startColor % 256);
			a1 = (byte)(startColor / 16777216 % 256);

			Color color1 = Android.Graphics.Color.Argb(a1, r1, g1, b1);

			r2 = (byte)(endColor / 65536 % 256);
			g2 = (byte)(endColor / 256 % 256);
			b2 = (byte)(endColor % 256);
			a2 = (byte)(endColor / 16777216 % 256);

			Color color2 = Android.Graphics.Color.Argb(a2, r2, g2, b2);

			mRENVETOArcScaleSeekBar.SetStartColor(color1);
			mRENVETOArcScaleSeekBar.SetEndColor(color2);
			// Requests a redraw so both new gradient ends are shown; PostInvalidate may be called
			// off the UI thread.
			mRENVETOArcScaleSeekBar.PostInvalidate();
		}

        public bool IsOffline
        {
            set
            {
				mRENVETOArcScaleSeekBar.SetOffline(value);
			}
        }

		public class OnProgressChangeListener : Java.Lang.Object, Com.Renveto.Widget.RENVETOArcScaleSeekBar.IOnProgressChangeListener
		{
			ArcScaleSeekBar _ArcScaleSeekBar;

			public OnProgressChangeListener(ArcScaleSeekBar view)
			{
				_ArcScaleSeekBar = view;
			}

			public void OnProgressChanged(RENVETOArcScaleSeekBar p0, int p1, bool p2)
			{				
				// While the base delay check returns true, changes are dropped. The reported value
				// is read from the widget rather than from p1, and the sender is this listener
				// rather than the seek bar.
				if (_ArcScaleSeekBar.IsProgressChangeDelay()) return;
				_ArcScaleSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
			}

			public void OnStartTrackingTouch(RENVETOArcScaleSeekBar p0)
			{
				_ArcScaleSeekBar.OnStartTrackingTouchEvent?.Invoke(this, true);
			}

			public void OnStopTrackingTouch(RENVETOArcScaleSeekBar p0)
			{
				// A change is raised before the stop event, so subscribers get the final value
				// even when changes during the drag were dropped by the delay check.
				_ArcScaleSeekBar.OnProgressChangedEvent?.Invoke(this, p0.Progress);
				_ArcScaleSeekBar.OnStopTrackingTouchEvent?.Invoke(this, p0.Progress);
			}
		}
	}
}
