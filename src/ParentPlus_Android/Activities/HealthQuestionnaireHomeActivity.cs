/*
 * Shows the health questionnaire's guidelines text and is the entry point to the questionnaire
 * itself. The guidelines come from the health result already cached on CyteRix, so the screen
 * sends no request of its own. Tapping the start label opens HealthQuestionnaireMainActivity, and
 * tapping the policy row opens a URL in another app. Back is disabled, so those two taps are the
 * only ways forward. Any exception during setup or the link tap is passed to
 * reusables.generalInsight and not rethrown.
 */
using System;
using VelbeTix.ServiceLayer;
using VelbeTix;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V4.View;
using ActionBar = Android.Support.V7.App.ActionBar;
using ParentPlus_Android.Model;
using ParentPlus_Android.Adapter;
using Android.Gms.Common.Apis;

namespace ParentPlus_Android.Activities
{
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HealthQuestionnaireHomeActivity : AppCompatActivity
    {
        #region DataMembers
        TextView tv_mainContent;
        #endregion
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.Activity_healthQuestionnaireHome);
                TextView tv_start = FindViewById<TextView>(Resource.Id.tv_start);
                tv_mainContent = FindViewById<TextView>(Resource.Id.tv_maincontent);
                // The guidelines text comes from the health result already held by CyteRix;
                // this screen makes no request of its own.
                tv_mainContent.Text = VelbeTix.CyteRix.cyteRix().healthResult.Guidelines;
                // Start only pushes the main questionnaire screen; no data is passed in the intent
                // because that screen reads the same cached health result.
                tv_start.Click += Tv_start_Click;
                // The ll_newpolicy row is wired to Ll_guidelines_Click, which opens the privacy
                // policy URL rather than showing the guidelines.
                FindViewById<LinearLayout>(Resource.Id.ll_newpolicy).Click += Ll_guidelines_Click;
                // TextView.JustificationMode exists only from API 26, so older devices keep the
                // default left-aligned text.
                if ((int)Build.VERSION.SdkInt >= 26)
                {
                    tv_mainContent.JustificationMode = Android.Text.JustificationMode.InterWord;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private void Ll_guidelines_Click(object sender, EventArgs e)
        {
            try
            {
                // The URL is read from the app_privacypolicyURL string resource. An ActionView
                // intent lets the system choose an app, such as a browser, to display it.
                var uri = Android.Net.Uri.Parse(Resources.GetString(Resource.String.app_privacypolicyURL));
                var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Tv_start_Click(object sender, EventArgs e)
        {
            StartActivity(typeof(HealthQuestionnaireMainActivity));
        }
        /// <summary>
        /// An empty override without a base call swallows the Back key, so the user cannot return
        /// to the previous screen from here.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
