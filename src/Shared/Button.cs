/*
 * Wraps a native Android button in the shared View model and keeps a managed copy of each styling
 * choice so the look can be reapplied. Appearance depends on IsSelected. Its setter picks the
 * background (an image path, raw image bytes or a rounded GradientDrawable) and the text color for
 * the current state. ImageBytes, SelectedImagePath, UnSelectedImagePath and Refresh all re-run it
 * with the stored flag. Colors are packed ARGB uints, split into bytes before they reach Android.
 * The inner AndroidButton forwards every touch to the owning View and consumes it.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace Shared
{
    public class Button : View
    {
        private byte[] imageBytes;
        private uint textColor = Common.Color.White;
        private uint selectedTextColor = Common.Color.White;
        private int textID;
        private string mFontName;
        private TextAlignment textAlignment = TextAlignment.Center;
        private bool isMoreLines;
        private bool isBold;
        private bool isSelected;
        private string selectedImagePath;
        private string unSelectedImagePath;
        private uint selectedBackgroundColor;
        /// <summary>
        /// Typed view of the base AndroidView; returns null if AndroidView holds anything other
        /// than an AndroidButton.
        /// </summary>
        private AndroidButton currentButton
        {
            get
            {
                return AndroidView as AndroidButton;
            }
            set
            {
                AndroidView = value;
            }
        }

        public Button()
            : base()
        {
            // The native widget keeps a reference back to this View so that touches reach it.
            currentButton = new AndroidButton(Application.Activity, this);
            // Starts at the app-wide FontSize in sp.
            currentButton.SetTextSize(Android.Util.ComplexUnitType.Sp, Application.FontSize);
        }
        public byte[] ImageBytes
        {
            get
            {
                return imageBytes;
            }
            set
            {
                imageBytes = value;
                // Re-running the selection setter puts the new bytes on screen when the button is
                // unselected.
                IsSelected = isSelected;//修正图片
            }
        }

        public float TextSize
        {
            get
            {
                // Android reports the size in pixels; it is read back in sp, as the setter takes it.
                return DensityUtil.Px2Sp(currentButton.TextSize);
            }
            set
            {
                // Set in sp, so the text scales with the user's font setting.
                currentButton.SetTextSize(Android.Util.ComplexUnitType.Sp, value);
            }
        }
        public int TextID
        {
            get
            {
                return textID;
            }
            set
            {
                textID = value;
                // Text is fetched from Language.StringByID at the moment of assignment and stored
                // on the widget as plain text.
                Text = Shared.Language.StringByID(TextID);
            }
        }
        public string Text
        {
            get
            {
                return currentButton.Text;
            }
            set
            {
                currentButton.Text = value;
            }
        }
        public string FontName
        {
            get
            {
                return mFontName;
            }
            set
            {
                // A font that fails to load, whether by exception or a null typeface, is ignored:
                // mFontName and the current typeface stay as they were.
                try
                {
                    Android.Graphics.Typeface typeface = Android.Graphics.Typeface.CreateFromAsset(Application.Activity.Assets, value);
                    if (typeface != null)
                    {
                        mFontName = value;
                        currentButton.SetTypeface(typeface, Android.Graphics.TypefaceStyle.Normal);
                    }
                }
                catch
                {

                }
            }
        }
        public bool IsMoreLines
        {
            get
            {
                return isMoreLines;
            }
            set
            {
                isMoreLines = value;
                // Multi-line mode is the inverse of Android's single-line flag.
                currentButton.SetSingleLine(!value);
            }
        }
        public bool IsBold
        {
            get
            {
                return isBold;
            }
            set
            {
                isBold = value;
                if (isBold)
                {
                    // Bold and normal use the platform default typeface, replacing any font
                    // applied through FontName.
                    currentButton.SetTypeface(Android.Graphics.Typeface.DefaultFromStyle(Android.Graphics.TypefaceStyle.Bold), Android.Graphics.TypefaceStyle.Bold);
                }
                else
                {
                    currentButton.SetTypeface(Android.Graphics.Typeface.DefaultFromStyle(Android.Graphics.TypefaceStyle.Normal), Android.Graphics.TypefaceStyle.Normal);
                }
            }
        }

        public int GetTextWidth()
        {
            // Width in pixels of Text drawn with the button's current paint, truncated.
            return (int)currentButton.Paint.MeasureText(Text);
        }
        public override void Refresh()
        {
            base.Refresh();
            // Reapplies the background and text color for the stored selection state after the
            // base refresh.
            IsSelected = isSelected; 
        }
        public uint TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // While the button is selected the value is only stored; IsSelected applies it
                // when the button returns to unselected.
                if (IsSelected)
                    return;
                byte r, g, b, a;
                // Splits the packed ARGB value by bytes: 0xFF336699 gives a 0xFF, r 0x33, g 0x66,
                // b 0x99.
                r = (byte)(textColor / 256 / 256 % 256);
                g = (byte)(textColor / 256 % 256);
                b = (byte)(textColor % 256);
                a = (byte)(textColor / 256 / 256 / 256 % 256);
                currentButton.SetTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        public uint SelectedTextColor
        {
            get
            {
                return selectedTextColor;
            }
            set
            {
                selectedTextColor = value;
                // Mirror of TextColor: always stored, applied only while selected.
                if (!IsSelected)
                    return;
                byte r, g, b, a;
                r = (byte)(selectedTextColor / 256 / 256 % 256);
                g = (byte)(selectedTextColor / 256 % 256);
                b = (byte)(selectedTextColor % 256);
                a = (byte)(selectedTextColor / 256 / 256 / 256 % 256);
                currentButton.SetTextColor(Android.Graphics.Color.Argb(a, r, g, b));
            }
        }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                isSelected = value;
                // With IsCanRefresh false only the flag is stored; Refresh applies it later.
                if (!IsCanRefresh)
                    return;
                if (isSelected)
                {
                    if (null == SelectedImagePath)
                    {
                        // Assigning the property to itself rebuilds the rounded GradientDrawable
                        // with the selected color.
                        SelectedBackgroundColor = SelectedBackgroundColor;
                    }
                    else
                    {
                        Background(SelectedImagePath);
                    }
                    // isSelected is already true here, so reassigning the stored selected text
                    // color makes its setter apply it.
                    SelectedTextColor = selectedTextColor;
                }
                else
                {
                    // Unselected backgrounds are chosen in order: image bytes first, then
                    // UnSelectedImagePath, then the plain BackgroundColor, which is reassigned to
                    // run its setter again.
                    if (null != imageBytes)
                    {
                        AndroidView.Background = Bytes2Drawable(imageBytes);
                    }
                    else
                    {
                        if (null == UnSelectedImagePath)
                        {
                            BackgroundColor = BackgroundColor;
                        }
                        else
                        {
                            Background(UnSelectedImagePath);
                        }
                    }
                    // isSelected is false here, so the normal text color setter applies the color
                    // instead of only storing it.
                    TextColor = textColor;
                }
            }
        }
        public TextAlignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
                // Values outside the nine listed alignments are still stored but leave Gravity
                // unchanged.
                switch (value)
                {
                    case TextAlignment.TopLeft:
                        currentButton.Gravity = GravityFlags.Top | GravityFlags.Left;
                        break;
                    case TextAlignment.TopCenter:
                        currentButton.Gravity = GravityFlags.Top | GravityFlags.CenterHorizontal;
                        break;
                    case TextAlignment.TopRight:
                        currentButton.Gravity = GravityFlags.Top | GravityFlags.Right;
                        break;
                    case TextAlignment.CenterLeft:
                        currentButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
                        break;
                    case TextAlignment.Center:
                        currentButton.Gravity = GravityFlags.Center;
                        break;
                    case TextAlignment.CenterRight:
                        currentButton.Gravity = GravityFlags.CenterVertical | GravityFlags.Right;
                        break;
                    case TextAlignment.BottomLeft:
                        currentButton.Gravity = GravityFlags.Bottom | GravityFlags.Left;
                        break;
                    case TextAlignment.BottomCenter:
                        currentButton.Gravity = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
                        break;
                    case TextAlignment.BottomRight:
                        currentButton.Gravity = GravityFlags.Bottom | GravityFlags.Right;
                        break;
                }
            }
        }

        public override Padding Padding
        {
            get
            {
                return new Padding(currentButton.PaddingTop, currentButton.PaddingLeft, currentButton.PaddingBottom, currentButton.PaddingRight);
            }
            set
            {
                // Values go to the native view in Android's left, top, right, bottom order.
                currentButton.SetPadding(value.Left, value.Top, value.Right, value.Bottom);
            }
        }

        public string SelectedImagePath
        {
            get
            {
                return selectedImagePath;
            }
            set
            {
                selectedImagePath = value;
                // The new path takes effect at once through the selection setter, but it is shown
                // only if it belongs to the current state.
                IsSelected = isSelected;//修正显示
            }
        }

        public string UnSelectedImagePath
        {
            get
            {
                return unSelectedImagePath;
            }
            set
            {
                unSelectedImagePath = value;
                IsSelected = isSelected;//修正显示
            }
        }

        public uint SelectedBackgroundColor
        {
            get
            {
                return selectedBackgroundColor;
            }
            set
            {
                selectedBackgroundColor = value;
                // An exact GradientDrawable is reused; any other background, including a subclass,
                // is replaced by a new one.
                if (null == AndroidView.Background || AndroidView.Background.GetType() != typeof(GradientDrawable))
                {
                    AndroidView.Background = new GradientDrawable();
                }
                var gradientDrawable = AndroidView.Background as GradientDrawable;
                // Corners come from the per-corner radii when IsSetAloneRadius is set, and
                // otherwise from the single Radius.
                if (IsSetAloneRadius)
                {
                    gradientDrawable.SetCornerRadii(GetCornerRadii());
                }
                else
                {
                    gradientDrawable.SetCornerRadius(Radius);
                }

                byte r, g, b, a;
                r = (byte)(BorderColor / 256 / 256 % 256);
                g = (byte)(BorderColor / 256 % 256);
                b = (byte)(BorderColor % 256);
                a = (byte)(BorderColor / 256 / 256 / 256 % 256);
                // The border is redrawn from BorderColor and BorderWidth each time, so the stroke
                // follows the current border settings.
                gradientDrawable.SetStroke((int)BorderWidth, Android.Graphics.Color.Argb(a, r, g, b));

                r = (byte)(selectedBackgroundColor / 256 / 256 % 256);
                g = (byte)(selectedBackgroundColor / 256 % 256);
                b = (byte)(selectedBackgroundColor % 256);
                a = (byte)(selectedBackgroundColor / 256 / 256 / 256 % 256);
                gradientDrawable.SetColor(Android.Graphics.Color.Argb(a, r, g, b).ToArgb());
            }
        }

        internal class AndroidButton : Android.Widget.Button
        {
            private View view;
            public AndroidButton(Context context, View view)
                : base(context)
            {
                this.view = view;
                // Starts transparent, unpadded, white, on one line and truncated with an ellipsis
                // at the end; the shared Button settings then overwrite what they need.
                SetBackgroundColor(Android.Graphics.Color.Transparent);
                SetPadding(0, 0, 0, 0);
                SetTextColor(Android.Graphics.Color.White);
                SetLines(1);
                SetEllipsize(true);
            }
            public override bool OnTouchEvent(MotionEvent e)
            {
                // Base handling runs first so the native press state still updates, then the event
                // goes to the owning View; returning true claims every touch sequence.
                base.OnTouchEvent(e);
                if (null != view)
                {
                    view.TouchEvent(e);
                }
                return true;
            }
            public void SetEllipsize(bool ellipsize)
            {
                // true truncates with an ellipsis at the end; false switches to marquee scrolling.
                if (ellipsize)
                {
                    this.Ellipsize = TextUtils.TruncateAt.End;
                }
                else
                {
                    this.Ellipsize = TextUtils.TruncateAt.Marquee;
                }
            }
            /// <summary>
            /// Overridden only to pass through to the base property.
            /// </summary>
            public override TextUtils.TruncateAt Ellipsize
            {
                get
                {
                    return base.Ellipsize;
                }

                set
                {
                    base.Ellipsize = value;
                }
            }
        }
    }
}
