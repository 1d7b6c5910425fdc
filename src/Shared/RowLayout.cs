/*
 * A swipeable row with hidden left and right menus. An outer FrameLayout stacks four layers in
 * order: the left menu layer, the right menu layer, the row's content container and a thin bottom
 * line. A horizontal drag caught by the content container first closes any open menu on sibling
 * RowLayouts in the same parent. It then opens a menu by shifting the container's left margin, so
 * the menu layer beneath shows through as it fades in and slides a short way. IsShowLeft and
 * IsShowRight hold the open state. AddLeftView and AddRightView size each menu layer to the total
 * width of its children.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;


namespace Shared
{
    /// <summary>
    /// 行
    /// </summary>
    public class RowLayout : ViewGroup
    {
        /// <summary>
        /// 颜色
        /// </summary>
        private uint lineColor = 0x62818181;
        /// <summary>
        /// 行
        /// </summary>
        private AndroidRowLayout androidRowLayout;
        /// <summary>
        /// 打开菜单事件
        /// </summary>
        public Action OpenMenuAction;
        /// <summary>
        /// 左滑图层
        /// </summary>
        private LinearLayout leftLinarLayout;
        /// <summary>
        /// 右滑图层
        /// </summary>
        private LinearLayout rightLinarLayout;
        /// <summary>
        /// 线图层
        /// </summary>
        private LinearLayout lineLinearLayout;

        /// <summary>
        /// The setter stores the value and repaints the line layer at once. The constructor assigns
        /// the field to this property, so the default colour is applied there.
        /// </summary>
        public virtual uint LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                // The value is split into its a, r, g, b bytes. Example: 0x62818181 gives a =
                // 0x62 and 0x81 for each of the other three bytes.
                byte r = (byte)(lineColor / 256 / 256 % 256);
                byte g = (byte)(lineColor / 256 % 256);
                byte b = (byte)(lineColor % 256);
                byte a = (byte)(lineColor / 256 / 256 / 256 % 256);
                lineLinearLayout.SetBackgroundColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        /// <summary>
        /// 是否展示
        /// </summary>
        public bool IsShowLeft;
        /// <summary>
        /// 是否展示
        /// </summary>
        public bool IsShowRight;
        /// <summary>
        /// 行
        /// </summary>
        public RowLayout()
        {
            // viewGroup is the outer frame that holds every layer. The content container is
            // created next and becomes realViewGroup.
            viewGroup = new Android.Widget.FrameLayout(Shared.Application.Activity);
            androidRowLayout = new AndroidRowLayout(Shared.Application.Activity, this);
            // A right-to-left drag calls OpenRightMenu. If the left menu is open, that call only
            // closes the left menu, so the same swipe undoes an open menu rather than opening the
            // other one.
            androidRowLayout.RightToLeftAction += () =>
            {
                HideOtherRowLayout();
                OpenRightMenu();
            };
            androidRowLayout.LeftToRightAction += () =>
            {
                HideOtherRowLayout();
                OpenLeftMenu();
            };
            realViewGroup = androidRowLayout;
            leftLinarLayout = new LinearLayout(Shared.Application.Activity) { Orientation = Orientation.Horizontal, Alpha = 0 };
            rightLinarLayout = new LinearLayout(Shared.Application.Activity) { Orientation = Orientation.Horizontal, Alpha = 0 };
            lineLinearLayout = new LinearLayout(Shared.Application.Activity);
            // The self-assignment runs the LineColor setter to paint the default colour. It must
            // come after lineLinearLayout is created, because the setter writes to that layout.
            LineColor = lineColor; 
            // FrameLayout draws later children on top. The two menu layers therefore sit under the
            // content container until its margin moves aside, and the line layer, added last,
            // stays visible above everything.
            viewGroup.AddView(leftLinarLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            viewGroup.AddView(rightLinarLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            viewGroup.AddView(androidRowLayout, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent));
            // The line is Dip2Px(1) pixels tall and is pinned to the bottom edge by its gravity.
            viewGroup.AddView(lineLinearLayout, new Android.Widget.FrameLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Shared.DensityUtil.Dip2Px(1), GravityFlags.Bottom));
        }
        /// <summary>
        /// 将其余行的菜单隐藏
        /// </summary>
        private void HideOtherRowLayout()
        {
            try
            {
                if (Parent != null)
                {
                    // Walks the parent's child list and closes any other RowLayout with a menu
                    // open. Only swipe-driven opens call this, so a direct OpenLeftMenu or
                    // OpenRightMenu call leaves other rows as they are.
                    foreach (View v in Parent.viewList)
                    {
                        if (v is RowLayout && v != this)
                        {
                            if ((v as RowLayout).IsShowRight || (v as RowLayout).IsShowLeft)
                            {
                                (v as RowLayout).HideMenu();
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// 隐藏菜单
        /// </summary>
        public void HideMenu()
        {
            if (IsShowLeft)
            {
                this.HideLeftMenu();
            }
            if (IsShowRight)
            {
                this.HideRightMenu();
            }
        }
        /// <summary>
        /// 打开菜单
        /// </summary>
        public void OpenLeftMenu()
        {
            // When the right menu is open, this call only closes it. A second call is needed to
            // actually show the left menu.
            if (IsShowRight)
            {
                HideRightMenu();
            }
            else
            {
                // With no left views there is nothing to reveal, so the flag, margin and
                // OpenMenuAction are all left untouched.
                if (leftLinarLayout.ChildCount == 0) return;
                IsShowLeft = true;
                var para = (Android.Widget.FrameLayout.LayoutParams)androidRowLayout.LayoutParameters;
                // Moving the content right by the left layer's width uncovers that layer at the
                // left edge. For example, two children of 100dp each make the layer 200dp wide,
                // and the content shifts 200dp to the right.
                para.LeftMargin = (leftLinarLayout.LayoutParameters.Width);
                androidRowLayout.LayoutParameters = para;
                leftLinarLayout.Alpha = 1f;
                // The slide animation is built once and then reset and restarted on every open. It
                // starts 10% of the parent's width to the right of its final position and settles
                // there over 200 ms.
                if (leftLinarLayout.Animation == null)
                {
                    leftLinarLayout.Animation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToParent, 0.1f, Android.Views.Animations.Dimension.RelativeToParent, 0f,
                    Android.Views.Animations.Dimension.RelativeToParent, 0, Android.Views.Animations.Dimension.RelativeToParent, 0);
                    leftLinarLayout.Animation.Duration = 200;
                }
                leftLinarLayout.Animation.Reset();
                leftLinarLayout.Animation.StartNow();
                // Listeners are notified only after the flag and margin already reflect the open
                // menu.
                OpenMenuAction?.Invoke();
            }
        }
        /// <summary>
        /// 隐藏菜单
        /// </summary> 
        public void HideLeftMenu()
        {
            // Closing has no animation: the margin snaps back to 0 and the layer is hidden by
            // setting its alpha to 0.
            IsShowLeft = false;

            var para = (Android.Widget.FrameLayout.LayoutParams)androidRowLayout.LayoutParameters;
            para.LeftMargin = (0);
            androidRowLayout.LayoutParameters = para;
            leftLinarLayout.Alpha = 0f;
        }
        
        /// <summary>
        /// 打开菜单
        /// </summary>
        public void OpenRightMenu()
        {

            if (IsShowLeft)
            {
                HideLeftMenu();
            }
            else
            {
                // As on the left side, an empty right layer makes this a no-op.
                if (rightLinarLayout.ChildCount == 0) return;
                IsShowRight = true;
                var para = (Android.Widget.FrameLayout.LayoutParams)androidRowLayout.LayoutParameters;
                // A negative margin slides the content left by the right layer's width. This
                // exposes the right layer, which AddRightView placed against the right edge.
                para.LeftMargin = -(rightLinarLayout.LayoutParameters.Width);
                androidRowLayout.LayoutParameters = para;
                rightLinarLayout.Alpha = 1f;
                if (rightLinarLayout.Animation == null)
                {
                    // Mirrors the left animation: the layer starts 10% of the parent's width to
                    // the left and slides into place over 200 ms.
                    rightLinarLayout.Animation = new Android.Views.Animations.TranslateAnimation(Android.Views.Animations.Dimension.RelativeToParent, -0.1f, Android.Views.Animations.Dimension.RelativeToParent, 0f,
                   Android.Views.Animations.Dimension.RelativeToParent, 0, Android.Views.Animations.Dimension.RelativeToParent, 0);
                    rightLinarLayout.Animation.Duration = 200;
                }
                rightLinarLayout.Animation.Reset();
                rightLinarLayout.Animation.StartNow();
                OpenMenuAction?.Invoke();
            }
        }
        /// <summary>
        /// 隐藏菜单
        /// </summary> 
        public void HideRightMenu()
        {
            IsShowRight = false;
            var para = (Android.Widget.FrameLayout.LayoutParams)androidRowLayout.LayoutParameters;
            para.LeftMargin = (0);
            androidRowLayout.LayoutParameters = para;
            rightLinarLayout.Alpha = 0f;
        }

        /// <summary>
        /// The setter copies the new width onto the content container's layout params, so the
        /// swipeable content matches the row. Nothing is copied while IsCanRefresh is false.
        /// </summary>
        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                // The base property is written first so that the getter below returns the new
                // value when it is copied.
                base.Width = value;
                if (!IsCanRefresh) return;
                var Params = androidRowLayout.LayoutParameters;
                Params.Width = Width;
                androidRowLayout.LayoutParameters = Params;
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
                var Params = androidRowLayout.LayoutParameters;
                Params.Height = Height;
                androidRowLayout.LayoutParameters = Params;
            }
        }
        /// <summary>
        /// 子视图宽度
        /// </summary>
        private int subViewWidth = Shared.DensityUtil.Dip2Px(100);

        /// <summary>
        /// Width in pixels given to every menu child while IsUseSameSubViewWidth is true. It
        /// defaults to Dip2Px(100).
        /// </summary>
        public int SubViewWidth
        {
            get { return subViewWidth; }
            set { subViewWidth = value; }
        }
        /// <summary>
        /// 是否统一子视图宽度
        /// </summary>
        private bool isUseSameSubViewWidth = true;
        /// <summary>
        /// 是否统一子视图宽度
        /// </summary>
        public bool IsUseSameSubViewWidth
        {
            get { return isUseSameSubViewWidth; }
            set { isUseSameSubViewWidth = value; }
        }
        /// <summary>  
        /// 计算长度 
        /// </summary>  
        private int GetAllLeftViewWidth()
        {

            // Adds up the layout widths of the left layer's children and skips any child without
            // layout params. Three children at Dip2Px(100) each sum to three times that value.
            int sum = 0;
            for (var i = 0; i < leftLinarLayout.ChildCount; i++)
            {
                if (leftLinarLayout.GetChildAt(i).LayoutParameters != null)
                {
                    sum = sum + leftLinarLayout.GetChildAt(i).LayoutParameters.Width;
                }
            }
            return sum;
        }
        /// <summary>
        /// 计算长度  
        /// </summary> 
        private int GetAllRightViewWidth()
        {

            int sum = 0;
            for (var i = 0; i < rightLinarLayout.ChildCount; i++)
            {
                if (rightLinarLayout.GetChildAt(i).LayoutParameters != null)
                {
                    sum = sum + rightLinarLayout.GetChildAt(i).LayoutParameters.Width;
                }
            }
            return sum;
        }
        /// <summary>
        /// 添加视图
        /// </summary>
        /// <param name="view">视图</param>
        public void AddLeftView(View view)
        {
            // In uniform mode every child gets SubViewWidth; otherwise the view's own Width is
            // used. The chosen value is later written back onto the view.
            int width = isUseSameSubViewWidth ? SubViewWidth : view.Width;
            if (isUseSameSubViewWidth)
            {
                // The child's height is taken from the content container's layout height at this
                // moment. If Height has not been set yet, that value is still MatchParent (-1).
                leftLinarLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(width, androidRowLayout.LayoutParameters.Height));
            }
            else
            {
                // Only the non-uniform branch uses LinearLayout params, which allow each child to
                // be centred horizontally.
                Android.Widget.LinearLayout.LayoutParams param = new Android.Widget.LinearLayout.LayoutParams(width, androidRowLayout.LayoutParameters.Height);
                param.Gravity = Android.Views.GravityFlags.CenterHorizontal;
                leftLinarLayout.AddView(view.AndroidView, param);
            }
            // After each add, the layer width is recomputed as the sum of all its children.
            // OpenLeftMenu later uses this sum as the shift distance.
            leftLinarLayout.LayoutParameters.Width = (GetAllLeftViewWidth());

            // Links the view back to this row and syncs its Width and Height with the sizes used
            // for its native layout.
            view.Parent = this;
            view.Width = width;
            view.Height = androidRowLayout.LayoutParameters.Height;
        }
        /// <summary>
        /// 添加视图
        /// </summary>
        /// <param name="view">视图</param>
        public void AddRightView(View view)
        {
            int width = isUseSameSubViewWidth ? SubViewWidth : view.Width;
            if (isUseSameSubViewWidth)
            {
                rightLinarLayout.AddView(view.AndroidView, new Android.Views.ViewGroup.LayoutParams(width, androidRowLayout.LayoutParameters.Height));
            }
            else
            {
                Android.Widget.LinearLayout.LayoutParams param = new Android.Widget.LinearLayout.LayoutParams(width, androidRowLayout.LayoutParameters.Height);
                param.Gravity = Android.Views.GravityFlags.CenterHorizontal;
                rightLinarLayout.AddView(view.AndroidView, param);
            }
            // After the sum, the layer's left margin is set to the content width minus the layer
            // width, which places the layer against the right edge. For example, content 1080px
            // wide with two 300px children gives a 600px layer at margin 480. The content width is
            // read at add time, so a content width still at MatchParent (-1) yields -601.
            rightLinarLayout.LayoutParameters.Width = (GetAllRightViewWidth());
            (rightLinarLayout.LayoutParameters as Android.Widget.FrameLayout.LayoutParams).LeftMargin = (androidRowLayout.LayoutParameters.Width - rightLinarLayout.LayoutParameters.Width);


            view.Parent = this;
            view.Width = width;
            view.Height = androidRowLayout.LayoutParameters.Height;
        }
        /// <summary>
        /// 行容器
        /// </summary>
        private class AndroidRowLayout : Android.Widget.FrameLayout
        {
            /// <summary>
            /// The owning RowLayout. It receives touch events until a swipe has fired.
            /// </summary>
            private View _view;

            private float mLastX;
            private float mLastY;

            /// <summary>
            /// The platform's scaled touch slop, read on every access. A drag must exceed it before
            /// a swipe action fires.
            /// </summary>
            private int mTouchSlop
            {
                get
                {
                    return Android.Views.ViewConfiguration.Get(base.Context).ScaledTouchSlop;
                }
            }

            public Action RightToLeftAction;
            public Action LeftToRightAction;

            public AndroidRowLayout(Android.Content.Context context, View view) : base(context)
            {
                this._view = view;
            }
            /// <summary>
            /// Set once a swipe action has fired in the current gesture and cleared on each Down.
            /// This keeps each gesture to one action and stops further touch forwarding to the row.
            /// </summary>
            private bool isActioned = false;
            /// <summary>
            /// Set through RequestDisallowInterceptTouchEvent. While true, OnInterceptTouchEvent
            /// skips swipe detection entirely.
            /// </summary>
            private bool disallowIntercept = false;
             
            /// <summary>
            /// Shared swipe detector used by both the intercept and touch paths. Down records the
            /// raw start point and asks ancestors not to intercept. Move compares the offset from
            /// that start point, because mLastX and mLastY are never updated on Move.
            /// </summary>
            private bool action(Android.Views.MotionEvent e)
            {
                switch (e.Action)
                {
                    case Android.Views.MotionEventActions.Down:
                        {
                            mLastX = e.RawX;
                            mLastY = e.RawY;
                            Parent?.RequestDisallowInterceptTouchEvent(true);
                            break;
                        }
                    case Android.Views.MotionEventActions.Move:
                        {
                            float x = e.RawX;
                            float y = e.RawY;
                            float deltaX = x - mLastX;
                            float deltaY = y - mLastY;
                            // A mostly horizontal move returns true even before the slop is
                            // crossed, so OnInterceptTouchEvent claims the gesture away from the
                            // row's children. For example, Down at x=500 and Move at x=460 with a
                            // slop of 24 gives deltaX -40, which fires RightToLeftAction.
                            if (Math.Abs(deltaY) < Math.Abs(deltaX))
                            {
                                if (!isActioned)
                                {
                                    if (deltaX < -mTouchSlop)
                                    {
                                        isActioned = true;
                                        RightToLeftAction?.Invoke( );
                                    }
                                    if (deltaX > mTouchSlop)
                                    {
                                        isActioned = true;
                                        LeftToRightAction?.Invoke();
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                // A mostly vertical move of more than 4 raw pixels releases the
                                // ancestors, so an enclosing list can take over and scroll.
                                if (4 < Math.Abs(deltaY))
                                {
                                    Parent?.RequestDisallowInterceptTouchEvent(false);
                                }
                            }
                            break;
                        }

                }
                return false;
            }

            /// <summary>
            /// Each new gesture starts clean: the action latch is cleared and the intercept block
            /// is lifted here and up the parent chain.
            /// </summary>
            public override bool DispatchTouchEvent(Android.Views.MotionEvent e)
            {
                if (e.Action == Android.Views.MotionEventActions.Down)
                {
                    isActioned = false;
                    RequestDisallowInterceptTouchEvent(false);
                }
                return base.DispatchTouchEvent(e);
            }
            public override bool OnInterceptTouchEvent(MotionEvent e)
            {
                if (disallowIntercept)
                {
                    return false;
                }
                if (action(e))
                {
                    return true;
                }
                return base.OnInterceptTouchEvent(e);
            }
            /// <summary>
            /// Touches that land on the container itself still run swipe detection. Returning true
            /// keeps the rest of the gesture coming here.
            /// </summary>
            public override bool OnTouchEvent(MotionEvent e)
            {
                if (!isActioned)
                {
                    _view.TouchEvent(e);
                }
                action(e);
                return true;
            }
            /// <summary>
            /// Stores the flag that OnInterceptTouchEvent checks, then passes the request to the
            /// base class and to the parent.
            /// </summary>
            public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
            {
                this.disallowIntercept = disallowIntercept;
                base.RequestDisallowInterceptTouchEvent(disallowIntercept);
                Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
            }
        }
    }
}
