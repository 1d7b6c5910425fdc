/*
 * Wraps a cover-flow pager from the widget library as a shared View holding a list of child views.
 * viewList holds the shared views. After every add or remove, UpdateViewsList copies their Android
 * views into mAndroidViewsList and pushes that list to the pager; this is the same list instance
 * given to the pager at construction. A listener forwards the pager's click and page-change events
 * and keeps the stored page index current.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Com.Renveto.Widget.CoverFlowViewPager;

namespace Shared
{
    public class UICoverFlowView : View
    {
        public Action<int> OnSelectChangeEvent;
        public Action<int> OnCoverFlowViewClickEvent;
        OnSelectChangeListener mOnSelectChangeListener;

        RENVETOCoverFlowViewPager mRENVETOCoverFlowViewPager { get => AndroidView as RENVETOCoverFlowViewPager; set => AndroidView = value; }

        ViewGroup Parents { get; set; }


        List<Android.Views.View> mAndroidViewsList = new List<Android.Views.View>();
        List<View> viewList = new List<Shared.View>();

        public UICoverFlowView()
        {
            // Assigning the pager through this property also makes it this view's AndroidView.
            mRENVETOCoverFlowViewPager = new RENVETOCoverFlowViewPager(Application.Activity);
            mRENVETOCoverFlowViewPager.
            InitBanner(mAndroidViewsList, true, 15).
            AddPageMargin(0, 100).
            FinishConfig();


            mRENVETOCoverFlowViewPager.AddGalleryListener(new OnSelectChangeListener(this));


            // Every added child gets this one placeholder group as its Parent, not the cover flow
            // itself.
            Parents = new ViewGroup();
        }

        void UpdateViewsList()
        {
            // The list is rebuilt from scratch each time, so the pager's order always matches
            // viewList.
            mAndroidViewsList.Clear();
            foreach (var item in viewList)
            {
                mAndroidViewsList.Add(item.AndroidView);
            }
            mRENVETOCoverFlowViewPager.UpdateViewsList(mAndroidViewsList);

        }


        int pageIndex;
        public int PageIndex
        {
            get => pageIndex;
            set
            {
                // Values outside the pages are ignored and the stored index is left as it was.
                if (value < 0 || viewList.Count <= value)
                    return;

                this.pageIndex = value;
                mRENVETOCoverFlowViewPager.SetCurrentItem(pageIndex);
            }
        }


        public void Remove(View view)
        {
            if (view == null) return;
            // Removes the first matching entry. An unknown view leaves the list unchanged, but the
            // pager is still updated.
            viewList.Remove(view);
            UpdateViewsList();

        }
        public void AddChidren(View view)
        {
            view.Parent = Parents;
            viewList.Add(view);
            UpdateViewsList();
            view.Refresh();

            // Only a group's direct children are refreshed, one level deep.
            if (view is ViewGroup)
            {
                var viewGroup = (ViewGroup)view;
                for (int i = 0; i < viewGroup.ChildrenCount; i++)
                {
                    viewGroup.GetChildren(i).Refresh();
                }
            }


        }

        public void RemoveAll()
        {
            viewList.Clear();
            UpdateViewsList();

        }

        public void RemoveAt(int index)
        {
            if (GetChildren(index) != null)
            {
                // Remove deletes the first equal entry. If the same view sits at positions 0 and
                // 2, RemoveAt(2) removes the one at position 0.
                viewList.Remove(GetChildren(index));
                UpdateViewsList();
            }
        }

        public View GetChildren(int index)
        {
            // Valid indexes run from 0 to Count - 1; with 3 views, an index of 3 or -1 returns
            // null.
            if (viewList.Count - 1 < index || index < 0)
            {
                return null;
            }

            return viewList[index];
        }


        public class OnSelectChangeListener : Java.Lang.Object, RENVETOCoverFlowViewPager.IOnClickGalleryListener
        {
            UICoverFlowView _UICoverFlowView;
            public OnSelectChangeListener(UICoverFlowView view)
            {
                _UICoverFlowView = view;
            }

            public void OnGalleryClick(int p0)
            {
                _UICoverFlowView.OnCoverFlowViewClickEvent?.Invoke(p0);
                // Writes the field rather than PageIndex, so the pager is not told to move to the
                // page it just reported. The handler invoked above still sees the previous index.
                _UICoverFlowView.pageIndex = p0;
            }

            public void OnGalleryPositionChange(int p0)
            {
                _UICoverFlowView.OnSelectChangeEvent?.Invoke(p0);
                _UICoverFlowView.pageIndex = p0;
            }
        }
    }
}
