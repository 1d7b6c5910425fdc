/*
 * Builds a pull-to-refresh container from SmartRefreshLayout. The outer refresh layout becomes
 * viewGroup, it holds a ScrollView, and inside that a vertical AndroidLinearLayout becomes
 * realViewGroup. A pull on the header, or a call to BeginHeaderRefreshing, makes the library call
 * the nested listener, which runs BeginHeaderRefreshingAction. The caller closes the header with
 * EndHeaderRefreshing. The Width and Height setters also size realViewGroup to match the
 * container.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using System;

namespace Shared
{
    public class VerticalRefreshLayout : ViewGroup
    {
        public Action BeginHeaderRefreshingAction;

        private Android.Widget.ScrollView mAndroidRefreshScrolView;

        private Com.Scwang.Smartrefresh.Layout.SmartRefreshLayout mSmartRefreshLayout;
        private OnRefreshListener mOnRefreshListener;

        private bool _isCanHeaderRefresh;

        public VerticalRefreshLayout() : base()
        {
            mSmartRefreshLayout = new Com.Scwang.Smartrefresh.Layout.SmartRefreshLayout(Application.Activity);
            var refreshHeader = new Com.Scwang.Smartrefresh.Layout.Header.ClassicsHeader(Application.Activity);
            // Hides the last-updated time text in the classic header.
            refreshHeader.SetEnableLastTime(false);
            mSmartRefreshLayout.SetRefreshHeader(refreshHeader);
            mOnRefreshListener = new OnRefreshListener(this);
            mSmartRefreshLayout.SetOnRefreshListener(mOnRefreshListener);

            viewGroup = mSmartRefreshLayout;

            mAndroidRefreshScrolView = new Android.Widget.ScrollView(Application.Activity, null);
            viewGroup.AddView(mAndroidRefreshScrolView);

            // Inner vertical layout placed in the ScrollView, so anything it holds scrolls beneath
            // the refresh header.
            realViewGroup = new AndroidLinearLayout(Application.Activity, this);
            (realViewGroup as AndroidLinearLayout).Orientation = Android.Widget.Orientation.Vertical;
            mAndroidRefreshScrolView.AddView(realViewGroup);
            _isCanHeaderRefresh = true;
        }

        public override int Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;

                // When the base IsCanRefresh is false, the inner layout keeps its own width;
                // otherwise it takes the container's width.
                if (!IsCanRefresh) return;

                var layoutParams = realViewGroup.LayoutParameters;
                layoutParams.Width = Width;
                realViewGroup.LayoutParameters = layoutParams;

            }
        }
        public override int Height
        {
            get { return base.Height; }
            set
            {
                base.Height = value;

                // Same rule as Width, applied to height.
                if (!IsCanRefresh) return;

                var layoutParams = realViewGroup.LayoutParameters;
                layoutParams.Height = Height;
                realViewGroup.LayoutParameters = layoutParams;

            }
        }
        private bool IsCanHeaderRefresh
        {
            get { return _isCanHeaderRefresh; }
            set { _isCanHeaderRefresh = value; }
        }

        public void BeginHeaderRefreshing()
        {
            // The flag is set to true in the constructor and is read only by the two header
            // methods.
            if (!IsCanHeaderRefresh) return;

            // AutoRefresh is skipped while a refresh is already running, so a second one does not
            // start.
            if (mSmartRefreshLayout.State != Com.Scwang.Smartrefresh.Layout.Constant.RefreshState.Refreshing)
            {
                mSmartRefreshLayout.AutoRefresh();
            }
        }
        public void EndHeaderRefreshing()
        {
            if (!IsCanHeaderRefresh) return;

            // FinishRefresh is called only in the Refreshing state, so a call with no refresh
            // running does nothing.
            if (mSmartRefreshLayout.State == Com.Scwang.Smartrefresh.Layout.Constant.RefreshState.Refreshing)
            {
                mSmartRefreshLayout.FinishRefresh();
            }
        }

        public bool VerticalScrollBarEnabled
        {
            get { return mAndroidRefreshScrolView.VerticalScrollBarEnabled; }
            set { mAndroidRefreshScrolView.VerticalScrollBarEnabled = value; }
        }

        public class OnRefreshListener : Java.Lang.Object, Com.Scwang.Smartrefresh.Layout.Listener.IOnRefreshListener
        {
            VerticalRefreshLayout _VerticalRefreshLayout;

            public OnRefreshListener(VerticalRefreshLayout view)
            {
                _VerticalRefreshLayout = view;
            }

            public void OnRefresh(Com.Scwang.Smartrefresh.Layout.Api.IRefreshLayout p0)
            {
                // Runs for a user pull and for AutoRefresh alike; the header stays in its
                // refreshing state until EndHeaderRefreshing is called.
                _VerticalRefreshLayout.BeginHeaderRefreshingAction?.Invoke();
            }
        }
    }
}
