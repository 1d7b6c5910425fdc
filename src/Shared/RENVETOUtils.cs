/*
 * Collects static helpers for the shared UI layer. They restart the app, set an authority name in
 * the widget library, turn a packed 32-bit ARGB value into an Android color, and open a URL or
 * another app from the current activity.
 */
using System;
using Android.Content;
using Android.Graphics;
using Com.Renveto.Widget;


namespace Shared
{
    public class RENVETOUtils
    {
        /// <summary>
        /// Creates the single instance lazily on the first read and returns that same instance
        /// afterwards.
        /// </summary>
        public static RENVETOUtils Current
        {
            get
            {
                if (m_Current == null)
                {
                    m_Current = new RENVETOUtils();
                }
                return m_Current;
            }
        }


        #region 打印信息到控制台
        private static RENVETOUtils m_Current = null;

        public static void WriteLine(object mes)
        {
        }
        #endregion

        public static void RestartApp()
        {
            Com.Renveto.Widget.RENVETOUtlisXM.RelaunchApp(Application.Activity, true);
        }

        public static void SetAuthoritiesName(string name)
        {
            RENVETOUtlisXM.MAuthorityNAME = name;
        }

        /// <summary>
        /// The value is read as 0xAARRGGBB. For example, 0x80FF0000 gives a = 0x80, r = 0xFF, and g
        /// and b both 0.
        /// </summary>
        public static Color GetUIColorWithUint(uint uintColor)
        {
            byte r = (byte)((uintColor / 256 / 256) % 256);
            byte g = (byte)((uintColor / 256) % 256);
            byte b = (byte)(uintColor % 256);
            byte a = (byte)((uintColor / 256 / 256 / 256) % 256);
            return Android.Graphics.Color.Argb(a, r, g, b);
        }

        public static void OpenUrl(string mUrl)
        {
            var uri = Android.Net.Uri.Parse(mUrl);
            var intent = new Intent(Intent.ActionView);
            intent.SetData(uri);
            // Android throws ActivityNotFoundException when no installed app handles the URI.
            Application.Activity.StartActivity(intent);
        }

        //打开其他app
        public static bool OpenAppWithPackageName(string packageName)
        {
            // The lookup yields null when the package is not installed or has no launcher entry,
            // and the method then returns false without starting anything.
            Intent resultIntent = Application.Activity.PackageManager.GetLaunchIntentForPackage(packageName);
            if (resultIntent == null)
                return false;
            resultIntent.AddCategory(Intent.CategoryLauncher);
            resultIntent.SetAction(Intent.ActionMain);
            Application.Activity.StartActivity(resultIntent);
            return true;
        }



        /// <summary>
        /// The flags are distinct powers of two, so corners combine with bitwise OR; for example,
        /// TopLeft | BottomRight = 9.
        /// </summary>
        public static int RectCornerTopLeft = 1;
        public static int RectCornerTopRight = 2;
        public static int RectCornerBottomLeft = 4;
        public static int RectCornerBottomRight = 8;
    }
}
