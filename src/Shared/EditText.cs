/*
 * Wraps a native Android EditText in the shared View model. The constructor creates the private
 * AndroidEditText subclass, stores it as AndroidView, records the newest instance in the static
 * Instance and sets the text size from Application.FontSize. Native text-change, focus and
 * editor-action events are hooked only while the view is attached to a window, and they forward to
 * the public delegates. Properties turn shared values into native calls, such as packed uint
 * colours split into ARGB bytes and TextAlignment mapped to gravity flags. The nested class keeps
 * the focused field's bottom edge on screen in a static value read through FocusBottom.
 */
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using Android.Graphics;
using Android.Util;
using Android.Runtime;

namespace Shared
{
    public class EditText : View
    {
        /// <summary>
        /// Invoked from the native FocusChange event with the new focus state, only while the view
        /// is attached and the handler is hooked.
        /// </summary>
        public Action<View, FocusEventArgs> FoucsChanged;
        /// <summary>
        /// Overwritten by every constructor, so it holds the most recently created EditText, not
        /// necessarily the focused one.
        /// </summary>
        public static EditText Instance;
        /// <summary>
        /// Invoked by AndroidEditText.OnKeyDown with the text "Del" when the delete key goes down;
        /// that override runs whether or not the events below are hooked.
        /// </summary>
        public Action<View, string> KeyEventAction;
        /// <summary>
        /// Invoked after the soft keyboard is hidden, when input is finished by an IME action or
        /// Enter as checked in the editor-action handler.
        /// </summary>
        public Action<View> EditorEnterAction;
        /// <summary>
        /// Last language-pack id given to TextID; the text it produced can later be replaced
        /// through Text without changing this id.
        /// </summary>
        private int textID;
        /// <summary>
        /// Colour backing fields keep the uint exactly as assigned, so getters return it without
        /// reading the native colour back.
        /// </summary>
        uint placeholderTextColor;
        /// <summary>
        /// Remembered selection state that Refresh reapplies.
        /// </summary>
        private bool isSelected;
        uint selectedBackgroundColor;
        uint textColor;
        /// <summary>
        /// Typed view of AndroidView; the as cast yields null if AndroidView holds some other view
        /// type.
        /// </summary>
        private AndroidEditText currentAndroidEditText
        {
            get => this.AndroidView as AndroidEditText;
            set
            {
                this.AndroidView = value;
            }
        }

        public EditText()
        {
            EditText.Instance = this;
            this.currentAndroidEditText = new AndroidEditText(Shared.Application.Activity, this);
            TextSize = Application.FontSize;
            // Event wiring waits for attachment: attach adds the handlers and detach removes them,
            // so repeated attach and detach stay balanced.
            this.currentAndroidEditText.ViewAttachedToWindow += CurrentAndroidEditText_ViewAttachedToWindow;
            this.currentAndroidEditText.ViewDetachedFromWindow += CurrentAndroidEditText_ViewDetachedFromWindow;
        }
        void CurrentAndroidEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // e.Text is the whole current text, not just the changed part.
            this.TextChangeEventHandler?.Invoke(this, e.Text.ToString());
        }
        public Action<View, string> TextChangeEventHandler;
        void CurrentAndroidEditText_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            FoucsChanged?.Invoke(this, new FocusEventArgs() { Focus = e.HasFocus });
        }
        void CurrentAndroidEditText_EditorAction(object sender, Android.Widget.TextView.EditorActionEventArgs e)
        {
            // Search, Done, Send, Next or a physical Enter key-down all count as finishing input;
            // any other action falls through with no effect.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search || e.ActionId == Android.Views.InputMethods.ImeAction.Done
                     || e.ActionId == Android.Views.InputMethods.ImeAction.Send || e.ActionId == Android.Views.InputMethods.ImeAction.Next || (e.Event != null && e.Event.Action == KeyEventActions.Down && e.Event.KeyCode == Keycode.Enter))
            {
                Application.HideSoftInput();
                this.EditorEnterAction?.Invoke(this);
            }
        }
        void CurrentAndroidEditText_ViewDetachedFromWindow(object sender, Android.Views.View.ViewDetachedFromWindowEventArgs e)
        {
            this.ClearAllViewEvent();
        }

        void CurrentAndroidEditText_ViewAttachedToWindow(object sender, Android.Views.View.ViewAttachedToWindowEventArgs e)
        {
            this.InitAllViewEvent();
        }
        /// <summary>
        /// Base events are hooked first. The three native subscriptions here must match the
        /// removals in ClearAllViewEvent, or handlers would build up or fire twice.
        /// </summary>
        internal override void InitAllViewEvent()
        {
            base.InitAllViewEvent();
            this.currentAndroidEditText.TextChanged += CurrentAndroidEditText_TextChanged;
            this.currentAndroidEditText.FocusChange += CurrentAndroidEditText_FocusChange;
            this.currentAndroidEditText.EditorAction += CurrentAndroidEditText_EditorAction;

        }


        internal override void ClearAllViewEvent()
        {
            base.ClearAllViewEvent();
            this.currentAndroidEditText.TextChanged -= CurrentAndroidEditText_TextChanged;
            this.currentAndroidEditText.FocusChange -= CurrentAndroidEditText_FocusChange;
            this.currentAndroidEditText.EditorAction -= CurrentAndroidEditText_EditorAction;
        }
        /// <summary>
        /// 是否有焦点
        /// </summary>
        /// <value><c>true</c> if foucs; otherwise, <c>false</c>.</value>
        public bool Foucs
        {
            get
            {
                return this.currentAndroidEditText.IsFocused;
            }
            // Setting true makes the control focusable, requests focus and forces the soft
            // keyboard open. Setting false only clears focusability; the two focus requests still
            // run.
            set
            {
                this.currentAndroidEditText.Focusable = value;
                this.currentAndroidEditText.RequestFocus();

                // Touch-mode focusability is set as well, because RequestFocusFromTouch needs a
                // view that is focusable in touch mode.
                this.currentAndroidEditText.FocusableInTouchMode = value;
                this.currentAndroidEditText.RequestFocusFromTouch();
                if (value)
                {
                    var imm = (InputMethodManager)Application.Activity.GetSystemService(Android.Content.Context.InputMethodService);
                    imm.ShowSoftInput(this.AndroidView, ShowFlags.Forced);
                }
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        /// <value>The size of the text.</value>
        public float TextSize
        {
            get
            {
                return DensityUtil.Px2Sp(this.currentAndroidEditText.TextSize);
            }
            set
            {
                // The setter takes sp, and the getter turns Android's pixel size back into sp, so
                // a value read back is the one assigned.
                this.currentAndroidEditText.SetTextSize(Android.Util.ComplexUnitType.Sp, value);
            }
        }
        /// <summary>
        /// 文字
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return this.currentAndroidEditText.Text;
            }
            set
            {
                // Null becomes an empty string, and trailing NUL characters are stripped, e.g.
                // "abc\0\0" is shown as "abc".
                if (value == null)
                    this.currentAndroidEditText.Text = "";
                else
                    this.currentAndroidEditText.Text = value.TrimEnd('\0');
            }
        }
        /// <summary>
        /// 语言包ID
        /// </summary>
        /// <value>The text I.</value>
        public int TextID
        {
            get => this.textID;
            set
            {
                this.textID = value;
                // The text is looked up once, at assignment, through Language.StringByID and
                // written through Text, so a null lookup result shows as empty.
                this.Text = Language.StringByID(this.TextID);
            }
        }
        /// <summary>
        /// 使用
        /// </summary>
        /// <value><c>true</c> if enable; otherwise, <c>false</c>.</value>
        public override bool Enable
        {
            get
            {
                return this.currentAndroidEditText.Enabled;
            }
            set
            {
                this.currentAndroidEditText.Enabled = value;
            }
        }
        /// <summary>
        /// 默认文字
        /// </summary>
        /// <value>The placeholder text.</value>
        public string PlaceholderText
        {
            get
            {
                return this.currentAndroidEditText.Hint;
            }
            set
            {
                this.currentAndroidEditText.Hint = value;
            }
        }
        /// <summary>
        /// 默认文字颜色
        /// </summary>
        /// <value>The color of the placeholder text.</value>
        public uint PlaceholderTextColor
        {
            set
            {
                this.placeholderTextColor = value;
                // Packed 0xAARRGGBB is split by division and modulo, e.g. 0x80FF0000 gives a 0x80,
                // r 0xFF, g 0, b 0.
                byte r = (byte)((this.placeholderTextColor / (256 * 256)) % 256);
                byte g = (byte)((this.placeholderTextColor / 256) % 256);
                byte b = (byte)((this.placeholderTextColor) % 256);
                byte a = (byte)((this.placeholderTextColor / (256 * 256 * 256)) % 256);
                this.currentAndroidEditText.SetHintTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
            get => this.placeholderTextColor;
        }
        private bool isNumberKeyboardType = false;
        /// <summary>
        /// 数字键盘
        /// </summary>
        public bool IsNumberKeyboardType
        {
            get
            {
                return isNumberKeyboardType;
            }
            set
            {
                isNumberKeyboardType = value;
                // This property and SecureTextEntry both write InputType, so whichever is set last
                // wins. false selects plain text input.
                if (value)
                {
                    this.currentAndroidEditText.InputType = InputTypes.ClassNumber;
                }
                else
                {
                    this.currentAndroidEditText.InputType = InputTypes.ClassText;
                }
            }
        }

        /// <summary>
        /// 是否是密码输入
        /// </summary>
        public bool SecureTextEntry
        {
            get
            {
                return !(this.currentAndroidEditText.InputType == InputTypes.TextVariationVisiblePassword);
            }
            set
            {
                if (value)
                {
                    // The password variation is combined with ClassText so the field stays a text
                    // field with masked characters.
                    this.currentAndroidEditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                }
                else
                {
                    this.currentAndroidEditText.InputType = InputTypes.TextVariationVisiblePassword;
                }
            }
        }
        /// <summary>
        /// 按钮选中状态，选中状态有SelectedBackgroundColor定义，非选中状态唯BackgroundColor
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            // The state is stored even when IsCanRefresh is false, so Refresh can apply it later.
            // With no image path, the matching colour is repainted. With an image path, Background
            // is tried first, and BackgroundColor is reapplied if it returns false.
            set
            {
                this.isSelected = value;
                if (!IsCanRefresh)
                {
                    return;
                }
                if (this.isSelected)
                {
                    if (this.SelectedImagePath == null)
                    {
                        // Assigning the property to itself reruns its setter, which rebuilds the
                        // background drawable with the selected colour.
                        this.SelectedBackgroundColor = this.SelectedBackgroundColor;
                    }
                    else
                    {
                        if (!this.Background(this.SelectedImagePath))
                        {
                            this.BackgroundColor = this.BackgroundColor;
                        }
                    }
                }
                else
                {
                    if (this.UnSelectedImagePath == null)
                    {
                        this.BackgroundColor = this.BackgroundColor;
                    }
                    else
                    {
                        if (!this.Background(this.UnSelectedImagePath))
                        {
                            this.BackgroundColor = this.BackgroundColor;
                        }
                    }
                }
            }
            get
            {
                return isSelected;
            }
        }
        /// <summary>
        /// 选中状态的背景颜色
        /// </summary>
        /// <value>The color of the selected background.</value>
        public uint SelectedBackgroundColor
        {
            set
            {
                this.selectedBackgroundColor = value;
                // Any background that is not exactly a GradientDrawable, such as an image set
                // earlier, is replaced so that radius, stroke and fill can be set on it; an
                // existing GradientDrawable is reused.
                if (this.AndroidView.Background == null || this.AndroidView.Background.GetType() != typeof(GradientDrawable))
                {
                    this.AndroidView.Background = new GradientDrawable();
                }
                GradientDrawable gradientDrawable = (GradientDrawable)this.AndroidView.Background;
                // Radius goes through Dip2Px, while BorderWidth is cast straight to int for
                // SetStroke.
                gradientDrawable.SetCornerRadius(DensityUtil.Dip2Px(this.Radius));

                // BorderColor and then the fill colour use the same 0xAARRGGBB split as the other
                // colour setters.
                byte r = (byte)((BorderColor / (256 * 256)) % 256);
                byte g = (byte)((BorderColor / 256) % 256);
                byte b = (byte)((BorderColor) % 256);
                byte a = (byte)((BorderColor / (256 * 256 * 256)) % 256);
                gradientDrawable.SetStroke((int)BorderWidth, Android.Graphics.Color.Argb(a, r, g, b));


                r = (byte)((this.selectedBackgroundColor / (256 * 256)) % 256);
                g = (byte)((this.selectedBackgroundColor / 256) % 256);
                b = (byte)((this.selectedBackgroundColor) % 256);
                a = (byte)((this.selectedBackgroundColor / (256 * 256 * 256)) % 256);
                gradientDrawable.SetColor(Android.Graphics.Color.Argb(a, r, g, b).ToArgb());
            }
            get => this.selectedBackgroundColor;
        }
        public override void Refresh()
        {
            base.Refresh();
            // Reapplying isSelected after the base refresh puts the selected or unselected
            // background on last.
            this.IsSelected = this.isSelected;
        }
        /// <summary>
        /// 文字颜色
        /// </summary>
        /// <value>The color of the text.</value>
        public uint TextColor
        {
            set
            {
                this.textColor = value;
                byte r = (byte)((this.textColor / (256 * 256)) % 256);
                byte g = (byte)((this.textColor / 256) % 256);
                byte b = (byte)((this.textColor) % 256);
                byte a = (byte)((this.textColor / (256 * 256 * 256)) % 256);
                this.currentAndroidEditText.SetTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
            get => this.textColor;
        }

        public static int FocusBottom
        {
            get
            {
                // Screen-space bottom of the field that last gained focus, or 0 once a field loses
                // focus. The value is shared by all instances.
                return AndroidEditText.Bottom;
            }
        }
        /// <summary>
        /// The recorded default is Center; the native Gravity changes only when this property is
        /// assigned.
        /// </summary>
        TextAlignment textAlignment = TextAlignment.Center;
        public TextAlignment TextAlignment
        {
            get => this.textAlignment;
            set
            {
                this.textAlignment = value;
                // Each case pairs one horizontal and one vertical gravity; a value outside these
                // nine is still stored but leaves Gravity unchanged.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        this.currentAndroidEditText.Gravity = GravityFlags.Left | GravityFlags.Top;
                        break;
                    case TextAlignment.TopCenter:
                        this.currentAndroidEditText.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Top;
                        break;
                    case TextAlignment.TopRight:
                        this.currentAndroidEditText.Gravity = GravityFlags.Right | GravityFlags.Top;
                        break;
                    case TextAlignment.CenterLeft:
                        this.currentAndroidEditText.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                        break;
                    case TextAlignment.Center:
                        this.currentAndroidEditText.Gravity = GravityFlags.Center;
                        break;
                    case TextAlignment.CenterRight:
                        this.currentAndroidEditText.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                        break;
                    case TextAlignment.BottomLeft:
                        this.currentAndroidEditText.Gravity = GravityFlags.Left | GravityFlags.Bottom;
                        break;
                    case TextAlignment.BottomCenter:
                        this.currentAndroidEditText.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Bottom;
                        break;
                    case TextAlignment.BottomRight:
                        this.currentAndroidEditText.Gravity = GravityFlags.Right | GravityFlags.Bottom;
                        break;
                }
            }
        }
        public string SelectedImagePath { get; set; }
        /// <summary>
        /// 设置显示行（单行／多行）
        /// </summary>
        /// <param name="bSingle">是否单行</param>
        /// <param name="maxLines">支持最大行数</param>
        public void SetSingleLine(bool bSingle,int maxLines = 3)
        {
            // Single-line mode is set first; for multi-line, maxLines caps the lines, 3 by
            // default.
            currentAndroidEditText.SetSingleLine(bSingle);
            if (!bSingle)
            {
                currentAndroidEditText.SetMaxLines(maxLines);
            }
        }

        public string UnSelectedImagePath { get; set; }
        /// <summary>
        /// Native control that keeps a reference to its wrapper so the delete key can be reported
        /// back. It also records the focused field's bottom edge on screen.
        /// </summary>
        private class AndroidEditText : Android.Widget.EditText
        {
            EditText editText;

            /// <summary>
            /// Static, so every field writes the same value; read through EditText.FocusBottom.
            /// </summary>
            public static int Bottom;
            public AndroidEditText(Android.Content.Context context, EditText editText) : base(context)
            {
                // Native defaults are white text, no padding, centred text alignment and a single
                // line; wrapper properties can override them afterwards.
                this.SetTextColor(Color.White);
                this.SetPadding(0, 0, 0, 0);
                this.TextAlignment = Android.Views.TextAlignment.Center;
                SetSingleLine(true);
                this.editText = editText;
            }
            protected override void OnFocusChanged(bool gainFocus, [GeneratedEnum] FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect)
            {
                base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);
                int[] location = new int[2];
                // GetLocationOnScreen fills x and y of the view's top-left corner in screen
                // pixels.
                this.GetLocationOnScreen(location);

                if (gainFocus)
                {
                    // location[1] is the top edge on screen, e.g. top 400 and height 60 give Bottom 460.
                    Bottom = location[1] + Height;
                }
                else
                {
                    Bottom = 0;
                }
            }
            public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
            {
                // Only the key-down of Delete is reported, so one press gives one "Del" callback.
                // The key still goes to the base class, so deletion happens as usual.
                if (e != null && e.KeyCode == Keycode.Del && e.Action == KeyEventActions.Down)
                {
                    this.editText?.KeyEventAction?.Invoke(this.editText, "Del");
                }
                return base.OnKeyDown(keyCode, e);
            }
        }
        public void SetSelectionEnd()
        {
            // Puts the cursor after the last character, e.g. text "abc" gives selection index 3.
            this.currentAndroidEditText.SetSelection(this.currentAndroidEditText.Text.Length);
        }
    }
}
