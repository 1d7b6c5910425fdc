/*
 * Hosts a native Android TimePicker inside the shared View model and exposes hour and minute as
 * ints. It also raises managed callbacks for touch down, touch up and size changes on the native
 * widget. The hour and minute properties box and unbox through Java.Lang.Integer on each access.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Shared
{
    public class TimeView : View
    {
        internal AndroidTimePicker currentAndroidTimePicker
        {
            get
            {
                return AndroidView as AndroidTimePicker;
            }
            set
            {
                AndroidView = value;
            }
        }
        public int Hour
        {
            get
            {
                // Unboxes the Java Integer the picker returns; the hour is in the 24-hour form
                // that Android's TimePicker keeps.
                return currentAndroidTimePicker.CurrentHour.IntValue();
            }
            set
            {
                currentAndroidTimePicker.CurrentHour = new Java.Lang.Integer(value);
            }
        }
        public int Minute
        {
            get
            {
                return currentAndroidTimePicker.CurrentMinute.IntValue();
            }
            set
            {
                currentAndroidTimePicker.CurrentMinute = new Java.Lang.Integer(value);
            }
        }
        public TimeView()
            : base()
        {
            currentAndroidTimePicker = new AndroidTimePicker(Application.Activity);
        }

        internal class AndroidTimePicker : Android.Widget.TimePicker
        {
            public AndroidTimePicker(Context context)
                : base(context)
            {
            }

            public AndroidTimePicker(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
            }

            /// <summary>
            /// Used by the runtime when wrapping an existing Java TimePicker instance.
            /// </summary>
            protected AndroidTimePicker(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public AndroidTimePicker(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
            {
            }

            public Action<AndroidTimePicker, MouseEventArgs> MouseUPEventHandler;
            public Action<AndroidTimePicker, MouseEventArgs> MouseDownEventHandler;
            public Action<AndroidTimePicker, Size> SizeChangeEventHandler;
            public override bool OnTouchEvent(MotionEvent e)
            {
                // Only exact Down and Up actions raise callbacks, with coordinates relative to the
                // picker. Moves and cancels reach only the base handler, whose result is returned
                // so the picker's own handling is kept.
                if (e.Action == MotionEventActions.Down && null != MouseDownEventHandler)
                {
                    MouseDownEventHandler(this, new MouseEventArgs()
                    {
                        X = e.GetX(),
                        Y = e.GetY()
                    });
                }
                else if (e.Action == MotionEventActions.Up && null != MouseUPEventHandler)
                {
                    MouseUPEventHandler(this, new MouseEventArgs()
                    {
                        X = e.GetX(),
                        Y = e.GetY()
                    });
                }
                return base.OnTouchEvent(e);
            }

            public override Android.Views.ViewGroup.LayoutParams LayoutParameters { get => base.LayoutParameters; set
                {
                    // The old params are read before they are replaced so the size can be
                    // compared.
                    var oldLayoutParameters = base.LayoutParameters;
                    base.LayoutParameters = value;
                    // The size event fires on the first assignment and whenever width or height
                    // changes; reassigning the same size raises nothing. Width and height may be
                    // Android's negative MATCH_PARENT or WRAP_CONTENT values rather than pixels.
                    if (null == oldLayoutParameters || oldLayoutParameters.Width != value.Width || oldLayoutParameters.Height !=value.Height)
                    {
                        SizeChangeEventHandler?.Invoke(this, new Size(LayoutParameters.Width, LayoutParameters.Height));
                    }
                }
            }
        }
    }
}
