/*
 * Runs a settings screen that shows which app login method is active and lets the user turn push
 * notifications on or off. OnCreate wires the views and handlers, then asks AccountService for
 * push permission. The reply reaches downloadComplete, which either enables the switch and sets it
 * from the stored PushNotifyPref flag or greys it out. Turning the switch on checks the system
 * notification setting and, if allowed, registers the device on a background task; turning it off
 * deregisters it. Both tasks return to the UI thread through RunOnUiThread, keep the push identity
 * in shared preferences and update preference rows through SchoolInfoDataLayer.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Android.Views;
using Android.Content.PM;
using Android.Content;
using Android.Support.V4.App;
using Android.Net;
using System.Threading.Tasks;
using VelbeTix;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Webkit;
using Microsoft.AppCenter.Crashes;
using System.Net.Http;
using Android.Net.Http;

namespace ParentPlus_Android.Activities
{
    /// <summary>
    /// Locked to portrait, and it handles keyboard-hidden and screen-size changes itself instead of
    /// being recreated, so the background register and deregister tasks update the same instance
    /// that started them.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsActivity : AppCompatActivity, iCyteRixervice
    {
        private ImageView img_Close;
        private Switch notificationSwitch;
        /// <summary>
        /// Opened in OnCreate on the "SharedPreferencesData" file. It holds the login-method flags,
        /// the push installation GUID, the device token and the user, school and district codes
        /// used at registration. Background tasks read it, and their edits are committed inside
        /// RunOnUiThread.
        /// </summary>
        private ISharedPreferences prefs;
        private TextView tv_enableNotification;
        private TextView tv_Disabled;
        /// <summary>
        /// Label showing the current login method; OnStart sets it.
        /// </summary>
        private TextView tv_choosenPSD;
        /// <summary>
        /// Shown in place of the switch while a request is pending; the code swaps the two views'
        /// visibility.
        /// </summary>
        private ProgressBar progressBar;
        private LinearLayout ll_appLogin;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.user_setting_screen);
            // Preferences are opened by name through the application context, so every reader of
            // "SharedPreferencesData" in the process sees the same data.
            prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
            reusables.IsActivityActive = true;
            img_Close = FindViewById<ImageView>(Resource.Id.setting_close);
            notificationSwitch = FindViewById<Switch>(Resource.Id.enablenotification_switch);
            tv_enableNotification = FindViewById<TextView>(Resource.Id.tv_notification_enable);
            tv_Disabled = FindViewById<TextView>(Resource.Id.tv_disable);
            progressBar = FindViewById<ProgressBar>(Resource.Id.loading_Settings);
            ll_appLogin = FindViewById<LinearLayout>(Resource.Id.appLogin_LL);
            tv_choosenPSD = FindViewById<TextView>(Resource.Id.tv_choosenPSD);

            ll_appLogin.Click += Ll_appLogin_Click;
            img_Close.Click += Img_Close_Click;
            // The handler stays attached for the life of the screen. Every place below that sets
            // Checked from code first detaches and then reattaches it, so only a user tap starts a
            // register or deregister call.
            notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
            // Starts the permission request with the switch hidden behind the progress bar; the
            // PushNotifPermission branch of downloadComplete shows the switch again.
            GetNotificationDetails();
            reusables.TimerReset(this);
        }
        /// <summary>
        /// Runs each time the screen becomes visible, including on return from AppLoginActivity, so
        /// the label picks up any change made there.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            bool fingerprint = prefs.GetBoolean("enabledFingerprint", false);
            if (fingerprint)
            {
                tv_choosenPSD.Text = "Fingerprint";
            }
            // Checked after the fingerprint flag, so when both flags are true the label ends up as
            // "Keep Me Logged In".
            bool keepMeLoggedIn = prefs.GetBoolean("UsernameKeepMe", false);
            if (keepMeLoggedIn)
            {
                tv_choosenPSD.Text = "Keep Me Logged In";
            }
            // "App Password" is shown only when neither flag is set, for example a fresh install
            // where both keys are missing and default to false.
            if (!fingerprint && !keepMeLoggedIn)
            {
                tv_choosenPSD.Text = "App Password";
            }
        }

        private void Ll_appLogin_Click(object sender, EventArgs e)
        {
            this.StartActivity(new Intent(this, typeof(AppLoginActivity)));
        }

        /// <summary>
        /// Reached only from user taps, because programmatic changes detach this handler. The
        /// switch is hidden while the request runs, so a second tap cannot start an overlapping
        /// call.
        /// </summary>
        private void NotificationSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            reusables.TimerReset(this);
            notificationSwitch.Visibility = ViewStates.Gone;
            progressBar.Visibility = ViewStates.Visible;
                if (e.IsChecked)
                {
                    ShowInternalNotificationPermission();
                }
                else
                {                
                    // Deregistration runs on the thread pool and is not awaited. Its own catch
                    // block and RunOnUiThread calls handle the errors and the view updates.
                    Task.Run(async () => { await DeRegisterDeviceforPush(); });                
                }             
        }
        /// <summary>
        /// Fetches the push permission for the logged-in user's district code. It is called once
        /// from OnCreate, and any exception is logged rather than rethrown.
        /// </summary>
        private void GetNotificationDetails()
        {
            try
            {
                    if (VelbeTix.Common.isReachable())
                    {
                        notificationSwitch.Visibility = ViewStates.Gone;
                        progressBar.Visibility = ViewStates.Visible;
                        // The service is created with this activity and
                        // ServiceTag.PushNotifPermission; downloadComplete handles that tag.
                        AccountService accountService = new AccountService(ServiceTag.PushNotifPermission, this);
                        accountService.GetPushNotificationPermissions(CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs after the user turns the switch on. If the system has notifications blocked for the
        /// app, the switch goes back to off and a dialog offers the app's system settings page;
        /// otherwise registration starts.
        /// </summary>
        private void ShowInternalNotificationPermission()
        {
            try
            {                
                if (!CheckDeviceSettingsPermissions())
                {
                    progressBar.Visibility = ViewStates.Gone;
                    notificationSwitch.Visibility = ViewStates.Visible;
                    Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                    alert.SetTitle("Unsuccessful!");
                    alert.SetMessage("You have not allowed Push Notifications for ParentPlus. Please enable this from your phone’s settings.");
                    alert.SetCancelable(false);
                    alert.SetPositiveButton("Settings", (senderAlert, args) => {
                        var intent = new Intent();
                        // Standard settings action; with a URI such as "package:<this package
                        // name>" it opens this app's details page.
                        intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                        var uri = Android.Net.Uri.FromParts("package", this.PackageName, null);
                        intent.SetData(uri);
                        intent.SetFlags(ActivityFlags.BroughtToFront);
                        intent.SetFlags(ActivityFlags.ClearTop);
                        this.StartActivity(intent);
                    });
                    // "Ok" only dismisses the dialog; the switch has already been reset below.
                    alert.SetNegativeButton("Ok", (senderAlert, args) => {
                    });
                    // The switch reset and the dialog are skipped once the activity is finishing,
                    // since a dialog cannot be shown on an activity that is going away.
                    if(!IsFinishing){
                        // Turns the switch off without firing the handler, which would otherwise
                        // start deregistration.
                        notificationSwitch.CheckedChange -= NotificationSwitch_CheckedChange;
                        notificationSwitch.Checked = false;
                        notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
                        alert.Show();
                    }
                }
                else
                {
                    // Notifications are allowed, so registration runs on a background task; its
                    // result comes back through RunOnUiThread.
                    Task.Run(async () => { await RegisterUserforPush(); });
                }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        private bool CheckDeviceSettingsPermissions()
        {
            // Returns false when the user has blocked notifications for this app in system
            // settings, even though the in-app switch was turned on.
            return NotificationManagerCompat.From(this).AreNotificationsEnabled();
        }
        /// <summary>
        /// Runs on the thread pool. Every view change goes through RunOnUiThread, while preference
        /// reads happen directly on this thread.
        /// </summary>
        private async Task RegisterUserforPush()
        {
            try
            {
                    if(VelbeTix.Common.isReachable())
                    {
                        var prefEditor = prefs.Edit();
                        var pushservice = new VelbeTix.ServiceLayer.PushService(ServiceTag.RegisterUserforPush, this);
                        // The installation GUID is created once and reused. When the key is
                        // missing or empty, a new one is stored and committed at once, so the read
                        // in the request below returns it.
                        if (string.IsNullOrEmpty(prefs.GetString("PushGuid", "")))
                        {
                            prefEditor.PutString("PushGuid", Guid.NewGuid().ToString());
                            prefEditor.Commit();
                        }
                        // Sends the stored installation id and device token (empty if the token
                        // key is absent) with the current user's login ID, school and district.
                        // The platform is gcm and the tag list is empty.
                        VelbeTix.CyteRix.DeviceRegistration deviceRequest = new VelbeTix.CyteRix.DeviceRegistration
                        {
                            InstallationId = prefs.GetString("PushGuid", ""),
                            UserName = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID,
                            Handle = prefs.GetString("PushDeviceToken", ""),
                            Platform = CyteRix.MobilePlatform.gcm,
                            SchoolCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode,
                            DistrictCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode,
                            Tags = new string[0]
                        };

                        // The continuation after this await may not be on the UI thread, which is
                        // why the result is handled inside RunOnUiThread.
                        var response = await pushservice.RegisterUserForPush(deviceRequest);

                        RunOnUiThread(() =>
                        {
                            if (response.IsResponseSuccess)
                            {
                                // The identity used to register is saved under the Push*Pref keys.
                                // DeRegisterDeviceforPush reads these back instead of the current
                                // login details.
                                prefEditor.PutBoolean("PushNotifyPref", true);
                                prefEditor.PutString("PushUserNamePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID);
                                prefEditor.PutString("PushSchoolCodePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode);
                                prefEditor.PutString("PushDistrictCodePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode);
                                // false makes the helpers update existing preference rows instead
                                // of inserting new ones.
                                UpdatePushPrefForRegister(false);
                            }
                            else
                            {
                                // On failure the switch goes back to off without firing the
                                // handler, and the stored flag is set to false to match.
                                prefEditor.PutBoolean("PushNotifyPref", false);
                                notificationSwitch.CheckedChange -= NotificationSwitch_CheckedChange;
                                notificationSwitch.Checked = false;
                                notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this, "Unexpected Error", "Unable to reach server. Please try again after sometime.");
                            }
                            // One Commit writes whichever set of puts the branch above queued on
                            // the editor created before the await.
                            prefEditor.Commit();
                            progressBar.Visibility = ViewStates.Gone;
                            notificationSwitch.Visibility = ViewStates.Visible;
                        });
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                        });
                    }                    
            }
            catch( Exception ex)
            {
                // Restores the switch and hides the progress bar before logging, so the screen
                // does not stay stuck in the loading state.
                RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                    notificationSwitch.Visibility = ViewStates.Visible;
                    reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
                });
            }
        }

        /// <summary>
        /// Sets Preference to true on the current user's push preference rows, or inserts new rows
        /// when isNewUser is true. A user with one school, or with several entries that all share a
        /// school code, goes through the per-school path; entries that differ go through the
        /// district path.
        /// </summary>
        public void UpdatePushPrefForRegister(bool isNewUser)
        {
            try{
                SchoolInfoDataLayer dataLayer = new SchoolInfoDataLayer();
                List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList = dataLayer.GetPushUserPreferences();
                string userId = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID;
                string schlCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode;

                // Example: entries with school codes A and A take NonDistrictUserPushUpdate;
                // entries A and B take DistrictUserPushUpdate. A single entry always takes the
                // per-school path.
                if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1){
                    var firstUserDetails = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.First();
                    bool isSameSchools = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode);
                    if (isSameSchools)
                    {
                        NonDistrictUserPushUpdate(isNewUser, prefList, userId, schlCode);
                    }
                    else
                    {
                        DistrictUserPushUpdate(isNewUser, prefList, userId);
                    }
                }else{
                    NonDistrictUserPushUpdate(isNewUser, prefList, userId, schlCode);
                }
            }catch (System.Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// With isNewUser it inserts one row with an empty DistrictCode. Otherwise it finds the
        /// first stored row whose username matches case-insensitively and whose school code matches
        /// exactly, and sets it to true.
        /// </summary>
        private void NonDistrictUserPushUpdate(bool isNewUser, List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList, string userId, string schlCode){
            try{
                List<SchoolInfoDataLayer.PushUserPreferenceDB> userPrefList = new List<SchoolInfoDataLayer.PushUserPreferenceDB>();
                var dataLayer = new SchoolInfoDataLayer();
                if (isNewUser){
                    userPrefList.Add(new SchoolInfoDataLayer.PushUserPreferenceDB()
                    {
                        Username = userId,
                        SchoolCode = schlCode,
                        DistrictCode = "",
                        Preference = true
                    });
                    dataLayer.AddPushUserPreference(userPrefList);
                }else{
                    // ToLower on both sides makes "Parent1" match "parent1"; school codes must
                    // match exactly.
                    SchoolInfoDataLayer.PushUserPreferenceDB filteredPrefList = prefList.FirstOrDefault(x => x.Username.ToLower() == userId.ToLower() && x.SchoolCode == schlCode);
                    filteredPrefList.Preference = true;
                    dataLayer.UpdatePushUserPreference(new List<SchoolInfoDataLayer.PushUserPreferenceDB> { filteredPrefList });
                }  
            }catch (Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// With isNewUser it inserts one row per distinct school in the user's details, all tagged
        /// with the login district code. Otherwise it sets Preference to true on every stored row
        /// for this user in that district.
        /// </summary>
        private void DistrictUserPushUpdate(bool isNewUser, List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList, string userId){
            try{
                List<SchoolInfoDataLayer.PushUserPreferenceDB> userPrefList = new List<SchoolInfoDataLayer.PushUserPreferenceDB>();
                var dataLayer = new SchoolInfoDataLayer();
                string districtCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode;
                //remove duplicate schools
                if (isNewUser)
                {
                    foreach (UserAndSchoolDetails item in CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails)
                    {
                        // A school already added for this user is skipped. Example: school codes
                        // A, B, A produce two rows, A and B.
                        if ((userPrefList == null) || (userPrefList != null && !userPrefList.Any(x => x.Username.ToLower() == userId.ToLower() && x.SchoolCode == item.SchoolCode))){
                            userPrefList.Add(new SchoolInfoDataLayer.PushUserPreferenceDB()
                            {
                                Username = userId,
                                SchoolCode = item.SchoolCode,
                                DistrictCode = districtCode,
                                Preference = true
                            });
                        }                        
                    }
                    dataLayer.AddPushUserPreference(userPrefList);
                }else{
                    // An empty result list is passed to the update call as is.
                    List<SchoolInfoDataLayer.PushUserPreferenceDB> districtFilteredList = prefList.Where(x => x.Username.ToLower() == userId.ToLower() && x.DistrictCode == districtCode).ToList();
                    districtFilteredList.ForEach(x => x.Preference = true);
                    dataLayer.UpdatePushUserPreference(districtFilteredList);
                }
            }catch (Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Runs on the thread pool for a switch-off tap. It sends the stored registration identity
        /// to the push service and, on success, clears notifications and the Push* preference keys.
        /// </summary>
        private async Task DeRegisterDeviceforPush()
        {
            try
            {
                    if (VelbeTix.Common.isReachable())
                    {
                        var pushservice = new VelbeTix.ServiceLayer.PushService(ServiceTag.RegisterUserforPush, this);
                        var prefEditor = prefs.Edit();
                        // If no installation id is stored, no request is sent; the switch is just
                        // shown again with its new value.
                        if (!string.IsNullOrEmpty(prefs.GetString("PushGuid", "")))
                        {
                            // Every field comes from the keys saved at successful registration, so
                            // the request matches what was registered even if the current login
                            // differs.
                            VelbeTix.CyteRix.DeviceDeregister deviceRequest = new VelbeTix.CyteRix.DeviceDeregister
                            {
                                InstallationId = prefs.GetString("PushGuid", ""),
                                SchoolCode = prefs.GetString("PushSchoolCodePref", ""),
                                UserName = prefs.GetString("PushUserNamePref", ""),
                                DistrictCode = prefs.GetString("PushDistrictCodePref", "")
                            };
                            var response = await pushservice.DeregisterUserForPush(deviceRequest);                    
                            RunOnUiThread(() =>
                            {
                                if (response.IsResponseSuccess)
                                {
                                    NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
                                    // Removes every notification this app is currently showing.
                                    notificationManager.CancelAll();
                                    // Reads the stored identity before it is cleared. The puts
                                    // below only take effect at the Commit after this branch.
                                    UpdatePushPrefForDeRegister(prefs.GetString("PushSchoolCodePref", ""), prefs.GetString("PushUserNamePref", ""), prefs.GetString("PushDistrictCodePref", ""));
                                    // Clearing the GUID makes the next registration generate a new
                                    // installation id.
                                    prefEditor.PutString("PushGuid", "");
                                    prefEditor.PutBoolean("PushNotifyPref", false);
                                    prefEditor.PutString("PushUserNamePref", "");
                                    prefEditor.PutString("PushSchoolCodePref", "");
                                    prefEditor.PutString("PushDistrictCodePref", "");
                                }
                                else
                                {
                                    // On failure the switch goes back to on without firing the
                                    // handler, and the flag stays true to match.
                                    prefEditor.PutBoolean("PushNotifyPref", true);
                                    notificationSwitch.CheckedChange -= NotificationSwitch_CheckedChange;
                                    notificationSwitch.Checked = true;
                                    notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowErrorMessage(this, "Unexpected Error", "Unable to reach server. Please try again after sometime.");
                                }
                                prefEditor.Commit();
                                progressBar.Visibility = ViewStates.Gone;
                                notificationSwitch.Visibility = ViewStates.Visible;
                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                notificationSwitch.Visibility = ViewStates.Visible;
                            });
                        }
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                        });
                    }
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                    notificationSwitch.Visibility = ViewStates.Visible;
                    reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
                });
            }
        }
        /// <summary>
        /// With an empty districtCode it turns off the single row matched by username
        /// (case-insensitive) and school code. Otherwise it turns off every row for that user in
        /// the district. Example: districtCode "" with school S turns off one row; districtCode D
        /// turns off all of the user's D rows.
        /// </summary>
        public void UpdatePushPrefForDeRegister(string schoolCode, string username, string districtCode){
            try{
                SchoolInfoDataLayer dataLayer = new SchoolInfoDataLayer();
                List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList = dataLayer.GetPushUserPreferences();
                List<SchoolInfoDataLayer.PushUserPreferenceDB> filteredList = new List<SchoolInfoDataLayer.PushUserPreferenceDB>();
                if (string.IsNullOrEmpty(districtCode))
                {
                    SchoolInfoDataLayer.PushUserPreferenceDB schoolFilteredList = prefList.FirstOrDefault(x => x.Username.ToLower() == username.ToLower() && x.SchoolCode == schoolCode);
                    schoolFilteredList.Preference = false;
                    filteredList.Add(schoolFilteredList);
                }
                else
                {
                    filteredList = prefList.Where(x => x.Username.ToLower() == username.ToLower() && x.DistrictCode == districtCode).ToList();
                    filteredList.ForEach(x => x.Preference = false);
                }
                dataLayer.UpdatePushUserPreference(filteredList);
            }catch (Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets "fromsettings" before closing the screen, in the same way as OnBackPressed.
        /// </summary>
        private void Img_Close_Click(object sender, EventArgs e)
        {
            try{              
                ISharedPreferencesEditor prefEditor = prefs.Edit();
                prefEditor.PutBoolean("fromsettings", true);
                // Apply updates the in-memory preferences at once and writes to disk later, so
                // code reading the flag right after this activity finishes sees true.
                prefEditor.Apply();
                this.Finish();
            }catch (System.Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }
        /// <summary>
        /// Handles service completion for this activity. For PushNotifPermission, the server result
        /// decides whether the switch is usable and what it shows.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag == VelbeTix.ServiceTag.PushNotifPermission)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    notificationSwitch.Visibility = ViewStates.Visible;
                    var specInfo = VelbeTix.CyteRix.cyteRix().portalSpecInfo;
                    // When push is available, the switch is enabled at full opacity and shows the
                    // stored PushNotifyPref value.
                    if (VelbeTix.CyteRix.cyteRix().pushNotificationSpecResult)
                    {
                        tv_Disabled.Visibility = ViewStates.Gone;
                        tv_enableNotification.Alpha = 1;
                        notificationSwitch.Alpha = 1;
                        notificationSwitch.Clickable = true;
                        // The handler is detached while Checked is set, so restoring the stored
                        // state does not register or deregister the device.
                        notificationSwitch.CheckedChange -= NotificationSwitch_CheckedChange;
                        if (prefs.GetBoolean("PushNotifyPref", false))
                        {
                            notificationSwitch.Checked = true;
                        }
                        else
                        {
                            notificationSwitch.Checked = false;
                        }                        
                        notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
                    }
                    else
                    {
                        // When push is unavailable, the switch and its label are dimmed to half
                        // opacity, the switch is made unclickable, the disabled note is shown, and
                        // the switch and stored flag are forced off.
                        tv_enableNotification.Alpha = 0.5f;
                        notificationSwitch.Alpha = 0.5f;
                        notificationSwitch.Clickable = false;
                        tv_Disabled.Visibility = ViewStates.Visible;
                        notificationSwitch.CheckedChange -= NotificationSwitch_CheckedChange;
                        notificationSwitch.Checked = false;
                        notificationSwitch.CheckedChange += NotificationSwitch_CheckedChange;
                        ISharedPreferencesEditor prefEditor = prefs.Edit();
                        prefEditor.PutBoolean("PushNotifyPref", false);
                        prefEditor.Commit();
                    }
                }
                else if (tag == ServiceTag.Login)
                {                  
                    BaseActivity.checkforfourparameters(this);
                }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Does not call the base method. It stores "fromsettings" and finishes, so back and the
        /// close icon leave the screen the same way.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {                
                ISharedPreferencesEditor prefEditor = prefs.Edit();
                prefEditor.PutBoolean("fromsettings", true);
                prefEditor.Apply();
                this.Finish();
            }
            catch (Exception ex){
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hides the progress bar and shows a generic alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Same handling as error.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }
}
