/*
 * Hosts a vertical scrolling list whose children can be rearranged by a long press followed by a
 * drag. A ScrollView subclass feeds intercepted touches to a GestureDetector. A press picks the
 * child under the finger, and a long press fades that child and sets isLongPress; after that the
 * ScrollView passes moves and ups to the drag handlers instead of scrolling. A move drags the
 * picked child vertically and looks for another child under its centre. On release the child snaps
 * back, and if it left its own zone, ReplaceChanged or LongPressAction is fired so the caller can
 * reorder. Positions are compared in screen coordinates.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;

namespace Shared
{
    public class MusicVerticalScrolViewLayout : ViewGroup
    {
        internal class AndroidMusicScrolView : ScrollView, GestureDetector.IOnGestureListener
        {
            private MusicVerticalScrolViewLayout _view;

            private GestureDetector mGesture;
            private bool isLongPress;
            public AndroidMusicScrolView(Android.Content.Context context, MusicVerticalScrolViewLayout view) : base(context)
            {
                _view = view;
                this.VerticalScrollBarEnabled = false;
                mGesture = new GestureDetector(context, this) { IsLongpressEnabled = true };
            }


            public override bool OnTouchEvent(MotionEvent e)
            {
                // Only after a long press are events diverted to the drag handlers; every other
                // gesture gets normal ScrollView scrolling. The flag is cleared only in OnDown, at
                // the start of the next gesture.
                if (isLongPress)
                {
                    switch (e.Action)
                    {
                        case MotionEventActions.Move:
                            _view.TouchEventMove(e);
                            break;
                        case MotionEventActions.Up:
                            _view.TouchEventUp(e);
                            break;
                    }
                    return true;
                }
                return base.OnTouchEvent(e);
            }
            private bool isLive()
            {
                return Enabled && Visibility == ViewStates.Visible && Alpha > 0;
            }

            public override bool OnInterceptTouchEvent(MotionEvent ev)
            {
                // A disabled, hidden or fully transparent view neither intercepts nor feeds the
                // detector, so no long press can start.
                if (!isLive())
                    return false;

                // The detector sees events here, before the children handle them, so a long press
                // is detected anywhere in the list; once it has fired, returning true sends the
                // later events to this view's OnTouchEvent.
                mGesture.OnTouchEvent(ev);
                if (isLongPress)
                    return true;
                return base.OnInterceptTouchEvent(ev);
            }
            /// <summary>
            /// Walks every ancestor, not just the immediate parent, so no outer container can take
            /// over the gesture.
            /// </summary>
            private void requestParentDisallowInterceptTouchEvent(bool b)
            {
                for (var view = Parent; view != null; view = view.Parent)
                {
                    view.RequestDisallowInterceptTouchEvent(b);
                }
            }

            /// <summary>
            /// Each new gesture resets the long-press state and records the child under the finger
            /// before any long press can fire; ancestors are told not to intercept until
            /// OnSingleTapUp lifts that.
            /// </summary>
            public bool OnDown(MotionEvent e)
            {
                isLongPress = false;
                _view.TouchEventDown(e);
                requestParentDisallowInterceptTouchEvent(true);
                return false;
            }



            public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                RENVETOUtils.WriteLine(string.Format("OnFling随便一划，坐标变化为X:{0},Y:{1}", velocityX, velocityY));
                return false;
            }

            /// <summary>
            /// Fires while the finger stays down; the child recorded in OnDown is faded to mark it
            /// as the one being dragged.
            /// </summary>
            public void OnLongPress(MotionEvent e)
            {
                isLongPress = true;
                _view.scaleSelectedAndroidView();
                RENVETOUtils.WriteLine("长按不放");
            }



            public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
            {
                RENVETOUtils.WriteLine("OnScroll:在屏幕上滑动");
                return false;
            }

            public void OnShowPress(MotionEvent e)
            {
                RENVETOUtils.WriteLine("OnShowPress:手指按下一段时间，还没到长按");
            }

            public bool OnSingleTapUp(MotionEvent e)
            {
                // A quick tap lifts the ban on ancestor interception that OnDown set.
                requestParentDisallowInterceptTouchEvent(false);
                RENVETOUtils.WriteLine("OnSingleTapUp:手指弹起");
                return false;
            }


        }
        public Action<View, View> ReplaceChanged;
        public Action<View> LongPressAction;

        Point originPressPoint;
        Point selectedViewPoint;

        Android.Views.View selectedAndroidView;
        Android.Views.View replaceAndroidView;

        float selectViewBeforeY;
        bool isFirst;
        public MusicVerticalScrolViewLayout()
        {
            // ScrollView accepts only one direct child, so children go into realViewGroup, which
            // is nested inside a single padding FrameLayout.
            viewGroup = new AndroidMusicScrolView(Application.Activity, this);

            Android.Widget.FrameLayout padding = new Android.Widget.FrameLayout(Application.Activity);
            viewGroup.AddView(padding);
            realViewGroup = new Android.Widget.FrameLayout(Application.Activity);
            padding.AddView(realViewGroup);
        }

        public override void AddChidren(View view)
        {
            base.AddChidren(view);
            int totalheight = 0;
            foreach (View subview in viewList)
            {
                if (totalheight < subview.Bottom)
                    totalheight = subview.Bottom;
            }
            // The content height is the largest child Bottom, raised to the viewport height plus
            // 10 when it is smaller: with an 800-pixel viewport, bottoms of 300 and 600 give 810,
            // while a bottom of 1200 gives 1200.
            realViewGroup.LayoutParameters.Height = totalheight < viewGroup.LayoutParameters.Height ? viewGroup.LayoutParameters.Height + 10 : totalheight;
        }

        private bool inRangeOfView(Android.Views.View view, Point point)
        {
            int[] location = new int[2];
            view.GetLocationOnScreen(location);
            int y = location[1];

            // Only the vertical extent is checked, and the point's X plays no part; a point
            // exactly on an edge counts as inside.
            if (point.Y < y || point.Y > y + view.Height)
            {
                return false;
            }
            return true;
        }

        private bool isSameZone(Android.Views.View view)
        {
            int[] location = new int[2];
            view.GetLocationOnScreen(location);
            int y = location[1];
            // Tells whether the view's current top lies within half its height of where it sat at
            // press time: for a 100-pixel view that started at y 300, tops from 250 to 350 count
            // as the same zone, and no swap is reported.
            if (y + view.Height / 2 < selectViewBeforeY || y > selectViewBeforeY + view.Height / 2)
            {
                return false;
            }
            return true;
        }

        private Android.Views.View replaceViewOfPoint(Android.Views.View view, Point point)
        {

            // Searches from the last child to the first, so from the top of the drawing order, and
            // skips the dragged view itself; the first child whose vertical range holds the point
            // wins.
            for (int i = realViewGroup.ChildCount - 1; 0 <= i; i--)
            {
                Android.Views.View subView = realViewGroup.GetChildAt(i);
                if (subView == view)
                    continue;
                if (inRangeOfView(subView, point))
                {
                    return subView;
                }
            }

            return null;
        }

        /// <summary>
        /// The same top-first search without any exclusion; it finds the child under the finger at
        /// press time.
        /// </summary>
        private Android.Views.View selectedViewByPoint(Point point)
        {
            for (int i = realViewGroup.ChildCount - 1; 0 <= i; i--)
            {
                Android.Views.View subView = realViewGroup.GetChildAt(i);
                if (inRangeOfView(subView, point))
                {
                    return subView;
                }
            }

            return null;
        }

        private Point centerPoint(Android.Views.View view)
        {
            int[] location = new int[2];
            view.GetLocationOnScreen(location);

            int x = location[0];
            int y = location[1];

            x += view.Width / 2;
            y += view.Height / 2;


            return new Point(x, y);
        }

        internal void TouchEventDown(MotionEvent e)
        {
            selectedAndroidView = selectedViewByPoint(new Point((int)e.RawX, (int)e.RawY));
            if (selectedAndroidView == null)
                return;
            // Moving the child to the end of the child list draws it above its siblings while it
            // is dragged.
            selectedAndroidView.BringToFront();

            int[] location = new int[2];
            selectedAndroidView.GetLocationOnScreen(location);

            // Three anchors are kept: the screen top for the zone test on release, the raw press
            // point, and the local X and Y, so the drag can move relative to the parent.
            selectViewBeforeY = location[1];
            originPressPoint = new Point((int)(e.RawX), (int)(e.RawY));
            selectedViewPoint = new Point((int)(selectedAndroidView.GetX()), (int)(selectedAndroidView.GetY()));
            isFirst = true;
        }
        internal void TouchEventMove(MotionEvent e)
        {
            if (selectedAndroidView == null)
                return;

            // The raw finger offset is added to the starting local Y: a child at local y 120,
            // pressed at raw y 500 and moved to raw y 560, is placed at 180.
            selectedAndroidView.SetY(selectedViewPoint.Y + e.RawY - originPressPoint.Y);

            // The target is found under the dragged child's centre, not under the finger, and is
            // recomputed on every move, so release uses whichever child was last under it, or
            // null.
            replaceAndroidView = replaceViewOfPoint(selectedAndroidView, centerPoint(selectedAndroidView));

            if (replaceAndroidView != null)
            {
                // isFirst limits the fade to the first target found after a press; later targets
                // are not faded.
                if (!isFirst)
                    return;
                isFirst = false;
                if (replaceAndroidView == null)
                    return;
                replaceAndroidView.ClearAnimation();
                replaceAndroidView.Animation = new AlphaAnimation(1f, 0.8f);
                replaceAndroidView.Animation.Duration = 1000;
                replaceAndroidView.Animation.StartNow();
            }
        }


        internal void TouchEventUp(MotionEvent e)
        {
            if (selectedAndroidView == null)
                return;
            View selectedView = null;
            foreach (View view in viewList)
            {
                if (view.AndroidView == selectedAndroidView)
                {
                    selectedView = view;
                    break;
                }
            }
            // Both branches put the child back at its start position; the wrapper order is not
            // changed here and is only reported to the handlers.
            if (isSameZone(selectedAndroidView))
            {
                selectedAndroidView.SetY(selectedViewPoint.Y);
            }
            else
            {
                selectedAndroidView.SetY(selectedViewPoint.Y);


                // If the child left its zone but no other child is under its centre, the dragged
                // view alone is reported through LongPressAction.
                if (replaceAndroidView == null)
                {
                    if (this.LongPressAction != null)
                        LongPressAction(selectedView);
                }
                else
                {

                    View replaceView = null;
                    foreach (View view in viewList)
                    {
                        if (view.AndroidView == replaceAndroidView)
                        {
                            replaceView = view;
                            break;
                        }
                    }
                    // Receives the target first and the dragged view second; either one is null
                    // when no wrapper in viewList owns that Android view.
                    if (this.ReplaceChanged != null)
                        this.ReplaceChanged(replaceView, selectedView);
                }
            }
        } 
        /// <summary>
        /// Applies a one-second alpha fade from 1 to 0.8 to the child picked in OnDown; it does
        /// nothing when no child was under the finger.
        /// </summary>
        internal void scaleSelectedAndroidView()
        {
            if (selectedAndroidView == null)
                return;
            selectedAndroidView.ClearAnimation();
            selectedAndroidView.Animation = new AlphaAnimation(1f, 0.8f);
            selectedAndroidView.Animation.Duration = 1000;
            selectedAndroidView.Animation.StartNow();
        }
    }
}
