/*
 * Wraps a native gesture-lock pattern view in the shared View. The constructor creates the widget
 * on the current activity, stores it as AndroidView and registers a nested listener. When the user
 * finishes drawing a pattern, the listener passes the selected sequence and its count to
 * OnLockVerifyEvent. The caller then reports the check result through showCorrectStatus. The
 * colour setters take packed 0xAARRGGBB values and style the normal, matched and unmatched states.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Com.Renveto.Widget.Gesturelock;
using System;
using static Com.Renveto.Widget.Gesturelock.GestureLockView;

namespace Shared
{
	public class GestureLockView : View
	{
		private GestureLockView.OnLockVerifyListener mOnLockVerifyListener;

		private Com.Renveto.Widget.Gesturelock.GestureLockView mRENVETOGestureLockView
		{
			get { return AndroidView as Com.Renveto.Widget.Gesturelock.GestureLockView; }
			set { AndroidView = value; }
		}

		public GestureLockView() : base()
		{
			mRENVETOGestureLockView = new Com.Renveto.Widget.Gesturelock.GestureLockView(Application.Activity);

			mOnLockVerifyListener = new GestureLockView.OnLockVerifyListener(this);
			mRENVETOGestureLockView.SetOnLockVerifyListener(mOnLockVerifyListener);
        }

		public void setinvalidate()
		{
			// Invalidate must be called on the UI thread, unlike PostInvalidate.
			mRENVETOGestureLockView.Invalidate();
		}

        public uint LockViewCorrectColor
        {
            set
            {
                byte r, g, b, a;
                // Packed 0xAARRGGBB split: 0xFF00C853 gives a=255, r=0, g=200, b=83.
                r = (byte)(value / 65536 % 256);
                g = (byte)(value / 256 % 256);
                b = (byte)(value % 256);
                a = (byte)(value / 16777216 % 256);

                // One colour serves both for the path while it is being drawn and for a matched
                // result.
                mRENVETOGestureLockView.SetMatchedPathColor(Android.Graphics.Color.Argb(a, r, g, b));
                mRENVETOGestureLockView.SetTouchedPathColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        public uint LockViewErrorColor
        {
            set
            {
                byte r, g, b, a;
                r = (byte)(value / 65536 % 256);
                g = (byte)(value / 256 % 256);
                b = (byte)(value % 256);
                a = (byte)(value / 16777216 % 256);

                mRENVETOGestureLockView.SetUnmatchedPathColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        public uint LockViewNormalColor
        {
            set
            {
                byte r, g, b, a;
                r = (byte)(value / 65536 % 256);
                g = (byte)(value / 256 % 256);
                b = (byte)(value % 256);
                a = (byte)(value / 16777216 % 256);

                mRENVETOGestureLockView.SetBorderColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }

        /// <summary>
        /// Receives the selected sequence string and the selection count after each finished
        /// gesture.
        /// </summary>
        public Action<string, int> OnLockVerifyEvent;

        public class OnLockVerifyListener : Java.Lang.Object, Com.Renveto.Widget.Gesturelock.GestureLockView.IOnLockVerifyListener
		{
			GestureLockView _GestureLockView;

			public OnLockVerifyListener(GestureLockView view)
			{
				_GestureLockView = view;
			}

			public void OnGestureFinished(string selectNumStr, int selectCount)
			{
                _GestureLockView.OnLockVerifyEvent?.Invoke(selectNumStr, selectCount);
			}

            /// <summary>
            /// Single selections during a gesture raise nothing; only the finished gesture is
            /// forwarded.
            /// </summary>
            public void OnGestureSelected(int p0)
            {

            }
        }

        //显示成功失败状态
        public void showCorrectStatus(bool isTrue)
        {
            // The bool is mapped to the Java Boolean constants because the widget takes a Java
            // Boolean object.
            if (isTrue)
            {
                mRENVETOGestureLockView.SetLockViewMatchedState(Java.Lang.Boolean.True);
            }
            else
            {
                mRENVETOGestureLockView.SetLockViewMatchedState(Java.Lang.Boolean.False);
            }
        }

        public void SetSolidType(bool isTrue)
        {
            mRENVETOGestureLockView.SetSolidType(isTrue);
        }
    }
}
