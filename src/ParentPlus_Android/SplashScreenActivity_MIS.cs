/*
 * Splash launcher that decides where a user goes at startup. OnCreate registers App Center, checks
 * Google Play Services, creates the notification channel and reads two saved-login flags from
 * shared preferences. With a connection, a remembered and not logged-out session is checked
 * through AccountService, whose result comes back through this activity's iCyteRixervice callbacks
 * (downloadComplete, socketError, error). Without a connection, an error dialog's OK button loads
 * the cached user and opens HomeActivity, or opens login. Session data goes into the CyteRix
 * singleton and the static reusables flags, and the progress dialog shown in OnCreate is hidden
 * along the later branches.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelbeTix;
using VelbeTix.DataAccessLayer;
using Android;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Provider;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Reflection;


namespace ParentPlus_Android
{
    /// <summary>
    /// MainLauncher makes this the app's entry screen, and NoHistory keeps it off the back stack
    /// once another activity is started, so Back from login or home does not return here.
    /// </summary>
    [Activity(Theme = "@style/Theme.Splash.AlbeRio", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreenActivity_MIS : Activity, iCyteRixervice
    {
        /// <summary>
        /// Sent as the "schoolcode" extra on every LoginActivity_MIS intent this class starts.
        /// </summary>
        string SCHOOL_CODE = "pcalower";

       
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // The base call has to run before any other activity work, as Android requires of
                // OnCreate.
                base.OnCreate(bundle);
                // App Center analytics and crash reporting are started before the rest of startup.
                AppCenter.Start("<appcenter-app-secret>",
                typeof(Analytics), typeof(Crashes));
                if (Intent.Extras != null)
                {
                    foreach (var key in Intent.Extras.KeySet())
                    {
                        if (key != null)
                        {
                            string value = Intent.Extras.GetString(key);
                        }
                    }
                }
                // On a Play Services error the user cannot resolve, this calls Finish, but
                // OnCreate still runs the steps that follow.
                IsPlayServicesAvailable();
                // This runs on every launch. On versions before Oreo it returns at once.
                CreateNotificationChannel();

                // Both flags come from the private "SharedPreferencesData" file.
                ISharedPreferences p = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);

                // A missing key reads as false, so on a fresh install both flags are false and the
                // user goes to login.
                bool isCheckedOrNot = p.GetBoolean("UsernameKeepMe", false);
                bool isLogout = p.GetBoolean("UserLogout", false);
           
                if (Common.isReachable())
                {
                    // The dialog shown here stays up while the token is validated, and the service
                    // callbacks hide it.
                    reusables.ShowProgressDialog(this);
					// Automatic sign-in needs "keep me" set and no logout. For example, keep =
					// true with logout = true still goes to login.
					if (isCheckedOrNot && !isLogout)
					{
                        SharedPreferencesDataLayer uInfo = new SharedPreferencesDataLayer();
                        // A false result leads to the saved-session path and a true result to
                        // login. The offline path below uses the same mapping.
                        if (!uInfo.UpdateUserDeatailsInfo())
                        {
                            AccountService accountService = new AccountService(ServiceTag.Login, this);
                            // This activity is passed as the service callback. ServiceTag.Login is
                            // the tag downloadComplete looks for to handle this result.
                            accountService.ValidateMobileAuthToken();
                        }
                        else
						{
                            Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                            intent.PutExtra("schoolcode", SCHOOL_CODE);
                            // ClearTop removes any activities above an existing LoginActivity_MIS
                            // in the task instead of stacking a second one.
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                        }
                    }
                    else
					{                      
                        Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                        intent.PutExtra("schoolcode", SCHOOL_CODE);
                        intent.SetFlags(ActivityFlags.ClearTop);
                        StartActivity(intent);
                    }
                }
                else
				{
                    // Offline branch. The dialog cannot be cancelled, so navigation happens only
                    // when the user presses OK.
                    Android.App.AlertDialog.Builder AlertDialog = new Android.App.AlertDialog.Builder(this);
                    AlertDialog.SetTitle("Error");
                    AlertDialog.SetMessage(CyteRix.ErrrorMessage);
                    AlertDialog.SetCancelable(false);                    
                    AlertDialog.SetPositiveButton("OK", delegate
                    {
                        // Same decision as the online branch, but no token check is possible, so
                        // the cached user details are used as they are.
                        if (isCheckedOrNot && !isLogout)
                        {
                            // Skip Login Service

                            SharedPreferencesDataLayer uInfo = new SharedPreferencesDataLayer();

                            if (!uInfo.UpdateUserDeatailsInfo())
                            {
                                // Assingning offline userlogininformation to CyteRix user global userlogininfo.
                                UserLoginInfo userinfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;

                                // Current Login User info.
                                CyteRix.cyteRix().userContactInfo = userinfo;

                                // Cleared so the dashboard info is treated as not yet loaded for
                                // this session.
                                CyteRix.cyteRix().isDashboardInfoServiceCalled = false;

                                // The three context ids are copied only when a context object
                                // exists.
                                if (CyteRix.cyteRix().context != null)
                                {
                                    CyteRix.cyteRix().context.APRecordId = userinfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUID = userinfo.UserGUID;
                                    CyteRix.cyteRix().context.UserId = userinfo.UserID;
                                }
                                // These three *ForInsights values copy the name, login id and
                                // school from the chosen user.
                                CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;

                                // This is for checking if the user has more than one school to login with.
                                if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                {
                                    reusables.isSwitchSchoolOptionVisible = true;
                                }
                                else
                                {
                                    reusables.isSwitchSchoolOptionVisible = false;
                                }

                                reusables.HideProgressDialog();

                                // Set before navigate so the flag is already true when
                                // HomeActivity opens.
                                reusables.isFromSplash = true;
                                reusables.navigate(this, "HomeActivity");
                            }
							else
							{
                                Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                                intent.PutExtra("schoolcode", SCHOOL_CODE);
                                intent.SetFlags(ActivityFlags.ClearTop);
                                StartActivity(intent);
                            }
                        }
                        else
						{
                            Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                            intent.PutExtra("schoolcode", SCHOOL_CODE);
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                        }
                    });
                    // IsFinishing is checked because showing a dialog on a finishing activity can
                    // fail. For example, Finish may already have been called by
                    // IsPlayServicesAvailable.
                    if (!IsFinishing) 
                    {
                        reusables.HideProgressDialog();
                        AlertDialog.Show();
                    } 
                    
                }
            }
            catch(Exception ex)
            {
                // Any startup exception is reported with the class and method name and is not
                // rethrown.
                reusables.generalInsight(ex, this.GetType().Name,MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// Handles the service result by tag. A Login result is checked against the token
        /// permissions, User_Auth_T goes to login, and any other tag hides the progress dialog and
        /// goes to login.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                if (tag == ServiceTag.Login)
                {
                    // The session is used only when the permissions exist and TokenStatus is true.
                    // If the permissions are null, reading IsPasswordChanged in the else branch
                    // throws, and the outer catch opens login.
                    if (CyteRix.cyteRix().userAuthTokenPermissions != null && CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus)
                    {
                        try
                        {
                            // A locked account goes to LockAccountWebView instead of home.
                            if (!(CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked))
                            {
                                // Home needs both a CONTACT user type and the parent app license.
                                // Otherwise this branch only hides the progress dialog below.
                                UserLoginInfo userinfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;

                                // Allow login only if the parent app is licensed.
                                if (userinfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                                {
                                    // Current Login User info.
                                    CyteRix.cyteRix().userContactInfo = userinfo;

                                    CyteRix.cyteRix().isDashboardInfoServiceCalled = false;

                                    // Unlike the offline branch, the context is used here without
                                    // a null check, so a null context throws into the inner catch,
                                    // which opens login.
                                    CyteRix.cyteRix().context.APRecordId = userinfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUID = userinfo.UserGUID;
                                    CyteRix.cyteRix().context.UserId = userinfo.UserID;
                                    CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                    CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;

                                    // This is for checking if the user has more than one school to login with.
                                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                    {
                                        reusables.isSwitchSchoolOptionVisible = true;
                                    }
                                    else
                                    {
                                        reusables.isSwitchSchoolOptionVisible = false;
                                    }

                                    reusables.isFromSplash = true;
                                    reusables.navigate(this, "HomeActivity");
                                }
                                reusables.HideProgressDialog();
                            }
                            else
                            {
                                // Passes the extra "fromsplash" with value 1, and the dialog is
                                // hidden after navigation is started.
                                reusables.navigate(this, "LockAccountWebView","fromsplash", 1);
                                 reusables.HideProgressDialog();
                            }
                        }                               
                        catch (Exception ex)
                        {
                            // Any failure while applying the validated session hides the dialog,
                            // reports the error and falls back to login.
                            reusables.HideProgressDialog();
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                            Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                            intent.PutExtra("schoolcode", SCHOOL_CODE);
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                        }
                    }
                    else
                    {
                        reusables.HideProgressDialog();
                        // The alert text depends on the reason the token failed: a changed
                        // password, or otherwise the message for a version change.
                        int messageId = CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.UserAuthFailureMessagePasswordChanged : Resource.String.UserAuthFailureMessageDueToVersionChange;
                        Android.App.AlertDialog.Builder AlertDialog = new Android.App.AlertDialog.Builder(this);
                        AlertDialog.SetTitle("Alert");
                        AlertDialog.SetMessage(messageId);
                        AlertDialog.SetCancelable(false);
                        AlertDialog.SetPositiveButton("OK", delegate
                        {
                            Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                            intent.PutExtra("schoolcode", SCHOOL_CODE);
                            intent.SetFlags(ActivityFlags.ClearTop);
                            StartActivity(intent);
                        });
                        AlertDialog.Show();
                    }

                }
                else if (tag == ServiceTag.User_Auth_T)
                {
                    // A User_Auth_T result goes straight to login.
                    Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                    intent.PutExtra("schoolcode", SCHOOL_CODE);
                    intent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent);
                }
                else
                {
                    // Any other tag hides the progress dialog and opens login.
                    reusables.HideProgressDialog();
                    Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                    intent.PutExtra("schoolcode", SCHOOL_CODE);
                    intent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                // Failures anywhere in this handler are reported and end on the login screen.
                reusables.HideProgressDialog();
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name); 
                Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                intent.PutExtra("schoolcode", SCHOOL_CODE);
                intent.SetFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            }
        }
        /// <summary>
        /// Callback for a timed-out request. The user is told and then sent to login.
        /// </summary>
        public void socketError()
        {
            // Showing Socket Error Alert...
            ShowErrorAndOpenLogin("Request timed out. Please try again.");

        }
        /// <summary>
        /// Callback for a failed service call, which also ends on the login screen.
        /// </summary>
        public void error()
        {
            // Showing an Error Alert...
            ShowErrorAndOpenLogin("Encountered fault while fetching data. Please try again.");

        }
        /// <summary>
        /// Hides the progress dialog, then shows an alert that cannot be cancelled and whose OK
        /// button opens login. The alert is skipped while the activity is finishing, which avoids
        /// showing a window on a closing activity.
        /// </summary>
        private void ShowErrorAndOpenLogin(string message)
        {
            reusables.HideProgressDialog();
            Android.App.AlertDialog.Builder AlertDialog = new Android.App.AlertDialog.Builder(this);
            AlertDialog.SetTitle("Alert");
            AlertDialog.SetMessage(message);
            AlertDialog.SetCancelable(false);
            AlertDialog.SetPositiveButton("OK", delegate
            {
                Intent intent = new Intent(this, typeof(LoginActivity_MIS));
                intent.PutExtra("schoolcode", SCHOOL_CODE);
                intent.SetFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            });
            if (!IsFinishing)
            {
                AlertDialog.Show();
            }
        }
        /// <summary>
        /// Returns true only for ConnectionResult.Success. Any other code returns false, and when
        /// Play Services reports that the user cannot resolve the error, the activity is also
        /// finished. Resolvable errors return false without prompting the user.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Finish();
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        private void CreateNotificationChannel()
        {
            // Notification channels are new as of "Oreo".
            // There is no need to create a notification channel on older versions of Android.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            // The channel id is reused as the visible channel name, with an empty description and
            // Default importance.
            var channelId = reusables.ChannelId;
            var channelName = channelId;
            var channelDescription = string.Empty;
            var channel = new NotificationChannel(channelId, channelName, NotificationImportance.Default)
            {
                Description = channelDescription
            };

            // Calling this on each launch is harmless, because creating a channel with an existing
            // id does not add a duplicate.
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

    }
}
