// Stand-in of com.renveto.widget.coverflowviewpager.RENVETOCoverFlowViewPager: a pager whose
// pages stand side by side, each the pager's size, the current one in view. A sideways drag past
// the touch slop is taken from the page and moves the pages with the finger; on the lift a drag
// over a third of the width or a fling goes one page on and the listeners hear the new position.
// A tap on the current page reports its index as a click. Its settings are kept, not drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Com.Renveto.Widget.CoverFlowViewPager
{
    public class RENVETOCoverFlowViewPager : Android.Widget.FrameLayout
    {
        public interface IOnClickGalleryListener : Android.Runtime.IJavaObject
        {
            void OnGalleryClick(int p0);
            void OnGalleryPositionChange(int p0);
        }
        readonly List<IOnClickGalleryListener> listeners = new List<IOnClickGalleryListener>();
        int current;
        float downX, downY;
        bool dragging;
        VelocityTracker tracker;

        public RENVETOCoverFlowViewPager(Context context) : base(context) { }

        public bool IsGallery { get; private set; }
        /// <summary>
        /// Scale, PageMargin and SideMargin are only stored in this stub and never change where
        /// Place puts the pages, which sit edge to edge one pager width apart. The library's
        /// cover-flow pager lays out its pages with them.
        /// </summary>
        public int Scale { get; private set; }
        public int PageMargin { get; private set; }
        public int SideMargin { get; private set; }

        public RENVETOCoverFlowViewPager InitBanner(IList<View> p0, bool p1, int p2)
        {
            IsGallery = p1; Scale = p2;
            UpdateViewsList(p0);
            return this;
        }
        public RENVETOCoverFlowViewPager AddPageMargin(int p0, int p1) { PageMargin = p0; SideMargin = p1; return this; }
        public void FinishConfig() { }
        public void AddGalleryListener(IOnClickGalleryListener l) => listeners.Add(l);

        /// <summary>The pages become those of the list, in its order.</summary>
        public void UpdateViewsList(IList<View> p0)
        {
            RemoveAllViews();
            foreach (var v in p0.ToList())
            {
                (v.Parent as ViewGroup)?.RemoveView(v);
                AddView(v);
            }
            current = Math.Max(0, Math.Min(ChildCount - 1, current));
            Place(0);
        }

        public void SetCurrentItem(int p0)
        {
            int item = Math.Max(0, Math.Min(ChildCount - 1, p0));
            Place(0);
            if (item == current) return;
            current = item;
            Place(0);
            foreach (var l in listeners.ToArray()) l.OnGalleryPositionChange(item);
        }

        void Place(float offset)
        {
            for (int i = 0; i < ChildCount; i++) GetChildAt(i).TranslationX = (i - current) * Width + offset;
        }

        void Begin(MotionEvent e)
        {
            Place(0);
            downX = e.RawX; downY = e.RawY; dragging = false;
            tracker = VelocityTracker.Obtain();
            tracker.AddMovement(e);
        }
        bool PastSlop(MotionEvent e)
        {
            float dx = Math.Abs(e.RawX - downX);
            return dx > ViewConfiguration.Get(Context).ScaledTouchSlop && dx > Math.Abs(e.RawY - downY);
        }
        void Click() { foreach (var l in listeners.ToArray()) l.OnGalleryClick(current); }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    Begin(ev);
                    break;
                case MotionEventActions.Move:
                    tracker?.AddMovement(ev);
                    if (PastSlop(ev))
                    {
                        dragging = true;
                        Parent?.RequestDisallowInterceptTouchEvent(true);
                    }
                    break;
                case MotionEventActions.Up:
                    if (!dragging) Click();
                    break;
            }
            return dragging;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) { Begin(e); return true; }
            if (tracker == null) return false;
            tracker.AddMovement(e);
            switch (e.Action)
            {
                case MotionEventActions.Move:
                    if (!dragging && PastSlop(e)) { dragging = true; Parent?.RequestDisallowInterceptTouchEvent(true); }
                    if (dragging) Place(e.RawX - downX);
                    break;
                case MotionEventActions.Up:
                    if (!dragging) { Click(); break; }
                    var cfg = ViewConfiguration.Get(Context);
                    tracker.ComputeCurrentVelocity(1000, cfg.ScaledMaximumFlingVelocity);
                    float dx = e.RawX - downX, v = tracker.XVelocity;
                    int step = dx < -Width / 3f || v < -cfg.ScaledMinimumFlingVelocity ? 1 : dx > Width / 3f || v > cfg.ScaledMinimumFlingVelocity ? -1 : 0;
                    dragging = false;
                    SetCurrentItem(current + step);
                    break;
                case MotionEventActions.Cancel:
                    dragging = false;
                    Place(0);
                    break;
            }
            return true;
        }
    }
}
