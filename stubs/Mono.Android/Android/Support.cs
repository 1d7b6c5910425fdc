// Stand-in of the support library's Android.Support.V4.Widget.DrawerLayout: the first child is the
// content, a child whose layout gravity is Start is the drawer, laid off screen to the left while
// closed. A swipe from the left edge opens it unless locked closed; a tap beside an open drawer
// closes it unless locked open; OpenDrawer/CloseDrawer work whatever the lock.
using System;
using Android.Content;
using Android.Views;

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0, LockModeLockedClosed = 1, LockModeLockedOpen = 2;
        bool open;
        int lockMode;
        float downX;
        bool dragging;
        public DrawerLayout(Context context) : base(context) { }
        public void SetDrawerLockMode(int mode)
        {
            lockMode = mode;
            if (mode == LockModeLockedClosed) open = false;
            if (mode == LockModeLockedOpen) open = true;
        }
        public bool IsDrawerOpen(int gravity) => open;
        public void OpenDrawer(int gravity) { open = true; RequestLayout(); }
        public void CloseDrawer(int gravity) { open = false; RequestLayout(); }
        View Drawer { get { for (int i = 0; i < ChildCount; i++) if ((GetChildAt(i).LayoutParameters as LayoutParams)?.Gravity == (int)GravityFlags.Start) return GetChildAt(i); return null; } }
        internal override int ChildLeft(View child) => child == Drawer && !open ? -child.Width : base.ChildLeft(child);
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    downX = ev.GetX();
                    dragging = false;
                    // A touch beside an open drawer belongs to the drawer layout (it closes it).
                    return open && Drawer != null && ev.GetX() > Drawer.Width;
                case MotionEventActions.Move:
                    dragging = !open && lockMode == LockModeUnlocked && downX < 20 * Host.Density && ev.GetX() - downX > ViewConfiguration.Get(Context).ScaledTouchSlop;
                    return dragging;
            }
            return false;
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) { downX = e.GetX(); return true; }
            if (e.Action != MotionEventActions.Up) return true;
            if (dragging || (!open && lockMode == LockModeUnlocked && downX < 20 * Host.Density && e.GetX() - downX > (Drawer?.Width ?? 0) / 2)) OpenDrawer((int)GravityFlags.Start);
            else if (open && lockMode != LockModeLockedOpen && Drawer != null && e.GetX() > Drawer.Width) CloseDrawer((int)GravityFlags.Start);
            dragging = false;
            return true;
        }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams d) Gravity = d.Gravity; }
            public int Gravity { get; set; }
        }
    }
}
