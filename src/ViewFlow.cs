/*
 * Pages horizontally between child views placed one view-width apart. A horizontal drag moves
 * ScrollX. On release, a fast fling goes one page left or right, and a slower release settles on
 * the nearest page. The Scroller animates the snap, and ComputeScroll applies each frame; when the
 * animation ends it commits the page and steps Position by one, notifying the listener.
 * DispatchTouchEvent works with any enclosing ViewFlow so that a nested one keeps the gesture.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Shared;

public class ViewFlow : Android.Widget.FrameLayout
{
    /// <summary>
    /// Public page index, moved by SetSelection and postViewSwitched; it can differ from
    /// mCurrentScreen, which is the page the scroll offset is aligned to.
    /// </summary>
    private int position;

    public int Position
    {
        get { return position; }
    }

    private Android.Widget.Scroller scroller;
    private VelocityTracker mVelocityTracker;
    private float lastMotionX;
    private float lastMotionY;

    /// <summary>
    /// Fling threshold in pixels per second, compared on release with the velocity computed over a
    /// 1000 ms unit.
    /// </summary>
    private static int snapVelocity = 1000;
    private static int invalidScreen = -1;
    private static int touchStateRest = 0;
    private static int touchStateScrolling = 1;
    private int mTouchSlop;
    private int mMaximumVelocity;
    public bool ScrollEnabled = true;

    #region ViewSwitchListener

    public interface ViewSwitchListener
    {
        void onSwitched(Android.Views.View view, int position);
    }

    #endregion

    private int touchState = touchStateRest;
    private int mCurrentScreen;

    private ViewSwitchListener mViewSwitchListener;

    private int mLastScrollDirection;
    /// <summary>
    /// Starts at 0, not invalidScreen, so the first ComputeScroll commits screen 0 with direction
    /// 0, which changes nothing.
    /// </summary>
    private int mNextScreen;
    private PageLayout pageLayout;

    public ViewFlow(Context context, PageLayout view) : base(context)
    {
        pageLayout = view;
        init();
    }


    private void init()
    {
        scroller = new Android.Widget.Scroller(Context);
        ViewConfiguration configuration = ViewConfiguration.Get(Context);
        mTouchSlop = configuration.ScaledTouchSlop;
        mMaximumVelocity = configuration.ScaledMaximumFlingVelocity;
    }

    private ViewFlow childViewFlow
    {
        get
        {
            if (ChildCount > 0)
            {
                Android.Views.View child = GetChildAt(ChildCount - 1);

            }
            return null;
        }
    }

    private bool disallowInterceptTouchEvent = false;

    public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
    {
        base.RequestDisallowInterceptTouchEvent(disallowIntercept);
        // Recorded so that this view's own intercept and touch handlers refuse events while a
        // descendant has asked for that.
        disallowInterceptTouchEvent = disallowIntercept;
    }
    private bool isFirst = false;

    /// <summary>
    /// While true, both touch handlers decline every event; DispatchTouchEvent clears it on each
    /// Down, so it lasts at most for the rest of one gesture.
    /// </summary>
    public bool IsDelay = false;

    public override bool OnInterceptTouchEvent(MotionEvent ev)
    {
        if (disallowInterceptTouchEvent || IsDelay)
        {
            return false;
        }
        RENVETOUtils.WriteLine(string.Format("PageLayout->OnInterceptTouchEvent:{0}   {1}", Height, ev.Action));
        if (ChildCount == 0 || !ScrollEnabled) return false;

        if (mVelocityTracker == null)
        {
            mVelocityTracker = VelocityTracker.Obtain();
        }

        mVelocityTracker.AddMovement(ev);

        float x = ev.GetX();
        float y = ev.GetY();
        MotionEventActions actions = ev.Action;
        switch (actions)
        {
            case MotionEventActions.Down:

                // A touch during a snap stops it and jumps straight to the nearest page.
                // StartScroll leaves the scroller unfinished, so touchState below becomes
                // scrolling and the drag is taken without the slop test.
                if (!scroller.IsFinished)
                {
                    scroller.AbortAnimation();
                    snapToDestination(false);
                }

                lastMotionX = x;
                lastMotionY = y;
                touchState = scroller.IsFinished ? touchStateRest : touchStateScrolling;
                break;
            case MotionEventActions.Move:
                // A positive deltaX means the finger moved left, which scrolls toward later pages.
                // lastMotionX stays at the Down point until scrolling starts, so the delta builds
                // up across moves.
                int deltaX = (int)(lastMotionX - x);
                int deltaY = (int)(lastMotionY - y);
                // With slop 16 and Down at x=300, a move to 280 (deltaX 20) only clears isFirst. A
                // later move to 270 (deltaX 30) then starts scrolling.
                if (Math.Abs(deltaX) > mTouchSlop
                    && Math.Abs(deltaY) < Math.Abs(deltaX))
                {
                    if (!isFirst)
                    {
                        touchState = touchStateScrolling;
                    }
                    isFirst = false;
                }

                if (touchState == touchStateScrolling)
                {
                    lastMotionX = x;

                    int scrollX = base.ScrollX;
                    if (deltaX < 0)
                    {
                        // Clamps at the left edge: with scrollX 50 and deltaX -80, the view
                        // scrolls by max(-50, -80) = -50 and ends at offset 0.
                        if (scrollX > 0)
                        {
                            ScrollBy(Math.Max(-scrollX, deltaX), 0);
                        }
                    }
                    else if (deltaX > 0)
                    {
                        // The distance still left before the last child's right side, less padding
                        // and fading edge, reaches the view's right edge; capping the drag to it
                        // stops scrolling past the last page.
                        int rightEdge = GetChildAt(ChildCount - 1).Right - PaddingRight - HorizontalFadingEdgeLength - scrollX - base.Width;

                        if (rightEdge > 0)
                        {
                            ScrollBy(Math.Min(rightEdge, deltaX), 0);
                        }
                    }
                    // Returning true from intercept takes the gesture away from the children, so
                    // later events arrive at OnTouchEvent.
                    return true;
                }
                break;
            case MotionEventActions.Up:
                if (touchState == touchStateScrolling)
                {
                    // A unit of 1000 gives pixels per second, and a positive value is a rightward
                    // fling back one page. For example, 1500 on page 2 snaps to page 1, while 600
                    // goes to snapToDestination.
                    mVelocityTracker.ComputeCurrentVelocity(1000, mMaximumVelocity);
                    float velocityX = mVelocityTracker.XVelocity;
                    if (velocityX > snapVelocity && mCurrentScreen > 0)
                    {
                        snapToScreen(mCurrentScreen - 1);
                    }
                    else if (velocityX < -snapVelocity && mCurrentScreen < ChildCount - 1)
                    {
                        snapToScreen(mCurrentScreen + 1);
                    }
                    else
                    {
                        snapToDestination();
                    }

                    if (mVelocityTracker != null)
                    {
                        mVelocityTracker.Recycle();
                        mVelocityTracker = null;
                    }
                }
                touchState = touchStateRest;
                break;
            case MotionEventActions.Cancel:
                touchState = touchStateRest;
                break;
        }
        return false;
    }

    public override bool OnTouchEvent(MotionEvent e)
    {
        if (IsDelay || disallowInterceptTouchEvent)
        {
            return false;
        }

        RENVETOUtils.WriteLine(string.Format("PageLayout->OnTouchEvent:{0}   {1}", Height, e.Action));


        if (ChildCount == 0 || !ScrollEnabled) return false;

        if (mVelocityTracker == null)
        {
            mVelocityTracker = VelocityTracker.Obtain();
        }

        mVelocityTracker.AddMovement(e);

        float x = e.GetX();
        float y = e.GetY();
        MotionEventActions actions = e.Action;
        switch (actions)
        {
            case MotionEventActions.Down:

                if (!scroller.IsFinished)
                {
                    scroller.AbortAnimation();
                    snapToDestination(false);
                }

                lastMotionX = x;
                lastMotionY = y;
                touchState = scroller.IsFinished ? touchStateRest : touchStateScrolling;
                break;
            case MotionEventActions.Move:
                int deltaX = (int)(lastMotionX - x);
                int deltaY = (int)(lastMotionY - y);

                if (Math.Abs(deltaX) > mTouchSlop
                    && Math.Abs(deltaY) < Math.Abs(deltaX))
                {
                    if (!isFirst)
                    {
                        touchState = touchStateScrolling;
                    }
                    isFirst = false;
                }
                if (touchState == touchStateScrolling)
                {
                    lastMotionX = x;

                    int scrollX = base.ScrollX;
                    if (deltaX < 0)
                    {
                        if (scrollX > 0)
                        {
                            ScrollBy(Math.Max(-scrollX, deltaX), 0);
                        }
                    }
                    else if (deltaX > 0)
                    {
                        // Same cap as in OnInterceptTouchEvent, but measured against MeasuredWidth
                        // rather than Width.
                        int rightEdge = GetChildAt(ChildCount - 1).Right - PaddingRight - HorizontalFadingEdgeLength - scrollX - screenWidth;

                        if (rightEdge > 0)
                        {
                            ScrollBy(Math.Min(rightEdge, deltaX), 0);
                        }
                    }

                    return true;
                }
                break;
            case MotionEventActions.Up:
                if (touchState == touchStateScrolling)
                {
                    mVelocityTracker.ComputeCurrentVelocity(1000, mMaximumVelocity);
                    float velocityX = mVelocityTracker.XVelocity;
                    if (velocityX > snapVelocity && mCurrentScreen > 0)
                    {
                        snapToScreen(mCurrentScreen - 1);
                    }
                    else if (velocityX < -snapVelocity && mCurrentScreen < ChildCount - 1)
                    {
                        snapToScreen(mCurrentScreen + 1);
                    }
                    else
                    {
                        snapToDestination();
                    }

                    if (mVelocityTracker != null)
                    {
                        mVelocityTracker.Recycle();
                        mVelocityTracker = null;
                    }
                }
                touchState = touchStateRest;
                break;
            case MotionEventActions.Cancel:
                // Unlike the intercept path, a cancelled drag here still settles on the nearest
                // page instead of stopping partway.
                snapToDestination();
                touchState = touchStateRest;
                break;
        }
        return true;
    }

    private int screenWidth
    {
        get { return MeasuredWidth; }
    }

    /**
     * 根据当前View偏移距离，算出应该显示哪一个View
     */

    private void snapToDestination(bool isDelay = true)
    {
        // Rounds the offset to the nearest page: with width 480, ScrollX 700 gives (700+240)/480 =
        // 1 and ScrollX 1000 gives 2. A zero measured width makes this division throw, so the view
        // must be measured first.
        int whichScreen = (ScrollX + screenWidth / 2) / screenWidth;
        snapToScreen(whichScreen, isDelay);
    }

    /**
     * 直接滑动指定的View
     */

    private void snapToScreen(int whichScreen, bool isDelay = true)
    {
        // Direction is stored before the busy check and before clamping, so only its sign is used
        // later. A request made while the scroller is still running starts nothing and leaves
        // mNextScreen unchanged.
        mLastScrollDirection = whichScreen - mCurrentScreen;

        if (!scroller.IsFinished) return;

        whichScreen = Math.Max(0, Math.Min(whichScreen, ChildCount - 1));

        RENVETOUtils.WriteLine(string.Format("snapToScreen:{0}", whichScreen));

        mNextScreen = whichScreen;

        int newX = whichScreen * screenWidth;
        int delta = newX - ScrollX;
        // Duration is twice the distance in ms, so a delta of -220 takes 440 ms; isDelay false
        // makes it 0, a jump applied on the next ComputeScroll.
        scroller.StartScroll(ScrollX, 0, delta, 0, isDelay ? Math.Abs(delta) * 2 : 0);
        Invalidate();
    }

    /**
     * 滑动动画
     */
    public override void ComputeScroll()
    {
        // Runs during drawing: while frames remain it moves the offset and posts another redraw,
        // and once the animation is done it commits the pending page.
        if (scroller.ComputeScrollOffset())
        {
            ScrollTo(scroller.CurrX, scroller.CurrY);
            PostInvalidate();
        }
        else if (mNextScreen != invalidScreen)
        {
            // mCurrentScreen takes the target page, and then postViewSwitched moves Position one
            // step in the stored direction and may re-align the offset to Position's page.
            mCurrentScreen = Math.Max(0, Math.Min(mNextScreen, ChildCount - 1));
            mNextScreen = invalidScreen;
            postViewSwitched(mLastScrollDirection);
        }
    }

    private void setVisibleView(int indexInBuffer, bool uiThread)
    {
        mCurrentScreen = Math.Max(0, Math.Min(indexInBuffer, ChildCount - 1));
        int dx = mCurrentScreen * screenWidth - scroller.CurrX;

        // A zero-length animation, so the next ComputeScroll jumps straight to the page; when dx
        // is 0 no scroll change occurs, so OnScrollChanged is called directly.
        scroller.StartScroll(scroller.CurrX, scroller.CurrY, dx, 0, 0);
        if (dx == 0) OnScrollChanged(scroller.CurrX + dx, scroller.CurrY, scroller.CurrX + dx, scroller.CurrY);
        if (uiThread)
            Invalidate();
        else
            PostInvalidate();
    }

    public void setOnViewSwitchListener(ViewSwitchListener l)
    {
        mViewSwitchListener = l;
    }


    public void SetSelection(int position)
    {
        // Drops any pending snap and stops the animation so that ComputeScroll cannot commit an
        // older target over this selection.
        mNextScreen = invalidScreen;
        scroller.ForceFinished(true);
        int old = this.position;
        // The parameter shadows the field: position 7 with 5 children becomes 4, and with no
        // children Min gives -1 and the method returns without changes.
        position = Math.Max(position, 0);
        position = Math.Min(position, ChildCount - 1);
        if (position < 0)
        {
            return;
        }
        Android.Views.View view = GetChildAt(position);
        this.position = position;
        setVisibleView(this.position, true);
        RequestLayout();

        if (mViewSwitchListener != null && old != this.position)
        {
            mViewSwitchListener.onSwitched(view, this.position);
        }
    }

    private void postViewSwitched(int direction)
    {
        // A snap back to the same page has direction 0, so nothing moves and the listener is not
        // called.
        if (direction == 0) return;
        int old = position;
        if (direction > 0)
        {
            position++;
            position = Math.Min(position, ChildCount - 1);
        }
        else
        {
            position--;
            position = Math.Max(position, 0);
        }
        setVisibleView(position, true);
        RequestLayout();
        if (mViewSwitchListener != null && old != position)
        {
            mViewSwitchListener.onSwitched(GetChildAt(position), position);
        }
    }

    private bool isHaveSameTypeParent
    {
        get
        {
            IViewParent parent = this.Parent;
            while (parent != null)
            {
                if (parent is ViewFlow)
                {
                    return true;
                }
                parent = parent.Parent;
            }
            return false;
        }
    }

    public override bool DispatchTouchEvent(MotionEvent e)
    {
        if (e.Action == MotionEventActions.Down)
        {
            // Each Down starts a fresh gesture: it clears the disallow flag through the override
            // above, re-arms the first-move skip and clears IsDelay.
            this.RequestDisallowInterceptTouchEvent(false);

            isFirst = true;
            IsDelay = false;
        }

        // Inside another ViewFlow, the outer one is stopped from intercepting unless this view has
        // just reported a bottom overscroll. That case takes the else branch once, which resets
        // the flag.
        if (isHaveSameTypeParent && !isScrolledToBottom)
        {
            this.Parent.RequestDisallowInterceptTouchEvent(true);
        }
        else
        {
            isScrolledToBottom = false;
            // A descendant's request not to intercept stands for the rest of the gesture.
            this.Parent.RequestDisallowInterceptTouchEvent(disallowInterceptTouchEvent);
        }
        return base.DispatchTouchEvent(e);
    }

    private bool isScrolledToBottom;
    private bool isScrolledToTop = true;

    protected override void OnOverScrolled(int scrollX, int scrollY, bool clampedX, bool clampedY)
    {
        base.OnOverScrolled(scrollX, scrollY, clampedX, clampedY);
        // Overscroll reports come from OverScrollBy: a clamp at scrollY 0 means the top was hit,
        // and a clamp anywhere else means the bottom was hit.
        if (scrollY == 0)
        {
            isScrolledToTop = clampedY;
            isScrolledToBottom = false;
        }
        else
        {
            isScrolledToTop = false;
            isScrolledToBottom = clampedY;
        }
    }

    protected override void OnScrollChanged(int l, int t, int oldl, int oldt)
    {
        base.OnScrollChanged(l, t, oldl, oldt);
        if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Gingerbread)
        {
            // Before Gingerbread the flags come from the offset instead. For example, ScrollY 300,
            // Height 800, no padding and a first child 1100 high give 300 + 800 = 1100, which
            // counts as the bottom.
            if (ScrollY == 0)
            {
                isScrolledToTop = true;
                isScrolledToBottom = false;
            }
            else if (ScrollY + Height - PaddingTop - PaddingBottom == (ChildCount > 0 ? GetChildAt(0).Height : Height))
            {
                isScrolledToBottom = true;
                isScrolledToTop = false;
            }
            else
            {
                isScrolledToTop = false;
                isScrolledToBottom = false;
            }
        }
    }
}
