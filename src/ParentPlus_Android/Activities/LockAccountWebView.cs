/*
 * Shows an account-locked message as HTML inside a WebView, then sends the user to a screen chosen
 * by the launching intent. The message comes from userAuthTokenPermissions when it is set,
 * otherwise from userDetailsInfo. When neither is set, the activity navigates straight to
 * HomeActivity. The close icon and Back both call NavigationScreen. The nested HybridWebViewClient
 * hides the progress layout when the page finishes loading.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Webkit;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelbeTix;
using VelbeTix.ServiceLayer;
using Android.Graphics;

namespace ParentPlus_Android.Activities
{
    [Activity(Theme = "@style/MyTheme.NoActionBar")]
    public class LockAccountWebView : AppCompatActivity
    {
        #region DataMembers
        ImageView img_Close;
        WebView webview;
        /// <summary>
        /// Holds the intent's "redirectto" extra: 1 goes to AddSchoolActivity, 2 to
        /// LoginToActivity, and any other value leaves the user here.
        /// </summary>
        int redirectpage;
        LinearLayout progressBar;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.LockAccountWebView);
            img_Close = FindViewById<ImageView>(Resource.Id.img_close);
            img_Close.Click += Img_Close_Click;
            webview = FindViewById<WebView>(Resource.Id.webView);
            // Defaults to 1 when the extra is missing, so the close action then leads to
            // AddSchoolActivity.
            redirectpage = Intent.GetIntExtra("redirectto", 1);
            progressBar = FindViewById<LinearLayout>(Resource.Id.ll_progressbar);
            webview.Settings.JavaScriptEnabled = true;
            webview.Settings.BuiltInZoomControls = true;
            webview.Settings.LoadWithOverviewMode = true;
            webview.Settings.UseWideViewPort = true;
            // userAuthTokenPermissions is checked first, so its AccountLockedCustomMessage wins
            // whenever both sources are set.
            if (VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions != null)
            {
                string LockStatus = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.AccountLockedCustomMessage;
                // The message string is loaded directly as UTF-8 HTML with no base URL, so the
                // content sets only the page markup.
                webview.LoadDataWithBaseURL(null, LockStatus, "text/html", "UTF-8", null);

                webview.SetWebViewClient(new HybridWebViewClient(progressBar));
            }
            else if (VelbeTix.CyteRix.cyteRix().userDetailsInfo != null)
            {
                string LockStatus = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.LockMessage;
                webview.LoadDataWithBaseURL(null, LockStatus, "text/html", "UTF-8", null);

                webview.SetWebViewClient(new HybridWebViewClient(progressBar));
            }
            else
            {
                reusables.navigate(this, "HomeActivity", null, 0);
            }
            reusables.TimerReset(this);
        }
        #region Events
        private void Img_Close_Click(object sender, EventArgs e)
        {
            NavigationScreen();
        }
        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }
        public void downloadComplete(ServiceTag tag)
        {
            reusables.TimerReset(this);
            // Only a Login result is acted on; it is handed to
            // BaseActivity.checkforfourparameters.
            if (tag == ServiceTag.Login)
            {
                BaseActivity.checkforfourparameters(this);
            }
        }
        public override void OnBackPressed()
        {
            NavigationScreen();
        }
        private void NavigationScreen()
        {
            try
            {
                // There is no else branch, so for values other than 1 and 2 neither the close icon
                // nor Back leaves the screen.
                if (redirectpage == 1)
                {
                    reusables.navigate(this, "AddSchoolActivity", null, 0);

                }
                else if (redirectpage == 2)
                {
                    reusables.navigate(this, "LoginToActivity", null, 0);

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        // This class handle loading your own custom web page inside a Webview component
        public class HybridWebViewClient : WebViewClient
        {
            #region DataMembers
            private LinearLayout progressbar;
            #endregion
            /// <summary>
            /// Keeps the progress layout passed in so OnPageFinished can hide it; the client holds
            /// no other state.
            /// </summary>
            public HybridWebViewClient(LinearLayout _progress)
            {
                progressbar = _progress;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }

            /// <summary>
            /// The base method is not called; the override's only effect is hiding the progress
            /// layout each time a page finishes.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                progressbar.Visibility = ViewStates.Gone;
            }
        }
    }
}
