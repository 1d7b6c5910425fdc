/*
 * Opens a crop screen in the widget library, taking its picture either from the camera or from the
 * picture picker, and passes the resulting string back to a caller's callback. Each entry method
 * first asks the current BaseActivity for the matching permission. On grant, it stores the
 * callback in a static slot on RENVETOCropImageActivity and then starts that activity with the
 * source type, file name, aspect ratio and output height as extras. The activity reports back
 * later through OnCropImageeCallback. On denial, the callback gets null at once.
 */
using System;
using Android.Content;
using Com.Renveto.Widget.Cropimage;

namespace Shared
{
    public static class CropImage
    {
        /// <summary>
        /// These extra values tell the crop activity which source to open, so the two must stay
        /// distinct.
        /// </summary>
        internal static readonly int TypeCamera = 101;
        internal static readonly int TypePicture = 102;
        /// <summary>
        /// If the current activity is not a BaseActivity, the null-conditional skips everything and
        /// the callback is never called.
        /// </summary>
        public static void TakePicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
            (Application.Activity as BaseActivity)?.SetCamera((obj) =>
             {
                 if (obj)
                 {
                     // The slot is static, so it must be filled before the activity starts. A
                     // second call made before the first result arrives replaces the earlier
                     // callback.
                     RENVETOCropImageActivity.MOnCropImageeCallback = new OnCropImageeCallback(callback);
                     Intent intent = new Intent(Application.Activity, typeof(RENVETOCropImageActivity));
                     // The extra keys, including the spelling "ImageUotputY", must match the keys
                     // RENVETOCropImageActivity reads.
                     intent.PutExtra("Type", TypeCamera);
                     intent.PutExtra("FileName", fileName);
                     intent.PutExtra("ImageRatioX", mRATIO_X);
                     intent.PutExtra("ImageRatioY", mRATIO_Y);
                     intent.PutExtra("ImageUotputY", OutputYSize);
                     Application.Activity?.StartActivity(intent);

                 }
                 else
                 {
                     // Callers must treat null as no image, because a refused permission produces
                     // it.
                     callback?.Invoke(null);
                 }
             }
            );
        }

        public static void SelectPicture(Action<string> callback, string fileName, int mRATIO_X = 1, int mRATIO_Y = 1, int OutputYSize = 200)
        {
            (Application.Activity as BaseActivity)?.SetImagePermission((obj) =>
            {
                if (obj)
                {
                    RENVETOCropImageActivity.MOnCropImageeCallback = new OnCropImageeCallback(callback);
                    Intent intent = new Intent(Application.Activity, typeof(RENVETOCropImageActivity));
                    intent.PutExtra("Type", TypePicture);
                    intent.PutExtra("FileName", fileName);
                    intent.PutExtra("ImageRatioX", mRATIO_X);
                    intent.PutExtra("ImageRatioY", mRATIO_Y);
                    intent.PutExtra("ImageUotputY", OutputYSize);
                    Application.Activity?.StartActivity(intent);

                }
                else
                {
                    callback?.Invoke(null);
                }
            }
           );
        }

        /// <summary>
        /// Adapts a managed Action to the library's Java callback interface; deriving from
        /// Java.Lang.Object lets the Java side hold it.
        /// </summary>
        public class OnCropImageeCallback : Java.Lang.Object, RENVETOCropImageActivity.IOnCropImageeCallback
        {
            Action<string> mAction;
            public OnCropImageeCallback(Action<string> action)
            {
                mAction = action;
            }

            public void OnSaveCallback(string p0)
            {
                mAction?.Invoke(p0);
            }
        }
    }
}
