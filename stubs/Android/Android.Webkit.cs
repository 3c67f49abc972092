// Stand-in for Android.Webkit (Mono.Android): WebView that keeps its URL or HTML and calls its WebViewClient.
using System.Text.RegularExpressions;
using Android.Content;
using Android.StandIn;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        WebViewClient client;
        string html;

        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        /// <summary>
        /// Always null in this stub, unlike Android, where this gives the title of the loaded page.
        /// </summary>
        public string Title => null;

        public void SetWebViewClient(WebViewClient client) => this.client = client;

        public void LoadUrl(string url)
        {
            if (client != null && !url.StartsWith("javascript:") && client.ShouldOverrideUrlLoading(this, url))
            {
                return;
            }
            Load(url, null);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Load(baseUrl ?? "about:blank", data);

        /// <summary>
        /// Nothing is fetched or rendered: the URL and HTML are only stored, and OnPageFinished is
        /// queued on the UI loop at once instead of after a real load.
        /// </summary>
        void Load(string url, string data)
        {
            Url = url;
            html = data;
            client?.OnPageStarted(this, url, null);
            UiLoop.Main.Enqueue(() => client?.OnPageFinished(this, url), 0);
        }

        public void Destroy()
        {
        }

        internal override string Describe()
        {
            if (html == null)
            {
                return Url != null ? "url=" + Url : null;
            }
            var text = Regex.Replace(html, "<img[^>]*\\ssrc=\"([^\"]*)\"[^>]*>", " [image $1] ", RegexOptions.IgnoreCase);
            text = Regex.Replace(Regex.Replace(text, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]+>", " ");
            text = Regex.Replace(System.Net.WebUtility.HtmlDecode(text), "\\s+", " ").Trim();
            return "html: \"" + (text.Length > 200 ? text.Substring(0, 200) + "..." : text) + "\"";
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool AllowFileAccess { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }
}
