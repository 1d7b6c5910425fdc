/*
 * Static hub for the Android host. It holds the current Activity and screen size, converts
 * design-space sizes to screen pixels, dispatches work to the UI thread, and toggles the status
 * bar, soft keyboard and GPS service. Layout code designs against DesignWidth by DesignHeight, and
 * the scale properties compare that with CurrentWidth and CurrentHeight. Assigning RootFrameLayout
 * records the UI thread id used by RunOnMainThread and builds MainPage. It must therefore happen
 * on the UI thread, after CurrentWidth and CurrentHeight are set.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Threading;

namespace Shared
{
    public class Application
    {
        public static float FontSize = 12;
        public static readonly Device DeviceType = Device.Android;
        public static int DesignWidth = 640;
        public static int DesignHeight = 1136;
        public static readonly string RootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/";
        public static bool IsWifi = false;
        public static bool IsGpsEnable = true;
        public static bool IsMusicEnable = true;
        private static int mainThreadId;
        private static Android.Widget.FrameLayout rootFrameLayout;
        public static string Skin=null;
        public static System.Action<double, double> LocationAction;
        public static bool IsStatusBarBlack = false;
        /// <summary>
        /// Converts a design height to pixels: with DesignHeight 1136 and CurrentHeight 2272,
        /// HeightScale is 0.5, so 100 becomes 200; the result is truncated.
        /// </summary>
        public static int GetRealHeight(int height)
        {
            return (int)(height / HeightScale);
        }
        public static int GetRealWidth(int width)
        {
            return (int)(width / WidthScale);
        }
        public static void HideSoftInput()
        {
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            // When EditText.Instance is set, the keyboard is hidden for that view's window;
            // otherwise it is toggled, which can also open it if it was closed.
            if (EditText.Instance != null)
            {
                imm.HideSoftInputFromWindow(EditText.Instance.AndroidView.WindowToken, HideSoftInputFlags.None);
            }
            else
            {
                imm.ToggleSoftInput(0, HideSoftInputFlags.NotAlways);
            }
        }
        public static int CurrentWidth
        {
            get;
            internal set;
        }
        public static int CurrentHeight
        {
            get;
            internal set;
        }

        public static float WidthScale
        {
            get
            {
                // While CurrentWidth is still 0, the float division yields infinity and
                // GetRealWidth returns 0.
                return DesignWidth * 1.0f / CurrentWidth;
            }
        }
        public static float HeightScale
        {
            get
            {
                return DesignHeight * 1.0f / CurrentHeight;
            }
        }
        public static float MinScale
        {
            get
            {
                // The smaller scale gives the larger pixel result, so GetMinReal follows the axis
                // where the screen is largest relative to the design.
                return WidthScale < HeightScale ? WidthScale : HeightScale;
            }
        }
        public static float AverageScale
        {
            get
            {
                return (WidthScale + HeightScale) / 2;
            }
        }
        public static int GetMinReal(int widthOrHeight)
        {
            return (int)(widthOrHeight / MinScale);
        }
        public static int GetMinRealAverage(int widthOrHeight)
        {
            return (int)(widthOrHeight / AverageScale);
        }
        public static Android.App.Activity Activity
        {
            get;
            internal set;
        }
        public static FrameLayout MainPage
        {
            get;
            private set;
        }

        public static void RunOnMainThread(Action action)
        {
            // On the recorded UI thread the action runs at once; from any other thread it is
            // queued with RunOnUiThread, and this method returns before it runs.
            if (Thread.CurrentThread.ManagedThreadId == mainThreadId)
            {
                action.Invoke();
                return;
            }
            else
            {
                Activity.RunOnUiThread(action);
            }
        }

        public static Android.Widget.FrameLayout RootFrameLayout
        {
            get
            {
                return rootFrameLayout;
            }
            set
            {
                mainThreadId = Thread.CurrentThread.ManagedThreadId;
                rootFrameLayout = value;
                // The layout params are overwritten with the current size, so the frame must
                // already have LayoutParameters.
                rootFrameLayout.LayoutParameters.Width = CurrentWidth;
                rootFrameLayout.LayoutParameters.Height = CurrentHeight;
                // Each assignment replaces MainPage with a new black page parented to a fresh
                // RootView.
                MainPage = new FrameLayout(value) { Width = value.Width, Height = value.Height, BackgroundColor = Common.Color.Black, Parent = new RootView() { Width = value.Width, Height = value.Height } };
                MainPage.Refresh();
            }
        }

        public static bool IsPad
        {
            get
            {
                // Always reports a phone layout.
                return false;
            }
        }

        public static void StartGPSLocationService()
        {
            // Starting or stopping the GPS service discards any exception.
            try
            {
                Activity.StartService(new Intent(Activity, typeof(GPSLocationService)));
            }
            catch
            {
            }
        }
        public static void StopGPSLocationService()
        {
            try
            {
                Activity.StopService(new Intent(Activity, typeof(GPSLocationService)));
            }
            catch
            {
            }
        }

        public static void SetStatusBarTextBlack(bool isBlack)
        {
            if (null == Activity) return;
            IsStatusBarBlack = isBlack;
            // Turning black text on only adds LightStatusBar. Turning it off clears that flag and
            // also adds LayoutStable, leaving the other visibility flags as they were.
            if (isBlack)
            {
                int option = (int)Activity.Window.DecorView.SystemUiVisibility;
                option |= (int)SystemUiFlags.LightStatusBar;
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)option;
            }
            else
            {
                int option = (int)Activity.Window.DecorView.SystemUiVisibility;
                option |= (int)SystemUiFlags.LayoutStable;
                option &= ~(int)SystemUiFlags.LightStatusBar;
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)option;
            }
        }
    }
}
