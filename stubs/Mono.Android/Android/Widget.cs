// Stand-in of Mono.Android's Android.Widget and Android.Text: widgets keep what they are given;
// FrameLayout places by margins and gravity, LinearLayout stacks; TextView keeps its text and
// raises TextChanged; EditText takes typed text and Enter from Host; toasts are kept for Host.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        /// <summary>
        /// The attribute set is ignored in this stub, so XML attributes have no effect; Android's
        /// FrameLayout reads layout and view attributes from it.
        /// </summary>
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        protected FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { if (source is LayoutParams f) Gravity = f.Gravity; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; set; }
        public void SetGravity(GravityFlags g) => Gravity = g;
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Horizontal ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent) : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p) => new LayoutParams(p);
        /// <summary>Children stand one after another along the orientation.</summary>
        int Offset(View child, bool horizontal)
        {
            int pos = horizontal ? PaddingLeft : PaddingTop;
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                var m = c.LayoutParameters as MarginLayoutParams;
                pos += horizontal ? m?.LeftMargin ?? 0 : m?.TopMargin ?? 0;
                if (c == child) return pos;
                if (c.Visibility != ViewStates.Gone) pos += (horizontal ? c.Width : c.Height) + (horizontal ? m?.RightMargin ?? 0 : m?.BottomMargin ?? 0);
            }
            return pos;
        }
        internal override int ContentWidth => PaddingLeft + PaddingRight + ChildrenExtent(true, Orientation == Orientation.Horizontal);
        internal override int ContentHeight => PaddingTop + PaddingBottom + ChildrenExtent(false, Orientation == Orientation.Vertical);
        internal override int ChildLeft(View child)
        {
            if (Orientation == Orientation.Horizontal) return Offset(child, true);
            var g = (child.LayoutParameters as LayoutParams)?.Gravity ?? 0;
            if ((g & GravityFlags.FillHorizontal) == GravityFlags.CenterHorizontal || (Gravity & GravityFlags.FillHorizontal) == GravityFlags.CenterHorizontal) return (Width - child.Width) / 2;
            return PaddingLeft + ((child.LayoutParameters as MarginLayoutParams)?.LeftMargin ?? 0);
        }
        internal override int ChildTop(View child)
        {
            if (Orientation == Orientation.Vertical) return Offset(child, false);
            var g = (child.LayoutParameters as LayoutParams)?.Gravity ?? 0;
            if ((g & GravityFlags.FillVertical) == GravityFlags.CenterVertical || (Gravity & GravityFlags.FillVertical) == GravityFlags.CenterVertical) return (Height - child.Height) / 2;
            return PaddingTop + ((child.LayoutParameters as MarginLayoutParams)?.TopMargin ?? 0);
        }
        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class TextView : View
    {
        string text = "";
        float textSizePx;
        public TextView(Context context) : base(context) { textSizePx = 14 * Host.ScaledDensity; }
        public virtual string Text
        {
            get => text;
            set
            {
                var old = text; text = value ?? "";
                // Setting text equal to the current text raises no TextChanged or AfterTextChanged
                // here, while Android's TextView notifies its text watchers on every setText call.
                if (old != text) OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
            }
        }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs(this.text, start, lengthBefore, lengthAfter));
            // AfterTextChanged always carries a null Editable in this stub; Android hands
            // listeners the view's editable text.
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
        }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
        public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            var a = new EditorActionEventArgs(true, actionCode, null);
            EditorAction?.Invoke(this, a);
        }
        internal bool RaiseEditorAction(Android.Views.InputMethods.ImeAction actionCode, KeyEvent e)
        {
            if (EditorAction == null) return false;
            var a = new EditorActionEventArgs(true, actionCode, e);
            EditorAction(this, a);
            return a.Handled;
        }
        public string Hint { get; set; }
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public Color CurrentHintTextColor { get; private set; } = Color.Gray;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        public void SetHintTextColor(Color color) => CurrentHintTextColor = color;
        /// <summary>In pixels, as Android reports it.</summary>
        public float TextSize { get => textSizePx; set => textSizePx = value * Host.ScaledDensity; }
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => textSizePx = Android.Util.TypedValue.ApplyDimension(unit, size, Context?.Resources?.DisplayMetrics ?? Host.Metrics());
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public bool SingleLine { get; private set; }
        public int MaxLines { get; private set; } = int.MaxValue;
        public int MarqueeRepeatLimit { get; private set; }
        public void SetSingleLine(bool singleLine) { SingleLine = singleLine; if (singleLine) MaxLines = 1; else MaxLines = int.MaxValue; }
        public void SetLines(int lines) => MaxLines = lines;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetMarqueeRepeatLimit(int marqueeLimit) => MarqueeRepeatLimit = marqueeLimit;
        public Typeface Typeface { get; set; }
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        /// <summary>
        /// Lines are counted only by newline characters, with a minimum of one, so wrapping is
        /// never counted; Android's TextView counts the lines of its laid-out text, wrapped ones
        /// included, and reports 0 before layout.
        /// </summary>
        public int LineCount => Math.Max(1, text.Split('\n').Length);
        public TextPaint Paint => new TextPaint { TextSize = TextSize, Typeface = Typeface };
        internal override int ContentWidth => PaddingLeft + PaddingRight + (int)Paint.MeasureText(text);
        internal override int ContentHeight => PaddingTop + PaddingBottom + (int)(textSizePx * 1.2f) * Math.Min(MaxLines, LineCount);
        public override bool OnTouchEvent(MotionEvent e) => base.OnTouchEvent(e);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; Focusable = true; }
        public Button(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; FocusableInTouchMode = true; }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        /// <summary>
        /// An index outside 0..Text.Length is clamped here, so -3 gives 0 and 99 on "abc" gives 3;
        /// Android's EditText throws IndexOutOfBoundsException for such an index.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = SelectionEnd = Math.Max(0, Math.Min(index, Text.Length)); }
        public override string Text { get => base.Text; set { base.Text = value; SetSelection(base.Text.Length); } }
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Enabled && e.Action == MotionEventActions.Up && (Focusable || FocusableInTouchMode))
            {
                RequestFocus();
                Host.ShowKeyboard(true);
            }
            base.OnTouchEvent(e);
            return true;
        }
        /// <summary>Typed text is inserted at the cursor, as the keyboard does.</summary>
        internal void Type(string s)
        {
            var t = Text;
            int at = Math.Min(SelectionStart, t.Length);
            Text = t.Substring(0, at) + s + t.Substring(at);
            SetSelection(at + s.Length);
        }
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Del && SelectionStart > 0)
            {
                int at = SelectionStart; Text = Text.Remove(at - 1, 1); SetSelection(at - 1); return true;
            }
            if (keyCode == Keycode.Enter)
            {
                var action = ImeOptions & Android.Views.InputMethods.ImeAction.ImeMaskAction;
                if (SingleLine || action != 0) return RaiseEditorAction(action == 0 ? Android.Views.InputMethods.ImeAction.Done : action, e) || true;
                Type("\n"); return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e) => keyCode == Keycode.Del || keyCode == Keycode.Enter || base.OnKeyUp(keyCode, e);
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public Drawable Drawable { get; private set; }
        public void SetImageDrawable(Drawable d) => Drawable = d;
        internal override int ContentWidth => Drawable?.IntrinsicWidth > 0 ? Drawable.IntrinsicWidth : 0;
        internal override int ContentHeight => Drawable?.IntrinsicHeight > 0 ? Drawable.IntrinsicHeight : 0;
    }

    /// <summary>Toasts are kept for Host to read.</summary>
    public class Toast : Java.Lang.Object
    {
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { Text = text, Duration = duration };
        public void Show() => Host.ShowToast(this);
        public void SetGravity(GravityFlags gravity, int x, int y) { }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationPassword = 128, TextVariationVisiblePassword = 144,
        TextVariationWebPassword = 224, NumberVariationPassword = 16, NumberFlagDecimal = 8192, NumberFlagSigned = 4096, TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288
    }
    public class TextPaint : Paint { }
    public static class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee, EndSmall }
    }
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(object editable) { Editable = editable; }
        public object Editable { get; }
    }
}

namespace Android.Widget
{
    /// <summary>Moves a value over time on Host's clock (StartScroll) or decelerating from a velocity (Fling).</summary>
    public class Scroller : Java.Lang.Object
    {
        int startX, startY, dx, dy; long start; int duration;
        public Scroller(Context context) { }
        public int CurrX { get; private set; }
        public int CurrY { get; private set; }
        public int FinalX => startX + dx;
        public int FinalY => startY + dy;
        public bool IsFinished { get; private set; } = true;
        public void StartScroll(int startX, int startY, int dx, int dy, int duration)
        {
            this.startX = CurrX = startX; this.startY = CurrY = startY; this.dx = dx; this.dy = dy;
            this.duration = duration; start = Host.Now; IsFinished = false;
        }
        public void Fling(int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
        {
            // Decelerates to rest over a time that grows with the velocity.
            int d = (int)Math.Min(2500, 200 + Math.Sqrt(velocityX * (double)velocityX + velocityY * (double)velocityY) / 4);
            // Distance is velocity times duration over 2000, clamped to the bounds; Android's
            // Scroller instead derives both distance and duration from a friction-based
            // deceleration curve. For example, a velocityY of 1000 gives d = min(2500, 200 + 1000
            // / 4) = 450 ms and a travel of 1000 * 450 / 2000 = 225 px.
            int fx = Math.Max(minX, Math.Min(maxX, startX + velocityX * d / 2000));
            int fy = Math.Max(minY, Math.Min(maxY, startY + velocityY * d / 2000));
            StartScroll(startX, startY, fx - startX, fy - startY, d);
            flinging = true;
        }
        bool flinging;
        public bool ComputeScrollOffset()
        {
            if (IsFinished) return false;
            long t = Host.Now - start;
            if (t >= duration) { CurrX = FinalX; CurrY = FinalY; IsFinished = true; return true; }
            float x = t / (float)duration;
            float f = flinging ? 1 - (1 - x) * (1 - x) : ViscousFluid(x);
            CurrX = startX + (int)Math.Round(dx * f); CurrY = startY + (int)Math.Round(dy * f);
            return true;
        }
        static float ViscousFluid(float x)
        {
            x *= 8;
            x = x < 1 ? x - (1 - (float)Math.Exp(-x)) : 0.36787944f + (1 - (float)Math.Exp(1 - x)) * (1 - 0.36787944f);
            return x / 0.81010f > 1 ? 1 : Math.Min(1, x * 1.2343f);
        }
        public void AbortAnimation() { CurrX = FinalX; CurrY = FinalY; IsFinished = true; flinging = false; }
        public void ForceFinished(bool finished) { IsFinished = finished; if (finished) flinging = false; }
    }

    /// <summary>A vertical (or horizontal) scroll view: a drag past the touch slop is taken from the
    /// child and scrolls the content; a fast lift flings it. Its child takes the size of its content.</summary>
    public class ScrollView : FrameLayout
    {
        internal virtual bool Horizontal => false;
        readonly Scroller scroller;
        VelocityTracker tracker;
        float lastPos, downPos;
        bool dragging;
        public ScrollView(Context context) : base(context) { scroller = new Scroller(context); }
        public ScrollView(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public bool FillViewport { get; set; }
        internal override int? ChildSize(View child, bool horizontal) => horizontal == Horizontal ? Math.Max(horizontal ? child.ContentWidth : child.ContentHeight, FillViewport ? (horizontal ? Width : Height) : 0) : (int?)null;
        int Range => ChildCount == 0 ? 0 : Math.Max(0, Horizontal ? GetChildAt(0).Width - Width : GetChildAt(0).Height - Height);
        float Pos(MotionEvent e) => Horizontal ? e.RawX : e.RawY;
        public override void ScrollTo(int x, int y)
        {
            if (Horizontal) base.ScrollTo(Math.Max(0, Math.Min(Range, x)), y);
            else base.ScrollTo(x, Math.Max(0, Math.Min(Range, y)));
        }
        public override bool CanScrollVertically(int direction) => !Horizontal && (direction < 0 ? ScrollY > 0 : ScrollY < Range);
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            switch (ev.Action)
            {
                case MotionEventActions.Down:
                    lastPos = downPos = Pos(ev);
                    dragging = !scroller.IsFinished;
                    break;
                case MotionEventActions.Move:
                    if (!dragging && Math.Abs(Pos(ev) - downPos) > ViewConfiguration.Get(Context).ScaledTouchSlop)
                    {
                        dragging = true; lastPos = Pos(ev);
                        Parent?.RequestDisallowInterceptTouchEvent(true);
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    dragging = false;
                    break;
            }
            return dragging;
        }
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (tracker == null) tracker = VelocityTracker.Obtain();
            tracker.AddMovement(e);
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    if (!scroller.IsFinished) scroller.AbortAnimation();
                    lastPos = downPos = Pos(e);
                    break;
                case MotionEventActions.Move:
                    float d = lastPos - Pos(e);
                    if (!dragging && Math.Abs(Pos(e) - downPos) > ViewConfiguration.Get(Context).ScaledTouchSlop) { dragging = true; Parent?.RequestDisallowInterceptTouchEvent(true); }
                    if (dragging)
                    {
                        if (Horizontal) ScrollTo(ScrollX + (int)d, ScrollY); else ScrollTo(ScrollX, ScrollY + (int)d);
                        lastPos = Pos(e);
                    }
                    break;
                case MotionEventActions.Up:
                    if (dragging)
                    {
                        var cfg = ViewConfiguration.Get(Context);
                        tracker.ComputeCurrentVelocity(1000, cfg.ScaledMaximumFlingVelocity);
                        float v = Horizontal ? tracker.XVelocity : tracker.YVelocity;
                        if (Math.Abs(v) > cfg.ScaledMinimumFlingVelocity) Fling(-(int)v);
                    }
                    dragging = false;
                    break;
                case MotionEventActions.Cancel:
                    dragging = false;
                    break;
            }
            return true;
        }
        public void Fling(int velocity)
        {
            if (Horizontal) scroller.Fling(ScrollX, ScrollY, velocity, 0, 0, Range, ScrollY, ScrollY);
            else scroller.Fling(ScrollX, ScrollY, 0, velocity, ScrollX, ScrollX, 0, Range);
            PostInvalidate();
        }
        public override void ComputeScroll()
        {
            if (scroller.ComputeScrollOffset()) { ScrollTo(scroller.CurrX, scroller.CurrY); PostInvalidate(); }
        }
    }

    public class HorizontalScrollView : ScrollView
    {
        public HorizontalScrollView(Context context) : base(context) { }
        internal override bool Horizontal => true;
    }
}
