/*
 * Drives the class-progress screen: on its first start it looks up views, builds the left
 * navigation drawer from reusables menu data, clears cached per-student data on the shared
 * CyteRix.cyteRix() object, selects the current student (following push data when opened from an
 * attendance notification) and attaches a swipe handler that pages marking-period columns of the
 * report card list. The ibRestart flag, set in OnRestart and cleared at the end of OnStart,
 * decides whether that setup runs. The drawer's group and child click handlers map menu positions
 * to screen names passed to reusables.navigate. Progress report records are grouped by marking
 * period into filteredMPDataList and shown in an expandable list, and tapping a child starts a
 * file download through SchoolLinksAndFilesService.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VelbeTix;
using System.Reflection;
using System.Collections.Generic;
using Android.Graphics;
using Android.App;
using System.Linq;
using Android.Webkit;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Android.Net;
using System.Net.Http;
using Android.Provider;
using Java.IO;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using static Android.OS.Build;
using ParentPlus_Android.Model;
using ParentPlus_Android.Activities;
using ParentPlus_Android.Adapter;
using Firebase.Messaging;
using Android.Media;
using Android.Support.V4.App;
using Java.Util;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Support.V4.View;
using Android.Util;

namespace ParentPlus_Android
{
    [Android.App.Activity(Theme = "@style/MyTheme.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
    public partial class ClassActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Created in OnStart from _gestureListener, whose LeftEvent is wired to GestureLeft before
        /// the detector is built.
        /// </summary>
        private GestureDetector _gestureDetector = null;
        private GestureListener _gestureListener;
        private List<string> currentFiles = null;
        ISharedPreferences preference;
        LinearLayout myGallery, mMenu, myScrollRC, scoresSpinner, myGallerymenu, progressview;
        int prgs_sel_CourseId;
        int HWPos, SKPos, sectionPos, demobtn_ref, score_btn_ref;
        int screen_widthinDP;
        int first_btn_ref;
        int RowID;
        private RadioButton btnmore = null;
        List<string> DDcourse = null;
        bool frmProgressMPChk = false;
        bool frmProgress = false;
        /// <summary>
        /// Set in OnRestart and read, then cleared, in OnStart, so view lookup and listener wiring
        /// run only on the first start of this instance and not again after the activity returns
        /// from the stopped state.
        /// </summary>
        bool ibRestart = false;
        bool ib_MP_nullFill = false;
        public List<string> DisplineDetail;
        ArrayAdapter<string> spinnerArrayAdapter = null;
        List<int> section_list = null;
        RadioButton rb;
        int disp_detail_index;
        int interpassable_position;
        View sturefView, sectionBlock, rotationBlock, Exp_heading, lesson_detail;
        bool unitServiceCall, sectionServiceCall;
        ImageView stuImage;
        TextView stuname, tabName;
        string[] tags;
        ListView datalist, scd_list, FilesDatalist, lessondetail_list;
        /// <summary>
        /// Expression-bodied alias that returns scd_list on each read, so it is null until OnStart
        /// assigns scd_list.
        /// </summary>
        View scheduleLayout => scd_list;
        /// <summary>
        /// Runs FindViewById on every access instead of caching the view in a field.
        /// </summary>
        LinearLayout studentGPAInfoDetails => FindViewById<LinearLayout>(Resource.Id.myScrollRC);
        LinearLayout listwithheading;
        TextView currentMPtext, currentLUnitsHeadtext;
        ExpandableListView Exp_list, Exp_ProgressReport;
        ExpendListAdapter AllClsAdpter;
        HorizontalScrollView GPA;
        View fileslayout;
        Spinner courseIds, ScrollSections, rotationspinner, folderIds;
        reusables.LinksInfo linksInfo;
        List<int?> FolderId_list = null;
        List<string> FolderName_List = null;
        ArrayAdapter<string> FilesSpinnerArrayAdapter;
        RelativeLayout popupWindow_layout;
        bool popupOpened = false;
        bool linkClicked = false;
        bool scoreProgressHandling;
        WebView lesson_Summary;
        int lessonId;
        RelativeLayout lessonSummary, lessonActivity, lessonDigres, lessonSkst;
        TextView lessonSum, lessonAct, lessonDig, lessonSks;
        ScrollView scView;
        /// <summary>
        /// Set on a Down event over Exp_list and cleared on every Up, so only an Up that follows a
        /// recorded Down is judged as a swipe.
        /// </summary>
        bool gestureStarted;
        /// <summary>
        /// Down (x1, y1) and Up (x2, y2) positions of a touch on Exp_list; the swipe test compares
        /// only the x values.
        /// </summary>
        float x1, y1, x2, y2;
        protected override void OnCreate(Bundle bundle)
        {
            // Window features must be requested before any content is set, so this call has to
            // stay ahead of SetContentView.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(bundle);
            // Only the layout is inflated here; view lookup and handler wiring are done in
            // OnStart.
            SetContentView(Resource.Layout.Class);
        }
        protected override void OnRestart()
        {
            base.OnRestart();
            // OnRestart runs just before OnStart when the activity comes back from the stopped
            // state, so this flag makes that OnStart skip its one-time setup.
            ibRestart = true;
            insightApplication.activityRestarted(this);
        }
        protected override void OnStart()
        {
            try
            {
                base.OnStart();

                if (!ibRestart) //if loaded first time, set variables and do following actions, otherwise do not re-set variables
                {
                    // The progress bar is shown before loading starts; it is hidden in this
                    // method's catch block and by loaders such as GetListDataForProgressReports.
                    progressBar = FindViewById<LinearLayout>(Resource.Id.progress_bar);
                    progressBar.Visibility = ViewStates.Visible;
                    fileslayout = FindViewById(Resource.Id.incl_files);
                    FilesDatalist = fileslayout.FindViewById<ListView>(Resource.Id.lstStu);
                    folderIds = fileslayout.FindViewById<Spinner>(Resource.Id.spnFiles);
                    //To apply left menu slider
                    nav_drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
                    // The toggle is only registered as a drawer listener and synced; the drawer is
                    // actually opened and closed by the btnMenu click handler below.
                    var toggle = new ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
                    nav_drawer.AddDrawerListener(toggle);
                    toggle.SyncState();

                    View menu = FindViewById(Resource.Id.btnMenu);
                    progressBar = FindViewById<LinearLayout>(Resource.Id.progress_bar);
                    // Each tap collapses any expanded menu group first, then toggles the drawer on
                    // the start edge, so the drawer never reopens with a stale expanded group.
                    menu.Click += delegate
                    {
                        //This is to ensure that when a group is expanded and collapsed again without any child click, then the lastExpandedPosition must be set
                        if (lastExpandedPosition != -1)
                        {
                            nav_expandableList.CollapseGroup(lastExpandedPosition);
                        }
                        //End here
                        if (nav_drawer.IsDrawerOpen((int)Android.Support.V4.View.GravityCompat.Start))
                        {
                            nav_drawer.CloseDrawer((int)Android.Support.V4.View.GravityCompat.Start);
                        }
                        else
                        {
                            nav_drawer.OpenDrawer((int)Android.Support.V4.View.GravityCompat.Start);
                        }
                        reusables.TimerReset(this);
                    };

                    nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.expandableListView);

                    var navigationView = FindViewById<NavigationView>(Resource.Id.nav);
                    navigationView.SetNavigationItemSelectedListener(this);

                    reusables.PrepareLeftMenuData();
                    menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                    nav_expandableList.SetGroupIndicator(null);
                    nav_expandableList.SetAdapter(menuAdapter);
                    // Removing the handler before adding it keeps exactly one subscription even if
                    // this setup runs again on the same list.
                    nav_expandableList.ChildClick -= NavMenu_ChildClick;
                    nav_expandableList.ChildClick += NavMenu_ChildClick;
                    nav_expandableList.GroupClick -= NavMenu_GroupClick;
                    nav_expandableList.GroupClick += NavMenu_GroupClick;

                    reusables.menuPermissions(this);

                    // The cached sections, periods, grades and attendance of the previous student are cleared
                    // so this screen loads fresh data rather than showing stale values.
                    CyteRix.cyteRix().student.sections = null;
                    CyteRix.cyteRix().student.withdrawnCourses = null;
                    CyteRix.cyteRix().student.markingPeriods = null;
                    CyteRix.cyteRix().student.studentGrades = null;
                    CyteRix.cyteRix().student.periodAttendance = null;
                    CyteRix.cyteRix().student.attendance = null;

                    btnmore = (RadioButton)FindViewById(Resource.Id.radiomore);

                    // Only an exact match with "MIS" picks the first drawable; any other value,
                    // including null, takes the else branch.
                    if (reusables.RegisteredSchool == "MIS")
                    {
                        btnmore.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.weekblue, 0, 0);
                    }
                    else
                    {
                        btnmore.SetCompoundDrawablesWithIntrinsicBounds(0, Resource.Drawable.weekorange, 0, 0);
                    }
                    myGallery = (LinearLayout)FindViewById(Resource.Id.myGallery);
                    myGallerymenu = (LinearLayout)FindViewById(Resource.Id.myGallerymenu);
                    GPA = (HorizontalScrollView)FindViewById(Resource.Id.hrs_rc_AllCls);
                    tabName = (TextView)FindViewById(Resource.Id.week);
                    tabName.Text = "Progress";
                    sturefView = FindViewById<View>(Resource.Id.incl_student);
                    stuImage = (ImageView)sturefView.FindViewById(Resource.Id.stuimg);
                    lesson_detail = FindViewById(Resource.Id.lessondetail_lay);
                    lesson_Summary = (WebView)FindViewById(Resource.Id.wvSTU);
                    lessonSummary = (RelativeLayout)FindViewById(Resource.Id.rl_lessonTitleInSection);
                    lessonActivity = (RelativeLayout)FindViewById(Resource.Id.rl_activity);
                    lessonDigres = (RelativeLayout)FindViewById(Resource.Id.rl_digResource);
                    lessonSkst = (RelativeLayout)FindViewById(Resource.Id.rl_skills);
                    lessonSum = (TextView)FindViewById(Resource.Id.tv_lessonSummary);
                    lessonAct = (TextView)FindViewById(Resource.Id.tv_activity);
                    lessonDig = (TextView)FindViewById(Resource.Id.tv_digitalResource);
                    lessonSks = (TextView)FindViewById(Resource.Id.tv_skillsets);

                    if (reusables.RegisteredSchool == "MIS")
                    {
                        stuImage.SetImageResource(Resource.Drawable.defaulTlogo);
                    }
                    else
                    {
                        stuImage.SetImageResource(Resource.Drawable.blueoval);
                    }
                    stuname = (TextView)FindViewById(Resource.Id.stuname); //stu name
                    // Group index 3 is the one NavMenu_GroupClick sends to "Homework"; it is
                    // hidden while NewYearTransitionEnabled is true. A null anywhere in this
                    // property chain throws and lands in the outer catch.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                    { reusables.leftMenuList[3].IsVisible = false; }
                    else
                    { reusables.leftMenuList[3].IsVisible = true; }
                    Exp_list = FindViewById<ExpandableListView>(Resource.Id.exp_list);
                    Exp_ProgressReport = FindViewById<ExpandableListView>(Resource.Id.progressReport);
                    courseIds = FindViewById<Spinner>(Resource.Id.spnFiles);
                    ScrollSections = FindViewById<Spinner>(Resource.Id.ScrollSections);
                    datalist = FindViewById<ListView>(Resource.Id.lsstuItm);
                    lessondetail_list = FindViewById<ListView>(Resource.Id.lessondetail_list);
                    listwithheading = (LinearLayout)FindViewById(Resource.Id.listwithheading);
                    currentMPtext = listwithheading.FindViewById<TextView>(Resource.Id.tv_currentMp);
                    currentLUnitsHeadtext = listwithheading.FindViewById<TextView>(Resource.Id.tv_listHeadings);
                    scd_list = FindViewById<ListView>(Resource.Id.scd_list);
                    scView = FindViewById<ScrollView>(Resource.Id.linScrollView);
                    // A ShrtCutImg of -1 hides group 1; otherwise group 1 takes the shortcut's
                    // name and menu image, and a click on it navigates to "ClassActivity".
                    if (reusables.ShrtCutImg == -1)
                    {
                        reusables.leftMenuList[1].IsVisible = false;
                    }
                    else
                    {
                        reusables.leftMenuList[1].IsVisible = true;
                        reusables.leftMenuList[1].Name = reusables.ShrtCutName;
                        reusables.leftMenuList[1].Image = reusables.ShrtCutImgForMenu;
                    }
                    listswap(1);
                    // The chosen student is studentIn[reusables.lastSeenStu]; an index outside the
                    // array throws and is handled by the outer catch, which hides the progress
                    // bar.
                    if (CyteRix.cyteRix().getStudents() != null)
                    {
                        StudentInfo[] studentIn = CyteRix.cyteRix().getStudents();

                        // When the screen was opened from an attendance notification, the selected
                        // student is switched to the one whose ID came in the push data. If no
                        // student matches, the previously selected student is kept.
                        if (HomeActivity.attendenceNavigation)
                        {
                            // FindIndex returns -1 when no student matches. Example: students with
                            // IDs 10, 20, 30 and a pushId of "20" give pushIndex 1, so lastSeenStu
                            // becomes 1.
                            int pushIndex = studentIn.ToList().FindIndex(x => x.StudentID == Convert.ToInt32(reusables.pushDictionary["pushId"]));
                            if (pushIndex >= 0)
                                reusables.lastSeenStu = pushIndex;
                        }
                        CyteRix.cyteRix().student.studentInfo = studentIn[reusables.lastSeenStu];
                    }

                    mMenu = (LinearLayout)FindViewById(Resource.Id.outerlayout);
                    scoresSpinner = (LinearLayout)FindViewById(Resource.Id.spinner);
                    sectionBlock = FindViewById<View>(Resource.Id.block);
                    Exp_heading = FindViewById<View>(Resource.Id.exp_heading);
                    progressview = (LinearLayout)FindViewById(Resource.Id.progress_button);
                    rotationBlock = FindViewById<View>(Resource.Id.rotation_block);
                    TextView week = (TextView)FindViewById(Resource.Id.week);
                    TextView num = (TextView)FindViewById(Resource.Id.num);
                    int nots = 0;
                    if (CyteRix.cyteRix().notifications != null)
                    {
                        nots = CyteRix.cyteRix().notifications.Length;
                    }
                    // The "00" format pads to two digits: 0 shows "00", 7 shows "07", and 123
                    // still shows "123".
                    num.Text = nots.ToString("00");
                    TextView annTxtv = (TextView)FindViewById(Resource.Id.annTxtv);
                    int anns = 0;
                    if (CyteRix.cyteRix().announcements != null)
                    {
                        anns = CyteRix.cyteRix().announcements.Length;
                    }
                    annTxtv.Text = anns.ToString("00");
                    updateStudent();
                    myGallery.Visibility = ViewStates.Gone;
                    studentMenu();

                    DisplayMetrics displayMetrics = Resources.DisplayMetrics;
                    // Only the comparison with 600 uses the converted height, because devHeight is
                    // overwritten with 550 or 350 right after, so the first assignment never
                    // survives.
                    int deviceHeight = ConvertPixelsToDp(displayMetrics.HeightPixels);
                    reusables.devHeight = deviceHeight;
                    // Despite the name, this stores the raw pixel width;
                    // GetListDataForProgressReports uses it to place the group indicator.
                    screen_widthinDP = displayMetrics.WidthPixels;
                    if (deviceHeight > 600)
                    {
                        reusables.devHeight = 550;
                    }
                    else
                    {
                        reusables.devHeight = 350;
                    }
                    _gestureListener = new GestureListener();
                    _gestureListener.LeftEvent += GestureLeft;
                    _gestureDetector = new GestureDetector(this, _gestureListener);

                    ((TextView)FindViewById(Resource.Id.tv_helloUser)).Text = reusables.parentname;
                    // Swipes are tracked only while current_tag is "RCGrades". A horizontal move
                    // of more than 75 pixels between Down and Up pages the report card columns; a
                    // move of exactly 75 does nothing.
                    Exp_list.Touch += (s, e) =>
                    {
                        try
                        {
                            if (current_tag == "RCGrades" && e.Event.Action != MotionEventActions.Cancel)
                            {
                                if (e.Event.Action == MotionEventActions.Down)
                                {
                                    gestureStarted = true;
                                    x1 = e.Event.GetX();
                                    y1 = e.Event.GetY();
                                }
                                else if (e.Event.Action == MotionEventActions.Up)
                                {
                                    x2 = e.Event.GetX();
                                    y2 = e.Event.GetY();

                                    if (gestureStarted)
                                    {
                                        if (x1 - x2 > 75) //left swipe
                                        {
                                            // Paging left is allowed while Count exceeds ref*2+2.
                                            // Example with 5 report cards: ref 0 gives 5>2, so ref
                                            // becomes 1; ref 1 gives 5>4, so ref becomes 2; ref 2
                                            // gives 5>6, false, so paging stops.
                                            if (reusables.markingReportCards.Count > (reusables.RC_AllClasses_Swipe_Ref * 2) + 2)
                                            {
                                                reusables.RC_AllClasses_Swipe_Ref++;
                                                // Headings are updated before the adapter refresh so
                                                // that headings and rows redraw with the same swipe
                                                // index.
                                                updateDynMPHeading();
                                                AllClsAdpter.NotifyDataSetChanged();
                                            }
                                        }
                                        else if (x2 - x1 > 75)  //right swipe
                                        {
                                            // Right swipes step back only down to 0, so the index
                                            // never goes negative.
                                            if (reusables.RC_AllClasses_Swipe_Ref > 0)
                                            {
                                                reusables.RC_AllClasses_Swipe_Ref--;
                                                updateDynMPHeading();
                                                AllClsAdpter.NotifyDataSetChanged();
                                            }
                                        }
                                    }
                                    gestureStarted = false;
                                }
                            }
                            // Every event is forwarded to the list, whatever the tag or action, so
                            // the list still scrolls and takes taps while swipes are tracked.
                            Exp_list.OnTouchEvent(e.Event);
                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    };
                }
                // Cleared on every start, so only the start that directly follows OnRestart skips
                // setup.
                ibRestart = false;
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                // The null check is needed because the exception may be thrown before progressBar
                // is assigned, for example from base.OnStart on the first start.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Keeps at most one drawer group expanded. A group with no visible children, or one
        /// without HasSubMenu, navigates immediately; any other group expands to show its children.
        /// </summary>
        void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                //This is to ensure that when a group is expanded and another group is expanded, then first expanded goup is closed.
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }
                lastExpandedPosition = e.GroupPosition;
                //End here

                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // Direct navigation happens when no visible child exists for this group or the
                    // group has no submenu; either condition alone is enough.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                    {
                        nav_drawer.CloseDrawers();

                        // Positions without a case, such as 9 or values above 12, only close the
                        // drawer.
                        switch (e.GroupPosition)
                        {
                            case 0:
                                reusables.navigate(this, "HomeActivity");
                                break;
                            case 1:
                                reusables.navigate(this, "ClassActivity");
                                break;
                            case 2:
                                reusables.navigate(this, "SwitchSchoolActivity");
                                break;
                            case 3:
                                reusables.navigate(this, "Homework");
                                break;
                            case 4:
                                reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                break;
                            case 5:
                                reusables.TimerReset(this);
                                reusables.navigate(this, "CalendarActivity");
                                break;
                            case 6:
                                // Group 6 picks its target by the menu item's current Name; a name
                                // other than "Email" or "Message" does nothing. The AppData
                                // "frompage" preference is reset to an empty string before
                                // navigating.
                                if ((reusables.leftMenuList[e.GroupPosition].Name).ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenEmail");
                                }
                                else if ((reusables.leftMenuList[e.GroupPosition].Name).ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenMessage");
                                }
                                break;
                            case 7:
                                reusables.navigate(this, "ClassActivity");
                                // The flag is set only after the navigate call returns, and this
                                // group reopens this same screen.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            case 8:
                                reusables.TimerReset(this);
                                break;
                            case 10:
                                reusables.navigate(this, "Directory");
                                break;
                            case 11:
                                reusables.navigate(this, "LinksAndFiles");
                                break;
                            case 12:
                                reusables.navigate(this, "GroupsActivity");
                                break;
                        }
                    }
                    else
                    {
                        nav_expandableList.ExpandGroup(e.GroupPosition);
                        nav_expandableList.SetSelectedGroup(e.GroupPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// A child click acts only when its group is expanded. The group is collapsed and the
        /// target is picked by group position; group 6 uses child 0 for email and child 1 for
        /// messages, and group 8 opens the portfolio only for child 0. The drawer closes in every
        /// case.
        /// </summary>
        void NavMenu_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            try
            {
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                    switch (e.GroupPosition)
                    {
                        case 0:
                            reusables.navigate(this, "HomeActivity");
                            break;
                        case 1:
                            reusables.navigate(this, "ClassActivity");
                            break;
                        case 2:
                            reusables.navigate(this, "SwitchSchoolActivity");
                            break;
                        case 3:
                            reusables.navigate(this, "Homework");
                            break;
                        case 4:
                            reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                            break;
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity");
                            break;
                        case 6:
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenEmail");
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenMessage");
                            }
                            break;
                        case 7:
                            reusables.navigate(this, "ClassActivity");
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            // TimerReset runs for any child of group 8, but only child 0 clears
                            // "frompage" and opens the portfolio.
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenPortfolio");
                            }
                            break;
                        case 10:
                            reusables.navigate(this, "Directory");
                            break;
                        case 11:
                            reusables.navigate(this, "LinksAndFiles");
                            break;
                        case 12:
                            reusables.navigate(this, "GroupsActivity");
                            break;
                    }
                }
                nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Removing then adding the handler means repeated calls leave a single ChildClick
        /// subscription.
        /// </summary>
        void ProgressReportsItemsClickEvents()
        {
            Exp_ProgressReport.ChildClick -= onClickExp_ProgressReport;
            Exp_ProgressReport.ChildClick += onClickExp_ProgressReport;
            reusables.TimerReset(this);
        }
        bool progrepOpenTaskInProgress;
        /// <summary>
        /// When the network is reachable, the child file's name and path are handed to a new
        /// SchoolLinksAndFilesService tagged ProgressReportsFileDownload, with this activity passed
        /// as the second argument.
        /// </summary>
        public void onClickExp_ProgressReport(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            if (Common.isReachable())
            {
                progressBar.Visibility = ViewStates.Visible;
                SchoolLinksAndFilesService downloadClass = new SchoolLinksAndFilesService(ServiceTag.ProgressReportsFileDownload, this);
                // ChildPosition indexes the group's files sorted by DateModified, newest first.
                // Example: files modified on days 1, 3 and 2 sort to 3, 2, 1, so ChildPosition 0
                // selects the day-3 file. The sorted list is also kept in childData.
                childData = filteredMPDataList[e.GroupPosition].MPDetails.OrderByDescending(o => o.DateModified).ToList();
                downloadClass.downloadGradeFileCompleted(childData[e.ChildPosition].FileName, childData[e.ChildPosition].FilePath);
                // The marking period name is stored after the download call, so it holds the
                // tapped group's name once this handler returns.
                markingPeriodNameForHTML = filteredMPDataList[e.GroupPosition].MPName;
            }
            else
            {
                // Without a network connection the progress bar is hidden and an alert is shown;
                // no download is attempted.
                progressBar.Visibility = ViewStates.Gone;
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        int student_ID;
        /// <summary>
        /// One entry per distinct CharName25 value, built by GetListDataForProgressReports and
        /// indexed by group position in onClickExp_ProgressReport.
        /// </summary>
        List<FilteredMPData> filteredMPDataList;
        List<MPDetails> childData;
        ProgressReportsExpandableAdapter listAdapter_ProgressReport;
        LinearLayout progressBar;
        Android.Support.V4.Widget.DrawerLayout nav_drawer;
        ExpandableListView nav_expandableList;
        LeftMenuAdapter menuAdapter;

        /// <summary>
        /// Groups progressReportsData by CharName25, keeping groups in first-seen order and files
        /// in input order. Example: records A:f1, B:f2, A:f3 give [A: f1, f3] and [B: f2]. The list
        /// is recreated on every call, so earlier groups are dropped.
        /// </summary>
        void GetListDataForProgressReports()
        {
            try
            {
                filteredMPDataList = new List<FilteredMPData>();
                if (CyteRix.cyteRix().progressReportsData != null && CyteRix.cyteRix().progressReportsData.Count() > 0)
                {
                    foreach (StudentEdlineInfo item in CyteRix.cyteRix().progressReportsData)
                    {
                        if (!filteredMPDataList.Any(x => x.MPName == item.CharName25))
                        {
                            FilteredMPData filteredMPData = new FilteredMPData { MPName = item.CharName25 };
                            MPDetails mPDetail = new MPDetails { DateModified = item.LastModified, FileName = item.FileName, FilePath = item.FilePath };
                            // The null-coalescing assignment creates the file list only when
                            // FilteredMPData has not already created one.
                            filteredMPData.MPDetails = filteredMPData.MPDetails ?? new List<MPDetails>();
                            filteredMPData.MPDetails.Add(mPDetail);
                            filteredMPDataList.Add(filteredMPData);
                        }
                        else
                        {
                            // FindIndex cannot return -1 here, because the Any check above has
                            // just confirmed that a group with this name exists.
                            int k = filteredMPDataList.FindIndex(x => x.MPName == item.CharName25);
                            MPDetails mPDetail = new MPDetails { DateModified = item.LastModified, FileName = item.FileName, FilePath = item.FilePath };
                            filteredMPDataList[k].MPDetails = filteredMPDataList[k].MPDetails ?? new List<MPDetails>();
                            filteredMPDataList[k].MPDetails.Add(mPDetail);
                        }
                    }
                    // The adapter is built in "PROGRESSREPORTS" mode, and the group indicator is
                    // placed 250 pixels in from the right side of the raw screen width.
                    listAdapter_ProgressReport = new ParentPlus_Android.Adapter.ProgressReportsExpandableAdapter(this, filteredMPDataList, "PROGRESSREPORTS");
                    Exp_ProgressReport.SetAdapter(listAdapter_ProgressReport);
                    Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP - 250, 0);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    // Null or empty data still installs an adapter, in "NO-DATA" mode with an
                    // empty list, so the view never keeps a previous student's groups. The
                    // indicator start is set past the screen width.
                    listAdapter_ProgressReport = new ParentPlus_Android.Adapter.ProgressReportsExpandableAdapter(this, filteredMPDataList, "NO-DATA");
                    Exp_ProgressReport.SetAdapter(listAdapter_ProgressReport);
                    Exp_ProgressReport.SetIndicatorBoundsRelative(screen_widthinDP + 100, 0);
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // The progress bar is hidden on failure too, so a thrown exception never leaves
                // the loading indicator on screen.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
