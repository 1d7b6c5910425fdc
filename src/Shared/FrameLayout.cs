/*
 * Connects the shared view tree to Android layouts. The public FrameLayout creates an
 * AndroidFrameLayout tied to itself and uses it as both its viewGroup and realViewGroup; the
 * internal constructor wraps a layout that already exists. AndroidFrameLayout and
 * AndroidLinearLayout hand every touch they receive to their shared View's TouchEvent and pass
 * disallow-intercept requests up to their parent.
 */
using Java.Lang.Reflect;
using Android.Runtime;
using Android.Widget;
using Android.Graphics.Drawables;

namespace Shared
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout()
        {
            viewGroup = new AndroidFrameLayout(Application.Activity, this);
            realViewGroup = viewGroup;
        }

        internal FrameLayout(Android.Widget.FrameLayout frameLayout)
        {
            viewGroup = frameLayout;
            realViewGroup = viewGroup;
        }
    }

    class AndroidFrameLayout : Android.Widget.FrameLayout
    {
        View _view;
        public AndroidFrameLayout(Android.Content.Context context, View view) : base(context)
        {
            _view = view;
        }

        bool disallowIntercept = false;
        public override bool OnTouchEvent(Android.Views.MotionEvent e)
        {
            base.OnTouchEvent(e);
            _view?.TouchEvent(e);
            // Returning true claims the gesture, so the layout keeps receiving Move and Up after
            // Down even when the base handling would decline it.
            return true;
        }

        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            // The flag also goes to the parent so that ancestors further up stop intercepting as
            // well.
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

    }

    class AndroidLinearLayout : Android.Widget.LinearLayout
    {
        View _view;
        public AndroidLinearLayout(Android.Content.Context context, View view) : base(context)
        {
            _view = view;
        }

        bool disallowIntercept = false;
        public override bool OnTouchEvent(Android.Views.MotionEvent e)
        {
            base.OnTouchEvent(e);
            _view?.TouchEvent(e);
            return true;
        }

        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            // Logs the layout type, its current height and the flag on every request.
            RENVETOUtils.WriteLine($"{GetType()} Height->{Height} RequestDisallowInterceptTouchEvent->{disallowIntercept}");
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
    }
}
