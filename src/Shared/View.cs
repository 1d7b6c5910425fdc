/*
 * Wraps a native Android view as the base of the shared control tree. Size, position, gravity,
 * animation and corner radius are stored in fields first and pushed to the native view only once
 * some ancestor is a RootView, as IsCanRefresh checks, and Refresh pushes them all again after
 * attaching. Native layouts feed TouchEvent, which turns Down, Move, Up and Cancel into
 * mouse-style handlers and times long presses on a background thread. Background images go through
 * a static cache of soft references, while background colour, border and corner radius are all
 * drawn by one GradientDrawable that the BackgroundColor setter rebuilds.
 */
using System;
using System.Collections.Generic;
using Android.Views.Animations;
using Android.Widget;
using System.Threading;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Content;
using Android.Text;
using Java.Util;
using Shared.IO;
using Android.Views;
using Android.OS;

namespace Shared
{
    public abstract class View
    {
        /// <summary>
        /// Requested size, kept so Refresh can apply it later; MatchParent until set.
        /// </summary>
        int height = LayoutParams.MatchParent;
        int width = LayoutParams.MatchParent;
        Gravity gravity = Gravity.Frame;
        public float AnimateSpeed = 0.6f;
        Animate animate = Animate.None;
        uint borderColor = 0xffcccccc;
        /// <summary>
        /// Last requested position, reused by Gravity.Frame, CenterVertical and CenterHorizontal to
        /// keep an axis that gravity doesn't compute.
        /// </summary>
        int x, y;
        /// <summary>
        /// Press state shared by TouchEvent and the long-press callback: isUp is cleared on Down
        /// and set on Up or Cancel, and longClicked records that the long press fired so Up raises
        /// nothing.
        /// </summary>
        bool isUp = true;
        bool longClicked = false;

        protected View()
        {
        }

        /// <summary>
        /// Runs on the finalizer thread: disposes the native view and, for a ViewGroup whose
        /// realViewGroup is a different object, that one as well.
        /// </summary>
        ~View()
        {
            RENVETOUtils.WriteLine("=====" + GetType().ToString() + " " + Name);
            if (this is ViewGroup vg)
            {
                if (vg.realViewGroup != AndroidView)
                {
                    vg.realViewGroup?.Dispose();
                }
            }
            AndroidView?.Dispose();
        }

        /// <summary>
        /// True only when an ancestor's exact type is RootView; a subclass of RootView doesn't
        /// match, and a view with no parent gets false. Setters that return early on false leave
        /// their value in fields for Refresh.
        /// </summary>
        protected bool IsCanRefresh
        {
            get
            {
                var view = Parent;
                while (view != null)
                {
                    if (view.GetType() == typeof(RootView))
                    {
                        return true;
                    }
                    else
                    {
                        view = view.Parent;
                    }
                }
                return false;

            }
        }
        internal virtual void ClearAllViewEvent()
        { }
        internal virtual void InitAllViewEvent()
        { }

        public EventHandler<MouseEventArgs> MouseDownEventHandler;
        public EventHandler<MouseEventArgs> MouseMoveEventHandler;
        public EventHandler<MouseEventArgs> MouseUpEventHandler;
        public EventHandler<MouseEventArgs> MouseUpOutsideEventHandler;

        /// <summary>
        /// Timer for the current long press; a new Down aborts a thread still running before
        /// starting another.
        /// </summary>
        Thread thread;
        public EventHandler<MouseEventArgs> MouseLongEventHandler;

        public EventHandler<Size> SizeChangeEventHandler;

        public object Tag;

        /// <summary>
        /// The backing native view; most members read it directly, so it must be set before they
        /// are used.
        /// </summary>
        public Android.Views.View AndroidView { get; set; }

        public virtual bool Enable
        {
            get { return AndroidView.Enabled; }
            set { AndroidView.Enabled = value; }
        }

        /// <summary>
        /// Reads the native layout height when layout parameters exist, else the stored request,
        /// which may still be MatchParent.
        /// </summary>
        public virtual int Height
        {
            get
            {
                return AndroidView.LayoutParameters == null ? height : AndroidView.LayoutParameters.Height;
            }
            set
            {
                height = value;
                if (!IsCanRefresh) return;
                var p = AndroidView.LayoutParameters;
                // MatchParent becomes the parent's current height as a number, e.g. 800 when the
                // parent is 800 high, so the native view keeps that fixed height until this setter
                // or Refresh runs again.
                if (value == LayoutParams.MatchParent)
                {
                    if (p.Height != Parent.Height)
                    {
                        p.Height = Parent.Height;
                        AndroidView.LayoutParameters = p;
                        // SizeChangeEventHandler fires only when the native height actually
                        // changes.
                        SizeChangeEventHandler?.Invoke(this, new Size(p.Width, p.Height));
                    }

                }
                else
                {
                    if (p.Height != value)
                    {
                        p.Height = value;
                        AndroidView.LayoutParameters = p;
                        SizeChangeEventHandler?.Invoke(this, new Size(p.Width, p.Height));
                    }

                }

            }
        }

        /// <summary>
        /// Same rules as Height, applied to the native width and the parent's width.
        /// </summary>
        public virtual int Width
        {
            get
            {
                return AndroidView.LayoutParameters == null ? width : AndroidView.LayoutParameters.Width;
            }
            set
            {
                width = value;
                if (!IsCanRefresh) return;
                var p = AndroidView.LayoutParameters;

                if (value == LayoutParams.MatchParent)
                {
                    if (p.Width != Parent.Width)
                    {
                        p.Width = Parent.Width;
                        AndroidView.LayoutParameters = p;
                        SizeChangeEventHandler?.Invoke(this, new Size(p.Width, p.Height));
                    }

                }
                else
                {
                    if (p.Width != value)
                    {
                        p.Width = value;
                        AndroidView.LayoutParameters = p;
                        SizeChangeEventHandler?.Invoke(this, new Size(p.Width, p.Height));
                    }


                }
            }

        }
        /// <summary>
        /// Width and Height go before Gravity, which computes the position from them; Radius takes
        /// tempRadius because a Radius set while detached only reaches that field.
        /// </summary>
        public virtual void Refresh()
        {
            Width = width;
            Height = height;
            Gravity = gravity;
            Animate = animate;
            Radius = tempRadius;
        }
        

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the native X; a set is stored in x but not applied to the native view while the
        /// parent is a HorizontalPages or HorizontalScrolViewLayout.
        /// </summary>
        public int X
        {
            get
            {
                return (int)AndroidView.GetX();
            }
            set
            {
                x = value;
                if (!IsCanRefresh) return;
                var p = Parent;
                if (p is HorizontalPages || p is HorizontalScrolViewLayout)
                {
                    return;
                }
                AndroidView.SetX(value);

            }
        }

        /// <summary>
        /// Set or get the position relative to the parent
        /// </summary>
        public int Y
        {
            get
            {
                return (int)AndroidView.GetY();
            }
            // A set is stored in y but not applied when the parent's exact type is
            // VerticalScrolViewLayout.
            set
            {
                y = value;
                if (!IsCanRefresh) return;
                if (Parent.GetType() != typeof(VerticalScrolViewLayout))
                {
                    AndroidView.SetY(value);
                }

            }
        }

        public Gravity Gravity
        {
            get
            {
                return gravity;
            }
            set
            {
                gravity = value;
                if (!IsCanRefresh) return;
                // Positions come from parent and own size with integer division: in a 1080-wide
                // parent a 200-wide view gets X = (1080 - 200) / 2 = 440 for each centred
                // horizontal case and X = 880 for each right case.
                switch (value)
                {
                    case Gravity.TopLeft:
                        X = 0;
                        Y = 0;
                        break;
                    case Gravity.TopCenter:
                        X = (Parent.Width - Width) / 2;
                        Y = 0;
                        break;
                    case Gravity.TopRight:
                        X = Parent.Width - Width;
                        Y = 0;
                        break;
                    case Gravity.CenterLeft:
                        X = 0;
                        Y = (Parent.Height - Height) / 2;
                        break;
                    case Gravity.Center:
                        X = (Parent.Width - Width) / 2;
                        Y = (Parent.Height - Height) / 2;
                        break;
                    case Gravity.CenterRight:
                        X = Parent.Width - Width;
                        Y = (Parent.Height - Height) / 2;
                        break;
                    case Gravity.BottomLeft:
                        X = 0;
                        Y = Parent.Height - Height;
                        break;
                    case Gravity.BottomCenter:
                        X = (Parent.Width - Width) / 2;
                        Y = Parent.Height - Height;
                        break;
                    case Gravity.BottomRight:
                        X = Parent.Width - Width;
                        Y = Parent.Height - Height;
                        break;
                    case Gravity.CenterVertical:
                        X = x;
                        Y = (Parent.Height - Height) / 2;
                        break;
                    case Gravity.CenterHorizontal:
                        X = (Parent.Width - Width) / 2;
                        Y = y;
                        break;
                    // Frame restores the stored x and y, so the view returns to its own
                    // coordinates.
                    case Gravity.Frame:
                        X = x;
                        Y = y;
                        break;
                }
            }
        }

        /// <summary>
        /// Bottom and Right are the current native position plus the current size.
        /// </summary>
        public int Bottom
        {
            get { return Height + Y; }
        }
        public int Right
        {
            get { return Width + X; }
        }

        /// <summary>
        /// The setter writes Width then Height, so up to two size-change events fire.
        /// </summary>
        public virtual Size Size
        {
            get { return new Size(Width, Height); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public ViewGroup Parent { get; internal set; }
        /// <summary>
        /// Returns false without raising anything when disabled, so the touch isn't consumed; every
        /// other action returns true. Coordinates passed to the handlers are relative to the view.
        /// </summary>
        internal virtual bool TouchEvent(MotionEvent e)
        {
            if (!Enable) return false;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    isUp = false;
                    longClicked = false;
                    MouseDownEventHandler?.Invoke(this, new MouseEventArgs { X = (int)e.GetX(), Y = (int)e.GetY() });
                    // Without a MouseLongEventHandler no timer starts and longClicked stays false,
                    // so Up always raises one of its two handlers.
                    if (MouseLongEventHandler != null)
                    {
                        try
                        {
                            if (thread != null && thread.IsAlive)
                            {
                                thread.Abort();
                            }

                            // The event is recycled once dispatched, so the Down's coordinates
                            // are kept for the long press.
                            int downX = (int)e.GetX(), downY = (int)e.GetY();
                            thread = new Thread(new ThreadStart(() =>
                            {
                                Thread.Sleep(800);
                                Application.RunOnMainThread(() =>
                                {
                                    // The press state is checked on the main thread, where Up sets
                                    // it, so only one of the two handlers fires.
                                    if (isUp == false)
                                    {
                                        longClicked = true;
                                        MouseLongEventHandler.Invoke(this, new MouseEventArgs { X = downX, Y = downY });
                                    }
                                });
                            }))
                            { IsBackground = true };
                            thread.Start();
                        }
                        catch { };
                    }

                    break;
                case MotionEventActions.Move:
                    MouseMoveEventHandler?.Invoke(this, new MouseEventArgs { X = (int)e.GetX(), Y = (int)e.GetY() });
                    break;
                // Up is hit-tested with raw screen coordinates, matching the screen location used
                // in isTouchPointInView, to choose between MouseUp and MouseUpOutside; after a
                // long press neither fires.
                case MotionEventActions.Up:
                    isUp = true;
                    if (!longClicked)
                    {
                        if (isTouchPointInView(AndroidView, e.RawX, e.RawY))
                        {
                            MouseUpEventHandler?.Invoke(this, new MouseEventArgs { X = (int)e.GetX(), Y = (int)e.GetY() });
                        }
                        else
                        {
                            MouseUpOutsideEventHandler?.Invoke(this, new MouseEventArgs { X = (int)e.GetX(), Y = (int)e.GetY() });
                        }
                    }
                    break;
                // Cancel only marks the press released, so a pending long press is dropped and no
                // up handler runs.
                case MotionEventActions.Cancel:
                    isUp = true;
                    break;
            }
            return true;
        }
        /// <summary>
        /// Bounds are inclusive on every side: a view at screen left 100 and width 50 counts x =
        /// 150 as inside.
        /// </summary>
        private bool isTouchPointInView(Android.Views.View targetView, float xAxis, float yAxis)
        {
            if (targetView == null)
            {
                return false;
            }
            // Gets the targetView absolute coordinates
            // The target view in the screen coordinates
            int[] location = new int[2];
            targetView.GetLocationOnScreen(location);
            int left = location[0];
            int top = location[1];
            // calculate the width and height of the targetView
            int width = targetView.Width;
            int height = targetView.Height;
            // get the targetView bottom in the x, y axes
            int right = left + width;
            int bottom = top + height;

            if ((yAxis >= top && yAxis <= bottom) && (xAxis >= left && xAxis <= right))
            {
                return true;
            }
            return false;
        }

        public virtual void BringToFront()
        {
            AndroidView.BringToFront();
        }
        public Animate Animate
        {
            get
            {
                return animate;
            }
            set
            {
                // Any previous animation is cleared first; None and values without a case only
                // clear it.
                animate = value;
                if (!IsCanRefresh) return;
                AndroidView.ClearAnimation();

                switch (animate)
                {
                    // Translate values are fractions of the view's own size: DownToUp starts one
                    // height below its place and slides to zero, lasting AnimateSpeed seconds (600
                    // ms at 0.6).
                    case Animate.DownToUp:
                        AndroidView.Animation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 0)
                        {
                            Duration = (long)(AnimateSpeed * 1000),
                        };
                        AndroidView.Animation.StartNow();
                        break;
                    case Animate.UpToDown:
                        AndroidView.Animation = new TranslateAnimation(Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, -1, Dimension.RelativeToSelf, 0)
                        {
                            Duration = (long)(AnimateSpeed * 1000),
                        };
                        AndroidView.Animation.StartNow();
                        break;
                    // Horizontal slides start one width to the side and use a fixed 500 ms rather
                    // than AnimateSpeed.
                    case Animate.LeftToRight:
                        AndroidView.Animation = new TranslateAnimation(Dimension.RelativeToSelf, -1, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0)
                        {
                            Duration = 500
                        };
                        AndroidView.Animation.StartNow();
                        break;
                    case Animate.RightToLeft:
                        AndroidView.Animation = new TranslateAnimation(Dimension.RelativeToSelf, 1, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0, Dimension.RelativeToSelf, 0)
                        {
                            Duration = 500
                        };
                        AndroidView.Animation.StartNow();
                        break;
                    case Animate.Rotation:
                        // The pivot is in the view's own coordinates, so the centre is half the
                        // size. A RepeatCount of -1 repeats forever; one turn takes 16 s.
                        AndroidView.Animation = new RotateAnimation(0, 359, Width / 2f, Height / 2f)
                        { Duration = 16000, RepeatCount = -1 };
                        AndroidView.Animation.StartNow();
                        break;
                }
            }
        }

        /// <summary>
        /// For an exact ImageView the drawable becomes the image, otherwise the background; returns
        /// true only when a drawable was found, and false on any exception.
        /// </summary>
        protected bool Background(string filePath)
        {
            try
            {
                var dr = getDrawable(filePath);
                if (GetType() == typeof(ImageView))
                {
                    (AndroidView as AndroidImageView).SetImageDrawable(dr);
                }
                else
                {
                    AndroidView.Background = dr;
                }
                if (dr != null) return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Returns whether the given view ended up with a background; a null drawable clears the
        /// old one.
        /// </summary>
        protected bool Background(string filePath, Android.Views.View view)
        {
            view.Background = getDrawable(filePath);
            if (view.Background == null) return false;
            else
            {
                return true;
            }
        }
        protected Drawable Bytes2Drawable(byte[] b)
        {
            return bitmap2Drawable(Bytes2Bitmap(b));
        }
        protected Drawable bitmap2Drawable(Bitmap bitmap)
        {
            return new BitmapDrawable(bitmap);
        }
        /// <summary>
        /// An empty array yields null without decoding; a null array throws on Length.
        /// </summary>
        protected Bitmap Bytes2Bitmap(byte[] b)
        {
            if (b.Length != 0)
            {
                return BitmapFactory.DecodeByteArray(b, 0, b.Length);
            }
            return null;
        }

        /// <summary>
        /// Static, so all views share it: values are soft references that the garbage collector may
        /// clear, and an entry whose drawable was cleared is replaced on the next load.
        /// </summary>
        private static Java.Util.HashMap dimageCached = new Java.Util.HashMap();

        protected Drawable getDrawable(string filePath)
        {
            try
            {
                if (filePath == null)
                {

                    return null;
                }
                string filename = FileUtils.GetImageFilePath(filePath);
                // An unresolved path also clears this view's current background.
                if (string.IsNullOrEmpty(filename))
                {
                    AndroidView.Background = null;
                    return null;
                }

                // The key joins layout size and file, e.g. "200-100-/a.png" for 200x100
                // parameters, or the filename alone without parameters, so the same image at
                // another size is decoded separately.
                string key = "";
                if (AndroidView.LayoutParameters != null)
                {
                    key += AndroidView.LayoutParameters.Width + "-" + AndroidView.LayoutParameters.Height + "-";
                }
                key += filename;
                if (dimageCached.ContainsKey(key) && dimageCached.Get(key) != null)
                {
                    var softDrawable = (Java.Lang.Ref.SoftReference)dimageCached.Get(key);
                    if (softDrawable.Get() != null)
                    {
                        // A hit returns the cached Drawable object itself, shared by every view
                        // using the same key.
                        return (Drawable)softDrawable.Get();
                    }
                }
                AndroidDrawableUtiles androidDrawable = AndroidDrawableUtiles.GetAndroidDrawableUtiles(filename, Width, Height);
                if (androidDrawable == null)
                {
                    // A failed decode is attempted a second time; if that fails too the background
                    // is cleared and null returned.
                    androidDrawable = AndroidDrawableUtiles.GetAndroidDrawableUtiles(filename, Width, Height);
                }
                if (androidDrawable == null)
                {
                    AndroidView.Background = null;
                    return null;
                }
                try
                {
                    // A fresh soft reference replaces any entry whose drawable was collected.
                    if (dimageCached.ContainsKey(key))
                    {
                        dimageCached.Remove(key);
                        dimageCached.Put(key, new Java.Lang.Ref.SoftReference(androidDrawable.Drawable));
                    }
                    else
                    {
                        dimageCached.Put(key, new Java.Lang.Ref.SoftReference(androidDrawable.Drawable));
                    }
                    return androidDrawable.Drawable;
                }
                catch { return null; }

            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 内边距
        /// </summary>
        public virtual Padding Padding { get; set; }

        Dictionary<string, object> tag;

        /// <summary>
        /// The dictionary is created on first use; Remove before Add makes a repeated key overwrite
        /// its value rather than throw.
        /// </summary>
        public void AddTag(string key, object value)
        {
            if (tag == null)
            {
                tag = new Dictionary<string, object>();
            }
            tag.Remove(key);
            tag.Add(key, value);
        }
        public void RemoveTag(string key)
        {
            if (tag == null) return;
            tag.Remove(key);
        }
        /// <summary>
        /// Null both for a missing key and when no tag was ever added.
        /// </summary>
        public object GetTagByKey(string key)
        {
            if (tag == null) return null;

            tag.TryGetValue(key, out object value);
            return value;
        }

        public void ClearTag()
        {
            tag?.Clear();
        }

        /// <summary>
        /// 获取或者设置控件可视性，若为false则隐藏这控件
        /// </summary>
        public bool Visible
        {
            get
            { if (AndroidView.Visibility == ViewStates.Visible) return true; else return false; }
            set
            {
                // Hiding uses Invisible, so the view keeps its space in the layout.
                if (value)
                {
                    AndroidView.Visibility = ViewStates.Visible;
                }
                else
                {
                    AndroidView.Visibility = ViewStates.Invisible;
                }
            }
        }

        public virtual void RemoveFromParent()
        {
            if (Parent == null) return;
            Parent.Remove(this);
        }


        public float Alpha
        {
            get
            {
                return AndroidView.Alpha;
            }
            set
            {
                AndroidView.Alpha = value;
            }
        }
        uint backgroundColor;
        public virtual uint BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            // Unlike the layout setters this one writes the native view at once, attached or not;
            // an exact ImageView only stores the value.
            set
            {
                backgroundColor = value;
                if (GetType() != typeof(ImageView))
                {
                    // A background that isn't exactly a GradientDrawable, such as an image, is
                    // replaced; an existing one is reused.
                    if (AndroidView.Background == null || AndroidView.Background.GetType() != typeof(GradientDrawable))
                    {
                        AndroidView.Background = new GradientDrawable();
                    }
                    var g = (GradientDrawable)AndroidView.Background;
                    if (IsSetAloneRadius)
                    {
                        g.SetCornerRadii(GetCornerRadii());
                    }
                    else
                    {
                        g.SetCornerRadius(Radius);
                    }
                    byte r, gg, b, a;
                    // The uint is split as 0xAARRGGBB: the default border 0xffcccccc gives a = 255
                    // and r = g = b = 0xcc.
                    r = (byte)(BorderColor / 256 / 256 % 256);
                    gg = (byte)(BorderColor / 256 % 256);
                    b = (byte)(BorderColor % 256);
                    a = (byte)(BorderColor / 256 / 256 / 256 % 256);
                    g.SetStroke((int)BorderWidth, Android.Graphics.Color.Argb(a, r, gg, b));


                    // The fill colour is split the same way, e.g. 0xff323232 gives opaque r = g =
                    // b = 0x32.
                    r = (byte)(backgroundColor / 256 / 256 % 256);
                    gg = (byte)(backgroundColor / 256 % 256);
                    b = (byte)(backgroundColor % 256);
                    a = (byte)(backgroundColor / 256 / 256 / 256 % 256);
                    g.SetColor(Android.Graphics.Color.Argb(a, r, gg, b).ToArgb());
                }
            }
        }

        /// <summary>
        /// Chooses per-corner radii over the single Radius; setting Radius turns it off again.
        /// </summary>
        public bool IsSetAloneRadius = false;
        float topLeftRadius = 0.0f;             //左上角圆角
        float topRightRadius = 0.0f;            //右上角圆角
        float bottomLeftRadius = 0.0f;          //左下角圆角
        float bottomRightRadius = 0.0f;         //右下角圆角

        /// <summary>
        /// Corner pairs run top-left, top-right, bottom-right, bottom-left, each x radius followed
        /// by the same y radius, so every corner is circular.
        /// </summary>
        public float[] GetCornerRadii()
        {
            float[] radius = new float[8];
            radius[0] = topLeftRadius;
            radius[1] = topLeftRadius;
            radius[2] = topRightRadius;
            radius[3] = topRightRadius;
            radius[4] = bottomRightRadius;
            radius[5] = bottomRightRadius;
            radius[6] = bottomLeftRadius;
            radius[7] = bottomLeftRadius;
            return radius;
        }

        public float mAloneRadius = 0.0f;           //所有角圆角数值
        public int mRadiusId = 0;                   //设置哪些角圆角的标志位，各位取值0或1，0不设置，1设置；最低位左上，其次依次是右上、左下、右下

        /// <summary>
        /// For example mSetID 5 (binary 0101) rounds top-left and bottom-left with mRadius and
        /// leaves the others square; reassigning BackgroundColor redraws at once.
        /// </summary>
        public void SetCornerWithSameRadius(float mRadius, int mSetID)
        {
            try
            {
                mAloneRadius = mRadius;
                IsSetAloneRadius = true;
                mRadiusId = mSetID;
                topLeftRadius = ((mSetID & 0x00000001) == 1) ? mAloneRadius : 0.0f;
                topRightRadius = (((mSetID >> 1) & 0x00000001) == 1) ? mAloneRadius : 0.0f;
                bottomLeftRadius = (((mSetID >> 2) & 0x00000001) == 1) ? mAloneRadius : 0.0f;
                bottomRightRadius = (((mSetID >> 3) & 0x00000001) == 1) ? mAloneRadius : 0.0f;
                BackgroundColor = backgroundColor;
            }
            catch { };
        }

        /// <summary>
        /// radius is the value drawn, tempRadius the last one requested, which Refresh applies once
        /// the view is attached.
        /// </summary>
        internal uint radius;
        internal uint tempRadius;
        public virtual uint Radius
        {
            get
            {
                return radius;
            }
            // While detached only tempRadius changes, so the getter keeps the old value; an
            // unchanged value skips the redraw.
            set
            {
                IsSetAloneRadius = false;
                tempRadius = value;
                if (IsCanRefresh)
                {
                    if (Radius == value) return;
                    radius = value;
                    BackgroundColor = backgroundColor;
                }

            }
        }
        uint borderWidth = 0;
        /// <summary>
        /// Border width and colour both redraw through the BackgroundColor setter.
        /// </summary>
        public uint BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                BackgroundColor = backgroundColor;
            }
        }

        public uint BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                BackgroundColor = backgroundColor;
            }
        }

        /// <summary>
        /// Adding 0.5 before truncation rounds positive results to the nearest pixel: 2.5 dp at
        /// density 3 is 7.5 + 0.5 = 8 px.
        /// </summary>
        protected int Dip2Px(float dpValue)
        {
            var scale = Application.Activity.Resources.DisplayMetrics.Density;
            return (int)((dpValue * scale) + 0.5f);
        }

        public void SetRotation(float mRotation)
        {
            AndroidView.Rotation = mRotation;
        }

        public void SetViewShadow(bool bShow, float mOffsetY = 5.0f)
        {
            // Elevation exists from API 21; on earlier versions the call does nothing. The offset
            // is in dp, 5 by default.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) // 21
            {
                AndroidView.Elevation = bShow ? Dip2Px(mOffsetY) : 0;
            }
        }

    }
}
