/*
 * Shows a searchable, letter-indexed directory of staff, parents or students, alongside a gallery
 * of the user's students and an expandable left navigation menu. OnCreate reads the portal
 * specifications to decide which directory kinds may be shown and picks the first allowed one;
 * OnStart, on the first start only, wires up the drawer and menu, then calls tabchange with that
 * choice. tabchange sends a DirectoryFieldInfo request, downloadComplete answers it with a
 * DirectoryInfo request, and the DirectoryInfo completion sorts the entries, inserts letter header
 * rows and binds the list. fiterType, innitial_load, namesarray and the shared CyteRix and
 * reusables data carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Interop;
using VelbeTix;
using ParentPlus_Android.Activities;
using ParentPlus_Android.Adapter;
using ParentPlus_Android.Model;
using String = System.String;
using Timer = System.Timers.Timer;

namespace ParentPlus_Android
{
    /// <summary>
    /// Portrait-locked, and orientation and screen-size changes are declared as handled, so Android
    /// does not recreate the activity on rotation and the fields set in OnCreate and OnStart stay
    /// in place.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class DirectoryActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        LinearLayout myGallerymenu, nameswitchview;
        Android.Views.View alphasearch;
        EditText seachtxt;
        /// <summary>
        /// First directory button the user may see, checked in the order staff, parents, students;
        /// it stays null when none is allowed, which OnStart treats as the no-information case.
        /// </summary>
        RadioButton rbfirst;
        /// <summary>
        /// Upper-cased first letter of every row in directoryPagedInfo.Directory, header rows
        /// included, so an index here is also a list position for datalist.SetSelection.
        /// </summary>
        string[] namesarray;
        ListView datalist;
        Android.Views.View srchView, RG, topmenu;
        /// <summary>
        /// Set by OnRestart so that OnStart's one-time drawer, menu and first-load setup runs only
        /// on the first start of this instance.
        /// </summary>
        bool ibRestart;
        /// <summary>
        /// Forces the first tabchange to load even though OnCreate has already set fiterType to the
        /// same kind that tabchange is asked for.
        /// </summary>
        private bool innitial_load = true;
        /// <summary>
        /// Current directory kind; it picks the sort key in searchOnText, the layout mode in
        /// downloadComplete and whether tabchange must reload.
        /// </summary>
        ApplicationEnumsUserType fiterType;
        Android.Widget.ScrollView scView;
        /// <summary>
        /// Image bytes from the latest getImageStudentId download, overwritten by every call.
        /// </summary>
        byte[] bytes;
        ISharedPreferences preference;

        LinearLayout progressBar;

        private DrawerLayout nav_drawer;
        private ExpandableListView nav_expandableList;
        private LeftMenuAdapter menuAdapter;
        /// <summary>
        /// Index of the menu group most recently clicked; -1 means none yet.
        /// </summary>
        private int lastExpandedPosition = -1;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            try
            {
                // The no-title feature has to be requested before SetContentView, because Android
                // rejects window feature requests once content has been added.
                RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);

                base.OnCreate(bundle);
                SetContentView(Resource.Layout.directory);

                progressBar = FindViewById<LinearLayout>(Resource.Id.progressBar);
                // The spinner stays visible until a load finishes or OnStart takes the
                // no-information path.
                progressBar.Visibility = ViewStates.Visible;

                topmenu = FindViewById<Android.Views.View>(Resource.Id.topmenu);
                srchView = this.FindViewById(Resource.Id.searchview);

                seachtxt = (EditText)srchView.FindViewById(Resource.Id.srchtxt);
                seachtxt.ImeOptions = ImeAction.Done;

                datalist = (ListView)FindViewById(Resource.Id.datalist);
                TextView pagetitle = (TextView)FindViewById(Resource.Id.pagetitle);


                alphasearch = this.FindViewById(Resource.Id.alphasearch);
                // The letter index stays hidden until tabchange or a finished directory load shows
                // it.
                alphasearch.Visibility = ViewStates.Gone;

                pagetitle.Text = "Directory";

                scView = FindViewById<Android.Widget.ScrollView>(Resource.Id.scrll);

                ((TextView)this.FindViewById(Resource.Id.parentname)).Text = reusables.parentname;

                ((ImageView)this.FindViewById(Resource.Id.title_icon)).SetImageResource(Resource.Drawable.directory);


                myGallerymenu = (LinearLayout)FindViewById(Resource.Id.gallerymenu);
                nameswitchview = (LinearLayout)FindViewById(Resource.Id.nameswitch);

                // Runs before OnStart, so nav_drawer has not been assigned yet and insertPhoto
                // receives null for it here.
                menuStudents();


                // Counts how many directory kinds are allowed; it decides below whether a single
                // label or the radio group is shown.
                int checker = 0;

                RadioButton Employees = (RadioButton)FindViewById(Resource.Id.Employees);
                // The order of these three checks sets the priority. For example, with parents and
                // students allowed but not staff, parents becomes rbfirst and is checked,
                // fiterType is CONTACT and checker ends at 2, so the radio group is shown.
                if (checkInnerPermissions("SHOW TEACHER DIRECTORY", "PARENT_LOGIN"))
                {
                    rbfirst = (RadioButton)FindViewById(Resource.Id.Employees);
                    fiterType = ApplicationEnumsUserType.STAFF;
                    Employees.Visibility = ViewStates.Visible;
                    checker++;
                }
                else
                {
                    Employees.Visibility = ViewStates.Gone;
                }

                RadioButton parents = (RadioButton)FindViewById(Resource.Id.parents);
                if (checkInnerPermissions("SHOW PARENT DIRECTORY", "PARENT_LOGIN"))
                {
                    parents.Visibility = ViewStates.Visible;
                    checker++;
                    if (rbfirst == null)
                    {
                        rbfirst = (RadioButton)FindViewById(Resource.Id.parents);
                        fiterType = ApplicationEnumsUserType.CONTACT;
                        parents.Checked = true;
                    }
                }
                else
                {
                    parents.Visibility = ViewStates.Gone;
                }

                RadioButton students = (RadioButton)FindViewById(Resource.Id.students);
                if (checkInnerPermissions("SHOW STUDENT DIRECTORY", "PARENT_LOGIN"))
                {
                    students.Visibility = ViewStates.Visible;
                    if (rbfirst == null)
                    {
                        rbfirst = (RadioButton)FindViewById(Resource.Id.students);
                        fiterType = ApplicationEnumsUserType.STUDENT;
                        students.Checked = true;
                    }
                    checker++;
                }
                else
                {
                    students.Visibility = ViewStates.Gone;
                }

                TextView innertype = (TextView)FindViewById(Resource.Id.innertype);
                RG = this.FindViewById(Resource.Id.general_rg);

                if (checker == 0)
                {
                    innertype.Visibility = ViewStates.Gone;
                }
                // With exactly one kind allowed the radio group is hidden and the label names that
                // kind; for example, students alone gives "Student".
                if (checker == 1)
                {
                    innertype.Visibility = ViewStates.Visible;
                    RG.Visibility = ViewStates.Gone;
                    if (fiterType == ApplicationEnumsUserType.STAFF)
                    {
                        innertype.Text = "Staff";
                    }
                    else if (fiterType == ApplicationEnumsUserType.CONTACT)
                    {
                        innertype.Text = "Parent";
                    }
                    else if (fiterType == ApplicationEnumsUserType.STUDENT)
                    {
                        innertype.Text = "Student";
                    }
                }
                else
                {
                    // Reached whenever checker is not 1, including 0, so with nothing allowed RG
                    // is set visible while all three of its buttons are gone.
                    innertype.Visibility = ViewStates.Gone;
                    RG.Visibility = ViewStates.Visible;
                }

                // Only the keyboard's Done action runs a search; any other action stays unhandled
                // and gets the default behaviour.
                seachtxt.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
                {
                    e.Handled = false;

                    if (e.ActionId == ImeAction.Done)
                    {
                        searchOnText((Android.Views.View)sender);
                        e.Handled = true;
                    }
                };
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                // Any failure during setup is reported through generalInsight with the class and
                // method names, and the activity keeps whatever views were set before the throw.
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles taps on top-level menu groups. Only one group stays expanded at a time, an
        /// expanded group collapses when tapped again, and a group without visible children or
        /// without a submenu acts as a direct link.
        /// </summary>
        void NavMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            try
            {
                // Collapses the previously expanded group when a different group is tapped, which
                // keeps a single group open.
                if (lastExpandedPosition != -1
                    && e.GroupPosition != lastExpandedPosition)
                {
                    nav_expandableList.CollapseGroup(lastExpandedPosition);
                }

                lastExpandedPosition = e.GroupPosition;

                // Tapping a group that is already open only closes it, without navigating.
                if (nav_expandableList.IsGroupExpanded(e.GroupPosition))
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // A group is treated as a leaf when none of its children in leftMenuChildList
                    // is visible, or when its entry has no submenu; either condition alone is
                    // enough.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 ||
                        (!reusables.leftMenuList[e.GroupPosition].HasSubMenu))
                    {

                        nav_drawer.CloseDrawers();

                        // Positions follow the order of reusables.leftMenuList. Positions with no
                        // case, such as 9, only close the drawer.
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
                                // Position 6 can hold either the Email or the Message entry, so
                                // the entry's Name decides the target; any other name does
                                // nothing.
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    // The "frompage" value in the AppData preferences is cleared
                                    // to an empty string before the mail screen opens, and it is
                                    // written with Apply.
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editors2 = preference.Edit();
                                    editors2.PutString("frompage", "");
                                    editors2.Apply();
                                    reusables.navigate(this, "OpenEmail", null, 0);
                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor editors2 = preference.Edit();
                                    editors2.PutString("frompage", "");
                                    editors2.Apply();
                                    reusables.navigate(this, "OpenMessage", null, 0);
                                }

                                break;

                            case 7:
                                reusables.navigate(this, "ClassActivity", null, 0);
                                // The progress-report flag is set on the shared reusables after
                                // navigate has been called, not before.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;

                            case 8:
                                reusables.TimerReset(this);
                                break;

                            // Position 10 navigates to "Directory" even though this activity shows
                            // the directory.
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

                        // Returning here skips the expand-and-select step that follows for groups
                        // with children.
                        return;
                    }

                    // Groups that have visible children are expanded and selected instead of
                    // navigating.
                    nav_expandableList.ExpandGroup(e.GroupPosition);
                    nav_expandableList.SetSelectedGroup(e.GroupPosition);
                }
            }
            catch (Exception ex)
            {
                // The spinner is hidden on failure so that it does not stay on screen after an
                // error.
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;

                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles taps on submenu items. It acts only when the item's group is expanded, collapses
        /// that group, then navigates mainly by group position, using the child position only
        /// inside groups 6 and 8.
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
                            // Inside group 6, child 0 opens email and child 1 opens messages;
                            // other children do nothing.
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editors2 = preference.Edit();
                                editors2.PutString("frompage", "");
                                editors2.Apply();
                                reusables.navigate(this, "OpenEmail", null, 0);
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editors2 = preference.Edit();
                                editors2.PutString("frompage", "");
                                editors2.Apply();
                                reusables.navigate(this, "OpenMessage", null, 0);
                            }
                            break;

                        case 7:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;

                        case 8:
                            reusables.TimerReset(this);

                            // Only child 0 of group 8 navigates, after clearing "frompage"; the
                            // timer is reset for every child of that group.
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor editors2 = preference.Edit();
                                editors2.PutString("frompage", "");
                                editors2.Apply();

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

                // The drawer is closed on every path that does not throw, including when the group
                // was not expanded.
                nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;

                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Marks the instance as restarted so the next OnStart skips its one-time setup, and
        /// reports the restart to insightApplication.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();

            ibRestart = true;
            insightApplication.activityRestarted(this);
        }

        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                // One-time setup for this instance: the drawer, the menu and the first directory
                // load.
                if (!ibRestart)
                {
                    var menuBtn = this.FindViewById(Resource.Id.menuBtn);
                    nav_drawer = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
                    // The toggle is created without a toolbar and synced so that its state matches
                    // the drawer.
                    var nav_drawerToggle = new ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.open_left_menu, Resource.String.close_left_menu);
                    nav_drawer.AddDrawerListener(nav_drawerToggle);
                    nav_drawerToggle.SyncState();

                    progressBar = FindViewById<LinearLayout>(Resource.Id.progressBar);

                    // The menu button first collapses the last expanded group, so the drawer
                    // always opens with the groups folded, and then toggles the drawer.
                    menuBtn.Click += delegate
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

                    nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.nav_expandableList);
                    var navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
                    navigationView.SetNavigationItemSelectedListener(this);

                    // The menu data has to be prepared before the adapter is built on it. The
                    // index-based edits below assume leftMenuList has at least four entries.
                    reusables.PrepareLeftMenuData();
                    menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                    nav_expandableList.SetGroupIndicator(null);
                    nav_expandableList.SetAdapter(menuAdapter);
                    // Removing the handlers before adding them means a repeated setup cannot
                    // attach each handler twice.
                    nav_expandableList.ChildClick -= NavMenu_ChildClick;
                    nav_expandableList.ChildClick += NavMenu_ChildClick;
                    nav_expandableList.GroupClick -= NavMenu_GroupClick;
                    nav_expandableList.GroupClick += NavMenu_GroupClick;

                    reusables.menuPermissions(this);

                    // During a new-year transition, entries 1 and 3 are hidden, and a ShrtCutImg
                    // of 0 is turned into -1.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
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

                    // For example, with the transition on and ShrtCutImg 0, it becomes -1 above
                    // and entry 1 stays hidden; with the transition on and any other ShrtCutImg,
                    // entry 1 is shown again here with the shortcut's name and image.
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

                    // No directory kind is allowed, so the navigation and search views are hidden
                    // and the list shows the no-information row; the spinner is turned off here
                    // because no request is made.
                    if (rbfirst == null)
                    {
                        this.FindViewById(Resource.Id.pagenavigate).Visibility = ViewStates.Gone;
                        this.FindViewById(Resource.Id.searchview).Visibility = ViewStates.Gone;

                        List<String> l = new List<String>() { GetString(Resource.String.no_information), "test" };
                        datalist.Adapter = new general_adapter_1(this, 0, "NO-INFO", l);

                        progressBar.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Starts the first load for the preferred kind; innitial_load makes it go
                        // ahead although fiterType already matches.
                        tabchange(rbfirst);
                    }
                }

                ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(seachtxt.WindowToken, HideSoftInputFlags.None);
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rebuilds the student photo gallery from CyteRix.getStudents(), taking each image from
        /// reusables.DirStudentImgs when it is cached and downloading it otherwise.
        /// </summary>
        public void menuStudents()
        {
            try
            {
                StudentInfo[] students = VelbeTix.CyteRix.cyteRix().getStudents();
                int count = 0;

                // Clears the gallery first so that calling this again does not duplicate the
                // thumbnails.
                myGallerymenu.RemoveAllViews();
                foreach (StudentInfo student in students)
                {
                    Android.Graphics.Bitmap img_ = null;
                    // The shared cache is created on first use.
                    if (reusables.DirStudentImgs == null)
                    { reusables.DirStudentImgs = new List<reusables.GUID_IMG>(); }
                    // Cache entries are matched on both Guid and StudentID; when several match,
                    // the first one is used.
                    reusables.GUID_IMG[] studentGUID = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                    if (studentGUID.Length > 0)
                    {
                        img_ = studentGUID[0].IMG;
                    }
                    else
                    {
                        // On a miss the result is cached even when it is null, so later calls
                        // reuse that null image and do not download again.
                        img_ = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG g = new reusables.GUID_IMG();
                        g.IMG = img_;
                        g.ID = student.StudentID;
                        g.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(g);
                    }
                    // count gives each thumbnail its position in the gallery.
                    myGallerymenu.AddView(insertPhoto(img_, student.FirstName, count, "Menu", nav_drawer));

                    count++;
                }
                reusables.TimerReset(this);
            }
            catch (Exception e)
            {

                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns true only when portalSpecInfo holds at least one entry whose description and
        /// subgroup both equal the arguments and whose value is exactly "Y"; a null list returns
        /// false.
        /// </summary>
        public bool checkInnerPermissions(string modulename, string sub_grp)
        {
            if (CyteRix.cyteRix().portalSpecInfo != null)
            {
                // The string comparisons are exact and case-sensitive, so "y" or names with extra
                // spaces do not count.
                int check = CyteRix.cyteRix().portalSpecInfo.Where(r => r.SpecificationDescription == modulename && r.SpecificationSubGroup == sub_grp && r.SpecificationValue == "Y").Count();
                if (check > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clearing the text and searching again reloads the unfiltered list for the current kind.
        /// </summary>
        [Export("searchTextClr")]
        public void searchTextClr(Android.Views.View v)
        {
            seachtxt.Text = "";
            searchOnText(v);
        }

        /// <summary>
        /// Jumps the list to the letter shown on the tapped index view, or to the next letter that
        /// has entries.
        /// </summary>
        [Export("ScrollToAlphasearch")]
        public void ScrollToAlphasearch(Android.Views.View v)
        {
            reusables.TimerReset(this);
            string x = ((TextView)v).Text;
            char y = x[0];

            try
            {
                // Because header rows come before their names, the first index of a letter is that
                // letter's header. For example, tapping "C" with no C names but some D names steps
                // to "D" and selects the D header.
                int mypos = Array.IndexOf(namesarray, x);

                // The search stops at 'Z'; when no later letter has entries, mypos stays negative.
                while (mypos < 0 && y != 'Z')
                {
                    y = (char)(y + 1);
                    x = y.ToString();
                    mypos = Array.IndexOf(namesarray, x);
                }
                // When nothing matches, the list position is left as it is.
                if (mypos >= 0)
                {
                    datalist.SetSelection(mypos);
                }
            }
            catch (Exception e)
            {

                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Switches the directory kind by the tapped view's Tag. A kind is reloaded only when it
        /// differs from fiterType or on the first call, and loading starts with a
        /// DirectoryFieldInfo request.
        /// </summary>
        [Export("tabchange")]
        public void tabchange(Android.Views.View v)
        {
            if (Common.isReachable())
            {


                try
                {
                    alphasearch.Visibility = ViewStates.Visible;

                    nav_drawer.CloseDrawers();
                    reusables.TimerReset(this);
                    // Tags other than "STAFF", "PARENT" and "STUDENT" load nothing, but
                    // innitial_load is still cleared below.
                    string osinfo = v.Tag.ToString();

                    if (osinfo == "STAFF")
                    {
                        // The innitial_load check lets the first call through; for example,
                        // OnCreate sets STAFF and OnStart then calls this with the staff button,
                        // which would otherwise be skipped.
                        if (fiterType != ApplicationEnumsUserType.STAFF || innitial_load)
                        {
                            seachtxt.Text = "";
                            progressBar.Visibility = ViewStates.Visible;
                            fiterType = ApplicationEnumsUserType.STAFF;
                            // The search text is cleared first, so the list that follows this
                            // request is unfiltered.
                            DirectorysService dir = new DirectorysService(ServiceTag.DirectoryFieldInfo, this);
                            dir.GetItemDescriptionForDirectory(fiterType);
                        }
                    }
                    else if (osinfo == "PARENT")
                    {
                        if (fiterType != ApplicationEnumsUserType.CONTACT || innitial_load)
                        {
                            seachtxt.Text = "";
                            progressBar.Visibility = ViewStates.Visible;
                            fiterType = ApplicationEnumsUserType.CONTACT;
                            DirectorysService dir = new DirectorysService(ServiceTag.DirectoryFieldInfo, this);
                            dir.GetItemDescriptionForDirectory(fiterType);
                        }
                    }
                    else if (osinfo == "STUDENT")
                    {
                        if (fiterType != ApplicationEnumsUserType.STUDENT || innitial_load)
                        {
                            seachtxt.Text = "";
                            progressBar.Visibility = ViewStates.Visible;
                            fiterType = ApplicationEnumsUserType.STUDENT;
                            DirectorysService dir = new DirectorysService(ServiceTag.DirectoryFieldInfo, this);
                            dir.GetItemDescriptionForDirectory(fiterType);
                        }
                    }

                    // After the first call, tapping the tab that is already selected no longer
                    // reloads.
                    innitial_load = false;
                }
                catch (Exception e)
                {
                    reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            else
            {
                // Offline, the spinner is hidden and an alert is shown; fiterType is left
                // unchanged.
                progressBar.Visibility = ViewStates.Gone;
                reusables.ShowNetworkAlertMessage(this);
            }
        }

        /// <summary>
        /// The Export handlers below are reachable from layout onClick attributes by name; most
        /// only forward to helper methods and pass this activity's drawer.
        /// </summary>
        [Export("OpenShortCut")]
        public void OpenShortCut(Android.Views.View v)
        {
            OpenShortCutmethod(v, nav_drawer);
        }

        [Export("openSettings")]
        public void OpenSettings(Android.Views.View v)
        {
            openSettings(v, nav_drawer);
        }

        [Export("openLogout")]
        public void OpenLogout(Android.Views.View v)
        {
            openLogout(v, nav_drawer);
        }

        /// <summary>
        /// Searches the current directory kind by the typed text, asking for page 1. CONTACT sorts
        /// by "parentName" and STAFF and STUDENT by "studentName"; the DirectoryInfo completion
        /// then rebuilds the list.
        /// </summary>
        [Export("searchOnText")]
        public void searchOnText(Android.Views.View v)
        {
            try
            {
                reusables.TimerReset(this);
                ((InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(seachtxt.WindowToken, HideSoftInputFlags.None);
                String name_text = seachtxt.Text;
                if (Common.isReachable())
                {
                    DirectorysService dir = new DirectorysService(ServiceTag.DirectoryInfo, this);

                    progressBar.Visibility = ViewStates.Visible;
                    if (fiterType == ApplicationEnumsUserType.STAFF)
                    {
                        dir.GetDirectoryInfo(fiterType, true, name_text, 1, "studentName");
                    }
                    else if (fiterType == ApplicationEnumsUserType.CONTACT)
                    {
                        dir.GetDirectoryInfo(fiterType, true, name_text, 1, "parentName");
                    }
                    else if (fiterType == ApplicationEnumsUserType.STUDENT)
                    {
                        dir.GetDirectoryInfo(fiterType, true, name_text, 1, "studentName");
                    }
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles taps on drawer shortcut views by their Tag, and only while the drawer is open;
        /// with the drawer closed it only hides the spinner it just showed.
        /// </summary>
        [Export("OpenDetail")]
        public void OpenDetail(Android.Views.View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                reusables.TimerReset(this);
                string type = v.Tag.ToString();
                reusables.isFromGroupCalendar = false;

                if (nav_drawer.IsDrawerOpen(GravityCompat.Start))
                {
                    if (type.Equals("Newsfeed"))
                    {
                        reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                        nav_drawer.CloseDrawers();
                    }
                    else if (type.Equals("directory"))
                    {
                        // This activity already shows the directory, so only the spinner and the
                        // drawer are closed.
                        progressBar.Visibility = ViewStates.Gone;
                        nav_drawer.CloseDrawers();
                    }
                    else if (type.Equals("LinksAndFiles"))
                    {
                        nav_drawer.CloseDrawers();
                        reusables.navigate(this, "LinksAndFiles", null, 0);
                    }
                    else if (type.Equals("Homework"))
                    {
                        // This branch navigates without closing the drawer or hiding the spinner.
                        reusables.navigate(this, "Homework", null, 0);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        nav_drawer.CloseDrawers();
                    }
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        [Export("OpenFromMenu")]
        public void OpenFromMenu(Android.Views.View v)
        {
            // The drawer's scroll view is moved before the menu section is expanded.
            this.scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }

        [Export("OpenEmailMessage")]
        public void OpenEmailMessage(Android.Views.View v)
        {
            this.scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }

        [Export("openCalendar")]
        public void openCalendar(Android.Views.View v)
        {
            openCalendarMethod(v, nav_drawer);
        }

        [Export("openGroups")]
        public void openGroups(Android.Views.View v)
        {
            openGroupsMethod(v, nav_drawer);
        }

        [Export("openDashboard")]
        public void openDashboard(Android.Views.View v)
        {
            openDashboardMethod(v, nav_drawer);
        }

        /// <summary>
        /// Runs the DirectoryFieldInfo completion directly, which requests the list again for the
        /// current kind and restores the search views hidden by ViewStudents.
        /// </summary>
        [Export("CloseStudentDialog")]
        public void CloseStudentDialog(Android.Views.View v)
        {
            downloadComplete(ServiceTag.DirectoryFieldInfo);
        }

        /// <summary>
        /// Back handling is passed to OnBackPressedMethod with the drawer, which can close the
        /// drawer and not leave the screen.
        /// </summary>
        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }





        #region Service Callbacks

        /// <summary>
        /// Completion handler for the ServiceTag given to the services this activity creates. It
        /// branches on the tag: DirectoryInfo binds the list, DirectoryFieldInfo chains the list
        /// request, ViewStudents switches to the student view, and Login runs
        /// checkforfourparameters.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag == ServiceTag.DirectoryInfo)
                {

                    // Restores the search bar, letter index, radio group and top menu that the
                    // ViewStudents branch hides.
                    alphasearch.Visibility = ViewStates.Visible;
                    srchView.Visibility = ViewStates.Visible;
                    RG.Visibility = ViewStates.Visible;
                    topmenu.Visibility = ViewStates.Visible;
                    Boolean iscontent = false;
                    if (CyteRix.cyteRix().student.directoryPagedInfo != null && CyteRix.cyteRix().student.directoryPagedInfo.Directory.Count() > 0)
                    {
                        iscontent = true;
                        // final_type tells the adapter which layout to use: 0 for staff, 1 for
                        // parents and 2 for students.
                        int final_type = 0;
                        if(fiterType == ApplicationEnumsUserType.STAFF)
                        {
                            final_type = 0;
                        }
                        else if (fiterType == ApplicationEnumsUserType.CONTACT)
                        {
                            final_type = 1;
                        }
                        else if (fiterType == ApplicationEnumsUserType.STUDENT)
                        {
                            final_type = 2;
                        }

                        // Sorting on the upper-cased name gives a case-insensitive order, and the
                        // sorted array is written back to the shared model.
                        CyteRix.cyteRix().student.directoryPagedInfo.Directory = CyteRix.cyteRix().student.directoryPagedInfo.Directory.OrderBy(r => r.Name.ToUpper()).ToArray();

                        namesarray = CyteRix.cyteRix().student.directoryPagedInfo.Directory.Select(r => r.Name.ToUpper().Substring(0, 1)).ToArray();

                        var resultList = CyteRix.cyteRix().student.directoryPagedInfo.Directory.ToList();
                        string[] distinct_letters = namesarray.Distinct().ToArray();
                        
                        // Inserts one header row, whose Name is the letter, before the first
                        // person with that letter. For example, names Amy, Ben and Bob give
                        // letters A, B, B, distinct letters A and B, and the rows [A, Amy, B, Ben,
                        // Bob].
                        for (int c = 0; c < distinct_letters.Length; c++)
                        {
                            DirectoryInfo d = new DirectoryInfo();
                            d.Name = distinct_letters[c];
                            // The list is sorted, so First finds the earliest person for the
                            // letter; headers inserted earlier are for other letters and cannot
                            // match.
                            var next_person = resultList.First(x => x.Name.ToUpper().StartsWith(distinct_letters[c]));
                            resultList.Insert(resultList.IndexOf(next_person), d);
                        }

                        CyteRix.cyteRix().student.directoryPagedInfo.Directory = resultList.ToArray();

                        // Recomputed after the insertion so that the indexes line up with the rows
                        // that now include headers, giving [A, A, B, B, B] in the example above.
                        namesarray = CyteRix.cyteRix().student.directoryPagedInfo.Directory.Select(r => r.Name.ToUpper().Substring(0, 1)).ToArray();

                        this.datalist.Adapter = new general_adapter_1(this, final_type, "DirectoryInfo", new List<string>() { "" });
                        this.datalist.FastScrollEnabled = true;
                    }
                    // An empty or null result shows the single no-information row.
                    if (!iscontent)
                    {
                        List<String> l = new List<String>() { GetString(Resource.String.no_information), "test" };
                        datalist.Adapter = new general_adapter_1(this, 0, "NO-INFO", l);
                    }
                    progressBar.Visibility = ViewStates.Gone;
                }
                else if (tag == ServiceTag.DirectoryFieldInfo)
                {
                    if (Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        DirectorysService dir = new DirectorysService(ServiceTag.DirectoryInfo, this);
                        // The list is always asked for with an empty search, page 1 and the
                        // "studentName" sort key, whatever the kind.
                        dir.GetDirectoryInfo(fiterType, true, "", 1, "studentName");
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this);
                    }

                }
                else if (tag == ServiceTag.ViewStudents)
                {
                    // The student view hides the search and navigation views; DirectoryInfo or
                    // CloseStudentDialog brings them back.
                    alphasearch.Visibility = ViewStates.Invisible;
                    srchView.Visibility = ViewStates.Gone;
                    RG.Visibility = ViewStates.Gone;
                    topmenu.Visibility = ViewStates.Gone;
                    datalist.Adapter = new general_adapter_1(this, 0, "viewStudents", new List<string>() { "" });
                }

                else if (tag == ServiceTag.Login)
                {
                    // After a login completes, checkforfourparameters is run for this activity.
                    BaseActivity.checkforfourparameters(this);
                }
                reusables.TimerReset(this);
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                // On failure the letter index is hidden, so it cannot point into a list that was
                // not rebuilt.
                alphasearch.Visibility = ViewStates.Gone;
          
            }
        }

        /// <summary>
        /// Downloads a staff or student photo by id and Guid, shows it in iv, and adds an entry to
        /// reusables.DirStaffImgs or DirStudentImgs.
        /// </summary>
        public void getImageStudentId(long studentId, String guid, Int32 position, Android.Widget.ImageView iv, bool isStaff)
        {
            Android.Graphics.Bitmap imagedata;
            try
            {


                imagedata = null;
                if (Common.isReachable())
                {
                    VelbeTix.StudentsService category = new VelbeTix.StudentsService(ServiceTag.StudentImage, this);
                    if (isStaff)
                    {
                        // studentId is cast to int for the download call.
                        bytes = category.downloadStaffImageById((int)studentId, guid);
                    }
                    else
                    {
                        bytes = category.downloadStudentImageById((int)studentId, guid);
                    }
                }
                else
                {
                    // Offline there are no bytes, so the image view gets the background drawable
                    // below.
                    bytes = null;
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }

                if (bytes != null)
                {
                    // DecodeByteArray returns null for data it cannot decode; then the view keeps
                    // its previous image.
                    imagedata = Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                }
                else
                {
                    iv.SetImageResource(Resource.Drawable.background);
                }

                // An entry is added whether or not a bitmap was decoded. DirStaffImgs has to exist
                // already, because it is not created here, unlike DirStudentImgs in menuStudents.
                reusables.GUID_IMG g = new reusables.GUID_IMG();
                g.IMG = imagedata;
                g.ID = studentId;
                g.GUID = guid;
                if (isStaff)
                {
                    reusables.DirStaffImgs.Add(g);
                }
                else
                {
                    reusables.DirStudentImgs.Add(g);
                }
                if (imagedata != null)
                {
                    // The bitmap is set through RunOnUiThread.
                    RunOnUiThread(() => iv.SetImageBitmap(imagedata));
                }
            }
            catch (Exception e)
            {

                reusables.generalInsight(e, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Failure callback: it hides the spinner and shows the generic fetch-error alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Socket-failure callback: same handling as error.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }



        /// <summary>
        /// Reports the resume to insightApplication after the base class has resumed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            insightApplication.activityResumed();
        }

        /// <summary>
        /// Reports the pause to insightApplication after the base class has paused.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            insightApplication.activityPaused();
        }

        /// <summary>
        /// Any item selected in the NavigationView only closes the drawer; returning true reports
        /// the selection as handled.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            FindViewById<DrawerLayout>(Resource.Id.nav_drawer).CloseDrawer(GravityCompat.Start);
            return true;
        }

        #endregion
    }
}
