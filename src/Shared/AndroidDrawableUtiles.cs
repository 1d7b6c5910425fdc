/*
 * Loads an image file as a downsampled bitmap and packages it as a Drawable together with the
 * bitmap's height and width. GetAndroidDrawableUtiles calls readBitmapFromFileDescriptor, which
 * opens the file, reads only its bounds, picks a sample size from the requested width and height,
 * decodes again with that size and closes the stream. A file that can't be opened or decoded
 * yields null, which the caller returns in place of an instance.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Java.Lang.Reflect;
using Java.Lang.Ref;
using Java.IO;
using Java.Net;
using Android.Media;
using Math = System.Math;
using Bitmap = Android.Graphics.Bitmap;
using String = System.String;
using Android.OS;

namespace Shared
{
    internal class AndroidDrawableUtiles
    {
        public Drawable Drawable;
        public int Height;
        public int Width;
        public AndroidDrawableUtiles(Drawable bitmapDrawable, int height, int width)
        {
            Drawable = bitmapDrawable;
            Height = height;
            Width = width;
        }
        private static Bitmap readBitmapFromFileDescriptor(String filePath, int width, int height)
        {
            FileInputStream fd = null;
            try
            {
                fd = new FileInputStream(filePath);
                var option = new BitmapFactory.Options();

                // With InJustDecodeBounds set, the first decode only fills OutWidth and OutHeight,
                // so the image's size is known before any pixels are allocated.
                option.InJustDecodeBounds = true;
                BitmapFactory.DecodeFileDescriptor(fd.FD, null, option);
                float w = option.OutWidth;
                float h = option.OutHeight;

                int sampleSize = 1;
                // The ratio uses the shorter side: a 4000x3000 image with a 1000x1000 request has
                // w > h, so sampleSize = Round(3000 / 1000) = 3. An image that already fits keeps
                // 1.
                if (h > height || w > width)
                {
                    if (w > h)
                    {
                        sampleSize = (int)Math.Round(h / height);
                    }
                    else
                    {
                        sampleSize = (int)Math.Round(w / width);
                    }
                }
                option.InJustDecodeBounds = false;
                option.InSampleSize = sampleSize;
                return new SoftReference(BitmapFactory.DecodeFileDescriptor(fd.FD, null, option)).Get() as Bitmap;
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // The stream is closed whether decoding succeeded or not; fd is still null if
                // opening the file threw.
                fd?.Close();
            }
            return null;
        }

        public static AndroidDrawableUtiles GetAndroidDrawableUtiles(string filePath, int width, int height)
        {

            Bitmap bmp = readBitmapFromFileDescriptor(filePath, width, height);
            if (bmp == null)
            {
                return null;
            }
            // Height and Width come from the decoded bitmap, so they are the sampled size rather
            // than the file's own size.
            return new AndroidDrawableUtiles(new SoftReference(new BitmapDrawable(bmp)).Get() as BitmapDrawable, bmp.Height, bmp.Width);
        }

        /// <summary>
        /// Uses the smaller of the two rounded ratios: 4000x3000 against 1000x1000 gives widthRatio
        /// 4 and heightRatio 3, so 3; an image within both limits gets 1.
        /// </summary>
        private static int getFitInSampleSize(int reqWidth, int reqHeight, BitmapFactory.Options options)
        {
            int sampleSize = 1;
            if (options.OutWidth > reqWidth || options.OutHeight > reqHeight)
            {
                int widthRatio = (int)Math.Round(options.OutWidth * 1.0 / reqWidth);
                int heightRatio = (int)Math.Round(options.OutHeight * 1.0 / reqHeight);
                sampleSize = Math.Min(widthRatio, heightRatio);
            }
            return sampleSize;
        }
    }
}
