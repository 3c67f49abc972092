/*
 * Sends a password-reset request for a user name at a school. The school name arrives as the
 * "schoolName" intent extra and goes unchanged to AccountService.forgotPassword, along with the
 * trimmed user name. AccountService reports back through the iCyteRixervice callbacks, and each of
 * them hides the progress bar. downloadComplete shows whatever text forgetPassErrStr holds,
 * whether it reads as success or failure.
 */
using System;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Asks the server to e-mail password-reset instructions for a user name, and shows the answer
    /// AccountService leaves in student.forgetPassErrStr.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar")]
    public class ForgotActivity : Activity, iCyteRixervice
    {
        EditText txtUsername;
        LinearLayout progressBar;
        string schoolName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.forgot_password);
                // This is null when the starting intent carries no such extra; it is sent on as it
                // is.
                schoolName = Intent.GetStringExtra("schoolName");
                txtUsername = FindViewById<EditText>(Resource.Id.txtForgotUsername);
                progressBar = FindViewById<LinearLayout>(Resource.Id.ll_progressbar);
                FindViewById<Button>(Resource.Id.btnForgotSubmit).Click += BtnSubmit_Click;
                FindViewById<Button>(Resource.Id.btnForgotCancel).Click += (sender, e) => Finish();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void BtnSubmit_Click(object sender, EventArgs e)
        {
            // Trimming makes a name of only spaces count as empty; the same trimmed value is what
            // gets sent.
            if (String.IsNullOrEmpty(txtUsername.Text.Trim()))
            {
                reusables.ShowErrorMessage(this, "Alert", "Please enter your User Name");
            }
            else if (Common.isReachable())
            {
                // Stays visible until one of the three callbacks hides it.
                progressBar.Visibility = ViewStates.Visible;
                // The ForgetPassword tag comes back in downloadComplete, which acts only on that
                // tag.
                AccountService accountService = new AccountService(ServiceTag.ForgetPassword, this);
                accountService.forgotPassword(txtUsername.Text.Trim(), schoolName);
            }
            else
            {
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        public void downloadComplete(ServiceTag tag)
        {
            progressBar.Visibility = ViewStates.Gone;
            if (tag == ServiceTag.ForgetPassword)
            {
                reusables.ShowErrorMessage(this, "Alert", CyteRix.cyteRix().student.forgetPassErrStr);
            }
        }

        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "An error occurred while processing your request. Please try again later.");
        }

        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Request timed out. Please try again.");
        }
    }
}
