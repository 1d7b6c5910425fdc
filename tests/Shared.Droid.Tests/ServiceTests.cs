/*
 * Runs the music web server and the GPS location service on the test host and checks them from
 * outside, through raw loopback HTTP and a simulated LocationManager. The music test moves the
 * server onto a port FreePort found unused and reads each reply through Get. Each test changes
 * shared app state (server port, music list, GPS provider flag, location callback and listeners)
 * and restores it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Android.Content;
using Android.Locations;
using Shared.Other;
using Xunit;

namespace Shared.Droid.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// Binding port 0 lets the system pick an unused loopback port; the listener is stopped so
        /// the music server can bind that port itself.
        /// </summary>
        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>One raw HTTP GET over loopback: the status line, the headers and the body.</summary>
        static (string status, string headers, byte[] body) Get(int port, string path)
        {
            using (var c = new TcpClient("127.0.0.1", port))
            {
                var s = c.GetStream();
                var request = Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
                s.Write(request, 0, request.Length);
                var all = new MemoryStream();
                // CopyTo reads until the server closes the connection, so Get returns only once
                // the server ends the reply by closing.
                s.CopyTo(all);
                var bytes = all.ToArray();
                // ASCII decoding yields one char per byte, so the char index of the first pair of
                // newlines is also the byte offset where the headers end; with no such pair,
                // IndexOf gives -1 and GetString below throws ArgumentOutOfRangeException.
                int split = Encoding.ASCII.GetString(bytes).IndexOf("\n\n");
                var head = Encoding.ASCII.GetString(bytes, 0, split);
                // The body starts two bytes past the split, after both newlines; the headers
                // string still holds the status line.
                return (head.Split('\n')[0], head, bytes.Skip(split + 2).ToArray());
            }
        }

        [Fact]
        public void MusicServiceServesTheWebServerFolderOverTcpOnServerPortUntilStopped()
        {
            App.Run(() =>
            {
                // Launching an activity starts MusicService (on the default port 22222) and
                // destroying one stops it; the test then starts it again, as OnCreate does, on a
                // free port.
                var main = App.Activity;
                var intent = new Intent(main, typeof(MusicService));
                var other = Host.Launch<TestActivity>();
                Assert.NotNull(Host.GetService(typeof(MusicService)));
                other.Finish();
                Assert.Null(Host.GetService(typeof(MusicService)));
                var root = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "WebServer");
                // Deleting the folder first means the 403 and 404 pages checked below must come
                // from this start of the service.
                if (Directory.Exists(root)) Directory.Delete(root, true);
                var track = Path.Combine(Host.Scratch("music"), "song.mp3");
                File.WriteAllBytes(track, new byte[] { 73, 68, 51, 4, 0, 9 });
                var info = new MusicInfo { ID = "4711", Data = track };
                int port = FreePort();
                // Set before StartService, since the requests below connect on this port right
                // after the start.
                com.renveto.on.Server.Port = port;
                try
                {
                    main.StartService(intent);
                    Assert.True(File.Exists(Path.Combine(root, "403.html")) && File.Exists(Path.Combine(root, "404.html")));

                    var index = Get(port, "/");
                    Assert.Equal("HTTP/1.1 200 OK", index.status);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(root, "index.html")), index.body);

                    // 5000 bytes counting 0 to 255 and wrapping, so any dropped or reordered byte
                    // fails the comparison.
                    var data = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
                    File.WriteAllBytes(Path.Combine(root, "data.bin"), data);
                    var file = Get(port, "/data.bin");
                    Assert.Equal("HTTP/1.1 200 OK", file.status);
                    Assert.Contains("Content-Length: 5000", file.headers);
                    Assert.Equal(data, file.body);
                    // FileShare.None throws if any handle on data.bin is still open, so this
                    // passes only once the server has released the file.
                    using (File.Open(Path.Combine(root, "data.bin"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

                    // A path climbing out of the root is refused with 403 and the 403 page as
                    // body.
                    var up = Get(port, "/../secret.txt");
                    Assert.Equal("HTTP/1.1 403 Forbidden", up.status);
                    Assert.Contains("403 - Forbidden", Encoding.ASCII.GetString(up.body));

                    Assert.Equal("HTTP/1.1 404 File not found", Get(port, "/missing.html").status);

                    // After the list reaches 500 entries the test appends its own; /4711 is
                    // answered by matching that ID, from the entry's Data file outside the
                    // WebServer folder.
                    Assert.True(Host.RunUntil(() => MusicInfo.MusicInfoList.Count == 500));
                    MusicInfo.MusicInfoList.Add(info);
                    Assert.Equal(File.ReadAllBytes(track), Get(port, "/4711").body);

                    Assert.Equal("Found tasks:<ul></ul>", Encoding.ASCII.GetString(Get(port, "/tasker/").body));

                    main.StopService(intent);
                    Assert.Null(Host.GetService(typeof(MusicService)));
                    // A refused connection shows the listener itself was closed.
                    Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
                }
                finally
                {
                    // Cleanup runs even after a failed assertion and leaves the service running on
                    // port 22222 again.
                    MusicInfo.MusicInfoList.Remove(info);
                    main.StopService(intent);
                    com.renveto.on.Server.Port = 22222;
                    main.StartService(intent);
                }
            });
        }

        [Fact]
        public void GpsServiceRaisesLocationActionForEachFixInTheForeground()
        {
            App.Run(() =>
            {
                var gps = (LocationManager)App.Activity.GetSystemService(Context.LocationService);
                double[] fix = null;
                // Longitude comes first, so the fix below with latitude 31.23 and longitude 121.47
                // is stored as { 121.47, 31.23 }.
                Shared.Application.LocationAction = (longitude, latitude) => fix = new[] { longitude, latitude };
                try
                {
                    Shared.Application.StartGPSLocationService();
                    // The test waits for a listener to appear before reading the service's
                    // foreground notification.
                    Assert.True(Host.RunUntil(() => gps.Listeners.Count > 0));
                    var service = Host.GetService(typeof(GPSLocationService));
                    Assert.Equal("Get Location Information", service.ForegroundNotification.Title);

                    gps.Report(new Location(LocationManager.GpsProvider) { Latitude = 31.23, Longitude = 121.47 });
                    Assert.True(Host.RunUntil(() => fix != null));
                    Assert.Equal(new[] { 121.47, 31.23 }, fix);

                    Shared.Application.StopGPSLocationService();
                    Assert.Null(Host.GetService(typeof(GPSLocationService)));
                    Assert.Null(service.ForegroundNotification);
                    Assert.Empty(gps.Listeners);
                }
                finally
                {
                    Shared.Application.LocationAction = null;
                    // Cleared under the list's lock so no listener left by a failed assertion
                    // reaches later tests.
                    lock (gps.Listeners) gps.Listeners.Clear();
                }
            });
        }

        [Fact]
        public void GpsServiceWithGpsOffShowsTheToastAndAsksForNoUpdates()
        {
            App.Run(() =>
            {
                var gps = (LocationManager)App.Activity.GetSystemService(Context.LocationService);
                gps.Providers[LocationManager.GpsProvider] = false;
                // Counting first means only a toast raised by this start can satisfy the wait
                // below.
                int toasts = Host.Toasts.Count;
                try
                {
                    Shared.Application.StartGPSLocationService();
                    Assert.True(Host.RunUntil(() => Host.Toasts.Count > toasts));
                    Assert.Equal("Please open GPS...", Host.Toasts.Last().Text);
                    Assert.Empty(gps.Listeners);
                }
                finally
                {
                    Shared.Application.StopGPSLocationService();
                    gps.Providers[LocationManager.GpsProvider] = true;
                }
            });
        }
    }
}
