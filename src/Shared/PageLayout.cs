/*
 * Builds a horizontal pager from an outer frame holding a ViewFlow of pages and a 30 dp strip of
 * dot buttons along the bottom, one dot per page. AddChidren and Remove keep viewList, the dots
 * and the ViewFlow children in the same order, so a page's index is also its dot's index. The
 * ViewFlow reports switches to onSwitched, which highlights the matching dot and raises
 * PageChange. The Width and Height setters pass the size to the ViewFlow only once refreshing is
 * allowed.
 */
using System;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Shared
{
    /// <summary>
    /// 水平方向滚动，两边下标。
    /// </summary>
    public class PageLayout : ViewGroup, ViewFlow.ViewSwitchListener
    {
        /// <summary>
        /// Receives the pager and the new page index after each switch.
        /// </summary>
        public Action<PageLayout, int> PageChange;
        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Only the ViewFlow is resized; the dot strip keeps its own size.
                base.Height = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                var layoutParams = realViewGroup.LayoutParameters;
                layoutParams.Height = Height;
                realViewGroup.LayoutParameters = layoutParams;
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
                if (!IsCanRefresh)
                {
                    return;
                }
                var layoutParams = realViewGroup.LayoutParameters;
                layoutParams.Width = Width;
                realViewGroup.LayoutParameters = layoutParams;
            }
        }
        AndroidLinearLayout androidLinearLayout;//用于存储小点
        public PageLayout()
        {
            viewGroup = new AndroidFrameLayout(Application.Activity, null);
            // The ViewFlow reports page switches back to this object through onSwitched.
            realViewGroup = new ViewFlow(Application.Activity, this);
            (realViewGroup as ViewFlow).setOnViewSwitchListener(this);
            viewGroup.AddView(realViewGroup);

            androidLinearLayout = new AndroidLinearLayout(Application.Activity, this);
            androidLinearLayout.SetGravity(GravityFlags.Center);
            // Added after the ViewFlow, so the dot strip overlays the bottom of the pages.
            viewGroup.AddView(androidLinearLayout, new Android.Widget.FrameLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, DensityUtil.Dip2Px(30), GravityFlags.Bottom));
        }
        /// <summary>
        /// 判断指示点是否显示。
        /// </summary>
        public bool IsShowPoint
        {
            get
            {
                return androidLinearLayout.Visibility == ViewStates.Visible;
            }
            set
            {
                // Invisible rather than Gone, so the strip keeps its place in the layout.
                androidLinearLayout.Visibility = value ? ViewStates.Visible : ViewStates.Invisible;
            }
        }
        public bool ScrollEnabled
        {
            get
            {
                return (realViewGroup as ViewFlow).ScrollEnabled;
            }
            set
            {
                (realViewGroup as ViewFlow).ScrollEnabled = value;
            }
        }
        /// <summary>
        /// Stored by the setter, but the getter reads the ViewFlow's position instead.
        /// </summary>
        int pageIndex;//页码
        public int PageIndex
        {
            get
            {
                return (realViewGroup as ViewFlow).Position;
            }
            set
            {
                // Values outside the pages are ignored.
                if (value < 0 || ChildrenCount <= value)
                {
                    return;
                }

                pageIndex = value;
                // When refreshing is not allowed, the index is only stored and the ViewFlow is not
                // moved.
                if (!IsCanRefresh)
                {
                    return;
                }
                (realViewGroup as ViewFlow).SetSelection(value);
            }
        }
        public override void AddChidren(View view)
        {
            view.Parent = this;
            viewList.Add(view);
            var tempButton = new Android.Widget.Button(Application.Activity);
            int radius = DensityUtil.Dip2Px(5);
            GradientDrawable tempDrawable = new GradientDrawable();//设置点的图形。
            // The first dot starts highlighted because the first page is shown first. A 10 dp dot
            // with a 5 dp corner radius is drawn as a circle.
            if (viewList.Count == 1)//第一个点入的时候，颜色和其他点不一样。
                tempDrawable.SetColor(Android.Graphics.Color.GhostWhite);
            else
                tempDrawable.SetColor(Android.Graphics.Color.Gray);
            tempDrawable.SetCornerRadius(radius);
            tempButton.Background = tempDrawable;
            LinearLayout.LayoutParams tempLp = new LinearLayout.LayoutParams(DensityUtil.Dip2Px(10), DensityUtil.Dip2Px(10));//设置点的格式。
            tempLp.RightMargin = DensityUtil.Dip2Px(10);
            androidLinearLayout.AddView(tempButton, tempLp);
            // The page is added before the refresh check, so pages and dots stay in step even when
            // not refreshed.
            realViewGroup.AddView(view.AndroidView);
            if (!IsCanRefresh)
            {
                return;//不能刷新的话，错误就不显示了。
            }
            if (2 <= viewList.Count)
            {
                // Places the new page just after the right edge of the previous one.
                view.X = viewList[viewList.Count - 2].Right;
            }
            view.Refresh();
            if (GetType() == typeof(VerticalScrolViewLayout))//滚动布局需用此方式补偿高度不足。
            {
                // Pads with a filler when the pages are shorter than the container. For example, a
                // container of 800 and pages totalling 500 give tempHeight 490 and a filler of
                // 310.
                int tempHeight = -10;
                foreach (var subview in viewList)
                {
                    tempHeight += subview.Height;
                }
                realViewGroup.AddView(new LinearLayout(Application.Activity) { Tag = "填充" }, new Android.Views.ViewGroup.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, tempHeight < realViewGroup.LayoutParameters.Height ? realViewGroup.LayoutParameters.Height - tempHeight : 0));
            }
            // Refreshes the children of an added group too, so their layout applies now.
            if (view is ViewGroup)
            {
                var viewGroup = (ViewGroup)view;
                for (int i = 0; i < viewGroup.ChildrenCount; i++)
                {
                    viewGroup.GetChildren(i).Refresh();
                }
            }
        }
        internal override void Remove(View view)
        {
            if (view == null)
            {
                return;
            }
            // The viewList index is also the dot's index, because both are appended together.
            int index = viewList.FindIndex(obj => obj == view);
            if (index < 0)
            {
                return;
            }
            viewList.Remove(view);
            androidLinearLayout.RemoveViewAt(index);
            realViewGroup.RemoveView(view.AndroidView);
            view.Parent = null;
            (realViewGroup as ViewFlow).SetSelection(PageIndex);
        }
        public override void RemoveAll()
        {
            // The loop ends only when RemoveFromParent takes the first page out of viewList.
            while (0 < viewList.Count)
            {
                GetChildren(0)?.RemoveFromParent();
            }
            // Clears any dots left after the pages are gone.
            androidLinearLayout.RemoveAllViews();
            (realViewGroup as ViewFlow).SetSelection(0);
        }
        public override void RemoveAt(int index)
        {
            if (index > viewList.Count - 1 || index < 0)
            {
                return;
            }
            GetChildren(index)?.RemoveFromParent();
        }
        /// <summary>
        /// 设置选择哪个View。
        /// </summary>
        /// <param name="realView"></param>
        /// <param name="pageIndex"></param>
        public void onSwitched(Android.Views.View realView, int pageIndex)
        {
            // Exactly one dot, the one at pageIndex, is highlighted; a negative index highlights
            // none and skips PageChange.
            for (int i = 0; i < androidLinearLayout.ChildCount; i++)
            {
                var tempView = androidLinearLayout.GetChildAt(i);
                var tempDrawable = (GradientDrawable)tempView.Background;
                if (i == pageIndex)
                {
                    tempDrawable.SetColor(Android.Graphics.Color.GhostWhite);
                }
                else
                {
                    tempDrawable.SetColor(Android.Graphics.Color.Gray);
                }
                tempView.Background = tempDrawable;
            }
            if (PageChange != null && 0 <= pageIndex)
            {
                PageChange(this, pageIndex);
            }
        }
    }
}
