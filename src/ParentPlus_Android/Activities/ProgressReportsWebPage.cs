/*
 * Shows a progress report as HTML in a WebView, using the static progressReportsResultValue and
 * the header text from the "MPName" extra. A loading overlay (llprogress) is hidden by
 * HybridWebViewClient when the page finishes, and the close button shows it again before finishing
 * the activity. OnCreate also sets reusables.IsActivityActive, which MainActivity checks when
 * routing pushes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Net.Http;
using Android.Util;
using static ParentPlus_Android.ClassActivity;
using VelbeTix;
using VelbeTix.DataAccessLayer;
using System.Reflection;
using Microsoft.AppCenter.Crashes;

namespace ParentPlus_Android.Activities
{
    [Activity(Theme = "@style/MyTheme.NoActionBar")]
    public class ProgressReportsWebPage : AppCompatActivity
    {
        LinearLayout progressBar;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.progressReportsWebpage);
                // MainActivity reads this flag and routes pushes against the in-memory user
                // details without a new login.
                reusables.IsActivityActive = true;
                // This static value must be set before the activity starts; it is the full HTML of
                // the report, not a URL.
                string result = progressReportsResultValue;
                string MPName = Intent.GetStringExtra("MPName");
                Button btnClose = FindViewById<Button>(Resource.Id.btnClose);
                progressBar = FindViewById<LinearLayout>(Resource.Id.llprogress);
                TextView txt_header = FindViewById<TextView>(Resource.Id.txt_weblink_header);
                txt_header.Text = MPName;
                btnClose.Click += BtnClose_Click;

                WebView webview = FindViewById<WebView>(Resource.Id.progressreportlocator);
                webview.Settings.JavaScriptEnabled = true;
                webview.Settings.BuiltInZoomControls = true;
                webview.Settings.LoadWithOverviewMode = true;
                webview.Settings.UseWideViewPort = true;
                // With a null base URL, relative links inside the report HTML have no site to
                // resolve against.
                webview.LoadDataWithBaseURL(null, result, "text/html", "UTF-8", null);
                webview.SetWebViewClient(new HybridWebViewClient(progressBar));
                reusables.TimerReset(this);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            progressBar.Visibility = ViewStates.Visible;
            Finish();
        }
        protected override void OnStop()
        {
            base.OnStop();
            progressBar.Visibility = ViewStates.Gone;
        }
        /// <summary>
        /// Holds the overlay so that each finished page load hides it.
        /// </summary>
        public class HybridWebViewClient : WebViewClient
        {
            LinearLayout progressbar;
            public HybridWebViewClient(LinearLayout _progress)
            {
                progressbar = _progress;
            }
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }
            public override void OnPageFinished(WebView view, string url)
            {
                // This runs for every page that finishes loading, including links followed inside
                // the view, and each time it hides the overlay.
                progressbar.Visibility = ViewStates.Gone;
            }
        }
    }
}
