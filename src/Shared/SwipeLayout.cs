/*
 * Builds a swipeable row in which a FrameLayout stacks a left menu strip, a right menu strip, the
 * content container and a one-dp divider along the bottom, in that order, so the content covers
 * both strips. A horizontal fling, detected by the nested AndroidSwipeLayout through a
 * GestureDetector, moves the content's left margin to uncover one strip and shows it with a short
 * slide. A tap that is not part of a fling moves the content back and hides both strips.
 * AddLeftView and AddRightView give each menu item a fixed width, and the strip widths set how far
 * the content moves.
 */
using System;
using System.Drawing;

namespace Shared
{
    public class SwipeLayout : ViewGroup
    {
        private SwipeLayout.AndroidSwipeLayout androidSwipeLayout;
        private Android.Widget.LinearLayout leftLinarLayout;
        private Android.Widget.LinearLayout rightLinarLayout;
        //左滑显示的菜单的区域内的线.
        private Android.Widget.LinearLayout lineLinearLayout;


        /// <summary>
        /// Divider colour packed as AARRGGBB, applied through the LineColor setter.
        /// </summary>
        private uint lineColor = 0x62818181;
        /// <summary>
        /// Width of every menu item in dp, converted with DensityUtil.Dip2Px.
        /// </summary>
        private int subViewWidth = 100;
        public virtual uint LineColor
        {
            get
            {
                return lineColor;
            }
            set
            {
                lineColor = value;
                byte a, r, g, b;
                // The uint is read as AARRGGBB; the default 0x62818181 gives a=0x62, r=0x81,
                // g=0x81, b=0x81.
                a = (byte)(lineColor / (256*256*256) % 256);
                r = (byte)(lineColor / (256 * 256) % 256);
                g = (byte)(lineColor / (256) % 256);
                b = (byte)(lineColor % 256);

                lineLinearLayout.SetBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        public override int Width
        {
            get
            {
                return base.Width;
            }

            set
            {
                base.Width = value;
                // The new width is stored in the base either way but reaches the native layout
                // params only while refreshing is allowed; AddRightView reads this width to place
                // the right strip.
                if (IsCanRefresh == false) return;
                Android.Views.ViewGroup.LayoutParams layoutParams = androidSwipeLayout.LayoutParameters;
                layoutParams.Width = Width;
                androidSwipeLayout.LayoutParameters = layoutParams;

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
                // Same rule as Width, and AddLeftView and AddRightView use this height for each
                // menu item.
                if (IsCanRefresh == false) return;
                Android.Views.ViewGroup.LayoutParams layoutParams = androidSwipeLayout.LayoutParameters;
                layoutParams.Height = Height;
                androidSwipeLayout.LayoutParameters = layoutParams;
            }
        }
        public SwipeLayout()
        {

            // Outer frame holding the menus, the content and the divider; realViewGroup is the
            // content layer.
            viewGroup = new Android.Widget.FrameLayout(Application.Activity);

            androidSwipeLayout = new AndroidSwipeLayout(Application.Activity, this);
            realViewGroup = androidSwipeLayout;

            // Both strips start fully transparent and only become visible when their menu is
            // opened.
            leftLinarLayout = new Android.Widget.LinearLayout(Application.Activity) { Orientation = Android.Widget.Orientation.Horizontal, Alpha = 0 };
            rightLinarLayout = new Android.Widget.LinearLayout(Application.Activity) { Orientation = Android.Widget.Orientation.Horizontal, Alpha = 0 };

            // The divider must exist before LineColor is set below, because the setter paints its
            // background.
            lineLinearLayout = new Android.Widget.LinearLayout(Application.Activity);

            ///设置分割线的颜色。
            LineColor = lineColor;

            // Order matters: FrameLayout draws later children on top, so the content, added after
            // both strips, hides them until its margin moves.
            viewGroup.AddView(leftLinarLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            viewGroup.AddView(rightLinarLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            viewGroup.AddView(androidSwipeLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            // One dp high and pinned to the bottom, added last so it is drawn over the content.
            viewGroup.AddView(lineLinearLayout, new Android.Widget.FrameLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, DensityUtil.Dip2Px(1), Android.Views.GravityFlags.Bottom));

        }
        private void openLeftMenu()
        {
            // The right menu is closed first even when the left strip is empty and the method
            // returns early.
            hideRightMenu();
            if (leftLinarLayout.ChildCount == 0) return;
            Android.Widget.FrameLayout.LayoutParams layout =
                   (Android.Widget.FrameLayout.LayoutParams)
                   androidSwipeLayout.LayoutParameters;
            // The content shifts right by the strip width, which AddLeftView keeps at item count
            // times the item width.
            layout.LeftMargin = leftLinarLayout.LayoutParameters.Width;
            androidSwipeLayout.LayoutParameters = layout;



            leftLinarLayout.Alpha = 1;

            leftLinarLayout.ClearAnimation();

            // Slides the strip in from 10 percent of its own width to its resting place over 200
            // ms; a new animation is made on each open.
            leftLinarLayout.Animation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToSelf, 0.1f, Android.Views.Animations.Dimension.RelativeToSelf, 0, Android.Views.Animations.Dimension.RelativeToSelf, 0, Android.Views.Animations.Dimension.RelativeToSelf, 0);
            leftLinarLayout.Animation.Duration = 200;

            leftLinarLayout.Animation.StartNow();

        }
        /// <summary>
        /// Moves the content back to a zero margin and makes the left strip transparent again.
        /// </summary>
        private void hideLeftMenu()
        {
            Android.Widget.FrameLayout.LayoutParams layout =
                (Android.Widget.FrameLayout.LayoutParams)
                androidSwipeLayout.LayoutParameters;
            layout.LeftMargin = 0;
            androidSwipeLayout.LayoutParameters = layout;

            leftLinarLayout.Alpha = 0;
        }
        private void openRightMenu()
        {
            // The left menu is closed first even when the right strip is empty.
            hideLeftMenu();
            if (rightLinarLayout.ChildCount == 0) return;
            Android.Widget.FrameLayout.LayoutParams layout = (Android.Widget.FrameLayout.LayoutParams)
                androidSwipeLayout.LayoutParameters;
            // A negative margin shifts the content left by the right strip's width to uncover the
            // strip behind it.
            layout.LeftMargin = -rightLinarLayout.LayoutParameters.Width;
            androidSwipeLayout.LayoutParameters = layout;

            rightLinarLayout.Alpha = 1;

            // The right slide is made once and then reset and restarted on later opens.
            if (rightLinarLayout.Animation == null)
            {
                rightLinarLayout.Animation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToSelf, -0.1f, Android.Views.Animations.Dimension.RelativeToSelf, 0, Android.Views.Animations.Dimension.RelativeToSelf, 0, Android.Views.Animations.Dimension.RelativeToSelf, 0);
                rightLinarLayout.Animation.Duration = 200;
            }
            rightLinarLayout.Animation.Reset();

            rightLinarLayout.Animation.StartNow();
        }
        /// <summary>
        /// Moves the content back to a zero margin and makes the right strip transparent again.
        /// </summary>
        private void hideRightMenu()
        {
            Android.Widget.FrameLayout.LayoutParams layout = (Android.Widget.FrameLayout.LayoutParams)
                androidSwipeLayout.LayoutParameters;
            layout.LeftMargin = 0;
            androidSwipeLayout.LayoutParameters = layout;

            rightLinarLayout.Alpha = 0;
        }

        /// <summary>
        /// 添加左边View。
        /// </summary>
        public void AddLeftView(View view)
        {
            // Every item gets the fixed item width and the content's layout height.
            leftLinarLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(DensityUtil.Dip2Px(subViewWidth), androidSwipeLayout.LayoutParameters.Height));
            // The strip width is recomputed from the count; at density 2.0, three items of 100 dp
            // give 600 px, which is the margin openLeftMenu uses.
            leftLinarLayout.LayoutParameters.Width = leftLinarLayout.ChildCount * DensityUtil.Dip2Px(subViewWidth);
            view.Parent = this;
            view.Width = DensityUtil.Dip2Px(subViewWidth);
            view.Height = androidSwipeLayout.LayoutParameters.Height;
        }

        /// <summary>
        /// 添加右边View。
        /// </summary>
        public void AddRightView(View view)
        {
            // Sized like the left items, with the same fixed width and the content's height.
            rightLinarLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(DensityUtil.Dip2Px(subViewWidth), androidSwipeLayout.LayoutParameters.Height));
            rightLinarLayout.LayoutParameters.Width = rightLinarLayout.ChildCount * DensityUtil.Dip2Px(subViewWidth);
            Android.Widget.FrameLayout.LayoutParams layout = ((Android.Widget.FrameLayout.LayoutParams)rightLinarLayout.LayoutParameters);

            // Places the right strip against the right edge of the content; with content 1080 px
            // wide and a 400 px strip, the margin is 680.
            layout.LeftMargin = androidSwipeLayout.LayoutParameters.Width - rightLinarLayout.LayoutParameters.Width;

            view.Parent = this;
            view.Width = DensityUtil.Dip2Px(subViewWidth);
            view.Height = androidSwipeLayout.LayoutParameters.Height;
        }
        /// <summary>
        /// Content layer that sees every touch first and turns a horizontal fling into opening a
        /// menu on the outer SwipeLayout.
        /// </summary>
        internal class AndroidSwipeLayout : Android.Widget.FrameLayout, Android.Views.GestureDetector.IOnGestureListener
        {

            /// <summary>
            /// Set by OnFling and cleared on each Down; while set, touches are intercepted from
            /// children and not passed to the wrapper.
            /// </summary>
            bool isFling = false;
            /// <summary>
            /// Minimum horizontal travel in pixels for a fling to count.
            /// </summary>
            int distance = 100;
            /// <summary>
            /// Minimum horizontal speed in pixels per second for a fling to count.
            /// </summary>
            int velocity = 200;
            Android.Views.GestureDetector mGesture;
            SwipeLayout swipeLayout;

            public AndroidSwipeLayout(Android.Content.Context context,
                      SwipeLayout swipeLayout) : base(context)
            {
                this.swipeLayout = swipeLayout;
                mGesture = new Android.Views.GestureDetector(context, this);
            }


            public override bool OnTouchEvent(Android.Views.MotionEvent e)
            {
                // Events after the Down reach this view without passing OnInterceptTouchEvent, so
                // they are fed to the gesture detector here.
                if (this.IsLive() && e.Action != Android.Views.MotionEventActions.Down)
                    mGesture.OnTouchEvent(e);
                // Touches that belong to a fling are kept from the wrapper's TouchEvent.
                if (this.IsLive() && isFling == false)
                    swipeLayout.TouchEvent(e);
                // Claims every event so the rest of the gesture keeps arriving here.
                return true;
            }
            public override bool OnInterceptTouchEvent(Android.Views.MotionEvent ev)
            {
                // Events are neither intercepted nor fed to the gesture detector while IsLive()
                // reports false.
                if (!this.IsLive())
                {
                    return false;
                }

                // Down and every later event that passes through here reach the detector, so a
                // fling can be recognised over child views too.
                mGesture.OnTouchEvent(ev);

                // Once a fling is recognised, the rest of the gesture is taken from the children.
                if (isFling)
                {
                    return true;
                }

                return base.OnInterceptTouchEvent(ev);
            }

            private void requestParentDisallowInterceptTouchEvent(bool b)
            {
                for (Android.Views.IViewParent parent = this.Parent; parent != null; parent = parent.Parent)
                {

                    parent.RequestDisallowInterceptTouchEvent(b);
                }
            }

            // override GestureDetector.IOnGestureListener
            public bool OnDown(Android.Views.MotionEvent e)
            {

                // Each new gesture starts with no fling; returning false leaves the Down to normal
                // dispatch.
                isFling = false;
                return false;
            }
            // override GestureDetector.IOnGestureListener
            public bool OnFling(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float velocityX, float velocityY)
            {
                // A leftward fling opens the right menu: from x 500 to x 350 at -800 px/s gives
                // 150 > 100 and 800 > 200.
                if (e1.GetX() - e2.GetX() > distance && Math.Abs(velocityX) > velocity)
                {
                    isFling = true;
                    swipeLayout.openRightMenu();
                }
                // A rightward fling opens the left menu under the same distance and speed limits.
                if (e2.GetX() - e1.GetX() > distance && Math.Abs(velocityX) > velocity)
                {
                    isFling = true;
                    swipeLayout.openLeftMenu();
                }

                return false;
            }

            // override GestureDetector.IOnGestureListener
            public void OnLongPress(Android.Views.MotionEvent e)
            {
                RENVETOUtils.WriteLine("OnLongPress:长按不放");
            }
            // override GestureDetector.IOnGestureListener
            public bool OnScroll(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float distanceX, float distanceY)
            {
                RENVETOUtils.WriteLine("OnScroll:在屏幕上滑动");
                return false;
            }
            // override GestureDetector.IOnGestureListener
            public void OnShowPress(Android.Views.MotionEvent e)
            {
                RENVETOUtils.WriteLine("OnShowPress:手指按下一段时间，还没到长按");

            }
            // override GestureDetector.IOnGestureListener
            public bool OnSingleTapUp(Android.Views.MotionEvent e)
            {
                // A tap closes both menus unless it ends a fling.
                if (isFling == false)
                {
                    swipeLayout.hideLeftMenu();
                    swipeLayout.hideRightMenu();
                }
                RENVETOUtils.WriteLine("OnSingleTapUp:手指弹起");
                return false;
            }
        }
    }
}
