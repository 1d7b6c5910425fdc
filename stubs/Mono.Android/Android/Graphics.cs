// Stand-in of Mono.Android's Android.Graphics: Color packs ARGB as Android does, Bitmap holds
// real pixels (decoded by StbImageSharp, encoded by StbImageWriteSharp), Canvas over a Bitmap
// copies bitmaps into it. Nothing else is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
        public byte R => (byte)(argb >> 16);
        public byte B => (byte)argb;
        public int ToArgb() => argb;
        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        public static implicit operator int(Color c) => c.argb;
        public override bool Equals(object o) => o is Color c && c.argb == argb;
        public override int GetHashCode() => argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color GhostWhite => new Color(unchecked((int)0xFFF8F8FF));
        public static Color WhiteSmoke => new Color(unchecked((int)0xFFF5F5F5));
    }

    public class Point : Java.Lang.Object
    {
        public Point(int x, int y) { X = x; Y = y; }
        public int X; public int Y;
    }
    public class Rect : Java.Lang.Object
    {
        public Rect() { }
        public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
        public int Left, Top, Right, Bottom;
        public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }
    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left, Top, Right, Bottom;
    }

    public sealed class Bitmap : Java.Lang.Object, Android.OS.IParcelable
    {
        public enum Config { Argb8888, Rgb565, Alpha8, Argb4444 }
        public enum CompressFormat { Jpeg, Png, Webp }
        readonly int[] pixels;
        Bitmap(int width, int height, int[] pixels) { Width = width; Height = height; this.pixels = pixels; }
        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }
        /// <summary>
        /// The config is ignored, and every bitmap keeps one 32-bit ARGB int per pixel.
        /// </summary>
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, new int[width * height]);
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            var b = CreateBitmap(width, height, Config.Argb8888);
            for (int j = 0; j < height; j++) Array.Copy(source.pixels, (y + j) * source.Width + x, b.pixels, j * width, width);
            return b;
        }
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var b = CreateBitmap(source, x, y, width, height);
            b = m == null || (m.ScaleX == 1 && m.ScaleY == 1) ? b : CreateScaledBitmap(b, Math.Max(1, (int)Math.Round(width * m.ScaleX, MidpointRounding.AwayFromZero)), Math.Max(1, (int)Math.Round(height * m.ScaleY, MidpointRounding.AwayFromZero)), filter);
            // Rotation is rounded to whole quarter turns, so 45 degrees (0.5 rounds to even, 0)
            // does not turn at all, and scale is always applied before rotation; Android applies
            // the full matrix at any angle.
            for (int turns = m == null ? 0 : (((int)Math.Round(m.Rotation / 90)) % 4 + 4) % 4; turns > 0; turns--) b = RotateClockwise(b);
            return b;
        }
        static Bitmap RotateClockwise(Bitmap s)
        {
            var b = CreateBitmap(s.Height, s.Width, Config.Argb8888);
            for (int y = 0; y < s.Height; y++)
                for (int x = 0; x < s.Width; x++) b.pixels[x * b.Width + (s.Height - 1 - y)] = s.pixels[y * s.Width + x];
            return b;
        }
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var b = CreateBitmap(dstWidth, dstHeight, Config.Argb8888);
            for (int y = 0; y < dstHeight; y++)
                for (int x = 0; x < dstWidth; x++)
                    b.pixels[y * dstWidth + x] = src.pixels[(int)((long)y * src.Height / dstHeight) * src.Width + (int)((long)x * src.Width / dstWidth)];
            return b;
        }
        public int GetPixel(int x, int y) => pixels[y * Width + x];
        public void SetPixel(int x, int y, Color c) => pixels[y * Width + x] = c.ToArgb();
        public void EraseColor(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c.ToArgb(); }
        /// <summary>
        /// Only the flag changes, and the pixels stay readable, whereas Android throws when
        /// GetPixel is called on a recycled bitmap.
        /// </summary>
        public void Recycle() => IsRecycled = true;
        internal int[] Pixels => pixels;

        internal static Bitmap FromRgba(byte[] data, int width, int height)
        {
            var px = new int[width * height];
            for (int i = 0; i < px.Length; i++) px[i] = data[i * 4 + 3] << 24 | data[i * 4] << 16 | data[i * 4 + 1] << 8 | data[i * 4 + 2];
            return new Bitmap(width, height, px);
        }
        byte[] ToRgba()
        {
            var data = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++) { int p = pixels[i]; data[i * 4] = (byte)(p >> 16); data[i * 4 + 1] = (byte)(p >> 8); data[i * 4 + 2] = (byte)p; data[i * 4 + 3] = (byte)(p >> 24); }
            return data;
        }
        /// <summary>Writes real JPEG or PNG bytes.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var w = new ImageWriter();
            // Webp is written as JPEG here, and the call always gives true.
            if (format == CompressFormat.Png) w.WritePng(ToRgba(), Width, Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            else w.WriteJpg(ToRgba(), Width, Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, Math.Max(1, Math.Min(100, quality)));
            stream.Flush();
            return true;
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public float ScaleX = 1, ScaleY = 1, Rotation;
        public void PostScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; }
        public void SetScale(float sx, float sy) { ScaleX = sx; ScaleY = sy; }
        /// <summary>Kept; CreateBitmap turns the bitmap by it in quarter turns.</summary>
        public bool PostRotate(float degrees) { Rotation += degrees; return true; }
    }

    /// <summary>Decodes real PNG/JPEG bytes (StbImageSharp), with InJustDecodeBounds and InSampleSize.</summary>
    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds;
            public int InSampleSize;
            public int OutWidth;
            public int OutHeight;
        }
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Decode(bytes, opts);
        }
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            try { return Decode(File.ReadAllBytes(pathName), opts); } catch (IOException) { return null; }
        }
        public static Bitmap DecodeFileDescriptor(Java.IO.FileDescriptor fd, Rect outPadding, Options opts) => Decode(fd.ReadAll(), opts);
        static Bitmap Decode(byte[] bytes, Options opts)
        {
            try
            {
                if (opts != null && opts.InJustDecodeBounds)
                {
                    var info = ImageInfo.FromStream(new MemoryStream(bytes));
                    if (info == null) { opts.OutWidth = opts.OutHeight = -1; return null; }
                    opts.OutWidth = info.Value.Width; opts.OutHeight = info.Value.Height;
                    return null;
                }
                var img = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                var bmp = Bitmap.FromRgba(img.Data, img.Width, img.Height);
                // Any sample size is used as given, so 3 takes a third of each side; Android
                // rounds it down to a power of two, giving 2.
                int s = opts == null ? 1 : Math.Max(1, opts.InSampleSize);
                if (opts != null) { opts.OutWidth = img.Width / s; opts.OutHeight = img.Height / s; }
                return s == 1 ? bmp : Bitmap.CreateScaledBitmap(bmp, Math.Max(1, img.Width / s), Math.Max(1, img.Height / s), false);
            }
            catch (Exception) { return null; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        public Canvas() { }
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        /// <summary>Copies the source rectangle of the bitmap, scaled, into the destination rectangle.</summary>
        public void DrawBitmap(Bitmap b, Rect src, Rect dst, Paint paint)
        {
            if (bitmap == null || b == null) return;
            src = src ?? new Rect(0, 0, b.Width, b.Height);
            for (int y = Math.Max(0, dst.Top); y < Math.Min(bitmap.Height, dst.Bottom); y++)
                for (int x = Math.Max(0, dst.Left); x < Math.Min(bitmap.Width, dst.Right); x++)
                {
                    int sx = src.Left + (int)((long)(x - dst.Left) * src.Width() / Math.Max(1, dst.Width()));
                    int sy = src.Top + (int)((long)(y - dst.Top) * src.Height() / Math.Max(1, dst.Height()));
                    // The paint is ignored and pixels are copied without alpha blending, unlike
                    // Android's source-over drawing.
                    if (sx >= 0 && sy >= 0 && sx < b.Width && sy < b.Height) bitmap.Pixels[y * bitmap.Width + x] = b.Pixels[sy * b.Width + sx];
                }
        }
        /// <summary>Shapes and text are not drawn: each call is kept here, as "Name arguments".</summary>
        public readonly List<string> Drawn = new List<string>();
        void Keep(string name, params object[] args) => Drawn.Add(name + " " + string.Join(",", args));
        public void DrawRect(float l, float t, float r, float b, Paint p) => Keep("Rect", l, t, r, b);
        public void DrawRoundRect(RectF r, float rx, float ry, Paint p) => Keep("RoundRect", r.Left, r.Top, r.Right, r.Bottom, rx, ry);
        public void DrawCircle(float cx, float cy, float radius, Paint p) => Keep("Circle", cx, cy, radius);
        public void DrawArc(RectF oval, float start, float sweep, bool useCenter, Paint p) => Keep("Arc", start, sweep);
        /// <summary>
        /// Save always gives 1, and Restore and Rotate do nothing, so rotation never affects later
        /// drawing here.
        /// </summary>
        public int Save() => 1;
        public void Restore() { }
        public void Rotate(float degrees, float px, float py) { }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
    public class Typeface : Java.Lang.Object
    {
        Typeface(string source, TypefaceStyle style) { Source = source; Style = style; }
        public string Source { get; }
        public TypefaceStyle Style { get; }
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface("default", style);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Source ?? "default", style);
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            using (mgr.Open(path)) { }
            return new Typeface("asset:" + path, TypefaceStyle.Normal);
        }
    }

    public class Paint : Java.Lang.Object
    {
        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Cap { Butt, Round, Square }
        public enum Join { Miter, Round, Bevel }
        public Cap StrokeCap { get; set; }
        public Join StrokeJoin { get; set; }
        public Paint() { }
        public Color Color { get; set; }
        public float TextSize { get; set; } = 12;
        public float StrokeWidth { get; set; }
        public bool AntiAlias { get; set; }
        public Typeface Typeface { get; set; }
        /// <summary>
        /// The style and the shader are not kept and change nothing.
        /// </summary>
        public void SetStyle(Style style) { }
        /// <summary>A plain measure: each character takes half the text size, a wide (CJK) one the whole size.</summary>
        public float MeasureText(string text)
        {
            float w = 0;
            foreach (var ch in text ?? "") w += ch > 0x2E80 ? TextSize : TextSize * 0.5f;
            return w;
        }
        public void SetShader(Shader s) { }
    }
    public class Shader : Java.Lang.Object { public enum TileMode { Clamp, Repeat, Mirror } }
    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public Matrix LocalMatrix { get; private set; }
        public void SetLocalMatrix(Matrix m) => LocalMatrix = m;
    }
    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { Colors = colors; }
        public int[] Colors { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// The base Draw does nothing, so ColorDrawable and GradientDrawable paint nothing here.
        /// </summary>
        public virtual void Draw(Canvas canvas) { }
        public Rect Bounds { get; private set; } = new Rect();
        public void SetBounds(int l, int t, int r, int b) => Bounds = new Rect(l, t, r, b);
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
    }
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override void Draw(Canvas canvas) => canvas.DrawBitmap(Bitmap, null, Bounds, null);
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
    }
    /// <summary>Keeps its colour(s), stroke and corner radii.</summary>
    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }
        public int[] Colors { get; private set; }
        public int Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }
        public float[] CornerRadii { get; private set; }
        public void SetColor(int argb) { Color = argb; Colors = null; }
        public void SetColor(Color c) => SetColor(c.ToArgb());
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color.ToArgb(); }
        public void SetCornerRadius(float radius) { CornerRadius = radius; CornerRadii = null; }
        public void SetCornerRadii(float[] radii) => CornerRadii = radii;
        int width = -1, height = -1;
        public void SetSize(int width, int height) { this.width = width; this.height = height; }
        public override int IntrinsicWidth => width;
        public override int IntrinsicHeight => height;
    }
    public sealed class Icon : Java.Lang.Object
    {
        public Bitmap Bitmap { get; private set; }
        public static Icon CreateWithBitmap(Bitmap bits) => new Icon { Bitmap = bits };
    }
}
