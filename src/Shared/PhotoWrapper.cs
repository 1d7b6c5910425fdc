/*
 * Lets callers take a photo or pick one from the gallery and get back the path of a saved JPEG.
 * Camera asks the host BaseActivity for the needed permission and stores the callback and file
 * name in static fields. It then starts CameraActivity with the request type and zoom flag as
 * extras. CameraActivity launches the camera or the picker and, in OnActivityResult, finds the
 * image and writes it under Application.RootPath with compressAndGenImage. It then hands the path,
 * or null on cancel or failure, to the stored callback and closes itself. Because the callback and
 * file name are static, only the latest request's values are used.
 */
using System;
using System.Text;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using System.IO;
using Android.Provider;
using Android.Graphics;
using Environment = System.Environment;
using Java.IO;
using Android.Net;
using Android.Graphics.Drawables;
using Android.Database;
using Android.Views.InputMethods;

namespace Shared
{
    [Activity(MainLauncher = false, Theme = "@android:style/Theme.NoTitleBar.Fullscreen")]
    class CameraActivity : Activity
    {
        private bool isZoom;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // IsZoom defaults to true when the extra is absent; Type decides between a gallery
            // pick and a camera capture, and the same constant is used as the request code.
            isZoom = Intent.Extras.GetBoolean("IsZoom", true);
            if (Intent.Extras.GetInt("Type") == Camera.TypePicture)
            {
                Intent intent = new Intent(Intent.ActionPick);
                intent.SetType("image/*");
                StartActivityForResult(intent, Camera.TypePicture);
            }
            else
                if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMounted)
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                StartActivityForResult(intent, Camera.TypeCamera);
            }
            else
            {
                Android.Widget.Toast.MakeText(Shared.Application.Activity, "Makue Sure SD Card", ToastLength.Long).Show();
                // No picture can be taken, so the request ends with null and the screen closes.
                Camera._callback?.Invoke(null);
                Finish();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // With no stored callback there is nobody to report to, so the image is not
                // processed at all; the finally block still closes the screen.
                if (Camera._callback == null)
                    return;
                if (resultCode != Android.App.Result.Ok)
                {
                    Camera._callback(null);
                    return;
                }
                // The output always goes to RootPath joined with the file name from the latest
                // TakePicture or SelectPicture call, replacing any file already there.
                string path = System.IO.Path.Combine(Shared.Application.RootPath, Camera._fileName);
                global::Android.Net.Uri uri = data.Data;
                // With no URI, the image is taken from the Bitmap in the "data" extra, which is
                // where the standard capture intent puts it when no output URI is given.
                if (uri == null)
                {
                    global::Android.OS.Bundle extras = data.Extras;
                    if (extras == null)
                    {
                        Android.Widget.Toast.MakeText(Shared.Application.Activity, "Error", ToastLength.Long).Show();
                        // A null path makes the callback below report failure.
                        path = null;
                    }
                    else
                        compressAndGenImage((Android.Graphics.Bitmap)extras.Get("data"), path, 200);
                }
                else
                {
                    string filePath = uri.Path;
                    // A content URI's path is not a real file, so the MediaStore data column is
                    // queried for the file system path.
                    if (!System.IO.File.Exists(filePath))
                    {
                        string[] proj = { MediaStore.Images.Media.InterfaceConsts.Data };
                        ICursor cursor = Shared.Application.Activity.ContentResolver.Query(uri, proj, null, null, null);
                        try
                        {
                            cursor.MoveToFirst();
                            filePath = cursor.GetString(cursor.GetColumnIndex(proj[0]));
                        }
                        finally
                        {
                            // The cursor is closed even when reading the column fails.
                            cursor.Close();
                        }
                    }
                    compressAndGenImage(BitmapFactory.DecodeFile(filePath), path, 200);
                }
                Camera._callback(path);
            }
            finally
            {
                // The screen closes on every outcome, including exceptions, which still propagate
                // after Finish.
                Finish();
            }
        }
        private void compressAndGenImage(Android.Graphics.Bitmap bitmap, string outPath, int maxSize)
        {
            // The zoom branch centre-crops to 16:9 and scales to 640 by 360 as converted by
            // GetRealWidth and GetRealHeight. The plain branch saves the image unchanged at
            // quality 100, with no size limit.
            if (isZoom)
            {
                int width = bitmap.Width;
                int height = bitmap.Height;
                float scale = width * 1f / height;
                float destScale = 16f / 9;
                float leftSpace = 0, topSpace = 0;
                float wantedWidth = width;
                float wantedHeight = height;
                // Crop example: a 4000 by 3000 photo has ratio 1.33, below 16/9, so the height is
                // cut to 4000 / 1.78 = 2250 and 375 pixels are trimmed from top and bottom. An
                // image wider than 16:9 loses width at the sides instead.
                if (destScale < scale)
                {
                    wantedWidth = height * destScale;
                    leftSpace = (width - wantedWidth) / 2;
                }
                else
                {
                    wantedHeight = width / destScale;
                    topSpace = (height - wantedHeight) / 2;
                }
                Matrix matrix = new Matrix();
                // The two scale factors map the cropped region onto GetRealWidth(640) by
                // GetRealHeight(360), stretching each axis independently to fit that box.
                matrix.PostScale(Shared.Application.GetRealWidth(640) * 1f / wantedWidth, Shared.Application.GetRealHeight(360) * 1f / wantedHeight);
                bitmap = Bitmap.CreateBitmap(bitmap, (int)leftSpace, (int)topSpace, (int)wantedWidth, (int)wantedHeight, matrix, true);
                FileStream fileStream = new FileStream(outPath, FileMode.Create, FileAccess.Write);
                try
                {
                    int quality = 100;
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, quality, fileStream);
                    // The file is rewritten at quality 100, 90, 80 and so on until it is at most
                    // maxSize kilobytes; integer division means up to 200 KB plus 1023 bytes still
                    // passes for 200.
                    while (fileStream.Length / 1024 > maxSize)
                    {
                        fileStream.Close();
                        quality -= 10;
                        // FileMode.Create truncates the file, so each pass replaces the previous
                        // attempt.
                        fileStream = new FileStream(outPath, FileMode.Create, FileAccess.Write);
                        bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, quality, fileStream);
                    }
                    fileStream.Flush();
                }
                finally
                {
                    fileStream.Close();
                }
            }
            else
            {
                using (FileStream fileStream = new FileStream(outPath, FileMode.Create, FileAccess.Write))
                {
                    int quality = 100;
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, quality, fileStream);
                    fileStream.Flush();
                }
            }
        }
    }

    public static class Camera
    {

        /// <summary>
        /// Set when a request is started and read by CameraActivity; a later request replaces the
        /// earlier values.
        /// </summary>
        internal static Action<string> _callback;
        internal static string _fileName;

        /// <summary>
        /// CameraActivity compares the Type extra against TypePicture; any other value leads to
        /// camera capture.
        /// </summary>
        internal static readonly int TypeCamera = 0xFF0001;
        internal static readonly int TypePicture = 0xFF0002;



        public static void TakePicture(Action<string> callback, string fileName, bool isZoom = true)
        {
            (Application.Activity as BaseActivity)?.SetCamera((obj) =>
            {
                if (obj)
                {
                    _callback = callback;
                    Intent intent = new Intent(Application.Activity, typeof(CameraActivity));
                    intent.PutExtra("Type", TypeCamera);
                    intent.PutExtra("IsZoom", isZoom);

                    (Application.Activity)?.StartActivity(intent);
                }
                else
                    callback?.Invoke(null);

            });
            _fileName = fileName;
        }

        public static void SelectPicture(Action<string> callback, string fileName, bool isZoom = true)
        {
            (Application.Activity as BaseActivity)?.SetImagePermission((obj) =>
            {
                if (obj)
                {
                    _fileName = fileName;
                    _callback = callback;
                    Intent intent = new Intent(Application.Activity, typeof(CameraActivity));
                    intent.PutExtra("Type", TypePicture);
                    intent.PutExtra("IsZoom", isZoom);

                    (Application.Activity)?.StartActivity(intent);
                }
                else
                    callback?.Invoke(null);

            });
        }
    }
}
