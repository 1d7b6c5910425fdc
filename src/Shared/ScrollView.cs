/*
 * Builds a horizontally scrolling container from two native views. An AndroidHorizontalScrollView
 * serves as viewGroup, and inside it a horizontal AndroidLinearLayout serves as realViewGroup.
 * Width and Height are copied onto the inner layout when refreshing is allowed. The scroll view
 * passes each touch it handles to its shared View and scrolls only while ScrollEnabled is true.
 * During interception it gives a horizontal drag back to its parent at either edge, and a clearly
 * vertical drag as well.
 */
using System;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Widget;
using Android.Webkit;

namespace Shared
{
    public class HorizontalScrolViewLayout : ViewGroup
    {
        public HorizontalScrolViewLayout() : base()
        {
            this.viewGroup = new AndroidHorizontalScrollView(Application.Activity, this);
            this.realViewGroup = new AndroidLinearLayout(Application.Activity, this);
            (this.realViewGroup as AndroidLinearLayout).Orientation = global::Android.Widget.Orientation.Horizontal;
            // The linear layout becomes the scroll view's single child, as HorizontalScrollView
            // takes one direct child.
            this.viewGroup.AddView(this.realViewGroup);
            HorizontalScrollBarEnabled = false;
        }

        public override int Width
        {
            set
            {
                // The size is always stored through the base, but the inner layout's
                // LayoutParameters follow it only when IsCanRefresh is true.
                base.Width = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                this.realViewGroup.LayoutParameters.Width = this.Width;
            }
            get => base.Width;
        }
        public override int Height
        {
            set
            {
                base.Height = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                this.realViewGroup.LayoutParameters.Height = this.Height;
            }
            get => base.Height;
        }
        public bool ScrollEnabled
        {
            get { return (this.viewGroup as AndroidHorizontalScrollView).ScrollEnabled; }
            set { (this.viewGroup as AndroidHorizontalScrollView).ScrollEnabled = value; }
        }

        public bool Decelerating
        {
            get { return false; }
        }
        public bool HorizontalScrollBarEnabled
        {
            get => (this.viewGroup as AndroidHorizontalScrollView).HorizontalScrollBarEnabled;
            set => (this.viewGroup as AndroidHorizontalScrollView).HorizontalScrollBarEnabled = value;
        }
        public void ScrollToViewIndex(int viewIndex)
        {
            if (this.viewList.Count == 0)
                return;
            // Scrolls to the X of the child at viewIndex in viewList, clamped at 0; an empty list
            // does nothing.
            int viewX = this.viewList[viewIndex].X;
            if (viewX < 0)
            {
                viewX = 0;
            }
            (this.viewGroup as AndroidHorizontalScrollView).ScrollTo(viewX, 0);
        }
        public void ScrollToX(int viewX)
        {
            // Negative positions are clamped to 0, e.g. -20 scrolls to 0; the upper end is left to
            // the native ScrollTo.
            if (viewX < 0)
            {
                viewX = 0;
            }
            (this.viewGroup as AndroidHorizontalScrollView).ScrollTo(viewX, 0);
        }
    }
    class AndroidHorizontalScrollView : Android.Widget.HorizontalScrollView
    {
        /// <summary>
        /// Shared wrapper that receives every touch this scroll view handles.
        /// </summary>
        View _view;
        /// <summary>
        /// When false, touches still reach _view, but the view no longer scrolls.
        /// </summary>
        public bool ScrollEnabled = true;
        /// <summary>
        /// Raw screen position of the last Down, used as the origin for each Move distance.
        /// </summary>
        private float mLastX;
        private float mLastY;
        /// <summary>
        /// Last value passed to RequestDisallowInterceptTouchEvent; while true, this view never
        /// intercepts.
        /// </summary>
        private bool disallowIntercept;

        public AndroidHorizontalScrollView(Android.Content.Context context, View view) : base(context)
        {
            this._view = view;
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (ScrollEnabled)
            {
                base.OnTouchEvent(e);
            }
            this._view.TouchEvent(e);
            // Returning true consumes each event, so the rest of the gesture keeps arriving here
            // even when scrolling is off.
            return true;
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                // Each new gesture clears the disallow flag, here and up the parent chain through
                // the override below, so an earlier request cannot block interception.
                RequestDisallowInterceptTouchEvent(false);
            }
            return base.DispatchTouchEvent(e);
        }
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (!Enabled || disallowIntercept)
            {
                return false;
            }
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    mLastX = ev.RawX;
                    mLastY = ev.RawY;
                    // At Down the parents are told not to intercept, so this view receives the
                    // Move events and decides who owns the drag.
                    Parent?.RequestDisallowInterceptTouchEvent(true);
                    break;
                case MotionEventActions.Move:
                    {
                        float rawX = ev.RawX;
                        float rawY = ev.RawY;
                        float xDistance = rawX - mLastX;
                        float yDistance = rawY - mLastY;

                        // A mostly horizontal move, e.g. dx 30 with dy 10, is checked against both
                        // edges.
                        if (Math.Abs(yDistance) < Math.Abs(xDistance))
                        {
                            //如果是在第一页且手指是往右滑动的时候就设置Parent事件！
                            if (xDistance > 0 && ScrollX == 0)
                            {
                                Parent?.RequestDisallowInterceptTouchEvent(false);
                                return false;
                            }
                            int totalChildRight = 0;
                            if (0 < this.ChildCount)
                            {
                                // The last child's Right is the content's right edge. For example,
                                // right 1000 with ScrollX 640 gives deltaWidth 360, which equals a
                                // Width of 360, so the view is at its right end.
                                totalChildRight = GetChildAt(this.ChildCount - 1).Right;
                            }
                            int deltaWidth = totalChildRight - ScrollX;
                            //如果是在最后1页且手指是往左滑动的时候就设置Parent事件！
                            if (xDistance < 0 && deltaWidth == Width)
                            {
                                Parent?.RequestDisallowInterceptTouchEvent(false);
                                return false;
                            }
                        }
                        else if (4 < Math.Abs(yDistance))
                        {
                            Parent?.RequestDisallowInterceptTouchEvent(false);
                        }
                    }
                    break;
                default:
                    break;
            }

            // Away from the edge cases, the base class decides whether to start a horizontal
            // scroll.
            return base.OnInterceptTouchEvent(ev);
        }

        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            // The flag is kept for OnInterceptTouchEvent and also passed up to the parent after
            // the base call.
            this.disallowIntercept = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
    }
}
