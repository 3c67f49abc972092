using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Media;
using System.IO;
using System.Reflection;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.Design.Widget;
using Android.Webkit;
using VelbeTix;
using ParentPlus_Android.Adapter;
using Android.Text;
using Android.Text.Style;
using ParentPlus_Android.Activities;
using Java.Interop;
namespace ParentPlus_Android
{
    /// <summary>
    /// Locked to portrait. Because ConfigurationChanges lists keyboard-hidden and orientation
    /// changes, Android does not recreate the activity for those changes, so fields such as
    /// popupOpened, RowID and an open popup keep their values.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SchoolAnnouncements : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// This single list view serves every tab and the newsfeed view. Each switch assigns a new
        /// general_adapter_1 to its Adapter, with a mode string that names the data set, instead of
        /// changing the items in place.
        /// </summary>
        ListView _Announcements;
        LinearLayout myGallerymenu;
        /// <summary>
        /// The same list instance is passed to every adapter this activity creates. noInfoDisplay
        /// fills it with a message, and nothing here clears it before a later adapter receives it.
        /// </summary>
        public List<string> DisplineDetail;
        Button _announcebtn, _alertbtn, _notifbtn;
        /// <summary>
        /// Both colours are parsed once per instance from resource strings, through the application
        /// context, because field initialisers run before OnCreate. Of the three tab buttons, the
        /// selected one gets _white as its background and the others get _blue.
        /// </summary>
        Android.Graphics.Color _blue = Android.Graphics.Color.ParseColor(Application.Context.GetString(Resource.Color.background_blue));
        Android.Graphics.Color _white = Android.Graphics.Color.ParseColor(Application.Context.GetString(Resource.Color.logoutcolor));
        /// <summary>
        /// Screen mode taken from the intent extra: 0 shows announcements, 1 alerts, 2
        /// notifications and 4 the combined newsfeed with the tab buttons hidden. OnCreate may
        /// change 0 to 1 when announcements are not permitted.
        /// </summary>
        public int fromAnnounce;
        String Title, description;
        /// <summary>
        /// Filled by openExtraDetails for the tapped item and read later by openpopup. When the
        /// link details must be downloaded first, the popup is built only after downloadComplete,
        /// so these values have to stay untouched between the two calls.
        /// </summary>
        NotificationAlertFilesInfo[] FilestoShow;
        /// <summary>
        /// Storage names of the attachments in the popup now on screen, rebuilt each time a popup
        /// opens. openFile opens a file only if its name matches one of these, so a download that
        /// finishes after the popup has changed does not start a viewer.
        /// </summary>
        List<string> currentFiles;
        /// <summary>
        /// Link details for the item in the open popup. They come from the cache or from the detail
        /// download, and openpopup reads from and links from them.
        /// </summary>
        reusables.LinksInfo linksInfo;
        /// <summary>
        /// Holds the tapped item's id between the request sent by openExtraDetails and the
        /// downloadComplete callback, which stores the cached link details under this id.
        /// </summary>
        int RowID;
        /// <summary>
        /// popupOpened stops a second popup from stacking on the first. linkClicked ignores
        /// attachment taps while one tap is still being handled.
        /// </summary>
        bool popupOpened, linkClicked;
        /// <summary>
        /// Root view of the open popup. downloadComplete and openFile look up an attachment row in
        /// it by tag, which is the row's storage file name, to update its status text and spinner.
        /// </summary>
        RelativeLayout popupWindow_layout;
        ScrollView scView;
        /// <summary>
        /// Built in OnCreate only for mode 4, from the permitted modules, and used both as the
        /// header text and to pick the adapter mode through substring checks.
        /// </summary>
        string newsFeedText = "";
        /// <summary>
        /// Full-screen loading overlay. It is shown when a detail or tab load starts and is hidden
        /// on every completion and error path seen in this activity.
        /// </summary>
        LinearLayout progressBar;
        private Android.Support.V4.Widget.DrawerLayout nav_drawer;
        private ExpandableListView nav_expandableList;
        private LeftMenuAdapter menuAdapter;
        /// <summary>
        /// Set just before each write of the "frompage" key to the "AppData" preferences in the
        /// menu handlers, and not read anywhere else in this class.
        /// </summary>
        ISharedPreferences preference;
        /// <summary>
        /// Builds the screen in one pass: it reads the mode, sets up the drawer and its menu,
        /// applies the module permissions to the tab buttons and the mode, binds the list adapter
        /// for the chosen data set, and fills the header counts and the student avatars. Any
        /// exception is logged and leaves the screen as far as it got.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // A window feature must be requested before content is added to the window, so
                // this has to stay ahead of SetContentView.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                // Create your application here
                fromAnnounce = Intent.GetIntExtra("fromAnnoucements", 0);
                SetContentView(Resource.Layout.SchoolAnnouncements);
                DisplineDetail = new List<string>();
                myGallerymenu = FindViewById<LinearLayout>(Resource.Id.myGallerymenu);
                progressBar = FindViewById<LinearLayout>(Resource.Id.loading_dialog);
                // The overlay starts hidden and is shown only while a detail or tab load is
                // running.
                progressBar.Visibility = ViewStates.Gone;





                FindViewById<ImageView>(Resource.Id.logo).SetImageResource(Resource.Drawable.trans_placeholder);
                scView = FindViewById<ScrollView>(Resource.Id.scrollView1);

                var menuButton = FindViewById(Resource.Id.menu_img);




                nav_drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.left);
                // No toolbar is passed, so the toggle only listens to the drawer's open and close
                // events. SyncState aligns it with the drawer's current state.
                var drawerToggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.drawer_open, Resource.String.drawer_close);
                nav_drawer.AddDrawerListener(drawerToggle);
                drawerToggle.SyncState();
                // This finds the same loading overlay already assigned above, so progressBar is
                // unchanged.
                progressBar = FindViewById<LinearLayout>(Resource.Id.loading_dialog);
                menuButton.Click += (sender, e) =>
                {
                    // Collapsing the last expanded group before the drawer opens or closes means
                    // it always reopens with every group folded. lastExpandedPosition stays at -1
                    // until a group has been clicked.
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
                    // Like most handlers in this activity, this restarts the shared reusables
                    // timer on user interaction.
                    reusables.TimerReset(this);
                };

                nav_expandableList = (ExpandableListView)FindViewById(Resource.Id.nav_expandablelist);
                NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
                navigationView.SetNavigationItemSelectedListener(this);
                reusables.PrepareLeftMenuData();
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing each handler before adding it keeps exactly one subscription, even if
                // this setup runs again on the same list view.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;


                //To Check the Menu Option Permission
                reusables.menuPermissions(this);

                // During the new-year transition, menu groups 3 and 1 are hidden. A ShrtCutImg of
                // 0 is changed to -1 so that the block below also keeps group 1 hidden. If
                // ShrtCutImg holds any other value, that block makes group 1 visible again with
                // the shortcut's name and image.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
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
                FindViewById<ImageView>(Resource.Id.logo).SetImageResource(Resource.Drawable.trans_placeholder);
                // A value of -1 means there is no shortcut. Any other value turns group 1 into the
                // shortcut entry, with the name and image stored in reusables.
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

                _announcebtn = FindViewById<Button>(Resource.Id.announcementbtn);
                _alertbtn = FindViewById<Button>(Resource.Id.alertbtn);
                _notifbtn = FindViewById<Button>(Resource.Id.notifbtn);
                // A dashboard entry for the module with Permission "N" hides both the alerts and
                // notifications tabs. Otherwise, in mode 4, the newsfeed header starts with the
                // alerts part.
                if (CyteRix.cyteRix().DashBoardInfo.Where(r => r.ModuleName == "PARENTNOTIFICATIONSANDALERTS" && r.Permission == "N").Count() > 0)
                {
                    _alertbtn.Visibility = ViewStates.Gone;
                    _notifbtn.Visibility = ViewStates.Gone;
                }
                else
                {
                    if (fromAnnounce == 4)
                    {
                        newsFeedText = "Notifications and Alerts";
                    }
                }
                // When announcements are denied, their tab is hidden and the default mode 0 moves
                // to 1, so the screen opens on alerts instead. In mode 4 the announcements part is
                // put in front of any alerts part already in the header.
                if (CyteRix.cyteRix().DashBoardInfo.Where(r => r.ModuleName == "PARENTSCHOOLANNOUNCEMENTS" && r.Permission == "N").Count() > 0)
                {
                    _announcebtn.Visibility = ViewStates.Gone;
                    if (fromAnnounce == 0)
                    {
                        fromAnnounce = 1;
                    }
                }
                else
                {
                    if (fromAnnounce == 4)
                    {
                        if (string.IsNullOrEmpty(newsFeedText))
                        {
                            newsFeedText = "School Announcements";
                        }
                        else
                        {
                            newsFeedText = "School Announcements, " + newsFeedText;
                        }
                    }
                }

                _Announcements = FindViewById<ListView>(Resource.Id.announce);

                FindViewById<TextView>(Resource.Id.title).Text = "Newsfeed";




                // Newsfeed mode hides all three tabs whatever the permissions are, and picks the
                // adapter from the header text. For example, with both modules allowed the text is
                // "School Announcements, Notifications and Alerts", which contains both words and
                // gives "All Messages". With announcements denied it is "Notifications and
                // Alerts", which gives "All Alerts". With both denied it stays empty and also
                // falls through to "All Alerts".
                if (fromAnnounce == 4)
                {
                    _alertbtn.Visibility = ViewStates.Gone;
                    _notifbtn.Visibility = ViewStates.Gone;
                    _announcebtn.Visibility = ViewStates.Gone;
                    TextView txt_dynamicheader = (TextView)FindViewById(Resource.Id.dynamicheader);
                    txt_dynamicheader.Visibility = ViewStates.Visible;
                    txt_dynamicheader.Text = newsFeedText;
                    if (newsFeedText.Contains("Announcements") && newsFeedText.Contains("Alerts"))
                    {
                        _Announcements.Adapter = new general_adapter_1(this, 0, "All Messages", DisplineDetail);
                    }
                    else
                    {
                        if (newsFeedText.Contains("Announcements"))
                        {
                            // A null collection and an empty one both lead to the single-line
                            // no-information entry instead of an adapter over the data.
                            if (CyteRix.cyteRix().announcements != null)
                            {
                                if (CyteRix.cyteRix().announcements.Count() == 0)
                                {
                                    noInfoDisplay(GetString(Resource.String.no_display_text));
                                }
                                else
                                {
                                    _Announcements.Adapter = new general_adapter_1(this, 0, "SchoolNotification", DisplineDetail);
                                }
                            }
                            else
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                        }
                        else
                        {
                            _Announcements.Adapter = new general_adapter_1(this, 0, "All Alerts", DisplineDetail);
                        }
                    }
                }
                else
                {
                    // The tab modes use 0, 1 and 2, while ChangeContent uses the tags "1", "2" and
                    // "3" for the same three data sets. The two numbering schemes must be kept
                    // apart when a tab is added.
                    if (fromAnnounce == 0)
                    {
                        if (CyteRix.cyteRix().announcements != null)
                        {
                            if (CyteRix.cyteRix().announcements.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "SchoolNotification", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }
                    else if (fromAnnounce == 1)
                    {
                        // In mode 1 the alerts button gets the white background and blue text that
                        // mark it as selected, and the other two buttons get the unselected blue.
                        _announcebtn.SetBackgroundColor(_blue);
                        _announcebtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _alertbtn.SetBackgroundColor(_white);
                        _alertbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
                        _notifbtn.SetBackgroundColor(_blue);
                        _notifbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));

                        if (CyteRix.cyteRix().alerts != null)
                        {
                            if (CyteRix.cyteRix().alerts.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "Alerts", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }
                    else if (fromAnnounce == 2)
                    {
                        // In mode 2 the notifications button is marked as selected in the same
                        // way, and announcements and alerts are not.
                        _announcebtn.SetBackgroundColor(_blue);
                        _announcebtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _notifbtn.SetBackgroundColor(_white);
                        _notifbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
                        _alertbtn.SetBackgroundColor(_blue);
                        _alertbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        if (CyteRix.cyteRix().notifications != null)
                        {
                            if (CyteRix.cyteRix().notifications.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "Notifications", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }

                }

                // The header counts treat a null collection as zero. They always count
                // notifications and announcements, whatever mode is shown.
                int notifyCount = 0;
                if (CyteRix.cyteRix().notifications != null)
                {
                    notifyCount = CyteRix.cyteRix().notifications.Length;
                }
                int announceCount = 0;
                if (CyteRix.cyteRix().announcements != null)
                {
                    announceCount = CyteRix.cyteRix().announcements.Length;
                }
                FindViewById<TextView>(Resource.Id.txtParent).Text = CyteRix.cyteRix().userContactInfo.UserFullName;
                reusables.parentname = CyteRix.cyteRix().userContactInfo.UserFullName;
                // The "00" format pads to at least two digits: 5 becomes "05", while 123 stays
                // "123".
                FindViewById<TextView>(Resource.Id.notifycnt).Text = notifyCount.ToString("00");
                FindViewById<TextView>(Resource.Id.announcecnt).Text = announceCount.ToString("00");
                menuStudents();

                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                // Any failure during setup is only logged, so the activity stays open with
                // whatever views were configured before the exception.
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Index of the menu group expanded most recently, or -1 before any group click. Both the
        /// group click handler and the menu button use it to collapse that group.
        /// </summary>
        private int lastExpandedPosition = -1;
        /// <summary>
        /// Either toggles a group's submenu or, when the group has no visible children or is not
        /// marked HasSubMenu, closes the drawer and navigates to the screen for that group
        /// position. The handler works on positions, so it depends on the order of
        /// reusables.leftMenuList.
        /// </summary>
        private void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                // Expanding one group first collapses the group that was expanded before, so at
                // most one submenu is open at a time. The tracked position is updated even when
                // the click then collapses the same group.
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }
                lastExpandedPosition = e.GroupPosition;

                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // A group leads straight to a screen when none of its children are visible, or
                    // when it has no submenu at all. Otherwise the else branch expands it and
                    // selects it.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                    {
                        nav_drawer.CloseDrawers();
                        // Positions 0 to 12 map to screens. Position 9 has no case and does
                        // nothing, and position 8 only restarts the timer. Position 4 reopens this
                        // activity in newsfeed mode through the same intent extra that OnCreate
                        // reads.
                        switch (e.GroupPosition)
                        {
                            case 0: reusables.navigate(this, "HomeActivity"); break;
                            case 1:
                                reusables.navigate(this, "ClassActivity");
                                break;
                            case 2: reusables.navigate(this, "SwitchSchoolActivity"); break;
                            case 3:
                                reusables.navigate(this, "Homework");
                                break;
                            case 4: reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4); break;
                            case 5:
                                reusables.TimerReset(this);
                                reusables.navigate(this, "CalendarActivity");
                                break;
                            case 6:
                                // Group 6 can be either Email or Message, depending on its current
                                // Name. Before navigating, both branches write an empty "frompage"
                                // value to the "AppData" preferences.
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    // Apply updates the in-memory preferences at once and writes
                                    // to disk in the background, so a screen started right after
                                    // it reads the new value.
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor = preference.Edit();
                                    editor.PutString("frompage", ""); // Storing string
                                    editor.Apply(); // commit changes
                                    reusables.navigate(this, "OpenEmail");

                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editor = preference.Edit();
                                    editor.PutString("frompage", ""); // Storing string
                                    editor.Apply(); // commit changes
                                    reusables.navigate(this, "OpenMessage");
                                }
                                break;
                            case 7:
                                reusables.navigate(this, "ClassActivity");
                                // Position 7 opens the class screen and sets a shared flag in
                                // reusables that marks the navigation as aimed at progress
                                // reports.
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
                            default: break;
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
                // If an exception occurs, the overlay is hidden first so that it cannot stay on
                // screen after the failure is logged.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles taps on submenu entries. It navigates from the group position and, for groups 6
        /// and 8, from the child position. It collapses the group before navigating and closes the
        /// drawer in every case that does not throw.
        /// </summary>
        private void NavMenu_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            try
            {
                // When the group is not expanded, nothing is navigated and the drawer is still
                // closed below.
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                    switch (e.GroupPosition)
                    {
                        case 0: reusables.navigate(this, "HomeActivity"); break;
                        case 1:
                            reusables.navigate(this, "ClassActivity");
                            break;
                        case 2: reusables.navigate(this, "SwitchSchoolActivity"); break;
                        case 3:
                            reusables.navigate(this, "Homework");
                            break;
                        case 4: reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4); break;
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity");
                            break;
                        case 6:
                            // In group 6, child 0 opens email and child 1 opens messages. Any
                            // other child does nothing apart from closing the drawer.
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", ""); // Storing string
                                editor.Apply(); // commit changes
                                reusables.navigate(this, "OpenEmail");
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", ""); // Storing string
                                editor.Apply(); // commit changes
                                reusables.navigate(this, "OpenMessage");
                            }
                            break;
                        case 7:
                            reusables.navigate(this, "ClassActivity");
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            // In group 8 only child 0 does anything: it opens the portfolio screen
                            // after clearing "frompage".
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editor = preference.Edit();
                                editor.PutString("frompage", ""); // Storing string
                                editor.Apply(); // commit changes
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
                        default: break;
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
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Export makes this method callable from Java, so a layout's android:onClick with this
        /// exact name can call it. The same applies to every Export below, and renaming either side
        /// breaks the link.
        /// </summary>
        [Export("openExtraDetails")]
        public void openExtraDetails(View v)
        {
            try
            {
                // The tapped row's Tag must be a string holding an integer id. A non-numeric tag
                // throws and goes to the catch below.
                string id_str = (string)v.Tag;
                int id = int.Parse(id_str);
                progressBar.Visibility = ViewStates.Visible;
                Title = "";
                description = "";
                // The id is looked up first among announcements, then among alerts and then among
                // notifications, and the first match wins. If nothing matches, Title and
                // description stay empty.
                var temp = CyteRix.cyteRix().announcements.Where(item => item.AnnouncementId == id).FirstOrDefault();
                if (temp != null)
                {
                    FilestoShow = temp.NotificationFiles;
                    Title = temp.Title;
                    description = temp.Description;
                }
                else
                {
                    var temp1 = CyteRix.cyteRix().alerts.Where(item => item.AlertId == id).FirstOrDefault();
                    if (temp1 != null)
                    {
                        FilestoShow = temp1.NotificationFiles;
                        Title = temp1.Title;
                        description = temp1.Description;
                    }
                    else
                    {
                        var temp2 = CyteRix.cyteRix().notifications.Where(item => item.AlertId == id).FirstOrDefault();
                        if (temp2 != null)
                        {
                            FilestoShow = temp2.NotificationFiles;
                            Title = temp2.Title;
                            description = temp2.Description;
                        }
                    }
                }

                // Link details are cached per item id in reusables.LinksInformation, so opening
                // the same item again needs no request.
                if (reusables.LinksInformation == null)
                {
                    reusables.LinksInformation = new List<reusables.LinksInfo>();
                }
                reusables.LinksInfo t_entry = null;
                t_entry = reusables.LinksInformation.Find(r => r.ID == id);
                // On a cache miss the id is saved in RowID, the request is sent with this activity
                // as the callback, and the popup is built later in downloadComplete. With no
                // network the overlay is hidden and only the network alert is shown.
                if (t_entry == null)
                {
                    RowID = id;
                    if (VelbeTix.Common.isReachable())
                    {
                        VelbeTix.CommunicationService service = new VelbeTix.CommunicationService(VelbeTix.ServiceTag.NotificationAlertDetailInfo, this);
                        service.downloadNotificationAlertDetails(id);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                else
                {
                    // On a cache hit the popup opens at once with the cached details.
                    linksInfo = t_entry;
                    openpopup();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                // Clearing the detail data and calling downloadComplete with the detail tag sends
                // the failure down the no-data path, which hides the loading overlay.
                VelbeTix.CyteRix.cyteRix().student.NotificationAlertDetailInfo = null;
                downloadComplete(VelbeTix.ServiceTag.NotificationAlertDetailInfo);
            }
        }
        /// <summary>
        /// The next group of Export methods pass the drawer to shared helpers that are reached
        /// through this class, so that those helpers can close it.
        /// </summary>
        [Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            OpenShortCutmethod(v, nav_drawer);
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
        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }
        /// <summary>
        /// Fills the drawer's gallery with one avatar per student, in the order getStudents returns
        /// them. The position index is passed to insertPhoto.
        /// </summary>
        public void menuStudents()
        {
            try
            {
                StudentInfo[] students = CyteRix.cyteRix().getStudents();
                int count = 0;
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Bitmap bmp = null;
                    if (reusables.DirStudentImgs == null)
                    {
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    }
                    // Images are cached in reusables.DirStudentImgs by both Guid and StudentID. On
                    // a miss, whatever getImageStudentId returns is cached, so it is fetched once
                    // per student across screens.
                    var entries = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (entries.Length > 0)
                    {
                        bmp = entries[0].IMG;
                    }
                    else
                    {
                        bmp = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG entry = new reusables.GUID_IMG();
                        entry.IMG = bmp;
                        entry.ID = student.StudentID;
                        entry.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(entry);
                    }
                    // The gallery is cleared above before any avatar is added, so calling this
                    // again rebuilds the avatars rather than duplicating them.
                    myGallerymenu.AddView(insertPhoto(bmp, student.FirstName, count, "Menu", nav_drawer));
                    count++;

                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Navigates from the tapped view's Tag. "Newsfeed", "0", "1" and "2" reopen this activity
        /// in modes 4, 0, 1 and 2, and the other known tags open their screens. An unknown tag
        /// navigates nowhere but still shows the overlay.
        /// </summary>
        [Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                string resourceType = (string)v.Tag;
                if (resourceType.Equals("Newsfeed"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                }
                else if (resourceType.Equals("0"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                }
                else if (resourceType.Equals("1"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                }
                else if (resourceType.Equals("2"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                }
                else if (resourceType.Equals("directory"))
                {
                    reusables.navigate(this, "Directory");
                }
                else if (resourceType.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles");
                }
                else if (resourceType.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework");
                }
                // The drawer is closed after navigating, in case the tap came from inside it.
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    nav_drawer.CloseDrawers();
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Starts the home screen with the extra "fromClassView" set to true, then finishes this
        /// activity so that back does not return to it.
        /// </summary>
        [Export("gotoHome")]
        public void gotoHome(View v)
        {
            try
            {
                reusables.TimerReset(this);
                Intent i = new Intent(this, typeof(HomeActivity));
                i.SetFlags(ActivityFlags.NewTask);
                i.SetFlags(ActivityFlags.SingleTop);
                i.PutExtra("fromClassView", true);
                i.SetFlags(ActivityFlags.BroughtToFront);
                this.StartActivity(i);
                Finish();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Scrolls the drawer's scroll view to fixed offsets, then hands the drawer to a shared
        /// helper that expands the relevant menu.
        /// </summary>
        [Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {
            scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }
        [Export("OpenEmailMessage")]
        public void OpenEmailMessage(View v)
        {
            scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }
        [Export("openCalendar")]
        public void openCalendar(View v)
        {
            openCalendarMethod(v, nav_drawer);
        }
        [Export("openDashboard")]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }
        [Export("openGroups")]
        public void openGroups(View v)
        {
            openGroupsMethod(v, nav_drawer);
        }

        /// <summary>
        /// Closes the drawer only when it is open on the start side.
        /// </summary>
        public void Closemenu()
        {
            if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
            {
                nav_drawer.CloseDrawers();
            }
        }

        /// <summary>
        /// Switches the tab shown in the list. Tag "1" shows announcements, "2" alerts and "3"
        /// notifications, and each tag recolours the three buttons so that only the chosen one is
        /// white. If the drawer is open, the tap only closes it and the tab stays the same.
        /// </summary>
        [Export("ChangeContent")]
        public void ChangeContent(View v)
        {
            try
            {
                reusables.TimerReset(this);
                string tag = (string)v.Tag;
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    nav_drawer.CloseDrawers();
                }
                else
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // A null or empty collection shows the no-information line instead of an
                    // adapter over the data. An unknown tag changes nothing except briefly showing
                    // the overlay.
                    if (tag.Equals("1"))
                    {
                        _announcebtn.SetBackgroundColor(_white);
                        _announcebtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
                        _alertbtn.SetBackgroundColor(_blue);
                        _alertbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _notifbtn.SetBackgroundColor(_blue);
                        _notifbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        if (VelbeTix.CyteRix.cyteRix().announcements != null)
                        {
                            if (VelbeTix.CyteRix.cyteRix().announcements.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "SchoolNotification", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }
                    else if (tag.Equals("2"))
                    {
                        _announcebtn.SetBackgroundColor(_blue);
                        _announcebtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _alertbtn.SetBackgroundColor(_white);
                        _alertbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
                        _notifbtn.SetBackgroundColor(_blue);
                        _notifbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        if (VelbeTix.CyteRix.cyteRix().alerts != null)
                        {
                            if (VelbeTix.CyteRix.cyteRix().alerts.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "Alerts", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }
                    else if (tag.Equals("3"))
                    {
                        _announcebtn.SetBackgroundColor(_blue);
                        _announcebtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _alertbtn.SetBackgroundColor(_blue);
                        _alertbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.logoutcolor)));
                        _notifbtn.SetBackgroundColor(_white);
                        _notifbtn.SetTextColor(new Color(ContextCompat.GetColor(this, Resource.Color.blue)));
                        if (VelbeTix.CyteRix.cyteRix().notifications != null)
                        {
                            if (VelbeTix.CyteRix.cyteRix().notifications.Count() == 0)
                            {
                                noInfoDisplay(GetString(Resource.String.no_display_text));
                            }
                            else
                            {
                                _Announcements.Adapter = new general_adapter_1(this, 0, "Notifications", DisplineDetail);
                            }
                        }
                        else
                        {
                            noInfoDisplay(GetString(Resource.String.no_display_text));
                        }
                    }
                    // The adapter is built synchronously, so the overlay can be hidden as soon as
                    // the branch ends.
                    progressBar.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Replaces the shared list's contents with the one message and binds it in "NO-INFO" mode,
        /// so the list shows a single informational row.
        /// </summary>
        public void noInfoDisplay(string text)
        {
            try
            {
                DisplineDetail.Clear();
                DisplineDetail.Add(text);
                _Announcements.Adapter = new general_adapter_1(this, 0, "NO-INFO", DisplineDetail);
            }
            catch (Exception ex) { reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name); }
        }
        /// <summary>
        /// Callback for the service requests started in this activity, branching on the tag. Item
        /// details are cached and opened in the popup, downloaded attachment bytes are saved and
        /// opened, and a login result is passed on to BaseActivity. Each branch has its own catch,
        /// so an error in one does not stop the outer logging.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag == VelbeTix.ServiceTag.NotificationAlertDetailInfo)
                {
                    try
                    {
                        bool isValidData = false;
                        // Details count as valid only when the collection is non-null and has at
                        // least one entry. Otherwise only the overlay is hidden and no popup is
                        // shown.
                        if (CyteRix.cyteRix().student.NotificationAlertDetailInfo != null && CyteRix.cyteRix().student.NotificationAlertDetailInfo.Count() > 0)
                        {
                            isValidData = true;
                        }
                        if (isValidData)
                        {
                            // Only entries with a non-empty LinkText become links. For example,
                            // entries titled "From", a link entry and an entry with LinkText ""
                            // give a links array holding just the link entry.
                            var filterDataList = CyteRix.cyteRix().student.NotificationAlertDetailInfo.Where(r => r.LinkText != null && r.LinkText != "").ToArray();
                            reusables.LinksInfo info = new reusables.LinksInfo();
                            info.ID = RowID;
                            info.links = filterDataList;
                            // The sender comes from the Description of the first entry whose Title
                            // is exactly "From". If there is none, info.from stays unset.
                            var temp = CyteRix.cyteRix().student.NotificationAlertDetailInfo.Where(r => r.Title == "From").Select(m => m.Description);
                            if (temp != null && temp.Any())
                            {
                                info.from = temp.ElementAt(0);
                            }

                            if (reusables.LinksInformation == null)
                            {
                                reusables.LinksInformation = new List<reusables.LinksInfo>();
                            }
                            // The details are stored under RowID, the id saved when the request
                            // was made, and then shown. This relies on RowID not changing while
                            // the request is running.
                            linksInfo = info;
                            reusables.LinksInformation.Add(info);
                            openpopup();
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == VelbeTix.ServiceTag.SchoolFilesDownloadFile)
                {
                    try
                    {
                        // The service leaves the file's metadata and bytes on the shared student
                        // object. The StorageFileName read here is used to find the matching popup
                        // row and to build the target path.
                        SectionClassFileInfo fileobj = CyteRix.cyteRix().student.SectionFileInfo;
                        byte[] file = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        // An empty result or a storage name that is not one plain segment is
                        // treated as a failed download. The row goes back to "yet to download",
                        // its state record is cleared and an error message naming the file is
                        // shown.
                        if (file.Length == 0 || !IsPlainFileName(fileobj.StorageFileName))
                        {
                            // The row is found by its tag, which openpopup set to the storage
                            // name. This lookup needs the popup that made the request to still be
                            // the one held in popupWindow_layout.
                            var removable = (RelativeLayout)popupWindow_layout.FindViewWithTag(fileobj.StorageFileName);
                            removable.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "yet to download";
                            removable.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Gone;
                            reusables.FileRef entry = new reusables.FileRef();
                            entry.downloading = false;
                            entry.found = false;
                            entry.StorageFileName = fileobj.StorageFileName;
                            updateStorageFileRef(entry);
                            socketError(fileobj.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                        }
                        else
                        {
                            // The path joins the external files directory and the storage name
                            // with no separator added. openpopup and openFile build the same
                            // string, so all three must change together.
                            string path = this.GetExternalFilesDir(null).AbsolutePath + fileobj.StorageFileName;
                            reusables.FileRef entry = new reusables.FileRef();
                            entry.downloading = false;
                            entry.found = true;
                            entry.StorageFileName = fileobj.StorageFileName;
                            updateStorageFileRef(entry);
                            // The state record is marked found before the bytes are written.
                            // openFile then updates the row and starts the viewer.
                            File.WriteAllBytes(path, file);
                            openFile(fileobj.StorageFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());
                        reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag == VelbeTix.ServiceTag.Login)
                {
                    // A login result is passed to the shared BaseActivity check together with this
                    // activity.
                    BaseActivity.checkforfourparameters(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// Records an attachment's download state by storage name. Any existing entries with that
        /// name are removed before the new one is added, so each call leaves a single record for
        /// the name.
        /// </summary>
        public void updateStorageFileRef(reusables.FileRef data)
        {
            try
            {
                if (reusables.StorageFilesRef == null)
                {
                    reusables.StorageFilesRef = new List<reusables.FileRef>();
                }
                reusables.StorageFilesRef.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                reusables.StorageFilesRef.Add(data);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns true only when a record for the name exists and is marked downloading. A missing
        /// record and a finished or idle one both give false.
        /// </summary>
        public bool StorageFileStatus(string filename)
        {
            if (reusables.StorageFilesRef == null)
            {
                reusables.StorageFilesRef = new List<reusables.FileRef>();
            }
            // For example, after a tap on "yet to download", a popup reopened while the download
            // is still running finds the record with downloading true and shows the row as
            // "downloading".
            var temp = reusables.StorageFilesRef.Find(r => r.StorageFileName == filename && r.downloading == true);
            if (temp == null)
            {
                return false; //not found this storage info inshortList
            }
            else
            {
                return true;//if found in short list
            }
        }
        /// <summary>
        /// Builds and shows a full-screen popup for the item chosen in openExtraDetails. It shows
        /// the title, description and sender, one row per attachment with its download state, and
        /// one underlined row per link. Whatever happens, the loading overlay is hidden at the end.
        /// </summary>
        public void openpopup()
        {
            try
            {
                // A call made while popupOpened is set shows nothing and only clears the flag, so
                // the call after it will open a popup.
                if (!popupOpened)
                {
                    linkClicked = false;
                    popupOpened = true;
                    // The list of names is rebuilt for each popup, so openFile only acts on
                    // attachments of the popup now on screen.
                    currentFiles = new List<string>();
                    reusables.TimerReset(this);
                    LayoutInflater layoutInflater = (LayoutInflater)this.GetSystemService(Context.LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.popup_notifications_details, null);
                    popupWindow_layout = layout;
                    if (reusables.StorageFilesRef == null)
                    {
                        reusables.StorageFilesRef = new List<reusables.FileRef>();
                    }
                    layout.FindViewById<TextView>(Resource.Id.title).Text = Title;
                    layout.FindViewById<TextView>(Resource.Id.description).Text = description;
                    // The sender comes from the link details, not from the list item. It stays
                    // empty when the details had no "From" entry.
                    layout.FindViewById<TextView>(Resource.Id.Title).Text = linksInfo.from;
                    LinearLayout fileslay = layout.FindViewById<LinearLayout>(Resource.Id.filename);
                    if (FilestoShow.Count() > 0)
                    {
                        fileslay.Visibility = ViewStates.Visible;
                        for (int i = 0; i < FilestoShow.Count(); i++)
                        {
                            currentFiles.Add(FilestoShow[i].StorageFileName);
                            RelativeLayout file = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.filelink, null);
                            // Each row's WebView loads a page from the app's own assets, used
                            // while the row's download spinner is visible.
                            file.FindViewById<WebView>(Resource.Id.loadingmsg).LoadUrl("file:///android_asset/loading_img.html");
                            // The storage name is the row's tag. downloadComplete and openFile
                            // find the row with it, so it must be unique among the rows of one
                            // popup.
                            file.Tag = FilestoShow[i].StorageFileName;
                            file.FindViewById<TextView>(Resource.Id.download).Text = FilestoShow[i].AttachmentFileName;
                            // This status TextView acts as the row's state. The code below always
                            // replaces the storage name put here with "Found", "downloading" or
                            // "yet to download", and the click handler branches on those exact
                            // strings.
                            file.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = FilestoShow[i].StorageFileName;
                            // The server-side path is kept in a second TextView so that the click
                            // handler can pass it to the download service together with the name.
                            file.FindViewById<TextView>(Resource.Id.lastcharacteridss).Text = FilestoShow[i].StorageFilePath;
                            Java.IO.File folder = this.GetExternalFilesDir(null);
                            var path = folder.AbsolutePath;
                            // A file already in the external files directory is recorded as found
                            // and shown as "Found". Otherwise a running download keeps its
                            // "downloading" state with a visible spinner, and anything else is
                            // reset to idle as "yet to download".
                            if (System.IO.File.Exists(path + FilestoShow[i].StorageFileName))
                            {
                                reusables.FileRef entry = new reusables.FileRef();
                                entry.downloading = false;
                                entry.found = true;
                                entry.StorageFileName = FilestoShow[i].StorageFileName;
                                updateStorageFileRef(entry);
                                file.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "Found";
                            }
                            else
                            {
                                if (StorageFileStatus(FilestoShow[i].StorageFileName))
                                {
                                    file.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "downloading";
                                    file.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    reusables.FileRef entry = new reusables.FileRef();
                                    entry.downloading = false;
                                    entry.found = false;
                                    entry.StorageFileName = FilestoShow[i].StorageFileName;
                                    updateStorageFileRef(entry);
                                    file.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "yet to download";
                                }
                            }
                            // Only the exact registered school name "MIS" gets the white document
                            // icon. Every other value gets the default icon.
                            string Reg_School_Name = reusables.RegisteredSchool;
                            if (Reg_School_Name == "MIS")
                                file.FindViewById<ImageView>(Resource.Id.img1).SetBackgroundResource(Resource.Drawable.doc_icon_white);
                            else
                                file.FindViewById<ImageView>(Resource.Id.img1).SetBackgroundResource(Resource.Drawable.doc_icon);
                            // Attachment tap: a "Found" row asks whether to open the existing file
                            // or download it again, a "downloading" row is ignored, and a "yet to
                            // download" row starts a download. The handler captures path and this
                            // activity, and reads the row's name and server path from its views.
                            file.Click += (send, e) =>
                            {
                                try
                                {
                                    reusables.TimerReset(this);
                                    // Setting linkClicked ignores further taps while this one is
                                    // handled. Each of the three status branches clears it again,
                                    // and downloadComplete also clears it when a file arrives.
                                    if (!linkClicked)
                                    {
                                        linkClicked = true;
                                        RelativeLayout clicklayout = (RelativeLayout)send;
                                        string getfile = clicklayout.Tag.ToString();
                                        string getPath = clicklayout.FindViewById<TextView>(Resource.Id.lastcharacteridss).Text;
                                        if (clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text == "Found")
                                        {
                                            AlertDialog.Builder alert = new AlertDialog.Builder(this);
                                            alert.SetMessage("There is already a file with the same name in this device.");
                                            alert.SetCancelable(true);
                                            // The dialog buttons run after alert.Show returns.
                                            // Opening the existing file goes straight to openFile,
                                            // which checks the name again.
                                            alert.SetPositiveButton("Open Existing File", delegate
                                            {
                                                openFile(getfile);
                                            });
                                            // Downloading again marks the record as downloading
                                            // and deletes the existing copy, but only if the name
                                            // is a plain segment. It then shows the spinner and
                                            // clears the shared SectionFileInfo before the
                                            // request, so downloadComplete reads this download's
                                            // metadata.
                                            alert.SetNegativeButton("Download Again", delegate
                                            {
                                                reusables.FileRef entry = new reusables.FileRef();
                                                entry.downloading = true;
                                                entry.found = false;
                                                entry.StorageFileName = getfile;
                                                updateStorageFileRef(entry);
                                                if (IsPlainFileName(getfile))
                                                {
                                                    System.IO.File.Delete(path + getfile);
                                                }
                                                clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "downloading";
                                                clicklayout.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Visible;
                                                // The metadata object is reset before the request,
                                                // so data left from an earlier file cannot be read
                                                // by downloadComplete for this one.
                                                CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                                if (VelbeTix.Common.isReachable())
                                                {
                                                    VelbeTix.SchoolLinksAndFilesService service = new VelbeTix.SchoolLinksAndFilesService(VelbeTix.ServiceTag.SchoolFilesDownloadFile, this);
                                                    service.DownloadFileForLinksNFiles(getfile, getPath);
                                                }
                                                else
                                                {
                                                    progressBar.Visibility = ViewStates.Gone;
                                                    reusables.ShowNetworkAlertMessage(this);
                                                }
                                            });
                                            alert.Show();
                                            // The flag is cleared as soon as the dialog is shown,
                                            // since the dialog itself handles further input.
                                            linkClicked = false;
                                        }
                                        else if (clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text == "downloading")
                                        {
                                            // A row already downloading ignores the tap and only
                                            // clears the flag.
                                            linkClicked = false;
                                        }
                                        else if (clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text == "yet to download")
                                        {
                                            // Starting a download records downloading = true
                                            // before the request, so a popup rebuilt during the
                                            // download shows the row as "downloading".
                                            reusables.FileRef entry = new reusables.FileRef();
                                            entry.downloading = true;
                                            entry.found = false;
                                            entry.StorageFileName = getfile;
                                            updateStorageFileRef(entry);
                                            clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "downloading";
                                            clicklayout.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Visible;
                                            CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                            if (VelbeTix.Common.isReachable())
                                            {
                                                VelbeTix.SchoolLinksAndFilesService service = new VelbeTix.SchoolLinksAndFilesService(VelbeTix.ServiceTag.SchoolFilesDownloadFile, this);
                                                service.DownloadFileForLinksNFiles(getfile, getPath);
                                            }
                                            else
                                            {
                                                // With no network the same entry object is set back
                                                // to not downloading and stored again, and the row
                                                // returns to "yet to download" without its spinner.
                                                entry.downloading = false;
                                                updateStorageFileRef(entry);
                                                clicklayout.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "yet to download";
                                                clicklayout.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Gone;
                                                progressBar.Visibility = ViewStates.Gone;
                                                reusables.ShowNetworkAlertMessage(this);
                                            }
                                            linkClicked = false;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (progressBar != null)
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                    }
                                    reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                                }
                            };
                            fileslay.AddView(file);
                        }
                    }
                    else
                    {
                        fileslay.Visibility = ViewStates.Gone;
                    }

                    // Link rows are shown only when the details contain at least one entry with
                    // link text.
                    LinearLayout linksnode = layout.FindViewById<LinearLayout>(Resource.Id.linksnode);
                    if (linksInfo.links.Count() > 0)
                    {
                        try
                        {
                            linksnode.Visibility = ViewStates.Visible;
                            for (int i = 0; i < linksInfo.links.Count(); i++)
                            {
                                RelativeLayout linkstemp = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.linksortextnode, null);
                                string text = "";
                                string url = "";
                                text = linksInfo.links[i].LinkText;
                                url = linksInfo.links[i].LinkURL;
                                TextView t = linkstemp.FindViewById<TextView>(Resource.Id.download);
                                t.Text = "";
                                // A link with both text and URL is underlined, coloured and tagged
                                // with its URL, which openInBrowser reads from the view's Tag. If
                                // either is null, the row stays blank and gets no tag.
                                if (text != null && url != null)
                                {
                                    SpannableString content = new SpannableString(text);
                                    // The span covers the whole text, from index 0 to its length,
                                    // so the entire link text is underlined.
                                    content.SetSpan(new UnderlineSpan(), 0, content.Length(), 0);
                                    t.TextFormatted = content;
                                    t.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.GetString(Resource.Color.background_blue)));
                                    linkstemp.Tag = url;
                                }
                                linksnode.AddView(linkstemp);
                            }

                        }
                        catch (Exception ex)
                        {
                            reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else
                    {
                        linksnode.Visibility = ViewStates.Gone;
                    }

                    // The popup fills the screen and is focusable, so it takes input away from the
                    // activity until the close button dismisses it.
                    var popupWindow1 = new PopupWindow(layout, Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent, true);
                    popupWindow1.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    var close = layout.FindViewById<Button>(Resource.Id.back);
                    // Closing clears popupOpened, so the next tap on an item can open a popup. It
                    // also sets the shared LinkedFilerefNumber to -1.
                    close.Click += (send, e) =>
                    {
                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        popupWindow1.Dismiss();
                        reusables.TimerReset(this);
                    };
                }
                else
                {
                    // Clearing the flag here means two quick calls in a row alternate: the first
                    // is ignored and the second opens a popup.
                    popupOpened = false;
                }
            }
            catch (Exception ex)
            {
                // If building fails, the flag is cleared so that a later tap can try again.
                popupOpened = false;
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            // This runs after both the try and the catch, so the overlay is hidden however the
            // popup build ends.
            progressBar.Visibility = ViewStates.Gone;

        }
        /// <summary>
        /// Opens a downloaded attachment in an external viewer. It marks the matching popup row as
        /// "Found", picks a MIME type from the extension, and builds a file or content URI
        /// depending on the Android version.
        /// </summary>
        public void openFile(string filename)
        {
            try
            {
                // The name must be one plain segment and must be a substring of some name in
                // currentFiles. Otherwise no viewer is started and only the overlay is hidden.
                if (IsPlainFileName(filename) && currentFiles != null && currentFiles.FirstOrDefault(stringToCheck => stringToCheck.Contains(filename)) != null)
                {
                    if (popupWindow_layout != null)
                    {
                        // The row lookup is skipped when no popup was ever built. When a popup
                        // exists, the row must be in it, or the cast result is null and the
                        // exception is caught below.
                        var removable = (RelativeLayout)popupWindow_layout.FindViewWithTag(filename);
                        removable.FindViewById<TextView>(Resource.Id.lastcharacterids).Text = "Found";
                        removable.FindViewById<RelativeLayout>(Resource.Id.progresslayout).Visibility = ViewStates.Gone;
                    }
                    string path = this.GetExternalFilesDir(null).AbsolutePath;

                    Java.IO.File _file = new Java.IO.File(path + filename);
                    Intent intent = new Intent(Intent.ActionView);
                    string mime = "application/*";
                    // The extension is the text after the last dot, in lower case. For example,
                    // "/notes.PDF" gives "pdf" and "application/pdf". A name with no dot makes
                    // LastIndexOf return -1, so the whole path becomes the key and the default
                    // applies.
                    String tempUrl = path + filename;
                    //get URI and MIME type of file 
                    switch (tempUrl.Substring(tempUrl.LastIndexOf(".") + 1).ToLower())
                    {

                        case "zip":
                            mime = "application/zip";
                            break;

                        case "jpg":
                        case "jpeg":
                        case "png":
                        case "gif":
                            mime = "image/*";
                            break;
                        case "txt":
                        case "csv":
                        case "rtf":
                        case "rc":
                        case "conf":
                        case "cfg":
                            mime = "text/plain";
                            break;

                        case "html":
                        case "htm":
                            mime = "text/html";
                            break;

                        case "pdf":
                            mime = "application/pdf";
                            break;
                        // Unknown extensions use the wildcard application type, which lets the
                        // system offer any app that accepts application content.
                        default:
                            mime = "application/*";
                            break;
                    }
                    // open the file
                    Android.Net.Uri uri;
                    // Before API 24 a file URI is passed directly. From API 24 a FileProvider
                    // content URI is used, and its authority, the package name plus
                    // ".fileprovider", must match the provider declared in the app manifest.
                    if ((int)Build.VERSION.SdkInt < 24)
                        uri = Android.Net.Uri.FromFile(_file);
                    else
                        uri = Android.Support.V4.Content.FileProvider.GetUriForFile(this, this.PackageName + ".fileprovider", _file);
                    intent.SetDataAndType(uri, mime);
                    // Read permission is granted on the URI so that the receiving app can open the
                    // content URI. NoHistory keeps the viewer out of the back stack once the user
                    // leaves it.
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.NoHistory);
                    this.StartActivity(intent);
                }
                // The overlay is hidden whether or not a viewer was started.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
        }
        /// <summary>
        /// Accepts a name only if it is one path segment. Leading slashes are removed first, and
        /// then an empty result, "." or "..", and any remaining '/' or '\\' all fail. For example,
        /// "/report.pdf" passes as "report.pdf", while "../x" and "a\\b" fail.
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            // Leading slashes are allowed because the name is joined directly onto the directory
            // path with no separator in between.
            string trimmed = name.TrimStart('/');
            return trimmed.Length > 0 && trimmed != "." && trimmed != ".." && trimmed.IndexOfAny(new[] { '/', '\\' }) < 0;
        }
        /// <summary>
        /// Opens the URL stored in the tapped view's Tag with any app that handles ACTION_VIEW.
        /// Link rows built in openpopup store their URL in that Tag.
        /// </summary>
        [Export("openInBrowser")]
        public void openInBrowser(View v)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse((string)v.Tag));
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hides the overlay before showing a fixed error dialog, so the spinner does not stay
        /// behind the message.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        /// <summary>
        /// Same as error, but with a caller-supplied message. downloadComplete uses it to name the
        /// file whose download failed.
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
        /// <summary>
        /// The three lifecycle overrides call the base method first and then report the event to
        /// insightApplication.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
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

        /// <summary>
        /// Any drawer item selection only closes the drawer. Returning true marks the item as
        /// handled.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            Android.Support.V4.Widget.DrawerLayout drawer = FindViewById<Android.Support.V4.Widget.DrawerLayout>(Resource.Id.left);
            drawer.CloseDrawer((int)GravityFlags.Start);
            return true;
        }
    }
}
