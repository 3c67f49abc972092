/*
 * Shows the schools linked to the signed-in user in a grid and switches the session to the one
 * picked. A tap, or a push notification that names a school, calls the account service for that
 * school's user details. The service answers through downloadComplete, which first checks the
 * account lock and then requests tab permissions. On that second answer it clears cached student
 * data, stores the new user's IDs in the shared CyteRix context and in shared preferences, and
 * opens HomeActivity. Service errors show an alert naming the school, and both Back and the logout
 * icon log the user out.
 */
using VelbeTix;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using static VelbeTix.CyteRix;
using Android.Support.V4.Content;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using Android.Webkit;
using Microsoft.AppCenter.Crashes;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.Support.V4.View;
using VelbeTix.DataAccessLayer;
using Android.Gms.Common;
using Newtonsoft.Json;
using System.Reflection;
using Android.Support.V4.Text;
using Android.Support.V4.App;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ParentPlus_Android
{
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]

    public class LoginToActivity : AppCompatActivity, VelbeTix.iCyteRixervice
    {
        LinearLayout progressBar;
        LinearLayout ll_MainLayout;
        /// <summary>
        /// Name of the school last requested; it is used only in the error alert text.
        /// </summary>
        string schoolName;
        ISharedPreferences prefs;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.SwitchSchoolLayout);
                reusables.IsActivityActive = true;
                ll_MainLayout = FindViewById<LinearLayout>(Resource.Id.ll_MainLayout);
                // The chooser starts hidden and is shown below only when no push notification
                // picks a school.
                ll_MainLayout.Visibility = ViewStates.Invisible;
                prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);


                reusables.isSwitchSchoolOptionVisible = true;

                DisplayMetrics dm = Resources.DisplayMetrics;
                // The screen height is stored on the singleton for SwitchSchoolAdapter, which
                // sizes each school box from it.
                VelbeTix.CyteRix.cyteRix().heightValue = (int)dm.HeightPixels;

                var listView = FindViewById<GridView>(Resource.Id.GridViewSwitchSchools);
                listView.Adapter = new SwitchSchoolAdapter(this);

                progressBar = FindViewById<LinearLayout>(Resource.Id.pro_CreateAccount);

                ImageView img_logout = FindViewById<ImageView>(Resource.Id.img_logout);
                img_logout.Click += Img_logout_Click;

                progressBar.Visibility = ViewStates.Invisible;

                if (reusables.isPushnotificationRecived == true)
                {
                    ll_MainLayout.Visibility = ViewStates.Invisible;
                    // The push notification's school code picks the account to open straight away;
                    // FindIndex gives -1 when no account matches, and then the chooser is shown.
                    int index = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.ToList().FindIndex(x => x.SchoolCode == reusables.pushDictionary["schoolCode"]);
                    if (index >= 0)
                    {
                        CallServiceMethod(index);
                    }
                    else
                    {
                        reusables.isPushnotificationRecived = false;
                        ll_MainLayout.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    ll_MainLayout.Visibility = ViewStates.Visible;
                }

                // A tap passes the grid position, which indexes the same UserAndSchoolDetails
                // array that the adapter copied.
                listView.ItemClick += (sender, args) =>
                {
                    CallServiceMethod(args.Position);
                };
                reusables.TimerReset(this);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts the switch to the school at the given position. With no network, no request is
        /// made; the progress bar is hidden and the network alert is shown instead.
        /// </summary>
        void CallServiceMethod(int position)
        {
            try
            {
                if (Common.isReachable() == true)
                {
                    progressBar.Visibility = ViewStates.Visible;

                    UserAndSchoolDetails[] schoolDetails = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails;
                    // The districtSchool tag makes the answer arrive in the first branch of
                    // downloadComplete.
                    VelbeTix.AccountService service = new VelbeTix.AccountService(VelbeTix.ServiceTag.districtSchool, this);
                    service.GetMobileAppUserDetails(schoolDetails[position].SchoolCode, schoolDetails[position].UserGuid);
                    // The name is kept for the text of ShowErrorAlert.
                    schoolName = schoolDetails[position].SchoolName;
                }
                else
                {
                    progressBar.Visibility = ViewStates.Invisible;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles both service answers in order: districtSchool first, then groupsPermission,
        /// which is requested only from the first branch.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag == VelbeTix.ServiceTag.districtSchool)
                {
                    // A locked account goes to LockAccountWebView and the push flag is cleared,
                    // and no permission request follows.
                    if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked == false)
                    {
                        if (Common.isReachable() == true)
                        {
                            VelbeTix.AccountService service = new VelbeTix.AccountService(VelbeTix.ServiceTag.groupsPermission, this);
                            service.getpermissionForTabs();
                        }
                        else
                        {
                            // Without network the chain stops here, leaving the user on the
                            // chooser with the network alert.
                            progressBar.Visibility = ViewStates.Invisible;
                            reusables.ShowNetworkAlertMessage(this);
                        }
                    }
                    else
                    {
                        reusables.navigate(this, "LockAccountWebView", "redirectto", 2);
                        reusables.isPushnotificationRecived = false;
                        return;
                    }
                }
                else if (tag == VelbeTix.ServiceTag.groupsPermission)
                {
                    UserLoginInfo userDetails1 = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                    // Only a CONTACT user with the parent app license goes on. Anyone else stays
                    // on the chooser, and only the progress bar is hidden.
                    if (userDetails1.UserType == "CONTACT" && VelbeTix.CyteRix.mobileContext.ParentMobileAppLicense == true)
                    {
                        // Values cached for the previous school and student are set to null or
                        // reset, and GC.Collect runs, before the new user's IDs are stored.
                        reusables.lastSeenStu = 0;
                        reusables.ShrtCutImg = 0;
                        reusables.LinkedFileStatus = null;
                        reusables.innitialized = false;
                        reusables.RegisteredSchool = "";
                        GC.Collect();
                        reusables.lastSeenStu = 0;
                        reusables.DirStaffImgs = null;
                        reusables.DirStudentImgs = null;
                        reusables.StudentCourseSkillInfo = null;
                        reusables.LinksInformation = null;
                        VelbeTix.CyteRix.cyteRix().student.sections = null;
                        VelbeTix.CyteRix.cyteRix().student.studentGrades = null;
                        VelbeTix.CyteRix.cyteRix().student.markingPeriods = null;
                        VelbeTix.CyteRix.cyteRix().student.periodAttendance = null;
                        VelbeTix.CyteRix.cyteRix().student.attendance = null;
                        VelbeTix.CyteRix.cyteRix().student.StudentDemographics = null;
                        VelbeTix.CyteRix.cyteRix().restrictionListInfo = null;
                        VelbeTix.CyteRix.cyteRix().student.dicsiplineDetainInfo = null;
                        VelbeTix.CyteRix.cyteRix().student.courseSkillInfo = null;
                        VelbeTix.CyteRix.cyteRix().student.studentGPAInfo = null;
                        VelbeTix.CyteRix.cyteRix().student.withdrawnCourses = null;
                        VelbeTix.CyteRix.cyteRix().student.markingReportCards = null;
                        reusables.markingReportCards = null;
                        reusables.ShrtCutImg = 0;
                        reusables.calcnt = "";
                        reusables.calTxt = "";
                        reusables.parentname = "";
                        reusables.gradevalidated = "fail";
                        reusables.isDemographics = false;
                        // The new user's record ID, GUID and user ID are written to the shared
                        // context object on the singleton.
                        VelbeTix.CyteRix.cyteRix().userContactInfo = userDetails1;
                        VelbeTix.CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                        VelbeTix.CyteRix.cyteRix().context.APRecordIdk = userDetails1.APRecordID;
                        VelbeTix.CyteRix.cyteRix().context.APRecordGUIDk = userDetails1.UserGUID;
                        VelbeTix.CyteRix.cyteRix().context.UserIdk = userDetails1.UserID;

                        // The login ID and school code are committed to SharedPreferencesData
                        // before HomeActivity opens.
                        ISharedPreferencesEditor prefEditor = prefs.Edit();
                        prefEditor.PutString("loginUserID", userDetails1.UserLoginID);
                        prefEditor.PutString("loginSchoolCode", userDetails1.SchoolCode);
                        prefEditor.Commit();
                        VelbeTix.CyteRix.cyteRix().UserNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                        VelbeTix.CyteRix.cyteRix().UserLoginIDForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserLoginID;
                        VelbeTix.CyteRix.cyteRix().SchoolDBNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.SchoolName;
                        reusables.isDemographics = false;
                        reusables.navigate(this, "HomeActivity", null, 0);
                    }
                    progressBar.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                // A failure in either branch also hides the progress bar before it is reported.
                progressBar.Visibility = ViewStates.Invisible;
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Both service failure callbacks lead to the same alert.
        /// </summary>
        public void socketError()
        {
            ShowErrorAlert();
        }

        public void error()
        {
            ShowErrorAlert();
        }

        /// <summary>
        /// On OK, a switch started by a push notification clears the push flag and reveals the
        /// chooser, which had stayed hidden. After a manual pick, the chooser is simply left in
        /// place for another try.
        /// </summary>
        private void ShowErrorAlert()
        {
            Android.Support.V7.App.AlertDialog.Builder dialog;
            try
            {
                progressBar.Visibility = ViewStates.Invisible;

                dialog = new Android.Support.V7.App.AlertDialog.Builder(this);
                dialog.SetTitle("Sorry!");
                dialog.SetMessage("Encountered a problem while switching to " + schoolName + ". Please select a school to continue.");
                dialog.SetCancelable(false);
                dialog.SetPositiveButton("OK", delegate
                {
                    dialog.Dispose();

                    if (reusables.isPushnotificationRecived == true)
                    {
                        reusables.isPushnotificationRecived = false;
                        ll_MainLayout.Visibility = ViewStates.Visible;
                    }
                });
                dialog.Show();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The logout icon takes the same path as the Back button.
        /// </summary>
        private void Img_logout_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Back does not return to the previous screen; it runs reusables.logoutPro with this
        /// activity.
        /// </summary>
        public override void OnBackPressed()
        {
            reusables.logoutPro(this);
        }

        /// <summary>
        /// This activity derives from AppCompatActivity, not BaseActivity, so it reports resume and
        /// pause to insightApplication itself.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            insightApplication.activityResumed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            insightApplication.activityPaused();
        }
    }
}
