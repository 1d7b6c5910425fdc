/*
 * Gets Wi-Fi and network details from Android. GetWIFISSID chooses its lookup by OS level and
 * delivers the SSID through a callback rather than a return value. GetIPAddress prefers the Wi-Fi
 * IP and otherwise scans all interfaces for a non-loopback IPv4 address. The IpAddress and
 * BroadcastIpAddress properties parse those strings into System.Net addresses each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Java.Net;
using Java.Util;
namespace Shared.Net
{
    public class NetWiFi
    {
        #region 公共 Public :: static void GetWIFISSID(Action<string> action)  获取WiFi名称
        /// <summary>
        /// 获取WiFi名称
        /// </summary>
        /// <param name="action">获取WiFi名称</param>
        public static void GetWIFISSID(Action<string> action)
        {
            // This placeholder is passed to the callback whenever no SSID can be read.
            string ssid = "unknown id";

            // Level O and below read WifiManager directly. Level OMr1 reads the active network's
            // ExtraInfo. Newer levels go through a location-permission request first.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.O)
            {
                WifiManager wifiManager = (WifiManager)Application.Activity.ApplicationContext.GetSystemService(Context.WifiService);
                if (wifiManager != null)
                {
                    WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                    if (wifiInfo != null)
                    {
                        // Android reports the SSID in quotes, so the quotes are stripped.
                        // "\"Home\"" becomes "Home".
                        ssid = (wifiInfo.SSID.Replace("\"", ""));
                    }
                }
                // On this branch and the OMr1 one, the callback runs before the method returns.
                action?.Invoke(ssid);
            }
            else if (Build.VERSION.SdkInt == BuildVersionCodes.OMr1)
            {
                ConnectivityManager cm = (ConnectivityManager)Application.Activity.ApplicationContext.GetSystemService(Context.ConnectivityService);
                if (cm != null)
                {
                    NetworkInfo netInfo = cm.ActiveNetworkInfo;
                    if (netInfo != null && netInfo.IsConnected)
                    {
                        if (netInfo.ExtraInfo != null)
                        {
                            ssid = (netInfo.ExtraInfo.Replace("\"", ""));
                        }
                    }
                }
                action?.Invoke(ssid);
            }
            else
            {
                (Application.Activity as BaseActivity).SetPermission((b) =>
                {
                    // When the permission result is false, the callback still runs, but with the
                    // placeholder SSID.
                    if (b)
                    {
                        WifiManager wifiManager = (WifiManager)Application.Activity.ApplicationContext.GetSystemService(Context.WifiService);
                        if (wifiManager != null)
                        {
                            WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                            ssid = (wifiInfo.SSID.Replace("\"", ""));
                        }
                    }
                    // The callback runs inside the permission callback, so on these levels it may
                    // fire after GetWIFISSID has returned.
                    action?.Invoke(ssid);
                }, Android.Manifest.Permission.AccessFineLocation);
            }
        }
        #endregion


        public string GetIPAddress()
        {
            // This value is returned when an exception occurs, or when the interface scan finds no
            // suitable address.
            string ip = "127.0.0.1";
            try
            {
                WifiManager wifiManager = (WifiManager)Application.Activity.BaseContext.GetSystemService(Context.WifiService);
                WifiInfo wifiInfo = wifiManager.ConnectionInfo;
                // A Wi-Fi IP of 0 means Wi-Fi has no address, so the method falls back to scanning
                // every network interface.
                if (wifiInfo.IpAddress == 0)
                {
                    IEnumeration nis = NetworkInterface.NetworkInterfaces;
                    while (nis.HasMoreElements)
                    {
                        NetworkInterface nif = (NetworkInterface)nis.NextElement();
                        IEnumeration ias = nif.InetAddresses;
                        while (ias.HasMoreElements)
                        {
                            InetAddress ia = (InetAddress)ias.NextElement();
                            // Only exact Inet4Address instances pass, so IPv6 and loopback
                            // addresses are skipped. The first match ends the whole search.
                            if (!ia.IsLoopbackAddress && ia.GetType() == typeof(Inet4Address))
                            {
                                return ia.HostAddress;
                            }
                        }
                    }
                }
                else
                {
                    ip = intToIp(wifiInfo.IpAddress);
                }
            }
            catch (Exception ex1)
            {

            }
            return ip;
        }

        private string intToIp(int i)
        {
            return (i & 0xFF).ToString() + "." +
                    ((i >> 8) & 0xFF) + "." +
                    ((i >> 16) & 0xFF) + "." +
                    ((i >> 24) & 0xFF);
        }

        public IPAddress IpAddress
        {
            get
            {
                // Parse runs on every read, so each access queries the interfaces again.
                return IPAddress.Parse(GetIPAddress());
            }
        }

        public IPAddress BroadcastIpAddress
        {
            get
            {
                return IPAddress.Parse(getBroadcastAddress());
            }
        }

        private string getBroadcastAddress()
        {
            // This is returned if no wlan0 or eth0 interface carries a non-loopback IPv4 address.
            string ip = "0.0.0.0";
            IEnumeration nis = NetworkInterface.NetworkInterfaces;
            while (nis.HasMoreElements)
            {
                NetworkInterface nif = (NetworkInterface)nis.NextElement();
                // Only these two interface names are considered.
                if (nif.Name != "wlan0" && nif.Name != "eth0") continue;
                foreach (InterfaceAddress ias in nif.InterfaceAddresses)
                {
                    InetAddress address = ias.Address;
                    if (!address.IsLoopbackAddress)
                    {
                        // A colon past the first character marks an IPv6 textual address, which
                        // has no broadcast address.
                        if (address.HostAddress.IndexOf(":") > 0) continue;
                        ip = ias.Broadcast.HostAddress;
                        // The break leaves only the address loop, so a later matching interface
                        // can still overwrite ip.
                        break;
                    }

                }
            }
            return ip;
        }
    }
}
