// Stand-in of com.renveto.widget.cropimage: the crop screen asks the device's camera (Type 101)
// or gallery (Type 102) for an image, crops its centre to ImageRatioX : ImageRatioY, scales it
// to ImageUotputY pixels high, saves it as a JPEG named FileName (under the app's files folder
// unless the name is a full path) and hands the path to MOnCropImageeCallback. Cancelled: no call.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;

namespace Com.Renveto.Widget.Cropimage
{
    public class RENVETOCropImageActivity : Activity
    {
        public interface IOnCropImageeCallback : Android.Runtime.IJavaObject
        {
            void OnSaveCallback(string p0);
        }

        public static IOnCropImageeCallback MOnCropImageeCallback { get; set; }

        const int TypeCamera = 101, TypePicture = 102;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            int type = Intent.GetIntExtra("Type", TypeCamera);
            var ask = type == TypePicture ? new Intent(Intent.ActionPick).SetType("image/*") : new Intent(MediaStore.ActionImageCapture);
            StartActivityForResult(ask, type);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (resultCode != Result.Ok || data == null) return;
                var image = data.Data != null ? BitmapFactory.DecodeFile(data.Data.Path) : data.Extras.Get("data") as Bitmap;
                if (image == null) return;
                int rx = Math.Max(1, Intent.GetIntExtra("ImageRatioX", 1)), ry = Math.Max(1, Intent.GetIntExtra("ImageRatioY", 1));
                int outHeight = Intent.GetIntExtra("ImageUotputY", 200);
                // The largest centred rectangle of the ratio, then scaled to the output height.
                int w = image.Width, h = image.Height;
                if ((long)w * ry > (long)h * rx) w = (int)((long)h * rx / ry); else h = (int)((long)w * ry / rx);
                var crop = Bitmap.CreateBitmap(image, (image.Width - w) / 2, (image.Height - h) / 2, w, h);
                var scaled = Bitmap.CreateScaledBitmap(crop, Math.Max(1, outHeight * rx / ry), outHeight, true);
                string name = Intent.GetStringExtra("FileName") ?? "crop.jpg";
                string path = System.IO.Path.IsPathRooted(name) ? name : System.IO.Path.Combine(FilesDir.AbsolutePath, name);
                using (var file = System.IO.File.Create(path)) scaled.Compress(Bitmap.CompressFormat.Jpeg, 90, file);
                MOnCropImageeCallback?.OnSaveCallback(path);
            }
            finally
            {
                Finish();
            }
        }
    }
}
