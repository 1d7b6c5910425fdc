/*
 * Shows an image clipped to rounded corners or a circle by pairing a framework-level ImageView
 * with a native AndroidImageView that does the drawing. The wrapper stores each requested path in
 * tempImagePath and applies it only while IsCanRefresh allows; raw bytes, if set, are shown
 * instead of the path. Refresh applies the stored request again later. The native view turns its
 * drawable into a bitmap shader scaled to its own size. It paints that shader as a rounded
 * rectangle, a circle, or a rectangle with chosen corners squared off, reading radius and corner
 * settings back from the wrapper it was built with, and it hands touches back to that wrapper.
 */
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Net;
using Shared;
using System;
using System.Linq;

namespace Shared
{
    public class ImageView : View
    {

        /// <summary>
        /// imagePath is the path that was last applied; tempImagePath is the path last requested,
        /// kept even when refreshing was off so it can be applied later.
        /// </summary>
        internal string imagePath;
        internal string tempImagePath;
        /// <summary>
        /// When non-null these bytes are shown instead of anything the path would load.
        /// </summary>
        private byte[] imageBytes;
        /// <summary>
        /// Typed view of the base AndroidView; the getter yields null if AndroidView holds some
        /// other kind of view.
        /// </summary>
        private AndroidImageView currentAndroidImageView
        {
            set
            {
                this.AndroidView = value;
            }
            get
            {
                return this.AndroidView as AndroidImageView;
            }
        }

        public ImageView()
            : base()
        {
            // The wrapper passes itself so the native view can read Radius and the corner settings
            // in OnDraw and forward touches to TouchEvent.
            currentAndroidImageView = new AndroidImageView(Application.Activity, this);
        }

        public string ImagePath
        {
            get
            {
                return imagePath;
            }

            set
            {
                // Recorded before the refresh check so Refresh or the ImageBytes setter can apply
                // it later.
                tempImagePath = value;
                if (IsCanRefresh == false) return;
                // Bytes take priority: the drawable is rebuilt from them, and imagePath is left
                // unchanged.
                if (imageBytes != null)
                {
                    (this.AndroidView as AndroidImageView).SetImageDrawable(Bytes2Drawable(imageBytes));
                }
                else
                {
                    // Compared against the applied path, so setting the same path twice does not
                    // reload it; after bytes are cleared, the path is shown again only if it
                    // differs from imagePath.
                    if (ImagePath == value) return;
                    imagePath = value;
                    Background(value);
                }
            }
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
                // Runs the ImagePath setter again with the last requested path so the new bytes,
                // or the path when bytes are null, are applied under the same refresh rule.
                ImagePath = tempImagePath;
            }
        }
        public override uint Radius
        {
            get
            {

                return base.Radius;
            }

            set
            {
                base.Radius = value;
                if (IsCanRefresh == false && Radius == value) return;
                // Invalidate makes OnDraw run again, and OnDraw reads view.Radius on every pass.
                currentAndroidImageView.Invalidate();
            }
        }
		public override void Refresh()
		{
			base.Refresh();
            // Applies whatever path or bytes were set while refreshing was off.
            ImagePath = tempImagePath;
		}
	}


    /// <summary>
    /// Native image view that ignores the normal image drawing and paints the drawable through a
    /// shader clipped to a circle or to rounded corners.
    /// </summary>
    public class AndroidImageView : Android.Widget.ImageView
    {
        // 图片显示为圆形
        public static int TYPE_CIRCLE = 0;
        // 图片显示为圆角矩形
        public static int TYPE_ROUND = 1;
        // 默认克制的半径
        private static int BORDER_RADIUS_DEFAULT = 10;

        /// <summary>
        /// Returning true claims every event, so this view keeps receiving the rest of a gesture;
        /// the wrapper sees each event after the base handling.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            base.OnTouchEvent(e);
            if (view != null)
            {
                view.TouchEvent(e);
            }
            return true;
        }

        /// <summary>
        /// Bundle keys used by OnSaveInstanceState and OnRestoreInstanceState.
        /// </summary>
        private static string STATE_INSTANCE = "state_instance";
        private static string STATE_TYPE = "state_type";
        private static string STATE_BORDER_RADIUS = "state_border_radius";

        /// <summary>
        /// Anti-aliased paint whose shader is replaced on every draw by setUpShader.
        /// </summary>
        private Paint mBitmapPaint;
        /// <summary>
        /// Half the side of the square in circle mode, used as both centre and radius by
        /// DrawCircle.
        /// </summary>
        private int mRadius;

        private Matrix mMatrix;
        private BitmapShader mBitmapShader;
        private int mWidth;
        /// <summary>
        /// Whole-view rectangle for round mode, assigned in OnSizeChanged.
        /// </summary>
        private RectF mRoundRect;
        View view;

        /// <summary>
        /// Only TYPE_ROUND and TYPE_CIRCLE are drawn; setType maps any other value to TYPE_CIRCLE.
        /// </summary>
        private int type = TYPE_ROUND;
        public AndroidImageView(Context context, View view)
            : base(context)
        {


            this.view = view;

            mMatrix = new Matrix();
            mBitmapPaint = new Paint();
            mBitmapPaint.AntiAlias = true;
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            // Circle mode forces a square of the smaller measured side; for example, 300x200
            // becomes 200x200 with mRadius 100.
            if (type == TYPE_CIRCLE)
            {

                mWidth = Math.Min(this.MeasuredWidth, this.MeasuredHeight);
                mRadius = mWidth / 2;
                SetMeasuredDimension(mWidth, mWidth);
            }
        }

        /// <summary>
        /// Builds the shader from the current drawable; it leaves the paint untouched when there is
        /// no drawable or no bitmap can be made.
        /// </summary>
        private void setUpShader()
        {
            Drawable drawable = Drawable;
            if (drawable == null)
            {
                return;
            }

            Bitmap bitmap = drawableToBitmap(drawable);
            if (bitmap == null)
            {
                return;
            }
            // 将bitmap作为着色器，就是在指定区域内绘制bitmap
            mBitmapShader = new BitmapShader(bitmap, Shader.TileMode.Clamp,
                                           Shader.TileMode.Clamp);
            float scale = 1.0f;
            if (type == TYPE_CIRCLE)
            {
                // Scaling by the shorter side fills the square: a 400x300 bitmap with mWidth 200
                // gets scale 200/300, about 0.667, making it about 267x200.
                int minSize = Math.Min(bitmap.Width, bitmap.Height);
                scale = mWidth * 1.0f / minSize;
                mMatrix.SetScale(scale, scale);
            }
            else if (type == TYPE_ROUND)
            {
                // Width and height are scaled separately, so the image is stretched to fill the
                // view; a 600x600 bitmap in a 300x150 view gets scaleX 0.5 and scaleY 0.25.
                if (bitmap.Width != Width || bitmap.Height != Height)
                {
                    // 如果图片的宽或者高与view的宽高不匹配，计算出需要缩放的比例；缩放后的图片的宽高，一定会超过view的宽高，所以这里不用为x，y坐标设置偏移量
                    float scaleX = Width * 1.0f / bitmap.Width;
                    float scaleY = Height * 1.0f / bitmap.Height;
                    mMatrix.SetScale(scaleX, scaleY);
                }
                else
                {
                    // A bitmap that already matches the view size is drawn unscaled, which also
                    // clears any earlier scale left in mMatrix.
                    mMatrix.SetScale(scale, scale);
                }
            }
            // shader的变换矩阵，我们这里主要用于放大或者缩小
            mBitmapShader.SetLocalMatrix(mMatrix);
            mBitmapPaint.SetShader(mBitmapShader);
        }

        /// <summary>
        /// With no drawable nothing is drawn, not even the base image.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (Drawable == null)
            {
                return;
            }
            try
            {

                // Rebuilt on each draw so that a new drawable or a new view size is used at once.
                setUpShader();
                if (type == TYPE_ROUND)
                {
                    // The uniform Radius is used unless the wrapper reports per-corner rounding.
                    if (!view.IsSetAloneRadius)
                    {
                        canvas.DrawRoundRect(mRoundRect, view.Radius, view.Radius, mBitmapPaint);
                    }
                    else
                    {
                        // The whole rectangle is rounded with mAloneRadius, then each corner whose
                        // bit in mRadiusId is 0 is covered with a square to make it sharp; bit 0
                        // is top-left, 1 top-right, 2 bottom-left, 3 bottom-right. For example,
                        // mRadiusId 5 (binary 0101) keeps top-left and bottom-left rounded.
                        canvas.DrawRoundRect(mRoundRect, view.mAloneRadius, view.mAloneRadius, mBitmapPaint);
                        //补上倒角的方形
                        if (((view.mRadiusId >> 0) & 1) == 0)
                        {

                            canvas.DrawRect(0, 0, view.mAloneRadius, view.mAloneRadius, mBitmapPaint);
                        }
                        // Bit 1: top-right corner.
                        if (((view.mRadiusId >> 1) & 1) == 0)
                        {

                            canvas.DrawRect(mRoundRect.Right - view.mAloneRadius, 0, mRoundRect.Right, view.mAloneRadius, mBitmapPaint);
                        }
                        // Bit 2: bottom-left corner.
                        if (((view.mRadiusId >> 2) & 1) == 0)
                        {

                            canvas.DrawRect(0, mRoundRect.Bottom - view.mAloneRadius, view.mAloneRadius, mRoundRect.Bottom, mBitmapPaint);
                        }
                        // Bit 3: bottom-right corner.
                        if (((view.mRadiusId >> 3) & 1) == 0)
                        {

                            canvas.DrawRect(mRoundRect.Right - view.mAloneRadius, mRoundRect.Bottom - view.mAloneRadius, mRoundRect.Right, mRoundRect.Bottom, mBitmapPaint);
                        }

                    }
                }
                else
                {

                    // The circle sits in the top-left square sized by OnMeasure.
                    canvas.DrawCircle(mRadius, mRadius, mRadius, mBitmapPaint);
                }
            }
            catch
            {
                // Any exception while drawing is logged, and the plain ImageView drawing is used
                // instead.
                RENVETOUtils.WriteLine("error:ImageView OnDraw catch");
                base.OnDraw(canvas);
            }
        }
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // The rectangle is only created in round mode; it always spans the full new size from
            // the origin.
            if (type == TYPE_ROUND)

                mRoundRect = new RectF(0, 0, w, h);
        }

        private Bitmap drawableToBitmap(Drawable drawable)
        {
            // The exact type is compared, so subclasses of BitmapDrawable are rasterized like any
            // other drawable rather than reused.
            if (drawable.GetType() == typeof(BitmapDrawable))
            {
                BitmapDrawable bitmapDrawable = (BitmapDrawable)drawable;
                return bitmapDrawable.Bitmap;
            }

            int w = drawable.IntrinsicWidth;
            int h = drawable.IntrinsicHeight;
            // Drawables with no intrinsic size, such as those reporting -1, produce null, and
            // setUpShader then skips drawing setup.
            if (w <= 0 || h <= 0)
            {
                return null;
            }

            Bitmap bitmap = Bitmap.CreateBitmap(w, h,
                              Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, w, h);
            drawable.Draw(canvas);
            return bitmap;
        }

        /// <summary>
        /// Saves the base state alongside the shape type and the wrapper's radius, which is stored
        /// as an int.
        /// </summary>
        protected override IParcelable OnSaveInstanceState()
        {

            Bundle bundle = new Bundle();
            bundle.PutParcelable(STATE_INSTANCE, base.OnSaveInstanceState());
            bundle.PutInt(STATE_TYPE, type);
            bundle.PutInt(STATE_BORDER_RADIUS, (int)view.Radius);

            return bundle;
        }

        protected override void OnRestoreInstanceState(Android.OS.IParcelable state)
        {
            // Only a Bundle made by OnSaveInstanceState is unpacked; any other state goes straight
            // to the base class.
            if (state.GetType() == typeof(Bundle))
            {
                Bundle bundle = (Bundle)state;
                base.OnRestoreInstanceState((IParcelable)bundle.GetParcelable(STATE_INSTANCE));
                this.type = bundle.GetInt(STATE_TYPE);
                // The restored int is cast back to uint and goes through the wrapper's Radius
                // setter, which can invalidate this view.
                view.Radius = (uint)bundle.GetInt(STATE_BORDER_RADIUS);
            }
            else
            {
                base.OnRestoreInstanceState(state);
            }
        }

    

        /// <summary>
        /// Nothing happens when the type is unchanged; otherwise RequestLayout reruns OnMeasure so
        /// the square sizing of circle mode is applied or dropped.
        /// </summary>
        public void setType(int type)
        {
            if (this.type != type)
            {
                this.type = type;
                if (this.type != TYPE_ROUND && this.type != TYPE_CIRCLE)
                {
                    this.type = TYPE_CIRCLE;
                }
                RequestLayout();
            }
        }


        /// <summary>
        /// Converts dp to pixels using the display density and truncates; for example, 10 dp at
        /// density 2.0 gives 20 px.
        /// </summary>
        public int dp2px(int dpVal)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dpVal,
                                  this.Resources.DisplayMetrics);
        }

    }
}
