/*
 * Shows one student's homework and assignments in three tabs (all, current, completed), filtered
 * by a course spinner, and opens detail popups with attachments and a link. Work leaves through
 * service objects built with a ServiceTag and this activity, and comes back through
 * downloadComplete, which reads what the service left in CyteRix().student and picks the tab,
 * adapter or popup by tag. OnStart wires the drawer, header and student gallery, then
 * updateStudent loads the sections that populateSectionsHomework turns into the spinner, whose
 * selection starts the first homework load. Flag fields remember the active tab and filter so
 * later callbacks reload the same view. Attachments are tracked in reusables.StorageFilesRef,
 * written under the external files directory and opened with a view intent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Support.Design.Widget;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using Android.App;
using VelbeTix;
using Android.Graphics;
using Android.Graphics.Drawables;
using ParentPlus_Android.Model;
using ParentPlus_Android.Adapter;
using ParentPlus_Android.Activities;
using System.Globalization;
using Android.Net;
using Android.Views;
using Android.Util;
using Android.Text;
using Android.Text.Style;
using Java.IO;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using System.Reflection;
using Android.Content.PM;

namespace ParentPlus_Android
{
    /// <summary>
    /// The activity handles orientation and screen-size changes itself, so rotation does not
    /// recreate it, and the screen is locked to portrait anyway.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeWorkActivity : ParentPlus_Android.Activities.CommonActivity, VelbeTix.iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        #region
        /// <summary>
        /// The detector is created in OnStart and rebuilt lazily in DispatchTouchEvent if it is
        /// missing. Only the listener's LeftEvent is wired, to GestureLeft.
        /// </summary>
        GestureDetector _gestureDetector;
        GestureListener _gestureListener;
        /// <summary>
        /// True while the course spinner is on position 0 ("All"). The tab methods use it to choose
        /// between downloadAllHomeworks with adapter mode 0 and downloadHomeWorksForSection with
        /// adapter mode 1.
        /// </summary>
        bool spinnerAll = true;
        /// <summary>
        /// The All tab and any spinner selection set this to true, and the Current and Completed
        /// tabs set it to false. ChangeHWStatus reads it to choose the ServiceTag that its save
        /// result comes back with.
        /// </summary>
        public bool isAllSpinner = true;

        /// <summary>
        /// Storage file names of the attachments in the open homework detail popup. openFileNew
        /// opens a name only if one of these entries contains it. The list is replaced with an
        /// empty one whenever that popup opens or closes.
        /// </summary>
        List<string> currentFiles;

        /// <summary>
        /// Row of the other students' photos. updateStudent keeps it hidden after building it, and
        /// a left swipe or resizeImageselect shows it.
        /// </summary>
        LinearLayout myGallery;
        LinearLayout mMenu;
        LinearLayout myScrollRC;
        LinearLayout scoresSpinner;
        /// <summary>
        /// Drawer section that lists every student, rebuilt by studentMenu.
        /// </summary>
        LinearLayout myGallerymenu;
        LinearLayout progressview;

        /// <summary>
        /// Row index of the homework whose detail was last requested. The HomeworkDetailInfo
        /// callback passes it on to openPopUpWindowDetail.
        /// </summary>
        int HWPos;

        int demobtn_ref;
        /// <summary>
        /// Set in OnStart to the raw display width in pixels; no dp conversion is applied to it.
        /// </summary>
        int screen_widthinDP;
        RadioButton rb;
        /// <summary>
        /// Index of the drawer group that was tapped last, or -1 before any group tap. The group
        /// handler uses it to collapse the previous group, and the menu button uses it to collapse
        /// that group before toggling the drawer.
        /// </summary>
        int lastExpandedPosition = -1;
        /// <summary>
        /// Index of the discipline row that DispDetail was last asked to load.
        /// </summary>
        int disp_detail_index;

        /// <summary>
        /// RequestWindowFeature has to run before SetContentView adds content, or Android rejects
        /// it. View lookups are left to OnStart.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.HomePage);

        }

        /// <summary>
        /// Setting ibRestart makes the OnStart that follows skip the full rebuild, so views,
        /// listeners and loaded data stay as they were when the user returns from another screen.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            ibRestart = true;
            insightApplication.activityRestarted(this);
        }

        //Page Components
        View sturefView, sectionBlock, rotationBlock, Exp_heading;
        /// <summary>
        /// True only between OnRestart and the next OnStart, which clears it.
        /// </summary>
        bool ibRestart = false;

        ImageView stuImage;
        TextView stuname;

        TextView tabName;
        View fileslayout;
        Spinner courseIds, ScrollSections;
        public List<string> DisplineDetail;

        /// <summary>
        /// Cached links entry that openExtraDetails found for an announcement before it opens the
        /// detail popup.
        /// </summary>
        reusables.LinksInfo linksInfo;

        /// <summary>
        /// Announcement id whose details were requested because no cached links entry existed for
        /// it.
        /// </summary>
        int RowID;
        /// <summary>
        /// Announcement row index parsed from the tapped view's tag in openExtraDetails.
        /// </summary>
        int interpassable_position;

        /// <summary>
        /// Root view of the most recently built popup. downloadComplete, openFileNew and openFile
        /// search it by tag or id to update a file row's status and hide its save indicator after
        /// the popup was built.
        /// </summary>
        RelativeLayout popupWindow_layout;
        /// <summary>
        /// Set while a files or homework-detail popup is considered open, so a repeated tap does
        /// not stack a second popup. The close buttons and the exception paths clear it.
        /// </summary>
        bool popupOpened = false;
        /// <summary>
        /// Blocks further taps on a file or link row until the current tap finishes or the
        /// SchoolFilesDownloadFileNew callback resets it.
        /// </summary>
        bool linkClicked = false;

        /// <summary>
        /// Tab backgrounds and labels. tabSelected and tabUnSelected recolor them, and exactly one
        /// tab is highlighted by each tab method and each homework callback.
        /// </summary>
        RelativeLayout homeworkAll, homeworkCurrent, homewrokCompleted;
        TextView homeworkAlltxt, homeworkCurrenttxt, homeworkCompletedtxt;
        /// <summary>
        /// List of homework rows. Its adapter is replaced on every tab change and download
        /// callback; the int argument passed to general_adapter_1 is 0 for the all-courses view and
        /// 1 otherwise in the homework paths.
        /// </summary>
        ListView datalist;
        /// <summary>
        /// SectionIds kept parallel to DDcourse. Index 0 holds 0 for the "All" entry, so a spinner
        /// position indexes this list directly. Example: sections with ids 12 and 40 give [0, 12,
        /// 40], and picking position 2 loads section 40.
        /// </summary>
        List<int> section_list;
        List<string> DDcourse;
        ArrayAdapter<String> spinnerArrayAdapter;
        private ScrollView scView;

        /// <summary>
        /// Last selected spinner position. The tab methods reuse it to index section_list when
        /// spinnerAll is false.
        /// </summary>
        int spinnerPosition;

        /// <summary>
        /// Records which tab the user opened last. The SaveHomeWork and AllSpinner callbacks reload
        /// that tab, checking Completed, then All, then Current, and fall back to Current when none
        /// is set.
        /// </summary>
        public bool isFromHWALL = false, isFromCurrent = false, isFromCompleted = false;
        /// <summary>
        /// Chooses which cached homework array openPopUpWindow indexes with a tapped row position.
        /// Current is the default before any tab is chosen.
        /// </summary>
        public bool popUpAll = false;
        public bool popUpCurrent = true;
        public bool popUpCompleted = false;

        /// <summary>
        /// Overlay shown while a request runs. Completion, offline and error paths hide it again.
        /// </summary>
        private LinearLayout progressBar;

        private DrawerLayout nav_drawer;
        ExpandableListView nav_expandableList;
        LeftMenuAdapter menuAdapter;
        /// <summary>
        /// AppData shared preferences, fetched again before each Email, Message or Portfolio
        /// navigation to clear the "frompage" value.
        /// </summary>
        ISharedPreferences preference;
        /// <summary>
        /// Builds the screen once per creation: drawer and menu, header, tab views, counters and
        /// student gallery. It then starts the section and homework chain through updateStudent.
        /// The block is skipped on the OnStart that follows OnRestart.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                if (!ibRestart)
                {
                    fileslayout = FindViewById(Resource.Id.fileslayout);
                    var tab_menu = FindViewById(Resource.Id.tab_menu);
                    nav_drawer = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
                    // The toggle is built without a toolbar. Registering it as a drawer listener
                    // lets it follow open and close events, and SyncState matches its indicator to
                    // the drawer's current state.
                    Android.Support.V7.App.ActionBarDrawerToggle drawerToggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
                    nav_drawer.AddDrawerListener(drawerToggle);
                    drawerToggle.SyncState();
                    progressBar = FindViewById<LinearLayout>(Resource.Id.progressBar);
                    // The menu button collapses the last expanded group so the drawer opens
                    // collapsed, toggles the drawer from the start edge, and calls
                    // reusables.TimerReset, as most user actions in this class do.
                    tab_menu.Click += delegate {
                        if (lastExpandedPosition != -1)
                        {
                            nav_expandableList.CollapseGroup(lastExpandedPosition);
                        }
                        if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                            nav_drawer.CloseDrawer(GravityCompat.Start);
                        else
                            nav_drawer.OpenDrawer(GravityCompat.Start);

                        reusables.TimerReset(this);
                    };
                    nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.nav_expandableList);
                    var navigationview = FindViewById<NavigationView>(Resource.Id.nav);
                    navigationview.SetNavigationItemSelectedListener(this);

                    // PrepareLeftMenuData fills the shared reusables.leftMenuList and
                    // leftMenuChildList. The adapter receives those same lists, and the IsVisible,
                    // Name and Image changes below are made to them after the adapter is created.
                    reusables.PrepareLeftMenuData();
                    menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);

                    nav_expandableList.SetGroupIndicator(null);
                    nav_expandableList.SetAdapter(menuAdapter);
                    // Removing each handler before adding it keeps a single subscription if this
                    // setup runs again on the same list instance.
                    nav_expandableList.ChildClick -= NavMenu_ChildClick;
                    nav_expandableList.ChildClick += NavMenu_ChildClick;
                    nav_expandableList.GroupClick -= NavMenu_GroupClick;
                    nav_expandableList.GroupClick += NavMenu_GroupClick;

                    reusables.menuPermissions(this);

                    ImageView shortcutImg = (ImageView)FindViewById(Resource.Id.shortcutImage);
                    shortcutImg.SetImageResource(Resource.Drawable.star);
                    // When ShrtCutImg is -1 the second menu group is hidden. Otherwise that group
                    // is shown under the shortcut's name and menu image.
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
                    // Clearing the cached sections makes updateStudent below take the download
                    // path, because it requests sections only when they are null.
                    CyteRix.cyteRix().student.sections = null;
                    CyteRix.cyteRix().student.withdrawnCourses = null;

                    scView = FindViewById<ScrollView>(Resource.Id.overallLayoutN);
                    myGallery = (LinearLayout)FindViewById(Resource.Id.gallery);
                    myGallerymenu = (LinearLayout)FindViewById(Resource.Id.SCHOOLCONTACTLINEAR);
                    tabName = (TextView)FindViewById(Resource.Id.txtTabName);
                    tabName.Text = "Homework/Assignment";

                    sturefView = FindViewById(Resource.Id.stuName);
                    stuImage = (ImageView)sturefView.FindViewById(Resource.Id.studentImage);

                    homeworkAll = (RelativeLayout)FindViewById(Resource.Id.homeworkAll);
                    homeworkCurrent = (RelativeLayout)FindViewById(Resource.Id.homeworkCurrent);
                    homewrokCompleted = (RelativeLayout)FindViewById(Resource.Id.homeworkComplete);
                    progressBar = (LinearLayout)FindViewById(Resource.Id.progressBar);
                    datalist = FindViewById<ListView>(Resource.Id.datalist);
                    homeworkAlltxt = (TextView)FindViewById(Resource.Id.homeworkAlltxt);
                    homeworkCurrenttxt = (TextView)FindViewById(Resource.Id.homeworkCurrenttxt);
                    homeworkCompletedtxt = (TextView)FindViewById(Resource.Id.homeworkCompletedtxt);

                    // The placeholder student image depends on whether RegisteredSchool equals
                    // "MIS". The same test picks arrow and GPA drawables elsewhere in this class.
                    if (reusables.RegisteredSchool == "MIS")
                    { stuImage.SetImageResource(Resource.Drawable.user_frog); }
                    else
                    { stuImage.SetImageResource(Resource.Drawable.user_penguin); }

                    //SET DETAIL TEXT
                    stuname = (TextView)FindViewById(Resource.Id.stuname);

                    // During the new-year transition, menu group 3 is hidden; the group click
                    // handler maps that position to the "Homework" destination.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                    {
                        reusables.leftMenuList[3].IsVisible = false;
                    }
                    else
                    {
                        reusables.leftMenuList[3].IsVisible = true;
                    }

                    courseIds = FindViewById<Spinner>(Resource.Id.courseIds);
                    ScrollSections = FindViewById<Spinner>(Resource.Id.ScrollSections);


                    // The current student is chosen from the student array by the shared
                    // reusables.lastSeenStu index.
                    if (CyteRix.cyteRix().getStudents() != null)
                    {
                        var xmlDoc = CyteRix.cyteRix().getStudents();
                        CyteRix.cyteRix().student.studentInfo = xmlDoc[reusables.lastSeenStu];
                    }

                    mMenu = (LinearLayout)FindViewById(Resource.Id.moremenu);
                    scoresSpinner = (LinearLayout)FindViewById(Resource.Id.scoresSpinner);

                    sectionBlock = FindViewById(Resource.Id.sectionBlock);

                    Exp_heading = FindViewById(Resource.Id.Exp_heading);
                    progressview = (LinearLayout)FindViewById(Resource.Id.progressview);
                    rotationBlock = FindViewById(Resource.Id.rotationBlock);

                    var tv = (TextView)FindViewById(Resource.Id.txtTabName);

                    var tvAnnouncemntsCount = (TextView)FindViewById(Resource.Id.AnnouncemntsCount);
                    // A null notifications array counts as 0. The "00" format pads to at least two
                    // digits: 7 gives "07", 0 gives "00" and 123 stays "123".
                    int notificationsCount = 0;
                    if (CyteRix.cyteRix().notifications != null)
                    {
                        notificationsCount = CyteRix.cyteRix().notifications.Length;
                    }
                    tvAnnouncemntsCount.Text = notificationsCount.ToString("00");

                    var tvSchoolAnnounceCount = (TextView)FindViewById(Resource.Id.SchoolAnnouncementsCount);
                    int announcmentsCount = 0;
                    if (CyteRix.cyteRix().announcements != null)
                    {
                        announcmentsCount = CyteRix.cyteRix().announcements.Length;
                    }
                    tvSchoolAnnounceCount.Text = announcmentsCount.ToString("00");

                    // This must come after the views above are found. updateStudent uses stuImage,
                    // stuname and myGallery, and when sections are already cached it calls
                    // downloadComplete at once, which reaches populateSectionsHomework and uses
                    // courseIds, datalist and progressBar.
                    updateStudent();
                    myGallery.Visibility = ViewStates.Gone;

                    studentMenu();

                    // reusables.devHeight is first set to the height in dp and then replaced by a
                    // bucket: more than 600 dp gives 550, otherwise 350. Example: 1920 px at
                    // density 3.0 is 640 dp, giving 550.
                    DisplayMetrics metrics = this.Resources.DisplayMetrics;
                    int widthinPX = metrics.WidthPixels;
                    int heightinPx = metrics.HeightPixels;

                    int heightinDP = ConvertPixelsToDp(heightinPx);
                    reusables.devHeight = heightinDP;
                    screen_widthinDP = widthinPX;
                    if (heightinDP > 600)
                    {
                        reusables.devHeight = 550;
                    }
                    else
                    {
                        reusables.devHeight = 350;
                    }

                    // Only the left-swipe event is connected, and it opens the student gallery
                    // through GestureLeft.
                    _gestureListener = new GestureListener();
                    _gestureListener.LeftEvent += GestureLeft;
                    _gestureDetector = new GestureDetector(this, _gestureListener);

                    TextView parentNameTV = (TextView)FindViewById(Resource.Id.parentNameTV);
                    parentNameTV.Text = reusables.parentname;
                    reusables.TimerReset(this);
                }
                // Clearing the flag here means only the OnStart that directly follows OnRestart
                // skips the setup.
                ibRestart = false;
            }
            catch (Exception ex)
            {
                // An exception stops the setup at the failing step. generalInsight reports it with
                // the class and method name, and the screen stays partly wired.
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// A drawer group tap first collapses a different group that was expanded before. A group
        /// that is already expanded collapses. A group with no visible children, or one whose
        /// HasSubMenu is false, closes the drawer and navigates. Any other group expands. Example:
        /// tapping group 6 while its Email and Message children are visible expands it, and tapping
        /// it again collapses it.
        /// </summary>
        private void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }

                lastExpandedPosition = e.GroupPosition;
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                {
                    nav_drawer.CloseDrawers();
                    // Group positions map to destination names handed to reusables.navigate. A
                    // position without a case here only closes the drawer.
                    switch (e.GroupPosition)
                    {
                        case 0:
                            reusables.navigate(this, "HomeActivity", null, 0);
                            break;
                        case 1:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            break;
                        case 2:
                            reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                            break;
                        case 3:
                            reusables.navigate(this, "Homework", null, 0);
                            break;
                        case 4:
                            reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                            break;
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity", null, 0);
                            break;
                        case 6:
                            // Group 6 goes by its current name, "Email" or "Message". Before
                            // navigating it stores an empty "frompage" in AppData; Apply updates
                            // the in-memory preferences at once and writes to disk in the
                            // background.
                            if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                            {
                                reusables.TimerReset(this);
                                preference = global::Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor edit = preference.Edit();
                                edit.PutString("frompage", "");
                                edit.Apply();
                                reusables.navigate(this, "OpenEmail", null, 0);
                            }
                            if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                            {
                                reusables.TimerReset(this);
                                preference = global::Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor edit = preference.Edit();
                                edit.PutString("frompage", "");
                                edit.Apply();
                                reusables.navigate(this, "OpenMessage", null, 0);
                            }
                            break;
                        case 7:
                            // Group 7 opens the same destination as group 1 but also sets
                            // handlingProgressReportNavigation to "PROGRESSREPORTS".
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            // Group 8 does nothing here beyond the timer reset; its portfolio
                            // child is handled in NavMenu_ChildClick.
                            reusables.TimerReset(this);
                            break;
                        case 10:
                            reusables.navigate(this, "Directory", null, 0);
                            break;
                        case 11:
                            reusables.navigate(this, "LinksAndFiles", null, 0);
                            break;
                        case 12:
                            reusables.navigate(this, "GroupsActivity", null, 0);
                            break;
                    }
                }
                else
                {
                    // SetSelectedGroup also scrolls the list so the expanded group is in view.
                    nav_expandableList.ExpandGroup(e.GroupPosition);
                    nav_expandableList.SetSelectedGroup(e.GroupPosition);
                }
            }
            catch (Exception ex)
            {
                // The progress bar is hidden here in case the failing navigation had shown it.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// A child tap acts only if its group is expanded, collapses that group first, and then
        /// navigates by group position. Group 6 uses child 0 for Email and child 1 for Message, and
        /// group 8 uses child 0 for Portfolio. The drawer closes in every case that does not throw.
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
                            reusables.navigate(this, "HomeActivity", null, 0);
                            break;
                        case 1:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            break;
                        case 2:
                            reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                            break;
                        case 3:
                            reusables.navigate(this, "Homework", null, 0);
                            break;
                        case 4:
                            reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                            break;
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity", null, 0);
                            break;
                        case 6:
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = global::Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor edit = preference.Edit();
                                edit.PutString("frompage", "");
                                edit.Apply();
                                reusables.navigate(this, "OpenEmail", null, 0);
                            }
                            if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = global::Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor edit = preference.Edit();
                                edit.PutString("frompage", "");
                                edit.Apply();
                                reusables.navigate(this, "OpenMessage", null, 0);
                            }
                            break;
                        case 7:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            if (e.ChildPosition == 0)
                            {
                                preference = global::Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor edit = preference.Edit();
                                edit.PutString("frompage", "");
                                edit.Apply();
                                reusables.navigate(this, "OpenPortfolio", null, 0);
                            }
                            break;
                        case 10:
                            reusables.navigate(this, "Directory", null, 0);
                            break;
                        case 11:
                            reusables.navigate(this, "LinksAndFiles", null, 0);
                            break;
                        case 12:
                            reusables.navigate(this, "GroupsActivity", null, 0);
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
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Reads the color resource's text form and parses it to paint the selected tab: red
        /// background with white label.
        /// </summary>
        public void tabSelected(RelativeLayout tablayout, TextView txtView)
        {
            tablayout.SetBackgroundColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.redColor)));
            txtView.SetTextColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.white)));
        }

        /// <summary>
        /// Gives an unselected tab a light gray background and a gray label, parsed the same way as
        /// in tabSelected.
        /// </summary>
        public void tabUnSelected(RelativeLayout tablayout, TextView txtView)
        {
            tablayout.SetBackgroundColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.lightGray)));
            txtView.SetTextColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.grayColor)));
        }

        /// <summary>
        /// Export exposes the method to Java under this name, so a layout onClick attribute can
        /// call it. It marks All as the active tab for saves, popups and refreshes, then loads it.
        /// </summary>
        [Java.Interop.Export("openhomeworkAll")]
        public void openhomeworkAll(View v)
        {
            progressBar.Visibility = ViewStates.Visible;
            isAllSpinner = true;
            popUpAll = true;
            popUpCompleted = false;
            popUpCurrent = false;

            isFromHWALL = true;
            isFromCompleted = false;
            isFromCurrent = false;
            HomeWorkAllMethod();
        }
        /// <summary>
        /// Highlights All and starts the download for all courses or for the spinner's section. The
        /// adapter is set at once and replaced again when downloadComplete receives homeworkALL.
        /// When offline, the progress bar is hidden and the network alert is shown.
        /// </summary>
        public void HomeWorkAllMethod()
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    tabSelected(homeworkAll, homeworkAlltxt);
                    tabUnSelected(homeworkCurrent, homeworkCurrenttxt);
                    tabUnSelected(homewrokCompleted, homeworkCompletedtxt);

                    if (spinnerAll)
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkALL, this);
                        homeServ.downloadAllHomeworks();
                        datalist.Adapter = new general_adapter_1(this, 0, "HomeworkAll", null);
                    }
                    else
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkALL, this);
                        // spinnerPosition indexes section_list. Example: position 2 with
                        // section_list [0, 12, 40] requests section 40.
                        homeServ.downloadHomeWorksForSection(section_list[spinnerPosition]);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkAll", null);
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
        /// Marks Current as the active tab and sets isAllSpinner to false, so a later status change
        /// saves with the SaveHomeWork tag. It then loads the tab.
        /// </summary>
        [Java.Interop.Export("openhomeworkCurrent")]
        public void openhomeworkCurrent(View v)
        {
            progressBar.Visibility = ViewStates.Visible;
            isAllSpinner = false;
            popUpCurrent = true;
            popUpCompleted = false;
            popUpAll = false;

            isFromCurrent = true;
            isFromHWALL = false;
            isFromCompleted = false;
            HomeWorkCurrentMethod();
        }
        /// <summary>
        /// Same flow as HomeWorkAllMethod with the homeworkNOTCompleted tag and the
        /// "HomeworkCurrent" adapter key. The callback rebuilds the current and completed arrays
        /// before the list is drawn.
        /// </summary>
        public void HomeWorkCurrentMethod()
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    tabUnSelected(homeworkAll, homeworkAlltxt);
                    tabSelected(homeworkCurrent, homeworkCurrenttxt);
                    tabUnSelected(homewrokCompleted, homeworkCompletedtxt);

                    if (spinnerAll)
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkNOTCompleted, this);
                        homeServ.downloadAllHomeworks();
                        datalist.Adapter = new general_adapter_1(this, 0, "HomeworkCurrent", null);
                    }
                    else
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkNOTCompleted, this);
                        homeServ.downloadHomeWorksForSection(section_list[spinnerPosition]);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkCurrent", null);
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
        /// Marks Completed as the active tab for saves, popups and refreshes, then loads it.
        /// </summary>
        [Java.Interop.Export("openhomeworkCompleted")]
        public void openhomeworkCompleted(View v)
        {
            progressBar.Visibility = ViewStates.Visible;
            isAllSpinner = false;
            popUpCompleted = true;
            popUpAll = false;
            popUpCurrent = false;

            isFromCompleted = true;
            isFromCurrent = false;
            isFromHWALL = false;
            HomeWorkCompletedMethod();
        }
        /// <summary>
        /// Same flow as HomeWorkAllMethod with the homeworkCompleted tag and the
        /// "HomeworkCompleted" adapter key.
        /// </summary>
        public void HomeWorkCompletedMethod()
        {
            try
            {

                if (VelbeTix.Common.isReachable())
                {
                    tabUnSelected(homeworkAll, homeworkAlltxt);
                    tabUnSelected(homeworkCurrent, homeworkCurrenttxt);
                    tabSelected(homewrokCompleted, homeworkCompletedtxt);
                    if (spinnerAll)
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkCompleted, this);
                        homeServ.downloadAllHomeworks();
                        datalist.Adapter = new general_adapter_1(this, 0, "HomeworkCompleted", null);
                    }
                    else
                    {
                        HomeworkService homeServ = new HomeworkService(ServiceTag.homeworkCompleted, this);
                        homeServ.downloadHomeWorksForSection(section_list[spinnerPosition]);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkCompleted", null);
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
        /// The tapped view's tag carries a row index as text. That index picks a class announcement
        /// whose title and description fill a full-screen popup, with the date left blank. The
        /// popup is focusable, so it takes input until its button dismisses it.
        /// </summary>
        [Java.Interop.Export("openAlertsWindow")]
        public void openAlertsWindow(View v)
        {
            try
            {

                int pos = int.Parse(v.Tag.ToString());
                LayoutInflater layoutInflater = (LayoutInflater)GetSystemService(LayoutInflaterService);

                RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_notifications, null);
                ((TextView)layout.FindViewById(Resource.Id.tvTitle)).Text = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[pos].Title;
                ((TextView)layout.FindViewById(Resource.Id.tvMessage)).Text = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[pos].Description;
                ((TextView)layout.FindViewById(Resource.Id.tvDate)).Text = "";

                PopupWindow pwindo = new PopupWindow(layout, LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, true);
                pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);

                layout.FindViewById<Button>(Resource.Id.b1).Click += (send, e) =>
                {
                    pwindo.Dismiss();
                    reusables.TimerReset(this);
                };
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Takes the row index from the tag and stores it in HWPos. It then requests detail for
        /// that row's SectionHomeWorkId from the array chosen by the popUp flags. Nothing is
        /// requested when the index is past the end of that array. The result comes back as
        /// HomeworkDetailInfo and opens openPopUpWindowDetail.
        /// </summary>
        [Java.Interop.Export("openPopUpWindow")]
        public void openPopUpWindow(View v)
        {
            if (VelbeTix.Common.isReachable())
            {
                try
                {
                    int pos = int.Parse(v.Tag.ToString());
                    progressBar.Visibility = ViewStates.Visible;
                    HWPos = pos;
                    CourseSevice course = new CourseSevice(ServiceTag.HomeworkDetailInfo, this);

                    if (popUpCompleted)
                    {
                        if (CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo.Count() > pos)
                        { course.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo[pos].SectionHomeWorkId); }
                    }
                    else if (popUpCurrent)
                    {
                        if (CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo.Count() > pos)
                        { course.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo[pos].SectionHomeWorkId); }
                    }
                    else if (popUpAll)
                    {
                        if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count() > pos)
                        { course.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.sectionAllHomeWorkInfo[pos].SectionHomeWorkId); }
                    }
                    else
                    {
                        // This branch runs when no popUp flag is set and falls back to the
                        // all-homework array.
                        if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count() > pos)
                        { course.downloadHomeworkDetailViewInformation(CyteRix.cyteRix().student.sectionAllHomeWorkInfo[pos].SectionHomeWorkId); }
                    }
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
            else
            {
                progressBar.Visibility = ViewStates.Gone;
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        /// <summary>
        /// Shows one class file entry from ClassLinksFilesInfo by the tapped index. The title reads
        /// "File : ", the file name is shown in gray in the date field, and the save indicator
        /// appears when LinkedFileStatus already has this ID downloading. LinkedFilerefNumber is
        /// set to the entry's ID so openFile can match a finished download to this popup.
        /// </summary>
        [Java.Interop.Export("openFilesPopUpWindow")]
        public void openFilesPopUpWindow(View v)
        {
            try
            {
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    reusables.LinkedFilerefNumber = -1;
                    reusables.TimerReset(this);
                    int pos = int.Parse(v.Tag.ToString());
                    LayoutInflater layoutInflater = (LayoutInflater)GetSystemService(LayoutInflaterService);

                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_announcements, null);
                    popupWindow_layout = layout;
                    ((WebView)layout.FindViewById(Resource.Id.tvImg)).LoadUrl("file:///android_asset/loading_img.html");
                    var SectionClassFileAllInformation = CyteRix.cyteRix().student.ClassLinksFilesInfo;
                    var data = SectionClassFileAllInformation[pos];

                    ((TextView)layout.FindViewById(Resource.Id.tvMessage)).Text = data.Description;
                    TextView textDate = ((TextView)layout.FindViewById(Resource.Id.tvDate));

                    RelativeLayout relativeLayout8 = ((RelativeLayout)layout.FindViewById(Resource.Id.relativeLayout8));
                    ImageView arrowImg = ((ImageView)relativeLayout8.FindViewById(Resource.Id.arrowIcon));
                    arrowImg.Visibility = ViewStates.Visible;
                    if (reusables.RegisteredSchool == "MIS")
                    { arrowImg.SetImageResource(Resource.Drawable.arrow_frog); }
                    else
                    { arrowImg.SetImageResource(Resource.Drawable.arrow_penguin); }
                    ((TextView)layout.FindViewById(Resource.Id.tvTitle)).Text = "File : ";
                    textDate.Text = data.SectionFileName;
                    textDate.SetTextColor(Color.ParseColor("#6C6C6C"));

                    if (reusables.LinkedFileStatus != null)
                    {
                        if (reusables.LinkedFileStatus.Find(r => r.ID == data.ID && r.downloading) != null)
                        {
                            ((RelativeLayout)layout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                            reusables.LinkedFilerefNumber = data.ID;
                        }
                    }

                    // On a row tap with no LinkedFileStatus entry for this ID, the entry itself
                    // becomes SectionFileInfo. With an entry that is not downloading,
                    // SectionFileInfo is rebuilt from the stored ID, name and path. Both cases
                    // show the save indicator and hand over to downloadComplete with
                    // DownloadFilePath. An entry that is still downloading only hides the progress
                    // bar.
                    relativeLayout8.Click += (send, e) =>
                    {
                        reusables.TimerReset(this);
                        if (!linkClicked)
                        {
                            linkClicked = true;
                            var lnkfile = reusables.LinkedFileStatus?.Find(r => r.ID == data.ID);

                            if (lnkfile == null)
                            {
                                CyteRix.cyteRix().student.SectionFileInfo = data;
                                ((RelativeLayout)layout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                                reusables.LinkedFilerefNumber = data.ID;
                                downloadComplete(ServiceTag.DownloadFilePath);
                            }
                            else
                            {
                                if (!lnkfile.downloading)
                                {
                                    CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                    CyteRix.cyteRix().student.SectionFileInfo.ID = lnkfile.ID;
                                    CyteRix.cyteRix().student.SectionFileInfo.StorageFileName = lnkfile.StorageFileName;
                                    CyteRix.cyteRix().student.SectionFileInfo.StorageFilePath = lnkfile.StorageFilePath;
                                    reusables.LinkedFilerefNumber = lnkfile.ID;
                                    ((RelativeLayout)popupWindow_layout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                                    downloadComplete(ServiceTag.DownloadFilePath);
                                }
                                progressBar.Visibility = ViewStates.Gone;
                            }
                        }
                        else
                        {
                            // A tap while linkClicked is still set clears popupOpened instead of
                            // starting another transfer.
                            popupOpened = false;
                        }
                    };
                    PopupWindow pwindo = new PopupWindow(layout, LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);

                    // Closing resets popupOpened and sets LinkedFilerefNumber to -1, so openFile,
                    // which needs a positive reference, ignores a file that finishes after the
                    // popup is gone.
                    layout.FindViewById<Button>(Resource.Id.b1).Click += (send, e) =>
                    {
                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);
                    };
                }
            }
            catch (Exception ex)
            {
                // Clearing the flag lets the next tap build the popup again after a failure.
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
        #region
        /// <summary>
        /// Replaces any entries with the same StorageFileName with the given one, creating the
        /// shared list if needed. When all additions go through this method, there is at most one
        /// entry per name. Example: an entry for a.pdf marked downloading followed by a call with
        /// a.pdf marked found leaves only the found entry.
        /// </summary>
        public void updateStorageFileRef(reusables.FileRef data)
        {
            if (reusables.StorageFilesRef == null)
                reusables.StorageFilesRef = new List<reusables.FileRef>();

            reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
            reusables.StorageFilesRef.Add(data);
        }

        /// <summary>
        /// True only when a shared entry with this name is marked as downloading. The list is
        /// created empty on first use, so a missing list reads as false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
                reusables.StorageFilesRef = new List<reusables.FileRef>();

            if (reusables.StorageFilesRef.Find(r => r.StorageFileName == filename && r.downloading) != null)
                return true;
            else
                return false;
        }
        #endregion

        /// <summary>
        /// The tag gives the announcement row, and its AnnouncementId is looked up in the shared
        /// LinksInformation cache. A cached entry opens the detail popup at once. Without one, the
        /// id is stored in RowID and the details are requested with the NotificationAlertDetailInfo
        /// tag.
        /// </summary>
        [Java.Interop.Export("openExtraDetails")]
        public void openExtraDetails(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                string selectedItem = v.Tag.ToString();
                interpassable_position = int.Parse(selectedItem);
                int id = CyteRix.cyteRix().student.stdntClassInformation.ClassAnnouncements[interpassable_position].AnnouncementId;
                #region

                if (reusables.LinksInformation == null)
                    reusables.LinksInformation = new List<reusables.LinksInfo>();

                reusables.LinksInfo linksItem = null;
                linksItem = reusables.LinksInformation.Find(r => r.ID == id);

                if (linksItem == null)
                {
                    RowID = id;
                    if (VelbeTix.Common.isReachable())
                    {
                        CommunicationService notify = new CommunicationService(ServiceTag.NotificationAlertDetailInfo, this);
                        notify.downloadNotificationAlertDetails(id);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }


                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    linksInfo = linksItem;

                    openPopUpWindowDetail(0);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On failure the popup flag is cleared, the shared detail is set to null, and the
                // NotificationAlertDetailInfo path of downloadComplete runs with that empty
                // result.
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                VelbeTix.CyteRix.cyteRix().student.NotificationAlertDetailInfo = null;
                downloadComplete(ServiceTag.NotificationAlertDetailInfo);
            }
        }

        /// <summary>
        /// Builds the course spinner from student.sections, with "All" at position 0 and section
        /// ids kept in parallel. A section label is its DisplayAsForPSName when that is non-empty;
        /// otherwise it is the course name, then the meeting time in parentheses when the parent
        /// permission allows it, then the section. Example: Math, meeting time P1 and section 02
        /// give "Math(P1) 02" with permission and "Math 02" without.
        /// </summary>
        public void populateSectionsHomework()
        {
            try
            {
                int selectedIndex = 0;

                section_list = new List<int>();
                DDcourse = new List<string>();

                // i is always iteration + 1, so each Insert appends after the "All" entry.
                int i = 1;
                var dataset = CyteRix.cyteRix().student.sections;
                // A null sections array throws here; the catch logs it and no spinner is built.
                int count = dataset.Length;

                DDcourse.Insert(0, "All");
                section_list.Insert(0, 0);

                for (int iteration = 0; iteration < count; iteration++)
                {
                    int id = CyteRix.cyteRix().student.sections[iteration].APCourseID;

                    string dispCM = "";
                    var dispcoursemeet = CyteRix.cyteRix().student.sections[iteration].DisplayAsForPSName;

                    if (dispcoursemeet != null && dispcoursemeet.Length > 0)
                    {
                        dispCM = dispcoursemeet;
                    }

                    if (dispCM.Length == 0)
                    {
                        dispCM = CyteRix.cyteRix().student.sections[iteration].CourseName;
                        if (checkInnerPermissions("SHOW COURSE MEETING TIME FOR PARENT", "PARENT_LOGIN"))
                        {
                            dispCM = dispCM + "(" + CyteRix.cyteRix().student.sections[iteration].MeetingTime + ") ";
                        }
                        else
                        {
                            dispCM = dispCM + " ";
                        }
                        dispCM = dispCM + CyteRix.cyteRix().student.sections[iteration].CourseSection;
                    }

                    DDcourse.Insert(i, dispCM);
                    section_list.Insert(i, CyteRix.cyteRix().student.sections[iteration].SectionId);

                    i = i + 1;
                }
                spinnerArrayAdapter = new ArrayAdapter<String>(this, Resource.Layout.spinnerlayout, DDcourse);
                spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.spinnerlayout);

                // A spinner selection records its position. Position 0 sets spinnerAll and loads
                // every course; any other position clears spinnerAll, sets isFromCurrent and loads
                // that section. Results come back with the AllSpinner tag, which reloads the last
                // chosen tab.
                courseIds.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
                {
                    isAllSpinner = true;
                    Spinner spinner = (Spinner)sender;
                    spinnerPosition = spinner.SelectedItemPosition;
                    if (VelbeTix.Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        if (spinner.SelectedItemPosition == 0)
                        {
                            spinnerAll = true;
                            HomeworkService homeServ = new HomeworkService(ServiceTag.AllSpinner, this);
                            homeServ.downloadAllHomeworks();
                        }
                        else
                        {
                            spinnerAll = false;
                            isFromCurrent = true;
                            HomeworkService homeServ = new HomeworkService(ServiceTag.AllSpinner, this);
                            homeServ.downloadHomeWorksForSection(section_list[spinner.SelectedItemPosition]);
                        }
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                };
                // Android's Spinner normally reports its initial selection once the adapter is
                // set, so the handler above runs once without a user tap and starts the first
                // homework load.
                courseIds.Adapter = spinnerArrayAdapter;

                if (section_list.Count == 0)
                {
                    List<string> list = new List<string>();
                    list.Add(this.GetString(Resource.String.year_transition_message));
                    list.Add("test");
                    datalist.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "NO-INFO", list);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                { courseIds.SetSelection(selectedIndex); }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// The view's tag holds the URL; the link row gets one in openPopUpWindowDetail. ActionView
        /// lets the system pick an app to open it, and a failure, such as no app being able to
        /// handle it, is only logged.
        /// </summary>
        [Java.Interop.Export("openInBrowser")]
        public void openInBrowser(View v)
        {
            try
            {
                Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(v.Tag.ToString()));
                StartActivity(i);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the homework detail popup from student.HomeworkDetailInfo, or from an empty
        /// record when that is null: title, description, due date, one row per attachment, and an
        /// optional link row. If a popup is already flagged open, the call only clears the flag, so
        /// the next call builds the popup.
        /// </summary>
        public void openPopUpWindowDetail(int pos)
        {
            try
            {
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    currentFiles = new List<string>();
                    reusables.TimerReset(this);
                    LayoutInflater layoutInflater2 = (LayoutInflater)GetSystemService(LayoutInflaterService);

                    RelativeLayout layout2 = null;
                    SectionHomeworkFilesInfo[] r = null;
                    SectionClassHomeWorkInfo h;
                    layout2 = (RelativeLayout)layoutInflater2.Inflate(Resource.Layout.popup_homeworkdetail, null);
                    popupWindow_layout = layout2;

                    if (CyteRix.cyteRix().student.HomeworkDetailInfo != null)
                        h = CyteRix.cyteRix().student.HomeworkDetailInfo;
                    else
                        h = new SectionClassHomeWorkInfo();

                    if (reusables.StorageFilesRef == null)
                        reusables.StorageFilesRef = new List<reusables.FileRef>();

                    #region

                    ((TextView)layout2.FindViewById(Resource.Id.tvTitle)).Text = h.Title;
                    ((TextView)layout2.FindViewById(Resource.Id.tvMessage)).Text = h.Description;
                    // A due date is formatted with the invariant culture, which puts
                    // month/day/year before the time. Slashes become dashes and everything from
                    // the first space on is dropped, leaving month-day-year. A null due date gives
                    // an empty string, and the date text is left as inflated.
                    string dtdate = h.DueDate.HasValue ? h.DueDate.Value.ToString(CultureInfo.InvariantCulture) : h.DueDate.ToString();
                    if (dtdate != null && dtdate != "")
                    {
                        dtdate = dtdate.Replace('/', '-');
                        int q = dtdate.IndexOf(' ');
                        if (q >= 0)
                        {
                            dtdate = dtdate.Substring(0, q);
                        }
                        ((TextView)layout2.FindViewById(Resource.Id.tvDate)).Text = dtdate;
                    }

                    r = h.HomeworkFiles;

                    // A null attachment array is treated as empty, so the count checks below hide
                    // the files section.
                    if (r == null)
                        r = new SectionHomeworkFilesInfo[0];

                    #region
                    var filelist1L = (LinearLayout)layout2.FindViewById(Resource.Id.files);
                    if (r.Count() > 0)
                    {
                        #region
                        filelist1L.Visibility = ViewStates.Visible;
                        // Each attachment row is tagged with its StorageFileName so callbacks can
                        // find it with FindViewWithTag. Hidden text views keep the name and path
                        // for the click handler, and the status text ("Found", "downloading", "yet
                        // to download") is the state that the click handler reads back.
                        for (int k = 0; k < r.Count(); k++)
                        {
                            currentFiles.Add(r[k].StorageFileName);
                            var layout3 = (RelativeLayout)layoutInflater2.Inflate(Resource.Layout.file_cell, null);
                            ((WebView)layout3.FindViewById(Resource.Id.img)).LoadUrl("file:///android_asset/loading_img.html");
                            layout3.Tag = r[k].StorageFileName;
                            ((TextView)layout3.FindViewById(Resource.Id.text)).Text = r[k].AttachmentFileName;
                            ((TextView)layout3.FindViewById(Resource.Id.file)).Text = r[k].StorageFileName;
                            ((TextView)layout3.FindViewById(Resource.Id.path)).Text = r[k].StorageFilePath;

                            var pathDir = this.GetExternalFilesDir(null);
                            var path = pathDir.AbsolutePath;
                            // A file already present marks the shared record as found. A name the
                            // shared list marks as downloading keeps its spinner. Anything else is
                            // recorded as not found and not downloading.
                            if (System.IO.File.Exists(path + r[k].StorageFileName))
                            {
                                reusables.FileRef item = new reusables.FileRef();
                                item.downloading = false;
                                item.found = true;
                                item.StorageFileName = r[k].StorageFileName;
                                updateStorageFileRef(item);

                                ((TextView)layout3.FindViewById(Resource.Id.status)).Text = "Found";
                            }
                            else if (StorageFileStatus(r[k].StorageFileName))
                            {
                                ((TextView)layout3.FindViewById(Resource.Id.status)).Text = "downloading";
                                ((RelativeLayout)layout3.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                reusables.FileRef item = new reusables.FileRef();
                                item.downloading = false;
                                item.found = false;
                                item.StorageFileName = r[k].StorageFileName;
                                updateStorageFileRef(item);
                                ((TextView)layout3.FindViewById(Resource.Id.status)).Text = "yet to download";
                            }

                            if (reusables.RegisteredSchool == "MIS")
                            { ((ImageView)layout3.FindViewById(Resource.Id.arrowIcon)).SetBackgroundResource(Resource.Drawable.arrow_frog); }
                            else
                            { ((ImageView)layout3.FindViewById(Resource.Id.arrowIcon)).SetBackgroundResource(Resource.Drawable.arrow_penguin); }

                            // A tap reads the row's status text. "Found" offers to open the
                            // existing file or download it again. "downloading" is ignored. "yet
                            // to download" marks the record and row as downloading and starts a
                            // SchoolLinksAndFilesService download, whose result arrives as
                            // SchoolFilesDownloadFileNew. When offline, that marking is undone.
                            layout3.Click += (send, e) =>
                            {
                                reusables.TimerReset(this);
                                if (!linkClicked)
                                {
                                    linkClicked = true;

                                    RelativeLayout thisLayout = (RelativeLayout)send;
                                    var getfile = ((TextView)thisLayout.FindViewById(Resource.Id.file)).Text;
                                    var getPath = ((TextView)thisLayout.FindViewById(Resource.Id.path)).Text;

                                    var status = ((TextView)thisLayout.FindViewById(Resource.Id.status)).Text;
                                    if (status == "Found")
                                    {
                                        // create a dialog box
                                        AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                                        // chain together various setter methods to set the dialog characteristics
                                        dialog.SetMessage("There is already a file with the same name in this device.");
                                        dialog.SetCancelable(true);
                                        dialog.SetPositiveButton("Open Existing File", (a, c) =>
                                        {
                                            openFileNew(getfile);
                                        });

                                        // Downloading again marks the record as downloading, and
                                        // deletes the existing file only when IsInStorageFolder
                                        // accepts the joined path. It then starts the same
                                        // download as the first-time path.
                                        dialog.SetNegativeButton("Download Again", (a, c) =>
                                        {
                                            {
                                                reusables.FileRef item = new reusables.FileRef();
                                                item.downloading = true;
                                                item.found = false;
                                                item.StorageFileName = getfile;
                                                updateStorageFileRef(item);

                                                if (IsInStorageFolder(path, getfile))
                                                    System.IO.File.Delete(path + getfile);
                                                ((TextView)thisLayout.FindViewById(Resource.Id.status)).Text = "downloading";
                                                ((RelativeLayout)thisLayout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                                if (VelbeTix.Common.isReachable())
                                                {
                                                    SchoolLinksAndFilesService linksnfilesserv = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFileNew, this);
                                                    linksnfilesserv.DownloadFileForLinksNFiles(getfile, getPath);
                                                }
                                                else
                                                {
                                                    progressBar.Visibility = ViewStates.Gone;
                                                    reusables.ShowNetworkAlertMessage(this);
                                                }
                                            }
                                        });
                                        // Showing a dialog on an activity that is finishing fails
                                        // in Android, so the dialog is skipped in that case.
                                        if (!((Activity)this).IsFinishing)
                                            dialog.Show();

                                        // The flag is released at once because the dialog buttons,
                                        // not this tap, start any further work.
                                        linkClicked = false;

                                    }
                                    else if (status == "downloading")
                                    {
                                        linkClicked = false;
                                    }
                                    else if (status == "yet to download")
                                    {
                                        reusables.FileRef item = new reusables.FileRef();
                                        item.downloading = true;
                                        item.found = false;
                                        item.StorageFileName = getfile;
                                        updateStorageFileRef(item);

                                        ((TextView)thisLayout.FindViewById(Resource.Id.status)).Text = "downloading";
                                        ((RelativeLayout)thisLayout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Visible;
                                        CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                        if (VelbeTix.Common.isReachable())
                                        {
                                            SchoolLinksAndFilesService linksnfilesserv = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFileNew, this);
                                            linksnfilesserv.DownloadFileForLinksNFiles(getfile, getPath);
                                        }
                                        else
                                        {
                                            item.downloading = false;
                                            updateStorageFileRef(item);
                                            ((TextView)thisLayout.FindViewById(Resource.Id.status)).Text = "yet to download";
                                            ((RelativeLayout)thisLayout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Gone;
                                            progressBar.Visibility = ViewStates.Gone;
                                            reusables.ShowNetworkAlertMessage(this);
                                        }
                                        linkClicked = false;
                                    }
                                }
                            };
                            filelist1L.AddView(layout3);
                        }
                        #endregion
                    }
                    else
                    {
                        filelist1L.Visibility = ViewStates.Gone;
                    }
                    #endregion

                    #region
                    var linklayout = (LinearLayout)layout2.FindViewById(Resource.Id.links);
                    // The link row appears only when LinkURL is set. The text is underlined and
                    // blue only when both the text and the URL are present, and the URL goes into
                    // the row's tag, where openInBrowser reads it.
                    if (h.LinkURL != null)
                    {
                        #region
                        linklayout.Visibility = ViewStates.Visible;
                        var layout3 = (RelativeLayout)layoutInflater2.Inflate(Resource.Layout.link_cell, null);

                        string linkText = "", linkURL = "";

                        linkText = h.LinkText;
                        linkURL = h.LinkURL;

                        TextView t = ((TextView)layout3.FindViewById(Resource.Id.text));
                        t.Text = "";

                        if (linkText != null && linkURL != null)
                        {
                            SpannableString content = new SpannableString(linkText);
                            content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                            t.TextFormatted = content;
                            t.SetTextColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.blueColor)));

                            layout3.Tag = linkURL;
                        }
                        linklayout.AddView(layout3);
                        #endregion
                    }
                    else
                    {
                        linklayout.Visibility = ViewStates.Gone;
                    }
                    #endregion

                    // The popup fills the screen and is focusable. Its close button clears
                    // popupOpened, currentFiles and LinkedFilerefNumber, so late file callbacks no
                    // longer match it.
                    PopupWindow pwindo = new PopupWindow(layout2, LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout2, GravityFlags.Center, 0, 0);

                    layout2.FindViewById<Button>(Resource.Id.b1).Click += (send, e) =>
                    {
                        popupOpened = false;
                        currentFiles = new List<string>();
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);
                    };
                    #endregion
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            // The progress bar is hidden after both the normal and the exception path.
            progressBar.Visibility = ViewStates.Gone;
        }


        /// <summary>
        /// Accepts a name only if baseDir + fileName, fully resolved, stays inside baseDir. The
        /// remainder must start with a separator or contain none. Example with baseDir "/x/files":
        /// "a.pdf" resolves to "/x/filesa.pdf", rest "a.pdf", accepted. "/../b" resolves to "/x/b",
        /// not under the root, rejected. "../b" leaves "../b", which has an inner separator,
        /// rejected. An equal-length result is rejected.
        /// </summary>
        private static bool IsInStorageFolder(string baseDir, string fileName)
        {
            char sep = System.IO.Path.DirectorySeparatorChar;
            string root = System.IO.Path.GetFullPath(baseDir).TrimEnd(sep);
            string full = System.IO.Path.GetFullPath(baseDir + fileName);
            if (full.Length <= root.Length || !full.StartsWith(root, StringComparison.Ordinal))
                return false;
            string rest = full.Substring(root.Length);
            return rest[0] == sep || rest.IndexOf(sep) < 0;
        }

        /// <summary>
        /// Divides pixels by the display density and truncates. Example: 1280 px at density 2.0
        /// gives 640 dp.
        /// </summary>
        private int ConvertPixelsToDp(float pixelValue)
        {
            var dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        public void GestureLeft()
        {
            try
            {
                if (!nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    int setmargin = 500;
                    LinearLayout indline = FindViewById<LinearLayout>(Resource.Id.indicatorLine);
                    myGallery.Visibility = ViewStates.Visible;
                    stuname.SetSingleLine(true);
                    RelativeLayout.LayoutParams indParms = new RelativeLayout.LayoutParams(setmargin, LinearLayout.LayoutParams.WrapContent);
                    indParms.AddRule(LayoutRules.Below, Resource.Id.line);
                    indParms.AddRule(LayoutRules.AlignParentRight);
                    indline.LayoutParameters = indParms;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Every touch goes to the gesture detector before normal dispatch. When the detector is
        /// missing it is created instead, and that touch is not fed to it. The base result is
        /// always returned, so gesture detection never consumes a touch.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                if (_gestureDetector != null)
                {
                    _gestureDetector.OnTouchEvent(ev);
                }
                else if (_gestureListener != null)
                {
                    _gestureDetector = new GestureDetector(this, _gestureListener);
                }
                else
                {
                    _gestureListener = new GestureListener();
                    _gestureDetector = new GestureDetector(this, _gestureListener);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return base.DispatchTouchEvent(ev);
        }



        /// <summary>
        /// Toggles the student gallery, but only when there is more than one student. Opening sets
        /// the indicator width to 500 px with a single-line name; closing restores wrap-content
        /// width and multi-line text. A null student array throws, and the exception is logged.
        /// </summary>
        [Java.Interop.Export("resizeImageselect")]
        public void resizeImageselect(View v)
        {
            try
            {
                int setmargin = 500;
                LinearLayout indline = FindViewById<LinearLayout>(Resource.Id.indicatorLine);

                if (CyteRix.cyteRix().getStudents().Length > 1)
                {
                    if (myGallery.Visibility == ViewStates.Gone)
                    {
                        myGallery.Visibility = ViewStates.Visible;
                        stuname.SetSingleLine(true);

                        RelativeLayout.LayoutParams indParms = new RelativeLayout.LayoutParams(setmargin, LinearLayout.LayoutParams.WrapContent);
                        indParms.AddRule(LayoutRules.Below, Resource.Id.line);
                        indParms.AddRule(LayoutRules.AlignParentRight);
                        indline.LayoutParameters = indParms;
                    }
                    else
                    {
                        myGallery.Visibility = ViewStates.Gone;
                        stuname.SetSingleLine(false);

                        RelativeLayout.LayoutParams indParms = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                        indParms.AddRule(LayoutRules.Below, Resource.Id.line);
                        indParms.AddRule(LayoutRules.AlignParentRight);
                        indline.LayoutParameters = indParms;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {
            // ScrollTo sets the absolute offsets x = 5 and y = 1500 before the CommonActivity
            // helper takes over; OpenEmailMessage uses y = 1000.
            scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }

        [Java.Interop.Export("OpenEmailMessage")]
        public void OpenEmailMessage(View v)
        {
            scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }

        [Java.Interop.Export("openCalendar")]
        public void openCalendar(View v)
        {
            openCalendarMethod(v, nav_drawer);
        }

        /// <summary>
        /// Acts only while the drawer is open. The tapped view's tag picks the destination:
        /// "Newsfeed" opens announcements at index 4, and "0", "1" and "2" open that index. Other
        /// tags open the directory, links and files, or homework screens. The drawer is closed in
        /// every case that does not throw.
        /// </summary>
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    var detailValue = v.Tag.ToString();
                    if (detailValue.Equals("Newsfeed"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                    }
                    else if (detailValue.Equals("0"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                    }
                    else if (detailValue.Equals("1"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                    }
                    else if (detailValue.Equals("2"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                    }
                    else if (detailValue.Equals("directory"))
                    {
                        reusables.navigate(this, "Directory", null, 0);
                    }
                    else if (detailValue.Equals("LinksAndFiles"))
                    {
                        reusables.navigate(this, "LinksAndFiles", null, 0);
                    }
                    else if (detailValue.Equals("Homework"))
                    {
                        reusables.navigate(this, "Homework", null, 0);
                    }
                }
                nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rebuilds the header and gallery from the student array. The student at lastSeenStu fills
        /// the header image and name, and each other student becomes a gallery entry. The rl view
        /// is made invisible when there are fewer than two students. Photos are cached in
        /// DirStudentImgs by GUID and ID, so getImageStudentId runs once per student.
        /// </summary>
        private void updateStudent()
        {
            try
            {
                var xmlDoc = CyteRix.cyteRix().getStudents();
                int pos = 0;
                if (xmlDoc == null)
                    xmlDoc = new StudentInfo[0];
                if (xmlDoc.Count() < 2)
                {
                    RelativeLayout rL = (RelativeLayout)this.FindViewById(Resource.Id.rl);
                    rL.Visibility = ViewStates.Invisible;
                }

                myGallery.RemoveAllViews();
                #region
                if (reusables.DirStudentImgs == null)
                    reusables.DirStudentImgs = new List<reusables.GUID_IMG>();

                foreach (StudentInfo student in xmlDoc)
                {
                    Bitmap img = null;

                    reusables.GUID_IMG[] imgs = reusables.DirStudentImgs.Where(r => ((r.GUID == student.Guid) && (r.ID == student.StudentID))).ToArray();

                    if (imgs.Length != 0)
                    {
                        img = imgs[0].IMG;
                    }
                    else
                    {
                        img = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG imgitem = new reusables.GUID_IMG();

                        imgitem.IMG = img;
                        imgitem.ID = student.StudentID;
                        imgitem.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(imgitem);
                    }
                    if (reusables.lastSeenStu == pos)
                    {
                        CyteRix.cyteRix().student.studentInfo = xmlDoc[reusables.lastSeenStu];

                        var d = new BitmapDrawable(this.Resources, img);
                        stuImage.Background = d;
                        stuImage.Clickable = true;
                        // Tapping the header photo resets the timer and closes the drawer if it is
                        // open.
                        stuImage.Click += delegate
                        {
                            reusables.TimerReset(this);
                            if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                            { nav_drawer.CloseDrawers(); }

                        };
                        stuname.Text = student.FirstName + " " + student.LastName;
                    }
                    else
                    {
                        myGallery.AddView(insertPhotoForClass(img, student.FirstName + " " + student.LastName, pos));
                        LinearLayout indline = FindViewById<LinearLayout>(Resource.Id.indicatorLine);
                        RelativeLayout.LayoutParams indParms = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                        indParms.AddRule(LayoutRules.AlignParentRight);
                        indParms.AddRule(LayoutRules.Below, Resource.Id.line);
                        indline.LayoutParameters = indParms;
                    }
                    pos++;
                }
                myGallery.Visibility = ViewStates.Gone;

                // If Student Subjects are null download student subjects again
                if (CyteRix.cyteRix().student.sections == null)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    if (VelbeTix.Common.isReachable())
                    {
                        CourseSevice course = new CourseSevice(ServiceTag.StudentSections, this);
                        course.downloadStudentSections();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else
                {
                    // With sections already cached, the StudentSections path runs at once, so the
                    // spinner is built the same way as after a download.
                    downloadComplete(ServiceTag.StudentSections);
                }
                #endregion
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds one gallery entry: the student's bitmap is the background, the placeholder is the
        /// foreground image, and the tag is the student's index. A tap is refused during the
        /// new-year transition unless isDemographics is set. Otherwise it makes this student
        /// current, clears their cached sections, courses, grades and attendance, and reruns
        /// updateStudent, which then downloads the new student's sections.
        /// </summary>
        public View insertPhotoForClass(Bitmap bm, string name, int tag)
        {
            View v = LayoutInflater.From(global::Android.App.Application.Context).Inflate((Resource.Layout.portalstudentbut), null);

            var d = new BitmapDrawable(this.Resources, bm);

            ((ImageView)v.FindViewById(Resource.Id.studentImage)).Background = d;

            if (reusables.RegisteredSchool == "MIS")
            { ((ImageView)v.FindViewById(Resource.Id.studentImage)).SetImageResource(Resource.Drawable.user_frog); }
            else
            { ((ImageView)v.FindViewById(Resource.Id.studentImage)).SetImageResource(Resource.Drawable.user_penguin); }

            v.Tag = tag;
            v.Click += delegate
            {
                reusables.TimerReset(this);
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled && !reusables.isDemographics)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowErrorMessage(this, "Alert", "This feature is temporarily unavailable. It will be re-enabled once your school has completed its scheduling process.");
                    return;
                }
                reusables.lastSeenStu = tag;
                tabName.Text = "Homework/Assignment";

                CyteRix.cyteRix().student.sections = null;
                CyteRix.cyteRix().student.withdrawnCourses = null;
                CyteRix.cyteRix().student.studentGrades = null;
                CyteRix.cyteRix().student.periodAttendance = null;
                CyteRix.cyteRix().student.attendance = null;


                myGallery.RemoveAllViews();
                updateStudent();
            };
            return v;
        }
        /// <summary>
        /// Looks up portal settings by description and subgroup; without any portal settings the
        /// answer is false. For the two grade-level modules, the first match's value is read as a
        /// comma list, and commas are added around both sides to stop partial matches. Example:
        /// "9,10,11" with grade 10 checks whether ",9,10,11," contains ",10,", which gives true;
        /// grade 1 looks for ",1,", which gives false. For other modules, any match whose value is
        /// "Y" gives true.
        /// </summary>
        public bool checkInnerPermissions(string modulename, string sub_grp)
        {
            if (CyteRix.cyteRix().portalSpecInfo != null)
            {
                PortalSpecificationInfo[] result = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp).ToArray();
                if (modulename == "SHOW_AVERAGE_COLUMN_FOR_GRADELEVEL" || modulename == "SHOW_GRADE_COLUMN_FOR_GRADELEVEL")
                {
                    bool res = false;
                    if (result.Count() > 0)
                    {
                        string level = "," + result[0].SpecificationValue + ",";
                        string checklevel = "," + CyteRix.cyteRix().student.studentGrdLvlID.ToString() + ",";
                        if (level.Contains(checklevel))
                            res = true;
                    }
                    return res;
                }
                else
                {
                    int itemAdded = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp && r.SpecificationValue == "Y").ToArray().Count();
                    if (itemAdded > 0)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the drawer's student list through CommonActivity's insertPhoto with the "Menu"
        /// mode, one entry per student, using the same photo cache as updateStudent.
        /// </summary>
        public void studentMenu()
        {
            try
            {
                var data = CyteRix.cyteRix().students;
                var recNum = data.Length;
                var xmlDoc = CyteRix.cyteRix().getStudents();
                int pos = 0;
                myGallerymenu.RemoveAllViews();
                if (xmlDoc == null)
                    xmlDoc = new StudentInfo[0];
                if (xmlDoc != null)
                    foreach (StudentInfo student in xmlDoc)
                    {
                        Bitmap img = null;

                        if (reusables.DirStudentImgs == null)
                            reusables.DirStudentImgs = new List<reusables.GUID_IMG>();

                        var imgs = reusables.DirStudentImgs.Where(r => ((r.GUID == student.Guid) && (r.ID == student.StudentID))).ToArray();

                        if (imgs.Length != 0)
                        {
                            img = imgs[0].IMG;
                        }
                        else
                        {
                            img = getImageStudentId(student.StudentID, student.Guid);
                            reusables.GUID_IMG imgitem = new reusables.GUID_IMG();

                            imgitem.IMG = img;
                            imgitem.ID = student.StudentID;
                            imgitem.GUID = student.Guid;
                            reusables.DirStudentImgs.Add(imgitem);
                        }
                        myGallerymenu.AddView(insertPhoto(img, student.FirstName, pos, "Menu", nav_drawer));
                        pos++;
                    }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("openDashboard")]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }

        [Java.Interop.Export("gotoHome")]
        public void gotoHome(View v)
        {
            reusables.navigate(this, "HomeActivity", null, 0);
        }

        /// <summary>
        /// Sets the title to "More" and toggles the extra menu between visible and invisible.
        /// Invisible keeps its layout space.
        /// </summary>
        [Java.Interop.Export("openMoremenu")]
        public void openMoremenu(View v)
        {
            try
            {
                tabName.Text = "More";
                if (mMenu.Visibility == ViewStates.Visible)
                {
                    mMenu.Visibility = ViewStates.Invisible;
                }
                else
                {
                    mMenu.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Makes the student at lastSeenStu current, hides the data view and the extra menu, checks
        /// the radio button with id demobtn_ref if it exists, and requests demographics with the
        /// Demogrphics tag.
        /// </summary>
        [Java.Interop.Export("openDemo")]
        public void openDemo(View v)
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    StudentInfo[] xmlDoc = CyteRix.cyteRix().getStudents();
                    FindViewById(Resource.Id.dataView).Visibility = ViewStates.Gone;
                    mMenu.Visibility = ViewStates.Invisible;
                    CyteRix.cyteRix().student.studentInfo = xmlDoc[reusables.lastSeenStu];

                    StudentsService student = new StudentsService(ServiceTag.Demogrphics, this);
                    rb = FindViewById<RadioButton>(demobtn_ref);
                    if (rb != null)
                        rb.Checked = true;
                    student.downloadStudentDemoGraphics();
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

        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }

        [Java.Interop.Export("openGroups")]
        public void openGroups(View v)
        {
            openGroupsMethod(v, nav_drawer);
        }

        [Java.Interop.Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            OpenShortCutmethod(v, nav_drawer);
        }

        [Java.Interop.Export("openSettings")]
        public void OpenSettings(View v)
        {
            openSettings(v, nav_drawer);
        }

        [Java.Interop.Export("openLogout")]
        public void OpenLogout(View v)
        {
            openLogout(v, nav_drawer);
        }

        /// <summary>
        /// The homework id and checked value come from reusables.homworkAssignmentSelectedId and
        /// homeworkAssignmentChecked, not from the toggle itself. Saving with AllSpinner or
        /// SaveHomeWork leads downloadComplete to reload the last chosen tab; the AllSpinner path
        /// also hides the progress bar afterwards.
        /// </summary>
        [Java.Interop.Export("ChangeHWStatus")]
        public void ChangeHWStatus(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                ToggleButton tb = (ToggleButton)v;
                var pos = int.Parse(v.Tag.ToString());

                int Id = reusables.homworkAssignmentSelectedId;
                bool value = reusables.homeworkAssignmentChecked;
                if (VelbeTix.Common.isReachable())
                {
                    if (isAllSpinner)
                    {
                        CourseSevice course = new CourseSevice(ServiceTag.AllSpinner, this);
                        course.saveHomeworkDetailsInformation(Id, value);
                    }
                    else
                    {
                        CourseSevice course = new CourseSevice(ServiceTag.SaveHomeWork, this);
                        course.saveHomeworkDetailsInformation(Id, value);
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

        [Java.Interop.Export("DispDetail")]
        public void DispDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                // Unlike the other handlers, this one needs the tag to be a boxed int. A string
                // tag throws an invalid cast, which the catch logs after hiding the progress bar.
                int pos = (int)v.Tag;
                disp_detail_index = pos;
                if (VelbeTix.Common.isReachable())
                {
                    DisciplineService ds = new DisciplineService(ServiceTag.DisciplineDetail, this);
                    ds.downloadDisciplineDetail(CyteRix.cyteRix().student.disciplineInfo[pos].IncidentId);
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
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens a downloaded attachment of the current detail popup by name, after a substring
        /// check against currentFiles. It first sets the matching row to "Found" and hides its
        /// spinner. The path is built as storage dir + name and must pass IsInStorageFolder, or the
        /// thrown exception is logged. A viewer is then started with a type based on the extension.
        /// </summary>
        public void openFileNew(string filename)
        {
            try
            {
                if (currentFiles != null)
                {
                    if (currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename)) != null)
                    {
                        if (popupWindow_layout != null)
                        {
                            var lay = (RelativeLayout)popupWindow_layout.FindViewWithTag(filename);

                            ((TextView)lay.FindViewById(Resource.Id.status)).Text = "Found";
                            ((RelativeLayout)lay.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Gone;
                        }
                        Intent newIntent = new Intent(Intent.ActionView);
                        var pathDir = this.GetExternalFilesDir(null);

                        var path = pathDir.AbsolutePath;

                        if (!IsInStorageFolder(path, filename))
                            throw new UnauthorizedAccessException("File name resolves outside the storage folder: " + filename);

                        Java.IO.File file = new Java.IO.File(path + filename);
                        Android.Net.Uri uri;
                        string mime = "application/*";

                        string f = filename.Substring(filename.LastIndexOf(".") + 1).ToLower();

                        switch (f)
                        {
                            case "zip": mime = "application/zip"; break;
                            case "gif":
                            case "jpg":
                            case "jpeg":
                            case "png": mime = "image/*"; break;
                            case "txt":
                            case "rtf":
                            case "cfg":
                            case "csv":
                            case "conf":
                            case "rc": mime = "text/plain"; break;
                            case "htm":
                            case "html": mime = "text/html"; break;
                            case "pdf": mime = "application/pdf"; break;
                            default: mime = "application/*"; break;
                        }

                        if ((int)Android.OS.Build.VERSION.SdkInt < 24)
                        {
                            uri = Android.Net.Uri.FromFile(file);
                        }
                        else
                        {
                            uri = Android.Support.V4.Content.FileProvider.GetUriForFile(this, this.PackageName + ".fileprovider", file);
                        }
                        newIntent.SetDataAndType(uri, mime);
                        newIntent.AddFlags(ActivityFlags.NoHistory);
                        newIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        this.StartActivity(newIntent);
                    }
                }
                progressBar.Visibility = ViewStates.Gone;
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
        /// Opens a finished linked-file download at the given full path, but only while a files
        /// popup holds a positive LinkedFilerefNumber. The path must contain that entry's
        /// StorageFileName. The MIME type and URI choices are the same as in openFileNew.
        /// </summary>
        public void openFile(string path)
        {
            try
            {
                if (reusables.LinkedFileStatus != null)
                {
                    if (reusables.LinkedFilerefNumber > 0)
                    {
                        var currentFile = reusables.LinkedFileStatus.Find(r => r.ID == reusables.LinkedFilerefNumber);

                        if (path.Contains(currentFile.StorageFileName))
                        {
                            if (popupWindow_layout != null)
                            {
                                ((RelativeLayout)popupWindow_layout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Gone;
                            }
                            Intent newIntent = new Intent(Intent.ActionView);

                            Java.IO.File file = new Java.IO.File(path);
                            Android.Net.Uri uri;
                            string mime = "application/*";

                            string f = path.Substring(path.LastIndexOf(".") + 1).ToLower();

                            switch (f)
                            {
                                case "zip": mime = "application/zip"; break;
                                case "gif":
                                case "jpg":
                                case "jpeg":
                                case "png": mime = "image/*"; break;
                                case "txt":
                                case "rtf":
                                case "cfg":
                                case "csv":
                                case "conf":
                                case "rc": mime = "text/plain"; break;
                                case "htm":
                                case "html": mime = "text/html"; break;
                                case "pdf": mime = "application/pdf"; break;
                                default: mime = "application/*"; break;
                            }

                            if ((int)Android.OS.Build.VERSION.SdkInt < 24)
                            {
                                uri = Android.Net.Uri.FromFile(file);
                            }
                            else
                            {
                                uri = Android.Support.V4.Content.FileProvider.GetUriForFile(this, this.PackageName + ".fileprovider", file);
                            }
                            newIntent.SetDataAndType(uri, mime);
                            newIntent.AddFlags(ActivityFlags.NoHistory);
                            newIntent.AddFlags(ActivityFlags.GrantReadUriPermission);
                            this.StartActivity(newIntent);
                        }
                    }
                }
                progressBar.Visibility = ViewStates.Gone;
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
        /// Single callback for every service started with this activity as listener. The ServiceTag
        /// picks what to do with the data the service left in CyteRix.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);

                // Each homework tag splits sectionAllHomeWorkInfo into completed (IsArchived) and
                // current items and stores both arrays; openPopUpWindow and the adapters index
                // these arrays. Example: five items with two archived give two completed and three
                // current. This tag then shows the Current tab with adapter mode 0.
                if (tag == ServiceTag.HomeworkAll)///homework all tab
                {
                    try
                    {
                        List<SectionClassHomeWorkInfo> current, completed;
                        current = new List<SectionClassHomeWorkInfo>();
                        completed = new List<SectionClassHomeWorkInfo>();

                        for (int i = 0; i < CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count(); i++)
                        {
                            if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i].IsArchived)
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                completed.Add(item);
                            }
                            else
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                current.Add(item);
                            }
                        }

                        CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo = completed.ToArray();
                        CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo = current.ToArray();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }

                    tabUnSelected(homeworkAll, homeworkAlltxt);
                    tabSelected(homeworkCurrent, homeworkCurrenttxt);
                    tabUnSelected(homewrokCompleted, homeworkCompletedtxt);
                    datalist.Adapter = new general_adapter_1(this, 0, "HomeworkCurrent", null);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.HomeworkSection)///homework section tab
                {
                    try
                    {
                        List<SectionClassHomeWorkInfo> current, completed;
                        current = new List<SectionClassHomeWorkInfo>();
                        completed = new List<SectionClassHomeWorkInfo>();

                        for (int i = 0; i < CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count(); i++)
                        {
                            if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i].IsArchived)
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                completed.Add(item);
                            }
                            else
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                current.Add(item);
                            }
                        }

                        CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo = completed.ToArray();
                        CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo = current.ToArray();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }

                    tabSelected(homeworkAll, homeworkAlltxt);
                    tabUnSelected(homeworkCurrent, homeworkCurrenttxt);
                    tabUnSelected(homewrokCompleted, homeworkCompletedtxt);
                    datalist.Adapter = new general_adapter_1(this, 1, "HomeworkAll", null);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.homeworkCompleted)///homework completed tab
                {
                    try
                    {
                        List<SectionClassHomeWorkInfo> current, completed;
                        current = new List<SectionClassHomeWorkInfo>();
                        completed = new List<SectionClassHomeWorkInfo>();

                        for (int i = 0; i < CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count(); i++)
                        {
                            if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i].IsArchived)
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                completed.Add(item);
                            }
                            else
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                current.Add(item);
                            }
                        }

                        CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo = completed.ToArray();
                        CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo = current.ToArray();


                        tabUnSelected(homeworkAll, homeworkAlltxt);
                        tabUnSelected(homeworkCurrent, homeworkCurrenttxt);
                        tabSelected(homewrokCompleted, homeworkCompletedtxt);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkCompleted", null);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.homeworkNOTCompleted)///homework current tab
                {
                    try
                    {
                        List<SectionClassHomeWorkInfo> current, completed;
                        current = new List<SectionClassHomeWorkInfo>();
                        completed = new List<SectionClassHomeWorkInfo>();

                        for (int i = 0; i < CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count(); i++)
                        {
                            if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i].IsArchived)
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                completed.Add(item);
                            }
                            else
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                current.Add(item);
                            }
                        }

                        CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo = completed.ToArray();
                        CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo = current.ToArray();

                        tabUnSelected(homeworkAll, homeworkAlltxt);
                        tabSelected(homeworkCurrent, homeworkCurrenttxt);
                        tabUnSelected(homewrokCompleted, homeworkCompletedtxt);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkCurrent", null);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.homeworkALL)///homework all tab
                {
                    try
                    {
                        List<SectionClassHomeWorkInfo> current, completed;
                        current = new List<SectionClassHomeWorkInfo>();
                        completed = new List<SectionClassHomeWorkInfo>();

                        for (int i = 0; i < CyteRix.cyteRix().student.sectionAllHomeWorkInfo.Count(); i++)
                        {
                            if (CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i].IsArchived)
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                completed.Add(item);
                            }
                            else
                            {
                                SectionClassHomeWorkInfo item = CyteRix.cyteRix().student.sectionAllHomeWorkInfo[i];
                                current.Add(item);
                            }
                        }

                        CyteRix.cyteRix().student.sectionCompletedHomeWorkInfo = completed.ToArray();
                        CyteRix.cyteRix().student.sectionCurrentHomeWorkInfo = current.ToArray();


                        tabSelected(homeworkAll, homeworkAlltxt);
                        tabUnSelected(homeworkCurrent, homeworkCurrenttxt);
                        tabUnSelected(homewrokCompleted, homeworkCompletedtxt);
                        datalist.Adapter = new general_adapter_1(this, 1, "HomeworkAll", null);
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.SchoolFilesDownloadFileNew)
                {
                    try
                    {
                        var FileInfo = CyteRix.cyteRix().student.SectionFileInfo;
                        var bytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;

                        if (bytes.Length == 0)
                        {
                            var layout = (RelativeLayout)popupWindow_layout.FindViewWithTag(FileInfo.StorageFileName);

                            ((TextView)layout.FindViewById(Resource.Id.status)).Text = "yet to download";
                            ((RelativeLayout)layout.FindViewById(Resource.Id.saveLayoutRL)).Visibility = ViewStates.Gone;
                            reusables.FileRef item = new reusables.FileRef();
                            item.downloading = false;
                            item.found = false;
                            item.StorageFileName = FileInfo.StorageFileName;
                            updateStorageFileRef(item);
                            socketError(FileInfo.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                        }
                        else
                        {
                            var pathDir = this.GetExternalFilesDir(null);

                            var path = pathDir.AbsolutePath;

                            if (!IsInStorageFolder(path, FileInfo.StorageFileName))
                                throw new UnauthorizedAccessException("File name resolves outside the storage folder: " + FileInfo.StorageFileName);

                            var pathf = path + FileInfo.StorageFileName;
                            reusables.FileRef item = new reusables.FileRef();
                            item.downloading = false;
                            item.found = true;
                            item.StorageFileName = FileInfo.StorageFileName;
                            updateStorageFileRef(item);

                            System.IO.File.WriteAllBytes(pathf, bytes);
                            openFileNew(FileInfo.StorageFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                            progressBar.Visibility = ViewStates.Gone;

                        // Any failure in this path is shown to the user as the full exception
                        // text, as well as being logged.
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }

                }
                else if (tag == ServiceTag.HomeworkDetailInfo)
                {
                    // The detail data is already in student.HomeworkDetailInfo, which
                    // openPopUpWindowDetail reads directly.
                    openPopUpWindowDetail(HWPos);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.StudentSections)
                {
                    populateSectionsHomework();
                }
                else if (tag == ServiceTag.SaveHomeWork)
                {
                    try
                    {
                        if (isFromCompleted)
                        {
                            HomeWorkCompletedMethod();
                        }
                        else if (isFromHWALL)
                        {
                            HomeWorkAllMethod();
                        }
                        else if (isFromCurrent)
                        {
                            HomeWorkCurrentMethod();
                        }
                        else
                        {
                            HomeWorkCurrentMethod();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == ServiceTag.AllSpinner)
                {
                    if (isFromCompleted)
                    {
                        HomeWorkCompletedMethod();
                    }
                    else if (isFromHWALL)
                    {
                        HomeWorkAllMethod();
                    }
                    else if (isFromCurrent)
                    {
                        HomeWorkCurrentMethod();
                    }
                    else
                    {
                        HomeWorkCurrentMethod();
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.Login)
                {
                    BaseActivity.checkforfourparameters(this);
                }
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
        /// Adds one GPA row to scSubjectsOf. The background box depends on whether RegisteredSchool
        /// equals "MIS".
        /// </summary>
        public void studentGpaDetails(string gpaText, string gpaValue)
        {
            try
            {
                myScrollRC = FindViewById<LinearLayout>(Resource.Id.scSubjectsOf);
                TextView tvgpa;
                LinearLayout v = (LinearLayout)((LayoutInflater)GetSystemService(LayoutInflaterService)).Inflate(Resource.Layout.GPA_item, null);
                ((TextView)v.FindViewById(Resource.Id.lblGpaText)).Text = gpaText;
                tvgpa = ((TextView)v.FindViewById(Resource.Id.lblGpaValue));
                if (reusables.RegisteredSchool == "MIS")
                {
                    tvgpa.SetBackgroundResource(Resource.Drawable.GPADigitBox_frog);
                }
                else
                {
                    tvgpa.SetBackgroundResource(Resource.Drawable.GPADigitBox);
                }
                tvgpa.Text = gpaValue;

                myScrollRC.AddView(v);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Generic fetch failure: hides the progress bar and shows a fixed alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// downloadComplete uses this overload to report an empty attachment download with the file
        /// name in the message.
        /// </summary>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", msg);
        }

        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        #endregion

        /// <summary>
        /// Resume and pause are reported to insightApplication, alongside the restart report in
        /// OnRestart.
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
        /// This looks up the drawer again through a local that hides the field, closes it, and
        /// returns true, which tells NavigationView the item should show as selected.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            var nav_drawer = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
            nav_drawer.CloseDrawer(GravityCompat.Start);
            return true;
        }
    }
}
