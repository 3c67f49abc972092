/*
 * Registers a school by name and lists the schools already saved. OnCreate reads the saved names
 * through SchoolInfoDataLayer into the list. The button handler starts
 * AccountService.registerSchool with this screen as its delegate. AccountService answers through
 * one of the three iCyteRixervice callbacks, and each of them hides the progress bar first. The
 * name typed at click time is held in schoolName until downloadComplete saves it, so that callback
 * relies on a click having come before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Adds a school by its name. The schools already added on this device are listed below the
    /// form; a school the server accepts is stored and the parent goes on to sign in.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar")]
    public class AddSchoolActivity : Activity, iCyteRixervice
    {
        EditText txtSchoolName;
        LinearLayout progressBar;
        /// <summary>
        /// Trimmed name from the last click; downloadComplete saves this value, not whatever the
        /// text box holds by then.
        /// </summary>
        string schoolName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // Window features must be requested before SetContentView adds the content, so
                // these two calls cannot swap places.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.add_school);
                txtSchoolName = FindViewById<EditText>(Resource.Id.txtSchoolName);
                progressBar = FindViewById<LinearLayout>(Resource.Id.ll_progressbar);
                FindViewById<Button>(Resource.Id.btnAddSchool).Click += BtnAddSchool_Click;
                SchoolInfoDataLayer schoolInfo = new SchoolInfoDataLayer();
                // Gives one entry per saved school context, in store order; an empty store gives
                // an empty list.
                List<string> schools = schoolInfo.getSchoolContext().ToList().Select(x => x.schoolName).ToList();
                FindViewById<ListView>(Resource.Id.lstSchools).Adapter = new HomeScreenListAdapter(this, schools);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void BtnAddSchool_Click(object sender, EventArgs e)
        {
            // Trimming makes a name of only spaces count as empty.
            schoolName = txtSchoolName.Text.Trim();
            if (String.IsNullOrEmpty(schoolName))
            {
                reusables.ShowErrorMessage(this, "Alert", "Please enter your School Name");
            }
            else if (Common.isReachable())
            {
                progressBar.Visibility = ViewStates.Visible;
                // The Register tag comes back in downloadComplete, which acts only on that tag.
                AccountService accountService = new AccountService(ServiceTag.Register, this);
                accountService.registerSchool(schoolName);
            }
            else
            {
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                progressBar.Visibility = ViewStates.Gone;
                if (tag == ServiceTag.Register)
                {
                    SchoolInfoDataLayer schoolInfo = new SchoolInfoDataLayer();
                    // The entered name serves as both the database name and the display name of
                    // the saved school.
                    schoolInfo.AddSchoolContext(new MobileContext { schoolDBName = schoolName, schoolName = schoolName });
                    reusables.navigate(this, "LoginActivity");
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Invalid School Name.");
        }

        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Request timed out. Please try again.");
        }
    }
}
