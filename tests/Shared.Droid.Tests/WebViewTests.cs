/*
 * Checks the web, chart and video controls through the Android views they wrap. Loads complete
 * only when Host.RunPending runs queued work, which is when DidFinishAction fires, so each load is
 * followed by RunPending before its result is read. Chart tests read the scripts sent to the
 * WebView, in order, from Scripts.
 */
using System.Linq;
using Android.Widget;
using Xunit;

namespace Shared.Droid.Tests
{
    public class WebViewTests
    {
        [Fact]
        public void WebViewLoadsWithScriptAndDomStorageOnAndRaisesDidFinishAfterEachPage()
        {
            App.Run(() =>
            {
                var web = new WebView();
                Shared.Application.MainPage.AddChidren(web);
                var android = (Android.Webkit.WebView)web.AndroidView;
                Assert.True(android.Settings.JavaScriptEnabled && android.Settings.DomStorageEnabled);
                int finished = 0;
                web.DidFinishAction = () => finished++;

                web.LoadRequest("http://127.0.0.1/status");
                Host.RunPending();
                // Each load raises DidFinishAction once, so finished counts the pages loaded so
                // far.
                Assert.Equal(("http://127.0.0.1/status", 1), (android.Url, finished));

                web.LoadHTMLString("<p>Living room</p>");
                Host.RunPending();
                Assert.Equal(("<p>Living room</p>", 2), (android.Data, finished));

                web.LoadFileUrl("file:///android_asset/Echarts/echartsNew.html");
                Host.RunPending();
                Assert.Contains("function loadEcharts(", android.Data);
                Assert.Equal(3, finished);

                web.LoadFileUrl("file:///android_asset/missing.html");
                Host.RunPending();
                // A missing asset still ends the load and raises the callback, with the error text
                // in place of the page.
                Assert.Equal(("net::ERR_FILE_NOT_FOUND", 4), (android.Data, finished));
            });
        }

        [Fact]
        public void EchartsViewRunsTheOptionAndAppliesTheLastAgainAfterEachPageLoad()
        {
            App.Run(() =>
            {
                var chart = new MyEchartsViewOn();
                Shared.Application.MainPage.AddChidren(chart);
                var android = (Android.Webkit.WebView)chart.AndroidView;
                // Creating the chart loads this page by itself.
                Assert.Equal("file:///android_asset/Echarts/echartsNew.html", android.Url);
                Assert.Contains("function loadEchartsNew(", android.Data);

                chart.ShowWithOption("{series:[{type:'line',data:[1,3,2]}]}");
                // The script is sent at once, and the page finishing sends the last option again,
                // giving two identical scripts.
                Assert.Equal("loadEchartsNew({series:[{type:'line',data:[1,3,2]}]})", android.Scripts.Last());
                Host.RunPending();
                Assert.Equal(new[] { "loadEchartsNew({series:[{type:'line',data:[1,3,2]}]})" }, android.Scripts.Distinct());
                Assert.Equal(2, android.Scripts.Count);

                chart.ShowWithOptionJsonString("{\"series\":[]}");
                android.Reload();
                Host.RunPending();
                // The JSON-string form calls loadEcharts instead, and a reload reapplies it after
                // the page finishes.
                Assert.Equal(new[] { "loadEcharts({\"series\":[]})", "loadEcharts({\"series\":[]})" }, android.Scripts.Skip(2));

                var sdk = Host.SdkInt;
                Host.SdkInt = 18;
                // At reported SDK level 18 the script text stays the same; finally restores the
                // level for other tests.
                try { chart.ShowWithOption("{}"); }
                finally { Host.SdkInt = sdk; }
                Assert.Equal("loadEchartsNew({})", android.Scripts.Last());
            });
        }

        [Fact]
        public void VideoSetsTheUrlOnItsVideoViewAndStartsAndStopsIt()
        {
            App.Run(() =>
            {
                var video = new Video();
                Shared.Application.MainPage.AddChidren(video);
                var player = (VideoView)video.AndroidView;
                // The VideoView sits directly in the main page's Android view group.
                Assert.Same(Shared.Application.MainPage.AndroidView, player.Parent);
                video.URL = "file:///sdcard/Movies/door.mp4";
                video.Start();
                Assert.Equal(("file:///sdcard/Movies/door.mp4", true), (player.VideoUri.ToString(), player.IsPlaying));
                video.Stop();
                Assert.False(player.IsPlaying);
            });
        }
    }
}
