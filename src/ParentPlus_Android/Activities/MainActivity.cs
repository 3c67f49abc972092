/*
 * Acts as the launch screen and decides where the user goes next. OnCreate stores any push payload
 * passed in the intent, checks Play Services and creates the notification channel. It then routes
 * on two things: the saved "keep me" and logout flags, and whether the network is reachable. If
 * the network is reachable and the user is remembered, AccountService validates the auth token,
 * and the answer comes back through downloadComplete, or through error or socketError. Both the
 * online and offline paths copy the stored login info into the shared cyteRix() state. The
 * push-routing methods compare the push's userName and schoolCode with the logged-in user to pick
 * HomeActivity, SwitchSchoolActivity or AddSchoolActivity. Most failures are logged through
 * reusables.generalInsight and fall back to AddSchoolActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using System;
using Android.Gms.Common;
using static VelbeTix.CyteRix;
using VelbeTix;
using Firebase.Messaging;
using Android.Util;
using VelbeTix.DataAccessLayer;
using Android.Support.V4.App;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Views;
using static Android.Widget.AdapterView;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;
using System.Reflection;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter;
using Android.Webkit;
using Android.Gms.Common.Apis;
using Newtonsoft.Json;

namespace ParentPlus_Android.Activities
{
    /// <summary>
    /// Because the activity handles Orientation and ScreenSize changes itself and is locked to
    /// portrait, such changes do not recreate it, so the routing and the token call in OnCreate do
    /// not run again.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar",ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize,ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity,iCyteRixervice
    {
        /// <summary>
        /// Holds the "fromPage" intent extra; the value "fromNotification" marks a launch from a
        /// tapped push notification.
        /// </summary>
        string frompage;
        /// <summary>
        /// Assigned in OnCreate and read later by the offline OK handler and by
        /// PushNotificationNavigationForNonkeepMeUser, so those paths rely on OnCreate having run
        /// first.
        /// </summary>
        ISharedPreferences prefs;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // No layout is ever set on this activity; it only shows the progress dialog and
                // alerts before handing off to another screen.
                RequestWindowFeature(WindowFeatures.NoTitle);
                if (Intent.Extras != null)
                {
                    foreach (var key in Intent.Extras.KeySet())
                    {
                        if (key != null)
                        {
                            var value = Intent.Extras.GetString(key);
                        }
                    }
                }
                frompage = Intent.GetStringExtra("fromPage");
                // The push payload arrives as a JSON string in "pushData". It is parsed into a
                // string dictionary in reusables.pushDictionary, where both push-routing methods
                // read it, and the received flag tells later steps that a push is pending.
                if (frompage == "fromNotification")
                {
                    reusables.isPushnotificationRecived = true;
                    reusables.pushDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(Intent.GetStringExtra("pushData"));
                }
                // The return value is ignored here. The call only has an effect when the error
                // cannot be resolved by the user, in which case it calls Finish.
                IsPlayServicesAvailable();
                CreateNotificationChannel();
                prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                // The auto-login path needs "UsernameKeepMe" true and "UserLogout" false. For
                // example, keep-me true with logout true is routed like a user who is not
                // remembered.
                bool isCheckedOrNot = prefs.GetBoolean("UsernameKeepMe", false);
                bool isLogout = prefs.GetBoolean("UserLogout", false);
                if (Common.isReachable())
                {
                    // This dialog is hidden later by downloadComplete, by ShowErrorMessage, before
                    // the offline alert, or in OnStop.
                    reusables.ShowProgressDialog(this);
                    if (isCheckedOrNot && !isLogout)
                    {
                        SharedPreferencesDataLayer SPDatalayer = new SharedPreferencesDataLayer();
                        // When this returns false, the code goes on to read the saved user details
                        // from cyteRix().userDetailsInfo, so false appears to mean those
                        // details are present.
                        bool isUpdateUserdetailsinfo = SPDatalayer.UpdateUserDeatailsInfo();
                        if (isUpdateUserdetailsinfo == false)
                        {
                            AccountService accountservice = new AccountService(ServiceTag.Login, this);
                            // The activity passes itself with ServiceTag.Login, and
                            // downloadComplete acts on the result only when it receives that tag.
                            accountservice.ValidateMobileAuthToken();
                        }
                        else
                        {
                            StartActivity(typeof(AddSchoolActivity));
                        }
                    }
                    else if (reusables.nonKeepMeForPushNotification || reusables.IsActivityActive)
                    {
                        CheckingPushNotificationValidation();
                    }
                    else
                    {
                        // Otherwise the method only decides whether the pending push should be
                        // kept, then opens AddSchoolActivity.
                        PushNotificationNavigationForNonkeepMeUser();
                    }
                }
                else
                {
                    // Offline path: the alert cannot be cancelled, so the user must press OK, and
                    // all routing from here happens inside that handler.
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetTitle("Error");
                    alert.SetMessage(VelbeTix.CyteRix.ErrrorMessage);
                    alert.SetCancelable(false);
                    alert.SetPositiveButton("OK", (a, c) =>
                    {
                        // Copies the same fields as the success path of downloadComplete, but
                        // without token validation or the CONTACT and licence checks. It also
                        // writes the login ID and school code to preferences.
                        if (isCheckedOrNot && !isLogout)
                        {
                            SharedPreferencesDataLayer SPDatalayer = new SharedPreferencesDataLayer();
                            bool isUpdateUserdetailsinfo = SPDatalayer.UpdateUserDeatailsInfo();
                            if (isUpdateUserdetailsinfo == false)
                            {
                                UserLoginInfo userloginfo = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                VelbeTix.CyteRix.cyteRix().userContactInfo = userloginfo;
                                VelbeTix.CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                                VelbeTix.CyteRix.cyteRix().context.APRecordIdk__BackingField = userloginfo.APRecordID;
                                VelbeTix.CyteRix.cyteRix().context.APRecordGUIDk__BackingField = userloginfo.UserGUID;
                                VelbeTix.CyteRix.cyteRix().context.UserIdk__BackingField = userloginfo.UserID;
                                // These two saved values are what
                                // PushNotificationNavigationForNonkeepMeUser later compares with a
                                // push's userName and schoolCode.
                                ISharedPreferencesEditor prefsedit = prefs.Edit();
                                prefsedit.PutString("loginUserID", userloginfo.UserLoginID);
                                prefsedit.PutString("loginSchoolCode", userloginfo.SchoolCode);
                                prefsedit.Commit();

                                VelbeTix.CyteRix.cyteRix().UserNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                                VelbeTix.CyteRix.cyteRix().UserLoginIDForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserLoginID;
                                VelbeTix.CyteRix.cyteRix().SchoolDBNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.SchoolName;
                                // More than one user-and-school entry turns on the switch-school
                                // option. For example, Length 2 gives true and Length 1 gives
                                // false.
                                if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                {
                                    reusables.isSwitchSchoolOptionVisible = true;
                                }
                                else
                                {
                                    reusables.isSwitchSchoolOptionVisible = false;
                                }
                                reusables.isFromSplash = true;
                                if (reusables.isPushnotificationRecived)
                                {
                                    CheckingPushNotificationValidation();
                                }
                                else
                                {
                                    reusables.navigate(this, "HomeActivity", null, 0);
                                }
                            }
                            else
                            {
                                if (reusables.nonKeepMeForPushNotification)
                                {
                                    CheckingPushNotificationValidation();
                                }
                                else
                                {
                                    PushNotificationNavigationForNonkeepMeUser();
                                }
                            }

                        }
                        else
                        {
                            if (reusables.nonKeepMeForPushNotification)
                            {
                                CheckingPushNotificationValidation();
                            }
                            else
                            {
                                PushNotificationNavigationForNonkeepMeUser();
                            }
                        }
                    });
                    // The dialog is shown only while the activity is not finishing, because
                    // showing a dialog for a finishing activity can throw.
                    if (!IsFinishing)
                    {
                        reusables.HideProgressDialog();
                        alert.Show();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception during startup routing is logged, and the user is sent to
                // AddSchoolActivity.
                reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                StartActivity(typeof(AddSchoolActivity));
            }
        }
        /// <summary>
        /// Handles the service result. For the Login tag with a valid token, the account is then
        /// checked for a lock, then for a CONTACT user type with the parent licence, and finally
        /// the user is routed. An invalid token shows an alert whose OK opens AddSchoolActivity,
        /// and any other tag goes straight to AddSchoolActivity.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                if(tag== ServiceTag.Login)
                {
                    if(cyteRix().userAuthTokenPermissions!= null && cyteRix().userAuthTokenPermissions.TokenStatus == true)
                    {
                        try
                        {
                            // A locked account is sent to LockAccountWebView with "fromsplash"
                            // instead of being logged in.
                            if (cyteRix().userAuthTokenPermissions.IsAccountLocked != true)
                            {
                                UserLoginInfo userloginfo = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                // A user who is not a CONTACT, or has no ParentMobileAppLicense,
                                // gets no navigation; only the progress dialog is hidden.
                                if (userloginfo.UserType == "CONTACT" && mobileContext.ParentMobileAppLicense==true)
                                {
                                    // Puts the user's record ID, GUID and user ID into the shared
                                    // context and clears isDashboardInfoServiceCalled before any
                                    // later screen runs.
                                    VelbeTix.CyteRix.cyteRix().userContactInfo = userloginfo;
                                    VelbeTix.CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                                    VelbeTix.CyteRix.cyteRix().context.APRecordIdk__BackingField = userloginfo.APRecordID;
                                    VelbeTix.CyteRix.cyteRix().context.APRecordGUIDk__BackingField = userloginfo.UserGUID;
                                    VelbeTix.CyteRix.cyteRix().context.UserIdk__BackingField = userloginfo.UserID;

                                    VelbeTix.CyteRix.cyteRix().UserNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                                    VelbeTix.CyteRix.cyteRix().UserLoginIDForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    VelbeTix.CyteRix.cyteRix().SchoolDBNameForInsights = VelbeTix.CyteRix.cyteRix().userContactInfo.SchoolName;
                                    if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                    {
                                        reusables.isSwitchSchoolOptionVisible = true;
                                    }
                                    else
                                    {
                                        reusables.isSwitchSchoolOptionVisible = false;
                                    }
                                    reusables.isFromSplash = true;
                                    // A pending push goes through validation to pick a screen;
                                    // without one the user lands on HomeActivity.
                                    if (reusables.isPushnotificationRecived)
                                    {
                                        CheckingPushNotificationValidation();
                                    }
                                    else
                                    {
                                        reusables.navigate(this, "HomeActivity", null, 0);
                                    }
                                }
                                else
                                {
                                    reusables.HideProgressDialog();
                                }
                            }
                            else
                            {
                                reusables.navigate(this, "LockAccountWebView", "fromsplash", 1);
                                reusables.HideProgressDialog();
                            }
                        }
                        catch (Exception e)
                        {
                            reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                            StartActivity(typeof(AddSchoolActivity));
                        }
                    }
                    else
                    {
                        reusables.HideProgressDialog();
                        // The alert text depends on IsPasswordChanged: true gives PasswordExpired,
                        // false gives PasswordCannotBeValidated.
                        int msg = VelbeTix.CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.PasswordExpired : Resource.String.PasswordCannotBeValidated;
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                        alert.SetTitle("Alert");
                        alert.SetMessage(msg);
                        alert.SetCancelable(false);
                        alert.SetPositiveButton("OK", (a, c) =>
                        {
                            StartActivity(typeof(AddSchoolActivity));
                            return;

                        });
                        alert.Show();
                    }
                }
                else
                {
                    StartActivity(typeof(AddSchoolActivity));
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                StartActivity(typeof(AddSchoolActivity));
            }
        }
        /// <summary>
        /// Keeps or clears the pending-push flag for a user who will have to sign in, and in every
        /// case ends on AddSchoolActivity. Indexing a missing "userName" or "schoolCode" key throws
        /// KeyNotFoundException, which the catch handles by clearing the flag.
        /// </summary>
        void PushNotificationNavigationForNonkeepMeUser()
        {
            try
            {
                if (reusables.pushDictionary != null && !string.IsNullOrEmpty(reusables.pushDictionary["userName"]) && !string.IsNullOrEmpty(reusables.pushDictionary["schoolCode"]))
                {
                    string userName = reusables.pushDictionary["userName"];
                    string schoolCode = reusables.pushDictionary["schoolCode"];
                    if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(schoolCode))
                    {
                        string loginUserId = prefs.GetString("loginUserID", "");
                        string loginSchoolCode = prefs.GetString("loginSchoolCode", "");
                        // A missing preference is normalized to an empty string so that ToLower
                        // below never runs on null.
                        loginUserId = string.IsNullOrEmpty(loginUserId) ? "" : loginUserId;
                        loginSchoolCode = string.IsNullOrEmpty(loginSchoolCode) ? "" : loginSchoolCode;
                        // The flag is cleared only when both values differ. For example, a push
                        // for "ABC"/"S1" with saved "abc"/"S2" matches on the name, ignoring case,
                        // so the flag stays set.
                        if (userName.ToLower() != loginUserId.ToLower() && schoolCode != loginSchoolCode)
                        {
                            reusables.isPushnotificationRecived = false;
                        }

                    }
                    else
                    {
                        reusables.isPushnotificationRecived = false;
                    }
                }
                else
                {
                    reusables.isPushnotificationRecived = false;
                }
                StartActivity(typeof(AddSchoolActivity));
            }
            catch (Exception e)
            {
                reusables.isPushnotificationRecived = false;
                reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                StartActivity(typeof(AddSchoolActivity));
            }
        }
        /// <summary>
        /// Picks the landing screen for a pending push. The payload needs non-empty catType,
        /// pushId, schoolCode and userName, and a pushId above 0; an invalid payload or a different
        /// user falls through to Navigation.
        /// </summary>
        void CheckingPushNotificationValidation()
        {
            try
            {
                if (reusables.pushDictionary != null && !string.IsNullOrEmpty(reusables.pushDictionary["catType"]) && !string.IsNullOrEmpty(reusables.pushDictionary["pushId"]) && !string.IsNullOrEmpty(reusables.pushDictionary["schoolCode"]) && !string.IsNullOrEmpty(reusables.pushDictionary["userName"]))
                {
                    string catType = reusables.pushDictionary["catType"];
                    string pushId = reusables.pushDictionary["pushId"];
                    string schoolCode = reusables.pushDictionary["schoolCode"];
                    string userName = reusables.pushDictionary["userName"];
                    // Convert.ToInt32 throws on a non-numeric pushId. The catch logs the error and
                    // opens AddSchoolActivity.
                    if (!string.IsNullOrEmpty(schoolCode) && !string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(catType) && !string.IsNullOrEmpty(pushId) && Convert.ToInt32(pushId) > 0)
                    {
                        string loginUserId = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID;
                        string loginSchoolCode = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode;
                        // Normalized to an empty string so that the comparisons below never call
                        // ToLower on null.
                        loginUserId = string.IsNullOrEmpty(loginUserId) ? "" : loginUserId;
                        loginSchoolCode = string.IsNullOrEmpty(loginSchoolCode) ? "" : loginSchoolCode;
                        // Same user and same school leads straight to HomeActivity. For the same
                        // user at a different school, the outcome depends on how many accounts the
                        // user has and on their school codes.
                        if (userName.ToLower() == loginUserId.ToLower() && schoolCode == loginSchoolCode)
                        {
                            reusables.navigate(this, "HomeActivity", null, 0);
                        }
                        else if (userName.ToLower() == loginUserId.ToLower())
                        {

                            var userAndSchoolDetails = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails;
                            if (userAndSchoolDetails.Length > 1)
                            {
                                var firstUserDetails = userAndSchoolDetails.First();
                                // If every entry shares one school code, switching would not
                                // change the school, so Navigation decides instead.
                                bool isAllSchoolCodesSame = userAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode);
                                if (!isAllSchoolCodesSame)
                                {
                                    // SwitchSchoolActivity opens only when one of the user's
                                    // entries has the push's school code; otherwise Navigation
                                    // decides.
                                    var selectedUserDetails = userAndSchoolDetails.FirstOrDefault(x => x.SchoolCode == schoolCode);
                                    if (selectedUserDetails != null)
                                    {
                                        reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                                    }
                                    else
                                    {
                                        Navigation();
                                    }
                                }
                                else
                                {
                                    Navigation();
                                }
                            }
                            else
                            {
                                reusables.navigate(this, "HomeActivity", null, 0);
                            }
                        }
                        else
                        {
                            Navigation();
                        }
                    }
                    else
                    {
                        Navigation();
                    }
                }
                else
                {
                    Navigation();
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                StartActivity(typeof(AddSchoolActivity));
            }
        }
        /// <summary>
        /// More than one user-and-school entry leads to SwitchSchoolActivity; otherwise the user
        /// goes to HomeActivity.
        /// </summary>
        void Navigation()
        {
            if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
            {
                reusables.navigate(this, "SwitchSchoolActivity", null, 0);
            }
            else
            {
                reusables.navigate(this, "HomeActivity", null, 0);
            }
        }
        /// <summary>
        /// Returns true only on ConnectionResult.Success. A resolvable error returns false without
        /// prompting, and a non-resolvable one also finishes the activity.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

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
        void CreateNotificationChannel()
        {
            // Notification channels are new in API 26 (and not a part of the support library). There is no need to create a notification channel on older versions of Android.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            // The channel ID comes from reusables.ChannelId. Max importance, vibration and badges
            // apply to every notification posted on this channel.
            var channel = new NotificationChannel(reusables.ChannelId,
                reusables.ChannelName, NotificationImportance.Max)
            {
                Description = "description"
            };

            channel.EnableVibration(true);
            channel.SetShowBadge(true);

            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
        /// <summary>
        /// Both service failure callbacks show the same non-cancelable alert, whose OK opens
        /// AddSchoolActivity.
        /// </summary>
        public void error()
        {
            ShowErrorMessage();
        }

        public void socketError()
        {
            ShowErrorMessage();
        }
        void ShowErrorMessage()
        {
            try
            {
                reusables.HideProgressDialog();
                if (this != null)
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetTitle("Alert");
                    alert.SetMessage(Resource.String.ServiceError);
                    alert.SetCancelable(false);
                    alert.SetPositiveButton("OK", (a, c) =>
                    {
                        StartActivity(typeof(AddSchoolActivity));
                        return;
                    });
                    if (!IsFinishing)
                    {
                        alert.Show();
                    }
                }
            }
            catch (Exception e)
            {
                reusables.HideProgressDialog();
                reusables.generalInsight(e, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hides the progress dialog when another screen covers this one, so it is not left
        /// showing.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            reusables.HideProgressDialog();
        }
        /// <summary>
        /// FinishAffinity also finishes the activities below this one in the task, so pressing Back
        /// here exits the app instead of returning to an earlier screen.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            FinishAffinity();
        }
    }
}
