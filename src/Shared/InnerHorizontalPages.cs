/*
 * Lays out the pages of its owning HorizontalPages in a row, follows horizontal drags and snaps
 * ScrollX to a page with a Scroller animation. DispatchTouchEvent asks the parent not to
 * intercept. OnInterceptTouchEvent claims a drag once it passes the touch slop and is more
 * horizontal than vertical. OnTouchEvent scrolls by the drag and snaps on release. Each snap
 * starts a background thread that waits out the animation, then clears the scrolling flag and
 * raises PageChange and EndScrollAction on the main thread. As the view scrolls, each page's
 * height shrinks with its distance from the leading position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Threading;

namespace Shared
{
    public class InnerHorizontalPages : Android.Widget.FrameLayout
    {
        private Scroller scroller;
        private float lastMotionX;
        private float lastMotionY;
        private int mTouchSlop;
        private int mMaximumVelocity;

        /// <summary>
        /// Compared with a velocity computed per 1000 ms, so it means 1000 pixels per second.
        /// </summary>
        private static int snapVelocity = 1000;
        /// <summary>
        /// Obtained once for the life of the view and cleared at the end of each gesture rather
        /// than recycled.
        /// </summary>
        private VelocityTracker mVelocityTracker = VelocityTracker.Obtain();

        /// <summary>
        /// Holds touchStateRest (0) or touchStateScrolling (1).
        /// </summary>
        private int touchState = 0;
        /// <summary>
        /// Only compared in ComputeScroll; snapToScreen clamps CurrentScreen to 0 or above.
        /// </summary>
        private static int invalidScreen = -1;
        private static int touchStateRest = 0;
        private static int touchStateScrolling = 1;
        internal int CurrentScreen = 0;

        public bool ScrollEnabled = true;
        public int JMBJ = 0;
        public int TCBJ = 100;
        private int mPageWidth;
        private HorizontalPages horizontalPages;
        /// <summary>
        /// Set by snapToScreen when the page actually changes, and consumed by the delayed callback
        /// so PageChange fires once per change.
        /// </summary>
        private bool bSendPageChange = false;

        /// <summary>
        /// For example, a width of 1000 with TCBJ 100 and JMBJ 20 gives 1000 − 240 = 760. It runs
        /// only when JMBJ or TCBJ is set.
        /// </summary>
        public void RefreshPageWidth() { mPageWidth = LayoutParameters.Width - 2 * (TCBJ + JMBJ); }

        public InnerHorizontalPages(Context context, HorizontalPages view) : base(context)
        {
            horizontalPages = view;
            init();
        }

        public override void AddView(Android.Views.View child)
        {
            base.AddView(child);
            // Every added native view re-runs ReLocation, so positions are recomputed from the
            // owner's children after each add.
            ReLocation();
        }

        /// <summary>
        /// 重新定位
        /// </summary>
        public virtual void ReLocation()
        {
            try
            {
                // Pages are placed from the owner's children. The first starts at TCBJ + JMBJ, and
                // each later one at the previous X plus its width plus JMBJ. With TCBJ 100, JMBJ
                // 20 and width 760, the X positions are 120, 900 and 1680.
                if (horizontalPages.ChildrenCount == 0)
                {
                    return;
                }
                horizontalPages.GetChildren(0).AndroidView.SetX(TCBJ + JMBJ);
                for (int i = 1; i < horizontalPages.ChildrenCount; i++)
                {
                    horizontalPages.GetChildren(i).AndroidView.SetX((int)horizontalPages.GetChildren(i - 1).AndroidView.GetX() + horizontalPages.GetChildren(i - 1).AndroidView.LayoutParameters.Width + JMBJ);
                }

                // Native children 0 and 1 are the side image views. Each is sized to the page
                // width by the height minus 2 × JMBJ. The left one is placed at TCBJ − page width,
                // just off the left edge; the right one goes past the last page.
                if (horizontalPages.IsSetLeftAndRightImageView)
                {
                    Android.Views.ViewGroup.LayoutParams p = GetChildAt(0).LayoutParameters;

                    int TempHeight = LayoutParameters.Height - (JMBJ * 2);
                    p.Width = mPageWidth;
                    p.Height = TempHeight;
                    GetChildAt(0).LayoutParameters = p;
                    GetChildAt(0).SetX((TCBJ - mPageWidth));
                    GetChildAt(0).SetY(JMBJ);

                    Android.Views.ViewGroup.LayoutParams p1 = GetChildAt(1).LayoutParameters;
                    p1.Width = mPageWidth;
                    p1.Height = TempHeight;
                    GetChildAt(1).LayoutParameters = p1;
                    GetChildAt(1).SetY(JMBJ);
                    GetChildAt(1).SetX((int)horizontalPages.GetChildren(horizontalPages.ChildrenCount - 1).AndroidView.GetX() + mPageWidth + JMBJ);

                }
                // Any exception during placement is swallowed, leaving the remaining positions as
                // they were.
                RefreshPageView();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Uses the deltaX of the last drag from OnTouchEvent: true when dragging forward on the
        /// last page or backward on the first.
        /// </summary>
        private bool CheckIfStartOrEnd()
        {
            if (deltaX > 0 && CurrentScreen == horizontalPages.ChildrenCount - 1)
            {
                return true;
            }
            if (deltaX < 0 && CurrentScreen == 0)
            {
                return true;
            }
            return false;
        }

        private void SendEndScrollAction()
        {
            // Only fires after a start was signalled, and resets isStart so each StartScrollAction
            // is matched by one EndScrollAction.
            if (isStart)
            {
                isStart = false;
                if (horizontalPages.EndScrollAction != null)
                    horizontalPages.EndScrollAction();
            }
        }

        private int moveX = 0;
        double MaxDistance = 0;

        private void init()
        {
            scroller = new Scroller(this.Context);

            var configuration = ViewConfiguration.Get(this.Context);

            mTouchSlop = configuration.ScaledTouchSlop;
            mMaximumVelocity = configuration.ScaledMaximumFlingVelocity;
            // moveX is measured from the scroll position at touch down. Every scroll change
            // resizes the pages. Once the movement passes the slop toward an existing neighbouring
            // page, StartScrollAction is raised once.
            ScrollChange += (s, e) =>
            {
                moveX = ScrollX - beforeXScrollX;
                RefreshPageView();
                if (mTouchSlop < System.Math.Abs(moveX))
                {
                    if (isStart == false)
                    {
                        bool bShow = false;
                        if (moveX > 0 && CurrentScreen < horizontalPages.ChildrenCount - 1)
                        {
                            bShow = true;
                        }
                        else if (moveX < 0 && CurrentScreen > 0)
                        {
                            bShow = true;
                        }

                        if (bShow)
                        {
                            isStart = true;
                            if (horizontalPages.StartScrollAction != null)
                                horizontalPages.StartScrollAction();
                        }
                    }
                }
            };
        }

        public void RefreshPageView()
        {
            RefreshViewWithChangeHeight();
        }
        public void RefreshViewWithChangeHeight()
        {
            if (horizontalPages.ChildrenCount <= 0) return;

            // Example: width 1000, TCBJ 100 and JMBJ 20 give MaxDistance 780. A page 390 px from
            // the leading position gets selfAdd = 0.5 × 20 = 10, so it is 20 px shorter and sits
            // 10 px down.
            MaxDistance = LayoutParameters.Width - (double)2 * TCBJ - JMBJ;

            for (int i = 0; i < horizontalPages.viewList.Count; i++)
            {
                double distance = System.Math.Abs((double)(horizontalPages.viewList[i].X - ScrollX - TCBJ - JMBJ));

                int selfAdd = 0;
                if (distance <= 0)
                {
                    selfAdd = 0;
                }
                else if (distance >= MaxDistance)
                {
                    selfAdd = JMBJ;
                }
                else
                {
                    selfAdd = (int)((distance / MaxDistance) * JMBJ);
                }

                horizontalPages.viewList[i].Height = LayoutParameters.Height - selfAdd * 2;
                horizontalPages.viewList[i].Y = selfAdd;

                // The page's height change is then passed down to nested views tagged "R".
                RefreshSubviewHeight(horizontalPages.viewList[i], horizontalPages.viewList[i].Height);
            }

        }

        private void RefreshSubviewHeight(View mView, float height)
        {
            try
            {
                if (mView is ViewGroup)
                {
                    // Only one level below each child group is checked. The first matching image
                    // view in a group is resized, and resizing a tagged group stops the search in
                    // that page.
                    ViewGroup CGLJView = (ViewGroup)mView;

                    for (int i = 0; i < CGLJView.ChildrenCount; i++)
                    {
                        if (CGLJView.GetChildren(i) is ViewGroup)
                        {
                            ViewGroup thisGroup = (ViewGroup)CGLJView.GetChildren(i);
                            for (int j = 0; j < thisGroup.ChildrenCount; j++)
                            {
                                // Only children tagged "R" are resized; untagged ones are passed
                                // over.
                                if (thisGroup.GetChildren(j) is ImageView && thisGroup.GetChildren(j).Tag?.ToString() == "R")
                                {
                                    thisGroup.GetChildren(j).Height = (int)height;
                                    break;
                                }
                            }
                            if (thisGroup.Tag?.ToString() == "R")
                            {
                                thisGroup.Height = (int)height;
                                break;
                            }
                        }
                    }
                }

            }
            catch
            {
            }
        }

        bool disallowInterceptTouchEvent = false;

        /// <summary>
        /// Records the request so that both touch handlers step aside while a child has asked not
        /// to be intercepted. DispatchTouchEvent clears the flag on each new Down.
        /// </summary>
        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            disallowInterceptTouchEvent = disallowIntercept;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (disallowInterceptTouchEvent)
            {
                return false;
            }

            if (horizontalPages.ChildrenCount == 0 || ScrollEnabled == false)
                return false;

            mVelocityTracker.AddMovement(ev);
            float x = ev.GetX();
            float y = ev.GetY();
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    // Remembers the scroll position at touch down. Touching while an animation
                    // runs stops it and treats the gesture as a scroll.
                    beforeXScrollX = ScrollX;
                    touchState = scroller.IsFinished ? touchStateRest : touchStateScrolling;
                    if (scroller.IsFinished == false)
                    {
                        scroller.AbortAnimation();
                    }
                    lastMotionX = x;
                    lastMotionY = y;
                    break;
                case MotionEventActions.Move:
                    int deltaX = (int)(lastMotionX - x);
                    int deltaY = (int)(lastMotionY - y);
                    // A move counts as a drag only when it is beyond the slop and more horizontal
                    // than vertical. For example, with a slop of 24, deltaX 30 and deltaY 10 is
                    // claimed; deltaX 30 and deltaY 40 is not.
                    if (System.Math.Abs(deltaX) > mTouchSlop && System.Math.Abs(deltaY) < System.Math.Abs(deltaX))
                    {
                        touchState = touchStateScrolling;
                    }
                    if (touchState == touchStateScrolling)
                    {
                        lastMotionX = x;
                        // Returning true takes the rest of the gesture from the child views, so
                        // OnTouchEvent receives it.
                        return true;
                    }
                    break;
                case MotionEventActions.Cancel:
                    touchState = touchStateRest;
                    mVelocityTracker.Clear();
                    break;
            }

            return false;
        }
        bool isStart = false;

        int deltaX = 0;
        int beforeXScrollX = 0;
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (disallowInterceptTouchEvent)
            {
                return false;
            }

            if (horizontalPages.ChildrenCount == 0 || ScrollEnabled == false)
                return false;

            mVelocityTracker.AddMovement(e);
            float x = e.GetX();
            float y = e.GetY();
            switch (e.Action)
            {
                case MotionEventActions.Move:
                    {
                        SetIsScrolling(true);
                        // A positive deltaX means the finger moved left, so the content scrolls
                        // right toward later pages.
                        deltaX = (int)(lastMotionX - x);
                        int deltaY = (int)(lastMotionY - y);
                        if (System.Math.Abs(deltaX) > mTouchSlop && System.Math.Abs(deltaY) < System.Math.Abs(deltaX))
                        {
                            touchState = touchStateScrolling;
                        }
                        if (touchState == touchStateScrolling)
                        {
                            lastMotionX = x;

                            int scrollX = ScrollX;
                            if (deltaX < 0)
                            {
                                if (scrollX > 0)
                                {
                                    // Scrolling back is limited so ScrollX never goes below 0.
                                    ScrollBy(System.Math.Max(0 - scrollX, deltaX), 0);
                                }
                            }
                            else if (deltaX > 0)
                            {
                                // Remaining scroll room is the end of the last page plus TCBJ +
                                // JMBJ, minus padding, fading edge, the current scroll and the
                                // view width. Forward scrolling is limited to that room.
                                int availableToScroll = (int)(horizontalPages.GetChildren(horizontalPages.ChildrenCount - 1).AndroidView.GetX()) + horizontalPages.GetChildren(horizontalPages.ChildrenCount - 1).AndroidView.LayoutParameters.Width + TCBJ + JMBJ - PaddingRight - HorizontalFadingEdgeLength - scrollX - Width;
                                if (availableToScroll > 0)
                                {
                                    ScrollBy(System.Math.Min(availableToScroll, deltaX), 0);
                                }
                            }
                            return true;
                        }
                        break;
                    }
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    {
                        if (touchState == touchStateScrolling)
                        {
                            // The velocity is in pixels per second, capped at the system's maximum
                            // fling speed.
                            mVelocityTracker.ComputeCurrentVelocity(1000, mMaximumVelocity);
                            float velocityX = mVelocityTracker.XVelocity;
                            int driftX = ScrollX - beforeXScrollX;
                            // A release moves one page in the drift direction when the drift since
                            // touch down exceeds the slop or the fling is faster than
                            // snapVelocity. Otherwise the view snaps back to the current page.
                            if (mTouchSlop < System.Math.Abs(driftX) || System.Math.Abs(velocityX) > snapVelocity)
                            {
                                if (driftX < 0)
                                {
                                    snapToScreen(CurrentScreen - 1, true);
                                }
                                else if (driftX > 0)
                                {
                                    snapToScreen(CurrentScreen + 1, true);
                                }
                            }
                            else
                            {
                                snapToScreen(CurrentScreen, true);
                            }
                        }
                        else
                        {
                            snapToScreen(CurrentScreen, true);
                        }

                        touchState = touchStateRest;
                        mVelocityTracker.Clear();
                    }
                    break;
            }
            // Every event that reaches this point is consumed.
            return true;
        }
        public void snapToDestination(bool isDelay = true)
        {
            // Pages sit one page width plus JMBJ apart, as ReLocation places them.
            int pageSpacing = horizontalPages.GetChildren(0).AndroidView.LayoutParameters.Width + JMBJ;
            // Rounds to the nearest page. With a spacing of 780, ScrollX 500 gives (500 + 390) /
            // 780 = 1.
            int whichScreen = ((ScrollX + (pageSpacing / 2)) / pageSpacing);
            snapToScreen(whichScreen, isDelay);
        }

        private void snapToScreen(int whichScreen, bool isDelay = true)
        {
            if (scroller.IsFinished == false)
            {
                scroller.AbortAnimation();
            }
            var oldScreen = CurrentScreen;
            // Clamps the target to an existing page. Page 0 targets ScrollX 0, and any other page
            // targets its X − TCBJ − JMBJ, so a page at X 900 gives newX 780.
            whichScreen = Math.Max(0, Math.Min(whichScreen, horizontalPages.ChildrenCount - 1));
            CurrentScreen = whichScreen;
            int newX = 0;

            if (CurrentScreen != 0)
            {
                newX = (int)horizontalPages.GetChildren(CurrentScreen).AndroidView.GetX() - TCBJ - JMBJ;
            }

            SetIsScrolling(true);
            int dx = newX - ScrollX;
            // Animates over 400 ms, or jumps at once when isDelay is false. Invalidate makes the
            // framework call ComputeScroll to advance the animation.
            scroller.StartScroll(ScrollX, 0, dx, 0, isDelay ? 400 : 0);
            Invalidate();
            // The notification delay matches the animation length, so callbacks fire after the
            // page has settled.
            SendIfPageChange(isDelay ? 400 : 0);

            if (oldScreen != CurrentScreen)
            {
                RefreshPageView();
                bSendPageChange = true;
            }
        }

        /// <summary>
        /// 设置是否正在滚动
        /// </summary>
        /// <param name="scrolling"></param>
        private void SetIsScrolling(bool scrolling)
        {
            if (horizontalPages.isScrolling == scrolling)
                return;

            horizontalPages.isScrolling = scrolling;
        }

        Thread sendThread;
        private void SendIfPageChange(int DELAY = 400)
        {
            try
            {
                // Any earlier pending notification thread is aborted before a new one starts, so
                // rapid snaps report from the latest one.
                if (sendThread != null)
                    sendThread.Abort();
                sendThread = new Thread(() =>
                {
                    // Waits the animation time plus 100 ms, then runs on the main thread, where
                    // the UI callbacks are raised.
                    Thread.Sleep(DELAY + 100);
                    Application.RunOnMainThread(() =>
                    {
                        SetIsScrolling(false);
                        if (bSendPageChange == true)
                        {
                            bSendPageChange = false;
                            if (horizontalPages.PageChange != null)
                                horizontalPages.PageChange(horizontalPages, CurrentScreen);
                        }
                        SendEndScrollAction();
                        RENVETOUtils.WriteLine("HorizontalPages SendIfPageChange______________-----------");
                    });
                });
                sendThread.IsBackground = true;
                sendThread.Start();
            }
            catch
            {

            }
        }

        public override void ComputeScroll()
        {
            // Called during drawing. While the scroller runs, it moves the view to the scroller's
            // current position and requests another frame.
            if (scroller.ComputeScrollOffset())
            {
                ScrollTo(scroller.CurrX, scroller.CurrY);
                PostInvalidate();
            }
            else if (CurrentScreen == invalidScreen)
            {
            }
        }

        /// <summary>
        /// swith to the given screen immediately
        /// </summary>
        /// <param name="position"></param>
        public void SetSelection(int position)
        {
            if (position < 0)
            {
                return;
            }

            // Stops any running animation before jumping. A real page change raises
            // StartScrollAction here, so the delayed callback can pair it with EndScrollAction.
            scroller.ForceFinished(true);
            position = Math.Min(position, horizontalPages.ChildrenCount - 1);
            if (position != CurrentScreen)
            {
                isStart = true;
                if (horizontalPages.StartScrollAction != null)
                    horizontalPages.StartScrollAction();
            }
            snapToScreen(position, false);
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Each new gesture clears this layout's own disallow flag and stops the parent from
            // intercepting. Up and Cancel hand control back to the parent.
            if (e.Action == MotionEventActions.Down)
            {
                RequestDisallowInterceptTouchEvent(false);
                Parent.RequestDisallowInterceptTouchEvent(true);
            }
            else if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
            {

                Parent.RequestDisallowInterceptTouchEvent(false);
            }

            return base.DispatchTouchEvent(e);
        }
    }
}
