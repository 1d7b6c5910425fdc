// Stand-in of Mono.Android's Android.Media, Android.Net (Wifi), Android.Provider and
// Android.Locations: device services that keep plain state Host or a test sets.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Media
{
    public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }
    /// <summary>Stream volumes; a change of one notifies the settings observers, as Android does.</summary>
    public class AudioManager : Java.Lang.Object
    {
        readonly Dictionary<Stream, int> volumes = new Dictionary<Stream, int> { [Stream.Music] = 7, [Stream.Ring] = 5, [Stream.System] = 5, [Stream.Alarm] = 5, [Stream.VoiceCall] = 3, [Stream.Notification] = 5 };
        readonly Dictionary<Stream, int> max = new Dictionary<Stream, int> { [Stream.Music] = 15, [Stream.Ring] = 7, [Stream.System] = 7, [Stream.Alarm] = 7, [Stream.VoiceCall] = 5, [Stream.Notification] = 7 };
        /// <summary>
        /// The stored volumes start at fixed values per stream, unlike Android, where they come
        /// from the device's saved settings.
        /// </summary>
        public int GetStreamVolume(Stream s) { lock (volumes) return volumes[s]; }
        public int GetStreamMaxVolume(Stream s) => max[s];
        public void SetStreamVolume(Stream s, int index, int flags)
        {
            bool changed;
            // The flags are ignored, so no volume panel is shown and no sound is played, unlike
            // Android's FLAG_SHOW_UI and FLAG_PLAY_SOUND.
            lock (volumes) { index = Math.Max(0, Math.Min(max[s], index)); changed = volumes[s] != index; volumes[s] = index; }
            if (changed) Host.ContentResolver.NotifyChange(Android.Provider.Settings.System.ContentUri, null);
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string s) { text = s; }
        public static Uri Parse(string s) => new Uri(s);
        public static Uri FromFile(Java.IO.File f) => new Uri("file://" + f.AbsolutePath);
        public string Path { get { try { return new System.Uri(text).LocalPath; } catch { return text; } } }
        public override string ToString() => text;
        public override bool Equals(object o) => o is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }
    public class NetworkInfo : Java.Lang.Object
    {
        public ConnectivityType Type { get; set; }
        public bool IsConnected { get; set; } = true;
        public string ExtraInfo { get; set; }
    }
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Host.ActiveNetwork;
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        public string SSID { get; set; } = "<unknown ssid>";
        public int IpAddress { get; set; }
        public int NetworkId { get; set; } = -1;
    }
    public class ScanResult : Java.Lang.Object { public string Ssid; }
    public class WifiConfiguration : Java.Lang.Object
    {
        public string Ssid; public string PreSharedKey; public int NetworkId = -1; public Android.Net.Wifi.WifiStatus StatusField;
        public Java.Util.BitSet AllowedKeyManagement = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedProtocols = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedAuthAlgorithms = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedPairwiseCiphers = new Java.Util.BitSet();
        public Java.Util.BitSet AllowedGroupCiphers = new Java.Util.BitSet();
    }
    /// <summary>The Wi-Fi radio: on or off, the connection, scan results and saved networks.</summary>
    public class WifiManager : Java.Lang.Object
    {
        public static WifiManager FromContext(Context context) => (WifiManager)context.GetSystemService(Context.WifiService);
        public bool IsWifiEnabled { get; set; } = true;
        /// <summary>
        /// The state switches at once and the call gives true, unlike Android, where the radio
        /// changes asynchronously and, from API 29, ordinary apps get false.
        /// </summary>
        public bool SetWifiEnabled(bool enabled) { IsWifiEnabled = enabled; return true; }
        public WifiInfo ConnectionInfo { get; set; } = new WifiInfo();
        public IList<ScanResult> ScanResults { get; } = new List<ScanResult>();
        public IList<WifiConfiguration> ConfiguredNetworks { get; } = new List<WifiConfiguration>();
        /// <summary>
        /// No scan runs and ScanResults is left as it was, unlike Android, which scans
        /// asynchronously and then broadcasts new results.
        /// </summary>
        public bool StartScan() => true;
        /// <summary>
        /// The id is the list's count plus one, so the third network added gets 3; on Android the
        /// system assigns ids and may return -1 on failure.
        /// </summary>
        public int AddNetwork(WifiConfiguration config) { config.NetworkId = ConfiguredNetworks.Count + 1; ConfiguredNetworks.Add(config); return config.NetworkId; }
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            foreach (var c in ConfiguredNetworks)
                if (c.NetworkId == netId) { if (attemptConnect) ConnectionInfo = new WifiInfo { SSID = c.Ssid, NetworkId = netId, IpAddress = ConnectionInfo.IpAddress }; return true; }
            return false;
        }
        public MulticastLock CreateMulticastLock(string tag) => new MulticastLock();
        public class MulticastLock : Java.Lang.Object
        {
            public bool IsHeld { get; private set; }
            public void Acquire() => IsHeld = true;
            public void Release() => IsHeld = false;
        }
    }
}

namespace Java.Util
{
    public class BitSet : Java.Lang.Object
    {
        readonly HashSet<int> bits = new HashSet<int>();
        public void Set(int i) => bits.Add(i);
        public void Clear() => bits.Clear();
        public bool Get(int i) => bits.Contains(i);
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class System { public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://settings/system"); }
    }
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public static class Audio { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media"); } }
        public static class Images { public static class Media { public static class InterfaceConsts { public const string Data = "_data"; } } }
    }
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static class InterfaceConsts { public const string DisplayName = "display_name"; }
        }
        public static class CommonDataKinds
        {
            public static class Phone
            {
                public const string Number = "data1";
            }
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) { Provider = provider; }
        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
    public interface ILocationListener : Android.Runtime.IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
    }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    /// <summary>Providers on or off and the listeners asking for updates; Host reports fixes to them.</summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps", NetworkProvider = "network";
        public readonly Dictionary<string, bool> Providers = new Dictionary<string, bool> { [GpsProvider] = true, [NetworkProvider] = true };
        public readonly List<(string provider, ILocationListener listener)> Listeners = new List<(string, ILocationListener)>();
        public bool IsProviderEnabled(string provider) => Providers.TryGetValue(provider, out var on) && on;
        /// <summary>
        /// minTime and minDistance are ignored, and a listener that registers twice gets two
        /// entries and hears each fix twice; Android replaces an existing request for the same
        /// listener.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) { lock (Listeners) Listeners.Add((provider, listener)); }
        public void RemoveUpdates(ILocationListener listener) { lock (Listeners) Listeners.RemoveAll(l => l.listener == listener); }
        /// <summary>A fix the device reports: each listener of that provider hears it on the UI queue.</summary>
        public void Report(Location location)
        {
            (string provider, ILocationListener listener)[] list;
            lock (Listeners) list = Listeners.ToArray();
            foreach (var l in list) if (l.provider == location.Provider) Host.Post(() => l.listener.OnLocationChanged(location));
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public const string ExtraState = "state", ExtraStateRinging = "RINGING", ExtraStateOffhook = "OFFHOOK", ExtraStateIdle = "IDLE";
    }
}
