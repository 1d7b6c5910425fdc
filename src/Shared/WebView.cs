/*
 * A shared-layer browser view over an Android WebView with JavaScript, DOM storage and file access
 * turned on. Pages are loaded by URL, by file URL or from a raw HTML string. Links open inside the
 * same view, and DidFinishAction is invoked after every page finishes loading.
 */
using System;
using Android.Webkit;

namespace Shared
{
    public class WebView : View
    {
        MyWebView webView
        {
            get { return AndroidView as MyWebView; }
            set { AndroidView = value; }
        }

        private class MyWebView : Android.Webkit.WebView, IValueCallback
        {
            View view;
            public MyWebView(Android.Content.Context context, View view) : base(context)
            {
                this.view = view;
                Settings.AllowFileAccess = true;
                Settings.JavaScriptEnabled = true;
                HorizontalScrollBarEnabled = false;
                Settings.SetSupportZoom(true);
                Settings.JavaScriptCanOpenWindowsAutomatically = true;
                Settings.DomStorageEnabled = true;
            }

            /// <summary>
            /// Has an empty body, so any value passed in is dropped.
            /// </summary>
            public void OnReceiveValue(Java.Lang.Object value)
            {
            }

        }

        public WebView() : base()
        {
            webView = new MyWebView(Shared.Application.Activity,this);
            webView.SetWebViewClient(new MyWebViewClient()
            {
                pageFinishedAction = () =>
                {
                    // Runs for each finished page, including pages reached through clicked links,
                    // since those load in this view too.
                    RENVETOUtils.WriteLine("DidFinishNavigationAction");
                    DidFinishAction?.Invoke();
                }
            });
        }
        public Action DidFinishAction;

        public void LoadRequest(string url)
        {
            webView.LoadUrl(url);
        }

        public void LoadFileUrl(string fileUrl)
        {
            webView.LoadUrl(fileUrl);
        }

        public void LoadHTMLString(string htmlStr)
        {
            // With a null base URL, relative links and resources in the HTML have no base to
            // resolve against.
            webView.LoadDataWithBaseURL(null, htmlStr, "text/html", "utf-8", null);
        }

        internal class MyWebViewClient : WebViewClient
        {
            internal Action pageFinishedAction;

#pragma warning disable CS0618 // 类型或成员已过时
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
#pragma warning restore CS0618 // 类型或成员已过时
            {

                // Loads the link in this view and returns true, which keeps navigation inside the
                // app.
                view.LoadUrl(url);
                return true;
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);
                pageFinishedAction?.Invoke();
            }
        }

    }
}
