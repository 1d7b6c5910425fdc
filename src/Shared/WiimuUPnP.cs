/*
 * Reads the name of the current Wi-Fi network and runs a single 20-second timeout. Start records
 * the start time and callback, and a loop started by the static constructor checks once per second
 * whether 20 seconds have passed. When they have, it resets the clock with Stop and calls the
 * callback with "TimeOut". A startTime of DateTime.MaxValue means no timeout is pending.
 */
using System;
using System.Threading.Tasks;

namespace Shared
{
    public static class WiimuUPnP
    {
        /// <summary>
        /// Callback kept from the last Start and called by the background loop when the timeout
        /// passes.
        /// </summary>
        private static Action<string> currentAction;
        // 最后一次获取SSID的时间，20秒没有得到，就超时
        private static  DateTime startTime = DateTime.MaxValue;
        public static string SSID
        {
            get
            {
                // Queried anew on every read; nothing is cached.
                return getWIFISSID(Application.Activity);
            }
        }

        // 获取WIFI的SSID
        private static string getWIFISSID(Android.App.Activity activity)
        {
            // Returned when no branch below finds a name.
            string ssid = "unknown id";
            // Android 8.1 takes the ConnectivityManager branch below; earlier and later versions
            // read the name from WifiManager.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.OMr1 ||
                Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.P
                )
            {
                Android.Net.Wifi.WifiManager mWifiManager =
                   (Android.Net.Wifi.WifiManager)activity.ApplicationContext.
                   GetSystemService(Android.Content.Context.WifiService);
                if (mWifiManager != null)
                {
                    Android.Net.Wifi.WifiInfo info = mWifiManager.ConnectionInfo;
                    if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Kitkat)
                    {
                        return info.SSID;
                    }
                    else
                    {
                        // On KitKat and later, double quotes are stripped, so "Home" becomes Home.
                        return info.SSID.Replace("\"", "");
                    }
                }
            }
            else if (Android.OS.Build.VERSION.SdkInt == Android.OS.BuildVersionCodes.OMr1)
            {
                Android.Net.ConnectivityManager mConnectivityManager = (Android.Net.ConnectivityManager)
                    activity.ApplicationContext.
                   GetSystemService(Android.Content.Context.ConnectivityService);
                if (mConnectivityManager != null)
                {
                    Android.Net.NetworkInfo mWiFiNetworkInfo =
                         mConnectivityManager.ActiveNetworkInfo;
                    if (mWiFiNetworkInfo != null && mWiFiNetworkInfo.IsConnected)
                    {
                        // On 8.1 the name comes from the active network's extra info, with quotes
                        // stripped the same way.
                        if (mWiFiNetworkInfo.ExtraInfo != null)
                        {
                            return mWiFiNetworkInfo.ExtraInfo.Replace("\"", "");
                        }
                    }
                }
            }

            return ssid;

        }
        public static void Start(string password, Action<string> action)
        {
            if (SSID == null) return;
           Stop();
            
            startTime =  DateTime.Now;
            currentAction = action;
            // Setting startTime here arms the background check, which fires about 20 seconds
            // later; the callback is also called once right away with "TimeOut".
            action.Invoke("TimeOut");
        }
        static WiimuUPnP()
        {
            // Runs for the life of the process on a thread-pool thread, so callbacks arrive off
            // the UI thread.
            Task.Run(delegate
            {
                while (true)
                {
                    System.Threading.Thread.Sleep(1000);

                    // With startTime at DateTime.MaxValue the difference is negative, so nothing
                    // fires until Start sets a real time.
                    if ((DateTime.Now - startTime).TotalSeconds >= 20)
                    {
                        // Resetting before the callback makes each Start fire the timeout once.
                        Stop();
                        if (currentAction != null)
                        {
                            currentAction.Invoke("TimeOut");
                        }
                    }
                }
            });
        }
        public static void Stop()
        {
            startTime = DateTime.MaxValue;
        }
    }
}
