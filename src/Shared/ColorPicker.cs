/*
 * Turns touches on a background image into picked colours. The inner Android view keeps a bitmap
 * copy of whatever drawable is assigned to its Background property. On each touch it first passes
 * the event to the owning wrapper when that wrapper is enabled. It then maps the touch position
 * onto the bitmap copy, reads that pixel and reports its red, green and blue bytes through
 * ColorChaged. ColorImagePath stores an image path and applies it through Background.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;

namespace Shared
{
    public class ColorPicker : View
    {
        public class MyColorPickerView : Android.Views.View
        {
            Bitmap bitmapTemp;
            View _view;
            public MyColorPickerView(Android.Content.Context context, View view) : base(context)
            {
                _view = view;
            }
            public override Android.Graphics.Drawables.Drawable Background
            {
                get
                {
                    return base.Background;
                }
                set
                {
                    base.Background = value;
                    // Every background assignment rebuilds the sampling bitmap; a null drawable
                    // clears it, which turns colour picking off until a new background is set.
                    bitmapTemp = drawableToBitmap(value);
                }
            }
            static Bitmap drawableToBitmap(Android.Graphics.Drawables.Drawable drawable)
            {
                if (drawable == null)
                {
                    return null;
                }
                // The bitmap is drawn at the drawable's intrinsic size, not the view size, which
                // is why touch positions are rescaled in OnTouchEvent; Rgb565 keeps no alpha
                // channel.
                Bitmap bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Rgb565);
                Canvas canvas = new Canvas(bitmap);

                drawable.SetBounds(0, 0, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
                drawable.Draw(canvas);

                return bitmap;
            }
            public override bool OnTouchEvent(MotionEvent e)
            {
                if (_view != null && _view.Enable)
                    _view.TouchEvent(e);
                if (bitmapTemp != null && (_view as ColorPicker).ColorChaged != null)
                {
                    // View coordinates are scaled to bitmap coordinates: with a 200-pixel-wide
                    // view over a 100-pixel bitmap, a touch at x 150 samples column 75. Math.Abs
                    // turns a touch left of or above the view into a positive offset.
                    int touchX = Math.Abs((int)(e.GetX() * bitmapTemp.Width / Width));
                    int touchY = Math.Abs((int)(e.GetY() * bitmapTemp.Height / Height));
                    // A touch at or past the far edge (x 200 in the example above gives 100) is
                    // clamped to the last column or row, 99, so GetPixel stays in range.
                    if (!(bitmapTemp.Width > touchX))
                        touchX = bitmapTemp.Width - 1;
                    if (!(bitmapTemp.Height > touchY))
                        touchY = bitmapTemp.Height - 1;

                    // GetPixel returns a packed ARGB int; the shifts below take out red, green and
                    // blue, and alpha is dropped.
                    int result = bitmapTemp.GetPixel(touchX, touchY);
                    (_view as ColorPicker).ColorChaged(_view, new byte[] { (byte)((result >> 16) & 0xFF), (byte)((result >> 8) & 0xFF), (byte)((result >> 0) & 0xFF) });
                }
                // The touch is always reported as handled, so this view keeps receiving the rest
                // of the gesture.
                return true;
            }
        }

        private MyColorPickerView myColorPickerView
        {
            get
            {
                return AndroidView as MyColorPickerView;
            }
            set { AndroidView = value; }
        }


        private string colorImagePath;
        public string ColorImagePath
        {
            get
            {
                return colorImagePath;
            }
            set
            {
                colorImagePath = value;
                this.Background(colorImagePath);
            }
        }
        /// <summary>
        /// Receives the wrapper and a three-byte R, G, B array; while it is null no pixel is
        /// sampled.
        /// </summary>
        public Action<View, byte[]> ColorChaged;
        public ColorPicker()
        {
            myColorPickerView = new MyColorPickerView(Application.Activity, this);
        }
    }
}
