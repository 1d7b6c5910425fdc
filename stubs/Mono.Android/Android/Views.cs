// Stand-in of Mono.Android's Android.Views: views keep what they are given, lay themselves out
// plainly (FrameLayout margins, LinearLayout stacking, MatchParent = parent's size) and
// dispatch touches as Android does. Nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.Animations;

namespace Android.Views
{
    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
        IViewParent Parent { get; }
    }
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, CenterHorizontal = 1,
        Center = 17, Start = 8388611, End = 8388613, FillVertical = 112, FillHorizontal = 7, Fill = 119, ClipVertical = 128, ClipHorizontal = 8
    }
    public enum TextAlignment { Inherit = 0, Gravity = 1, TextStart = 2, TextEnd = 3, Center = 4, ViewStart = 5, ViewEnd = 6 }
    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LightNavigationBar = 16, LayoutStable = 256,
        LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096, LightStatusBar = 8192
    }
    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }
    [Flags]
    public enum SoftInput { StateUnspecified = 0, StateUnchanged = 1, StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, StateAlwaysVisible = 5, AdjustUnspecified = 0, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255 }
    public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
    public enum Keycode { Unknown = 0, Back = 4, Num0 = 7, Num1 = 8, Num9 = 16, DpadCenter = 23, VolumeUp = 24, VolumeDown = 25, Enter = 66, Del = 67, Menu = 82, Search = 84 }
    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = int.MinValue }

    public static class MeasureSpec
    {
        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        public static int GetSize(int spec) => spec & 0x3FFFFFFF;
        public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xC0000000));
    }

    /// <summary>As on a device, an event is recycled once dispatched and a later Obtain fills it again.</summary>
    public class MotionEvent : Java.Lang.Object
    {
        static readonly Stack<MotionEvent> recycled = new Stack<MotionEvent>();
        float x, y;
        MotionEvent() { }
        internal static MotionEvent Obtain(MotionEventActions action, float x, float y, float rawX, float rawY, long downTime, long eventTime)
        {
            MotionEvent e;
            lock (recycled) e = recycled.Count > 0 ? recycled.Pop() : new MotionEvent();
            e.Action = action; e.x = x; e.y = y; e.RawX = rawX; e.RawY = rawY; e.DownTime = downTime; e.EventTime = eventTime;
            return e;
        }
        public static MotionEvent Obtain(MotionEvent e) => Obtain(e.Action, e.x, e.y, e.RawX, e.RawY, e.DownTime, e.EventTime);
        public void Recycle() { lock (recycled) recycled.Push(this); }
        public MotionEventActions Action { get; set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float GetX() => x;
        public float GetY() => y;
    }

    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class ViewTreeObserver : Java.Lang.Object
    {
        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject { void OnGlobalLayout(); }
        internal readonly List<IOnGlobalLayoutListener> layoutListeners = new List<IOnGlobalLayoutListener>();
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener l) => layoutListeners.Add(l);
        public event EventHandler GlobalLayout;
        internal void DispatchOnGlobalLayout()
        {
            foreach (var l in layoutListeners.ToArray()) l.OnGlobalLayout();
            GlobalLayout?.Invoke(this, EventArgs.Empty);
        }
    }

    public class View : Java.Lang.Object, KeyEvent.ICallback
    {
        ViewGroup.LayoutParams layoutParameters;
        internal int? frameLeft, frameTop, frameWidth, frameHeight;
        ViewStates visibility;
        internal bool attached;
        internal int laidWidth, laidHeight;
        internal bool placed;

        public View(Context context) { Context = context; }
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public Context Context { get; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get => layoutParameters; set { layoutParameters = value; RequestLayout(); } }
        public IViewParent Parent { get; internal set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        bool focusable;
        /// <summary>Turning it off also turns off focus in touch mode and takes the focus away.</summary>
        public bool Focusable { get => focusable; set { focusable = value; if (!value) { FocusableInTouchMode = false; ClearFocus(); } } }
        public bool FocusableInTouchMode { get; set; }
        public bool KeepScreenOn { get; set; }
        public virtual bool Selected { get; set; }
        public bool VerticalScrollBarEnabled { get; set; } = true;
        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public float Alpha { get; set; } = 1;
        public float Rotation { get; set; }
        public float Elevation { get; set; }
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public virtual Drawable Background { get; set; }
        public Android.Views.Animations.Animation Animation { get; set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }
        public int MinimumHeight { get; set; }
        public int MinimumWidth { get; set; }
        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
        public TextAlignment TextAlignment { get; set; }
        public int HorizontalFadingEdgeLength { get; set; }
        public Android.Content.Res.Resources Resources => Context.Resources;
        public Android.OS.IBinder WindowToken => attached ? windowToken : null;
        static readonly Android.OS.IBinder windowToken = new Android.OS.Binder();
        public ViewTreeObserver ViewTreeObserver => RootView is View r && r.treeObserver != null ? r.treeObserver : (treeObserver ?? (treeObserver = new ViewTreeObserver()));
        ViewTreeObserver treeObserver;
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        /// <summary>
        /// Setting it requests no layout or redraw in this stub, unlike Android, where a change to
        /// or from Gone requests a new layout.
        /// </summary>
        public ViewStates Visibility { get => visibility; set { visibility = value; } }

        // --- layout ---
        public int Left => frameLeft ?? (Parent as ViewGroup)?.ChildLeft(this) ?? 0;
        /// <summary>
        /// Android reports 0 here until a layout pass; this stub asks the parent for the child's
        /// place instead.
        /// </summary>
        public int Top => frameTop ?? (Parent as ViewGroup)?.ChildTop(this) ?? 0;
        /// <summary>
        /// Before any layout pass this stub derives the width from the parent or the layout
        /// parameters (an exact size, MatchParent as the parent's inner width, WrapContent by
        /// measuring), while Android reports 0 until the view is laid out.
        /// </summary>
        public int Width => Math.Max(0, frameWidth ?? (Parent as ViewGroup)?.ChildSize(this, true) ?? ResolveSize(layoutParameters?.Width ?? ViewGroup.LayoutParams.WrapContent, true));
        public int Height => Math.Max(0, frameHeight ?? (Parent as ViewGroup)?.ChildSize(this, false) ?? ResolveSize(layoutParameters?.Height ?? ViewGroup.LayoutParams.WrapContent, false));
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        /// <summary>
        /// Falls back to Width when OnMeasure has not run, where Android reports 0 before the first
        /// measure.
        /// </summary>
        public int MeasuredWidth => measuredWidth ?? Width;
        public int MeasuredHeight => measuredHeight ?? Height;
        int? measuredWidth, measuredHeight;
        internal int ResolveSize(int spec, bool horizontal)
        {
            if (spec >= 0) return spec;
            if (spec == ViewGroup.LayoutParams.MatchParent && Parent is ViewGroup g)
            {
                var m = layoutParameters as ViewGroup.MarginLayoutParams;
                return horizontal ? g.Width - g.PaddingLeft - g.PaddingRight - (m?.LeftMargin ?? 0) - (m?.RightMargin ?? 0)
                                  : g.Height - g.PaddingTop - g.PaddingBottom - (m?.TopMargin ?? 0) - (m?.BottomMargin ?? 0);
            }
            if (Parent == null && spec == ViewGroup.LayoutParams.MatchParent) return horizontal ? Host.ScreenWidth : Host.ScreenHeight;
            // WrapContent: the view measures itself with at most its content's size.
            int w = Math.Max(ContentWidth, MinimumWidth), h = Math.Max(ContentHeight, MinimumHeight);
            if (measuring) return horizontal ? w : h;
            measuring = true;
            try
            {
                measuredWidth = measuredHeight = null;
                OnMeasure(MeasureSpec.MakeMeasureSpec(w, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(h, MeasureSpecMode.AtMost));
                return (horizontal ? measuredWidth : measuredHeight) ?? (horizontal ? w : h);
            }
            finally { measuring = false; }
        }
        bool measuring;
        /// <summary>The size WrapContent takes: a group's children, a text's line.</summary>
        internal virtual int ContentWidth => PaddingLeft + PaddingRight;
        internal virtual int ContentHeight => PaddingTop + PaddingBottom;

        /// <summary>
        /// OnMeasure runs directly with no check that it set a size; Android throws
        /// IllegalStateException when onMeasure does not call setMeasuredDimension.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension(GetDefaultSize(MinimumWidth, widthMeasureSpec), GetDefaultSize(MinimumHeight, heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { this.measuredWidth = measuredWidth; this.measuredHeight = measuredHeight; }
        public static int GetDefaultSize(int size, int measureSpec) => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);
        public void Layout(int l, int t, int r, int b)
        {
            bool changed = frameLeft != l || frameTop != t || frameWidth != r - l || frameHeight != b - t;
            int ow = Width, oh = Height;
            frameLeft = l; frameTop = t; frameWidth = r - l; frameHeight = b - t;
            if (changed && (ow != r - l || oh != b - t)) OnSizeChanged(r - l, b - t, ow, oh);
            laidWidth = r - l; laidHeight = b - t; placed = true;
            OnLayout(changed, l, t, r, b);
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        internal void SizeChanged(int w, int h, int oldw, int oldh) => OnSizeChanged(w, h, oldw, oldh);
        internal void LayoutChildren(bool changed) => OnLayout(changed, Left, Top, Right, Bottom);
        public virtual void RequestLayout() { Host.RequestFrame(); }

        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;
        // Left and Top are 0 on a device until a layout pass places the view.
        public void SetX(float x) => TranslationX = x - (placed ? Left : 0);
        public void SetY(float y) => TranslationY = y - (placed ? Top : 0);

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        /// <summary>
        /// Only stores the values: Android requests a new layout when the padding changes, this
        /// stub does not.
        /// </summary>
        public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

        /// <summary>Where the view stands on the screen: its layout edge, translation and its parents' scroll, added up.</summary>
        public void GetLocationOnScreen(int[] location)
        {
            float x = 0, y = 0;
            for (View v = this; v != null; v = v.Parent as View)
            {
                x += v.GetX(); y += v.GetY();
                if (v.Parent is View p) { x -= p.ScrollX; y -= p.ScrollY; }
            }
            location[0] = (int)x; location[1] = (int)y;
        }
        public void GetWindowVisibleDisplayFrame(Rect r) => r.Set(0, 0, Host.ScreenWidth, Host.ScreenHeight - Host.KeyboardHeight);

        // --- scrolling ---
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public virtual void ScrollTo(int x, int y)
        {
            if (x == ScrollX && y == ScrollY) return;
            int ox = ScrollX, oy = ScrollY;
            ScrollX = x; ScrollY = y;
            OnScrollChanged(x, y, ox, oy);
            Invalidate();
        }
        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { ScrollChange?.Invoke(this, new ScrollChangeEventArgs(l, t, oldl, oldt)); }
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;
        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(int x, int y, int oldX, int oldY) { ScrollX = x; ScrollY = y; OldScrollX = oldX; OldScrollY = oldY; }
            public int ScrollX { get; } public int ScrollY { get; } public int OldScrollX { get; } public int OldScrollY { get; }
        }
        public virtual void ComputeScroll() { }
        /// <summary>
        /// Android's default onOverScrolled is empty; this stub scrolls to the given position
        /// instead.
        /// </summary>
        protected virtual void OnOverScrolled(int scrollX, int scrollY, bool clampedX, bool clampedY) => ScrollTo(scrollX, scrollY);
        /// <summary>
        /// Always false in this stub, whatever the content; Android works it out from the view's
        /// scroll range and offset.
        /// </summary>
        public virtual bool CanScrollVertically(int direction) => false;

        // --- drawing (kept, not drawn) ---
        public void Invalidate() => Host.Invalidate(this);
        public void PostInvalidate() => Host.Invalidate(this);
        protected virtual void OnDraw(Canvas canvas) { }
        /// <summary>
        /// Empty for groups as well, so children are never drawn, where Android's ViewGroup draws
        /// each child here.
        /// </summary>
        protected virtual void DispatchDraw(Canvas canvas) { }
        public virtual void Draw(Canvas canvas) { Background?.Draw(canvas); OnDraw(canvas); DispatchDraw(canvas); }
        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void ClearAnimation() => Animation = null;
        public void BringToFront() => (Parent as ViewGroup)?.BringChildToFront(this);

        // --- posting ---
        public bool Post(Action action) { Host.Post(action); return true; }

        // --- focus ---
        public virtual bool IsFocused => Host.Focused == this;
        public bool RequestFocus() => RequestFocus(FocusSearchDirection.Down);
        public bool RequestFocus(FocusSearchDirection direction)
        {
            // Only the two focus flags are checked; Android also refuses focus to a view that is
            // not visible.
            if (!Focusable && !FocusableInTouchMode) return false;
            Host.SetFocus(this); return true;
        }
        public bool RequestFocusFromTouch() => RequestFocus();
        public void ClearFocus() { if (Host.Focused == this) Host.SetFocus(null); }
        internal void ChangeFocus(bool gainFocus)
        {
            OnFocusChanged(gainFocus, FocusSearchDirection.Down, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(gainFocus));
        }
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect) { }
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }

        // --- window attachment ---
        public event EventHandler<ViewAttachedToWindowEventArgs> ViewAttachedToWindow;
        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;
        public class ViewAttachedToWindowEventArgs : EventArgs { public ViewAttachedToWindowEventArgs(View v) { AttachedView = v; } public View AttachedView { get; } }
        public class ViewDetachedFromWindowEventArgs : EventArgs { public ViewDetachedFromWindowEventArgs(View v) { DetachedView = v; } public View DetachedView { get; } }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        internal virtual void SetAttached(bool value)
        {
            if (attached == value) return;
            attached = value;
            if (value) { OnAttachedToWindow(); ViewAttachedToWindow?.Invoke(this, new ViewAttachedToWindowEventArgs(this)); }
            else { if (Host.Focused == this) Host.SetFocus(null); OnDetachedFromWindow(); ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this)); }
        }

        // --- state ---
        protected virtual Android.OS.IParcelable OnSaveInstanceState() => null;
        protected virtual void OnRestoreInstanceState(Android.OS.IParcelable state) { }

        // --- touch ---
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler Click;
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            bool clickable = Clickable || Click != null || LongClickable;
            if (!Enabled) return clickable;
            // A click fires on any Up inside the bounds, even without a matching Down, and long
            // clicks never fire; Android clicks only after a press began on the view and performs
            // long clicks.
            if (clickable && e.Action == MotionEventActions.Up && e.GetX() >= 0 && e.GetY() >= 0 && e.GetX() <= Width && e.GetY() <= Height) PerformClick();
            return clickable;
        }
        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        // --- keys ---
        public event EventHandler<KeyEventArgs> KeyPress;
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; } public Keycode KeyCode { get; } public KeyEvent Event { get; }
        }
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress != null) { var a = new KeyEventArgs(true, e.KeyCode, e); KeyPress(this, a); if (a.Handled) return true; }
            // A Multiple action goes to OnKeyUp here, where Android routes it to onKeyMultiple.
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;

        public override string ToString() => GetType().Name;
    }

    public partial class KeyEvent
    {
        /// <summary>
        /// Declares no members here, unlike Android's KeyEvent.Callback, which declares the key
        /// callbacks such as onKeyDown and onKeyUp.
        /// </summary>
        public interface ICallback { }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();
        protected bool disallowInterceptRequested;
        View touchTarget;

        public ViewGroup(Context context) : base(context) { }
        protected ViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public virtual void AddView(View child, LayoutParams lp) => AddView(child, -1, lp);
        public virtual void AddView(View child, int index, LayoutParams lp)
        {
            // A plain Java.Lang.Exception is thrown, so a catch for
            // Java.Lang.IllegalStateException, the type Android throws, does not catch it.
            if (child.Parent != null) throw new Java.Lang.Exception("IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = CheckLayoutParams(lp) ? lp : GenerateLayoutParams(lp);
            // An index past the end appends, where Android throws IndexOutOfBoundsException for an
            // index above the child count.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.Parent = this;
            if (attached) child.SetAttached(true);
            OnViewAdded(child);
            RequestLayout();
        }
        protected virtual bool CheckLayoutParams(LayoutParams p) => p is MarginLayoutParams;
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p) => new MarginLayoutParams(p);
        public virtual void OnViewAdded(View child) { }
        public virtual void OnViewRemoved(View child) { }
        public virtual void RemoveView(View child)
        {
            int i = children.IndexOf(child);
            if (i >= 0) RemoveViewAt(i);
        }
        public virtual void RemoveViewAt(int index)
        {
            var child = children[index];
            children.RemoveAt(index);
            if (touchTarget == child) touchTarget = null;
            child.Parent = null;
            child.SetAttached(false);
            OnViewRemoved(child);
            RequestLayout();
        }
        public virtual void RemoveAllViews() { while (children.Count > 0) RemoveViewAt(children.Count - 1); }
        public void BringChildToFront(View child)
        {
            // Only the order changes; Android also requests a new layout and redraws.
            if (children.Remove(child)) children.Add(child);
        }
        internal override void SetAttached(bool value)
        {
            base.SetAttached(value);
            foreach (var c in children.ToArray()) c.SetAttached(value);
        }

        // --- plain layout: a frame by its margins (and gravity), overridden by LinearLayout ---
        /// <summary>A size the parent imposes on a child whatever its layout parameters (a scroll view's content), or null.</summary>
        internal virtual int? ChildSize(View child, bool horizontal) => null;
        internal virtual int ChildLeft(View child)
        {
            var m = child.LayoutParameters as MarginLayoutParams;
            var g = (GravityFlags)((child.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? 0);
            int space = Width - PaddingLeft - PaddingRight;
            if ((g & GravityFlags.FillHorizontal) == GravityFlags.CenterHorizontal) return PaddingLeft + (space - child.Width) / 2 + (m?.LeftMargin ?? 0) - (m?.RightMargin ?? 0);
            if ((g & GravityFlags.FillHorizontal) == GravityFlags.Right) return Width - PaddingRight - child.Width - (m?.RightMargin ?? 0);
            return PaddingLeft + (m?.LeftMargin ?? 0);
        }
        internal virtual int ChildTop(View child)
        {
            var m = child.LayoutParameters as MarginLayoutParams;
            var g = (GravityFlags)((child.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? 0);
            int space = Height - PaddingTop - PaddingBottom;
            if ((g & GravityFlags.FillVertical) == GravityFlags.CenterVertical) return PaddingTop + (space - child.Height) / 2 + (m?.TopMargin ?? 0) - (m?.BottomMargin ?? 0);
            if ((g & GravityFlags.FillVertical) == GravityFlags.Bottom) return Height - PaddingBottom - child.Height - (m?.BottomMargin ?? 0);
            return PaddingTop + (m?.TopMargin ?? 0);
        }
        internal override int ContentWidth => PaddingLeft + PaddingRight + ChildrenExtent(true, false);
        internal override int ContentHeight => PaddingTop + PaddingBottom + ChildrenExtent(false, false);
        /// <summary>The children's sizes with their margins along one axis: the largest, or (stacked) their sum.</summary>
        internal int ChildrenExtent(bool horizontal, bool stacked)
        {
            int total = 0;
            foreach (var c in children)
            {
                if (c.Visibility == ViewStates.Gone || (horizontal ? c.LayoutParameters?.Width : c.LayoutParameters?.Height) == LayoutParams.MatchParent) continue;
                var m = c.LayoutParameters as MarginLayoutParams;
                int size = horizontal ? c.Width + (m?.LeftMargin ?? 0) + (m?.RightMargin ?? 0) : c.Height + (m?.TopMargin ?? 0) + (m?.BottomMargin ?? 0);
                total = stacked ? total + size : Math.Max(total, size);
            }
            return total;
        }
        protected override void OnLayout(bool changed, int l, int t, int r, int b) { }

        // --- touch dispatch, as Android does it ---
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            disallowInterceptRequested = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            var action = ev.Action;
            if (action == MotionEventActions.Down) { touchTarget = null; disallowInterceptRequested = false; }
            bool intercepted;
            if (action == MotionEventActions.Down || touchTarget != null)
                intercepted = !disallowInterceptRequested && OnInterceptTouchEvent(ev);
            else
                intercepted = true;
            bool handled = false;
            if (!intercepted && action == MotionEventActions.Down)
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    var c = children[i];
                    if (c.Visibility != ViewStates.Visible && c.Animation == null) continue;
                    float cx = ev.GetX() + ScrollX - c.GetX(), cy = ev.GetY() + ScrollY - c.GetY();
                    if (cx < 0 || cy < 0 || cx >= c.Width || cy >= c.Height) continue;
                    if (DispatchTransformed(ev, c, action))
                    {
                        touchTarget = c; handled = true; break;
                    }
                }
                if (touchTarget == null) handled = base.DispatchTouchEvent(ev);
            }
            else if (touchTarget == null)
            {
                handled = base.DispatchTouchEvent(ev);
            }
            else if (intercepted)
            {
                DispatchTransformed(ev, touchTarget, MotionEventActions.Cancel);
                touchTarget = null;
                handled = true;
            }
            else
            {
                handled = DispatchTransformed(ev, touchTarget, action);
            }
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel) { touchTarget = null; disallowInterceptRequested = false; }
            return handled;
        }
        bool DispatchTransformed(MotionEvent ev, View child, MotionEventActions action)
        {
            var e = MotionEvent.Obtain(action, ev.GetX() + ScrollX - child.GetX(), ev.GetY() + ScrollY - child.GetY(), ev.RawX, ev.RawY, ev.DownTime, ev.EventTime);
            bool handled = child.DispatchTouchEvent(e);
            e.Recycle();
            return handled;
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            var f = Host.Focused;
            if (f != null && f != this && f.RootView == RootView) return f.DispatchKeyEvent(e);
            return base.DispatchKeyEvent(e);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }
        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) { LeftMargin = m.LeftMargin; TopMargin = m.TopMargin; RightMargin = m.RightMargin; BottomMargin = m.BottomMargin; }
            }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { DecorView = new DecorViewLayout(context); }
        public View DecorView { get; }
        internal class DecorViewLayout : Android.Widget.FrameLayout
        {
            public DecorViewLayout(Context c) : base(c) { }
            internal override int ContentWidth => Host.ScreenWidth;
            internal override int ContentHeight => Host.ScreenHeight;
        }
    }
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { ThemeResId = themeResId; }
        public int ThemeResId { get; }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject { Display DefaultDisplay { get; } }
    public class Display : Java.Lang.Object
    {
        /// <summary>
        /// Both methods fill the same metrics here; on Android getMetrics can be smaller than
        /// getRealMetrics, as it leaves out system decorations such as the navigation bar.
        /// </summary>
        public void GetMetrics(Android.Util.DisplayMetrics m) => Host.FillMetrics(m);
        public void GetRealMetrics(Android.Util.DisplayMetrics m) => Host.FillMetrics(m);
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        public static ViewConfiguration Get(Context context) => new ViewConfiguration();
        float D => Host.Density;
        public int ScaledTouchSlop => (int)(8 * D + 0.5f);
        public int ScaledMinimumFlingVelocity => (int)(50 * D + 0.5f);
        public int ScaledMaximumFlingVelocity => (int)(8000 * D + 0.5f);
        public static int LongPressTimeout => 500;
    }

    public class VelocityTracker : Java.Lang.Object
    {
        readonly List<(float x, float y, long t)> points = new List<(float, float, long)>();
        public static VelocityTracker Obtain() => new VelocityTracker();
        public void AddMovement(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down) points.Clear();
            // Raw screen coordinates are kept, where Android's tracker uses the event's own X and
            // Y.
            points.Add((e.RawX, e.RawY, e.EventTime));
            long cut = e.EventTime - 100;
            while (points.Count > 2 && points[0].t < cut) points.RemoveAt(0);
        }
        public void ComputeCurrentVelocity(int units, float maxVelocity)
        {
            XVelocity = YVelocity = 0;
            if (points.Count < 2) return;
            // Velocity is the plain slope between the oldest and newest kept point, not Android's
            // fitted estimate: points at x 0 (time 0) and x 50 (time 100) with units 1000 give
            // 500.
            var a = points[0]; var b = points[points.Count - 1];
            long dt = Math.Max(1, b.t - a.t);
            XVelocity = Math.Max(-maxVelocity, Math.Min(maxVelocity, (b.x - a.x) * units / dt));
            YVelocity = Math.Max(-maxVelocity, Math.Min(maxVelocity, (b.y - a.y) * units / dt));
        }
        public float XVelocity { get; private set; }
        public float YVelocity { get; private set; }
        public void Clear() => points.Clear();
        public void Recycle() => points.Clear();
    }

    public class GestureDetector : Java.Lang.Object
    {
        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
        readonly IOnGestureListener listener;
        MotionEvent down, last;
        bool inTap, longPressed;
        readonly VelocityTracker tracker = new VelocityTracker();
        object longPressToken;
        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }
        public bool IsLongpressEnabled { get; set; } = true;
        public bool OnTouchEvent(MotionEvent e)
        {
            tracker.AddMovement(e);
            var cfg = new ViewConfiguration();
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = MotionEvent.Obtain(e); last = down; inTap = true; longPressed = false;
                    if (IsLongpressEnabled)
                    {
                        var token = longPressToken = new object();
                        var d = down;
                        Host.PostDelayed(() => { if (longPressToken == token && inTap) { longPressed = true; inTap = false; listener.OnLongPress(d); } }, ViewConfiguration.LongPressTimeout);
                    }
                    // OnShowPress is never called in this stub, unlike Android, which calls it
                    // when a press is held a short while without moving.
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null || longPressed) return false;
                    float dx = last.GetX() - e.GetX(), dy = last.GetY() - e.GetY();
                    if (inTap)
                    {
                        float tx = e.GetX() - down.GetX(), ty = e.GetY() - down.GetY();
                        if (tx * tx + ty * ty <= cfg.ScaledTouchSlop * cfg.ScaledTouchSlop) return false;
                        inTap = false; longPressToken = null;
                    }
                    last = MotionEvent.Obtain(e);
                    return listener.OnScroll(down, e, dx, dy);
                case MotionEventActions.Up:
                    longPressToken = null;
                    if (down == null) return false;
                    if (longPressed) { down = null; return false; }
                    bool r;
                    if (inTap) r = listener.OnSingleTapUp(e);
                    else
                    {
                        tracker.ComputeCurrentVelocity(1000, cfg.ScaledMaximumFlingVelocity);
                        r = (Math.Abs(tracker.XVelocity) > cfg.ScaledMinimumFlingVelocity || Math.Abs(tracker.YVelocity) > cfg.ScaledMinimumFlingVelocity)
                            && listener.OnFling(down, e, tracker.XVelocity, tracker.YVelocity);
                    }
                    down = null;
                    return r;
                case MotionEventActions.Cancel:
                    longPressToken = null; down = null; inTap = false;
                    return false;
            }
            return false;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeMaskAction = 255 }

    /// <summary>The keyboard: shown or hidden; while shown the visible display frame shrinks by its height.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Token and flags are ignored, so the keyboard hides whatever the token is, where Android
        /// acts only for the window holding the served input view.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder token, HideSoftInputFlags flags) { bool was = Host.KeyboardShown; Host.ShowKeyboard(false); return was; }
        /// <summary>
        /// Shows the keyboard for any view, focused or not; Android shows it only for the view
        /// currently served by the input method and returns false otherwise.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) { Host.ShowKeyboard(true); return true; }
        public void ToggleSoftInput(int showFlags, HideSoftInputFlags hideFlags) => Host.ShowKeyboard(!Host.KeyboardShown);
    }
}
