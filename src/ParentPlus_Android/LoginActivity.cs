/*
 * Drives the portrait login screen: the user picks a school from a spinner filled from the local
 * school table, then signs in either with a username and password or with a fingerprint once
 * fingerprint login is enabled. The chosen school's SchoolLink is kept in selectedSchoolDBName and
 * passed to AccountService requests, which are built with this activity and a ServiceTag.
 * downloadComplete branches on that same tag to chain further requests, update the shared CyteRix
 * state and navigate on. Two preference files carry state between launches: "MyApp" holds the last
 * username and school, and "SharedPreferencesData" holds the keep-me and fingerprint flags and the
 * login ids. OnStart picks which layout to show, password or fingerprint, each time the screen
 * becomes visible.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Content.PM;
using SQLite;
using VelbeTix;
using System.Linq;
using VelbeTix.DataAccessLayer;
using Android;
using Android.Support.V4.App;
using Android.Support.Design.Widget;
using Android.Graphics;
using ParentPlus_Android.Classes;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Support.V4.Content;
using Android.Hardware.Fingerprints;
using Android.Graphics.Drawables;
using Android.Util;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using CancellationSignal = Android.Support.V4.OS.CancellationSignal;

namespace ParentPlus_Android
{
    /// <summary>
    /// The activity handles screen-size and orientation changes itself and is locked to portrait,
    /// so rotation does not recreate it or rerun OnCreate.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar",
    ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
    ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginActivity : AppCompatActivity, iCyteRixervice, IFingerprintStatus, View.IOnTouchListener
    {
        /// <summary>
        /// The parity of this counter drives the password show/hide toggle: even shows plain text,
        /// odd masks it. It starts at 2, so the first tap reveals the password.
        /// </summary>
        int count = 2;
        /// <summary>
        /// Loaded once in OnCreate. Spinner positions index straight into this query, so the name
        /// list built from it must keep the same order.
        /// </summary>
        TableQuery<SchoolInfoDataLayer.SchoolInfoOnLoginDB> schoolContexts1 = null;
        CheckBox keepMeLoggedInBtn;
        EditText txtUsername;
        EditText txtPassword;
        TextView forgotPwd;
        TextView passwordShowHideTV;
        TextView tv_change;
        TextView tv_fingerprint_status;
        Spinner schoolSpinner;
        /// <summary>
        /// Spinner position of the chosen school, read by initializeContext when more than one
        /// school exists.
        /// </summary>
        int selectedIndex = 0;
        /// <summary>
        /// SchoolLink of the chosen school, sent with the login request and the forgot-password
        /// intent.
        /// </summary>
        string selectedSchoolDBName = null;
        LinearLayout progressBar;
        LinearLayout ll_keepme;
        LinearLayout ll_finger;
        FingerprintManagerCompat fingerprintManager;
        CancellationSignal _cancellationSignal;
        CryptoObjectHelper CryptObjectHelper;
        /// <summary>
        /// prefs is the "MyApp" file with the username and school. prefs1 is
        /// "SharedPreferencesData" with the keep-me, fingerprint, logout and login-id entries.
        /// </summary>
        ISharedPreferences prefs, prefs1;
        ImageView img_fingerprint_icon;

        /// <summary>
        /// The fingerprint dialog currently shown. It is replaced on each ShowFingerDialog call and
        /// dismissed by the lifecycle methods and the fingerprint callbacks.
        /// </summary>
        AlertDialog dlgAlert;
        /// <summary>
        /// Builder for the school-switch warning in OnTouch. While it is non-null, further touches
        /// do not build a second warning.
        /// </summary>
        AlertDialog.Builder dialog;

        /// <summary>
        /// Wires the views and handlers, loads the schools into the spinner and restores the
        /// keep-me checkbox. Filling fields and choosing between the fingerprint and password
        /// layouts is left to OnStart.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // The window feature must be requested before SetContentView adds content,
                // otherwise Android throws.
                RequestWindowFeature(WindowFeatures.NoTitle);

                SetContentView(Resource.Layout.login);
                prefs = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                prefs1 = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);

                // Resets two shared flags on reusables each time the login screen is created.
                reusables.IsActivityActive = false;
                reusables.RegisteredSchool = "";

                Button btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
                ImageView AddSchoolBtn = FindViewById<ImageView>(Resource.Id.addSchoolBtn);
                keepMeLoggedInBtn = FindViewById<CheckBox>(Resource.Id.keepmeLogin);
                schoolSpinner = FindViewById<Spinner>(Resource.Id.SchoolNameSpinner);
                // Touches on the spinner go to OnTouch first, which can swallow them while
                // fingerprint login is active.
                schoolSpinner.SetOnTouchListener(this);
                txtUsername = FindViewById<EditText>(Resource.Id.Loginactv_txtUsername);
                txtPassword = FindViewById<EditText>(Resource.Id.Loginactv_txtPassword);
                forgotPwd = FindViewById<TextView>(Resource.Id.ForgotPWD);
                progressBar = FindViewById<LinearLayout>(Resource.Id.progressBarLL);
                progressBar.Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.tv_Copyright).Text = "Copyright © " + DateTime.Now.Year.ToString() + " Dralevik Software";

                passwordShowHideTV = FindViewById<TextView>(Resource.Id.Loginactv_txtPasswordVisible);
                passwordShowHideTV.Text = "Show";

                ll_keepme = FindViewById<LinearLayout>(Resource.Id.ll_keepme);
                ll_finger = FindViewById<LinearLayout>(Resource.Id.ll_finger);

                tv_change = FindViewById<TextView>(Resource.Id.tv_change);

                // The handlers are attached before loadSchoolContexts runs, so the spinner's
                // initial selection already reaches its ItemSelected handler registered there.
                btnLogin.Click += doLogin;
                AddSchoolBtn.Click += addSchool;
                keepMeLoggedInBtn.CheckedChange += KeepMeLoggedInBtn_CheckedChange;
                ll_finger.Click += Ll_finger_Click;
                tv_change.Click += Tv_change_Click;

                // Must run before setUserName in OnStart, because getLastSelectedSchoolIndex
                // searches schoolContexts1.
                loadSchoolContexts();
                forgotPwd.Click += openForgotAct;
                CryptObjectHelper = new CryptoObjectHelper();
                // The keyboard's Go action on the password field triggers the login button. Any
                // other action is left unhandled so default behaviour goes on.
                txtPassword.EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
                {
                    e.Handled = false;
                    if (e.ActionId == Android.Views.InputMethods.ImeAction.Go)
                    {
                        btnLogin.PerformClick();
                        e.Handled = true;
                    }
                };

                // Each tap flips between plain text and masked input. For example, with count at 2
                // a tap shows the text and makes it 3, and the next tap masks it and makes it 4.
                passwordShowHideTV.Click += (object a, EventArgs c) =>
                {
                    try
                    {
                        if (count % 2 == 0)
                        {
                            txtPassword.InputType = Android.Text.InputTypes.ClassText;
                            count++;
                            passwordShowHideTV.Text = "Hide";
                        }
                        else
                        {
                            txtPassword.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
                            count++;
                            passwordShowHideTV.Text = "Show";
                        }
                        // Changing InputType can move the caret, so it is put back at the end of
                        // the text.
                        txtPassword.SetSelection(txtPassword.Length());
                    }
                    catch (Exception e)
                    {
                        reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Restores the saved keep-me state. Because CheckedChange is already attached, a
                // change here writes the same value straight back to prefs1.
                if (prefs1.GetBoolean("UsernameKeepMe", false))
                {
                    keepMeLoggedInBtn.Checked = true;
                }
                else
                {
                    keepMeLoggedInBtn.Checked = false;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Runs on every return to the screen, so it refills the username, clears the password and
        /// re-chooses the fingerprint or password layout.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();

                // Fills the username and, when a username is stored, reselects the saved school in
                // the spinner.
                setUserName();
                // A typed password never survives leaving and returning to the screen.
                txtPassword.Text = "";

                // When the flag is set but permission is missing or the SDK is below 23,
                // FingerPrintMathod returns without touching the layout.
                if (prefs1.GetBoolean("enabledFingerprint", false))
                {
                    FingerPrintMathod();
                }
                else
                {
                    // Password layout: the keep-me row is shown, the fingerprint row and change
                    // link are hidden, and the username is fully editable.
                    ll_keepme.Visibility = ViewStates.Visible;
                    ll_finger.Visibility = ViewStates.Gone;
                    tv_change.Visibility = ViewStates.Gone;

                    txtUsername.Alpha = (float)1;
                    txtUsername.Focusable = true;
                    txtUsername.FocusableInTouchMode = true;

                    // Reloads the stored username, or null when none is saved.
                    txtUsername.Text = prefs.GetString("Username", null);
                    txtUsername.SetSelection(txtUsername.Length());
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Reports the resume to insightApplication. This is paired with activityPaused in OnPause.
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
        /// <summary>
        /// Closes any fingerprint dialog left over before OnStart can open a fresh one.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            if (dlgAlert != null)
            {
                dlgAlert.Dismiss();
            }
        }
        /// <summary>
        /// Leaves no dialog or spinner behind while the activity is hidden, so a return starts from
        /// a clean screen.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            if (dlgAlert != null)
            {
                dlgAlert.Dismiss();
            }
            progressBar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Starts the token check for fingerprint login. Its result arrives in downloadComplete
        /// under ServiceTag.BiometricLogin. When unreachable, only the network alert is shown and
        /// the spinner stays hidden.
        /// </summary>
        async Task ValidateBiometricUser()
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // The progress spinner stays visible until the BiometricLogin branch of
                    // downloadComplete hides it or navigates away.
                    new AccountService(ServiceTag.BiometricLogin, this).ValidateMobileAuthToken();
                }
                else
                {
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception e)
            {
                progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        //FINGERPRINT METHODS
        private void FingerPrintMathod()
        {
            try
            {
                // On SDK 28 and above the biometric permission is required, on 23 to 27 the
                // fingerprint permission. Below 23 nothing happens and the current layout is kept.
                fingerprintManager = FingerprintManagerCompat.From(this);
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseBiometric) != Permission.Granted)
                    {
                        return;
                    }

                    CheckingFingerPrintAvailability();
                }
                else if ((int)Build.VERSION.SdkInt >= 23)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseFingerprint) != Permission.Granted)
                    {
                        return;
                    }

                    CheckingFingerPrintAvailability();
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Falls back to the password layout unless the hardware is present, a fingerprint is
        /// enrolled and UserDataValidated returns true. Otherwise it shows the fingerprint layout
        /// and opens the scan dialog.
        /// </summary>
        private void CheckingFingerPrintAvailability()
        {
            try
            {
                // The conditions are checked in order, so UserDataValidated is only called when
                // hardware and an enrolled fingerprint are both present.
                if (!fingerprintManager.IsHardwareDetected || !fingerprintManager.HasEnrolledFingerprints || !UserDataValidated())
                {
                    ll_keepme.Visibility = ViewStates.Visible;
                    ll_finger.Visibility = ViewStates.Gone;
                    tv_change.Visibility = ViewStates.Gone;

                    txtUsername.Alpha = (float)1;
                    txtUsername.Focusable = true;
                    txtUsername.FocusableInTouchMode = true;

                    txtUsername.SetSelection(txtUsername.Length());
                }
                else
                {
                    // The fingerprint layout uses the stored username, or an empty string when
                    // none is saved.
                    txtUsername.Text = prefs.GetString("Username", "");

                    ll_keepme.Visibility = ViewStates.Gone;
                    ll_finger.Visibility = ViewStates.Visible;

                    // With a stored username the field is dimmed to half opacity and made
                    // unfocusable, and the change link is offered. With none, the field stays
                    // editable so the user can type one.
                    if (!String.IsNullOrEmpty(txtUsername.Text))
                    {
                        tv_change.Visibility = ViewStates.Visible;
                        txtUsername.Alpha = (float)0.5;
                        txtUsername.Focusable = false;
                        txtUsername.FocusableInTouchMode = false;
                    }
                    else
                    {
                        tv_change.Visibility = ViewStates.Gone;
                        txtUsername.Alpha = (float)1;
                        txtUsername.Focusable = true;
                        txtUsername.FocusableInTouchMode = true;

                        txtUsername.SetSelection(txtUsername.Length());
                    }

                    // The scan dialog opens straight away, without waiting for a tap on the
                    // fingerprint row.
                    ShowFingerDialog();
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The change link drops fingerprint login so the user can edit the username and sign in
        /// with a password.
        /// </summary>
        private void Tv_change_Click(object sender, EventArgs e)
        {
            DisableFingerPrint();
        }
        /// <summary>
        /// Switches the screen back to the password layout and persists enabledFingerprint as
        /// false. Commit writes synchronously, so the next OnStart already takes the password path.
        /// </summary>
        void DisableFingerPrint()
        {
            try
            {
                tv_change.Visibility = ViewStates.Gone;

                txtUsername.Alpha = (float)1;
                txtUsername.Focusable = true;
                txtUsername.FocusableInTouchMode = true;

                txtUsername.SetSelection(txtUsername.Length());

                ll_keepme.Visibility = ViewStates.Visible;
                ll_finger.Visibility = ViewStates.Gone;

                // Only this flag is cleared; the stored username and school stay in prefs.
                var editor = prefs1.Edit();
                editor.PutBoolean("enabledFingerprint", false);
                editor.Commit();

                txtUsername.RequestFocus();
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Lets the user reopen the scan dialog after closing it.
        /// </summary>
        private void Ll_finger_Click(object sender, EventArgs e)
        {
            ShowFingerDialog();
        }
        /// <summary>
        /// Builds a non-cancelable dialog from the FingerPrintModal layout and starts a fingerprint
        /// scan. The scan's outcome comes back through FailedFingerPrint, SuccessFingerPrint or
        /// ErrorMessageFingerPrint.
        /// </summary>
        private void ShowFingerDialog()
        {
            try
            {
                // A new dialog is created on each call and stored in dlgAlert, so the dismiss
                // calls elsewhere always act on the latest one.
                dlgAlert = new AlertDialog.Builder(this).Create();
                View ll_details = LayoutInflater.Inflate(Resource.Layout.FingerPrintModal, null);

                TextView tv_cancel = (TextView)ll_details.FindViewById(Resource.Id.tv_cancel);
                tv_fingerprint_status = (TextView)ll_details.FindViewById(Resource.Id.tv_fingerprint_status);
                img_fingerprint_icon = (ImageView)ll_details.FindViewById(Resource.Id.img_fingerprint_icon);

                TextView tv_login = ll_details.FindViewById<TextView>(Resource.Id.tv_login);
                TextView tv_loginhint = ll_details.FindViewById<TextView>(Resource.Id.tv_loginhint);

                // The installed app label is read at runtime and used in both the title and the
                // hint text.
                string appName = this.PackageManager.GetApplicationLabel(this.PackageManager.GetApplicationInfo(this.PackageName, 0));
                tv_login.Text = "Login to " + appName;
                tv_loginhint.Text = "Use your fingerprint to access " + appName;

                tv_cancel.Click += Tv_cancel_Click;

                // Because the dialog is not cancelable, back presses and outside taps do not close
                // it. Only the cancel text or a fingerprint callback does.
                dlgAlert.SetCancelable(false);
                dlgAlert.SetView(ll_details);
                dlgAlert.Show();

                DisplayMetrics metrics = Resources.DisplayMetrics;
                int width;
                // The dialog is 75% of the screen width. For example, a 1080-pixel-wide screen
                // gives (int)(1080 × 0.75) = 810 pixels.
                width = (int)((metrics.WidthPixels * 0.75));
                dlgAlert.Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                dlgAlert.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));

                // A fresh signal for each scan, kept in a field so Tv_cancel_Click can stop this
                // scan.
                _cancellationSignal = new CancellationSignal();
                // Authenticates with the crypto object from CryptoObjectHelper and flags 0. The
                // FingerprintHandler receives this activity as both context and status callback.
                fingerprintManager.Authenticate(CryptObjectHelper.BuildCryptoObject(), 0, _cancellationSignal, new FingerprintHandler(this, this), null);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns true only when SharedPreferencesDataLayer.UpdateUserDeatailsInfo returns false.
        /// When that call throws, the exception is logged and false is returned, so the password
        /// layout is used.
        /// </summary>
        private bool UserDataValidated()
        {
            try
            {
                var obj = new SharedPreferencesDataLayer();
                if (!obj.UpdateUserDeatailsInfo())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return false;
        }
        /// <summary>
        /// Shows the failure state at once and posts a reset to the default prompt and icon 2000 ms
        /// later. The posted block runs after the three lines below it, despite appearing first.
        /// </summary>
        public void FailedFingerPrint()
        {
            try
            {
                new Handler().PostDelayed(() =>
                {
                    tv_fingerprint_status.SetTextColor(new Android.Graphics.Color(Android.Graphics.Color.ParseColor("#535353")));
                    tv_fingerprint_status.Text = "Touch the Sensor";
                    img_fingerprint_icon.SetImageResource(Resource.Drawable.fp_default);
                }, 2000);

                // Failure state: the status text is recoloured, shows a retry message, and the
                // icon switches to fp_failed.
                tv_fingerprint_status.SetTextColor(new Android.Graphics.Color(Android.Graphics.Color.ParseColor("#E33333")));
                tv_fingerprint_status.Text = "Fingerprint not recognized. Try again.";
                img_fingerprint_icon.SetImageResource(Resource.Drawable.fp_failed);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Dismisses the scan dialog before the token check so the progress spinner is visible
        /// behind it.
        /// </summary>
        public async void SuccessFingerPrint()
        {
            try
            {
                if (dlgAlert != null)
                {
                    dlgAlert.Dismiss();
                }
                await ValidateBiometricUser();
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Error id 5 is ignored. Any other id closes the dialog and shows the message passed in.
        /// </summary>
        public void ErrorMessageFingerPrint(int id, string message)
        {
            try
            {
                if (id != 5)
                {
                    if (dlgAlert != null)
                    {
                        dlgAlert.Dismiss();
                    }

                    reusables.ShowErrorMessage(this, "Alert", message);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Dismisses the dialog and then cancels the running scan through the signal created in
        /// ShowFingerDialog.
        /// </summary>
        private void Tv_cancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (dlgAlert != null)
                {
                    dlgAlert.Dismiss();
                }
                _cancellationSignal.Cancel();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }


        /// <summary>
        /// Persists the checkbox state as soon as it changes, independent of whether a login
        /// happens.
        /// </summary>
        private void KeepMeLoggedInBtn_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            var editor = prefs1.Edit();
            editor.PutBoolean("UsernameKeepMe", e.IsChecked);
            editor.Commit();
        }
        /// <summary>
        /// Opens the forgot-password screen for the selected school. initializeContext runs first
        /// so that selectedSchoolDBName matches the spinner.
        /// </summary>
        public void openForgotAct(object sender, EventArgs args)
        {
            progressBar.Visibility = ViewStates.Visible;


            // With an empty school table, initializeContext logs an exception and the extra below
            // is sent unchanged, possibly null.
            initializeContext();
            Intent intent = new Intent(this, typeof(ForgotActivity));
            intent.PutExtra("schoolName", selectedSchoolDBName);
            intent.SetFlags(ActivityFlags.BroughtToFront);
            intent.SetFlags(ActivityFlags.ClearTop);

            StartActivity(intent);
        }
        /// <summary>
        /// Loads school info from db, and set to spinner adapter
        /// </summary>
        private void loadSchoolContexts()
        {
            try
            {
                SchoolInfoDataLayer schoolInfo = new SchoolInfoDataLayer();
                // The query is kept in a field; both the ItemSelected handler and
                // initializeContext index into it by spinner position.
                schoolContexts1 = schoolInfo.GetSchoolInfoOnLoginDetails();
                var arrSchoolNames = new List<string>();
                // School names are added in query order, so list position i matches
                // schoolContexts1.ElementAt(i).
                foreach (var contextSchool in schoolContexts1)
                {
                    arrSchoolNames.Add(contextSchool.InstallationName);
                }
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(this, Resource.Layout.spinner, arrSchoolNames);
                adapter.SetDropDownViewResource(Resource.Layout.spinner);
                // Maps the selected position back to the school row and publishes its SchoolLink
                // both locally and on reusables.schoolNameReuse.
                schoolSpinner.ItemSelected += (sender, e) =>
                {
                    Spinner spinner = (Spinner)sender;
                    Console.WriteLine("position" + spinner.SelectedItemPosition);
                    selectedIndex = (int)spinner.SelectedItemPosition;
                    // ElementAt walks the query to the given position, so the spinner and the
                    // query must list schools in the same order.
                    var selItem = schoolContexts1.ElementAt(selectedIndex);
                    selectedSchoolDBName = selItem.SchoolLink;
                    reusables.schoolNameReuse = selectedSchoolDBName;
                }; //spinner item select handler

                // The loop body runs at most once. With at least one school it attaches the
                // adapter and selects position 0. With none, no adapter is attached and the
                // spinner stays empty.
                for (int i = 0; i < arrSchoolNames.Count; i++)
                {
                    schoolSpinner.Adapter = adapter;
                    schoolSpinner.SetSelection(i, true);
                    break;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// While the fingerprint layout is showing, a warning is shown instead of navigating.
        /// Otherwise AddSchoolActivity starts with fromLoginView set to true.
        /// </summary>
        private void addSchool(object sender, EventArgs args)
        {
            try
            {
                // ll_keepme being hidden is how this code tells that the fingerprint layout is on
                // screen.
                if (prefs1.GetBoolean("enabledFingerprint", false) && ll_keepme.Visibility == ViewStates.Gone)
                {
                    var dialog = new AlertDialog.Builder(this);
                    dialog.SetTitle("Fingerprint Login Will Be Disabled");
                    dialog.SetMessage("Adding school will disable fingerprint login.\nYou can enable fingerprint login after logging in with your password.");
                    // CONTINUE only disables fingerprint login; the user must tap the add button
                    // again to reach AddSchoolActivity.
                    dialog.SetNegativeButton("CONTINUE", delegate
                    {
                        DisableFingerPrint();
                    });
                    dialog.SetPositiveButton("OK", delegate
                    {
                        dialog.Dispose();
                    });

                    if (!this.IsFinishing)
                    {
                        dialog.Show();
                    }
                }
                else
                {
                    Intent intent = new Intent(this, typeof(AddSchoolActivity));
                    intent.PutExtra("fromLoginView", true);
                    intent.SetFlags(ActivityFlags.BroughtToFront);
                    intent.SetFlags(ActivityFlags.ClearTop);
                    StartActivity(intent);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Clears the state left by any earlier session, validates the fields, then starts the
        /// password login. The result arrives in downloadComplete under ServiceTag.Login.
        /// </summary>
        public void doLogin(object sender, EventArgs args) //doLogin function call to login service
        {
            try
            {
                // The username and school are saved before validation, so even an empty or failed
                // attempt overwrites the stored username.
                rememberUser();

                // The reset of shared reusables fields and CyteRix student data makes sure nothing
                // from a previous user is shown after this login.
                reusables.LinkedFileStatus = null;
                reusables.innitialized = false;
                reusables.RegisteredSchool = "";
                if (reusables._timer != null)
                {
                    reusables._timer.Dispose();
                }
                GC.Collect();

                reusables.lastSeenStu = 0;
                reusables.DirStaffImgs = null;
                reusables.DirStudentImgs = null;
                reusables.StudentCourseSkillInfo = null;
                reusables.LinksInformation = null;

                CyteRix.cyteRix().student.sections = null;
                CyteRix.cyteRix().student.studentGrades = null;
                CyteRix.cyteRix().student.markingPeriods = null;
                CyteRix.cyteRix().student.periodAttendance = null;
                CyteRix.cyteRix().student.attendance = null;
                CyteRix.cyteRix().student.StudentDemographics = null;

                CyteRix.cyteRix().restrictionListInfo = null;
                CyteRix.cyteRix().student.dicsiplineDetainInfo = null;

                CyteRix.cyteRix().student.courseSkillInfo = null;
                CyteRix.cyteRix().student.studentGPAInfo = null;
                CyteRix.cyteRix().student.withdrawnCourses = null;
                CyteRix.cyteRix().student.markingReportCards = null;
                reusables.markingReportCards = null;

                reusables.ShrtCutImg = 0;

                reusables.calcnt = "";
                reusables.calTxt = "";
                reusables.parentname = "";
                reusables.gradevalidated = "fail";

                reusables.isDemographics = false;

                // Hides the keyboard for both fields before any error dialog or progress spinner
                // appears.
                var imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(txtPassword.WindowToken, 0);
                imm.HideSoftInputFromWindow(txtUsername.WindowToken, 0);
                // Refreshes selectedSchoolDBName from the spinner position, or from the only
                // school when there is just one.
                initializeContext();
                string error = "";
                // The username is checked first, so with both fields empty only the username
                // message is shown.
                if (txtUsername.Text.Length == 0)
                {
                    error = "Please Enter User Name.";
                }
                else if (txtPassword.Text.Length == 0)
                {
                    error = "Please Enter Password.";
                }

                if (error.Length > 0)
                {

                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowErrorMessage(this, "Error", error);
                }
                else
                {
                    // The progress spinner stays visible until downloadComplete, socketError or
                    // error hides it.
                    if (Common.isReachable())
                    {
                        try
                        {
                            progressBar.Visibility = ViewStates.Visible;
                            // An exception while creating or starting the request hides the
                            // spinner and shows its message under the "Login" title.
                            AccountService accServ = new AccountService(ServiceTag.Login, this);
                            accServ.downloadUserInfo(txtUsername.Text, txtPassword.Text, selectedSchoolDBName);
                        }
                        catch (Exception e)
                        {
                            if (progressBar != null)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                            }

                            reusables.ShowErrorMessage(this, "Login", e.Message);
                            reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// With exactly one school it always uses element 0 whatever selectedIndex holds. With
        /// none, ElementAt throws, the exception is logged and selectedSchoolDBName is left
        /// unchanged.
        /// </summary>
        public void initializeContext()
        {
            try
            {
                SchoolInfoDataLayer.SchoolInfoOnLoginDB contextSchool;
                // Count() runs over the query each time this method is called.
                if (schoolContexts1.Count() == 1)
                {
                    contextSchool = schoolContexts1.ElementAt(0);
                }
                else
                {
                    contextSchool = schoolContexts1.ElementAt(selectedIndex);
                }

                saveSelectedSchoolName(contextSchool.SchoolLink);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The one place this method stores a value, called only from initializeContext.
        /// </summary>
        private void saveSelectedSchoolName(string schoolDBName)
        {
            selectedSchoolDBName = schoolDBName;
        }
        /// <summary>
        /// Stores the typed username, the spinner's display name and the SchoolLink in the "MyApp"
        /// preferences. setUserName later reads these back to restore the screen.
        /// </summary>
        private void rememberUser()
        {
            try
            {
                var editor = prefs.Edit();
                editor.PutString("Username", txtUsername.Text);
                // With no adapter attached, SelectedItem is null. The exception is then logged and
                // nothing is committed.
                var schoolName = schoolSpinner.SelectedItem.ToString();
                editor.PutString("SchoolName", schoolName);
                editor.PutString("DBSchoolName", selectedSchoolDBName);
                editor.Commit();
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Removes the same three keys that rememberUser writes.
        /// </summary>
        private void removeUser()
        {
            try
            {
                var editor = prefs.Edit();
                editor.Remove("Username");
                editor.Remove("SchoolName");
                editor.Remove("DBSchoolName");
                editor.Commit();
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Does nothing when no username is stored. Otherwise it fills the username and moves the
        /// spinner to the school whose name matches the saved one.
        /// </summary>
        private void setUserName()
        {
            try
            {
                var userName = prefs.GetString("Username", null);
                var schoolName = prefs.GetString("SchoolName", null);
                var schoolLink = prefs.GetString("DBSchoolName", null);

                if (!String.IsNullOrEmpty(userName))
                {
                    txtUsername.Text = userName;
                    txtUsername.SetSelection(txtUsername.Length());

                    // The saved display name is matched against InstallationName, so renaming a
                    // school breaks the match.
                    var index = getLastSelectedSchoolIndex(schoolName);
                    schoolSpinner.SetSelection(index);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns the position of the first school whose InstallationName equals the argument,
        /// counting from 0. For example, with schools A, B, C and the argument "B", it returns 1.
        /// </summary>
        private int getLastSelectedSchoolIndex(string schoolName)
        {
            int i = 0;
            foreach (var context in schoolContexts1)
            {
                if (context.InstallationName == schoolName)
                {
                    return i;
                }
                i++;
            }
            // Returns -1 when no school name matches.
            return -1;
        }

        //ICyteRixervice
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                // Permissions is the last request in the password login chain, so its completion
                // only hides the spinner.
                if (tag == ServiceTag.Permissions)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.SchoolContext)
                {
                    // A completed school-context request leads straight into the user login with
                    // the current fields and school.
                    try
                    {
                        if (Common.isReachable())
                        {
                            AccountService accServ = new AccountService(ServiceTag.Login, this);
                            accServ.downloadUserInfo(txtUsername.Text, txtPassword.Text, selectedSchoolDBName);
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                        }
                    }
                    catch (Exception e)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }

                        reusables.ShowErrorMessage(this, "Error", e.Message);
                        reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.Login)
                {
                    // With more than one school record, the first one's SchoolCode decides: when
                    // all records share it, the app user details are fetched for that school;
                    // otherwise the user is sent to LoginToActivity.
                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                    {
                        var firstUserDetails = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.First();
                        // For example, records with codes X, X, X fetch details for X, while X, Y
                        // go to LoginToActivity.
                        if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode))
                        {
                            if (Common.isReachable())
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                AccountService accServ = new AccountService(ServiceTag.AppUserDetails, this);
                                accServ.GetMobileAppUserDetails(firstUserDetails.SchoolCode, firstUserDetails.UserGuid);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else
                        {
                            reusables.navigate(this, "LoginToActivity", null, 0);
                        }
                    }
                    else
                    {
                        try
                        {
                            // A locked account goes to LockAccountWebView. An unlocked user must
                            // also be of type CONTACT, with the mobile license set, to continue.
                            if (!CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked)
                            {
                                var editor2 = prefs1.Edit();
                                editor2.PutBoolean("UserLogout", false);
                                editor2.Commit();
                                UserLoginInfo userInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                // For any other user type, or without the license, nothing further
                                // happens here and the progress spinner stays visible.
                                if (userInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                                {
                                    CyteRix.cyteRix().userContactInfo = userInfo;

                                    CyteRix.cyteRix().isDashboardInfoServiceCalled = false;

                                    CyteRix.cyteRix().context.APRecordId = userInfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUID = userInfo.UserGUID;
                                    CyteRix.cyteRix().context.UserId = userInfo.UserID;

                                    var editor1 = prefs1.Edit();
                                    editor1.PutString("loginUserID", userInfo.UserLoginID);
                                    editor1.PutString("loginSchoolCode", userInfo.SchoolCode);
                                    editor1.Commit();

                                    //insights
                                    CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                    CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;
                                    //perm
                                    if (Common.isReachable())
                                    {
                                        AccountService accServices = new AccountService(ServiceTag.Permissions, this);
                                        accServices.getpermissionForTabs();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                    // The permissions request is started and HomeActivity is
                                    // opened at once, without waiting for that request to
                                    // complete.
                                    reusables.isSwitchSchoolOptionVisible = false;
                                    reusables.navigate(this, "HomeActivity", null, 0);
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                reusables.navigate(this, "LockAccountWebView", null, 0);
                            }
                        }
                        catch (Exception e)
                        {
                            reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                    }
                }
                else if (tag == ServiceTag.AppUserDetails)
                {
                    // Repeats the single-school login steps after the app user details arrive,
                    // except that the login ids are not written to prefs1.
                    if (!CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked)
                    {
                        UserLoginInfo userInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                        if (userInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                        {
                            CyteRix.cyteRix().userContactInfo = userInfo;

                            CyteRix.cyteRix().isDashboardInfoServiceCalled = false;

                            CyteRix.cyteRix().context.APRecordId = userInfo.APRecordID;
                            CyteRix.cyteRix().context.APRecordGUID = userInfo.UserGUID;
                            CyteRix.cyteRix().context.UserId = userInfo.UserID;

                            //insights
                            CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                            CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                            CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;
                            //perm
                            if (Common.isReachable())
                            {
                                AccountService accServices = new AccountService(ServiceTag.Permissions, this);
                                accServices.getpermissionForTabs();
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                            reusables.isSwitchSchoolOptionVisible = false;
                            reusables.navigate(this, "HomeActivity", null, 0);
                            progressBar.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        reusables.navigate(this, "LockAccountWebView", null, 0);
                    }
                }
                else if (tag == ServiceTag.BiometricLogin)
                {
                    // The token must exist and have TokenStatus true. Otherwise the alert below is
                    // shown and fingerprint login is turned off.
                    if (CyteRix.cyteRix().userAuthTokenPermissions != null && CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus)
                    {
                        try
                        {
                            if (!CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked)
                            {
                                UserLoginInfo userInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                if (userInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                                {
                                    CyteRix.cyteRix().userContactInfo = userInfo;

                                    CyteRix.cyteRix().isDashboardInfoServiceCalled = false;

                                    CyteRix.cyteRix().context.APRecordId = userInfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUID = userInfo.UserGUID;
                                    CyteRix.cyteRix().context.UserId = userInfo.UserID;

                                    //insights
                                    CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                    CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;

                                    // The switch-school option is offered only when the user has
                                    // more than one school record.
                                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                    {
                                        reusables.isSwitchSchoolOptionVisible = true;
                                    }
                                    else
                                    {
                                        reusables.isSwitchSchoolOptionVisible = false;
                                    }
                                    // Marks the navigation to HomeActivity as coming through the
                                    // biometric path.
                                    reusables.isFromSplash = true;
                                    reusables.navigate(this, "HomeActivity", null, 0);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                }
                            }
                            else
                            {
                                // For a locked account, LockAccountWebView gets "redirectto" with
                                // 2 when there are several school records, or "fromsplash" with 1
                                // for a single one.
                                progressBar.Visibility = ViewStates.Gone;
                                if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                {
                                    reusables.navigate(this, "LockAccountWebView", "redirectto", 2);
                                }
                                else
                                {
                                    reusables.navigate(this, "LockAccountWebView", "fromsplash", 1);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

                            // Any failure while applying the token result logs the exception and
                            // sends the user to AddSchoolActivity.
                            StartActivity(typeof(AddSchoolActivity));
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        // The alert message is SPMsg when IsPasswordChanged is true and LTMsg
                        // otherwise. Its OK button turns off fingerprint login and opens
                        // AddSchoolActivity.
                        int passwordMsg = CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.SPMsg : Resource.String.LTMsg;
                        Android.Support.V7.App.AlertDialog.Builder dialogalert = new Android.Support.V7.App.AlertDialog.Builder(this);
                        dialogalert.SetTitle("Alert");
                        dialogalert.SetMessage(passwordMsg);
                        dialogalert.SetCancelable(false);
                        dialogalert.SetPositiveButton("OK", delegate
                        {
                            DisableFingerPrint();
                            StartActivity(typeof(AddSchoolActivity));
                        });
                        dialogalert.Show();
                    }
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Hides the progress spinner and shows a generic server-unreachable alert.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Unable to reach server. Kindly try after some time.");
        }
        /// <summary>
        /// Hides the progress spinner and shows an invalid-credentials alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Invalid Username or Password.");
        }

        /// <summary>
        /// Asks for confirmation before leaving. Yes clears the initialised flag and disposes the
        /// shared timer before the default back handling; No leaves everything as it was.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                AlertDialog.Builder exitDialog = new AlertDialog.Builder(this);
                exitDialog.SetTitle("Exit");
                exitDialog.SetMessage("Do you want to exit the application?");
                exitDialog.SetCancelable(false);
                // The Yes handler runs the default back behaviour only after the shared reusables
                // state has been reset.
                exitDialog.SetPositiveButton("Yes", delegate
                {
                    reusables.innitialized = false;

                    if (reusables._timer != null)
                    {
                        reusables._timer.Dispose();
                    }
                    base.OnBackPressed();
                });
                exitDialog.SetNegativeButton("No", delegate { return; });

                if (!this.IsFinishing)
                {
                    exitDialog.Show();
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Swallows spinner touches while the fingerprint layout is active and shows a warning
        /// instead, so the school cannot change without disabling fingerprint login first.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            // In the password layout it returns false and the spinner opens normally.
            if (prefs1.GetBoolean("enabledFingerprint", false) && ll_keepme.Visibility == ViewStates.Gone)
            {
                // A single tap sends several touch events. The null check keeps this to one
                // warning until a button clears the field.
                if (dialog == null)
                {
                    dialog = new AlertDialog.Builder(this);
                    dialog.SetTitle("Fingerprint Login Will Be Disabled");
                    dialog.SetMessage("Switching school will disable fingerprint login.\nYou can enable fingerprint login after logging in with your password.");
                    dialog.SetNegativeButton("CONTINUE", delegate
                    {
                        dialog = null;
                        DisableFingerPrint();
                    });
                    dialog.SetPositiveButton("OK", delegate
                    {
                        dialog.Dispose();
                        dialog = null;
                    });

                    if (!this.IsFinishing)
                    {
                        dialog.Show();
                    }
                }
                // Returning true consumes the event, so the spinner's drop-down never opens in
                // this state.
                return true;
            }
            return false;
        }
    }
}
