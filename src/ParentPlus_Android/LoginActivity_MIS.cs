/*
 * Drives a login screen that signs a user in with either a username and password or a device
 * fingerprint, against one of two fixed school installations chosen from a spinner. The chosen
 * school, username, keep-me-logged-in choice and fingerprint preference are kept in shared
 * preferences, so OnCreate and OnStart can rebuild the screen from them on each visit. Both login
 * paths start an AccountService request that carries a ServiceTag and reports back through
 * downloadComplete, socketError or error. downloadComplete then chains further requests or
 * navigates by tag. Before navigating, the login path clears the app-wide state held in reusables
 * and CyteRix so that data from an earlier session is not reused.
 */
using VelbeTix;
using VelbeTix.DataAccessLayer;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ParentPlus_Android.Classes;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using CancellationSignal = Android.Support.V4.OS.CancellationSignal;
namespace ParentPlus_Android
{
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity_MIS : AppCompatActivity, iCyteRixervice, IFingerprintStatus, View.IOnTouchListener
    {
        /// <summary>
        /// Assigned only by loadSchoolContexts, which keeps the query so it can read its first
        /// element.
        /// </summary>
        SQLite.TableQuery<VelbeTix.MobileContext> schoolContexts;
        CheckBox keepMeLoggedInBtn;
        EditText txtUsername;
        EditText txtPassword;
        TextView forgotPwd;
        TextView passwordShowHideTV;
        TextView tv_change;
        TextView tv_fingerprint_status;
        Spinner spinner;
        /// <summary>
        /// Filled in OnCreate with exactly two entries, and the spinner labels are built from it in
        /// the same order. Every index taken from the spinner or from stored preferences therefore
        /// addresses this list directly.
        /// </summary>
        List<SylerioSchoolDetails> sylerioSchoolDetailsList;
        /// <summary>
        /// Parity counter for the password show/hide toggle. Starting at 2 (even) makes the first
        /// tap reveal the password: 2 becomes Hide, 3 becomes Show, 4 becomes Hide again.
        /// </summary>
        int count = 2;
        /// <summary>
        /// School link that is sent with login and forgot-password requests. It is written by
        /// spinner_ItemSelected from the list entry at the selected position, and also by
        /// loadSchoolContexts.
        /// </summary>
        string selectedSchoolDBName;
        string selectedSchoolName;
        /// <summary>
        /// Holds the PermissionInfo store. It is opened in TryToGetPermissions and then used by
        /// CheckCalendarPermission, so that method relies on being called from there.
        /// </summary>
        ISharedPreferences pref;
        LinearLayout progressBar;
        LinearLayout ll_keepme;
        LinearLayout ll_finger;
        FingerprintManagerCompat fingerprintManager;
        /// <summary>
        /// Replaced each time the fingerprint dialog opens, so Tv_cancel_Click always cancels the
        /// most recent Authenticate call.
        /// </summary>
        CancellationSignal _cancellationSignal;
        CryptoObjectHelper CryptObjectHelper;
        /// <summary>
        /// prefs is the MyApp store, which holds the remembered username. prefs1 is
        /// SharedPreferencesData, which holds UsernameKeepMe, enabledFingerprint and UserLogout.
        /// </summary>
        ISharedPreferences prefs, prefs1;
        ImageView img_fingerprint_icon;
        /// <summary>
        /// The fingerprint dialog currently on screen. Success, error, cancel, OnRestart and OnStop
        /// all dismiss it through this field.
        /// </summary>
        AlertDialog dlgAlert;
        /// <summary>
        /// Warning dialog builder used by OnTouch. Non-null means a warning is already showing,
        /// which blocks repeated touches from stacking more dialogs.
        /// </summary>
        AlertDialog.Builder dialog;
        /// <summary>
        /// Read from the spinner right after the adapter is attached and before SetSelection, so it
        /// records the adapter's default position and not the restored one.
        /// </summary>
        int initialSpinnerPosition;
        string SchoolDBName;

        /// <summary>
        /// Index into sylerioSchoolDetailsList. It must stay 0 or 1 because the list always has two
        /// entries.
        /// </summary>
        public int LastSelectedSchoolIndex { get; private set; }

        /// <summary>
        /// Builds the screen, restores the last school and the keep-me-logged-in flag, and wires
        /// every handler. Filling the username and choosing between the fingerprint and password
        /// layouts is left to OnStart, which runs after this on every visit.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.Login_MIS);
                prefs = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                prefs1 = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                // to know that this activity is not active
                reusables.IsActivityActive = false;
                // Clears the registered-school marker before any login path can run.
                reusables.RegisteredSchool = "";
                // Create your application here
                Button btnLogin = (Button)FindViewById(Resource.Id.loginBtn);
                ImageView logoImageView = (ImageView)FindViewById(Resource.Id.ivlogo);
                keepMeLoggedInBtn = (CheckBox)FindViewById(Resource.Id.keepmeloggedin);
                txtUsername = (EditText)FindViewById(Resource.Id.editUsername);
                txtPassword = (EditText)FindViewById(Resource.Id.editPassword);
                forgotPwd = (TextView)FindViewById(Resource.Id.forgotPwd);
                progressBar = (LinearLayout)FindViewById(Resource.Id.pbLogin);
                // Hidden at startup. It is shown only while a network request or a navigation is
                // in progress.
                progressBar.Visibility = ViewStates.Gone;
                TextView tvFooterInformation = (TextView)FindViewById(Resource.Id.footer_info);

                tvFooterInformation.Text = "Copyright © " + DateTime.Now.Year + " Dralevik Software";
                passwordShowHideTV = (TextView)FindViewById(Resource.Id.ShowPasswordTV);
                passwordShowHideTV.Text = "Show";

                ll_keepme = (LinearLayout)FindViewById(Resource.Id.ll_keepme);
                ll_finger = (LinearLayout)FindViewById(Resource.Id.ll_fingerprint);
                tv_change = (TextView)FindViewById(Resource.Id.tv_change);
                spinner = (Spinner)FindViewById(Resource.Id.spinner);
                // Touches on the spinner go to OnTouch first, which can swallow them while
                // fingerprint login is active.
                spinner.SetOnTouchListener(this);

                // The two installations are fixed here. SchoolLink is the value passed to the
                // service as the school name.
                sylerioSchoolDetailsList = new List<SylerioSchoolDetails>();
                SylerioSchoolDetails ps = new SylerioSchoolDetails { InstallationName = "TORMETO Upper", SchoolLink = "pcaupper" }; // "TORMETO Upper"
                SylerioSchoolDetails psSch = new SylerioSchoolDetails { InstallationName = "TORMETO Lower", SchoolLink = "pcalower" };  //"TORMETO Lower"
                sylerioSchoolDetailsList.Add(ps);
                sylerioSchoolDetailsList.Add(psSch);
                // The spinner labels are built from the same list, so position N in the spinner
                // maps to sylerioSchoolDetailsList[N].
                List<string> schoolTestNameList = new List<string> { sylerioSchoolDetailsList[0].InstallationName, sylerioSchoolDetailsList[1].InstallationName };


                ISharedPreferences pref1 = Application.Context.GetSharedPreferences("MyAppLoginSchool", FileCreationMode.Private);
                // Labels come from schoolTestNameList, so spinner position N shows
                // sylerioSchoolDetailsList[N].InstallationName.
                ArrayAdapter<string> schoolTestAdapter = new ArrayAdapter<string>(this,
                          Android.Resource.Layout.SimpleSpinnerItem, schoolTestNameList);
                schoolTestAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                spinner.Adapter = schoolTestAdapter;
                // Attached before SetSelection so that selecting a restored position goes through
                // the same handler that updates SchoolDBName and selectedSchoolDBName.
                spinner.ItemSelected += spinner_ItemSelected;
                initialSpinnerPosition = spinner.SelectedItemPosition;
                // The index is stored as text. A missing or empty value falls back to the first
                // school, and a stored "1" is parsed to select the second.
                if (string.IsNullOrEmpty(pref1.GetString("LastSelectedIndex", string.Empty)))
                    LastSelectedSchoolIndex = 0;
                else
                    LastSelectedSchoolIndex = Convert.ToInt16(pref1.GetString("LastSelectedIndex", string.Empty));

                // Set here and again in spinner_ItemSelected, so it follows the spinner from the
                // restored index onward.
                SchoolDBName = sylerioSchoolDetailsList[LastSelectedSchoolIndex].SchoolLink;
                spinner.SetSelection(LastSelectedSchoolIndex);

                // Login runs doLogin. The password field's Done key reaches it as well, through
                // PerformClick.
                btnLogin.Click += doLogin;
                keepMeLoggedInBtn.CheckedChange += KeepMeLoggedInBtn_CheckedChange;

                ll_finger.Click += Ll_finger_Click;
                tv_change.Click += Tv_change_Click;

                forgotPwd.Click += openForgotAct;
                // Created once here and reused by every ShowFingerDialog call to build the crypto
                // object passed to Authenticate.
                CryptObjectHelper = new CryptoObjectHelper();

                // Done on the keyboard triggers the login button. Any other action is left
                // unhandled, so the system default still applies.
                txtPassword.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
                {
                    e.Handled = false;
                    if (e.ActionId == ImeAction.Done)
                    {
                        btnLogin.PerformClick();
                        e.Handled = true;
                    }
                };

                passwordShowHideTV.Click += delegate (object a, EventArgs c)
                {
                    try
                    {
                        // An even count switches the field to plain text and an odd count back to
                        // password masking. Each tap increments the count, so the state
                        // alternates.
                        if (count % 2 == 0)
                        {
                            txtPassword.InputType = InputTypes.ClassText;
                            count++;
                            passwordShowHideTV.Text = "Hide";
                        }
                        else
                        {
                            txtPassword.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                            count++;
                            passwordShowHideTV.Text = "Show";
                        }
                        // Changing InputType moves the cursor, so it is put back at the end of the
                        // text.
                        txtPassword.SetSelection(txtPassword.Length());
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                };
                // CheckedChange is already attached, so restoring the box to checked fires the
                // handler and writes the same stored value back.
                if (prefs1.GetBoolean("UsernameKeepMe", false))
                {
                    keepMeLoggedInBtn.Checked = true;
                }
                else
                {
                    keepMeLoggedInBtn.Checked = false;
                }
                // On API 23 and above this may prompt once for calendar permissions.
                TryToGetPermissions();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fires for every selection, including one made through SetSelection. It stores the
        /// position as text under LastSelectedIndex and updates both school-link fields from the
        /// list entry at that position.
        /// </summary>
        private void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                Spinner spinner = (Spinner)sender;
                // The selected label is read but not used further in this handler.
                var toast = spinner.GetItemAtPosition(e.Position);

                ISharedPreferences pref1 = Application.Context.GetSharedPreferences("MyAppLoginSchool", FileCreationMode.Private);
                ISharedPreferencesEditor editor = pref1.Edit();
                editor.PutString("LastSelectedIndex", e.Position + "");
                LastSelectedSchoolIndex = e.Position;
                SchoolDBName = sylerioSchoolDetailsList[LastSelectedSchoolIndex].SchoolLink;
                editor.Commit(); // commit changes
                selectedSchoolDBName = sylerioSchoolDetailsList[LastSelectedSchoolIndex].SchoolLink;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Saves the checkbox state at once, so OnCreate can restore it on the next launch.
        /// </summary>
        private void KeepMeLoggedInBtn_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ISharedPreferencesEditor editor = prefs1.Edit();
            editor.PutBoolean("UsernameKeepMe", e.IsChecked);
            editor.Commit(); // commit changes
        }
        /// <summary>
        /// Second step of fingerprint login. Once the sensor accepts a finger, it asks the service
        /// to validate the stored mobile auth token. The answer arrives in downloadComplete under
        /// ServiceTag.BiometricLogin.
        /// </summary>
        async Task ValidateBiometricUser()
        {
            try
            {
                if (VelbeTix.Common.isReachable() == true)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    AccountService accountService = new AccountService(ServiceTag.BiometricLogin, this);
                    accountService.ValidateMobileAuthToken();
                }
                else
                {
                    // With no network, no request is made and the fingerprint dialog has already
                    // been dismissed, so the user falls back to a manual retry.
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                // Hidden here because a thrown request means no downloadComplete callback will
                // come to hide it.
                progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Checks that the platform permission for the sensor is granted before looking at the
        /// hardware. API 28 and above needs UseBiometric, and API 23 to 27 needs UseFingerprint. On
        /// older versions, or when the permission is missing, the method returns without changing
        /// the layout.
        /// </summary>
        private void FingerPrintMathod()
        {
            try
            {
                fingerprintManager = FingerprintManagerCompat.From(this);
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.P)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseBiometric) != Android.Content.PM.Permission.Granted)
                    {
                        return;
                    }
                    else
                    {
                        CheckingFingerPrintAvailability();
                    }
                }
                else if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
                {
                    if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.UseFingerprint) != Android.Content.PM.Permission.Granted)
                    {
                        return;
                    }
                    else
                    {
                        CheckingFingerPrintAvailability();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Picks the layout for fingerprint mode. If there is no sensor, no enrolled finger, or
        /// UserDataValidated reports false, the screen stays in password mode. Otherwise it shows
        /// the fingerprint row and opens the sensor dialog straight away.
        /// </summary>
        private void CheckingFingerPrintAvailability()
        {
            try
            {
                if (!fingerprintManager.IsHardwareDetected || !fingerprintManager.HasEnrolledFingerprints || !UserDataValidated())
                {
                    ll_keepme.Visibility = ViewStates.Visible;
                    ll_finger.Visibility = ViewStates.Gone;
                    tv_change.Visibility = ViewStates.Gone;
                    txtUsername.Alpha = 1f;
                    txtUsername.Focusable = true;
                    txtUsername.FocusableInTouchMode = true;
                    txtUsername.SetSelection(txtUsername.Length());
                }
                else
                {
                    // The remembered username fills the field. When one exists, the field is
                    // dimmed and made unfocusable so the fingerprint login stays tied to that user
                    // until "change" is tapped.
                    txtUsername.Text = prefs.GetString("Username", "");
                    ll_keepme.Visibility = ViewStates.Gone;
                    ll_finger.Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(txtUsername.Text))
                    {
                        tv_change.Visibility = ViewStates.Visible;
                        txtUsername.Alpha = 0.5f;
                        txtUsername.Focusable = false;
                        txtUsername.FocusableInTouchMode = false;
                    }
                    else
                    {
                        tv_change.Visibility = ViewStates.Gone;
                        txtUsername.Alpha = 1f;
                        txtUsername.Focusable = true;
                        txtUsername.FocusableInTouchMode = true;
                        // With no remembered username, the field stays editable even though the
                        // fingerprint row is shown.
                        txtUsername.SetSelection(txtUsername.Length());
                    }
                    ShowFingerDialog();
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void Tv_change_Click(object sender, EventArgs e)
        {
            DisableFingerPrint();
        }
        /// <summary>
        /// Returns the screen to password mode and persists enabledFingerprint as false, so later
        /// OnStart calls skip FingerPrintMathod until it is switched on again. Used by the "change"
        /// link, by the school-switch warning and after a rejected biometric token.
        /// </summary>
        private void DisableFingerPrint()
        {
            try
            {
                tv_change.Visibility = ViewStates.Gone;
                txtUsername.Alpha = 1f;
                txtUsername.Focusable = true;
                txtUsername.FocusableInTouchMode = true;
                txtUsername.SetSelection(txtUsername.Length());
                ll_keepme.Visibility = ViewStates.Visible;
                ll_finger.Visibility = ViewStates.Gone;
                ISharedPreferencesEditor editor1 = prefs1.Edit();
                editor1.PutBoolean("enabledFingerprint", false);
                editor1.Commit();
                txtUsername.RequestFocus();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void Ll_finger_Click(object sender, EventArgs e)
        {
            ShowFingerDialog();
        }

        /// <summary>
        /// Opens a non-cancelable dialog that prompts for a finger and starts sensor
        /// authentication. The dialog's status text and icon are stored in fields, so
        /// FailedFingerPrint can update them while the dialog is open.
        /// </summary>
        void ShowFingerDialog()
        {
            try
            {

                dlgAlert = (new AlertDialog.Builder(this)).Create();
                View viewLayout = LayoutInflater.Inflate(Resource.Layout.CustomDialog_Fingerprint, null);
                TextView tv_cancel = (TextView)viewLayout.FindViewById(Resource.Id.tv_cancel);
                tv_fingerprint_status = (TextView)viewLayout.FindViewById(Resource.Id.tv_fingerprint_status);
                img_fingerprint_icon = (ImageView)viewLayout.FindViewById(Resource.Id.image_dialog);
                TextView tv_title = viewLayout.FindViewById<TextView>(Resource.Id.tv_title_d);
                TextView tv_description = viewLayout.FindViewById<TextView>(Resource.Id.tv_description);
                // The app's own label is looked up at runtime for the dialog title and
                // description.
                string applicationName = PackageManager.GetApplicationLabel(
                         PackageManager.GetApplicationInfo(PackageName, 0));
                tv_title.Text = "Login to " + applicationName;
                tv_description.Text = "Use your fingerprint to access " + applicationName;
                tv_cancel.Click += Tv_cancel_Click;
                // Back and outside taps cannot close the dialog. Only the cancel text, a sensor
                // result or a lifecycle callback dismisses it.
                dlgAlert.SetCancelable(false);
                dlgAlert.SetView(viewLayout);
                dlgAlert.Show();
                DisplayMetrics displayMetrics = Resources.DisplayMetrics;
                // The window is resized after Show, when it exists. The width is three quarters of
                // the screen, for example 1080 px becomes 810 px, and -2 is the wrap-content
                // height.
                dlgAlert.Window.SetLayout((displayMetrics.WidthPixels * 3) / 4, -2);
                dlgAlert.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
                _cancellationSignal = new CancellationSignal();
                // A new FingerprintHandler is created for each attempt, and this activity is
                // passed to it as the status receiver.
                fingerprintManager.Authenticate(CryptObjectHelper.BuildCryptoObject(), 0, _cancellationSignal, new FingerprintHandler(this, this), null);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns true only when UpdateUserDeatailsInfo returns false. Any exception is logged and
        /// yields false, which keeps the password layout.
        /// </summary>
        private bool UserDataValidated()
        {
            try
            {
                SharedPreferencesDataLayer sharedPreferencesDataLayer = new SharedPreferencesDataLayer();
                if (sharedPreferencesDataLayer.UpdateUserDeatailsInfo() == false)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return false;
        }
        /// <summary>
        /// Shows the not-recognized state at once, then restores the prompt text and icon 2000 ms
        /// later. The delayed post is queued first, but it runs only after the immediate update.
        /// </summary>
        public void FailedFingerPrint()
        {
            try
            {
                Handler handler = new Handler();
                handler.PostDelayed(() =>
                {
                    tv_fingerprint_status.SetTextColor(Android.Graphics.Color.ParseColor("#535353"));
                    tv_fingerprint_status.Text = "Touch the Sensor";
                    img_fingerprint_icon.SetImageResource(Resource.Drawable.icon_touchport);
                }, 2000);
                tv_fingerprint_status.SetTextColor(Android.Graphics.Color.ParseColor("#E33333"));
                tv_fingerprint_status.Text = "Fingerprint not recognized. Try again.";
                img_fingerprint_icon.SetImageResource(Resource.Drawable.icon_fingerprint_error);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Closes the sensor dialog before starting token validation, so the progress bar shown by
        /// ValidateBiometricUser is visible behind it.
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
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// An error id of 5 leaves the dialog open and shows nothing. Any other id closes the
        /// dialog and shows the message in an alert.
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
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Closing the dialog alone would leave the sensor listening, so the pending authentication
        /// is cancelled as well.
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
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Despite the field name, it lists the two calendar permissions requested together by
        /// CheckCalendarPermission.
        /// </summary>
        private readonly string[] PermissionsLocation =
        {
                 Android.Manifest.Permission.ReadCalendar,
                 Android.Manifest.Permission.WriteCalendar,
        };
        /// <summary>
        /// Requests are made only on API 23 and above, and only while PrermissionGrant in the
        /// PermissionInfo store is false.
        /// </summary>
        private void TryToGetPermissions()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    pref = Application.Context.GetSharedPreferences("PermissionInfo", FileCreationMode.Private);
                    if (pref.GetBoolean("PrermissionGrant", false) == false)
                    {
                        CheckCalendarPermission();

                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Only READ_CALENDAR is checked, but both listed permissions are requested. The flag is
        /// written right after the request is made, whatever the user answers, so the prompt is not
        /// shown again from here.
        /// </summary>
        private void CheckCalendarPermission()
        {
            try
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadCalendar) != Android.Content.PM.Permission.Granted)
                {
                    RequestPermissions(PermissionsLocation, 0);
                    ISharedPreferencesEditor editor1 = pref.Edit();
                    editor1.PutBoolean("PrermissionGrant", true);
                    editor1.Apply();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shows the progress bar, then opens ForgotActivity with the selected school link as the
        /// schoolName extra. OnStop hides the bar once this screen leaves the foreground.
        /// </summary>
        public void openForgotAct(object sender, System.EventArgs args)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                Intent newIntent = new Intent(this, typeof(ForgotActivity));
                newIntent.PutExtra("schoolName", selectedSchoolDBName);
                newIntent.SetFlags(ActivityFlags.BroughtToFront);
                this.StartActivity(newIntent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Runs on every visit, including a return from another screen. It refills the username,
        /// clears the password, then chooses fingerprint or password mode from the
        /// enabledFingerprint preference.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                setUserName();
                txtPassword.Text = "";
                if (prefs1.GetBoolean("enabledFingerprint", false))
                {
                    // Fingerprint mode may still fall back to the password layout inside
                    // CheckingFingerPrintAvailability.
                    FingerPrintMathod();
                }
                else
                {
                    ll_keepme.Visibility = ViewStates.Visible;
                    ll_finger.Visibility = ViewStates.Gone;
                    tv_change.Visibility = ViewStates.Gone;
                    txtUsername.Alpha = 1f;
                    txtUsername.Focusable = true;
                    txtUsername.FocusableInTouchMode = true;
                    // In password mode the stored username is written again here, overriding what
                    // setUserName just set.
                    txtUsername.Text = prefs.GetString("Username", null);
                    txtUsername.SetSelection(txtUsername.Length());
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #region Analytics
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
        #endregion
        /// <summary>
        /// A dialog left over from before the activity was stopped is closed when it restarts.
        /// OnStart then decides whether to open a new one.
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
        /// Dismissing here also means the next OnStart starts from a clean screen. Hiding the
        /// progress bar covers requests that navigated away while it was showing.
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
        /// Takes the first stored school context and copies its database name and school name into
        /// the fields used for login and the shared reusables.schoolNameReuse.
        /// </summary>
        private void loadSchoolContexts()
        {
            try
            {
                SchoolInfoDataLayer schoolInfoDataLayer = new SchoolInfoDataLayer();
                schoolContexts = schoolInfoDataLayer.getSchoolContext();
                MobileContext context = schoolContexts.ElementAt(0);
                selectedSchoolDBName = context.schoolDBName;
                selectedSchoolName = context.schoolName;
                reusables.schoolNameReuse = selectedSchoolDBName;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Password login. It saves the username and school, resets app-wide session data and the
        /// shared timer, and hides the keyboard. It then checks that the fields are filled and that
        /// the network is reachable before calling downloadUserInfo with ServiceTag.Login.
        /// </summary>
        public void doLogin(object sender, System.EventArgs args)
        {
            try
            {
                // Runs before validation, so the typed username is saved even when the password is
                // empty or the request fails.
                rememberUser();
                reusables.innitialized = false;
                reusables.LinkedFileStatus = null;
                reusables.RegisteredSchool = "";
                if (reusables._timer != null)
                {
                    reusables._timer.Dispose();
                }
                // Forces a collection after the cached session data above has been released.
                System.GC.Collect();
                reusables.lastSeenStu = 0;
                reusables.DirStaffImgs = null;
                reusables.DirStudentImgs = null;
                reusables.LinksInformation = null;
                reusables.StudentCourseSkillInfo = null;
                // Per-student data cached on the CyteRix instance is cleared, so nothing from a
                // previous account carries over into the next login.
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
                var imm = (global::Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(txtPassword.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                imm.HideSoftInputFromWindow(txtUsername.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                string errorMessage = "";
                // Username is checked first, so an empty username hides any password error. The
                // first non-empty message stops the login with an alert.
                if (txtUsername.Text.Length == 0)
                    errorMessage = "Please Enter User Name." ;
                else if (txtPassword.Text.Length == 0)
                    errorMessage = "Please Enter Password.";
                if (errorMessage.Length > 0)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowErrorMessage(this, "Error", errorMessage);
                    return;
                }
                if (VelbeTix.Common.isReachable() == true)
                {
                    try
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        AccountService accountService = new AccountService(ServiceTag.Login, this);
                        // The result is delivered later through
                        // downloadComplete(ServiceTag.Login), or through error() or socketError().
                        accountService.downloadUserInfo(txtUsername.Text, txtPassword.Text, selectedSchoolDBName);
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Login", ex.Message);
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Writes the username, school name and school link to the MyApp store. setUserName and
        /// OnStart read the username back on later visits.
        /// </summary>
        private void rememberUser()
        {
            try
            {
                var preferences = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                var prefEditor = preferences.Edit();
                prefEditor.PutString("Username", txtUsername.Text);
                prefEditor.PutString("SchoolName", selectedSchoolName);
                prefEditor.PutString("DBSchoolName", selectedSchoolDBName);
                prefEditor.Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deletes the three MyApp entries that rememberUser writes.
        /// </summary>
        private void removeUser()
        {
            try
            {
                var preferences = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                var prefEditor = preferences.Edit();
                prefEditor.Remove("Username");
                prefEditor.Remove("SchoolName");
                prefEditor.Remove("DBSchoolName");
                prefEditor.Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Puts the stored username in the field and the cursor at its end. A null or empty value
        /// leaves the field unchanged.
        /// </summary>
        private void setUserName()
        {
            try
            {
                var preferences = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private);
                string username = preferences.GetString("Username", null);
                string schoolname = preferences.GetString("SchoolName", null);
                string dbschoolname = preferences.GetString("DBSchoolName", null);
                if (!string.IsNullOrEmpty(username))
                {
                    txtUsername.Text = username;
                    txtUsername.SetSelection(txtUsername.Length());
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Single callback for every AccountService request started from this screen. The tag tells
        /// which request finished, and each branch either ends the flow, starts the next request,
        /// or navigates.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                // The permissions request is started just before navigating home, so its
                // completion only needs to hide the progress bar.
                if (tag == ServiceTag.Permissions)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    return;
                }
                else if (tag == ServiceTag.SchoolContext)
                {
                    try
                    {
                        // Completion of the school-context step leads straight into the user-info
                        // request, using the fields' current values.
                        if (VelbeTix.Common.isReachable() == true)
                        {
                            AccountService accountService = new AccountService(ServiceTag.Login, this);
                            accountService.downloadUserInfo(txtUsername.Text, txtPassword.Text, selectedSchoolDBName);
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.Message);
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.Login)
                {
                    // More than one user-and-school entry means the account is linked to several
                    // records. If every entry has the same SchoolCode as the first, details for
                    // the first are fetched; for example codes A, A, A fetch A. Otherwise, for
                    // example A, A, B, the user picks on LoginToActivity.
                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                    {
                        var firstUserDetails = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.First();
                        if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode))
                        {

                            if (VelbeTix.Common.isReachable() == true)
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                AccountService accountService = new AccountService(ServiceTag.AppUserDetails, this);
                                accountService.GetMobileAppUserDetails(firstUserDetails.SchoolCode, firstUserDetails.UserGuid);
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
                            // Single-entry path. A locked account goes to LockAccountWebView.
                            // Otherwise the stored UserLogout flag is cleared before the user's
                            // details are checked.
                            if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked == false)
                            {
                                ISharedPreferencesEditor editor = prefs1.Edit();
                                editor.PutBoolean("UserLogout", false);
                                editor.Commit();
                                UserLoginInfo userLoginInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                // Only CONTACT users with the parent app license go on. Their ids
                                // are copied into the shared context, and the login id and school
                                // code are saved to preferences.
                                if (userLoginInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                                {
                                    CyteRix.cyteRix().userContactInfo = userLoginInfo;
                                    CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                                    CyteRix.cyteRix().context.APRecordIdk__BackingField = userLoginInfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUIDk__BackingField = userLoginInfo.UserGUID;
                                    CyteRix.cyteRix().context.UserIdk__BackingField = userLoginInfo.UserID;
                                    ISharedPreferencesEditor Preferencesedit = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();
                                    Preferencesedit.PutString("loginUserID", userLoginInfo.UserLoginID);
                                    Preferencesedit.PutString("loginSchoolCode", userLoginInfo.SchoolCode);
                                    Preferencesedit.Commit();

                                    CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                    CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;

                                    if (VelbeTix.Common.isReachable() == true)
                                    {
                                        AccountService accountService1 = new AccountService(ServiceTag.Permissions, this);
                                        // The tab-permission request is started without waiting.
                                        // Navigation to HomeActivity follows immediately, and the
                                        // request's completion returns with
                                        // ServiceTag.Permissions.
                                        accountService1.getpermissionForTabs();
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }

                                    // A user with a single record has no other school to switch
                                    // to.
                                    reusables.isSwitchSchoolOptionVisible = false;
                                    reusables.navigate(this, "HomeActivity", null, 0);
                                }
                            }
                            else
                            {
                                reusables.navigate(this, "LockAccountWebView", null, 0);
                            }
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                        }
                    }

                }
                else if (tag == ServiceTag.AppUserDetails)
                {
                    // Same handling as the single-entry Login path once the chosen record's
                    // details are loaded, except that the login id and school code are not written
                    // to preferences.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserAccountLocked == false)
                    {
                        UserLoginInfo userLoginInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                        if (userLoginInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                        {
                            CyteRix.cyteRix().userContactInfo = userLoginInfo;
                            CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                            CyteRix.cyteRix().context.APRecordIdk__BackingField = userLoginInfo.APRecordID;
                            CyteRix.cyteRix().context.APRecordGUIDk__BackingField = userLoginInfo.UserGUID;
                            CyteRix.cyteRix().context.UserIdk__BackingField = userLoginInfo.UserID;
                            CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                            CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                            CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;
                            if (VelbeTix.Common.isReachable() == true)
                            {
                                AccountService accountService1 = new AccountService(ServiceTag.Permissions, this);
                                accountService1.getpermissionForTabs();
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                            reusables.isSwitchSchoolOptionVisible = false;
                            reusables.navigate(this, "HomeActivity", null, 0);
                        }
                    }
                    else
                    {
                        reusables.navigate(this, "LockAccountWebView", null, 0);
                    }
                }
                else if (tag == ServiceTag.BiometricLogin)
                {
                    // A valid token leads to the lock check. A null result or an invalid token
                    // falls through to the alert that ends fingerprint login.
                    if (CyteRix.cyteRix().userAuthTokenPermissions != null && CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus == true)
                    {
                        try
                        {
                            if (CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked == false)
                            {
                                UserLoginInfo userLoginInfo = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
                                if (userLoginInfo.UserType == "CONTACT" && CyteRix.mobileContext.ParentMobileAppLicense)
                                {
                                    CyteRix.cyteRix().userContactInfo = userLoginInfo;
                                    CyteRix.cyteRix().isDashboardInfoServiceCalled = false;
                                    CyteRix.cyteRix().context.APRecordIdk__BackingField = userLoginInfo.APRecordID;
                                    CyteRix.cyteRix().context.APRecordGUIDk__BackingField = userLoginInfo.UserGUID;
                                    CyteRix.cyteRix().context.UserIdk__BackingField = userLoginInfo.UserID;
                                    CyteRix.cyteRix().UserNameForInsights = CyteRix.cyteRix().userContactInfo.UserFullName;
                                    CyteRix.cyteRix().UserLoginIDForInsights = CyteRix.cyteRix().userContactInfo.UserLoginID;
                                    CyteRix.cyteRix().SchoolDBNameForInsights = CyteRix.cyteRix().userContactInfo.SchoolName;
                                    // The switch-school option is offered only when the account
                                    // has more than one user-and-school entry.
                                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                                    {
                                        reusables.isSwitchSchoolOptionVisible = true;
                                    }
                                    else
                                    {
                                        reusables.isSwitchSchoolOptionVisible = false;
                                    }
                                    // Marks the navigation as coming from an automatic sign-in
                                    // rather than a password login.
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
                                progressBar.Visibility = ViewStates.Gone;
                                // Locked accounts go to the lock page. The extra is "redirectto"
                                // with 2 for multi-record accounts and "fromsplash" with 1
                                // otherwise.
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
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                            // On any failure in this branch the user is sent to AddSchoolActivity.
                            this.StartActivity(typeof(AddSchoolActivity));
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        // When IsPasswordChanged is true, the alert says the password changed. For
                        // false, or a null result, it says the account was used on another device.
                        int returnMessage = CyteRix.cyteRix().userAuthTokenPermissions?.IsPasswordChanged == true ? Resource.String.eSisPasswordChanged : Resource.String.eSisLoggedInUsingOtherDevices;
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        builder.SetTitle("Alert");
                        builder.SetMessage(returnMessage);
                        builder.SetCancelable(false);
                        builder.SetPositiveButton("OK", (a, c) =>
                        {
                            // Confirming turns fingerprint login off before leaving for
                            // AddSchoolActivity, so the stale token is not tried again.
                            DisableFingerPrint();
                            this.StartActivity(typeof(AddSchoolActivity));
                        });
                        builder.Show();
                    }
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Called when a request times out. It clears the progress bar and asks the user to retry.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Request timed out. Please try again.");
        }

        /// <summary>
        /// Called when the service rejects the request. It always reports invalid credentials.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Invalid Username or Password.");
        }

        /// <summary>
        /// Asks before leaving. Yes clears the initialized flag and disposes the shared timer
        /// before the default back action. No only closes the dialog.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                var dialog = new AlertDialog.Builder(this);
                dialog.SetTitle("Exit");
                dialog.SetMessage("Do you want to exit the application?");
                dialog.SetCancelable(false);
                dialog.SetPositiveButton("Yes", (a, c) =>
                {
                    reusables.innitialized = false;
                    if (reusables._timer != null)
                    {
                        reusables._timer.Dispose();
                    }
                    base.OnBackPressed();
                });
                dialog.SetNegativeButton("No", (a, c) =>
                {


                });
                dialog.Show();

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Touch listener for the school spinner. While fingerprint login is enabled and its layout
        /// is shown, the touch is consumed so the spinner does not open, and a warning is shown
        /// instead. In any other state it returns false and the spinner behaves normally.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (prefs1.GetBoolean("enabledFingerprint", false) && ll_keepme.Visibility == ViewStates.Gone)
            {
                if (dialog == null)
                {
                    dialog = new AlertDialog.Builder(this);
                    dialog.SetTitle("Fingerprint Login Will Be Disabled");
                    dialog.SetMessage("Switching school will disable fingerprint login.\nYou can enable fingerprint login after logging in with your password.");
                    // CONTINUE calls DisableFingerPrint, which shows the keep-me row again, so the
                    // next touch opens the spinner.
                    dialog.SetNegativeButton("CONTINUE", (a, c) => {
                        dialog = null;
                        DisableFingerPrint();
                    });
                    // OK keeps fingerprint login and drops the builder, so a later touch shows the
                    // warning again.
                    dialog.SetPositiveButton("OK", (a, c) => {
                        dialog.Dispose();
                        dialog = null;
                    });
                    // Skips showing the dialog while the activity is finishing. The builder still
                    // stays set until one of its buttons runs.
                    if (!IsFinishing)
                        dialog.Show();
                }
                return true;
            }
            return false;
        }
    }
}
