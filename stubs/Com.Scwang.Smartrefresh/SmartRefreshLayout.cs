// Stand-in of com.scwang.smartrefresh.layout: a layout whose content is its first child. A pull
// down, while the content is at its top, of more than the header's height (or AutoRefresh) enters
// Refreshing and calls the listener's OnRefresh; FinishRefresh ends it. The classic header shows
// the state as its text.
using System;
using Android.Content;
using Android.Views;
using Com.Scwang.Smartrefresh.Layout.Api;
using Com.Scwang.Smartrefresh.Layout.Constant;

namespace Com.Scwang.Smartrefresh.Layout.Constant
{
    public enum RefreshState { None, PullDownToRefresh, ReleaseToRefresh, Refreshing, RefreshFinish }
}

namespace Com.Scwang.Smartrefresh.Layout.Api
{
    public interface IRefreshLayout : Android.Runtime.IJavaObject { }
    public interface IRefreshHeader : Android.Runtime.IJavaObject { void OnStateChanged(IRefreshLayout layout, RefreshState oldState, RefreshState newState); }
}

namespace Com.Scwang.Smartrefresh.Layout.Listener
{
    public interface IOnRefreshListener : Android.Runtime.IJavaObject { void OnRefresh(IRefreshLayout p0); }
}

namespace Com.Scwang.Smartrefresh.Layout.Header
{
    public class ClassicsHeader : Android.Widget.TextView, IRefreshHeader
    {
        public ClassicsHeader(Context context) : base(context) { Visibility = ViewStates.Gone; }
        public bool EnableLastTime { get; private set; } = true;
        /// <summary>
        /// Only stores the flag, so this header never shows a last-update time, which the library's
        /// ClassicsHeader adds under its title.
        /// </summary>
        public ClassicsHeader SetEnableLastTime(bool enable) { EnableLastTime = enable; return this; }
        public void OnStateChanged(IRefreshLayout layout, RefreshState oldState, RefreshState newState)
        {
            Text = newState == RefreshState.PullDownToRefresh ? "Pull down to refresh" : newState == RefreshState.ReleaseToRefresh ? "Release to refresh"
                : newState == RefreshState.Refreshing ? "Refreshing..." : newState == RefreshState.RefreshFinish ? "Refresh complete" : "";
            Visibility = newState == RefreshState.None ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}

namespace Com.Scwang.Smartrefresh.Layout
{
    public class SmartRefreshLayout : Android.Widget.FrameLayout, IRefreshLayout
    {
        IRefreshHeader header;
        Listener.IOnRefreshListener listener;
        float downY;
        bool pulling;
        public SmartRefreshLayout(Context context) : base(context) { }
        public RefreshState State { get; private set; }
        int HeaderHeight => (int)(60 * Host.Density);
        public SmartRefreshLayout SetRefreshHeader(IRefreshHeader h)
        {
            if (header is View old) RemoveView(old);
            header = h;
            if (h is View v) AddView(v, new LayoutParams(LayoutParams.MatchParent, HeaderHeight));
            return this;
        }
        public SmartRefreshLayout SetOnRefreshListener(Listener.IOnRefreshListener l) { listener = l; return this; }
        void SetState(RefreshState s)
        {
            var old = State; State = s;
            if (old != s) header?.OnStateChanged(this, old, s);
        }
        public bool AutoRefresh()
        {
            if (State == RefreshState.Refreshing) return false;
            SetState(RefreshState.Refreshing);
            listener?.OnRefresh(this);
            return true;
        }
        public SmartRefreshLayout FinishRefresh()
        {
            // Goes from RefreshFinish to None at once, with none of the delay or closing animation
            // the library gives.
            if (State == RefreshState.Refreshing) { SetState(RefreshState.RefreshFinish); SetState(RefreshState.None); }
            return this;
        }
        View Content { get { for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) != header as View) return GetChildAt(i); return null; } }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Down) { downY = ev.GetY(); pulling = false; }
            else if (ev.Action == MotionEventActions.Move && State != RefreshState.Refreshing && !(Content?.CanScrollVertically(-1) ?? false)
                && ev.GetY() - downY > ViewConfiguration.Get(Context).ScaledTouchSlop)
                pulling = true;
            return pulling;
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down: downY = e.GetY(); return true;
                case MotionEventActions.Move:
                    if (State == RefreshState.Refreshing) break;
                    float pulled = e.GetY() - downY;
                    // Only the header's state and text follow the finger; the library also drags
                    // the header and content down.
                    SetState(pulled > HeaderHeight ? RefreshState.ReleaseToRefresh : pulled > 0 ? RefreshState.PullDownToRefresh : RefreshState.None);
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (State == RefreshState.ReleaseToRefresh) AutoRefresh();
                    else if (State == RefreshState.PullDownToRefresh) SetState(RefreshState.None);
                    pulling = false;
                    break;
            }
            return true;
        }
    }
}
