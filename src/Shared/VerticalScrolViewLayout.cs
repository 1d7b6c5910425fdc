/*
 * A vertical scroll container. The outer AndroidScrolView is viewGroup, and a vertical
 * AndroidLinearLayout inside it is realViewGroup, which receives its size from the Width and
 * Height setters. The scroll view decides when to keep a touch and when to hand it to ancestors.
 * It claims the gesture on Down and returns it when dragged down while at the top or up while at
 * the bottom. It also returns it when a horizontal drag exceeds 4px. ScrollEnabled toggles only
 * whether it intercepts its children's touches.
 */
using Android.Views;
using Android.Widget;
using System;

namespace Shared
{
    /// <summary>
    /// 垂直滚动
    /// </summary>
    public class VerticalScrolViewLayout : ViewGroup
    {
        public VerticalScrolViewLayout()
        {
            // null is passed as the owner view, so OnTouchEvent in the scroll view forwards
            // nothing.
            viewGroup = new AndroidScrolView(Shared.Application.Activity, null);
            realViewGroup = new AndroidLinearLayout(Shared.Application.Activity, this);
            (realViewGroup as AndroidLinearLayout).Orientation = Orientation.Vertical;
            this.viewGroup.AddView(realViewGroup);
        }

        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                // The new size is mirrored onto the inner linear layout unless IsCanRefresh is
                // false. The layout already has layout params because it was added to the scroll
                // view in the constructor.
                base.Width = value;
                if (!IsCanRefresh) return;
                var Params = realViewGroup.LayoutParameters;
                Params.Width = Width;
                realViewGroup.LayoutParameters = Params;
            }
        }

        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                if (!IsCanRefresh) return;
                var Params = realViewGroup.LayoutParameters;
                Params.Height = Height;
                realViewGroup.LayoutParameters = Params;
            }
        }

        /// <summary>
        /// 是否可滚动
        /// </summary>
        public bool ScrollEnabled
        {
            get { return (viewGroup as AndroidScrolView).ScrollEnable; }
            set { (viewGroup as AndroidScrolView).ScrollEnable = value; }
        }

        /// <summary>
        /// Always reports false; no deceleration state is tracked.
        /// </summary>
        public bool Decelerating
        {
            get { return false; }
        }

        /// <summary>
        /// 垂直滚动
        /// </summary>
        public bool VerticalScrollBarEnabled
        {
            get { return (viewGroup as AndroidScrolView).VerticalScrollBarEnabled; }
            set { (viewGroup as AndroidScrolView).VerticalScrollBarEnabled = value; }
        }
        /// <summary>
        /// 滚动到子视图
        /// </summary>
        public void ScrollToViewIndex(int viewIndex)
        {
            // Only an empty list is screened here; any other index must be within viewList. A
            // child with a negative Y is scrolled to 0.
            if (viewList.Count == 0) return;
            int y = viewList[viewIndex].Y;
            if (y < 0)
            {
                y = 0;
            }
            (viewGroup as AndroidScrolView).ScrollTo(0, y);
        }
        /// <summary>
        /// 滚动到Y
        /// </summary>
        public void ScrollToY(int viewY)
        {
            // Negative targets are clamped to the top. For example, -50 scrolls to 0.
            if (viewY < 0)
            {
                viewY = 0;
            }
            (viewGroup as AndroidScrolView).ScrollTo(0, viewY);
        }
    }
    /// <summary>
    /// 滚动视图
    /// </summary>
    class AndroidScrolView : ScrollView
    {
        /// <summary>
        /// Owner view that receives touch events; it may be null.
        /// </summary>
        private View _view;

        private float mLastX;
        private float mLastY;

        public AndroidScrolView(Android.Content.Context context, View view) : base(context)
        {
            this._view = view;
            this.VerticalScrollBarEnabled = true;
        }
        /// <summary>
        /// When false, OnInterceptTouchEvent returns false immediately. Touches landing on the
        /// scroll view itself still reach base.OnTouchEvent.
        /// </summary>
        public bool ScrollEnable = true;

        private bool disallowIntercept = false;

        /// <summary>
        /// Each Down clears any intercept block left from the previous gesture, both here and up
        /// the parent chain.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                RequestDisallowInterceptTouchEvent(false);

            }
            return base.DispatchTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (ScrollEnable == false || disallowIntercept)
            {
                return false;
            }

            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    {
                        // Records the raw start point and asks ancestors not to steal the gesture.
                        mLastX = ev.RawX;
                        mLastY = ev.RawY;
                        Parent?.RequestDisallowInterceptTouchEvent(true);
                        break;
                    }
                case MotionEventActions.Move:
                    {
                        float x = ev.RawX;
                        float y = ev.RawY;
                        // Offsets are measured from the Down point, since the start values are
                        // only written on Down.
                        float deltaX = x - mLastX;
                        float deltaY = y - mLastY;
                        if (Math.Abs(deltaX) < Math.Abs(deltaY))
                        {
                            // At the top (ScrollY 0) a downward drag cannot scroll, so it is
                            // handed to the ancestors.
                            if (0 < deltaY && ScrollY == 0)
                            {
                                Parent?.RequestDisallowInterceptTouchEvent(false);
                                return false;
                            }
                            else
                            {
                                // The scroll view is at its end when the last child's Bottom minus
                                // ScrollY equals Height. For example, bottom 3000, ScrollY 1800
                                // and Height 1200 give exactly 1200, so an upward drag goes to the
                                // ancestors. An exact match is required.
                                int totalChildBottom = 0;
                                if (0 < ChildCount)
                                {
                                    totalChildBottom = GetChildAt(ChildCount - 1).Bottom;
                                }
                                int deltaHeight = totalChildBottom - ScrollY;
                                if (deltaY < 0 && deltaHeight == Height)
                                {
                                    Parent?.RequestDisallowInterceptTouchEvent(false);
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            // A mostly horizontal drag of more than 4 raw pixels releases the
                            // ancestors so that, for example, a swiping row or pager can act on
                            // it.
                            if (4 < Math.Abs(deltaX))
                            {

                                Parent?.RequestDisallowInterceptTouchEvent(false);

                            }
                        }
                        break;
                    }
            }
            return base.OnInterceptTouchEvent(ev);
        }
        /// <summary>
        /// Forwards to the owner if there is one and lets ScrollView scroll. It returns true so the
        /// rest of the gesture keeps arriving.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            _view?.TouchEvent(e);
            base.OnTouchEvent(e);
            return true;
        }
        /// <summary>
        /// Stores the flag read by OnInterceptTouchEvent, then passes the request to the base class
        /// and to the parent.
        /// </summary>
        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            this.disallowIntercept = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

    }
}
