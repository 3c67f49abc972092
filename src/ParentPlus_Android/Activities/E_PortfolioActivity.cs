/*
 * Shows one student's E-Portfolio documents in a list, inside a screen with a left navigation
 * drawer and a student switcher, and lets the parent download and open each document's file.
 * OnStart wires the drawer menu and views. updateStudent then picks the current student from
 * reusables.lastSeenStu and requests restriction permissions, and downloadComplete branches on
 * each ServiceTag to show either a restriction message or the portfolio documents filtered to that
 * student. Tapping a row opens a popup from openpopup, whose file row starts a download;
 * downloadComplete writes the result under the app's external files folder and openFile opens it.
 * Download state is shared through reusables.StorageFilesRef and the status text of the popup's
 * file row.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System.Linq;
using System.Collections.Generic;
using static ParentPlus_Android.BaseActivity;
using System.IO;
using VelbeTix;
using VelbeTix.ServiceLayer;
using Java.IO;
using ParentPlus_Android.Adapter;
using Microsoft.AppCenter.Crashes;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using ParentPlus_Android.Model;
using System.Reflection;
using System.Globalization;

namespace ParentPlus_Android.Activities
{
    /// <summary>
    /// Handling Orientation and ScreenSize changes itself keeps Android from recreating the
    /// activity on those changes, so fields such as the open popup and the loaded document list
    /// survive; the screen is also locked to portrait.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class E_PortfolioActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Thumbnails of the students other than the current one; kept Gone until a left swipe or
        /// resizeImageselect shows it.
        /// </summary>
        LinearLayout myGallery;
        LinearLayout mMenu;
        /// <summary>
        /// Student thumbnails inside the drawer, rebuilt by studentMenu.
        /// </summary>
        LinearLayout myGallerymenu;
        /// <summary>
        /// Overlay shown while a request runs; the error paths hide it again.
        /// </summary>
        LinearLayout progressBar;
        View sturefView;
        /// <summary>
        /// Fed every touch by DispatchTouchEvent; the LeftEvent of the listener made in OnStart
        /// opens the student gallery.
        /// </summary>
        Android.Views.GestureDetector _gestureDetector;
        GestureListener _gestureListener;

        ImageView stuImage;
        TextView stuname, tabName;
        public ListView lst_Portfolio;
        int demobtn_ref;

        RadioButton rb;

        /// <summary>
        /// Storage file names shown in the current popup; openFile opens a file only when one of
        /// these contains its name.
        /// </summary>
        List<string> currentFiles;


        /// <summary>
        /// Root of the most recently built popup; downloadComplete and openFile find the file row
        /// inside it by tag.
        /// </summary>
        RelativeLayout popupWindow_layout;
        /// <summary>
        /// Set while a popup is showing so another item tap does not stack a second one; cleared by
        /// the popup's close button or when openpopup fails.
        /// </summary>
        bool popupOpened = false;
        /// <summary>
        /// Stops the popup's file row from handling a second tap while the first is still setting
        /// up its dialog or download.
        /// </summary>
        bool linkClicked = false;
        /// <summary>
        /// -1 means no drawer group is remembered as expanded; any other value is the group to
        /// collapse before another expands.
        /// </summary>
        int lastExpandedPosition = -1;
        /// <summary>
        /// Documents for the current student, rebuilt on most service callbacks and indexed by list
        /// position in openpopup.
        /// </summary>
        public List<GetPortfolioDocumentsResultSet> portfolioDocumentsResultSetList;
        ScrollView scView;
        private Android.Support.V4.Widget.DrawerLayout nav_drawer;
        ExpandableListView nav_expandableList;
        LeftMenuAdapter menuAdapter;
        private ISharedPreferences preference;

        /// <summary>
        /// Only sets the layout; views are looked up and wired in OnStart, which runs after this
        /// and again each time the activity becomes visible.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The no-title feature has to be requested before the content view is set, or Android
            // throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.EPortfolioLayout);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }

        /// <summary>
        /// Rebuilds the view wiring, the drawer menu and the student header every time the activity
        /// becomes visible, and clears the cached student sections so the restriction callback
        /// fetches portfolio documents again. Any exception is reported through
        /// reusables.generalInsight, and the rest of the setup is skipped.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                View leftMenu = FindViewById(Resource.Id.HamIconContainer);
                nav_drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout);
                // The toggle gets no toolbar; it only listens to drawer events and syncs state,
                // while the hamburger container's click handler opens and closes the drawer.
                var actionBarDrawerToggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.openDrawer, Resource.String.closeDrawer);
                nav_drawer.AddDrawerListener(actionBarDrawerToggle);
                actionBarDrawerToggle.SyncState();
                progressBar = FindViewById<LinearLayout>(Resource.Id.progressLayout);

                leftMenu.Click += delegate
                {
                    // The last expanded group is collapsed before toggling, so the drawer reopens
                    // with its groups closed.
                    if (lastExpandedPosition != -1)
                        nav_expandableList.CollapseGroup(lastExpandedPosition);
                    // The drawer is opened and closed at the start edge.
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                        nav_drawer.CloseDrawer((int)GravityFlags.Start);
                    else
                        nav_drawer.OpenDrawer((int)GravityFlags.Start);
                    reusables.TimerReset(this);
                };

                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.expandableList);
                FindViewById<NavigationView>(Resource.Id.nav_view).SetNavigationItemSelectedListener(this);
                // Menu data has to be prepared before the adapter is built from
                // reusables.leftMenuList and leftMenuChildList.
                reusables.PrepareLeftMenuData();
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing before adding keeps a single handler, even though OnStart runs again on
                // every return to this screen.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;
                reusables.menuPermissions(this);
                // Null sections make downloadComplete treat the next RestrictionPermission
                // callback as a fresh load that requests the portfolio documents; set sections
                // send it down the StudentSections path instead.
                CyteRix.cyteRix().student.sections = null;
                CyteRix.cyteRix().student.withdrawnCourses = null;
                scView = FindViewById<ScrollView>(Resource.Id.EPortfolio_ScrollView);
                myGallery = (LinearLayout)FindViewById(Resource.Id.stuGallery);
                myGallerymenu = (LinearLayout)FindViewById(Resource.Id.stuGallerymenu);
                tabName = (TextView)FindViewById(Resource.Id.tabName);
                tabName.Text = "E-Portfolio";
                progressBar = FindViewById<LinearLayout>(Resource.Id.progressLayout);
                sturefView = FindViewById(Resource.Id.stuRefmenu);
                stuImage = (ImageView)sturefView.FindViewById(Resource.Id.imageView1);
                stuname = (TextView)FindViewById(Resource.Id.studentNameSI);
                lst_Portfolio = FindViewById<ListView>(Resource.Id.listViewEPortfolio);
                _gestureListener = new GestureListener();
                _gestureListener.LeftEvent += this.GestureLeft;
                _gestureDetector = new Android.Views.GestureDetector(this, _gestureListener);

                // The header icon depends on the registered school: "MIS" gets the admin icon,
                // every other value the default one.
                if ((string)(reusables.RegisteredSchool) == "MIS")

                    stuImage.SetImageResource(Resource.Drawable.admin_home_icon);

                else

                    stuImage.SetImageResource(Resource.Drawable.emh);

                stuname = (TextView)FindViewById(Resource.Id.studentNameSI);
                LinearLayout gall = (LinearLayout)FindViewById(Resource.Id.stugalleryLayout);
                // During the new-year transition, menu entries 1 and 3 are hidden, and a shortcut
                // image of 0 becomes -1, the value that keeps entry 1 hidden below.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled == true)
                {
                    reusables.leftMenuList[1].IsVisible = false;
                    reusables.leftMenuList[3].IsVisible = false;
                    if (reusables.ShrtCutImg == 0)
                    {
                        reusables.ShrtCutImg = -1;
                    }
                }
                else
                {
                    reusables.leftMenuList[3].IsVisible = true;
                }
                // -1 hides the shortcut entry; any other value shows entry 1 with the stored
                // shortcut name and image.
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
                CyteRix.cyteRix().getStudents();
                mMenu = (LinearLayout)FindViewById(Resource.Id.moreMenu);
                TextView plusbrand = (TextView)FindViewById(Resource.Id.tabName);
                TextView ntfnb = (TextView)FindViewById(Resource.Id.ntfnCount);
                int ntfnc = 0;
                if (CyteRix.cyteRix().notifications != null)
                    ntfnc = CyteRix.cyteRix().notifications.Length;
                // The "00" format pads to two digits: 5 notifications show as 05, while 123 still
                // shows as 123.
                ntfnb.Text = ntfnc.ToString("00");
                TextView annc = (TextView)FindViewById(Resource.Id.annouCount);
                int annocount = 0;
                if (CyteRix.cyteRix().announcements != null)
                    annocount = CyteRix.cyteRix().announcements.Length;
                annc.Text = annocount.ToString("00");
                // updateStudent picks the current student and starts the restriction request that
                // leads to the portfolio list; the gallery it fills is then hidden until the user
                // opens it.
                updateStudent();
                myGallery.Visibility = ViewStates.Gone;
                studentMenu();

                // The height in dp picks one of two values for reusables.devHeight: 1920 px at
                // density 3.0 is 640 dp and gives 550, while 960 px at density 2.0 is 480 dp and
                // gives 350.
                Android.Util.DisplayMetrics displayMetricsDis = Resources.DisplayMetrics;
                reusables.devHeight = ConvertPixelsToDp(displayMetricsDis.HeightPixels);
                if (reusables.devHeight > 600)
                    reusables.devHeight = 550;
                else
                    reusables.devHeight = 350;
                TextView username = (TextView)FindViewById(Resource.Id.TV_Username);
                username.Text = reusables.parentname;
                reusables.TimerReset(this);
            }
            catch (Exception exObj)
            {
                reusables.generalInsight(exObj, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// A group tap either toggles the group, or closes the drawer and navigates by the group's
        /// position when the group has no visible children or is not flagged as a submenu. Only one
        /// group stays expanded, because the one expanded before is collapsed first. A position
        /// with no case, such as 9, only closes the drawer.
        /// </summary>
        private void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                lastExpandedPosition = e.GroupPosition;
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // A group flagged as a submenu whose children are all hidden also counts as a
                    // leaf and navigates directly.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                    {
                        nav_drawer.CloseDrawers();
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
                                reusables.navigate(this, "CalendarActivity");
                                break;
                            case 6:
                                {
                                    // Position 6 holds Email or Message, told apart by the entry's
                                    // name; both clear the "frompage" value in the AppData
                                    // preferences before navigating.
                                    if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                    {
                                        reusables.TimerReset(this);
                                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                                        ISharedPreferencesEditor ed = preference.Edit();
                                        ed.PutString("frompage", "");
                                        ed.Apply();
                                        reusables.navigate(this, "OpenEmail", null, 0);
                                    }
                                    else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                    {
                                        reusables.TimerReset(this);
                                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", Android.Content.FileCreationMode.Private);
                                        ISharedPreferencesEditor ed = preference.Edit();
                                        ed.PutString("frompage", "");
                                        ed.Apply();
                                        reusables.navigate(this, "OpenMessage", null, 0);
                                    }
                                    break;
                                }
                            case 7:
                                reusables.navigate(this, "ClassActivity", null, 0);
                                // Progress reports open ClassActivity too and are told apart by
                                // the shared reusables.handlingProgressReportNavigation flag.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            // Position 8 only resets the timer here; its first child opens the
                            // portfolio screen in NavMenu_ChildClick.
                            case 8:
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
                        nav_expandableList.ExpandGroup(e.GroupPosition);
                        nav_expandableList.SetSelectedGroup(e.GroupPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                // The null check covers a failure before OnStart assigned the overlay.
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Navigates for a child row by its group position, and for groups 6 and 8 also by the
        /// child position. Nothing navigates unless the group is still expanded when the child is
        /// tapped, and the drawer is closed afterwards whether or not anything matched.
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
                            reusables.navigate(this, "CalendarActivity");
                            break;
                        case 6:
                            {
                                // Child 0 opens the email screen and child 1 the messages screen,
                                // each after clearing "frompage"; any other child does nothing.
                                if (e.ChildPosition == 0)
                                {
                                    reusables.TimerReset(this);
                                    preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor ed = preference.Edit();
                                    ed.PutString("frompage", "");
                                    ed.Apply();
                                    reusables.navigate(this, "OpenEmail", null, 0);
                                }
                                else if (e.ChildPosition == 1)
                                {
                                    reusables.TimerReset(this);
                                    preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor ed = preference.Edit();
                                    ed.PutString("frompage", "");
                                    ed.Apply();
                                    reusables.navigate(this, "OpenMessage", null, 0);
                                }
                                break;
                            }
                        case 7:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            // Only the first child of group 8 opens the portfolio screen, after
                            // clearing "frompage".
                            if (e.ChildPosition == 0)
                            {
                                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor ed = preference.Edit();
                                ed.PutString("frompage", "");
                                ed.Apply();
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
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Replaces any entry with the same storage file name, so adds made through here leave one
        /// entry per name; the shared list is created on first use.
        /// </summary>
        public void updateStorageFileRef(reusables.FileRef data)
        {
            if (reusables.StorageFilesRef == null)
                reusables.StorageFilesRef = new List<reusables.FileRef>();

            reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
            reusables.StorageFilesRef.Add(data);

        }
        /// <summary>
        /// True only when the shared list holds an entry for this name with downloading set; an
        /// unknown name, or one marked found or failed, gives false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
                reusables.StorageFilesRef = new List<reusables.FileRef>();

            if (reusables.StorageFilesRef.Find(r => r.StorageFileName == filename && r.downloading == true) == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the URL string held in the clicked view's Tag with whatever app handles
        /// ACTION_VIEW.
        /// </summary>
        [Java.Interop.Export("openInBrowser")]
        public void openInBrowser(View v)
        {
            Intent i = new Intent(Intent.ActionView, Android.Net.Uri.Parse(v.Tag.ToString()));
            StartActivity(i);
        }


        /// <summary>
        /// Divides by the screen density and truncates: 1000 px at density 2.75 is 363.6 and
        /// returns 363.
        /// </summary>
        int ConvertPixelsToDp(float pixelValue)
        {
            int dp = (int)((pixelValue) / Resources.DisplayMetrics.Density);
            return dp;
        }

        /// <summary>
        /// On a left swipe, and only while the drawer is closed, shows the student gallery and
        /// gives the options block a fixed 500 px width, right aligned below HSV1.
        /// </summary>
        public void GestureLeft()
        {
            try
            {
                if (!nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    LinearLayout stuoption = FindViewById<LinearLayout>(Resource.Id.stuOption);
                    myGallery.Visibility = ViewStates.Visible;
                    stuname.SetSingleLine(true);
                    RelativeLayout.LayoutParams llp1 = new RelativeLayout.LayoutParams(500, ViewGroup.LayoutParams.WrapContent);
                    llp1.AddRule(LayoutRules.Below, Resource.Id.HSV1);
                    llp1.AddRule(LayoutRules.AlignParentRight);
                    stuoption.LayoutParameters = llp1;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Every touch passes through the gesture detector before normal dispatch, so swipes are
        /// seen even over child views that consume the touch. When the detector is missing it is
        /// only created here, and the event that created it is not fed to it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            try
            {
                if (_gestureDetector != null)
                    _gestureDetector.OnTouchEvent(ev);
                else if (_gestureListener != null)
                    _gestureDetector = new Android.Views.GestureDetector(this, _gestureListener);
                else
                {
                    _gestureListener = new GestureListener();
                    _gestureDetector = new Android.Views.GestureDetector(this, _gestureListener);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return base.DispatchTouchEvent(ev);

        }
        /// <summary>
        /// Toggles the student gallery, but only with two or more students. Opening narrows the
        /// options block to 500 px and forces a single-line name; closing restores wrap-content
        /// width and a multi-line name.
        /// </summary>
        [Java.Interop.Export("resizeImageselect")]
        public void resizeImageselect(View v)
        {
            try
            {
                LinearLayout stuoption = FindViewById<LinearLayout>(Resource.Id.stuOption);
                if (CyteRix.cyteRix().getStudents().Length > 1)
                {
                    if (myGallery.Visibility == ViewStates.Gone)
                    {
                        myGallery.Visibility = ViewStates.Visible;
                        stuname.SetSingleLine(true);
                        RelativeLayout.LayoutParams llp1 = new RelativeLayout.LayoutParams(500, ViewGroup.LayoutParams.WrapContent);
                        llp1.AddRule(LayoutRules.Below, Resource.Id.HSV1);
                        llp1.AddRule(LayoutRules.AlignParentRight);
                        stuoption.LayoutParameters = llp1;
                    }
                    else
                    {
                        myGallery.Visibility = ViewStates.Gone;
                        stuname.SetSingleLine(false);
                        RelativeLayout.LayoutParams llp1 = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        llp1.AddRule(LayoutRules.Below, Resource.Id.HSV1);
                        llp1.AddRule(LayoutRules.AlignParentRight);
                        stuoption.LayoutParameters = llp1;
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {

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
        /// Navigates by the clicked view's Tag, but only while the drawer is open. "Newsfeed" opens
        /// announcements at index 4, "0" to "2" open them at that index, and "directory",
        /// "LinksAndFiles" and "Homework" open their own screens. The drawer is then closed unless
        /// something threw.
        /// </summary>
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                reusables.TimerReset(this);
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    string Destination = v.Tag.ToString();
                    if (Destination.Equals("Newsfeed"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                    }
                    else if (Destination.Equals("0"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                    }
                    else if (Destination.Equals("1"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                    }
                    else if (Destination.Equals("2"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                    }
                    else if (Destination.Equals("directory"))
                    {
                        reusables.navigate(this, "Directory", null, 0);
                    }
                    else if (Destination.Equals("LinksAndFiles"))
                    {
                        reusables.navigate(this, "LinksAndFiles", null, 0);
                    }
                    else if (Destination.Equals("Homework"))
                    {
                        reusables.navigate(this, "Homework", null, 0);
                    }
                }
                nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }



        /// <summary>
        /// Rebuilds the student header and gallery from CyteRix.cyteRix().getStudents(), then
        /// requests restriction permissions for the current student. Images are looked up in
        /// reusables.DirStudentImgs by GUID and student ID, and getImageStudentId runs only on a
        /// miss, so each student's picture is fetched once per cache.
        /// </summary>
        private void updateStudent()
        {
            try
            {
                var students = CyteRix.cyteRix().getStudents();
                int counter = 0;
                // With fewer than two students there is nobody to switch to, so the gallery strip
                // is made Invisible; it still keeps its layout space.
                if (students.Length < 2)
                {
                    RelativeLayout gall = (RelativeLayout)FindViewById(Resource.Id.HSV1);
                    gall.Visibility = ViewStates.Invisible;
                }
                myGallery.RemoveAllViews();
                if (reusables.DirStudentImgs == null)
                    reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                foreach (StudentInfo student in students)
                {
                    Bitmap _studentImage = null;
                    var itms = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (itms.Length != 0)
                    {
                        _studentImage = itms[0].IMG;
                    }
                    else
                    {
                        _studentImage = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG g = new reusables.GUID_IMG();
                        g.IMG = _studentImage; g.ID = student.StudentID; g.GUID = student.Guid;

                        reusables.DirStudentImgs.Add(g);
                    }


                    // The student at lastSeenStu becomes current and fills the header, and every
                    // other student goes into the gallery tagged with its list index. With three
                    // students and lastSeenStu 1, students 0 and 2 appear as thumbnails tagged 0
                    // and 2.
                    if (reusables.lastSeenStu == counter)
                    {
                        CyteRix.cyteRix().student.studentInfo = students[reusables.lastSeenStu];
                        BitmapDrawable bitmapDrawable = new BitmapDrawable(Resources, _studentImage);
                        stuImage.Background = bitmapDrawable;
                        stuImage.Clickable = true;
                        // Tapping the header picture only closes the drawer if it is open.
                        stuImage.Click += (sender, e) =>
                        {
                            reusables.TimerReset(this);
                            if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                                nav_drawer.CloseDrawers();
                        };
                            stuname.Text = student.FirstName + " " + student.LastName;
                    }
                    else
                    {
                        myGallery.AddView(insertPhotoForClass(_studentImage, student.FirstName + " " + student.LastName, counter));
                        LinearLayout stuoption = FindViewById<LinearLayout>(Resource.Id.stuOption);
                        RelativeLayout.LayoutParams llp1 = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        llp1.AddRule(LayoutRules.AlignParentRight);
                        llp1.AddRule(LayoutRules.Below, Resource.Id.HSV1);
                        stuoption.LayoutParameters = llp1;
                    }
                    counter += 1;
                }
                myGallery.Visibility = ViewStates.Gone;
                // The restriction result drives the next step in downloadComplete; offline, the
                // portfolio list is not requested at all.
                if (Common.isReachable())
                {
                    AdministrativeWebService adminService = new AdministrativeWebService(ServiceTag.RestrictionPermission, this);
                    // An out-of-range lastSeenStu throws here, and the catch below reports it.
                    adminService.downloadRestrictionListPermissions(students[reusables.lastSeenStu].StudentID);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    //not downloaded.
                    reusables.ShowNetworkAlertMessage(this);
                }

                                }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Builds one gallery thumbnail: the student's bitmap as its background, the school icon
        /// drawn over it, and the student's index as its tag. A tap switches the current student
        /// when demographics mode is on or the new-year transition is not enabled; otherwise an
        /// alert says the feature is paused.
        /// </summary>
        public View insertPhotoForClass(Bitmap bm, string name, int tag)
        {
            View view = LayoutInflater.From(Application.Context).Inflate(Resource.Layout.gall_thumb, null);
            try
            {
                BitmapDrawable bitmapDrawable = new BitmapDrawable(Resources, bm);
                view.FindViewById<ImageView>(Resource.Id.imageView1).Background = bitmapDrawable;
                if ((string)(reusables.RegisteredSchool) == "MIS")
                    view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.admin_home_icon);
                else
                    view.FindViewById<ImageView>(Resource.Id.imageView1).SetImageResource(Resource.Drawable.emh);
                view.Tag = tag;
                view.Click += (sender, e) =>
                {
                    reusables.TimerReset(this);
                    // Comparing "NewYearTransitionEnabled == true" with false means the flag is
                    // anything but true.
                    if ((reusables.isDemographics) || ((CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled == true) == false))
                    {

                        // Clearing the cached student data before updateStudent makes the
                        // restriction callback load the portfolio for the newly chosen student
                        // instead of reusing the previous student's sections.
                        reusables.lastSeenStu = tag;
                        tabName.Text = "E-Portfolio";
                        CyteRix.cyteRix().student.sections = null;
                        CyteRix.cyteRix().student.withdrawnCourses = null;
                        CyteRix.cyteRix().student.studentGrades = null;
                        CyteRix.cyteRix().student.periodAttendance = null;
                        CyteRix.cyteRix().student.attendance = null;
                        myGallery.RemoveAllViews();
                        updateStudent();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowErrorMessage(this, "Alert", ("This feature is temporarily unavailable. It will be re-enabled once your school has completed its scheduling process."));
                    }
                };

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }

        /// <summary>
        /// Fills the drawer's student row from the same image cache updateStudent uses, tagging
        /// each thumbnail with its index; the base class's insertPhoto builds each view in "Menu"
        /// mode.
        /// </summary>
        public void studentMenu()
        {
            try
            {
                var students1 = CyteRix.cyteRix().students.Length;
                var students = CyteRix.cyteRix().getStudents();
                int counter = 0;
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Bitmap _studentImage = null;
                    if (reusables.DirStudentImgs == null)
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    var itms = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (itms.Length != 0)
                    {
                        _studentImage = itms[0].IMG;
                    }
                    else
                    {
                        _studentImage = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG g = new reusables.GUID_IMG();
                        g.IMG = _studentImage; g.ID = student.StudentID; g.GUID = student.Guid;

                        reusables.DirStudentImgs.Add(g);
                    }
                    myGallerymenu.AddView(insertPhoto(_studentImage, student.FirstName, counter, "Menu", nav_drawer));
                    counter += 1;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        #region Navigation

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
        /// Toggles the More menu between Visible and Invisible, and renames the tab to "More"
        /// either way.
        /// </summary>
        [Java.Interop.Export("openMoremenu")]
        public void openMoremenu(View v)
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

        /// <summary>
        /// Offline, it only hides the overlay and shows a network alert. Online, it hides the rb
        /// view and the More menu, makes the student at lastSeenStu current, ticks the radio button
        /// with id demobtn_ref if one is found, and starts the demographics download.
        /// </summary>
        [Java.Interop.Export("openDemo")]
        public void openDemo(View v)
        {
            if (Common.isReachable())
            {
                try
                {
                    var _students = CyteRix.cyteRix().getStudents();
                    FindViewById(Resource.Id.rb).Visibility = ViewStates.Gone;
                    mMenu.Visibility = ViewStates.Invisible;
                    CyteRix.cyteRix().student.studentInfo = _students[reusables.lastSeenStu];

                    StudentsService _ss = new StudentsService(ServiceTag.Demogrphics, this);
                    rb = FindViewById<RadioButton>(demobtn_ref);
                    if (rb != null)
                        rb.Checked = true;

                    _ss.downloadStudentDemoGraphics();
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            }
            else
            {
                progressBar.Visibility = ViewStates.Gone;
                //if not downloaded
                reusables.ShowNetworkAlertMessage(this);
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


        #endregion

        /// <summary>
        /// Handles service results by tag. RestrictionPermission chooses between a restriction
        /// message and a portfolio request, PortfolioDocumentsService fills the list,
        /// SchoolFilesDownloadFile_Portfolio saves and opens a downloaded file, and Login runs the
        /// base check. Any other tag only resets the timer and the list.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                // The list is reset on every callback except the file-download and login ones, so
                // the shown items stay available to openpopup after a download.
                if (tag != ServiceTag.SchoolFilesDownloadFile_Portfolio && tag != ServiceTag.Login)
                    portfolioDocumentsResultSetList = new List<GetPortfolioDocumentsResultSet>();
                if (tag == ServiceTag.RestrictionPermission)
                {
                    // Null sections mean a fresh load, since OnStart and student switches clear
                    // them. Otherwise the call is re-run with StudentSections, which no branch
                    // below handles, so only the list reset above happens.
                    if (CyteRix.cyteRix().student.sections == null)
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        // EPortfolioPermission "Y" blocks the portfolio: the list shows one
                        // restriction row, with the server's custom message when present and a
                        // fixed fallback text otherwise.
                        if (CyteRix.cyteRix().restrictionListInfo != null && CyteRix.cyteRix().restrictionListInfo.EPortfolioPermission == "Y")
                        {
                            if (CyteRix.cyteRix().restrictionListInfo.CustomMessage != null)
                            {
                                List<string> ls = new List<string>();
                                ls.Add(CyteRix.cyteRix().restrictionListInfo.CustomMessage);
                                lst_Portfolio.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", ls);
                            }
                            else
                            {
                                List<string> ls = new List<string>();
                                ls.Add("Your account has been restricted. Please contact your school’s administration for more information.");
                                lst_Portfolio.Adapter = new general_adapter_1(this, reusables.lastSeenStu, "RESTRICTION-LIST", ls);
                            }
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        else if (Common.isReachable())
                        {
                            ELockerWebService eLockerService = new ELockerWebService(ServiceTag.PortfolioDocumentsService, this);
                            eLockerService.downloadPortfolioDocuments();
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            //if not downloaded
                            reusables.ShowNetworkAlertMessage(this);
                        }
                    }
                    else
                    {
                        downloadComplete(ServiceTag.StudentSections);
                    }
                }
                else if (tag == ServiceTag.PortfolioDocumentsService)
                {
                    // Copies every returned document, then keeps only those whose ID matches the
                    // current student, so 5 results with 2 for this student leave 2 rows. An empty
                    // result or an empty filtered list shows the "no-data" adapter instead.
                    if (CyteRix.cyteRix().getPortfolioDocumentsResultSet.Length > 0)
                    {
                        portfolioDocumentsResultSetList.AddRange(CyteRix.cyteRix().getPortfolioDocumentsResultSet);
                        portfolioDocumentsResultSetList = portfolioDocumentsResultSetList.Where(obj => obj.ID == CyteRix.cyteRix().student.studentInfo.StudentID).ToList();
                        if (portfolioDocumentsResultSetList.Count != 0)
                        {
                            lst_Portfolio.Adapter = new ParentPlus_Android.Adapter.E_PortfolioAdapter(this, portfolioDocumentsResultSetList, "E-Portfolio");
                            // Detaching before attaching keeps exactly one item-click handler
                            // across repeated callbacks.
                            lst_Portfolio.ItemClick -= Lst_Portfolio_ItemClick;
                            lst_Portfolio.ItemClick += Lst_Portfolio_ItemClick;
                        }
                        else
                        {
                            lst_Portfolio.Adapter = new ParentPlus_Android.Adapter.E_PortfolioAdapter(this, portfolioDocumentsResultSetList, "no-data");
                        }

                    }
                    else
                    {
                        lst_Portfolio.Adapter = new ParentPlus_Android.Adapter.E_PortfolioAdapter(this, portfolioDocumentsResultSetList, "no-data");

                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (tag == ServiceTag.SchoolFilesDownloadFile_Portfolio)
                    {
                        try
                        {
                            // The file's metadata and bytes are read from the shared student
                            // object.
                            SectionClassFileInfo data = CyteRix.cyteRix().student.SectionFileInfo;
                            byte[] bytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                            linkClicked = false;
                            // A null path means the storage name resolved outside the external
                            // files folder; it is handled the same way as an empty download.
                            string path = ResolveStoragePath(GetExternalFilesDir(null).AbsolutePath, data.StorageFileName);

                            if (bytes.Length == 0 || path == null)
                            {
                                // This looks the row up by its tag, which openpopup sets to the
                                // storage file name. The row is updated only while the popup built
                                // for this file is still the current popupWindow_layout.
                                View view = popupWindow_layout.FindViewWithTag(data.StorageFileName) as RelativeLayout;
                                if (view != null)
                                {
                                    view.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "yet to download";
                                    view.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Gone;
                                }
                                reusables.FileRef fileRef = new reusables.FileRef();
                                fileRef.downloading = false;
                                fileRef.found = false;
                                fileRef.StorageFileName = data.StorageFileName;
                                // Marking the entry neither downloading nor found lets a later tap
                                // start the download again.
                                updateStorageFileRef(fileRef);
                                socketError(data.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                            }
                            else
                            {
                                reusables.FileRef fileRef = new reusables.FileRef();
                                fileRef.downloading = false; fileRef.found = true; fileRef.StorageFileName = data.StorageFileName;
                                updateStorageFileRef(fileRef);
                                // Writing overwrites any older copy at that path; openFile then
                                // opens the file and flips its popup row to Found.
                                System.IO.File.WriteAllBytes(path, bytes);
                                openFile(data.StorageFileName);

                            }
                        }
                        catch (Exception ex)
                        {
                            if (progressBar != null)
                                progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Error", ex.ToString());
                        }

                    }
                    else if (tag == ServiceTag.Login)
                    {
                        checkforfourparameters(this);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The tapped position indexes portfolioDocumentsResultSetList directly, so the adapter
        /// must keep that list's order.
        /// </summary>
        private void Lst_Portfolio_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            openpopup(e.Position);
            reusables.TimerReset(this);
        }

        /// <summary>
        /// Shows a full-screen details popup for one document, with a single file row whose status
        /// text (Found, downloading, yet to download) records the download state and decides what a
        /// tap does. With an empty list it instead refills the list from the last service result
        /// for the current student and shows nothing. A call while a popup is flagged open shows
        /// nothing and clears the flag.
        /// </summary>
        public void openpopup(int position_Popup)
        {
            try
            {
                if (popupOpened == false)
                {
                    progressBar.Visibility = ViewStates.Visible;

                    if (portfolioDocumentsResultSetList.Count > 0)
                    {
                        linkClicked = false;
                        popupOpened = true;
                        currentFiles = new List<string>();
                        reusables.TimerReset(this);
                        LayoutInflater layoutInflate = (LayoutInflater)GetSystemService(LayoutInflaterService);
                        RelativeLayout popup = (RelativeLayout)layoutInflate.Inflate(Resource.Layout.popup_portfolio_item_details, null);
                        popupWindow_layout = popup;
                        if (reusables.StorageFilesRef == null)
                            reusables.StorageFilesRef = new List<reusables.FileRef>();
                        popup.FindViewById<TextView>(Resource.Id.txtStatus).Text = portfolioDocumentsResultSetList[position_Popup].Description;
                        popup.FindViewById<TextView>(Resource.Id.txtBehaviorName).Text = portfolioDocumentsResultSetList[position_Popup].Remarks;
                        popup.FindViewById<TextView>(Resource.Id.txtSubject).Text = portfolioDocumentsResultSetList[position_Popup].PortfolioCategoryName;
                        // The invariant culture keeps the digits and separators of the
                        // month-day-year date the same whatever the device locale.
                        DateTime myDate = portfolioDocumentsResultSetList[position_Popup].DocumentDate.Date;
                        string date1 = myDate.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                        popup.FindViewById<TextView>(Resource.Id.txtDate).Text = date1.ToString();
                        LinearLayout l_popup = popup.FindViewById<LinearLayout>(Resource.Id.linkslayout);
                        GetPortfolioDocumentsResultSet datalog = portfolioDocumentsResultSetList[position_Popup];
                        // Count() on the file name counts its characters, so any non-empty name
                        // adds the file row; a null name throws and the catch reports it.
                        if (datalog.FileName.Count() > 0)
                        {
                            l_popup.Visibility = ViewStates.Visible;
                            currentFiles.Add(datalog.StorageFileName);
                            RelativeLayout l_item = (RelativeLayout)layoutInflate.Inflate(Resource.Layout.log_schoolfileitem, null);
                            l_item.FindViewById<WebView>(Resource.Id.webView1).LoadUrl("file:///android_asset/loading_img.html");
                            // The row's tag is the storage file name; downloadComplete and
                            // openFile find the row again by it.
                            l_item.Tag = datalog.StorageFileName;
                            l_item.FindViewById<TextView>(Resource.Id.txtfilepotfolio).Text = datalog.FileName;
                            // The click handler reads the storage name and path back from these
                            // TextViews rather than from datalog.
                            l_item.FindViewById<TextView>(Resource.Id.txtstoragename).Text = datalog.StorageFileName;
                            l_item.FindViewById<TextView>(Resource.Id.txtstoragepath).Text = datalog.StorageFilePath;
                            Java.IO.File dir = GetExternalFilesDir(null);
                            string path = dir.AbsolutePath;
                            // The first status comes from the disk, then from the shared download
                            // list: a file already on disk is Found, one still being fetched is
                            // downloading, and anything else is yet to download and recorded that
                            // way.
                            string existingPath = ResolveStoragePath(path, datalog.StorageFileName);
                            if (existingPath != null && System.IO.File.Exists(existingPath))
                            {
                                reusables.FileRef fileRef = new reusables.FileRef();
                                fileRef.downloading = false;
                                fileRef.found = true;
                                fileRef.StorageFileName = datalog.StorageFileName;
                                updateStorageFileRef(fileRef);
                                l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "Found";
                            }
                            else if (StorageFileStatus(datalog.StorageFileName) == true)
                            {
                                l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "downloading";
                                l_item.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Visible;
                            }
                            else
                            {

                                reusables.FileRef fileRef = new reusables.FileRef();
                                fileRef.downloading = false;
                                fileRef.found = false;
                                fileRef.StorageFileName = datalog.StorageFileName;
                                updateStorageFileRef(fileRef);

                                l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "yet to download";
                            }
                            if ((string)(reusables.RegisteredSchool) == "MIS")
                                l_item.FindViewById<ImageView>(Resource.Id.imgFileIcon).SetBackgroundResource(Resource.Drawable.admin_cloud_download_icon);
                            else
                                l_item.FindViewById<ImageView>(Resource.Id.imgFileIcon).SetBackgroundResource(Resource.Drawable.mpp_cloud_download_icon);

                            l_item.Click += delegate
                            {
                                reusables.TimerReset(this);
                                // linkClicked blocks a second tap until this one has set up its
                                // dialog or download; each status branch clears it again.
                                if (linkClicked == false)
                                {
                                    linkClicked = true;
                                    string getfile = l_item.FindViewById<TextView>(Resource.Id.txtstoragename).Text;
                                    string getPath = l_item.FindViewById<TextView>(Resource.Id.txtstoragepath).Text;
                                    if (l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text == "Found")
                                    {
                                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                                        builder.SetMessage("There is already a file with the same name in this device.");
                                        builder.SetCancelable(true);
                                        // Open Existing File opens the copy already on disk;
                                        // Download Again deletes it and starts a fresh download
                                        // that returns through the same callback as a first
                                        // download.
                                        builder.SetPositiveButton("Open Existing File", delegate
                                        {
                                            openFile(getfile);
                                        });
                                        builder.SetNegativeButton("Download Again", delegate
                                        {
                                            reusables.FileRef fileRef1 = new reusables.FileRef();
                                            fileRef1.downloading = true;
                                            fileRef1.found = false;
                                            fileRef1.StorageFileName = getfile;
                                            updateStorageFileRef(fileRef1);
                                            string deletePath = ResolveStoragePath(path, getfile);
                                            if (deletePath != null)
                                                System.IO.File.Delete(deletePath);
                                            l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "downloading";
                                            l_item.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Visible;
                                            CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                            if (Common.isReachable())
                                            {
                                                SchoolLinksAndFilesService schoolFileService = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile_Portfolio, this);
                                                schoolFileService.DownloadFilesForEPortfolio(getfile,getPath);

                                            }
                                            else
                                            {
                                                progressBar.Visibility = ViewStates.Gone;
                                                //not downloaded.
                                                reusables.ShowNetworkAlertMessage(this);
                                            }
                                        });
                                        builder.Show();
                                        linkClicked = false;
                                    }
                                    else if (l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text == "downloading")
                                    {
                                        linkClicked = false;
                                    }
                                    else if (l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text == "yet to download")
                                    {
                                        // The entry is marked downloading before the request, so
                                        // reopening the popup meanwhile shows the row as
                                        // downloading. Offline, the entry and the row go back to
                                        // yet to download.
                                        reusables.FileRef fileRef1 = new reusables.FileRef();
                                        fileRef1.downloading = true;
                                        fileRef1.found = false;
                                        fileRef1.StorageFileName = getfile;
                                        updateStorageFileRef(fileRef1);
                                        l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "downloading";
                                        l_item.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Visible;
                                        CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                        if (Common.isReachable())
                                        {
                                            SchoolLinksAndFilesService schoolFileService = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile_Portfolio, this);
                                            schoolFileService.DownloadFilesForEPortfolio(getfile,getPath);
                                        }
                                        else
                                        {
                                            fileRef1.downloading = false;
                                            updateStorageFileRef(fileRef1);
                                            l_item.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "yet to download";
                                            l_item.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Gone;
                                            progressBar.Visibility = ViewStates.Gone;
                                            //not downloaded.
                                            reusables.ShowNetworkAlertMessage(this);
                                        }
                                        linkClicked = false;
                                    }
                                }
                            };
                            l_popup.AddView(l_item);
                        }
                        else
                        {
                            l_popup.Visibility = ViewStates.Gone;
                        }

                        LinearLayout dynamicLayout = popup.FindViewById<LinearLayout>(Resource.Id.itemlayout);

                        // A focusable PopupWindow that fills the screen; its close button clears
                        // popupOpened so the next tap can open another.
                        var pwindo = new PopupWindow(popup, WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.MatchParent, true);
                        pwindo.ShowAtLocation(popup, GravityFlags.Center, 0, 0);

                        popup.FindViewById<Button>(Resource.Id.button).Click += delegate
                        {
                            popupOpened = false;
                            reusables.LinkedFilerefNumber = -1;
                            pwindo.Dismiss();
                            reusables.TimerReset(this);
                        };
                    }
                    else if (CyteRix.cyteRix().getPortfolioDocumentsResultSet.Length > 0)
                    {
                        portfolioDocumentsResultSetList.AddRange(CyteRix.cyteRix().getPortfolioDocumentsResultSet);
                        portfolioDocumentsResultSetList = portfolioDocumentsResultSetList.Where(obj => obj.ID == CyteRix.cyteRix().student.studentInfo.StudentID).ToList();
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                popupOpened = false;
            }
        }

        public void openFile(string filename)
        {
            try
            {
                // Contains is a substring test, so a name matches any current entry that contains
                // it.
                if (currentFiles != null && currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename)) != null)
                {
                    if (popupWindow_layout != null)
                    {
                        View view = popupWindow_layout.FindViewWithTag(filename) as RelativeLayout;
                        view.FindViewById<TextView>(Resource.Id.txtFileStatus).Text = "Found";
                        view.FindViewById<RelativeLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Gone;
                    }
                    Java.IO.File dir = GetExternalFilesDir(null);
                    string path = dir.AbsolutePath;
                    string fullPath = ResolveStoragePath(path, filename);
                    // A name that resolves outside the external files folder is not opened.
                    if (fullPath == null)
                        return;
                    Java.IO.File file = new Java.IO.File(fullPath);
                    Intent intent = new Intent(Intent.ActionView);

                    String mimeType = "application/*";

                    // Takes the text after the last dot and lower-cases it, so "Report.PDF" gives
                    // "pdf". A name with no dot gives the whole name, which falls to the default
                    // case.
                    switch (filename.Substring(filename.LastIndexOf(".") + 1).ToLower())
                    {
                        case "zip":
                            mimeType = "application/zip";
                            break;
                        case "gif":
                        case "jpg":
                        case "jpeg":
                        case "png":
                            mimeType = "image/*";
                            break;
                        case "txt":
                        case "rtf":
                        case "cfg":
                        case "csv":
                        case "conf":
                        case "rc":

                            mimeType = "text/plain";
                            break;
                        case "htm":
                        case "html":
                            mimeType = "text/html";
                            break;
                        case "pdf":
                            mimeType = "application/pdf";
                            break;
                        default:
                            mimeType = "application/*";
                            break;

                    }

                    Android.Net.Uri uri;
                    if (Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.N)
                    {
                        uri = Android.Net.Uri.FromFile(file);
                    }
                    else
                    {
                        uri = FileProvider.GetUriForFile(this, PackageName + ".fileprovider", file);
                    }
                    intent.SetDataAndType(uri, mimeType);
                    // GrantReadUriPermission lets the viewer read the content URI; NoHistory keeps
                    // the viewer out of the back stack once the user leaves it.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NoHistory);
                    this.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
           
        }
        /// <summary>
        /// Returns the full path of the storage file under baseDir, or null when the normalised
        /// path escapes it. The name is appended with no separator added, and GetFullPath collapses
        /// ".." parts before the prefix test. With baseDir "/data/files", "/a.pdf" gives
        /// "/data/files/a.pdf", while "/../a.pdf" gives "/data/a.pdf" and returns null.
        /// </summary>
        private string ResolveStoragePath(string baseDir, string storageFileName)
        {
            // The trailing separator stops a sibling folder such as "/data/files2" from passing
            // the prefix test for "/data/files".
            string basePath = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(baseDir + storageFileName);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) ? fullPath : null;
        }

        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Behaves like error(); the overload below shows the given text instead of the generic
        /// one.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// downloadComplete uses this to report a failed file download by name.
        /// </summary>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", msg);
        }

        /// <summary>
        /// Returning true marks the item as selected; the drawer is looked up again by id rather
        /// than read from nav_drawer.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.drawer_layout).CloseDrawer((int)GravityFlags.Start);
            return true;
        }

    }
}
