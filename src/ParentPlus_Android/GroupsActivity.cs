/*
 * Hosts the groups screen: a chooser between a student's groups and the user's own groups, a
 * fragment area that shows the chosen list, and a left navigation drawer with a student switcher.
 * OnCreate asks AdministrativeWebService for the group heads. Each request passes this activity,
 * so results come back through downloadComplete, error or socketError, and downloadComplete tells
 * them apart by ServiceTag. The two chooser handlers switch the visible layouts and start a
 * GroupsList request; when it completes, downloadComplete puts a new GroupListFragment into the
 * myFragment container. OnStart rebuilds the drawer menu and student strip on every start, and
 * much of the state, such as the selected student index and the image cache, lives in static
 * members of reusables and in the CyteRix singleton.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using VelbeTix;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.Linq;
using Android.Content.PM;
using System.IO;
using Android.Hardware.Camera2;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Android.Runtime;
using Android.Provider;
using Java.Interop;
using ParentPlus_Android.Adapter;
using ParentPlus_Android.Activities;
using ParentPlus_Android.Model;

namespace ParentPlus_Android
{
    /// <summary>
    /// Locked to portrait. ScreenSize and Orientation are listed in ConfigurationChanges, so those
    /// changes reach the activity without recreating it, and OnCreate does not run again or repeat
    /// its group-heads request for them. AdjustPan pans the window instead of resizing it when the
    /// soft keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class GroupsActivity : ParentPlus_Android.Activities.CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// The count labels are static, so they point at the views of the most recently started
        /// instance. lastExpandedPosition holds the drawer group that was last clicked, with -1
        /// meaning none yet; both the hamburger handler and NavMenu_GroupClick read it.
        /// </summary>
        public static TextView anounceCount, notifCount; int lastExpandedPosition = -1;

        #region left menu
        /// <summary>
        /// The detector is fed every touch from DispatchTouchEvent, and the listener's LeftEvent is
        /// wired to GestureLeft in OnStart.
        /// </summary>
        GestureDetector _gestureDetector;
        GestureListener _gestureListener;
        /// <summary>
        /// Header image of the selected student. updateStudent replaces its background with the
        /// student's bitmap, while the placeholder chosen in OnStart stays as its image resource.
        /// </summary>
        ImageView stuImage;
        public static LinearLayout myGallerymenu;
        public static LinearLayout ChooseGroups;
        public static LinearLayout myFragment;
        public static LinearLayout heading;
        /// <summary>
        /// Strip of thumbnails for the students that are not selected. updateStudent fills it, and
        /// resizeImageselect and GestureLeft show or hide it.
        /// </summary>
        LinearLayout myGallery;
        /// <summary>
        /// myGallerymenu1 holds the drawer's student strip built by studentMenu; progressview is
        /// bound to the same progress_bar layout as progressBar.
        /// </summary>
        LinearLayout mMenu, myGallerymenu1, progressview;
        View sturefView, sectionBlock, rotationBlock, Exp_heading;
        TextView stuname, gobackname;
        /// <summary>
        /// updateStudent sets this to true before it requests the student's groups, and
        /// downloadComplete reads it; nothing in this class sets it back to false.
        /// </summary>
        public bool fromUpdateStudent = false;
        public List<string> DisplineDetail;
        /// <summary>
        /// downloadComplete replaces this with a new instance each time it runs.
        /// </summary>
        GroupListFragment groupListFragment;
        TextView tvMyGroup;
        ScrollView scView;
        Android.Support.V4.App.FragmentTransaction fragmentTx;
        /// <summary>
        /// Shown while a request is running; hidden by downloadComplete, error, socketError or the
        /// offline branches.
        /// </summary>
        LinearLayout progressBar;
        private DrawerLayout nav_drawer;
        /// <summary>
        /// The drawer and the expandable list are assigned in OnStart, so every handler that uses
        /// them relies on OnStart having run first.
        /// </summary>
        private ExpandableListView nav_expandableList;
        private LeftMenuAdapter menuAdapter;
        /// <summary>
        /// Reassigned by each Email, Message or portfolio navigation before that navigation clears
        /// the frompage key.
        /// </summary>
        ISharedPreferences preference;


        /// <summary>
        /// RequestWindowFeature must come before SetContentView, which is why it is the first call.
        /// Once the views are bound, the group-heads request starts at once if the network is
        /// reachable. Its result reaches downloadComplete with the GroupsHead tag and decides
        /// whether tvMyGroup is shown.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                this.RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.GroupsActivity);
                // ChangeProfileTab and the groups navigation bar live in static fields of
                // reusables, so the click handlers below toggle them through reusables rather than
                // through fields of this class.
                reusables.ChangeProfileTab = FindViewById<RelativeLayout>(Resource.Id.ChangeProfileTab);

                        reusables.NavigationBar_For_Groups = FindViewById<RelativeLayout>(Resource.Id.NavigationBar_For_Groups);
                        // Tapping the navigation bar returns from a group list to the chooser; see
                        // naviagtionBar_Click.
                        reusables.NavigationBar_For_Groups.Click += naviagtionBar_Click;
                ChooseGroups = FindViewById<LinearLayout>(Resource.Id.choosedGroupsLayout);
                myFragment = FindViewById<LinearLayout>(Resource.Id.myFragment);
                heading = FindViewById<LinearLayout>(Resource.Id.heading);
                tvMyGroup = FindViewById<TextView>(Resource.Id.tvMyGroup);
                scView = FindViewById<ScrollView>(Resource.Id.scrollGroups);
                progressBar = FindViewById<LinearLayout>(Resource.Id.progress_bar);
                progressBar.Visibility = ViewStates.Visible;

                // Offline, the progress bar is hidden again and only an alert is shown, so
                // tvMyGroup keeps the visibility the layout gives it.
                if (VelbeTix.Common.isReachable())
                {
                    // Passing this makes the activity the receiver of the service callbacks, and
                    // GroupsHead is the tag downloadComplete tests to handle the group-heads
                    // result.
                    AdministrativeWebService administrativeWebService = new AdministrativeWebService(VelbeTix.ServiceTag.GroupsHead, this);
                    administrativeWebService.GetCustomGroupHeadsByUserIDMethod();
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }

                gobackname = FindViewById<TextView>(Resource.Id.gobackname);
                // reusables.lastSeenStu is used as an index into getStudents(). An index outside
                // the array throws, the catch below logs it, and TimerReset is then skipped.
                StudentInfo[] studids = CyteRix.cyteRix().getStudents();
                CyteRix.cyteRix().student.studentInfo = studids[reusables.lastSeenStu];
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                // Every handler in this class ends in the same kind of catch, which passes the
                // exception with the class and method name to reusables.generalInsight instead of
                // letting it escape.
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

    

        /// <summary>
        /// Reverses the chooser handlers: the chooser is shown again, and the fragment area,
        /// ChangeProfileTab and the navigation bar itself are hidden. The fragment already in
        /// myFragment is only hidden, not removed.
        /// </summary>
        private void naviagtionBar_Click(object sender, EventArgs e)
        {
            try
            {
                ChooseGroups.Visibility = ViewStates.Visible;
                myFragment.Visibility = ViewStates.Gone;
                reusables.ChangeProfileTab.Visibility = ViewStates.Gone;
                reusables.NavigationBar_For_Groups.Visibility = ViewStates.Gone;
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// [Export] registers the method with the Java side under its own name, so a layout
        /// android:onClick attribute can call it. Renaming it breaks that link unless the layout
        /// changes too.
        /// </summary>
        [Export]
        public void studentGroupClicked(View v)
        {
            try
            {
                // updateStudent runs first. It fills the student header and gallery, and for the
                // selected student it starts the GetCustomGroupsforStudent request, whose
                // GroupsList result later fills myFragment.
                updateStudent();
                ChooseGroups.Visibility = ViewStates.Gone;
                // isfromStudentGroup is a shared flag in reusables, set to true here and to false
                // by myGroupClicked, before either request's result arrives.
                reusables.isfromStudentGroup = true;
                myFragment.Visibility = ViewStates.Visible;
                gobackname.Text = "Students Group";
                // Only this path shows ChangeProfileTab; myGroupClicked and naviagtionBar_Click
                // hide it.
                reusables.ChangeProfileTab.Visibility = ViewStates.Visible;
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Requests the groups headed by the user. As on the student path, the reply arrives as a
        /// GroupsList result in downloadComplete, which places a new GroupListFragment into
        /// myFragment. This handler shows the progress bar itself and leaves the student header
        /// untouched.
        /// </summary>
        [Export]
        public void myGroupClicked(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                ChooseGroups.Visibility = ViewStates.Gone;
                myFragment.Visibility = ViewStates.Visible;
                reusables.isfromStudentGroup = false;
                reusables.ChangeProfileTab.Visibility = ViewStates.Gone;
                gobackname.Text = "My Group";

                if (VelbeTix.Common.isReachable())
                {
                    AdministrativeWebService administrativeWebService = new AdministrativeWebService(VelbeTix.ServiceTag.GroupsList, this);
                    administrativeWebService.GetCustomGroupsByHead();
                }
                else
                {
                    // Without a network the fragment area is still made visible, but no list is
                    // loaded into it.
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The drawer is passed so the shared back handling in CommonActivity can act on it;
        /// nav_drawer is assigned only in OnStart.
        /// </summary>
        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }
        /// <summary>
        /// OnRestart, OnResume and OnPause each call the base first and then report the lifecycle
        /// step to insightApplication.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }
        /// <summary>
        /// Runs each time the activity becomes visible, including on return from another screen.
        /// Each time it rebinds the drawer, rebuilds the left menu data and the drawer's student
        /// strip, and reapplies the menu visibility rules.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                var refimage = FindViewById<ImageView>(Resource.Id.Arrowimg);
                refimage.SetImageResource(Resource.Drawable.arrow_right_grouptab);
                var hamburgerIcon = FindViewById(Resource.Id.HamburgerBtnView);
                nav_drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
                // The toggle gets a null toolbar and is used only to sync state with the drawer;
                // the hamburger click handler below does the actual opening and closing.
                Android.Support.V7.App.ActionBarDrawerToggle toggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.openDrawer, Resource.String.closeDrawer);
                nav_drawer.AddDrawerListener(toggle);
                toggle.SyncState();
                // Rebinds the same progress_bar view that OnCreate already bound.
                progressBar = FindViewById<LinearLayout>(Resource.Id.progress_bar);
                // NavMenu_GroupClick keeps at most one group expanded, so collapsing
                // lastExpandedPosition leaves the menu fully collapsed before the drawer toggles.
                // Collapsing a group that is not expanded has no effect.
                hamburgerIcon.Click += (object sender, EventArgs e) =>
                {
                    if (lastExpandedPosition != -1)
                    {
                        nav_expandableList.CollapseGroup(lastExpandedPosition);
                    }
                    if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                    {
                        // The open check and the close call both use Start, so the two sides
                        // of this toggle are symmetric.
                        nav_drawer.CloseDrawer(GravityCompat.Start);
                    }
                    else
                    {
                        nav_drawer.OpenDrawer(GravityCompat.Start);
                    }
                    reusables.TimerReset(this);
                };

                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.nav_expandableList);
                FindViewById<NavigationView>(Resource.Id.navView).SetNavigationItemSelectedListener(this);
                // PrepareLeftMenuData fills reusables.leftMenuList and leftMenuChildList. The
                // adapter reads these lists, and the visibility rules below edit them by index.
                reusables.PrepareLeftMenuData();
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                // Passing null removes the default expand indicator of ExpandableListView.
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing each handler before adding it keeps a single subscription, even though
                // OnStart runs on every return to this screen.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;

                reusables.menuPermissions(this);

                TextView txtHeading = (TextView)FindViewById(Resource.Id.mpoints);
                txtHeading.Text = "Groups";
                var profileimage = FindViewById(Resource.Id.profileView);
                anounceCount = (TextView)FindViewById(Resource.Id.lbl_Alert_counts);
                notifCount = (TextView)FindViewById(Resource.Id.lbl_Notification_counts);
                myGallerymenu1 = (LinearLayout)FindViewById(Resource.Id.mGallerymenu);
                myGallery = (LinearLayout)FindViewById(Resource.Id.mGallery);
                sturefView = (View)FindViewById(Resource.Id.stureference);
                stuImage = (ImageView)sturefView.FindViewById(Resource.Id.stuImage);
                stuname = (TextView)FindViewById(Resource.Id.stuname);
                // Only the registered school value "MIS" chooses the first placeholder image;
                // every other value gets the second.
                if (reusables.RegisteredSchool == "MIS")
                {
                    stuImage.SetImageResource(Resource.Drawable.photo_not_available_student);
                }
                else
                {
                    stuImage.SetImageResource(Resource.Drawable.photo_not_available_student_sahs);
                }
                // With the year transition flag on, menu entries 3 and 1 are hidden, and a
                // ShrtCutImg of 0 becomes -1 so the check below also keeps entry 1 hidden.
                // Example: flag on and ShrtCutImg 0 gives -1, so entry 1 stays hidden. Flag on and
                // ShrtCutImg 5 hides entry 1 here, but the next block shows it again with the
                // shortcut name and image. The -1 is written to reusables and stays there for
                // later starts.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled == true)
                {
                    reusables.leftMenuList[3].IsVisible = false;
                    reusables.leftMenuList[1].IsVisible = false;
                    if (reusables.ShrtCutImg == 0)
                    {
                        reusables.ShrtCutImg = -1;
                    }
                }
                else
                {
                    reusables.leftMenuList[3].IsVisible = true;
                }
                // A ShrtCutImg of -1 hides entry 1; any other value shows it with the shortcut's
                // name and menu image.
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

                // The mpoints label first shows "Groups" and switches to the user's full name only
                // when parentname is empty. The variable is then reused for the nameHome label,
                // which gets parentname even when that is empty.
                if (string.IsNullOrEmpty(reusables.parentname))
                {
                    txtHeading.Text = CyteRix.cyteRix().userContactInfo.UserFullName;
                }

                txtHeading = (TextView)FindViewById(Resource.Id.nameHome);
                txtHeading.Text = reusables.parentname;
                // The "00" format pads to two digits, so both badges start as 00.
                notifCount.Text = 0.ToString("00");
                anounceCount.Text = 0.ToString("00");

                // A listener is also created in DispatchTouchEvent when missing, but only this one
                // has LeftEvent wired to GestureLeft.
                _gestureListener = new GestureListener();
                _gestureListener.LeftEvent += GestureLeft;
                _gestureDetector = new GestureDetector(this, _gestureListener);

                // The current student's cached sections and withdrawn courses are cleared on every
                // start.
                CyteRix.cyteRix().student.sections = null;
                CyteRix.cyteRix().student.withdrawnCourses = null;
                mMenu = (LinearLayout)FindViewById(Resource.Id.menu);
                sectionBlock = (View)FindViewById(Resource.Id.rl_home_2);
                Exp_heading = (View)FindViewById(Resource.Id.headingex);
                progressview = (LinearLayout)FindViewById(Resource.Id.progress_bar);
                rotationBlock = (View)FindViewById(Resource.Id.rotationblock);
                TextView announceCount = (TextView)FindViewById(Resource.Id.lbl_Notification_counts);
                if (CyteRix.cyteRix().notifications != null)
                {
                    int noOfNotification = CyteRix.cyteRix().notifications.Length;
                }
                TextView alertCount = (TextView)FindViewById(Resource.Id.lbl_Alert_counts);
                if (CyteRix.cyteRix().announcements != null)
                {
                    int noOfAnnouncements = CyteRix.cyteRix().announcements.Length;
                }
                // The student gallery starts hidden; resizeImageselect, or a left gesture while
                // the drawer is open, shows it.
                myGallery.Visibility = ViewStates.Gone;
                studentMenu();
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles taps on top-level drawer entries. A tap on an expanded group collapses it. A
        /// group with at least one visible child and HasSubMenu set expands instead. Any other
        /// group closes the drawer and navigates by its position. Example: tapping group 4 with no
        /// visible children opens SchoolAnnouncements with tab 4; tapping group 9, which has no
        /// case, only closes the drawer.
        /// </summary>
        private void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                // Keeps only one group open by collapsing the previous group before
                // lastExpandedPosition moves. The position also moves for groups that only
                // navigate.
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }
                lastExpandedPosition = e.GroupPosition;
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible == true).Count() > 0 && reusables.leftMenuList[e.GroupPosition].HasSubMenu == true)
                {
                    nav_expandableList.ExpandGroup(e.GroupPosition);
                    nav_expandableList.SetSelectedGroup(e.GroupPosition);
                }
                else
                {
                    nav_drawer.CloseDrawers();
                    switch (e.GroupPosition)
                    {
                        case 0:
                            {
                                reusables.navigate(this, "HomeActivity");
                                break;
                            }
                        case 1:
                            {
                                reusables.navigate(this, "ClassActivity");
                                break;
                            }
                        case 2:
                            {
                                reusables.navigate(this, "SwitchSchoolActivity");
                                break;
                            }
                        case 3:
                            {
                                reusables.navigate(this, "Homework");
                                break;
                            }
                        case 4:
                            {
                                reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                break;
                            }
                        case 5:
                            {
                                reusables.TimerReset(this);
                                reusables.navigate(this, "CalendarActivity");
                                break;
                            }
                        case 6:
                            {
                                // Entry 6 is chosen by its Name. Email and Message each clear the
                                // frompage key in the AppData preferences and then open their
                                // screen; any other name leaves only the drawer closed.
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {

                                  
                                    reusables.TimerReset(this);
                                    // Puts an empty frompage in place of any earlier value. Apply
                                    // saves the change in the background without blocking the
                                    // navigation that follows.
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor1 = preference.Edit();
                                    editor1.PutString("frompage", "");
                                    editor1.Apply();
                                    reusables.navigate(this, "OpenEmail");
                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {

                                    
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor1 = preference.Edit();
                                    editor1.PutString("frompage", "");
                                    editor1.Apply();
                                    reusables.navigate(this, "OpenMessage");
                                }
                              
                              
                                break;
                            }
                        case 7:
                            {
                                reusables.navigate(this, "ClassActivity");
                                // Entries 1 and 7 both open ClassActivity; entry 7 also sets
                                // handlingProgressReportNavigation in reusables to
                                // PROGRESSREPORTS.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            }

                      
                        case 8:
                            {
                                // Entry 8 only resets the timer here; its portfolio screen is
                                // reached through child 0 in NavMenu_ChildClick.
                                reusables.TimerReset(this);
                              
                                break;
                            }
                       
                        case 10:
                            {
                                reusables.navigate(this, "Directory");
                                break;
                            }
                        case 11:
                            {
                                reusables.navigate(this, "LinksAndFiles");
                                break;
                            }
                        case 12:
                            {
                                reusables.navigate(this, "GroupsActivity");
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the progress bar, if bound, is hidden before the exception is logged.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles taps on submenu rows, and acts only while the parent group is expanded. The
        /// group is collapsed and the screen is picked by group position, and for groups 6 and 8 by
        /// child position too. The drawer closes afterwards in every case, including when the group
        /// was not expanded and nothing navigated.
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
                            {
                                reusables.navigate(this, "HomeActivity");
                                break;
                            }
                        case 1:
                            {
                                reusables.navigate(this, "ClassActivity");
                                break;
                            }
                        case 2:
                            {
                                reusables.navigate(this, "SwitchSchoolActivity");
                                break;
                            }
                        case 3:
                            {
                                reusables.navigate(this, "Homework");
                                break;
                            }
                        case 4:
                            {
                                reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                break;
                            }
                        case 5:
                            {
                                reusables.TimerReset(this);
                                reusables.navigate(this, "CalendarActivity");
                                break;
                            }
                        case 6:
                            {
                                // Child 0 opens email and child 1 opens messages, each after
                                // clearing frompage in the AppData preferences; other children do
                                // nothing.
                                if (e.ChildPosition == 0)
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor1 = preference.Edit();
                                    editor1.PutString("frompage", "");
                                    editor1.Apply();
                                    reusables.navigate(this, "OpenEmail");
                                }
                                else if(e.ChildPosition == 1)
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor1 = preference.Edit();
                                    editor1.PutString("frompage", "");
                                    editor1.Apply();
                                    reusables.navigate(this, "OpenMessage");
                                }

                                break;
                            }
                        case 7:
                            {
                                reusables.navigate(this, "ClassActivity");
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            }

                       
                        case 8:
                            {
                                reusables.TimerReset(this);
                                // Only child 0 of group 8 acts, opening the portfolio after
                                // clearing frompage; the timer is reset for any child.
                                if (e.ChildPosition == 0)
                                {
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor1 = preference.Edit();
                                    editor1.PutString("frompage", "");
                                    editor1.Apply();
                                    reusables.navigate(this, "OpenPortfolio");
                                }
                                break;
                            }

                       
                        case 10:
                            {
                                reusables.navigate(this, "Directory");
                                break;
                            }
                        case 11:
                            {
                                reusables.navigate(this, "LinksAndFiles");
                                break;
                            }
                        case 12:
                            {
                                reusables.navigate(this, "GroupsActivity");
                                break;
                            }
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
        /// Every touch is first offered to the gesture detector and then dispatched as usual. The
        /// base result is always returned, so a recognised gesture never stops the touch from
        /// reaching the views. When the detector is missing it is rebuilt instead, and that touch
        /// is not fed to it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                if (_gestureDetector != null)
                    _gestureDetector.OnTouchEvent(ev);
                else if (_gestureListener != null)
                {
                    _gestureDetector = new GestureDetector(this, _gestureListener);
                }
                else
                {
                    // A listener created here has no LeftEvent handler, so swipes it detects do
                    // not call GestureLeft.
                    _gestureListener = new GestureListener();
                    _gestureDetector = new GestureDetector(this, _gestureListener);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
            return base.DispatchTouchEvent(ev);
        }
        /// <summary>
        /// Runs on LeftEvent, and only while the drawer is open. It reveals the student gallery and
        /// narrows the group name block to 500 pixels, below rl_home_2 against the right edge, the
        /// same layout resizeImageselect uses when it opens the gallery.
        /// </summary>
        public void GestureLeft()
        {
            try
            {
                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    var groupName1 = FindViewById<LinearLayout>(Resource.Id.groupname);
                    myGallery.Visibility = ViewStates.Visible;
                    stuname.SetSingleLine(true);
                    // LayoutParams sizes are raw pixels, so 500 is not scaled for screen density.
                    RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(500, RelativeLayout.LayoutParams.WrapContent);
                    layout.AddRule(LayoutRules.Below, Resource.Id.rl_home_2);
                    layout.AddRule(LayoutRules.AlignParentRight);
                    groupName1.LayoutParameters = layout;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Toggles the student gallery, but only with more than one student; with one student
        /// nothing changes. When opened, stuname is forced to one line and groupname gets a 500
        /// pixel width. When closed, stuname may wrap again and groupname wraps its content.
        /// </summary>
        [Export]
        public void resizeImageselect(View v)
        {
            try
            {
                var groupName1 = FindViewById<LinearLayout>(Resource.Id.groupname);
                if (CyteRix.cyteRix().getStudents().Length > 1)
                {
                    if (myGallery.Visibility == ViewStates.Gone)
                    {
                        myGallery.Visibility = ViewStates.Visible;
                        stuname.SetSingleLine(true);
                        RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(500, RelativeLayout.LayoutParams.WrapContent);
                        layout.AddRule(LayoutRules.Below, Resource.Id.rl_home_2);
                        layout.AddRule(LayoutRules.AlignParentRight);
                        groupName1.LayoutParameters = layout;
                    }
                    else
                    {
                        myGallery.Visibility = ViewStates.Gone;
                        stuname.SetSingleLine(false);
                        RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                        layout.AddRule(LayoutRules.Below, Resource.Id.rl_home_2);
                        layout.AddRule(LayoutRules.AlignParentRight);
                        groupName1.LayoutParameters = layout;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        #region student menu data
        /// <summary>
        /// Rebuilds the student header and gallery from getStudents(). Each student's position in
        /// that array serves as its tag and is compared with reusables.lastSeenStu. Example: with
        /// three students and lastSeenStu 1, student 1 fills the header and starts the group
        /// request, and students 0 and 2 become thumbnails. If lastSeenStu matches no position, no
        /// student fills the header and no request is made.
        /// </summary>
        private void updateStudent()
        {
            try
            {
                StudentInfo[] studids = CyteRix.cyteRix().getStudents();
                int tag = 0;
                progressBar.Visibility = ViewStates.Visible;
                // With fewer than two students the rl layout is made invisible, which still keeps
                // its space in the layout.
                if (studids.Count() < 2)
                {
                    RelativeLayout layout = (RelativeLayout)FindViewById(Resource.Id.rl);
                    layout.Visibility = ViewStates.Invisible;
                }
                myGallery.RemoveAllViews();
                // The image cache in reusables is shared with studentMenu, and whichever method
                // runs first creates it.
                if(reusables.DirStudentImgs == null)
                {
                    reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                }

                foreach (var student in studids)
                {
                    Bitmap studentImage = null;
                    // Images are cached by the pair of Guid and StudentID. On a miss,
                    // getImageStudentId is called and its result stored, so later rebuilds and the
                    // drawer strip reuse the same bitmap.
                    var idx = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid &&  r.ID == student.StudentID).ToArray();
                    if ( idx.Length != 0)
                    {
                        studentImage = idx[0].IMG;
                    }
                    else
                    {
                        studentImage = getImageStudentId(student.StudentID, student.Guid);

                       var inner = new reusables.GUID_IMG();
                        inner.IMG = studentImage;
                        inner.ID = student.StudentID;
                        inner.GUID = student.Guid;

                        reusables.DirStudentImgs.Add(inner);
                    }

                    if (reusables.lastSeenStu == tag)
                    {
                        CyteRix.cyteRix().student.studentInfo = studids[reusables.lastSeenStu];

                        BitmapDrawable bmdin = new BitmapDrawable(Resources, studentImage);
                        stuImage.Background = (bmdin);
                        stuImage.Clickable = true;
                        // Clicking the header image closes the drawer if it is open and resets the
                        // timer.
                        stuImage.Click += (object sender, EventArgs e) =>
                        {
                            if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                            {
                                nav_drawer.CloseDrawers();
                            }
                            reusables.TimerReset(this);
                        };

                        // downloadComplete reads fromUpdateStudent; isFromChangeStudent is a
                        // shared flag in reusables.
                        fromUpdateStudent = true;
                        reusables.isFromChangeStudent = true;
                        stuname.Text = student.FirstName + " " + student.LastName;
                       
                        if (VelbeTix.Common.isReachable())
                        {
                            // The reply arrives as a GroupsList result in downloadComplete, which
                            // replaces the contents of myFragment.
                            AdministrativeWebService administrativeWebService = new AdministrativeWebService(VelbeTix.ServiceTag.GroupsList, this);
                            administrativeWebService.GetCustomGroupsforStudent();
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(this);
                        }
                    }
                    else
                    {
                        // Each student that is not selected becomes a thumbnail whose click
                        // selects it; see insertPhotoForClass.
                        myGallery.AddView(insertPhotoForClass(studentImage, student.FirstName + " " + student.LastName, tag));
                        var groupName1 = FindViewById<LinearLayout>(Resource.Id.groupname);
                        RelativeLayout.LayoutParams layout = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent);
                        layout.AddRule(LayoutRules.AlignParentRight);
                        layout.AddRule(LayoutRules.Below, Resource.Id.rl_home_2);

                        groupName1.LayoutParameters = layout;

                    }

                    tag = tag + 1;
                }
                // The gallery is rebuilt hidden and becomes visible only through resizeImageselect
                // or GestureLeft.
                myGallery.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        //this function will add user to the list item
        public View insertPhotoForClass(Bitmap bm, string name, int tag)
        {
            // The student's bitmap becomes the view's background and the placeholder drawable is
            // set as its image, the same arrangement as the header image. Because there is no
            // parent when inflating, the root's layout_ attributes in the XML are ignored.
            View item = LayoutInflater.From(global::Android.App.Application.Context).Inflate(Resource.Layout.studenticon, null);
            BitmapDrawable bmdin = new BitmapDrawable(Resources, bm);
            item.FindViewById(Resource.Id.stuImage).Background = (bmdin);
            if (reusables.RegisteredSchool == "MIS")
            {
                item.FindViewById<ImageView>(Resource.Id.stuImage).SetImageResource(Resource.Drawable.photo_not_available_student);
            }
            else
            {
                item.FindViewById<ImageView>(Resource.Id.stuImage).SetImageResource(Resource.Drawable.photo_not_available_student_sahs);
            }
            // The tag is captured by the click handler below and is the student's index in
            // getStudents().
            item.Tag = tag;
            item.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    reusables.TimerReset(this);
                    // Selecting a student stores its index and drops the sections, withdrawn
                    // courses, grades and attendance held on the shared student object. It then
                    // rebuilds the header, which starts the group request for the newly selected
                    // student.
                    reusables.lastSeenStu = tag;
                    CyteRix.cyteRix().student.sections = null;
                    CyteRix.cyteRix().student.withdrawnCourses = null;
                    CyteRix.cyteRix().student.studentGrades = null;
                    CyteRix.cyteRix().student.periodAttendance = null;
                    CyteRix.cyteRix().student.attendance = null;
                    myGallery.RemoveAllViews();
                    updateStudent();
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            };
            return item;
        }
        /// <summary>
        /// Fills the drawer's student strip with one entry per student, in getStudents() order with
        /// the index as tag. It uses the same Guid and StudentID image cache as updateStudent, and
        /// builds each entry with insertPhoto from the base class, passing "Menu" and the drawer.
        /// </summary>
        public void studentMenu()
        {
            try
            {
                int totalStudents = CyteRix.cyteRix().students.Length;
                StudentInfo[] studids = CyteRix.cyteRix().getStudents();

                int tag = 0;
                // The strip is cleared first, so repeated OnStart calls do not append the students
                // again.
                myGallerymenu1.RemoveAllViews();
                foreach (var id in studids)
                {
                    Bitmap profileImage = null;
                    if (reusables.DirStudentImgs == null)
                    {
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    }
                    var idx = reusables.DirStudentImgs.Where(r => r.GUID == id.Guid && r.ID == id.StudentID).ToArray();
                    if (idx.Length != 0)
                    {
                        profileImage = idx[0].IMG;
                    }
                    else
                    {
                        profileImage = getImageStudentId(id.StudentID, id.Guid);
                        var inner = new reusables.GUID_IMG();
                        inner.IMG = profileImage;
                        inner.ID = id.StudentID;
                        inner.GUID = id.Guid;

                        reusables.DirStudentImgs.Add(inner);
                    }
                    myGallerymenu1.AddView(insertPhoto(profileImage, id.FirstName, tag, "Menu", nav_drawer));
                    tag = tag + 1;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// error and socketError are the failure callbacks of the web service. Both hide the
        /// progress bar and show the same alert, and both leave the current layout as it is.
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
        /// <summary>
        /// These exported handlers pass nav_drawer to the shared implementations in CommonActivity,
        /// so OnStart must already have bound the drawer.
        /// </summary>
        [Export]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }
        [Export]
        public void OpenShortCut(View v)
        {
            OpenShortCutmethod(v, nav_drawer);
        }
        /// <summary>
        /// The Export name is given explicitly, so the layout refers to openSettings and openLogout
        /// while the C# methods are named OpenSettings and OpenLogout.
        /// </summary>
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
        /// Maps the tapped view's Tag text to a screen. The SchoolAnnouncements tab index is 0 for
        /// Announcements or "0", 1 for Alerts, 2 for Notifications and 4 for Newsfeed. The
        /// comparison is exact and case-sensitive, so "directory" must be lower case and "Homework"
        /// capitalised. A tag that matches none navigates nowhere. A view with no tag throws on
        /// ToString, and the catch logs it.
        /// </summary>
        [Export]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                var selectedTag = v.Tag.ToString();
                if (selectedTag.Equals("Newsfeed"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                }
                else if (selectedTag.Equals("Announcements") || selectedTag.Equals("0"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                }
                else if (selectedTag.Equals("Alerts"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);

                }
                else if (selectedTag.Equals("Notifications"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);

                }
                else if (selectedTag.Equals("Calendar"))
                {
                    reusables.navigate(this, "CalendarActivity");

                }
                else if (selectedTag.Equals("directory"))
                {
                    reusables.navigate(this, "Directory");

                }
                else if (selectedTag.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles");

                }
                else if (selectedTag.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework");

                }
                // The drawer closes after any navigation, and also when nothing matched.
                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }
        [Export]
        public void OpenFromMenu(View v)
        {
            // The menu scroll view jumps to the fixed pixel offset 5, 1500 before the shared
            // expand logic runs; OpenEmailMessage does the same with a y of 1000.
            scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }
        [Export]
        public void OpenEmailMessage(View v)
        {
            scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }
        [Export]
        public void openCalendar(View v)
        {
            openCalendarMethod(v, nav_drawer);
        }
        /// <summary>
        /// This activity is already the groups screen, so the handler only resets the timer and
        /// closes the drawer if it is open.
        /// </summary>
        [Export]
        public void openGroups(View v)
        {
            try
            {
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    nav_drawer.CloseDrawers();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region PLUSPORTAL SERVICE
        /// <summary>
        /// Receives each finished request by its ServiceTag. GroupsHead shows or hides tvMyGroup
        /// from isGroupAvailable, Login runs checkforfourparameters, and GroupsList swaps a new
        /// GroupListFragment into myFragment. The progress bar is hidden for every tag.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                if (tag == VelbeTix.ServiceTag.GroupsHead)
                {
                    if (CyteRix.cyteRix().isGroupAvailable)
                    {
                        tvMyGroup.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        tvMyGroup.Visibility = ViewStates.Gone;
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == VelbeTix.ServiceTag.Login)
                {
                    BaseActivity.checkforfourparameters(this);
                }
                // A transaction and a fragment are created for every tag, but only a GroupsList
                // result commits one, whatever value fromUpdateStudent has.
                fragmentTx = this.SupportFragmentManager.BeginTransaction();
                groupListFragment = new GroupListFragment();
                if (fromUpdateStudent)
                {
                    if (tag == VelbeTix.ServiceTag.GroupsList)
                    {

                        // Replace removes whatever fragment myFragment held, so switching between
                        // student groups and my groups shows only the latest list.
                        fragmentTx.Replace(Resource.Id.myFragment, groupListFragment).Commit();
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (tag == VelbeTix.ServiceTag.GroupsList)
                    {

                        fragmentTx.Replace(Resource.Id.myFragment, groupListFragment).Commit();
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }

        }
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
        /// Items of the NavigationView only close the drawer, and returning true marks the item as
        /// handled and selected. The drawer is looked up again here rather than read from
        /// nav_drawer.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            var drawer1 = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            drawer1.CloseDrawer(GravityCompat.Start);
            return true;
        }
        #endregion
    }
}
