// Stand-in of Mono.Android's Android.Webkit: the WebView keeps what was loaded and what script
// was run, and reports each page load to its client on the UI queue. It runs no script.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Webkit
{
    public interface IValueCallback : Android.Runtime.IJavaObject { void OnReceiveValue(Java.Lang.Object value); }
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool SupportZoom { get; private set; }
        public void SetSupportZoom(bool support) => SupportZoom = support;
    }
    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageFinished(WebView view, string url) { }
    }
    public class WebView : Android.Widget.FrameLayout
    {
        WebViewClient client;
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Data { get; private set; }
        /// <summary>Every script run through a javascript: URL or EvaluateJavascript, in order.</summary>
        public List<string> Scripts { get; } = new List<string>();
        public void SetWebViewClient(WebViewClient c) => client = c;
        public void LoadUrl(string url)
        {
            if (url.StartsWith("javascript:")) { Scripts.Add(url.Substring("javascript:".Length)); return; }
            Url = url; Data = null;
            var asset = url.StartsWith("file:///android_asset/") ? System.IO.Path.Combine(Host.Assets.Root, url.Substring("file:///android_asset/".Length)) : null;
            // A file that is not there shows the error page, as a device does.
            if (asset != null) Data = System.IO.File.Exists(asset) ? System.IO.File.ReadAllText(asset) : "net::ERR_FILE_NOT_FOUND";
            PageLoaded(url);
        }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl ?? "about:blank"; Data = data;
            PageLoaded(Url);
        }
        void PageLoaded(string url) { var c = client; Host.Post(() => c?.OnPageFinished(this, url)); }
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            // The method came with API 19; an older device has no such method.
            if (Host.SdkInt < 19) throw new Java.Lang.NoSuchMethodError();
            Scripts.Add(script.StartsWith("javascript:") ? script.Substring("javascript:".Length) : script);
            Host.Post(() => resultCallback?.OnReceiveValue(null));
        }
        public void Reload() { if (Url != null) PageLoaded(Url); }
        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
    }
}
