/*
 * Presents child views as horizontal pages. The shared ViewGroup owns a native frame layout that
 * hosts an InnerHorizontalPages, which positions the children, tracks swipes and snaps between
 * pages. Adding a child parents it, records it in viewList and adds its native view to the inner
 * layout, which relocates every page. Removals relocate the pages and clamp the page index. Size,
 * spacing and scroll settings are forwarded to the inner layout, which raises the PageChange,
 * StartScrollAction and EndScrollAction callbacks. Optional left and right image views can be
 * shown beside the first and last pages.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;


namespace Shared
{
    public class HorizontalPages : ViewGroup
    {
        /// <summary>
        /// 页码改变
        /// </summary>
        public Action<HorizontalPages, int> PageChange = null;
        public Action StartScrollAction = null;
        public Action EndScrollAction = null;

        ImageView LeftImageView = null;
        ImageView RightImageView = null;

        /// <summary>
        ///  是否已添加左右View
        /// </summary>
        public bool IsSetLeftAndRightImageView = false;

        public HorizontalPages()
        {
            // The frame layout is the view exposed to the parent, and the inner paging layout
            // inside it does the layout and touch handling.
            viewGroup = new AndroidFrameLayout(Application.Activity, null);
            realViewGroup = new InnerHorizontalPages(Application.Activity, this);
            viewGroup.AddView(realViewGroup);
        }

        /// <summary>
        /// 设置左右试图
        /// </summary>
        /// <param name="mLeftImageView"></param>
        /// <param name="mRightImageView"></param>
        public void SetLeftAndRightImageView(ImageView mLeftImageView, ImageView mRightImageView)
        {
            // Both views are required; if either is null, nothing changes.
            if (mLeftImageView == null) return;
            if (mRightImageView == null) return;

            (realViewGroup as InnerHorizontalPages).RemoveAllViews();
            LeftImageView = mLeftImageView;
            (realViewGroup as InnerHorizontalPages).AddView(LeftImageView.AndroidView);
            LeftImageView.Parent = this;
            LeftImageView.Refresh();

            RightImageView = mRightImageView;
            (realViewGroup as InnerHorizontalPages).AddView(RightImageView.AndroidView);
            RightImageView.Parent = this;
            RightImageView.Refresh();

            IsSetLeftAndRightImageView = true;
        }

        private int pageIndex = 0;
        /// <summary>
        /// 页码
        /// </summary>
        public int PageIndex
        {
            get
            {
                // The getter reports the inner layout's current page, not the stored pageIndex.
                return (realViewGroup as InnerHorizontalPages).CurrentScreen;
            }
            set
            {
                // Negative values are ignored. The value is stored even while refreshing is
                // blocked, but it is applied only when IsCanRefresh allows it, through
                // SetSelection, which clamps to the last child.
                if (value < 0 || ChildrenCount < value)
                    return;
                pageIndex = value;
                if (IsCanRefresh == false)
                {
                    return;
                }
                (realViewGroup as InnerHorizontalPages).SetSelection(value);
            }
        }

        /// <summary>
        /// Written by the inner layout: true when a drag or snap starts, false about 100 ms after
        /// the snap animation ends.
        /// </summary>
        public bool isScrolling = false;

        public bool ScrollEnabled
        {
            get
            {
                return (realViewGroup as InnerHorizontalPages).ScrollEnabled;
            }
            set
            {
                (realViewGroup as InnerHorizontalPages).ScrollEnabled = value;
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
                if (IsCanRefresh == false)
                {
                    return;
                }

                // The inner layout reads its own LayoutParameters width and height to size and
                // space the pages, so these are kept equal to this view's size.
                Android.Views.ViewGroup.LayoutParams p = realViewGroup.LayoutParameters;
                p.Height = Height;
                realViewGroup.LayoutParameters = p;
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
                if (IsCanRefresh == false)
                {
                    return;
                }

                Android.Views.ViewGroup.LayoutParams p = realViewGroup.LayoutParameters;
                p.Width = Width;
                realViewGroup.LayoutParameters = p;
            }
        }

        /// <summary>
        /// Adding the native view triggers ReLocation. The child and its direct children are
        /// refreshed only when refreshing is allowed.
        /// </summary>
        public override void AddChidren(View view)
        {
            view.Parent = this;
            viewList.Add(view);

            (realViewGroup as InnerHorizontalPages).AddView(view.AndroidView);

            if (IsCanRefresh == false)
            {
                return;
            }
            view.Refresh();

            if (view is ViewGroup)
            {
                ViewGroup viewGroup = view as ViewGroup;
                for (int i = 0; i < viewGroup.ChildrenCount; i++)
                {
                    viewGroup.GetChildren(i).Refresh();
                }
            }
        }

        internal override void Remove(View view)
        {
            base.Remove(view);
            (realViewGroup as InnerHorizontalPages).ReLocation();

            // Keeps the index within range. For example, with 3 pages showing index 2, removing
            // one sets PageIndex to 1.
            if (PageIndex > ChildrenCount - 1)
                PageIndex = ChildrenCount - 1;
        }

        public override void RemoveAll()
        {
            base.RemoveAll();
            (realViewGroup as InnerHorizontalPages).ReLocation();
            // After everything is removed, the index returns to the first page.
            PageIndex = 0;
        }

        public override void RemoveAt(int index)
        {
            // Out-of-range indexes are ignored rather than throwing.
            if (viewList.Count - 1 < index || index < 0)
                return;

            Remove(viewList[index]);
        }

        /// <summary>
        /// 距离左边间距
        /// </summary>
        public int JMBJ
        {
            get
            {
                return (realViewGroup as InnerHorizontalPages).JMBJ;
            }
            // Setting it recomputes the inner page width as width − 2 × (TCBJ + JMBJ). The inner
            // layout uses that width only for the left and right image views.
            set
            {
                (realViewGroup as InnerHorizontalPages).JMBJ = value;
                (realViewGroup as InnerHorizontalPages).RefreshPageWidth();
            }
        }

        /// <summary>
        /// 统一宽度
        /// </summary>
        public int TCBJ
        {
            get
            {
                return (realViewGroup as InnerHorizontalPages).TCBJ;
            }
            set
            {
                (realViewGroup as InnerHorizontalPages).TCBJ = value;
                (realViewGroup as InnerHorizontalPages).RefreshPageWidth();
            }
        }

        /// <summary>
        /// This and Decelerating both report the same scrolling flag.
        /// </summary>
        public bool ISScrolling
        {
            get
            {
                return isScrolling;
            }
        }

        public bool Decelerating
        {
            get
            {
                return isScrolling;
            }
        }
    }
}
