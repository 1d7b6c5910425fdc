/*
 * Shows an ECharts chart inside a web view. The constructor loads a bundled HTML page. Each chart
 * request stores the option text and a flag that chooses between the page's loadEchartsNew and
 * loadEcharts functions, then calls into the page. When the page finishes loading, the last stored
 * request is sent again, so a request made before loading completes still takes effect.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Webkit;

namespace Shared
{
    public class MyEchartsViewOn : View
    {
        public MyEchartsViewOn() : base()
        {

            webView = new MyWebView(Shared.Application.Activity,this);

            webView.SetWebViewClient(new MyWebViewClient()
            {
                pageFinishedAction = () =>
                {
                    refreshEcharts();
                }
            });

            // Loading is asynchronous, so the page-finished handler above reapplies whatever
            // option was stored in the meantime.
            webView.LoadUrl("file:///android_asset/Echarts/echartsNew.html");
        }

        public void ShowWithOption(string option)
        {
            IsLoadEchartsNew = true;
            // The text is spliced into script source without quoting, so it must be a JavaScript
            // expression. For "{a:1}" the call becomes loadEchartsNew({a:1}).
            optionJsonString = option;
            refreshEcharts();
        }

        public void ShowWithOptionJsonString(string jsonString)
        {
            IsLoadEchartsNew = false;
            optionJsonString = jsonString;
            refreshEcharts();
        }

        private string optionJsonString;
        private bool IsLoadEchartsNew = false;
        /// <summary>
        /// Before any ShowWith call the option is null, which concatenates as empty text, so a
        /// page-load refresh calls loadEcharts() with no argument.
        /// </summary>
        private void refreshEcharts()
        {

            if (IsLoadEchartsNew)
            {
                // Before API 19 a javascript: URL is loaded; from 19 on EvaluateJavascript is
                // used, with the web view receiving the result.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    webView.LoadUrl("javascript:loadEchartsNew(" + optionJsonString + ")");
                }
                else
                {
                    webView.EvaluateJavascript("javascript:loadEchartsNew(" + optionJsonString + ")", webView);
                }
            }
            else
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    webView.LoadUrl("javascript:loadEcharts(" + optionJsonString + ")");
                }
                else
                {
                    webView.EvaluateJavascript("javascript:loadEcharts(" + optionJsonString + ")", webView);
                }   

            }
        }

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
                SetBackgroundColor(Color.Transparent);
                Settings.AllowFileAccess = true;
                Settings.JavaScriptEnabled = true;
                HorizontalScrollBarEnabled = false;
                VerticalScrollBarEnabled = false;
                Settings.SetSupportZoom(true);
                Settings.JavaScriptCanOpenWindowsAutomatically = true;
            }

            /// <summary>
            /// Receives EvaluateJavascript results and only logs them.
            /// </summary>
            public void OnReceiveValue(Java.Lang.Object value)
            {
                RENVETOUtils.WriteLine("Respone " + value?.ToString());
            }
        }

        internal class MyWebViewClient : WebViewClient
        {
            internal Action pageFinishedAction;

#pragma warning disable CS0618 // 类型或成员已过时
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
#pragma warning restore CS0618 // 类型或成员已过时
            {

                // Every link is loaded in this same view and true is returned, so navigation stays
                // inside the app.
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
