/*
 * Wraps an Android TextView set up as a single-line scrolling marquee, and exposes its text, size,
 * colour, line mode and selected-state backgrounds. The inner view starts with white, centred 10
 * sp text. It always reports itself focused and becomes selected after a one-second delay, which
 * together let the marquee run. Touches go to the wrapper first and then to the normal TextView
 * handling. IsSelected and Refresh change the background only when IsCanRefresh allows it.
 */
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using System.Threading.Tasks;
using System.Threading;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;

namespace Shared
{
    public class TextView : View
    {
        private class AndroidTextView : Android.Widget.TextView
        {
            View _view;

            public AndroidTextView(Android.Content.Context context, View view) : base(context)
            {
                _view = view;
                SetTextColor(Android.Graphics.Color.White);
                SetPadding(0, 0, 0, 0);
                TextAlignment = Android.Views.TextAlignment.Center;

                SetSingleLine(true);
                SetTextSize(Android.Util.ComplexUnitType.Sp, 10);
                this.Ellipsize = Android.Text.TextUtils.TruncateAt.Marquee;
                // With int.MaxValue repeats, the marquee keeps scrolling practically without end.
                SetMarqueeRepeatLimit(int.MaxValue);

                // Selection is set from a background task after a second and posted back to the UI
                // thread, because Android views may only be changed on that thread.
                Task.Run(() =>
                {
                    Thread.Sleep(1000);
                    Application.RunOnMainThread(() =>
                    {
                        Selected = true;
                    });
                });
            }
            public override bool IsFocused
            {
                get
                {
                    return true;//Marquee must be focused
                }
            }
            public override bool OnTouchEvent(MotionEvent e)
            {
                if (_view != null)
                    _view.TouchEvent(e);
                return base.OnTouchEvent(e);
            }
        }



        private AndroidTextView currentAndroidTextView
        {
            get
            {
                return AndroidView as AndroidTextView;
            }
            set { AndroidView = value; }
        }

        public TextView()
        {
            currentAndroidTextView = new AndroidTextView(Application.Activity, this);
        }

        public float TextSize
        {
            // The inner TextSize is in pixels, so the getter converts it back to sp to match what
            // the setter takes.
            get { return DensityUtil.Px2Sp(currentAndroidTextView.TextSize); }
            set
            {
                currentAndroidTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, value);
            }
        }
        public string Text
        {
            get
            {
                return currentAndroidTextView.Text;
            }
            set
            {
                // Assigning the same text again is skipped.
                if (currentAndroidTextView.Text == value)
                    return;
                currentAndroidTextView.Text = value;
            }
        }

        private int textID;
        public int TextID
        {
            get
            {
                return textID;
            }
            set
            {
                textID = value;
                // The ID is stored first, then looked up through Language.StringByID, and the
                // result is shown.
                Text = Language.StringByID(TextID);
            }
        }
        private bool isSelected;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                if (!IsCanRefresh)
                    return;
                if (isSelected)
                {
                    // When Background(path) returns false, BackgroundColor is assigned to itself
                    // so the plain colour is applied again.
                    if (!Background(SelectedImagePath))
                    {
                        BackgroundColor = BackgroundColor;
                    }
                }
                else
                {
                    if (!Background(UnSelectedImagePath))
                    {
                        BackgroundColor = BackgroundColor;
                    }
                }
            }
        }
        public override void Refresh()
        {
            base.Refresh();
            // Reapplying the stored selection restores the matching background after the base
            // refresh.
            IsSelected = isSelected;
            currentAndroidTextView.Gravity = GravityFlags.Center;
        }
        private uint textColor;
        public uint TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                //ARGB
                byte R = (byte)((textColor / 256 / 256) % 256);
                // The uint is read as 0xAARRGGBB: for 0xFF336699, A is 0xFF, R is 0x33, G is 0x66
                // and B is 0x99.
                byte G = (byte)((textColor / 256) % 256);
                byte B = (byte)((textColor) % 256);
                byte A = (byte)((textColor / 256 / 256 / 256) % 256);
                currentAndroidTextView.SetTextColor(Android.Graphics.Color.Argb(A, R, G, B));
            }
        }
        private bool isMoreLines;
        public bool IsMoreLines
        {
            get
            {
                return isMoreLines;
            }
            set
            {
                isMoreLines = value;
                // True allows the text to wrap onto several lines; false goes back to single-line
                // mode.
                currentAndroidTextView.SetSingleLine(!value);
            }
        }
        public string SelectedImagePath { get; set; }
        public string UnSelectedImagePath { get; set; }


    }
}
