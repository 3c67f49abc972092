/*
 * Shows a school's links and files, grouped in folders, and lets the user open links or download
 * files. On the first start it builds the navigation drawer and requests the folder list. That
 * list fills a spinner, and each spinner selection requests the items of that folder into a list
 * view. Tapping an item opens a full-screen popup: a link shows underlined text with its URL on
 * the container's Tag, and a file goes through two requests, first for a storage path and then for
 * the bytes, which are saved under the app's external files directory and opened in a viewer.
 * downloadComplete branches on the same ServiceTag values that the services here are created with.
 * The popupOpened and linkClicked flags, and the shared lists and ID in reusables, carry state
 * between the taps, the service requests and the popup.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Linq;
using System.IO;

using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Support.V4.Content;
using VelbeTix;
using System.ComponentModel;
using Android.Support.V7.Widget;
using ParentPlus_Android.Model;
using Android.Webkit;
using Android.Text.Style;
using Android.Text;
using Android.Graphics;
using ParentPlus_Android.Activities;
using Android.Content;
using Android.Support.V4.View;
using AlertDialog = Android.Support.V7.App.AlertDialog;


namespace ParentPlus_Android
{
    /// <summary>
    /// Portrait only, and orientation, keyboard and screen-size changes are listed as handled, so
    /// these do not recreate the activity and its drawer, spinner and popup stay in place.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LinksAndFilesActivity : CommonActivity, iCyteRixervice, Android.Support.Design.Widget.NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Row that menuStudents clears and refills with one photo view per student.
        /// </summary>
        private LinearLayout myGallerymenu;
        /// <summary>
        /// Set by OnRestart so that OnStart skips the drawer setup and folder request when the
        /// activity comes back from being stopped.
        /// </summary>
        private Boolean ibRestart;
        /// <summary>
        /// The spinner handler is kept in a field so that a later populateFolders call can detach
        /// it before attaching a new one.
        /// </summary>
        private EventHandler<AdapterView.ItemSelectedEventArgs> folderSelectedHandler;
        private ListView datalist;
        private Spinner folderIds;
        /// <summary>
        /// Runs parallel to FolderName_List: index 0 is the null root entry and index n+1 holds the
        /// ID of folder n, so a spinner position indexes both lists.
        /// </summary>
        private List<int?> FolderId_list;
        private List<string> FolderName_List;
        private ArrayAdapter<string> spinnerArrayAdapter;
        /// <summary>
        /// Layout of the popup opened most recently; the download callbacks use it to show or hide
        /// its loading panel after openPopUpWindow has returned.
        /// </summary>
        private RelativeLayout popupWindow_layout;
        /// <summary>
        /// Guard against opening a second popup; the close button and the exception path reset it.
        /// </summary>
        private bool popupOpened;
        /// <summary>
        /// Blocks repeated taps on a file until the download flow in downloadComplete sets it back
        /// to false.
        /// </summary>
        private bool linkClicked;
        private ScrollView scView;
        /// <summary>
        /// Full-screen progress overlay, shown while a request runs and hidden on every completion,
        /// error and offline path.
        /// </summary>
        private LinearLayout progressBar;

        private Android.Support.V4.Widget.DrawerLayout nav_drawer;
        private ExpandableListView nav_expandableList;
        private ParentPlus_Android.Adapter.LeftMenuAdapter menuAdapter;
        private ISharedPreferences preference;

        /// <summary>
        /// Sets the content layout, header texts and view references, then fills the student photo
        /// row; the drawer and the data request wait until OnStart.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // RequestFeature has to run before SetContentView, so it comes first.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                SetContentView(Resource.Layout._homescreen);
                progressBar = FindViewById<LinearLayout>(Resource.Id._homescreenPb);
                // Stays visible until the folder request in OnStart finishes or fails.
                progressBar.Visibility = ViewStates.Visible;

                FindViewById<TextView>(Resource.Id.link_header).Text = "School Links and Files";

                FindViewById<TextView>(Resource.Id.cust_name).Text = reusables.parentname;

                folderIds = FindViewById<Spinner>(Resource.Id.folderids);
                scView = FindViewById<ScrollView>(Resource.Id.scrollView);
                datalist = FindViewById<ListView>(Resource.Id.detail_list);
                FindViewById<ImageView>(Resource.Id.perdomino).SetImageResource(Resource.Drawable.header_top);
                myGallerymenu = FindViewById<LinearLayout>(Resource.Id.menugallery);
                menuStudents();

                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Marks the instance as restarted so that OnStart leaves the drawer and the data as they
        /// are, and tells insightApplication about the restart.
        /// </summary>
        protected override void OnRestart(){ 
            base.OnRestart(); 
            ibRestart = true; 
            insightApplication.activityRestarted(this);
        }
        /// <summary>
        /// Runs the first-start setup once per instance: the drawer toggle, the dashboard button,
        /// the expandable menu with the visibility of its entries, and then the folder request or
        /// an offline alert.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                if (!ibRestart)
                {
                    View dashboardMenu = FindViewById(Resource.Id.dashboard);

                    nav_drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
                    ActionBarDrawerToggle drawerToggle = new ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.drawer_open, Resource.String.drawer_close);

                    nav_drawer.AddDrawerListener(drawerToggle);
                    drawerToggle.SyncState();

                    progressBar = FindViewById<LinearLayout>(Resource.Id._homescreenPb);

                    // The dashboard button collapses any expanded menu group, then opens or closes
                    // the drawer depending on its current state.
                    dashboardMenu.Click += delegate
                    {
                        if (lastExpandedPosition != -1)
                        {
                            nav_expandableList.CollapseGroup(lastExpandedPosition);
                        }
                        if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                        {
                            nav_drawer.CloseDrawer(GravityCompat.Start);
                        }
                        else
                        {
                            nav_drawer.OpenDrawer(GravityCompat.Start);
                        }
                        reusables.TimerReset(this);
                    };

                    nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.navigationmenu);
                    FindViewById<Android.Support.Design.Widget.NavigationView>(Resource.Id.nav_view)
                    .SetNavigationItemSelectedListener(this);
                    reusables.PrepareLeftMenuData();

                    // The adapter reads reusables.leftMenuList and leftMenuChildList, so
                    // PrepareLeftMenuData has to run first.
                    menuAdapter = new ParentPlus_Android.Adapter.LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);

                    nav_expandableList.SetGroupIndicator(null);

                    nav_expandableList.SetAdapter(menuAdapter);
                    // The handlers are removed before they are added, so each child or group click
                    // runs NavMenu_ChildClick or NavMenu_GroupClick exactly once.
                    nav_expandableList.ChildClick -= NavMenu_ChildClick;
                    nav_expandableList.ChildClick += NavMenu_ChildClick;
                    nav_expandableList.GroupClick -= NavMenu_GroupClick;
                    nav_expandableList.GroupClick += NavMenu_GroupClick;
                    reusables.menuPermissions(this);

                    // With the new-year transition on, entries 3 and 1 are hidden, and a shortcut
                    // value of 0 becomes -1 so that the next block also keeps entry 1 hidden.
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

                    FindViewById<ImageView>(Resource.Id.perdomino).SetImageResource(Resource.Drawable.header_top);
                    // A shortcut value of -1 hides entry 1. Any other value shows entry 1 with the
                    // shortcut's name and image. For example, with the transition on and a value
                    // of 5, entry 1 is hidden above and then shown again here.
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
                    // The folder request is sent only when the network is reachable. Its result
                    // reaches downloadComplete with the LinksAndFilesFolderInfo tag, which then
                    // fills the spinner.
                    if (Common.isReachable())
                    {
                        SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.LinksAndFilesFolderInfo, this);
                        schoolLinksAndFilesService.GetFolderInfoForLinksAndFiles();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Position of the group expanded most recently in the drawer menu; -1 means that none has
        /// been expanded yet.
        /// </summary>
        private int lastExpandedPosition = -1;

        /// <summary>
        /// Keeps at most one drawer group open. A tap on an expanded group collapses it. A group
        /// with no visible children or no submenu navigates straight away by its position. Any
        /// other group expands and becomes selected.
        /// </summary>
        void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {

                // Collapses the group opened before, but only when a different group is tapped, so
                // a tap on the same group reaches the toggle below.
                if (lastExpandedPosition != -1
             && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }
                lastExpandedPosition = e.GroupPosition;

                switch (e.GroupPosition)
                {
                    default:
                        if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                        {
                            nav_expandableList.CollapseGroup(e.GroupPosition);
                        }
                        else
                        {
                            // When the group has no visible child rows, or is marked HasSubMenu
                            // false, it acts as a plain link: the drawer closes and the position
                            // picks the target screen. A position with no case, such as 9, only
                            // closes the drawer.
                            if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition
                            && x.IsVisible == true).Count() == 0 || reusables.leftMenuList[e.GroupPosition].HasSubMenu == false)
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

                                    case 3: //Homework
                                        reusables.navigate(this, "Homework", null, 0);
                                        break;

                                    case 4:
                                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                        break;

                                    case 5: //Calendar                                   
                                        reusables.TimerReset(this);
                                        reusables.navigate(this, "CalendarActivity", null, 0);
                                        break;

                                    case 6: //Email & Message
                                        // In this path position 6 is told apart by the menu
                                        // entry's name, "Email" or "Message". Both write an empty
                                        // "frompage" into the "AppData" preferences before the
                                        // target screen opens.
                                        if (((string)reusables.leftMenuList[e.GroupPosition].Name).ToString() == "Email")
                                        {
                                            reusables.TimerReset(this);
                                            preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                            var prefEditor = preference.Edit();
                                            prefEditor.PutString("frompage", "");
                                            prefEditor.Apply();
                                            reusables.navigate(this, "OpenEmail", null, 0);
                                        }
                                        else if (((string)reusables.leftMenuList[e.GroupPosition].Name).ToString() == "Message")
                                        {
                                            reusables.TimerReset(this);
                                            preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                            var prefEditor = preference.Edit();
                                            prefEditor.PutString("frompage", "");
                                            prefEditor.Apply();
                                            reusables.navigate(this, "OpenMessage", null, 0);
                                        }
                                        break;

                                    case 7: //progress Reports
                                        reusables.navigate(this, "ClassActivity", null, 0);
                                        // Position 7 opens the same class screen as position 1 but
                                        // also sets this shared flag to "PROGRESSREPORTS".
                                        reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                        break;

                                    case 8:
                                        reusables.TimerReset(this);
                                        break;

                                    case 10: //directory
                                        reusables.navigate(this, "Directory", null, 0);
                                        break;

                                    case 11:   // LinksAndFiles
                                        reusables.navigate(this, "LinksAndFiles", null, 0);
                                        break;

                                    case 12:  //GROUPS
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
                        break;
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
        /// Handles a tap on a submenu row. It navigates only while the tapped group is expanded,
        /// collapses that group first, and closes the drawer in every case.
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
                            reusables.navigate(this, "HomeActivity", null, 0);
                            break;

                        case 1:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            break;

                        case 2:
                            reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                            break;

                        case 3: //Homework
                            reusables.navigate(this, "Homework", null, 0);
                            break;

                        case 4:
                            reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                            break;

                        case 5: //Calendar                             
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity", null, 0);
                            break;

                        case 6: //Email & Message
                            // Under group 6, child 0 opens email and child 1 opens messages. Both
                            // clear "frompage" in the "AppData" preferences first, and any other
                            // child index does nothing.
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenEmail", null, 0);
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenMessage", null, 0);
                            }

                            break;

                        case 7: //progress Reports
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;

                        case 8:
                            reusables.TimerReset(this);
                            // Under group 8, only child 0 navigates, to the portfolio screen,
                            // after clearing "frompage". Other children only reset the timer.
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenPortfolio", null, 0);
                            }
                            break;

                        case 10: //directory
                            reusables.navigate(this, "Directory", null, 0);
                            break;

                        case 11:   // LinksAndFiles
                            reusables.navigate(this, "LinksAndFiles", null, 0);
                            break;

                        case 12:  //GROUPS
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
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Exported to Java so a layout's onClick attribute can name it. It acts only while the
        /// drawer is open, choosing the target from the view's Tag string. The "LinksAndFiles" tag
        /// only closes the drawer, because this screen is already showing.
        /// </summary>
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                reusables.TimerReset(this);

                string tag = v.Tag.ToString();

                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    if (tag.Equals("Newsfeed"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                        nav_drawer.CloseDrawers();
                    }
                    else if (tag.Equals("directory"))
                    {
                        nav_drawer.CloseDrawers();
                        reusables.navigate(this, "Directory", null, 0);
                    }
                    else if (tag.Equals("LinksAndFiles"))
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        nav_drawer.CloseDrawers();
                    }
                    else if (tag.Equals("Homework"))
                    {
                        reusables.navigate(this, "Homework", null, 0);
                    }
                    else
                    {
                        nav_drawer.CloseDrawers();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Scrolls the view to a fixed offset, then lets the base class expand the matching drawer
        /// section.
        /// </summary>
        [Java.Interop.Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {
            scView.ScrollTo(5, 1500);
            base.OpenFromMenuExpand(nav_drawer);
        }
        [Java.Interop.Export("OpenEmailMessage")]
        public void OpenEmailMessage(View v)
        {
            scView.ScrollTo(5, 1000);
            base.OpenEmailAndMessage(nav_drawer);
        }
        [Java.Interop.Export("openCalendar")]
        public void openCalendar(View v)
        {
            base.openCalendarMethod(v, nav_drawer);
        }
        [Java.Interop.Export("openGroups")]
        public void openGroups(View v)
        {
            base.openGroupsMethod(v, nav_drawer);
        }
        [Java.Interop.Export("openDashboard")]
        public void openDashboard(View v)
        {
            base.openDashboardMethod(v, nav_drawer);
        }
        [Java.Interop.Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            base.OpenShortCutmethod(v, nav_drawer);
        }
        [Java.Interop.Export("openSettings")]
        public void OpenSettings(View v)
        {
            base.openSettings(v, nav_drawer);

        }
        [Java.Interop.Export("openLogout")]
        public void OpenLogout(View v)
        {
            base.openLogout(v, nav_drawer);
        }

        /// <summary>
        /// Opens the view's Tag string as a URI in whichever app handles ACTION_VIEW. The popup
        /// stores a link's URL on its file container's Tag for this purpose.
        /// </summary>
        [Java.Interop.Export("openInBrowser")]
        public void openInBrowser(View v)
        {
            try
            {
                reusables.TimerReset(this);
                Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(v.Tag.ToString()));
                StartActivity(browserIntent);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds and shows the detail popup for the item whose index into LinksAndFilesDetailInfo
        /// is held in the view's Tag. A call made while popupOpened is true only clears the flag,
        /// so the next tap opens a popup again.
        /// </summary>
        [Java.Interop.Export("openPopUpWindow")]
        public void openPopUpWindow(View v)
        {
            try
            {
                if (popupOpened == false)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    linkClicked = false;
                    popupOpened = true;
                    // -1 stops openFile from opening anything until this popup picks a file.
                    reusables.LinkedFilerefNumber = -1;
                    reusables.TimerReset(this);
                    var tag = int.Parse(v.Tag.ToString());
                    LayoutInflater layoutInflater = (LayoutInflater)GetSystemService(LayoutInflaterService);
                    RelativeLayout layout = (RelativeLayout)layoutInflater.Inflate(Resource.Layout.linksandfilesitem, null);
                    popupWindow_layout = layout;

                    WebView myWebView = layout.FindViewById<WebView>(Resource.Id.loader);
                    myWebView.LoadUrl("file:///android_asset/loading_img.html");
                    var data = CyteRix.cyteRix().student.LinksAndFilesDetailInfo[tag];
                    TextView v1 = layout.FindViewById<TextView>(Resource.Id.description);
                    v1.Text = data.Description;
                    v1 = layout.FindViewById<TextView>(Resource.Id.filename);
                    RelativeLayout filecontainer = layout.FindViewById<RelativeLayout>(Resource.Id.filecontainer);
                    // For a link, the file icon is hidden and the link text is underlined in the
                    // header colour. Only when both the text and the URL are non-null does the URL
                    // go on the container's Tag; otherwise the filename line stays empty.
                    if (data.IsLink)
                    {
                        filecontainer.FindViewById<ImageView>(Resource.Id.filepng).Visibility = ViewStates.Gone;
                        layout.FindViewById<TextView>(Resource.Id.txtFiltered).Text = "Link : ";
                        string text = "";
                        string url = "";
                        text = data.LinkText;
                        url = data.LinkURL;
                        v1.Text = "";
                        if (text != null && url != null)
                        {
                            SpannableString message = new SpannableString(text);
                            message.SetSpan(new UnderlineSpan(), 0, message.Length(), 0);
                            v1.TextFormatted = message;
                            v1.SetTextColor(Color.ParseColor(Application.Context.GetString(Resource.Color.header)));
                            filecontainer.Tag = url;
                        }
                    }
                    else
                    {
                        ImageView fileDisp = filecontainer.FindViewById<ImageView>(Resource.Id.filepng);
                        fileDisp.Visibility = ViewStates.Visible;
                        // The file icon depends on whether reusables.RegisteredSchool equals
                        // "MIS".
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            fileDisp.SetImageResource(Resource.Drawable.filesmis);
                        }
                        else
                        {
                            fileDisp.SetImageResource(Resource.Drawable.files);
                        }
                        layout.FindViewById<TextView>(Resource.Id.txtFiltered).Text = "File : ";
                        v1.Text = data.LinkText;
                        v1.SetTextColor(Color.ParseColor("#6C6C6C"));

                        // If a download for this item is already running, the loading panel shows
                        // at once and LinkedFilerefNumber points at the item, so the file opens
                        // when the bytes arrive.
                        if (reusables.LinkedFileStatus != null && reusables.LinkedFileStatus.Find(r => r.ID == data.ID && r.downloading) != null)
                        {
                            layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Visible;
                            reusables.LinkedFilerefNumber = data.ID;
                        }
                        // First tap on a file: with no status entry for its ID, the path request
                        // starts. With an entry that is not downloading, the stored name and path
                        // go into SectionFileInfo and the path step is run directly through
                        // downloadComplete. With a running download, only the progress overlay is
                        // hidden.
                        filecontainer.Click += (send, e) =>
                        {
                            reusables.TimerReset(this);
                            if (linkClicked == false)
                            {
                                linkClicked = true;
                                progressBar.Visibility = ViewStates.Visible;
                                reusables.LinkedFilesRef item = null;
                                if (reusables.LinkedFileStatus != null)
                                    item = reusables.LinkedFileStatus.Find(r => r.ID == data.ID);
                                if (item == null)
                                {
                                    DowloadFile(data.ID);
                                    layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Visible;
                                    reusables.LinkedFilerefNumber = data.ID;
                                }
                                else
                                {
                                    if (item.downloading == false)
                                    {
                                        CyteRix.cyteRix().student.SectionFileInfo = new SectionClassFileInfo();
                                        CyteRix.cyteRix().student.SectionFileInfo.ID = item.ID;
                                        CyteRix.cyteRix().student.SectionFileInfo.StorageFileName = item.StorageFileName;
                                        CyteRix.cyteRix().student.SectionFileInfo.StorageFilePath = item.StorageFilePath;
                                        reusables.LinkedFilerefNumber = item.ID;
                                        popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Visible;
                                        downloadComplete(ServiceTag.DownloadFilePath);
                                    }
                                    progressBar.Visibility = ViewStates.Gone;
                                }

                            }
                        };
                    }
                    // The popup fills the screen and is focusable. The close button resets
                    // popupOpened and sets LinkedFilerefNumber to -1, so a download that finishes
                    // after closing is saved but not opened.
                    PopupWindow pwindo = new PopupWindow(layout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent, true);
                    pwindo.ShowAtLocation(layout, GravityFlags.Center, 0, 0);
                    layout.FindViewById<Button>(Resource.Id.btnClosePopupWindow).Click += (send, e) =>
                    {
                        popupOpened = false;
                        reusables.LinkedFilerefNumber = -1;
                        pwindo.Dismiss();
                        reusables.TimerReset(this);
                    };
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                { popupOpened = false; }

            }
            catch (Exception ex)
            {
                // Clearing the guard here lets the user try to open the popup again after a
                // failure.
                popupOpened = false;
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                { progressBar.Visibility = ViewStates.Gone; }
            }
        }

        /// <summary>
        /// Requests the storage name and path for the file with this ID, under the DownloadFilePath
        /// tag; the result comes back to downloadComplete's path step. When offline it hides the
        /// overlay and shows the network alert.
        /// </summary>
        public void DowloadFile(int id)
        {
            try
            {
                if (Common.isReachable())
                {
                    SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.DownloadFilePath, this);
                    schoolLinksAndFilesService.DownloadPathForLinksNFiles(id);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressedMethod(nav_drawer);
        }

        /// <summary>
        /// Adds one photo view per student to the menu row. Bitmaps are cached in
        /// reusables.DirStudentImgs, matched on both Guid and StudentID, so getImageStudentId runs
        /// only once for each student.
        /// </summary>
        public void menuStudents()
        {
            try
            {
                StudentInfo[] students = CyteRix.cyteRix().getStudents();

                int i = 0;
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Bitmap bmp = null;
                    if (reusables.DirStudentImgs == null)
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    var arrImg = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (arrImg.Length > 0)
                        bmp = arrImg[0].IMG;
                    else
                    {
                        bmp = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG obj = new reusables.GUID_IMG();
                        obj.IMG = bmp;
                        obj.ID = student.StudentID;
                        obj.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(obj);
                    }
                    myGallerymenu.AddView(insertPhoto(bmp, student.FirstName, i, "Menu", nav_drawer));
                    i++;
                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Receives each service result and branches on its tag: the folder list fills the spinner,
        /// the detail info fills the list, a storage path starts or reuses a file download, file
        /// bytes are saved and opened, and Login is handed to BaseActivity.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag.Equals(ServiceTag.LinksAndFilesFolderInfo))
                {
                    populateFolders();
                }
                else if (tag.Equals(ServiceTag.LinksAndFilesDetailInfo))
                {
                    try
                    {
                        Boolean noData = false;
                        // When LinksAndFilesDetailInfo holds at least one entry, the list gets the
                        // "LinksAndFiles" adapter with a single empty string. When it is null or
                        // empty, the list gets the "NO-INFO" adapter, fed the no-data text plus a
                        // second string.
                        if (CyteRix.cyteRix().student.LinksAndFilesDetailInfo == null || CyteRix.cyteRix().student.LinksAndFilesDetailInfo.Count() == 0)
                        {
                            noData = false;
                        }
                        else
                        {
                            noData = true;
                        }

                        if (noData)
                        {
                            datalist.Adapter = new general_adapter_1(this, 0, "LinksAndFiles", new List<string>(new string[] { "" }));
                            
                        }
                        else
                        {
                            List<String> info = new List<String>(new string[] { GetString(Resource.String.nodata), "test" });
                            datalist.Adapter = new general_adapter_1(this, 0, "NO-INFO", info);
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag.Equals(ServiceTag.DownloadFilePath))
                {
                    try
                    {
                        // The path step goes on only if SectionFileInfo is non-null and no status
                        // entry with the same ID is still downloading; otherwise it shows "File
                        // not found" and frees the tap guard.
                        SectionClassFileInfo data = CyteRix.cyteRix().student.SectionFileInfo;
                        bool fileExist = false;
                        reusables.LinkedFilesRef item = null;
                        if (reusables.LinkedFileStatus == null)
                            reusables.LinkedFileStatus = new List<reusables.LinkedFilesRef>();
                        if (data != null)
                        {
                            item = reusables.LinkedFileStatus.Find(r => r.downloading == true && r.ID == data.ID);
                            if (item == null)
                            {
                                fileExist = true;
                            }
                        }
                        if (fileExist)
                        {
                            // A new status entry is added for the ID. Each later branch removes
                            // every entry with this ID before adding the item back, so one entry
                            // per ID is left with its downloading flag updated.
                            item = new reusables.LinkedFilesRef();
                            item.ID = data.ID;
                            item.StorageFileName = data.StorageFileName;
                            item.StorageFilePath = data.StorageFilePath;
                            reusables.LinkedFileStatus.Add(item);
                            progressBar.Visibility = ViewStates.Gone;
                            var filename = GetStorageFilePath(data.StorageFileName);
                            // If the target file is already on the device, the user picks between
                            // opening it, which marks the entry as not downloading, and
                            // downloading again, which deletes the local copy, marks the entry as
                            // downloading and requests the bytes.
                            if (System.IO.File.Exists(filename))
                            {
                                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                                alert.SetMessage("There is already a file with the same name in this device.");
                                alert.SetCancelable(true);
                                alert.SetPositiveButton("Open Existing File", delegate
                                {
                                    reusables.LinkedFileStatus.RemoveAll(r => r.ID == item.ID);
                                    item.downloading = false;
                                    reusables.LinkedFileStatus.Add(item);
                                    openFile(filename);
                                });
                                alert.SetNegativeButton("Download Again", delegate
                                {
                                    reusables.LinkedFileStatus.RemoveAll(r => r.ID == item.ID);
                                    item.downloading = true;
                                    reusables.LinkedFileStatus.Add(item);
                                    System.IO.File.Delete(filename);
                                    popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Visible;
                                    if (Common.isReachable())
                                    {
                                        SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                        schoolLinksAndFilesService.DownloadFileForLinksNFiles(data.StorageFileName, data.StorageFilePath);
                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Gone;
                                        reusables.ShowNetworkAlertMessage(this);
                                    }
                                });
                                // The dialog is shown only while the activity is not finishing.
                                // Either way the popup's loading panel is hidden and file taps are
                                // allowed again.
                                if (!this.IsFinishing)
                                    alert.Show();
                                popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Gone;
                                linkClicked = false;
                            }
                            else
                            {
                                // No local copy exists, so the entry is marked as downloading and
                                // the bytes are requested under the SchoolFilesDownloadFile tag.
                                reusables.LinkedFileStatus.RemoveAll(r => r.ID == item.ID);
                                item.downloading = true;
                                reusables.LinkedFileStatus.Add(item);
                                linkClicked = false;
                                if (Common.isReachable())
                                {
                                    SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.SchoolFilesDownloadFile, this);
                                    schoolLinksAndFilesService.DownloadFileForLinksNFiles(data.StorageFileName, data.StorageFilePath);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }
                            }
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            linkClicked = false;
                            Toast.MakeText(this, "File not found", ToastLength.Short).Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag.Equals(ServiceTag.SchoolFilesDownloadFile))
                {
                    try
                    {
                        // The byte step reads SectionFileInfo and SchoolFileInBytes. In both
                        // branches the old entries with this StorageFileName are replaced by one
                        // entry that is not downloading, so a later tap can reuse or fetch the
                        // file again.
                        SectionClassFileInfo data = CyteRix.cyteRix().student.SectionFileInfo;
                        var bytes = CyteRix.cyteRix().student.SchoolFileInBytes;
                        linkClicked = false;
                        // An empty byte array counts as a failed download: the loading panel is
                        // hidden and an error naming the file is shown, with nothing written.
                        if (bytes.Length == 0)
                        {
                            reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                            reusables.LinkedFilesRef item = new reusables.LinkedFilesRef();
                            item.ID = data.ID;
                            item.StorageFileName = data.StorageFileName;
                            item.StorageFilePath = data.StorageFilePath;
                            item.downloading = false;
                            reusables.LinkedFileStatus.Add(item);
                            popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Gone;
                            socketError(data.StorageFileName + "- Encountered error while downloading.Please try downloading again.");
                        }
                        else
                        {
                            var fileSavePath = GetStorageFilePath(data.StorageFileName);
                            reusables.LinkedFileStatus.RemoveAll(r => r.StorageFileName == data.StorageFileName);
                            reusables.LinkedFilesRef item = new reusables.LinkedFilesRef();
                            item.ID = data.ID;
                            item.StorageFileName = data.StorageFileName;
                            item.StorageFilePath = data.StorageFilePath;
                            item.downloading = false;
                            reusables.LinkedFileStatus.Add(item);
                            // The bytes overwrite whatever is at the checked path. openFile then
                            // shows the file only if the popup that asked for it is still open.
                            System.IO.File.WriteAllBytes(fileSavePath, bytes);
                            openFile(fileSavePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                        }
                        reusables.ShowErrorMessage(this, "Error", ex.ToString());
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (tag.Equals(ServiceTag.Login))
                {
                    BaseActivity.checkforfourparameters(this);
                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                { progressBar.Visibility = ViewStates.Gone; }
            }
        }

        /// <summary>
        /// Appends the storage name directly to the external files directory and normalises the
        /// result. A path outside that directory throws IOException. For example, "/docs/a.pdf"
        /// under /ext/files gives /ext/files/docs/a.pdf, while "/../x" resolves to /ext/x and is
        /// rejected.
        /// </summary>
        private string GetStorageFilePath(string storageFileName)
        {
            string basePath = System.IO.Path.GetFullPath(this.GetExternalFilesDir(null).AbsolutePath);
            string fullPath = System.IO.Path.GetFullPath(basePath + storageFileName);
            // The base gets a trailing separator before the prefix check, so a sibling such as
            // /ext/filesX does not pass as being inside /ext/files.
            string baseDir = basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + System.IO.Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(baseDir, StringComparison.Ordinal))
            {
                throw new IOException("Invalid file name: " + storageFileName);
            }
            return fullPath;
        }

        /// <summary>
        /// Opens the saved file in an outside viewer. It does this only when the status list exists
        /// and LinkedFilerefNumber is above 0, so after a popup closes (-1) nothing is opened and
        /// only the overlay is hidden.
        /// </summary>
        public void openFile(string path)
        {
            try
            {
                if (reusables.LinkedFileStatus != null && reusables.LinkedFilerefNumber > 0)
                {
                    var item = reusables.LinkedFileStatus.Find(r => r.ID == reusables.LinkedFilerefNumber);
                    if (popupWindow_layout != null)
                        popupWindow_layout.FindViewById<RelativeLayout>(Resource.Id.loadingPanel).Visibility = ViewStates.Gone;
                    Android.Net.Uri filePath;
                    Java.IO.File pdfFile = new Java.IO.File(path);
                    Intent intent = new Intent(Intent.ActionView);
                    string dataType = "application/*";
                    // Below API level 24 a plain file URI is used. From 24 on, the file is shared
                    // through a FileProvider with the authority PackageName + ".fileprovider", and
                    // the read grant flag lets the viewer app open it.
                    if ((int)Build.VERSION.SdkInt < 24)
                    {
                        filePath = Android.Net.Uri.FromFile(pdfFile);
                    }
                    else
                    {
                        filePath = FileProvider.GetUriForFile(this,
                                            PackageName + ".fileprovider",
                                            pdfFile);
                    }
                    intent.SetDataAndType(filePath, dataType);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);
                }
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                if (progressBar != null)
                { progressBar.Visibility = ViewStates.Gone; }
            }
        }

        /// <summary>
        /// Fills the folder spinner from LinksAndFilesFolderInfo, putting "School Folder" with a
        /// null ID first. For example, folders (10, "Forms") and (12, "Links") give the names
        /// [School Folder, Forms, Links] and the IDs [null, 10, 12], so picking "Links" requests
        /// folder 12.
        /// </summary>
        public void populateFolders()
        {
            try
            {
                FolderId_list = new List<int?>();
                FolderName_List = new List<string>();

                var labelTagsInfo = CyteRix.cyteRix().student.LinksAndFilesFolderInfo.ToList();

                FolderName_List = labelTagsInfo.Select(row => row.LabelTagDescription).ToList();
                FolderId_list = labelTagsInfo.Select(row => (int?)row.LabelTagID).ToList();

                FolderName_List.Insert(0, "School Folder");
                FolderId_list.Insert(0, (int?)null);
                spinnerArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.spinnerStyle, Resource.Id.Label, FolderName_List);
                spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.drop_spinner_style);
                folderIds.Adapter = spinnerArrayAdapter;

                // Setting the adapter makes the spinner fire ItemSelected for position 0, which
                // loads the first folder's items. The handler from an earlier call is detached
                // first, so one selection starts a single download.
                if (folderSelectedHandler != null)
                {
                    folderIds.ItemSelected -= folderSelectedHandler;
                }
                folderSelectedHandler = new EventHandler<AdapterView.ItemSelectedEventArgs>(delegate (object sender, AdapterView.ItemSelectedEventArgs e)
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // The selected position indexes FolderId_list, which matches the adapter's
                    // list one to one, and the result comes back to downloadComplete under the
                    // LinksAndFilesDetailInfo tag.
                    int pos = ((Spinner)sender).SelectedItemPosition;
                    if (Common.isReachable())
                    {
                        SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.LinksAndFilesDetailInfo, this);
                        schoolLinksAndFilesService.GetSchoolLinksAndFilesDetailInfo(FolderId_list[pos]);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                });
                folderIds.ItemSelected += folderSelectedHandler;
            }
            catch (Exception)
            {
                // Fallback loads the root folder, also when the failure came before the insert
                // and FolderId_list is still empty.
                try
                {
                    if (Common.isReachable())
                    {
                        if (progressBar != null)
                        {
                            progressBar.Visibility = ViewStates.Visible;
                        }
                        SchoolLinksAndFilesService schoolLinksAndFilesService = new SchoolLinksAndFilesService(ServiceTag.LinksAndFilesDetailInfo, this);
                        schoolLinksAndFilesService.GetSchoolLinksAndFilesDetailInfo(FolderId_list.FirstOrDefault());
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }
                }
                catch(Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Hides the overlay and shows a generic fetch failure.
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
        /// Same as socketError() but with a caller-supplied message, as used for a failed file
        /// download.
        /// </summary>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", msg);
        }

        /// <summary>
        /// Reports the resume to insightApplication after the base handling.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume(); insightApplication.activityResumed();         
        }

        protected override void OnPause()
        {
            base.OnPause(); insightApplication.activityPaused(); 
        }

        /// <summary>
        /// Every drawer item selection only closes the drawer. Returning true marks the selection
        /// as handled.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            FindViewById<DrawerLayout>(Resource.Id.drawerLayout).CloseDrawer(GravityCompat.Start);
            return true;
        }
    }
}
