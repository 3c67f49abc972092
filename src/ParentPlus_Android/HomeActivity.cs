/*
 * Runs the home screen shown after login: a navigation drawer with an expandable menu, a list of
 * dashboard tiles, a gallery of student photos and a single shortcut button. OnCreate builds the
 * drawer and starts downloadForMainScreen. Each service request is built with a ServiceTag and
 * this activity, and its result comes back to downloadComplete, which moves the chain along:
 * permissions or dashboard counts, then optionally the unread email count, then
 * CallHealthQuestionnaire, and finally LoadHomeScreenUI. LoadHomeScreenUI fills the screen and
 * then hands off to the fingerprint prompt and to push-notification routing or registration. State
 * is shared through static reusables fields, the object returned by CyteRix.cyteRix(), the
 * "SharedPreferencesData" and "AppData" preference files, and the push preference rows kept by
 * SchoolInfoDataLayer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelbeTix;
using VelbeTix.DataAccessLayer;
using ParentPlus_Android.Activities;
using VelbeTix.ServiceLayer;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Provider;
using Android.Support.V7.App;
using Android.Gms.Common;
using Firebase;
using Firebase.Messaging;
using ParentPlus_Android.Adapter;
using Android.Support.Design.Widget;
using Android.Locations;
using Android.Text;
using System.Threading.Tasks;
using ParentPlus_Android.Model;
using Android.Util;
using Java.Interop;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using DrawerLayout = Android.Support.V4.Widget.DrawerLayout;

namespace ParentPlus_Android
{
    /// <summary>
    /// Portrait is locked, and Orientation and ScreenSize are listed as handled by the activity
    /// itself, so Android does not recreate it for those changes and the fields set in OnCreate
    /// stay in place.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {

        /// <summary>
        /// Read from the "fromClassView" intent extra in OnCreate; it stays false when the caller
        /// did not supply the extra.
        /// </summary>
        public bool fromClassView = false;
        /// <summary>
        /// Mirrors the "don't show again" checkbox of the fingerprint popup. Tv_Skip_Click reads it
        /// to choose between hiding the popup for good and putting it off until the next day.
        /// </summary>
        public bool isDontShowChecked = false;
        public AnnouncementInfo announcement;
        LinearLayout myGallery, myGallerymenu;
        ListView HM_info;
        TextView anounceCount, notifCount;
        ImageView ShortCutBtn;
        /// <summary>
        /// Filled from CyteRix.cyteRix().getStudents() in LoadHomeScreenUI and used there both to
        /// size the photo tiles and to fill the two galleries.
        /// </summary>
        StudentInfo[] students;
        /// <summary>
        /// preference is reopened on the "AppData" file before each navigation that writes
        /// "frompage". prefs is opened once in OnCreate on "SharedPreferencesData" and holds the
        /// logout flag, the push registration keys and the fingerprint popup keys.
        /// </summary>
        ISharedPreferences preference, prefs;
        /// <summary>
        /// progressBar is a layout used as a loading overlay. It is shown when a download starts
        /// and hidden at the end of LoadHomeScreenUI, in error and socketError, when the device is
        /// offline, and in several catch blocks.
        /// </summary>
        LinearLayout progressBar, ll_Maincontainer;
        /// <summary>
        /// Reset to false at the start of every PushNotificationNavigation call and set to true
        /// only just before an attendance push opens ClassActivity. Because it is public and
        /// static, it can be read outside this instance.
        /// </summary>
        public static bool attendenceNavigation = false;
        ExpandableListView nav_expandableList;
        home_screen_adapter home_adapter;
        DrawerLayout nav_drawer;
        LeftMenuAdapter menuAdapter;
        /// <summary>
        /// Stays null until InitializePopUp creates the fingerprint prompt. The Skip and Enable
        /// handlers both dismiss it before doing anything else.
        /// </summary>
        AlertDialog dlgAlertForAppLock = null;
        /// <summary>
        /// Assigned in CheckFingerPrint and read again in Ll_EnableFingerPrint_Click. The enable
        /// handler therefore depends on CheckFingerPrint having run first, which happens because
        /// the popup is only shown from there.
        /// </summary>
        Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat fingerprintManager;
        /// <summary>
        /// Builds the layout, drawer, left menu and header, then starts the download chain.
        /// Everything is wrapped in one try, so a failure at any step is passed to
        /// reusables.generalInsight and the steps after it are skipped.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // Android requires window features to be requested before any content is set, so
                // this call has to come before base.OnCreate and SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                fromClassView = Intent.GetBooleanExtra("fromClassView", false);
                SetContentView(Resource.Layout.home_screen);
                ll_Maincontainer = FindViewById<LinearLayout>(Resource.Id.ll_Maincontainer);
                prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                nav_drawer = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
                // The toggle is created without a toolbar and only listens to the drawer.
                // SyncState matches its state to the drawer's current open or closed state; the
                // drawer itself is opened by the custom menu button below.
                ActionBarDrawerToggle Toggle = new ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.openDrawer, Resource.String.closeDrawer);
                nav_drawer.AddDrawerListener(Toggle);
                Toggle.SyncState();
                var btn_menuopen = FindViewById(Resource.Id.btn_menuopen);
                progressBar = FindViewById<LinearLayout>(Resource.Id.homeProgress);
                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.nav_expandableList);
                // Before toggling, the menu button collapses the group that was expanded last, so
                // the drawer always opens with its groups folded. lastExpandedPosition is -1 when
                // no group has been expanded yet.
                btn_menuopen.Click += delegate
                {
                    if (lastExpandedPosition != -1)
                    {
                        nav_expandableList.CollapseGroup(lastExpandedPosition);
                    }
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                    {
                        nav_drawer.CloseDrawer((int)GravityFlags.Start);
                    }
                    else
                    {
                        nav_drawer.OpenDrawer((int)GravityFlags.Start);
                    }
                    reusables.TimerReset(this);
                };
                NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.leftmenunavigation);
                navigationView.SetNavigationItemSelectedListener(this);
                // PrepareLeftMenuData has to run before the adapter is built, because the adapter
                // takes reusables.leftMenuList and reusables.leftMenuChildList as its data.
                reusables.PrepareLeftMenuData();
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing each handler before adding it keeps exactly one subscription even if
                // this setup runs again against the same list, so one click never fires two
                // navigations.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;
                // menuPermissions may change the shared menu lists, so NotifyDataSetChanged then
                // redraws the drawer from whatever the lists hold now.
                reusables.menuPermissions(this);
                menuAdapter.NotifyDataSetChanged();
                anounceCount = (TextView)FindViewById(Resource.Id.anounceCount);
                notifCount = (TextView)FindViewById(Resource.Id.notifCount);
                myGallery = (LinearLayout)FindViewById(Resource.Id.myGallery);
                progressBar = FindViewById<LinearLayout>(Resource.Id.homeProgress);
                myGallerymenu = (LinearLayout)FindViewById(Resource.Id.myGallery_menu);
                HM_info = (ListView)FindViewById(Resource.Id.HM_info);
                // Sets the visibility of entry 3 of leftMenuList from the stored
                // new-year-transition flag: hidden while the transition is enabled and shown
                // otherwise. The group-click switch maps position 3 to "Homework".
                if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[3].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[3].IsVisible = true;
                }
                TextView username = (TextView)FindViewById(Resource.Id.leftusername);
                TextView fullname = (TextView)FindViewById(Resource.Id.leftfullname);
                // When no full name is known, both header labels and reusables.parentname are set
                // to empty strings, so none of them keeps text from an earlier session.
                if (VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName != null)
                {
                    username.Text = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                    fullname.Text = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                    reusables.parentname = VelbeTix.CyteRix.cyteRix().userContactInfo.UserFullName;
                }
                else
                {
                    username.Text = "";
                    fullname.Text = "";
                    reusables.parentname = "";
                }
                // The "00" format pads to at least two digits: 0 gives "00", 7 gives "07" and 123
                // stays "123". LoadHomeScreenUI overwrites both labels later when counts are
                // available.
                notifCount.Text = 0.ToString("00");
                anounceCount.Text = 0.ToString("00");
                // Starts the chain of service calls that ends in LoadHomeScreenUI. The screen
                // keeps its zeroed counts until that chain completes.
                downloadForMainScreen();
            }
            catch (Exception ex)
            {
                // The exception is logged together with this class's name and the current method
                // name, which is found through reflection at run time.
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Holds the position of the group expanded last, or -1 for none. NavMenu_GroupClick
        /// updates it, and both that handler and the menu button use it to collapse the previous
        /// group.
        /// </summary>
        int lastExpandedPosition = -1;
        /// <summary>
        /// Acts on the token check only once after the splash screen, because
        /// reusables.isFromSplash is cleared at the end. The branches are checked in order: expired
        /// token shows a forced logout dialog, a locked account clears data and opens
        /// LockAccountWebView, and otherwise changes to permissions, the restriction list or the
        /// new-year flag refresh the data.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // Stored before the try block, so the screen height is recorded even if the token
            // handling below throws.
            reusables.deviceHeightPixal = Resources.DisplayMetrics.HeightPixels;
            try
            {
                if (CyteRix.cyteRix().userAuthTokenPermissions != null && reusables.isFromSplash)
                {
                    // True when the server's new-year flag differs from the one saved with the
                    // login details. For example, a saved value of false and a token value of true
                    // gives true.
                    bool isNewYearTransitionChanged = (CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition != CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled);
                    if (!CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus)
                    {
                        // Chooses between two resource messages depending on whether the session
                        // ended because the password was changed.
                        var msg = CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.sessionExpiredPasswordChangedMsg : Resource.String.sessionExpiredMsg;
                        AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
                        alertDialog.SetTitle("Alert");
                        alertDialog.SetMessage(msg);
                        // Making the dialog non-cancelable means Back cannot dismiss it, so OK,
                        // which logs the user out, is the only way to close it.
                        alertDialog.SetCancelable(false);
                        alertDialog.SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            // Clears the static per-user state before moving to login, so the next
                            // user who signs in does not see this user's calendar text, name or
                            // course data.
                            reusables.StudentCourseSkillInfo = null; reusables.calcnt = ""; reusables.calTxt = ""; reusables.parentname = "";
                            CyteRix.cyteRix().student.markingPeriods = null;
                            reusables.navigate(this, typeof(LoginActivity).Name, null);
                            reusables.isSubmenu = false;
                            reusables.handlingTwoProgressTabs = false;
                            reusables.handlingProgressReportNavigation = "";
                            // Commit writes the "UserLogout" flag synchronously, so it is already
                            // saved when clearDataOnLogout runs next.
                            var editorLocked = prefs.Edit();
                            editorLocked.PutBoolean("UserLogout", true);
                            editorLocked.Commit();
                            SharedPreferencesDataLayer sharedPref = new SharedPreferencesDataLayer();
                            sharedPref.clearDataOnLogout();
                        });
                        alertDialog.Show();
                    }
                    else if (CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked)
                    {
                        SharedPreferencesDataLayer sharedPref = new SharedPreferencesDataLayer();
                        sharedPref.clearDataOnLogout();
                        reusables.navigate(this, typeof(LockAccountWebView).Name, null);
                    }
                    else if (CyteRix.cyteRix().userAuthTokenPermissions.ChangeInRestrictionList || CyteRix.cyteRix().userAuthTokenPermissions.IsPermissionChanged || isNewYearTransitionChanged)
                    {
                        // Copies the server's value into the saved login details and persists
                        // them, so later checks compare against the new value.
                        if (isNewYearTransitionChanged)
                        {
                            CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                            SharedPreferencesDataLayer sharedPreference = new SharedPreferencesDataLayer();
                            sharedPreference.SaveUserDeatailsInfo(CyteRix.cyteRix().userDetailsInfo);
                        }
                        // Only the first matching change is acted on. A permission change wins
                        // over a restriction-list change, which wins over a new-year-only change.
                        // After clearing markingReportCards it downloads the permissions again,
                        // and the Permissions branch of downloadComplete continues the chain.
                        if (CyteRix.cyteRix().userAuthTokenPermissions.IsPermissionChanged)
                        {
                            CyteRix.cyteRix().student.markingReportCards = null;
                            if (Common.isReachable())
                            {
                                AccountService accountService = new AccountService(ServiceTag.Permissions, this);
                                accountService.downloadAllPermissions(CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.APRecordID);
                            }
                            else
                            {
                                // When offline, the overlay is hidden so the screen is not left
                                // looking busy, and the network alert is shown instead.
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        }
                        else if (CyteRix.cyteRix().userAuthTokenPermissions.ChangeInRestrictionList)
                        {
                            // A changed restriction list goes straight to the health questionnaire
                            // step, which either queries the service or rebuilds the home screen.
                            CallHealthQuestionnaire();
                        }
                        else if (isNewYearTransitionChanged)
                        {
                            // Reached only when neither the permissions nor the restriction list
                            // changed. After the flag is saved, checkfirstTab re-picks the
                            // shortcut, because the new-year flag decides which shortcuts are
                            // allowed.
                            CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                            SharedPreferencesDataLayer sharedPreference = new SharedPreferencesDataLayer();
                            sharedPreference.SaveUserDeatailsInfo(CyteRix.cyteRix().userDetailsInfo);
                            checkfirstTab();
                        }
                    }
                    // Clearing the flag makes later OnStart calls, for example when returning from
                    // another activity, skip this block. It is not reached if anything above
                    // throws.
                    reusables.isFromSplash = false;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
protected override void OnResume()
        {
            base.OnResume();

            // Reports to insightApplication that this activity has come to the foreground; OnPause
            // and OnRestart report the matching lifecycle events.
            insightApplication.activityResumed();


        }
        protected override void OnPause()
        {
            base.OnPause();

            insightApplication.activityPaused();

        }
        protected override void OnRestart()
        {
            base.OnRestart();

            insightApplication.activityRestarted(this);

        }
        /// <summary>
        /// Lets only one group stay open at a time. A group with no visible children, or one whose
        /// entry has HasSubMenu set to false, acts as a plain link: the drawer closes and the group
        /// position picks the destination. Any other group expands.
        /// </summary>
        private void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                // Folding the previously opened group before recording the new one keeps a single
                // group open. Tapping the same group again skips this step and is handled by the
                // expanded check below.
                if(lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }
                lastExpandedPosition = e.GroupPosition;

                // A second tap on an open group closes it instead of navigating.
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // Example: if every child of group 6 is hidden, or its entry has HasSubMenu
                    // set to false, the tap behaves like a direct link and is routed by that
                    // entry's Name in case 6 below.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                    {
                        nav_drawer.CloseDrawers();
                        // The switch uses the raw group position, so the order of leftMenuList
                        // decides the destination. Positions without a case, such as 9, only close
                        // the drawer.
                        switch (e.GroupPosition)
                        {
                            // Position 0 stays on this screen: it shows the overlay and restarts
                            // the download chain, which rebuilds the tiles and galleries.
                            case 0:
                                progressBar.Visibility = ViewStates.Visible;
                                downloadForMainScreen();
                                reusables.TimerReset(this);
                                break;
                            case 1:
                                reusables.navigate(this, typeof(ClassActivity).Name, null);
                                break;
                            case 2:
                                reusables.navigate(this, "SwitchSchoolActivity", null);
                                break;
                            case 3:
                                reusables.navigate(this, "Homework", null);
                                break;
                            case 4:
                                reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.newsFeedPage);
                                break;
                            case 5:
                                reusables.TimerReset(this);
                                reusables.navigate(this, typeof(CalendarActivity).Name, null);
                                break;
                            case 6:
                                // Position 6 is routed by the entry's Name rather than by
                                // position. Setting "frompage" to an empty string marks an
                                // ordinary menu entry, as opposed to the "detail" and "msg_detail"
                                // values written when a push notification is opened.
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    var editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenEmail", null);
                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    var editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenMessage", null);
                                }
                                break;
                            case 7:
                                reusables.navigate(this, typeof(ClassActivity).Name, null);
                                // Goes to the same ClassActivity as position 1, but sets
                                // handlingProgressReportNavigation to "PROGRESSREPORTS" so this
                                // entry can be told apart from position 1.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            case 8:
                                // Position 8 only resets the timer when tapped as a plain link;
                                // its portfolio destination is reached through its first child in
                                // NavMenu_ChildClick.
                                reusables.TimerReset(this);
                                break;
                            case 10:
                                reusables.navigate(this, "Directory", null);
                                break;
                            case 11:
                                reusables.navigate(this, "LinksAndFiles", null);
                                break;
                            case 12:
                                reusables.navigate(this, typeof(GroupsActivity).Name, null);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // A group with visible children is expanded and scrolled into view,
                        // without navigating.
                        nav_expandableList.ExpandGroup(e.GroupPosition);
                        nav_expandableList.SetSelectedGroup(e.GroupPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                // If navigation fails after case 0 showed the overlay, hiding it here keeps the
                // screen usable.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles taps on sub-items. The parent group is collapsed and the destination is picked
        /// by group position; the child position only matters in groups 6 and 8. If the group is
        /// not expanded, nothing happens except that the drawer closes.
        /// </summary>
        private void NavMenu_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            try
            {
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                    switch (e.GroupPosition)
                    {
                        case 0:
                            progressBar.Visibility = ViewStates.Visible;
                            downloadForMainScreen();
                            reusables.TimerReset(this);
                            break;
                        case 1:
                            reusables.navigate(this, typeof(ClassActivity).Name, null);
                            break;
                        case 2:
                            reusables.navigate(this, "SwitchSchoolActivity", null);
                            break;
                        case 3:
                            reusables.navigate(this, "Homework", null);
                            break;
                        case 4:
                            reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.newsFeedPage);
                            break;
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, typeof(CalendarActivity).Name, null);
                            break;
                        case 6:
                            // Unlike the group handler, which matches by Name, the child handler
                            // uses position: child 0 opens email and child 1 opens messages. Other
                            // children of group 6 do nothing.
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenEmail", null);
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenMessage", null);
                            }
                            break;
                        case 7:
                            reusables.navigate(this, typeof(ClassActivity).Name, null);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            // Only child 0 of group 8 leads anywhere, to "OpenPortfolio" with
                            // "frompage" cleared. Any other child of that group only resets the
                            // timer.
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenPortfolio", null);
                            }
                            break;
                        case 10:
                            reusables.navigate(this, "Directory", null);
                            break;
                        case 11:
                            reusables.navigate(this, "LinksAndFiles", null);
                            break;
                        case 12:
                            reusables.navigate(this, typeof(GroupsActivity).Name, null);
                            break;
                        default:
                            break;
                    }
                }
                // Runs after the switch, whether or not the group was expanded, so the drawer
                // always closes after a child tap.
                nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The NavigationView itself only closes the drawer; the real menu is the expandable list
        /// above. Returning true tells Android the item was handled and should be shown as
        /// selected.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem item)
        {
            FindViewById<DrawerLayout>(Resource.Id.nav_drawer).CloseDrawer((int)GravityFlags.Start);
            return true;
        }


        /// <summary>
        /// Routes a received push notification using reusables.pushDictionary. It reads "catType"
        /// and, for messages and emails, "pushId". The category is matched case-insensitively by
        /// substring and checked in the order attendance, message, email, so the first match wins
        /// and any other category does nothing.
        /// </summary>
        void PushNotificationNavigation()
        {
            try
            {
                attendenceNavigation = false;
                if (reusables.pushDictionary["catType"].ToLower().Contains("attendance"))
                {
                    // Attendance needs the tab not to be denied and the daily-attendance setting
                    // set to "Y" for PARENT_LOGIN. If either is missing, an alert is shown instead
                    // of navigating.
                    if (checkPermissions("TABSTUATTENDANCE") && checkInnerPermissions("SHOW_DAILY_ATTENDANCE", "PARENT_LOGIN"))
                    {
                        attendenceNavigation = true;
                        reusables.navigate(this, typeof(ClassActivity).Name, null);
                    }
                    else
                    {
                        reusables.ShowErrorMessage(this, "Alert", "You don't have sufficient permission to view Attendance. Please contact your school.");
                    }
                }
                else if (reusables.pushDictionary["catType"].ToLower().Contains("message"))
                {
                    // Messages need an explicit "Y" entry for MESSAGES. This is stricter than
                    // checkPermissions, which only refuses an explicit "N".
                    if (reusables.permissions.Where(r => r.ModuleName == "MESSAGES" && r.Permission == "Y").Count() > 0)
                    {
                        reusables.TimerReset(this);
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        var editor = preference.Edit();
                        // "msg_detail", the received flags and msgId are written for the next
                        // screen to read. If "pushId" is not a number, Convert.ToInt32 throws and
                        // the catch below logs it before any navigation happens.
                        editor.PutString("frompage", "msg_detail");
                        editor.PutBoolean("isRecieved", true);
                        editor.PutBoolean("isRecievedSpecied", true);
                        editor.PutInt("msgId", Convert.ToInt32(reusables.pushDictionary["pushId"]));
                        editor.Apply();
                        reusables.messageAndEmailBackpress = true;
                        reusables.navigate(this, "OpenMessage", null);
                    }
                    else
                    {
                        reusables.ShowErrorMessage(this, "Alert", "You don't have sufficient permission to view Messages. Please contact your school.");
                    }
                }
                else if (reusables.pushDictionary["catType"].ToLower().Contains("email"))
                {
                    if (reusables.permissions.Where(r => r.ModuleName == "EMAILS" && r.Permission == "Y").Count() > 0)
                    {
                        reusables.TimerReset(this);
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        var editor = preference.Edit();
                        // Email pushes use the "detail" marker and store the id under "emailId".
                        // messageAndEmailBackpress is set to true in both the message and email
                        // paths before navigating.
                        editor.PutString("frompage", "detail");
                        editor.PutInt("emailId", Convert.ToInt32(reusables.pushDictionary["pushId"]));
                        editor.Apply();
                        reusables.messageAndEmailBackpress = true;
                        reusables.navigate(this, "OpenEmail", null);
                    }
                    else
                    {
                        reusables.ShowErrorMessage(this, "Alert", "You don't have sufficient permission to view E-mail. Please contact your school.");
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Export exposes the method to Java under the given name, so a view click binding by that
        /// name can reach it.
        /// </summary>
        [Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            try
            {
                // The overlay is shown before ClassActivity opens. It is hidden again only when
                // this screen is rebuilt or reports an error.
                progressBar.Visibility = ViewStates.Visible;
                nav_drawer.CloseDrawers();
                reusables.navigate(this, typeof(ClassActivity).Name, null);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [Export("openCalendar")]
        public void openCalendar(View v)
        {
            openCalendarMethod(v, nav_drawer);
        }
        /// <summary>
        /// When the drawer is open, Back only closes it. Otherwise control goes to
        /// reusables.logoutPro instead of the default back behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
            {
                nav_drawer.CloseDrawers();
            }
            else
            {
                reusables.logoutPro(this);
            }
        }
        [Export("openSettings")]
        public void OpenSettings(View v)
        {
            openSettings(v, nav_drawer);
        }
        [Export("openLogout")]
        public void OpenLogout(View v)
        {
            openLogout(v, nav_drawer);
        }
        /// <summary>
        /// Routes a tile or button tap by the view's Tag string. Tags are compared exactly, so
        /// "directory" must be lowercase and "0" behaves like "Announcements". A null Tag throws,
        /// and the catch hides the overlay again.
        /// </summary>
        [Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                var TAG = v.Tag.ToString();
                if (TAG.Equals("Newsfeed"))
                {
                    reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.newsFeedPage);
                }
                else if (TAG.Equals("Announcements") || TAG.Equals("0"))
                {
                    reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.announcements);
                }
                else if (TAG.Equals("Alerts"))
                {
                    reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.alerts);
                }
                else if (TAG.Equals("Notifications"))
                {
                    reusables.navigate(this, typeof(SchoolAnnouncements).Name, "fromAnnoucements", (int)reusables.Announcement.notifications);
                }
                else if (TAG.Equals("Calendar"))
                {
                    reusables.navigate(this, typeof(CalendarActivity).Name, null);
                }
                else if (TAG.Equals("directory"))
                {
                    reusables.navigate(this, "Directory", null);
                }
                else if (TAG.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles", null);
                }
                else if (TAG.Equals("E-Mail"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var editor = preference.Edit();
                    editor.PutString("frompage", "");
                    editor.Apply();
                    reusables.navigate(this, "OpenEmail", null);
                }
                else if (TAG.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework", null);
                }
                // The drawer is closed only when it is open, so taps made from the main screen
                // leave it untouched.
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    nav_drawer.CloseDrawers();
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        


        //hide unhide progress bar on main home screen
        private void downloadForMainScreen()
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    if (reusables.innitialized)
                    {
                        AccountService accountService = new AccountService(ServiceTag.DashboardCountService, this);
                        accountService.DownloadDashboardCount(CyteRix.cyteRix().getContactUserLoginInfo().APRecordID);
                    }
                    else
                    {
                        // Clearing callHealthService makes the next CallHealthQuestionnaire call
                        // query the service. The healthResult branch of downloadComplete sets it
                        // back to true.
                        reusables.callHealthService = false;
                        // The flag is set before the result arrives, so a second call made while
                        // the permissions are still loading takes the dashboard-count path.
                        reusables.innitialized = true;
                        AccountService accountService = new AccountService(ServiceTag.Permissions, this);
                        accountService.downloadAllPermissions(CyteRix.cyteRix().getContactUserLoginInfo().APRecordID);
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
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Picks one shortcut by walking modules in a fixed order and storing the first one allowed
        /// through setupShortCut. Each later check requires reusables.ShrtCutImg to be 0, so
        /// callers reset it to 0 first. "Progress" is checked without that guard and can replace an
        /// earlier choice. If nothing was picked, the value becomes -1.
        /// </summary>
        public void checkfirstTab()
        {
            try
            {
                if (!CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    // Because checkPermissions only refuses an explicit "N", an empty permission
                    // list allows TABSTUSCORES, so "Progress" becomes the shortcut in that case.
                    if (checkPermissions("TABSTUSCORES"))
                    {
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            setupShortCut("Progress", Resource.Drawable.proress, Resource.Drawable.progress);
                        }
                        else
                        {
                            setupShortCut("Progress", Resource.Drawable.proress, Resource.Drawable.progress);
                        }
                    }
                    // Example: with TABSTUSCORES set to "N" and no other entry set to "N",
                    // Progress is skipped, Classes sets a non-zero image, and every check after it
                    // is skipped.
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUCLASSES"))
                    {
                        setupShortCut("Classes", Resource.Drawable.classes, Resource.Drawable.l_classes);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUSCHEDULE"))
                    {
                        setupShortCut("Schedule", Resource.Drawable.schedule, Resource.Drawable.l_schedule);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUSCORES"))
                    {
                        setupShortCut("Performance", Resource.Drawable.performance, Resource.Drawable.l_performance);
                    }
                    // Attendance needs the tab itself and also daily or period attendance set to
                    // "Y" for PARENT_LOGIN.
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUATTENDANCE"))
                    {
                        if (checkInnerPermissions("SHOW_DAILY_ATTENDANCE", "PARENT_LOGIN") || checkInnerPermissions("SHOW_PERIOD_ATTENDANCE", "PARENT_LOGIN"))
                        {
                            setupShortCut("Attendance", Resource.Drawable.attendence, Resource.Drawable.l_attendance);
                        }
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUDEMOGRAPHICS"))
                    {
                        setupShortCut("Demographics", Resource.Drawable.demographics, Resource.Drawable.l_demographics);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUGRADES"))
                    {
                        setupShortCut("Report Card", Resource.Drawable.report_card, Resource.Drawable.l_reportcard);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUDISCIPLINE"))
                    {
                        setupShortCut("Discipline", Resource.Drawable.discipline, Resource.Drawable.l_discipline);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTULESSONPLAN"))
                    {
                        setupShortCut("Lesson Plans", Resource.Drawable.lesson_plans, Resource.Drawable.l_lessonplan);
                    }
                    if (reusables.ShrtCutImg == 0 && checkPermissions("TABSTUREPORTS"))
                    {
                        setupShortCut("Progress reports", Resource.Drawable.progress_reports, Resource.Drawable.l_progressreport);
                        // Choosing progress reports as the shortcut also sets
                        // handlingTwoProgressTabs to true.
                        reusables.handlingTwoProgressTabs = true;
                    }
                    if (reusables.ShrtCutImg == 0)
                    {
                        // -1 means "no shortcut". LoadHomeScreenUI and the Login branch of
                        // downloadComplete check for it to hide the button and menu entry 1.
                        reusables.ShrtCutImg = -1;
                    }
                    // In this branch the button and menu entry 1 are first made visible even when
                    // the result is -1; the callers then hide them again for -1.
                    ShortCutBtn = FindViewById<ImageView>(Resource.Id.ShortCutBtn);
                    ShortCutBtn.Visibility = ViewStates.Visible;
                    reusables.leftMenuList[1].IsVisible = true;
                }
                else
                {
                    // During a new-year transition only Demographics can be the shortcut, and
                    // choosing it also sets reusables.isDemographics. Without that permission the
                    // button and menu entry 1 are hidden right away.
                    if (checkPermissions("TABSTUDEMOGRAPHICS"))
                    {
                        setupShortCut("Demographics", Resource.Drawable.demographics, Resource.Drawable.l_demographics);
                        reusables.isDemographics = true;
                        ShortCutBtn = FindViewById<ImageView>(Resource.Id.ShortCutBtn);
                        ShortCutBtn.Visibility = ViewStates.Visible;
                        reusables.leftMenuList[1].IsVisible = true;
                    }
                    else
                    {
                        ShortCutBtn = FindViewById<ImageView>(Resource.Id.ShortCutBtn);
                        ShortCutBtn.Visibility = ViewStates.Gone;
                        reusables.leftMenuList[1].IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Allows any module that has no entry or whose entries are all set to something other than
        /// "N"; only a null list or an explicit "N" refuses. Example: with only {TABSTUGRADES,
        /// "N"}, TABSTUGRADES gives false and TABSTUCLASSES gives true.
        /// </summary>
        public bool checkPermissions(String modulename)
        {
            if (reusables.permissions == null || reusables.permissions.Where(item => (item.ModuleName == modulename && item.Permission == "N")).LongCount() > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Unlike checkPermissions, this needs a positive match: an entry whose description and
        /// sub-group both match and whose value is "Y". No such entry means false.
        /// </summary>
        public bool checkInnerPermissions(String modulename, String sub_grp)
        {
            if (CyteRix.cyteRix().portalSpecInfo.Where(r => (r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp && r.SpecificationValue == "Y")).Count() > 0)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Stores the menu icon, the shortcut icon and the name in reusables. A non-zero image
        /// stops the later guarded checks in checkfirstTab.
        /// </summary>
        public void setupShortCut(string text, int img_menu_ref, int img_shrt_ref)
        {
            reusables.ShrtCutImgForMenu = img_menu_ref;
            reusables.ShrtCutImg = img_shrt_ref;
            reusables.ShrtCutName = text;
        }


        /// <summary>
        /// The single callback for every service result, dispatched by tag. The main chain is
        /// Permissions or DashboardCountService, then UnreadEmail if EMAILS is "Y", then
        /// CallHealthQuestionnaire, then healthResult, which opens the questionnaire or builds the
        /// home UI. OLF opens a link, and Login repeats the token handling from OnStart. The timer
        /// is reset after any tag that does not throw, and exceptions hide the overlay.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                if (tag == ServiceTag.DashboardCountService)
                {
                    // The downloaded permission list replaces reusables.permissions only when it
                    // is present. A list that is still null becomes an empty array, so the Where
                    // calls that follow cannot throw on null.
                    if (CyteRix.cyteRix().portalAdminUserInfo != null)
                    {
                        reusables.permissions = CyteRix.cyteRix().portalAdminUserInfo;
                    }
                    if (reusables.permissions == null)
                    {
                        reusables.permissions = new GroupPermissionInfo[] { };
                    }

                    // When email is allowed, the unread count is fetched first and the chain
                    // continues from the UnreadEmail branch. Unlike the Permissions branch, this
                    // one leaves reusables.ShrtCutImg as it is when email is not allowed.
                    if (reusables.permissions.Where(r => r.ModuleName == "EMAILS" && r.Permission == "Y").Count() > 0)
                    {
                        CommunicationService commService = new CommunicationService(ServiceTag.UnreadEmail, this);
                        commService.GetEmailUnreadCount();
                    }
                    else
                    {
                        CallHealthQuestionnaire();
                    }
                    // Marks the first load as done, so later downloadForMainScreen calls fetch
                    // dashboard counts, and then forces a garbage collection.
                    reusables.innitialized = true;
                    System.GC.Collect();
                }
                else if (tag == ServiceTag.Permissions)
                {
                    if (CyteRix.cyteRix().portalAdminUserInfo != null)
                    {
                        reusables.permissions = CyteRix.cyteRix().portalAdminUserInfo;
                    }
                    if (reusables.permissions == null)
                    {
                        reusables.permissions = new GroupPermissionInfo[] { };
                    }

                    if (reusables.permissions.Where(r => r.ModuleName == "EMAILS" && r.Permission == "Y").Count() > 0)
                    {
                        CommunicationService commService = new CommunicationService(ServiceTag.UnreadEmail, this);
                        commService.GetEmailUnreadCount();
                    }
                    else
                    {
                        // Resetting the shortcut to 0 lets checkfirstTab choose again from the
                        // newly downloaded permissions.
                        reusables.ShrtCutImg = 0;
                        CallHealthQuestionnaire();
                    }
                    reusables.innitialized = true;
                    System.GC.Collect();
                }
                else if (tag == ServiceTag.UnreadEmail)
                {
                    // Once the unread count has arrived, the shortcut is reset and the chain
                    // continues to the health questionnaire step.
                    reusables.ShrtCutImg = 0;
                    CallHealthQuestionnaire();
                }
                else if (tag == ServiceTag.OLF)
                {
                    // Opens the returned address in whatever app handles ACTION_VIEW for it. A
                    // null or empty result does nothing.
                    var url = CyteRix.cyteRix().OLFResult;
                    if (url != null && url != "")
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                        Intent intent = new Intent(Intent.ActionView, uri);
                        this.StartActivity(intent);
                    }
                }
                else if (tag == ServiceTag.healthResult)
                {
                    // Setting callHealthService to true makes later CallHealthQuestionnaire calls
                    // skip the service and go straight to LoadHomeScreenUI. A non-empty
                    // questionnaire opens HealthQuestionnaireHomeActivity instead of the home UI.
                    reusables.callHealthService = true;
                    if (CyteRix.cyteRix().healthResult != null && CyteRix.cyteRix().healthResult.Questionnaire != null && CyteRix.cyteRix().healthResult.Questionnaire.Count() > 0)
                    {
                        base.StartActivity(typeof(HealthQuestionnaireHomeActivity));
                    }
                    else
                    {
                        LoadHomeScreenUI();
                    }
                }
                else if (tag == ServiceTag.Login)
                {

                    // With a valid token, a locked account clears data, opens LockAccountWebView
                    // and commits "UserLogout". Otherwise the changes are handled in the same
                    // priority order as in OnStart. Any other case shows the forced
                    // session-expired dialog.
                    if (CyteRix.cyteRix().userAuthTokenPermissions != null && CyteRix.cyteRix().userAuthTokenPermissions.TokenStatus)
                    {
                        if (CyteRix.cyteRix().userAuthTokenPermissions.IsAccountLocked)
                        {
                            SharedPreferencesDataLayer sharedPref = new SharedPreferencesDataLayer();
                            sharedPref.clearDataOnLogout();
                            reusables.navigate(this, typeof(LockAccountWebView).Name, null);
                            var editorLocked = prefs.Edit();
                            editorLocked.PutBoolean("UserLogout", true);
                            editorLocked.Commit();

                        }
                        else
                        {

                            bool isNewYearTransitionChanged = (CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition != CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled);
                            if (isNewYearTransitionChanged)
                            {
                                CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                                SharedPreferencesDataLayer sharedPreference = new SharedPreferencesDataLayer();
                                sharedPreference.SaveUserDeatailsInfo(CyteRix.cyteRix().userDetailsInfo);
                            }
                            // A permission change downloads the permissions again and continues
                            // through the Permissions branch above; when offline it hides the
                            // overlay and shows the network alert.
                            if (CyteRix.cyteRix().userAuthTokenPermissions.IsPermissionChanged)
                            {
                                if (Common.isReachable())
                                {
                                    AccountService accountService = new AccountService(ServiceTag.Permissions, this);
                                    accountService.downloadAllPermissions(CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.APRecordID);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                            else if (CyteRix.cyteRix().userAuthTokenPermissions.ChangeInRestrictionList)
                            {
                                CallHealthQuestionnaire();
                            }
                            else if (isNewYearTransitionChanged)
                            {
                                CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled = CyteRix.cyteRix().userAuthTokenPermissions.IsNewYearTransition;
                                SharedPreferencesDataLayer sharedPreference = new SharedPreferencesDataLayer();
                                sharedPreference.SaveUserDeatailsInfo(CyteRix.cyteRix().userDetailsInfo);
                                checkfirstTab();
                                // Applies the newly chosen shortcut in the same way
                                // LoadHomeScreenUI does: -1 hides menu entry 1 and the button, and
                                // any other value copies the name and icons into the menu and the
                                // button.
                                if (reusables.ShrtCutImg == -1)
                                {
                                    reusables.leftMenuList[1].IsVisible = false;
                                    ShortCutBtn.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    reusables.leftMenuList[1].Name = reusables.ShrtCutName;
                                    reusables.leftMenuList[1].Image = reusables.ShrtCutImgForMenu;
                                    ((ImageView)this.FindViewById(Resource.Id.ShortCutBtn)).SetImageResource(reusables.ShrtCutImg);
                                }

                                // Redraws the drawer so the renamed or hidden entry 1 is shown
                                // right away.
                                menuAdapter.NotifyDataSetChanged();
                            }
                        }
                    }
                    else
                    {
                        // Same forced-logout dialog as in OnStart: it cannot be cancelled, and OK
                        // clears the static state, commits "UserLogout" and clears stored data.
                        var msg = CyteRix.cyteRix().userAuthTokenPermissions.IsPasswordChanged ? Resource.String.sessionExpiredPasswordChangedMsg : Resource.String.sessionExpiredMsg;
                        AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
                        alertDialog.SetTitle("Alert");
                        alertDialog.SetMessage(msg);
                        alertDialog.SetCancelable(false);
                        alertDialog.SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            reusables.StudentCourseSkillInfo = null; reusables.calcnt = ""; reusables.calTxt = ""; reusables.parentname = "";
                            CyteRix.cyteRix().student.markingPeriods = null;
                            reusables.navigate(this, typeof(LoginActivity).Name, null);
                            reusables.isSubmenu = false;
                            reusables.handlingTwoProgressTabs = false;
                            reusables.handlingProgressReportNavigation = "";
                            var editorLocked = prefs.Edit();
                            editorLocked.PutBoolean("UserLogout", true);
                            editorLocked.Commit();
                            SharedPreferencesDataLayer sharedPref = new SharedPreferencesDataLayer();
                            sharedPref.clearDataOnLogout();
                        });
                        alertDialog.Show();
                    }
                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// Queries the health questionnaire only while callHealthService is false, which means once
        /// per initialization; after that it builds the home UI directly. When offline during the
        /// query step it only shows the network alert.
        /// </summary>
        private void CallHealthQuestionnaire()
        {
            try
            {
                if (!(reusables.callHealthService))
                {
                    if (Common.isReachable())
                    {
                        var hqService = new VelbeTix.ServiceLayer.HealthQuestionnaireService(ServiceTag.healthResult, this);
                        hqService.GetHealthQuestions();
                    }
                    else
                    {
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else
                {
                    LoadHomeScreenUI();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The last step of the chain. It may show the fingerprint prompt, routes a pending push or
        /// registers for push, applies the shortcut, builds the tiles from the downloaded data,
        /// fills both student galleries and hides the overlay.
        /// </summary>
        private void LoadHomeScreenUI()
        {
            try
            {
                CheckFingerPrint();
                // A pending push hides the main container and is handled once, because the flag is
                // cleared before routing. Push registration is only attempted when no push is
                // pending.
                if (reusables.isPushnotificationRecived == true)
                {
                    ll_Maincontainer.Visibility = ViewStates.Gone;
                    reusables.isPushnotificationRecived = false;
                    PushNotificationNavigation();
                }
                else
                {
                    ll_Maincontainer.Visibility = ViewStates.Visible;
                    RegisterForPushNotification();
                }
                // checkfirstTab chooses the shortcut, and the block below shows or hides the
                // button and menu entry 1 to match.
                checkfirstTab();
                if (reusables.ShrtCutImg == -1)
                {
                    reusables.leftMenuList[1].IsVisible = false;
                    ShortCutBtn.Visibility = ViewStates.Gone;
                }
                else
                {
                    reusables.leftMenuList[1].Name = reusables.ShrtCutName;
                    reusables.leftMenuList[1].Image = reusables.ShrtCutImgForMenu;
                    ((ImageView)this.FindViewById(Resource.Id.ShortCutBtn)).SetImageResource(reusables.ShrtCutImg);
                }
                System.GC.Collect();
                // Four parallel lists describe the tiles: color holds the tile key, text_before
                // the count text, text_after the first item's text and img the icon. Every tile
                // adds exactly one entry to each list so the indexes stay aligned; a new tile must
                // do the same.
                List<string> color = new List<string>();
                List<string> text_before = new List<string>();
                List<string> text_after = new List<string>();
                List<int> img = new List<int>();
                // An empty array replaces a null DashBoardInfo, so the dashboard checks below
                // simply add no tiles.
                if (CyteRix.cyteRix().DashBoardInfo == null)
                {
                    CyteRix.cyteRix().DashBoardInfo = new GroupPermissionInfo[] { };
                }
                // The announcements tile appears only with an explicit "Y". Example: 3
                // announcements give the count "3", the header label "03" and the first item's
                // Description; zero or null gives "-" and empty text.
                if (CyteRix.cyteRix().DashBoardInfo.Where(r => r.ModuleName == "PARENTSCHOOLANNOUNCEMENTS" && r.Permission == "Y").Count() > 0)
                {
                    int count = 0;
                    string connected_Announcements = "";
                    if (CyteRix.cyteRix().announcements != null)
                    {
                        count = CyteRix.cyteRix().announcements.Length;
                        if (count > 0)
                        {
                            connected_Announcements = CyteRix.cyteRix().announcements[0].Description;
                            anounceCount.Text = count.ToString("00");
                            text_before.Add(count.ToString());
                        }
                        else
                        {
                            text_before.Add("-");
                        }
                    }
                    else
                    {
                        text_before.Add("-");
                    }
                    text_after.Add(connected_Announcements);
                    color.Add("Announcements");
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        img.Add(Resource.Drawable.announcement_);
                    }
                    else
                    {
                        img.Add(Resource.Drawable.announcement);
                    }
                }
                // A single permission adds two tiles, Alerts and Notifications, each with its own
                // count. Only the notifications count updates the header label notifCount.
                if (CyteRix.cyteRix().DashBoardInfo.Where(r => r.ModuleName == "PARENTNOTIFICATIONSANDALERTS" && r.Permission == "Y").Count() > 0)
                {
                    int count = 0;
                    string cnntd_alert = "";
                    if (CyteRix.cyteRix().alerts != null)
                    {
                        count = CyteRix.cyteRix().alerts.Length;
                        if (count > 0)
                        {
                            cnntd_alert = CyteRix.cyteRix().alerts[0].Description;
                            text_before.Add(count.ToString());
                        }
                        else
                        {
                            text_before.Add("-");
                        }
                    }
                    else
                    {
                        text_before.Add("-");
                    }
                    text_after.Add(cnntd_alert);
                    color.Add("Alerts");
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        img.Add(Resource.Drawable.notification_alert_);
                    }
                    else
                    {
                        img.Add(Resource.Drawable.notification_alert);
                    }
                    int count1 = 0;
                    string cnntd_notify = "";
                    if (CyteRix.cyteRix().notifications != null)
                    {
                        count1 = CyteRix.cyteRix().notifications.Length;
                        if (count1 > 0)
                        {
                            cnntd_notify = CyteRix.cyteRix().notifications[0].Description;
                            notifCount.Text = count1.ToString("00");
                            text_before.Add(count1.ToString());
                        }
                        else
                        {
                            text_before.Add("-");
                        }
                    }
                    else
                    {
                        text_before.Add("-");
                    }
                    text_after.Add(cnntd_notify);
                    color.Add("Notifications");

                    if (reusables.RegisteredSchool == "MIS")
                    {
                        img.Add(Resource.Drawable.notification_messages_);
                    }
                    else
                    {
                        img.Add(Resource.Drawable.notification_messages);
                    }
                }
                if (reusables.permissions == null)
                {
                    reusables.permissions = new GroupPermissionInfo[] { };
                }
                // Unlike the dashboard tiles, Calendar uses reusables.permissions and is shown
                // unless CALENDAR is explicitly "N". reusables.calcnt becomes "-" or the event
                // count when events exist, and reusables.calTxt always receives the first event
                // name or an empty string.
                if (reusables.permissions.Where(r => r.ModuleName == "CALENDAR" && r.Permission == "N").Count() <= 0)
                {
                    int count = 0;
                    string cnntd_calendar = "";
                    if (CyteRix.cyteRix().calendarEvents != null)
                    {
                        reusables.calcnt = "-";
                        count = CyteRix.cyteRix().calendarEvents.Count();
                        if (count > 0)
                        {
                            cnntd_calendar = CyteRix.cyteRix().calendarEvents[0].EventName;
                            text_before.Add(count.ToString());
                            reusables.calcnt = count.ToString();
                        }
                        else
                        {
                            text_before.Add("-");
                        }
                    }
                    else
                    {
                        text_before.Add("-");
                    }
                    reusables.calTxt = cnntd_calendar;
                    text_after.Add(cnntd_calendar);
                    color.Add("Calendar");
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        img.Add(Resource.Drawable.dashboard_calendar_);
                    }
                    else
                    {
                        img.Add(Resource.Drawable.dashboard_calendar);
                    }
                }
                // The E-Mail tile needs an explicit "Y" for EMAILS. An unread count of "0" or null
                // is shown as "-", and the tile has no second line of text.
                if (reusables.permissions.Where(r => r.ModuleName == "EMAILS" && r.Permission == "Y").Count() > 0)
                {
                    if (CyteRix.cyteRix().unreadEmailCount != null)
                    {
                        if (CyteRix.cyteRix().unreadEmailCount == "0")
                        {

                            text_before.Add("-");
                        }
                        else
                        {
                            text_before.Add((CyteRix.cyteRix().unreadEmailCount).ToString());
                        }
                    }
                    else
                    {
                        text_before.Add("-");
                    }
                    color.Add("E-Mail");
                    text_after.Add("");
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        img.Add(Resource.Drawable.emailsicon);
                    }
                    else
                    {
                        img.Add(Resource.Drawable.emailsicon);
                    }
                }
                
                // filesPermission depends only on the dashboard permission for links and files,
                // with no tile added.
                if (CyteRix.cyteRix().DashBoardInfo.Where(r => r.ModuleName == "PARENTSCHOOLLINKSANDFILES" && r.Permission == "Y").Count() > 0)
                {
                    reusables.filesPermission = true;
                }
                else
                {
                    reusables.filesPermission = false;
                }
                // The news feed counts as allowed when at least one of the Announcements, Alerts
                // or Notifications tiles was added above.
                if(color.Contains("Alerts") || color.Contains("Notifications") || color.Contains("Announcements"))
                {
                    reusables.newsFeedPermission = true;
                }
                else
                {
                    reusables.newsFeedPermission = false;
                }
                // menuPermissions runs again after the flags above have been updated, so the
                // drawer reflects them once it is redrawn.
                reusables.menuPermissions(this);
                menuAdapter.NotifyDataSetChanged();
                int count2 = 0;
                if (CyteRix.cyteRix().students != null)
                {
                    count2 = CyteRix.cyteRix().students.Length;
                }
                if (CyteRix.cyteRix().getStudents() != null)
                {
                    students = CyteRix.cyteRix().getStudents();
                }
                int i = 0;
                DisplayMetrics displaymetrics = Resources.DisplayMetrics;
                // Up to three students share the screen width; with more than three, each tile is
                // a third of the width, and every tile is at least 240 pixels wide. Example: a
                // width of 1080 gives 540 for 2 students and 360 for 5; a width of 600 with 3
                // students gives 200, which is raised to 240.
                if (students.Length > 3)
                {
                    reusables.StudImgWidth_ScreenBased = (displaymetrics.WidthPixels) / 3;
                }
                else
                {
                    reusables.StudImgWidth_ScreenBased = (displaymetrics.WidthPixels) / students.Length;
                }
                if (reusables.StudImgWidth_ScreenBased < 240)
                {
                    reusables.StudImgWidth_ScreenBased = 240;
                }
                // Both galleries are emptied before being filled, so rebuilding the screen, for
                // example from menu position 0, does not add duplicate photos.
                myGallery.RemoveAllViews();
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Bitmap ImageSource = null;
                    // Student photos are cached in reusables.DirStudentImgs, keyed by Guid
                    // together with StudentID. On a miss, whatever getImageStudentId returns is
                    // cached as well, so each student is looked up once.
                    if (reusables.DirStudentImgs == null)
                    {
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    }
                    reusables.GUID_IMG[] imgs = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (imgs.Count() > 0)
                    {
                        ImageSource = imgs[0].IMG; //move to member stored image
                    }
                    else
                    {
                        ImageSource = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG gi = new reusables.GUID_IMG();
                        gi.IMG = ImageSource;
                        gi.ID = student.StudentID;
                        gi.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(gi);
                    }
                    // Each student gets two photo views, one in the main gallery and one in the
                    // menu gallery marked "Menu", both with the same running index i.
                    myGallery.AddView(insertPhoto(ImageSource, student.FirstName, i, "", nav_drawer));
                    myGallerymenu.AddView(insertPhoto(ImageSource, student.FirstName, i, "Menu", nav_drawer));
                    i++;
                }
                // The five background colours handed to the adapter are chosen by whether
                // reusables.RegisteredSchool equals "MIS".
                string[] bgColor;
                if (reusables.RegisteredSchool == "MIS")
                {
                    bgColor = new string[] { "#00363E", "#005564", "#008896", "#1EABB9", "#5FBFC9" };

                }
                else
                {
                    bgColor = new string[] { "#878787", "#878787", "#878787", "#878787", "#878787" };

                }
                home_adapter = new home_screen_adapter(this, bgColor
                    , text_before.ToArray(), color.ToArray(), text_after.ToArray(), img.ToArray());
                HM_info.Adapter = home_adapter;
                FindViewById<TextView>(Resource.Id.notifCount);
                FindViewById<TextView>(Resource.Id.anounceCount);
                // Hiding the overlay here marks the end of the download chain started by
                // downloadForMainScreen.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Compares the logged-in user with the user the device was last registered for, which is
        /// stored in prefs. When they differ, the old registration is removed first, and a new one
        /// may be requested depending on the user's stored preference row and the device
        /// notification setting.
        /// </summary>
        public void RegisterForPushNotification()
        {
            try
            {
                // Each stored value becomes an empty string when it is missing or empty, so the
                // comparisons below never see null.
                string pushSchlCode = String.IsNullOrEmpty(prefs.GetString("PushSchoolCodePref", "")) == true ? "" : prefs.GetString("PushSchoolCodePref", "");
                string pushUsername = String.IsNullOrEmpty(prefs.GetString("PushUserNamePref", "")) == true ? "" : prefs.GetString("PushUserNamePref", "");
                string pushDistrictCode = String.IsNullOrEmpty(prefs.GetString("PushDistrictCodePref", "")) == true ? "" : prefs.GetString("PushDistrictCodePref", "");
                string loggedInUsername = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID;
                string loggedInSchoolCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode;
                string loggedInDistrictCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode;
                SchoolInfoDataLayer sqlDb = new SchoolInfoDataLayer();
                var PrefList = sqlDb.GetPushUserPreferences();
                // The preference row is matched by username ignoring case and by exact school
                // code. No row means the user is treated as new.
                var prefUser = PrefList?.FirstOrDefault(x => x.Username.ToLower() == loggedInUsername.ToLower() && x.SchoolCode == loggedInSchoolCode);
                bool isNewUser = prefUser == null;
                //check if its a different user and deregister the user
                bool isUserChanged;
                // With a stored district code and several school entries that do not all share one
                // school code, the device is tied to the user and district, so a change of school
                // alone does not count as a new user. In every other case the username and school
                // code are compared. Example: stored "user1" in district D, logged in as "USER1"
                // with schools A and B in D, counts as unchanged.
                if (!String.IsNullOrEmpty(pushDistrictCode))
                {
                    if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                    {
                        var firstUserDetails = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.First();
                        var arr = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode);
                        if (!arr)
                        {
                            isUserChanged = (loggedInUsername.ToLower() == pushUsername.ToLower() && loggedInDistrictCode == pushDistrictCode) ? false : true;
                        }
                        else
                        {
                            isUserChanged = (loggedInUsername.ToLower() == pushUsername.ToLower() && loggedInSchoolCode == pushSchlCode) ? false : true;
                        }
                    }
                    else
                    {
                        isUserChanged = (loggedInUsername.ToLower() == pushUsername.ToLower() && loggedInSchoolCode == pushSchlCode) ? false : true;
                    }
                }
                else
                {
                    isUserChanged = (loggedInUsername.ToLower() == pushUsername.ToLower() && loggedInSchoolCode == pushSchlCode) ? false : true;
                }

                if (isUserChanged)
                {
                    // Deregistration runs only when a PushGuid exists and PushNotifyPref is true.
                    // It is waited on before continuing, so ClearUserPushData has emptied PushGuid
                    // before registration runs and a fresh id is generated.
                    if (!String.IsNullOrEmpty(prefs.GetString("PushGuid", "")) && prefs.GetBoolean("PushNotifyPref", false))
                    {
                        Task.Run(async () => await DeRegisterDeviceforPush(pushSchlCode, pushUsername, pushDistrictCode)).GetAwaiter().GetResult();
                    }
                    // When isNewUser is false, prefUser is not null, so Preference is only read
                    // when a row exists.
                    if (isNewUser || prefUser.Preference)//Opted In or Opted Out only this 2 conditions are must. In case of other conditions (Not In), it should not display the Native Alert Popup.
                        ShowInternalNotificationPermission(isNewUser);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Registration is started without waiting for it, so this method returns before the
        /// request finishes; RegisterDeviceforPush catches its own exceptions. Nothing is
        /// registered while the device setting turns notifications off for the app.
        /// </summary>
        private void ShowInternalNotificationPermission(bool isNewUser)
        {
            var permission = CheckDeviceSettingsPermissions();
            if (permission) //Device Settings are Opted In
            {
                Task.Run(async () => await RegisterDeviceforPush(isNewUser));
            }
        }

        private bool CheckDeviceSettingsPermissions()
        {
            // Reflects whether notifications are enabled for this app in the system settings.
            return Android.Support.V4.App.NotificationManagerCompat.From(this).AreNotificationsEnabled();
        }

        /// <summary>
        /// Registers the device for the logged-in user. A new installation id is created and
        /// committed only when none is stored, then read back for the request together with the
        /// stored "PushDeviceToken". Success saves the user, school and district for the next
        /// comparison in RegisterForPushNotification and updates the preference rows; failure sets
        /// PushNotifyPref to false. Nothing happens while offline.
        /// </summary>
        private async Task RegisterDeviceforPush(bool isNewUser)
        {
            try
            {
                if (Common.isReachable())
                {
                    var pushService = new VelbeTix.ServiceLayer.PushService(ServiceTag.RegisterUserforPush, this);
                    // This local variable opens the same "SharedPreferencesData" file as the prefs
                    // field.
                    var prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
                    var prefEditor = prefs.Edit();
                    if (String.IsNullOrEmpty(prefs.GetString("PushGuid", "")))
                    {
                        // The id is committed straight away so the GetString call in the
                        // registration object below reads the value that was just written.
                        prefEditor.PutString("PushGuid", Guid.NewGuid().ToString());
                        prefEditor.Commit();
                    }
                    var deviceRegistration = new VelbeTix.CyteRix.DeviceRegistration
                    {
                        InstallationId = prefs.GetString("PushGuid", ""),
                        Handle = prefs.GetString("PushDeviceToken", ""),
                        Platform = VelbeTix.CyteRix.MobilePlatform.gcm,
                        UserName = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID,
                        SchoolCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode,
                        DistrictCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode,
                        Tags = new string[] {}
                    };

                    var Response = await pushService.RegisterUserForPush(deviceRegistration);
                    if (Response.IsResponseSuccess)
                    {
                        prefEditor.PutBoolean("PushNotifyPref", true);
                        prefEditor.PutString("PushUserNamePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID);
                        prefEditor.PutString("PushSchoolCodePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode);
                        prefEditor.PutString("PushDistrictCodePref", CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode);
                        UpdatePushPrefForRegister(isNewUser);
                    }
                    else
                    {
                        prefEditor.PutBoolean("PushNotifyPref", false);
                    }
                    // A single commit writes either the success keys or the false PushNotifyPref
                    // from the branch above.
                    prefEditor.Commit();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        //Update userpreference for newly added user
        public void UpdatePushPrefForRegister(bool isNewUser)
        {
            try
            {
                SchoolInfoDataLayer sqlDb = new SchoolInfoDataLayer();
                var PrefList = sqlDb.GetPushUserPreferences();
                string loggedInUsername = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.UserLoginID;
                string loggedInSchoolCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.SchoolCode;
                if (CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.Length > 1)
                {
                    var firstUserDetails = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.First();
                    var arr = CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.All(x => x.SchoolCode == firstUserDetails.SchoolCode);
                    if (arr)
                    {
                        NonDistrictUserPushUpdate(isNewUser, PrefList, loggedInUsername, loggedInSchoolCode);
                    }
                    else
                    {
                        DistrictUserPushUpdate(isNewUser, PrefList, loggedInUsername);
                    }
                }
                else
                {
                    NonDistrictUserPushUpdate(isNewUser, PrefList, loggedInUsername, loggedInSchoolCode);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A new user gets one row for this school with an empty DistrictCode and Preference set to
        /// true. An existing user's matching row, found by username ignoring case and by school
        /// code, is switched to true.
        /// </summary>
        private void NonDistrictUserPushUpdate(bool isNewUser, List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList, string userId, string schlCode)
        {
            try
            {
                List<SchoolInfoDataLayer.PushUserPreferenceDB> newUser = new List<SchoolInfoDataLayer.PushUserPreferenceDB>();
                SchoolInfoDataLayer sqlDb = new SchoolInfoDataLayer();
                if (isNewUser)
                {
                    newUser.Add(new SchoolInfoDataLayer.PushUserPreferenceDB()
                    {
                        Username = userId,
                        SchoolCode = schlCode,
                        DistrictCode = "",
                        Preference = true
                    });
                    sqlDb.AddPushUserPreference(newUser);
                }
                else
                {
                    var pref = prefList.FirstOrDefault(x => x.Username.ToLower() == userId.ToLower() && x.SchoolCode == schlCode);
                    pref.Preference = true;
                    sqlDb.UpdatePushUserPreference(new List<SchoolInfoDataLayer.PushUserPreferenceDB> { pref });
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A new user gets one row per distinct school code in UserAndSchoolDetails, each with the
        /// district code and Preference set to true. For an existing user, every row for that
        /// username in the district is set to true. Example: schools A, B, A give rows for A and B
        /// only.
        /// </summary>
        private void DistrictUserPushUpdate(bool isNewUser, List<SchoolInfoDataLayer.PushUserPreferenceDB> prefList, string userId)
        {
            try
            {
                List<SchoolInfoDataLayer.PushUserPreferenceDB> newSSOUsers = new List<SchoolInfoDataLayer.PushUserPreferenceDB>();
                SchoolInfoDataLayer sqlDb = new SchoolInfoDataLayer();
                string districtCode = CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.DistrictCode;
                if (isNewUser)
                {
                    foreach (var item in CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails)
                    {
                        // newSSOUsers is never null here, so the expression reduces to "no row yet
                        // for this user and school". This is what skips repeated school codes.
                        if (!newSSOUsers?.Any(x => x.Username.ToLower() == userId.ToLower() && x.SchoolCode == item.SchoolCode) ?? false)
                        {
                            newSSOUsers.Add(new SchoolInfoDataLayer.PushUserPreferenceDB()
                            {
                                Username = userId,
                                SchoolCode = item.SchoolCode,
                                DistrictCode = districtCode,
                                Preference = true
                            });
                        }
                    }
                    sqlDb.AddPushUserPreference(newSSOUsers);
                }
                else
                {
                    var pref = prefList.Where(x => x.Username.ToLower() == userId.ToLower() && x.DistrictCode == districtCode).ToList();
                    pref.ForEach(x => x.Preference = true);
                    sqlDb.UpdatePushUserPreference(pref);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Removes the device registration for the given user, school and district. The service is
        /// called only when a PushGuid exists and PushNotifyPref is true, and local data is cleared
        /// only after a successful response. If either value is missing, the local data is cleared
        /// without calling the service. Offline or after a failed response, nothing changes.
        /// </summary>
        public async Task DeRegisterDeviceforPush(string schoolCode, string username, string districtCode)
        {
            try
            {
                var pushService = new VelbeTix.ServiceLayer.PushService(ServiceTag.RegisterUserforPush, this);
                var guid = prefs.GetString("PushGuid", "");
                if (!string.IsNullOrEmpty(guid) && prefs.GetBoolean("PushNotifyPref", false))
                {
                    if (Common.isReachable())
                    {
                        var deviceDeregisteration = new VelbeTix.CyteRix.DeviceDeregister
                        {
                            InstallationId = guid,
                            SchoolCode = schoolCode ?? "",
                            UserName = username ?? "",
                            DistrictCode = districtCode ?? ""
                        };

                        var Response = await pushService.DeregisterUserForPush(deviceDeregisteration);
                        if (Response.IsResponseSuccess)
                        {
                            ClearUserPushData();
                            return;
                        }
                    }
                }
                else
                {
                    ClearUserPushData();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Cancels every notification the app is showing and empties the five push keys, so the
        /// next registration creates a new installation id and the next user comparison runs
        /// against empty values.
        /// </summary>
        private void ClearUserPushData()
        {
            NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            notificationManager.CancelAll();

            //Cancel all the list of notifications and reset all the push register data such as guid and notify preference = false
            var prefs = Android.App.Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private);
            var prefEditor = prefs.Edit();
            prefEditor.PutString("PushGuid", "");
            prefEditor.PutBoolean("PushNotifyPref", false);
            prefEditor.PutString("PushUserNamePref", "");
            prefEditor.PutString("PushSchoolCodePref", "");
            prefEditor.PutString("PushDistrictCodePref", "");
            prefEditor.Commit();
        }

        /// <summary>
        /// Service failure callback: hides the overlay and shows a generic retry alert. socketError
        /// below behaves the same way.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        #region FingerPrint
        /// <summary>
        /// Offers fingerprint login only when the matching permission is granted and fingerprint
        /// hardware is detected: USE_BIOMETRIC from API 28, USE_FINGERPRINT from 23 to 27. Below
        /// API 23 nothing is shown.
        /// </summary>
        private void CheckFingerPrint()
        {
            try
            {
                fingerprintManager = Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat.From(this);
                if ((int)Build.VERSION.SdkInt >= 28)
                {
                    if ((int)Android.Support.V4.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseBiometric) != (int)Android.Content.PM.Permission.Granted)
                    {
                        return;
                    }

                    if (fingerprintManager.IsHardwareDetected)
                    {
                        ShowPopup();
                    }
                }
                else
                {
                    if ((int)Build.VERSION.SdkInt >= 23)
                    {
                        if ((int)Android.Support.V4.Content.ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.UseFingerprint) != (int)Android.Content.PM.Permission.Granted)
                        {
                            return;
                        }
                        if (fingerprintManager.IsHardwareDetected)
                        {
                            //Show the pop up only if fingerprint hardware is detected
                            ShowPopup();
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The popup is suppressed for good once "AppLockPopUp" is true. If a "SkipTime" is stored,
        /// it is parsed with the invariant culture and the popup appears only after that moment.
        /// With no SkipTime, the popup shows.
        /// </summary>
        private void ShowPopup()
        {
            try
            {
                bool appPermenentCancel = prefs.GetBoolean("AppLockPopUp", false);
                string SkipTime = prefs.GetString("SkipTime", "");
                if (!appPermenentCancel)
                {
                    if (!String.IsNullOrEmpty(SkipTime))
                    {
                        DateTime projectedDt = DateTime.Parse(SkipTime, System.Globalization.CultureInfo.InvariantCulture);
                        if (DateTime.Now > projectedDt)
                        {
                            InitializePopUp();
                        }
                    }
                    else
                    {
                        InitializePopUp();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the prompt from the layout_appLock layout. The app's label is put into an HTML
        /// description rendered with HtmlCompat legacy mode, the dialog cannot be cancelled, and
        /// its window background is made transparent after Show.
        /// </summary>
        private void InitializePopUp()
        {
            try
            {
                dlgAlertForAppLock = new AlertDialog.Builder(this).Create();
                View view = LayoutInflater.Inflate(Resource.Layout.layout_appLock, null);
                CheckBox Chk_DontShow = view.FindViewById<CheckBox>(Resource.Id.checkBox);
                TextView Tv_Skip = view.FindViewById<TextView>(Resource.Id.tv_skip);
                TextView Tv_Description = view.FindViewById<TextView>(Resource.Id.tv_description);
                string appName = this.PackageManager.GetApplicationLabel(this.PackageManager.GetApplicationInfo(this.PackageName, 0));
                String strHtml = "Enable Fingerprint Login for " + "<b>" + appName + "</b>" + " to save time during login." + "You can do this later from the" + "<b>" + " Settings" + "</b>" + " menu.";
                Tv_Description.SetText(Android.Support.V4.Text.HtmlCompat.FromHtml(strHtml, Android.Support.V4.Text.HtmlCompat.FromHtmlModeLegacy), TextView.BufferType.Normal);
                LinearLayout Ll_EnableFingerPrint = view.FindViewById<LinearLayout>(Resource.Id.ll_EnableFingerPrint);
                // The layout is inflated again for every popup, so these handlers are attached to
                // new views each time and never pile up.
                Chk_DontShow.CheckedChange += Chk_DontShow_CheckedChange;
                Tv_Skip.Click += Tv_Skip_Click;
                Ll_EnableFingerPrint.Click += Ll_EnableFingerPrint_Click;
                dlgAlertForAppLock.SetCancelable(false);
                dlgAlertForAppLock.SetView(view);
                dlgAlertForAppLock.Show();
                dlgAlertForAppLock.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// With enrolled fingerprints, it enables fingerprint login, turns "UsernameKeepMe" off and
        /// sets "AppLockPopUp" so the prompt never returns. Without them, a dialog offers the
        /// security settings, and "AppLockPopUp" is set only when that dialog is actually shown,
        /// because the activity is not finishing.
        /// </summary>
        private void Ll_EnableFingerPrint_Click(object sender, EventArgs e)
        {
            try
            {
                dlgAlertForAppLock.Dismiss();
                if (fingerprintManager.HasEnrolledFingerprints)
                {
                    reusables.ShowErrorMessage(this, "Success", "Fingerprint login has been enabled.");
                    ISharedPreferencesEditor editor = prefs.Edit();
                    editor.PutBoolean("enabledFingerprint", true);
                    editor.PutBoolean("UsernameKeepMe", false);
                    editor.PutBoolean("AppLockPopUp", true);
                    editor.Commit();
                }
                else
                {
                    if (this != null)
                    {
                        AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                        dialog.SetTitle("Unsuccessful");
                        dialog.SetMessage("You have not enabled Fingerprint on your phone. Please enable this from your phone’s settings.");
                        dialog.SetNegativeButton("OK", (senderAlert, args) =>
                        {
                            dialog.Dispose();
                        });
                        dialog.SetPositiveButton("GO TO SETTINGS", (senderAlert, args) =>
                        {

                            // Opens the system security settings, where fingerprints can be
                            // enrolled.
                            StartActivity(new Intent(Android.Provider.Settings.ActionSecuritySettings));
                        });

                        if (!this.IsFinishing)
                        {
                            dialog.Show();
                            ISharedPreferencesEditor Editor = prefs.Edit();
                            Editor.PutBoolean("AppLockPopUp", true);
                            Editor.Commit();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A checked box hides the prompt for good. Otherwise SkipTime is set to midnight at the
        /// start of the next day, in invariant format. Example: skipping at any time on day D shows
        /// the prompt again from the start of day D+1.
        /// </summary>
        private void Tv_Skip_Click(object sender, EventArgs e)
        {
            try
            {
                dlgAlertForAppLock.Dismiss();
                ISharedPreferencesEditor editor = prefs.Edit();
                if (isDontShowChecked)
                {
                    editor.PutBoolean("AppLockPopUp", isDontShowChecked);
                }
                else
                {
                    editor.PutString("SkipTime", DateTime.Now.Date.AddDays(1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                editor.Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void Chk_DontShow_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Only records the state; nothing is saved until Skip is tapped.
            isDontShowChecked = e.IsChecked;
        }
        #endregion

    }
}
