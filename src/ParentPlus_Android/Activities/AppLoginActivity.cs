/*
 * Lets the user choose how the app is locked (app password, fingerprint, or keep me signed in) and
 * saves that choice as boolean flags in the "SharedPreferencesData" preferences. OnCreate reads
 * the saved flags, shows or hides the fingerprint option depending on OS level, permission and
 * hardware, then checks the matching button. The CheckedChange handlers write the flags back, and
 * they are attached before the saved state is restored, so restoring a choice runs its handler
 * too. Fingerprint mode is saved only when the phone has enrolled fingerprints; otherwise a dialog
 * offers the system security settings.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android;
using static Android.Widget.RadioGroup;
using System.Reflection;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Hardware.Fingerprint;

namespace ParentPlus_Android.Activities
{
    /// <summary>
    /// Orientation and screen-size changes are handled without recreating the activity, and the
    /// screen is locked to portrait.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class AppLoginActivity : Android.Support.V7.App.AppCompatActivity
    {
        /// <summary>
        /// Opened in OnCreate. Holds the enabledFingerprint, UsernameKeepMe, UserLogout and
        /// AppLockPopUp flags that the handlers write.
        /// </summary>
        ISharedPreferences prefs;
        /// <summary>
        /// IsHardwareDetected decides whether the fingerprint option is shown.
        /// HasEnrolledFingerprints decides whether choosing it can be saved.
        /// </summary>
        FingerprintManagerCompat fingerprintManager;

        /// <summary>
        /// Kept as a field because CheckFingerPrint and CheckFingerpritAvailability change its
        /// visibility outside OnCreate.
        /// </summary>
        RadioButton rb_Fingerprint;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.AppLock);
                prefs = Android.App.Application.Context.GetSharedPreferences(
                          "SharedPreferencesData", Android.Content.FileCreationMode.Private);
                fingerprintManager = FingerprintManagerCompat.From(this);


                RadioGroup rg_AppLogin = (RadioGroup)FindViewById(Resource.Id.rg_AppLogin);
                RadioButton rb_AppPassword = (RadioButton)FindViewById(Resource.Id.rb_AppPassword);
                rb_Fingerprint = (RadioButton)FindViewById(Resource.Id.rb_Fingerprint);
                RadioButton rb_KeepMe = (RadioButton)FindViewById(Resource.Id.rb_KeepMe);
                ImageView img_back = (ImageView)FindViewById(Resource.Id.img_back);


                //Events 
                img_back.Click += Img_back_Click;
                // The handlers are attached before the buttons are checked below. Restoring a
                // choice therefore also resets the timer and rewrites the preferences.
                rb_AppPassword.CheckedChange += Rb_AppPassword_CheckedChange;
                rb_Fingerprint.CheckedChange += Rb_Fingerprint_CheckedChange;
                rb_KeepMe.CheckedChange += Rb_KeepMe_CheckedChange;
                // A local snapshot of the flag. Handler writes made later in this method do not
                // change it.
                var status = prefs.GetBoolean("enabledFingerprint", false);
                CheckFingerPrint();

                // Example: the saved flag is true but every fingerprint was removed from the
                // phone. The code falls back to app password, whose handler clears
                // enabledFingerprint.
                if (status)
                {
                    if (!fingerprintManager.HasEnrolledFingerprints)
                    {
                        rb_AppPassword.Checked = true;
                    }
                    else
                    {
                        rb_Fingerprint.Checked = true;
                    }
                }
                else
                {
                    rb_Fingerprint.Checked = false;
                }

                // This is read after the block above, so writes from a handler that ran there
                // count. If enabledFingerprint was true, either handler has just stored
                // UsernameKeepMe as false.
                var UsernameKeepMe = prefs.GetBoolean("UsernameKeepMe", false);
                if (UsernameKeepMe)
                {
                    rb_KeepMe.Checked = true;
                }
                else
                {
                    rb_KeepMe.Checked = false;
                }

                // When neither flag is set, the password option is the default.
                if (!status && !UsernameKeepMe)
                {
                    rb_AppPassword.Checked = true;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Img_back_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void CheckFingerPrint()
        {
            try
            {
                // API 28 and up needs USE_BIOMETRIC, and API 23–27 needs USE_FINGERPRINT. If the
                // permission is not granted, the method returns and the button keeps its layout
                // visibility. Below API 23 the option is hidden.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 28)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseBiometric) != Permission.Granted)
                    {
                        return;
                    }
                    CheckFingerpritAvailability();
                }
                else if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseFingerprint) != Permission.Granted)
                    {
                        return;
                    }
                    CheckFingerpritAvailability();
                }
                else
                {
                    rb_Fingerprint.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void CheckFingerpritAvailability()
        {
            // Only hardware presence is checked here. Enrolment is checked later, when the option
            // is picked.
            if (fingerprintManager.IsHardwareDetected)
            {
                rb_Fingerprint.Visibility = ViewStates.Visible;
            }
            else
            {
                rb_Fingerprint.Visibility = ViewStates.Gone;
            }
        }

        private void Rb_AppPassword_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            // Only the newly checked button acts. A button being unchecked gets IsChecked false
            // and writes nothing.
            if (e.IsChecked)
            {
                reusables.TimerReset(this);
                var editor = prefs.Edit();
                // Password mode means the other two modes are off.
                editor.PutBoolean("enabledFingerprint", false);
                editor.PutBoolean("UsernameKeepMe", false);
                editor.Commit();
            }
        }
        private void Rb_Fingerprint_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                reusables.TimerReset(this);
                EnableFingerPrint();
            }

        }
        private void Rb_KeepMe_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked)
            {
                reusables.nonKeepMeForPushNotification = true;
                reusables.TimerReset(this);
                var editor = prefs.Edit();
                // Keep-me mode turns fingerprint off and clears UserLogout. e.IsChecked is always
                // true inside this branch.
                editor.PutBoolean("enabledFingerprint", false);
                editor.PutBoolean("UsernameKeepMe", e.IsChecked);
                editor.PutBoolean("UserLogout", false);
                editor.Commit();
            }
        }

        private void EnableFingerPrint()
        {
            try
            {
                // Saves fingerprint mode and turns keep-me off. AppLockPopUp is set on both paths.
                if (fingerprintManager.HasEnrolledFingerprints)
                {
                    var editor = prefs.Edit();
                    editor.PutBoolean("enabledFingerprint", true);
                    editor.PutBoolean("AppLockPopUp", true);
                    editor.PutBoolean("UsernameKeepMe", false);
                    editor.Commit();
                }
                else
                {
                    if (this != null)
                    {

                        Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
                        dialog.SetTitle("Unsuccessful");
                        dialog.SetMessage("You have not enabled Fingerprint on your phone. Please enable this from your phone’s settings.");
                        dialog.SetNegativeButton("OK", delegate
                        {
                            dialog.Dispose();
                        });

                        // Opens the system security settings so fingerprints can be enrolled.
                        // Nothing is saved on this path.
                        dialog.SetPositiveButton("GO TO SETTINGS", delegate
                        {
                            StartActivity(new Intent(Android.Provider.Settings.ActionSecuritySettings));
                        });

                        // The dialog is not shown while the activity is finishing. AppLockPopUp is
                        // recorded only when the dialog is actually shown.
                        if (!IsFinishing)
                        {
                            dialog.Show();

                            var editor = prefs.Edit();
                            editor.PutBoolean("AppLockPopUp", true);
                            editor.Commit();
                        }


                    }

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
