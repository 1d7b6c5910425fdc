/*
 * Exercises the Shared.Net helpers NetWiFi, WifiUtil, WiimuUPnP and UrlMonitor against the Android
 * host. Tests set the WifiManager's connection info, scan results and configured networks
 * directly, and control permissions through Host.Granted and Host.PermissionAnswer. Expected
 * addresses are worked out from the machine's own network interfaces. The image-monitor test
 * starts ImageServer, a loopback HTTP server on a background thread that returns one JPEG to every
 * request, counts the requests and records the last Authorization header. The WiimuUPnP test
 * measures time with a Stopwatch outside App.Run, because its second report comes about 20 seconds
 * later.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net.Wifi;
using Shared.Net;
using Xunit;
using NI = System.Net.NetworkInformation;

namespace Shared.Droid.Tests
{
    public class NetTests
    {
        /// <summary>
        /// Gets the WifiManager from the activity on each access; tests write its state through
        /// this property.
        /// </summary>
        static WifiManager Wifi => (WifiManager)App.Activity.GetSystemService(Context.WifiService);

        [Fact]
        public void GetWIFISSIDAsksForLocationThenGivesTheSsidWithoutQuotesOrUnknownId()
        {
            App.Run(() =>
            {
                // The SSID is stored wrapped in quotes. Removing the location permission makes
                // GetWIFISSID ask for it, and the default answer grants it, so the first result is
                // the SSID without its quotes.
                Wifi.ConnectionInfo = new WifiInfo { SSID = "\"Office 5G\"" };
                var got = new List<string>();
                lock (Host.Granted) Host.Granted.Remove(Android.Manifest.Permission.AccessFineLocation);
                NetWiFi.GetWIFISSID(got.Add);
                Assert.True(Host.RunUntil(() => got.Count == 1));

                // This time the request is denied, which gives "unknown id". The finally block
                // puts back the granting answer for the tests that follow.
                lock (Host.Granted) Host.Granted.Remove(Android.Manifest.Permission.AccessFineLocation);
                Host.PermissionAnswer = p => false;
                try
                {
                    NetWiFi.GetWIFISSID(got.Add);
                    Assert.True(Host.RunUntil(() => got.Count == 2));
                }
                finally { Host.PermissionAnswer = p => true; }
                Assert.Equal(new[] { "Office 5G", "unknown id" }, got);
            });
        }

        [Fact]
        public void IpAddressesComeFromWifiOrElseFromThisMachinesInterfaces()
        {
            App.Run(() =>
            {
                var nics = NI.NetworkInterface.GetAllNetworkInterfaces();
                var ipv4 = nics.SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(u => (nic: n.Name, u)))
                    .Where(a => a.u.Address.AddressFamily == AddressFamily.InterNetwork).ToList();
                var net = new NetWiFi();

                Wifi.ConnectionInfo = new WifiInfo { IpAddress = 0 };
                var own = ipv4.Where(a => !IPAddress.IsLoopback(a.u.Address)).Select(a => a.u.Address.ToString()).ToList();
                Assert.Equal(own.FirstOrDefault() ?? "127.0.0.1", net.GetIPAddress());
                Assert.Equal(IPAddress.Parse(net.GetIPAddress()), net.IpAddress);

                // Android keeps the Wi-Fi address as an int with the first byte lowest.
                Wifi.ConnectionInfo = new WifiInfo { IpAddress = 15 << 24 | 2 << 16 | 0 << 8 | 10 };
                Assert.Equal("10.0.2.15", net.GetIPAddress());

                var lan = ipv4.LastOrDefault(a => a.nic == "eth0" || a.nic == "wlan0").u;
                var broadcast = lan == null ? IPAddress.Any : new IPAddress(lan.Address.GetAddressBytes().Zip(lan.IPv4Mask.GetAddressBytes(), (b, m) => (byte)(b | ~m)).ToArray());
                Assert.Equal(broadcast, net.BroadcastIpAddress);
            });
        }

        [Fact]
        public void ConnectToWifiEnablesTheSavedNetworkOrAddsAWpaPskOrOpenOneAndReportsOnce()
        {
            App.Run(() =>
            {
                var wifi = Wifi;
                // Wi-Fi is turned off first so the test can check that ConnectToWifi turns it on.
                // "Home" is already saved, so its existing network id is the one connected.
                wifi.SetWifiEnabled(false);
                int home = wifi.AddNetwork(new WifiConfiguration { Ssid = "\"Home\"" });
                var results = new List<bool>();

                WifiUtil.Instance.ConnectToWifi(results.Add, "Home");
                Assert.True(wifi.IsWifiEnabled);
                Assert.Equal(home, wifi.ConnectionInfo.NetworkId);

                // When a password is given, a WPA-PSK network is added with the key in quotes and
                // TKIP and CCMP allowed, and then connected.
                WifiUtil.Instance.ConnectToWifi(results.Add, "Cafe", "secret88");
                var cafe = wifi.ConfiguredNetworks.Single(c => c.Ssid == "\"Cafe\"");
                Assert.Equal("\"secret88\"", cafe.PreSharedKey);
                Assert.True(cafe.AllowedKeyManagement.Get((int)KeyManagementType.WpaPsk));
                Assert.True(cafe.AllowedPairwiseCiphers.Get((int)PairwiseCipherType.Tkip) && cafe.AllowedPairwiseCiphers.Get((int)PairwiseCipherType.Ccmp));
                Assert.Equal(cafe.NetworkId, wifi.ConnectionInfo.NetworkId);

                // Without a password, an open network is added: key management is None and there
                // is no pre-shared key. Each of the three calls reports true exactly once.
                WifiUtil.Instance.ConnectToWifi(results.Add, "Lobby");
                var lobby = wifi.ConfiguredNetworks.Single(c => c.Ssid == "\"Lobby\"");
                Assert.True(lobby.AllowedKeyManagement.Get((int)KeyManagementType.None));
                Assert.False(lobby.AllowedKeyManagement.Get((int)KeyManagementType.WpaPsk));
                Assert.Null(lobby.PreSharedKey);
                Assert.Equal(new[] { true, true, true }, results);
            });
        }

        [Fact]
        public void GetWiFiListGivesTheScanResultsSsids()
        {
            App.Run(() =>
            {
                // The list is cleared first so only these three results exist. The empty SSID is
                // kept and the order is preserved.
                Wifi.ScanResults.Clear();
                foreach (var s in new[] { "Home", "Cafe", "" }) Wifi.ScanResults.Add(new ScanResult { Ssid = s });
                Assert.Equal(new[] { "Home", "Cafe", "" }, WifiUtil.Instance.GetWiFiList());
            });
        }

        [Fact]
        public void WiimuStartReportsTimeOutAtOnceAndAgainAfter20Seconds()
        {
            var got = new List<string>();
            var clock = Stopwatch.StartNew();
            long second = 0;
            App.Run(() =>
            {
                Wifi.ConnectionInfo = new WifiInfo { SSID = "\"Speaker\"" };
                // SSID gives the connected network's name without its quotes.
                Assert.Equal("Speaker", WiimuUPnP.SSID);
                WiimuUPnP.Start("pw", s => { lock (got) { got.Add(s); if (got.Count == 2) second = clock.ElapsedMilliseconds; } });
            });
            // The first "TimeOut" has already arrived when App.Run returns. The loop then waits up
            // to 25 s for the second one, and the extra 1500 ms checks that no third report
            // follows. The callback locks the list and records the time of the second report.
            Assert.Equal(new[] { "TimeOut" }, got);
            while (clock.ElapsedMilliseconds < 25000 && got.Count < 2) Thread.Sleep(100);
            Thread.Sleep(1500);
            Assert.Equal(new[] { "TimeOut", "TimeOut" }, got);
            Assert.InRange(second, 19000, 22500);
        }

        [Fact]
        public void UrlMonitorShowsEachImageFetchedWithBasicAuthUntilStopped()
        {
            var jpeg = new MemoryStream();
            // A 40 x 20 solid blue bitmap is stored as JPEG; the server is disposed at the end of
            // the test, which stops its listener.
            var image = Bitmap.CreateBitmap(40, 20, Bitmap.Config.Argb8888);
            image.EraseColor(Color.Blue);
            image.Compress(Bitmap.CompressFormat.Jpeg, 90, jpeg);
            using (var camera = new ImageServer(jpeg.ToArray()))
                App.Run(() =>
                {
                    // The password itself contains a colon, and the Basic header must encode the
                    // whole "admin:pw:1".
                    var monitor = new UrlMonitor { URL = "http://127.0.0.1:" + camera.Port + "/snapshot.jpg", UserName = "admin", Password = "pw:1" };
                    Shared.Application.MainPage.AddChidren(monitor);
                    monitor.Start();
                    Assert.True(Host.RunUntil(() => monitor.AndroidView.Background is BitmapDrawable));
                    var shown = ((BitmapDrawable)monitor.AndroidView.Background).Bitmap;
                    // The shown bitmap has width and height swapped compared with the 40 x 20
                    // source. (10, 20) is its centre, and the blue channel only has to exceed 200,
                    // which allows for JPEG loss.
                    Assert.Equal((20, 40), (shown.Width, shown.Height));
                    Assert.True(new Color(shown.GetPixel(10, 20)).B > 200);
                    Assert.True(Host.RunUntil(() => camera.Requests >= 3));
                    // After Stop, 300 ms allows a fetch already in progress to finish. The request
                    // count must then stay the same over the next 400 ms.
                    monitor.Stop();
                    Thread.Sleep(300);
                    int requests = camera.Requests;
                    Thread.Sleep(400);
                    Assert.Equal(requests, camera.Requests);
                    Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("admin:pw:1")), camera.Authorization);
                });
        }

        /// <summary>An HTTP server on loopback that answers every GET with the same JPEG.</summary>
        sealed class ImageServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port, which Port reads back after Start.
            /// </summary>
            readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            readonly byte[] jpeg;
            /// <summary>
            /// The count is incremented with Interlocked on the server thread and read by the test
            /// thread.
            /// </summary>
            public int Requests;
            public string Authorization;
            public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
            public ImageServer(byte[] jpeg)
            {
                this.jpeg = jpeg;
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }
            /// <summary>
            /// Serves one client at a time. It reads header lines up to the blank line and keeps
            /// the value after "Authorization: " (15 characters). It then writes a fixed 200
            /// response with the JPEG length and Connection: close, and disposing the client closes
            /// the connection. When Dispose stops the listener, the blocked AcceptTcpClient throws,
            /// and the catch ends the thread quietly.
            /// </summary>
            void Serve()
            {
                try
                {
                    while (true)
                        using (var c = listener.AcceptTcpClient())
                        {
                            var s = c.GetStream();
                            var reader = new StreamReader(s, Encoding.ASCII);
                            for (var line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                                if (line.StartsWith("Authorization: ")) Authorization = line.Substring(15);
                            var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: image/jpeg\r\nContent-Length: " + jpeg.Length + "\r\nConnection: close\r\n\r\n");
                            s.Write(head, 0, head.Length);
                            s.Write(jpeg, 0, jpeg.Length);
                            Interlocked.Increment(ref Requests);
                        }
                }
                catch (Exception) { }
            }
            public void Dispose() => listener.Stop();
        }
    }
}
