/*
 * Connects to Wi-Fi networks and lists nearby SSIDs through Android's WifiManager, using one
 * shared instance. The manager is fetched lazily by the Instance getter, so callers must go
 * through Instance before using any method. ConnectToWifi reuses a saved configuration when the
 * SSID matches, or else builds and adds a new one. It reports the outcome through a callback.
 */
using System;
using System.Collections.Generic;
using Android.Net.Wifi;
using Android.App;

namespace Shared.Net
{
    public class WifiUtil
    {

        /// <summary>
        /// This is null until the Instance getter first runs.
        /// </summary>
        private WifiManager mWifiManager;
       

        public void ConnectToWifi(Action<bool> action, string wifiName, string wifiPwd = null)
        {
            var ret = false;
            try
            {
                // Saved configurations normally store the SSID in quotes, so both the quoted and
                // bare forms are compared below.
                var ssid = "\"" + wifiName + "\"";
                // If Wi-Fi cannot be turned on, the early return still runs the finally block, so
                // the callback gets false.
                if (!mWifiManager.IsWifiEnabled)
                    if (!mWifiManager.SetWifiEnabled(true))
                        return;
                //已知的网络id
                var wifiConfigs = mWifiManager.ConfiguredNetworks;
                bool hasConfig = false;
                for (int i = 0; i < wifiConfigs.Count; i++)
                {
                    var config = wifiConfigs[i];
                    if (ssid == config.Ssid || wifiName == config.Ssid)
                    {
                        hasConfig = true;
                        // Every matching saved configuration is enabled in turn. ret reflects only
                        // the last one.
                        ret = doChange2Wifi(config.NetworkId);
                    }
                }

                if (!hasConfig)//新的wifi，未知
                {
                    var wificonfig = createWifiConfiguration(wifiName, wifiPwd);
                    var id = mWifiManager.AddNetwork(wificonfig);
                    // AddNetwork returns -1 on failure. The callback then receives false through
                    // the finally block.
                    if (id == -1) return;
                    ret =  doChange2Wifi(id);
                }
            }
            catch {
                
            }
            finally
            {
                // The callback runs exactly once, whether the method succeeds, returns early or
                // throws.
                action?.Invoke(ret);
            }

        }

        

        private bool doChange2Wifi(int newNetworkId)
        {
            // Passing true asks Android to connect to this network and disable the others. The
            // result reflects only whether the request was accepted.
            var success = mWifiManager.EnableNetwork(newNetworkId, true);
            if (!success) return false;
            return true;
        }

        /// <summary>
        /// Builds a WPA/WPA2-PSK configuration that accepts TKIP and CCMP. The key is wrapped in
        /// quotes, so it is taken as a passphrase rather than hex. With no password the network is
        /// taken as open: no key and no key management.
        /// </summary>
        private WifiConfiguration createWifiConfiguration(string ssid, string password)
        {
            var config = new WifiConfiguration();
            // All five bit sets are cleared first, so only the flags set below are in effect.
            config.AllowedAuthAlgorithms.Clear();
            config.AllowedGroupCiphers.Clear();
            config.AllowedKeyManagement.Clear();
            config.AllowedPairwiseCiphers.Clear();
            config.AllowedProtocols.Clear();
            config.Ssid = "\"" + ssid + "\"";
            if (string.IsNullOrEmpty(password))
            {
                config.AllowedKeyManagement.Set((int)KeyManagementType.None);
                config.StatusField = Android.Net.Wifi.WifiStatus.Enabled;
                return config;
            }
            config.PreSharedKey = "\"" + password + "\"";
            config.AllowedAuthAlgorithms.Set((int)AuthAlgorithmType.Open);
            config.AllowedGroupCiphers.Set((int)GroupCipherType.Tkip);
            config.AllowedGroupCiphers.Set((int)GroupCipherType.Ccmp);
            config.AllowedKeyManagement.Set((int)KeyManagementType.WpaPsk);
            config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Tkip);
            config.AllowedPairwiseCiphers.Set((int)PairwiseCipherType.Ccmp);
            config.AllowedProtocols.Set((int)ProtocolType.Rsn);
            config.AllowedProtocols.Set((int)ProtocolType.Wpa);
            config.StatusField = Android.Net.Wifi.WifiStatus.Enabled;
            return config;
        }

        #region 单例
        public static WifiUtil Instance
        {
            get
            {
                // The manager is fetched from the current activity on first access and then kept.
                if (ourInstance.mWifiManager == null)
                    ourInstance.mWifiManager = (WifiManager)Application.Activity.GetSystemService(Android.Content.Context.WifiService);
                return ourInstance;
            }
        }
        /// <summary>
        /// The instance is created eagerly, but its WifiManager is only filled in by the Instance
        /// getter.
        /// </summary>
        private static WifiUtil ourInstance = new WifiUtil();
        #endregion

        public List<string> GetWiFiList()
        {
            if (!mWifiManager.IsWifiEnabled)
            {
                mWifiManager.SetWifiEnabled(true);
            }
            List<string> wifiList = new List<string>();
            // StartScan only starts an asynchronous scan, so ScanResults holds the latest
            // completed results, which may predate this call.
            mWifiManager.StartScan();
            IList<ScanResult> scanResults = mWifiManager.ScanResults;
            foreach (ScanResult scanResult in scanResults)
            {
                // One entry is added per scan result, so an SSID seen by several access points
                // appears more than once, and hidden networks add empty names.
                wifiList.Add(scanResult.Ssid);
            }
            return wifiList;
        }
    }
}
