/*
 * Wraps a native Android EditText so the shared View model can drive it. Text and focus changes
 * are forwarded to the TextChangeEventHandler and FoucsChanged fields. Shared properties such as
 * size, colour, alignment, input type and selection state are mapped onto the native widget. The
 * constructor creates the inner widget, records itself in the static Instance field and hooks
 * attach and detach, so the text and focus handlers are subscribed only while the widget is in a
 * window. Colours are unsigned 0xAARRGGBB integers, split into bytes for Color.Argb.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Text;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android;

namespace Shared
{
    public class EditTextView : View
    {
        /// <summary>
        ///  焦点改变
        /// </summary>
        public Action<View, FocusEventArgs> FoucsChanged = null;

        /// <summary>
        /// 静态永久实例
        /// </summary>
        public static EditTextView Instance = null;

        public Action<View, string> KeyEventAction = null;
        public Action<View> EditorEnterAction = null;

        /// <summary>
        /// Native widget behind the wrapper. It starts with white text, 10 px padding on each side,
        /// top-left gravity and multi-line input. It records where the focused field ends on
        /// screen.
        /// </summary>
        private class AndroidEditText : Android.Widget.EditText
        {
            EditTextView editText = null;

            /// <summary>
            /// Shared by every instance: the on-screen y of the bottom edge of the field that last
            /// gained focus, or 0 after any field loses focus. Read through FocusBottom.
            /// </summary>
            public static int Bottom;
            public AndroidEditText(Android.Content.Context context, EditTextView editText) : base(context)
            {
                this.SetTextColor(Android.Graphics.Color.White);
                this.SetPadding(10, 10, 10, 10);
                this.TextAlignment = Android.Views.TextAlignment.Center;
                this.Gravity = GravityFlags.Top | GravityFlags.Left;
                this.SetSingleLine(false);
                this.editText = editText;
            }

            protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                // GetLocationOnScreen fills [x, y]. For a field at y = 300 with Height 80, Bottom
                // becomes 380.
                int[] location = new int[2];
                GetLocationOnScreen(location);
                if (gainFocus)
                {
                    Bottom = location[1] + this.Height;
                }
                else
                {
                    // This reset happens whenever any instance loses focus, whichever field set
                    // the value.
                    Bottom = 0;
                }
            }
        }

        /// <summary>
        /// The native widget is stored only in the base AndroidView. The getter casts with 'as', so
        /// it yields null if AndroidView holds some other type.
        /// </summary>
        private AndroidEditText currentAndroidEditText
        {
            get { return this.AndroidView as AndroidEditText; }
            set { this.AndroidView = value; }
        }

        public EditTextView()
        {
            Instance = this;
            // Application.Activity must already be set, since it is the context for the native
            // widget.
            currentAndroidEditText = new AndroidEditText(Application.Activity, this);

            // Applies a 14 sp default through the TextSize setter.
            TextSize = 14f;
            // Pairing attach with InitAllViewEvent and detach with ClearAllViewEvent keeps the
            // text and focus handlers subscribed exactly once per attachment.
            currentAndroidEditText.ViewAttachedToWindow += CurrentAndroidEditText_ViewAttachedToWindow;
            currentAndroidEditText.ViewDetachedFromWindow += CurrentAndroidEditText_ViewDetachedFromWindow;
        }

        public Action<View, string> TextChangeEventHandler;

        private void CurrentAndroidEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (TextChangeEventHandler != null)
            {
                TextChangeEventHandler(this, e.Text.ToString());
            }
        }
        private void CurrentAndroidEditText_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (FoucsChanged != null)
            {
                FoucsChanged(this, new FocusEventArgs { Focus = e.HasFocus });
            }
        }
        private void CurrentAndroidEditText_ViewDetachedFromWindow(object sender, Android.Views.View.ViewDetachedFromWindowEventArgs e)
        {
            ClearAllViewEvent();
        }

        private void CurrentAndroidEditText_ViewAttachedToWindow(object sender, Android.Views.View.ViewAttachedToWindowEventArgs e)
        {
            InitAllViewEvent();
        }

        /// <summary>
        /// Runs the base subscriptions first, then adds the text and focus forwarding.
        /// ClearAllViewEvent undoes both in the same order.
        /// </summary>
        internal override void InitAllViewEvent()
        {
            base.InitAllViewEvent();

            currentAndroidEditText.TextChanged += CurrentAndroidEditText_TextChanged;
            currentAndroidEditText.FocusChange += CurrentAndroidEditText_FocusChange;
        }
        internal override void ClearAllViewEvent()
        {
            base.ClearAllViewEvent();

            currentAndroidEditText.TextChanged -= CurrentAndroidEditText_TextChanged;
            currentAndroidEditText.FocusChange -= CurrentAndroidEditText_FocusChange;
        }

        /// <summary>
        /// focus
        /// </summary>
        public bool Foucs
        {
            get
            {
                return currentAndroidEditText.IsFocused;
            }

            // Sets both Focusable and FocusableInTouchMode to the value before each focus request.
            // When true, it also forces the soft keyboard open for this widget. Setting false does
            // not hide the keyboard; HideSoftInput does that.
            set
            {
                currentAndroidEditText.Focusable = value;
                currentAndroidEditText.RequestFocus();

                currentAndroidEditText.FocusableInTouchMode = value;
                currentAndroidEditText.RequestFocusFromTouch();

                if (value)
                {
                    InputMethodManager inputManager = (InputMethodManager)Application.Activity.GetSystemService(Context.InputMethodService);
                    inputManager.ShowSoftInput(this.AndroidView, ShowFlags.Forced);
                }
            }
        }

        /// <summary>
        /// 文字大小
        /// </summary>
        public float TextSize
        {
            get
            {
                // The native size in pixels is read back in sp, the unit the setter takes.
                return DensityUtil.Px2Sp(currentAndroidEditText.TextSize);
            }

            set
            {
                // The value is taken in scaled pixels (sp), so the final size follows the user's
                // font-size setting.
                currentAndroidEditText.SetTextSize(Android.Util.ComplexUnitType.Sp, value);
            }
        }

        /// <summary>
        /// 文字
        /// </summary>
        public string Text
        {
            get
            {
                return currentAndroidEditText.Text;
            }

            set
            {
                // Null becomes an empty string, and trailing NUL characters are removed, e.g.
                // "abc\0\0" is shown as "abc".
                if (value == null)
                    currentAndroidEditText.Text = "";
                else
                    currentAndroidEditText.Text = value.TrimEnd('\0');
            }
        }

        private int textID;
        /// <summary>
        /// 多语言ID
        /// </summary>
        public int TextID
        {
            get { return textID; }
            set
            {
                textID = value;
                // Each assignment replaces the current Text with the string that
                // Language.StringByID returns for the new ID, discarding any typed text.
                Text = Language.StringByID(TextID);
            }
        }

        private int _MaxLength = 1000;
        /// <summary>
        /// 输入最大长度
        /// </summary>
        public int MaxLength
        {
            get { return _MaxLength; }
            set
            {
                _MaxLength = value;
            }
        }

        /// <summary>
        /// 启用
        /// </summary>
        public override bool Enable
        {
            get
            {
                return currentAndroidEditText.Enabled;
            }
            set
            {
                currentAndroidEditText.Enabled = value;
            }
        }

        /// <summary>
        /// PlaceholderText (占位)
        /// </summary>
        public string PlaceholderText
        {
            get
            {
                return currentAndroidEditText.Hint;
            }

            set
            {
                currentAndroidEditText.Hint = value;
            }
        }

        private uint placeholderTextColor;
        /// <summary>
        /// PlaceholderText color(十六进制）
        /// </summary>
        public uint PlaceholderTextColor
        {
            get
            {
                return placeholderTextColor;
            }

            set
            {
                placeholderTextColor = value;
                // The colour is split as 0xAARRGGBB. For example, 0xFF336699 gives a = 0xFF, r =
                // 0x33, g = 0x66 and b = 0x99.
                byte r = (byte)((placeholderTextColor / 256 / 256) % 256);
                byte g = (byte)((placeholderTextColor / 256) % 256);
                byte b = (byte)(placeholderTextColor % 256);
                byte a = (byte)(placeholderTextColor / 256 / 256 / 256 % 256);
                currentAndroidEditText.SetHintTextColor(Color.Argb(a, r, g, b));
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public bool SecureTextEntry
        {
            get
            {
                // Reports true for any input type other than the bare visible-password value that
                // the setter uses for false.
                return currentAndroidEditText.InputType != Android.Text.InputTypes.TextVariationVisiblePassword;
            }
            set
            {
                if (value)
                {
                    // ClassText combined with TextVariationPassword makes the field mask its
                    // characters. The false branch sets TextVariationVisiblePassword alone,
                    // without the text class flag.
                    currentAndroidEditText.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                }
                else
                {
                    currentAndroidEditText.InputType = Android.Text.InputTypes.TextVariationVisiblePassword;
                }
            }
        }

        /// <summary>
        /// 隐藏软键盘（前提：当前已是第一响应者）
        /// </summary>
        public void HideSoftInput()
        {
            // Hides the keyboard using the window token of the static Instance, which is not
            // necessarily this object. When no instance exists, it toggles the keyboard instead.
            InputMethodManager inputManager = (InputMethodManager)Application.Activity.GetSystemService(Context.InputMethodService);
            if (EditTextView.Instance != null)
            {
                inputManager.HideSoftInputFromWindow(EditTextView.Instance.AndroidView.WindowToken, HideSoftInputFlags.None);
            }
            else
            {
                inputManager.ToggleSoftInput(0, HideSoftInputFlags.NotAlways);
            }
        }

        public void SetSelectionEnd()
        {
            // Places the cursor after the last character of the current text.
            currentAndroidEditText.SetSelection(currentAndroidEditText.Text.Length);
        }

        private bool isSelected = false;
        /// <summary>
        /// 是否已选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The flag is stored first so that Refresh can re-apply it later. When refreshing
                // is blocked, nothing else happens.
                isSelected = value;
                if (IsCanRefresh == false)
                {
                    return;
                }

                // An image path is tried first. If Background(path) returns false, the colour is
                // re-applied instead. Assigning a colour property to itself re-runs its setter,
                // which rebuilds the drawable.
                if (isSelected)
                {
                    if (SelectedImagePath != null)
                    {
                        if (Background(SelectedImagePath) == false)
                        {
                            BackgroundColor = BackgroundColor;
                        }
                    }
                    else
                    {
                        SelectedBackgroundColor = SelectedBackgroundColor;
                    }
                }
                else
                {
                    if (UnSelectedImagePath != null)
                    {
                        if (Background(UnSelectedImagePath) == false)
                        {
                            BackgroundColor = BackgroundColor;
                        }
                    }
                    else
                    {
                        BackgroundColor = BackgroundColor;
                    }
                }
            }
        }

        private uint selectedBackgroundColor;
        /// <summary>
        /// 选中背景色(十六进制(0xffffffff))
        /// </summary>
        public uint SelectedBackgroundColor
        {
            get { return selectedBackgroundColor; }
            set
            {
                selectedBackgroundColor = value;
                // An existing GradientDrawable is reused. Any other background, or none, is
                // replaced with a new one.
                if (this.AndroidView.Background == null || this.AndroidView.Background.GetType() != typeof(GradientDrawable))
                {
                    this.AndroidView.Background = new GradientDrawable();
                }

                GradientDrawable gradientDrawable = (GradientDrawable)this.AndroidView.Background;
                // Radius is converted from dp to pixels, while BorderWidth below is used directly
                // as a pixel count.
                gradientDrawable.SetCornerRadius(DensityUtil.Dip2Px(Radius));

                // Border and fill colours use the same 0xAARRGGBB layout.
                byte r = (byte)((BorderColor / 256 / 256) % 256);
                byte g = (byte)((BorderColor / 256) % 256);
                byte b = (byte)(BorderColor % 256);
                byte alpha = (byte)(BorderColor / 256 / 256 / 256 % 256);
                gradientDrawable.SetStroke((int)BorderWidth, Color.Argb(alpha, r, g, b));

                r = (byte)((selectedBackgroundColor / 256 / 256) % 256);
                g = (byte)((selectedBackgroundColor / 256) % 256);
                b = (byte)(selectedBackgroundColor % 256);
                alpha = (byte)(selectedBackgroundColor / 256 / 256 / 256 % 256);
                // This rebuilds the stroke and fill each time the property is set, so later
                // changes to Radius, BorderColor or BorderWidth appear only when a colour setter
                // runs again.
                gradientDrawable.SetColor(Color.Argb(alpha, r, g, b).ToArgb());
            }
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // Re-running the IsSelected setter re-applies the selected or unselected background
            // after the base refresh.
            IsSelected = isSelected;
        }

        private uint textColor;
        /// <summary>
        /// 文字颜色(十六进制)
        /// </summary>
        public uint TextColor
        {
            get
            {
                return textColor;
            }

            set
            {
                textColor = value;
                byte r = (byte)((textColor / 256 / 256) % 256);
                byte g = (byte)((textColor / 256) % 256);
                byte b = (byte)(textColor % 256);
                byte a = (byte)(textColor / 256 / 256 / 256 % 256);
                // Uses the same 0xAARRGGBB split as the other colour properties.
                currentAndroidEditText.SetTextColor(Color.Argb(a, r, g, b));
            }
        }

        /// <summary>
        /// Static, so it reports the bottom edge of whichever field last gained focus across all
        /// instances.
        /// </summary>
        public static int FocusBottom
        {
            get
            {
                return AndroidEditText.Bottom;
            }
        }

        /// <summary>
        /// 设置单行
        /// </summary>
        /// <param name="bSingle"></param>
        public void SetSingleLine(bool bSingle, int maxLines = int.MaxValue)
        {
            currentAndroidEditText.SetSingleLine(bSingle);
            // The maximum line count is only applied when multi-line; by default there is no
            // limit.
            if (bSingle == false)
            {
                currentAndroidEditText.SetMaxLines(maxLines);
            }
        }

        public void InitIosPlaceholderUILabelWithHeight(int mHeight)
        {

        }

        /// <summary>
        /// Starts as Center, while the native widget is created with top-left gravity. The getter
        /// reports Center until the setter runs.
        /// </summary>
        private TextAlignment textAlignment = TextAlignment.Center;
        /// <summary>
        /// 文字位置
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }

            set
            {
                textAlignment = value;
                // Each TextAlignment value maps to a vertical and a horizontal gravity flag.
                // Unlisted values still update the stored field but leave the native gravity
                // unchanged.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        currentAndroidEditText.Gravity = GravityFlags.Top | GravityFlags.Left;
                        break;
                    case TextAlignment.TopCenter:
                        currentAndroidEditText.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                        break;
                    case TextAlignment.TopRight:
                        currentAndroidEditText.Gravity = GravityFlags.Top | GravityFlags.Right;
                        break;
                    case TextAlignment.CenterLeft:
                        currentAndroidEditText.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                        break;
                    case TextAlignment.Center:
                        currentAndroidEditText.Gravity = GravityFlags.Center;
                        break;
                    case TextAlignment.CenterRight:
                        currentAndroidEditText.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
                        break;
                    case TextAlignment.BottomLeft:
                        currentAndroidEditText.Gravity = GravityFlags.Bottom | GravityFlags.Left;
                        break;
                    case TextAlignment.BottomCenter:
                        currentAndroidEditText.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                        break;
                    case TextAlignment.BottomRight:
                        currentAndroidEditText.Gravity = GravityFlags.Bottom | GravityFlags.Right;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Read by the IsSelected setter. When null, the matching background colour is used
        /// instead.
        /// </summary>
        public string SelectedImagePath { get; set; }

        public string UnSelectedImagePath { get; set; }
    }
}
