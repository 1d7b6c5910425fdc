/*
 * Shows a remote image as a background that is refreshed over and over. Start launches a
 * background loop that downloads URL with Basic credentials and decodes the data into a bitmap.
 * The bitmap is then posted to the UI thread as the background of the inner TextView. Stop only
 * clears the flag that the loop checks.
 */
using System;
using System.Net;
using System.Text;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Views.Animations;
using System.Threading.Tasks;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Shared
{
    public class UrlMonitor : View
    {
        bool isStarted = false;
        /// <summary>
        /// Generation number: each Start increments it, and its loop captures its own value.
        /// </summary>
        int run = 0;
        public UrlMonitor()
        {
            AndroidView = new Android.Widget.TextView(Application.Activity);
        }
        public String URL;
        public string UserName = "";
        public string Password = "";
        public void Start()
        {
            // Repeated Start calls while running do nothing; Stop takes effect at the next loop
            // check, and a loop left over from before a Stop ends even if Start came again.
            if (isStarted)
                return;
            isStarted = true;
            int current = ++run;
            Task.Run(() =>
            {
                while (isStarted && current == run)
                {
                    // Downloads follow each other with only a 100 ms pause, so the refresh rate
                    // depends mostly on how long each download takes.
                    Thread.Sleep(100);
                    // Any failure, whether in the network request, decoding or rotation, is
                    // swallowed, and the loop tries again on its next pass.
                    try
                    {
                        using WebClient myWebClient = new WebClient();
                        myWebClient.Headers.Add("Accept-Encoding", "gzip, deflate");
                        // The Basic auth header is the Base64 of the ASCII bytes of
                        // UserName:Password; with both fields empty it encodes just the colon.
                        myWebClient.Headers.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(UserName + ":" + Password)));
                        byte[] myDataBuffer = myWebClient.DownloadData(URL);
                        Bitmap bitmap = BitmapFactory.DecodeByteArray(myDataBuffer, 0, myDataBuffer.Length);
                        BitmapDrawable background = null;
                        // Tablets show the image as it is; other devices get it rotated by 90
                        // degrees, so a 640 by 480 frame becomes 480 by 640.
                        if (Application.IsPad)
                        {
                            background = new BitmapDrawable(bitmap);
                        }
                        else
                        {
                            Matrix matrix = new Matrix();
                            matrix.PostRotate(90);
                            Bitmap rotatedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, false);
                            background = new BitmapDrawable(rotatedBitmap);
                            // The source bitmap is recycled only when CreateBitmap produced a
                            // separate bitmap, so the rotated one stays intact.
                            if (bitmap != rotatedBitmap)
                                bitmap.Recycle();
                        }

                        //android 4.0 以后需要在线程里面更新UI
                        Application.RunOnMainThread(() =>
                        {
                            try
                            {
                                AndroidView.Background = background;
                            }
                            catch
                            {
                            }

                        });


                    }
                    catch
                    { }
                }
            });

        }
        public void Stop()
        {
            isStarted = false;
        }
    }

}
