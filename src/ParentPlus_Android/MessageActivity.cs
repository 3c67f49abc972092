/*
 * Hosts the messaging screen: a left navigation drawer with an expandable menu, a strip of student
 * photos, and a content area that shows one messaging fragment at a time. OnCreate wires the
 * drawer and menu, adjusts menu entries from login flags and the stored shortcut, builds the
 * student strip, starts a user-type request, then reads "frompage" from the "AppData" shared
 * preferences to choose between the list, detail, recipient, compose and reply fragments. Menu and
 * button handlers hand a target name to reusables.navigate; exported methods serve layout click
 * bindings. Most steps reset reusables' timer, and failures are logged through
 * reusables.generalInsight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using ParentPlus_Android.Activities;
using VelbeTix;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Java.Interop;
using ParentPlus_Android.Adapter;
using Android.Support.V4.App;
using static Android.Widget.ExpandableListView;

namespace ParentPlus_Android
{
    /// <summary>
    /// The activity is not recreated on screen size or orientation changes and is locked to
    /// portrait, so OnCreate runs once per launch and its fragment choice is not lost on rotation.
    /// The soft keyboard starts hidden.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class MessageActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
        
    {
        /// <summary>
        /// Read from the "fromClassView" intent extra in OnCreate; false when the extra is absent.
        /// </summary>
        public bool fromClassView = false;

        public AnnouncementInfo announcement;
        LinearLayout myGallerymenu;
        ListView HM_info;
        TextView anounceCount, notifCount;
        bool ibRestart = false;
        /// <summary>
        /// Holds each fragment committed by ShowFragment, at most once each, because ShowFragment
        /// checks Contains before pushing.
        /// </summary>
        Stack<Android.Support.V4.App.Fragment> mStackFragments;
        /// <summary>
        /// The fragment most recently committed by ShowFragment.
        /// </summary>
        Android.Support.V4.App.Fragment mCurrentFragment;

        MessageListFragment messageListFragment;
        MessageDetailFragment messageDetailFragment;
        NewMessageFragment newMessageFragment;
        AddRecipientsMessageFragment addRecipientsMessageFragment;
        /// <summary>
        /// Message id read from the "msgId" preference, 0 when absent, and passed to
        /// MessageDetailFragment when frompage is "msg_detail".
        /// </summary>
        private int msgId;

        private LinearLayout message_Header, searchOption;
        private TextView tabName;
        private ScrollView scView;
        private ISharedPreferences preference;
        LinearLayout progressBar;
        private DrawerLayout nav_drawer;
        private ExpandableListView nav_expandableList;
        private LeftMenuAdapter menuAdapter;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {

                // A window feature must be requested before the content view is set, so this runs
                // ahead of SetContentView.
                base.RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                fromClassView = this.Intent.GetBooleanExtra("fromClassView", false);
                SetContentView(Resource.Layout.MessageActivity);

                message_Header = (LinearLayout)FindViewById(Resource.Id.message_Header);
                searchOption = (LinearLayout)FindViewById(Resource.Id.searchOption);


                progressBar = FindViewById<LinearLayout>(Resource.Id.progressBarlayout);

                Android.Views.View leftMenu = (Android.Views.View)this.FindViewById(Resource.Id.leftMenu);
                nav_drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
                // No toolbar is passed, so the toggle only tracks drawer open and close events;
                // SyncState aligns it with the drawer's current state.
                var toggle = new Android.Support.V7.App.ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.AccessibilityDrawerOpened, Resource.String.AccessibilityDrawerClosed);
                nav_drawer.AddDrawerListener(toggle);
                toggle.SyncState();
                progressBar = FindViewById<LinearLayout>(Resource.Id.progressBarlayout);


                // Collapses the last expanded group so the drawer reopens collapsed, then toggles
                // the drawer. The handler reads nav_expandableList, which is assigned below; this
                // works because a click can only be handled after OnCreate has returned.
                leftMenu.Click += delegate
                {
                    if (lastExpandedPosition != -1)
                        nav_expandableList.CollapseGroup(lastExpandedPosition);

                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                        nav_drawer.CloseDrawer((int)GravityFlags.Start);
                    else
                        nav_drawer.OpenDrawer((int)GravityFlags.Start);

                    reusables.TimerReset(this);
                };

                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.navigationMenu);
                FindViewById<NavigationView>(Resource.Id.nav_view).SetNavigationItemSelectedListener(this);

                // The menu data must be prepared before the adapter is built, because the adapter
                // takes reusables.leftMenuList and leftMenuChildList directly.
                reusables.PrepareLeftMenuData();
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);

                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing each handler before adding it keeps exactly one subscription even if
                // this code runs again on the same list view.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;
                reusables.menuPermissions(this);

                tabName = (TextView)FindViewById(Resource.Id.tabName);
                scView = (ScrollView)FindViewById(Resource.Id.scView);

                // With the new-year transition enabled, menu entries 1 and 3 are hidden and a
                // ShrtCutImg of 0 becomes -1. Entry 1 is decided again below. For example,
                // ShrtCutImg 0 becomes -1 and entry 1 stays hidden; ShrtCutImg 5 hides entry 1
                // here, but the block below shows it again with the shortcut name and image.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[1].IsVisible = false;
                    reusables.leftMenuList[3].IsVisible = false;

                    if (reusables.ShrtCutImg == 0)
                        reusables.ShrtCutImg = -1;
                }
                else
                {
                    reusables.leftMenuList[3].IsVisible = true;
                }


                anounceCount = (TextView)FindViewById(Resource.Id.anounceCount);
                notifCount = (TextView)FindViewById(Resource.Id.notifCount);
                HM_info = (ListView)FindViewById(Resource.Id.hmwkInfo);
                myGallerymenu = (LinearLayout)FindViewById(Resource.Id.myGallerymenu);

                // The "00" format pads to two digits, so both counters start as "00"; a value of 7
                // would show as "07".
                notifCount.Text = 0.ToString("00");
                anounceCount.Text = 0.ToString("00");

                TextView headingStudent = (TextView)FindViewById(Resource.Id.headingStudent);
                headingStudent.Text = reusables.parentname;

                // A ShrtCutImg of -1 means no shortcut; otherwise menu entry 1 takes the
                // shortcut's name and image. This runs after the new-year block, so its setting
                // for entry 1 wins.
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

                ImageView open_Menu = (ImageView)FindViewById(Resource.Id.open_Menu);
                open_Menu.SetImageResource(Resource.Mipmap.menu_icon);

                // Needs myGallerymenu and nav_drawer, which are assigned above.
                menuStudents();

                // The stack must exist before any ShowFragment call, because ShowFragment uses
                // Contains and Push on it. A null stack would throw, the catch below would log it,
                // and no fragment would be shown.
                mStackFragments = new Stack<Android.Support.V4.App.Fragment>();
                mCurrentFragment = messageListFragment;

                getUserTypeMaster();


                // "frompage" defaults to "", which falls through to the message list. Each known
                // value hides the search bar and header and shows its own fragment. "msg_reply"
                // opens NewMessageFragment with true, while "compose" opens it with false.
                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                frompage = preference.GetString("frompage", "");
                msgId = preference.GetInt("msgId", 0);
                if (frompage.Equals("msg_detail"))
                {

                    tabName.Text = "Message: Details";
                    searchOption.Visibility = Android.Views.ViewStates.Gone;
                    message_Header.Visibility = Android.Views.ViewStates.Gone;
                    messageDetailFragment = new MessageDetailFragment(msgId, frompage);
                    ShowFragment(messageDetailFragment);


                }
                else if (frompage.Equals("addreci"))
                {
                    tabName.Text = "Messages: Select Recipient";
                    searchOption.Visibility = Android.Views.ViewStates.Gone;
                    message_Header.Visibility = Android.Views.ViewStates.Gone;
                    addRecipientsMessageFragment = new AddRecipientsMessageFragment(frompage);
                    ShowFragment(addRecipientsMessageFragment);


                }
                else if (frompage.Equals("compose"))
                {

                    tabName.Text = "Messages: New";
                    searchOption.Visibility = Android.Views.ViewStates.Gone;
                    message_Header.Visibility = Android.Views.ViewStates.Gone;
                    newMessageFragment = new NewMessageFragment(false);
                    ShowFragment(newMessageFragment);


                }
                else if (frompage.Equals("msg_reply"))
                {

                    searchOption.Visibility = Android.Views.ViewStates.Gone;
                    message_Header.Visibility = Android.Views.ViewStates.Gone;
                    newMessageFragment = new NewMessageFragment(true);
                    ShowFragment(newMessageFragment);

                }
                else
                {
                    tabName.Text = "Messages: All";
                    messageListFragment = new MessageListFragment();
                    ShowFragment(messageListFragment);
                }

                // Written after the fragment is chosen. Apply updates the in-memory preferences at
                // once and writes to disk in the background.
                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                ISharedPreferencesEditor editor = preference.Edit();
                editor.PutString("recipientpage", "staff");

                editor.Apply();


                reusables.TimerReset(this);

            }
            catch (Exception ee)
            {
                // Any exception ends the rest of OnCreate and is logged with the class and method
                // names.
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// Set in OnCreate from the "frompage" preference.
        /// </summary>
        private string frompage = "";

        /// <summary>
        /// Keeps only one group expanded. A group with no visible children, or flagged as having no
        /// submenu, navigates at once by its position; any other group expands. Positions 9 and
        /// anything above 12 do nothing.
        /// </summary>
        private void NavMenu_GroupClick(object sender, GroupClickEventArgs e)
        {
            try
            {
                // Collapses the previously expanded group only when a different group was tapped;
                // tapping the same group is handled by the expanded check below.
                if (lastExpandedPosition != -1 && e.GroupPosition != lastExpandedPosition)
                    nav_expandableList.CollapseGroup(lastExpandedPosition);

                // Recorded before the toggle, so the leftMenu click handler can collapse this
                // group the next time the drawer opens.
                lastExpandedPosition = e.GroupPosition;

                if (nav_expandableList.IsGroupExpanded(e.GroupPosition) == true)
                {
                    nav_expandableList.CollapseGroup(e.GroupPosition);
                }
                else
                {
                    // Counts visible children of this group. For example, a group whose children
                    // are all hidden gives 0, so it acts as a direct link even if HasSubMenu is
                    // true.
                    if (reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count() == 0 || !reusables.leftMenuList[e.GroupPosition].HasSubMenu)
                    {
                        nav_drawer.CloseDrawers();
                        // Menu positions are fixed: 0 home, 1 class, 2 switch school, 3 homework,
                        // 4 announcements, 5 calendar, 6 email or message, 7 progress reports, 8
                        // timer only, 10 directory, 11 links and files, 12 groups.
                        switch (e.GroupPosition)
                        {
                            case 0:
                                reusables.navigate(this, "HomeActivity", null, 0);
                                break;

                            case 1:
                                {
                                    reusables.navigate(this, "ClassActivity", null, 0);
                                    break;
                                }
                            case 2:
                                {
                                    reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                                    break;
                                }
                            case 3:
                                {
                                    reusables.navigate(this, "Homework", null, 0);
                                    break;
                                }
                            case 4:
                                {
                                    // The same target name and index that OpenDetail uses for the
                                    // "Newsfeed" tag.
                                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                    break;
                                }
                            case 5:
                                reusables.TimerReset(this);
                                reusables.navigate(this, "CalendarActivity", null, 0);
                                break;
                            case 6:
                                // Position 6 chooses between Email and Message by the entry's
                                // current Name. Clearing "frompage" first means that when this
                                // activity is created again, OnCreate falls through to the message
                                // list.
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    var editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenEmail", null, 0);
                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                    var editor = preference.Edit();
                                    editor.PutString("frompage", "");
                                    editor.Apply();
                                    reusables.navigate(this, "OpenMessage", null, 0);
                                }
                                break;
                            case 7:
                                reusables.navigate(this, "ClassActivity", null, 0);
                                // The flag is set after navigate is called, so the code on the
                                // other side must read it later rather than during that call.
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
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
                            default:
                                break;


                        }

                    }
                    else
                    {
                        // Groups with visible children only expand here; navigation for them
                        // happens in NavMenu_ChildClick.
                        nav_expandableList.ExpandGroup(e.GroupPosition);
                        nav_expandableList.SetSelectedGroup(e.GroupPosition);
                    }
                }
            }
            catch (Exception ee)
            {
                // Hides the progress bar so an exception does not leave the spinner showing.
                if (progressBar != null)
                    progressBar.Visibility = Android.Views.ViewStates.Gone;

                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// Acts only when the child's group is still expanded: it collapses the group, then
        /// navigates by group position. Positions 6 and 8 also look at the child index. The drawer
        /// closes in every case that does not throw.
        /// </summary>
        private void NavMenu_ChildClick(object sender, ChildClickEventArgs e)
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
                            {
                                reusables.navigate(this, "ClassActivity", null, 0);
                                break;
                            }
                        case 2:
                            {
                                reusables.navigate(this, "SwitchSchoolActivity", null, 0);
                                break;
                            }
                        case 3:
                            {
                                reusables.navigate(this, "Homework", null, 0);
                                break;
                            }
                        case 4:
                            {
                                reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                                break;
                            }
                        case 5:
                            reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity", null, 0);
                            break;
                        case 6:

                            // Child 0 opens email and child 1 opens messages, clearing "frompage"
                            // first for the same reason as in the group handler; any other child
                            // does nothing.
                            if (e.ChildPosition == 0)
                            {
                                reusables.TimerReset(this);
                                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenEmail", null, 0);
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
                                reusables.navigate(this, "OpenMessage", null, 0);
                            }
                            break;
                        case 7:
                            reusables.navigate(this, "ClassActivity", null, 0);
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            // Only child 0 of group 8 navigates, to the portfolio; other children
                            // just reset the timer.
                            if (e.ChildPosition == 0)
                            {
                                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var editor = preference.Edit();
                                editor.PutString("frompage", "");
                                editor.Apply();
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
                        default:
                            break;


                    }

                }
                // Outside the expanded check, so a tap on a child of a collapsed group still
                // closes the drawer.
                nav_drawer.CloseDrawers();

            }
            catch (Exception ee)
            {
                if (progressBar != null)
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// When the network is reachable, starts a user-type request through AccountService tagged
        /// UserTypeInfoService, passing this activity, which implements iCyteRixervice. When it is
        /// not, hides the spinner and shows the network alert.
        /// </summary>
        void getUserTypeMaster()
        {
            try
            {
                if (Common.isReachable())
                {
                    AccountService serv = new AccountService(ServiceTag.UserTypeInfoService, this);
                    serv.getUserTypeInfo();

                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);

                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

         /// <summary>
         /// A fragment that is already visible only has Show queued on the transaction. Any other
         /// fragment replaces the content of mainContent and is added to the back stack, so Back
         /// returns to the previous fragment. It is pushed onto mStackFragments unless already
         /// there, and the transaction is committed, after which mCurrentFragment is updated and
         /// the spinner hidden.
         /// </summary>
         void ShowFragment(Android.Support.V4.App.Fragment fragment)
        {
            try
            {
                Android.Support.V4.App.FragmentTransaction transaction = this.SupportFragmentManager.BeginTransaction();
                if (fragment.IsVisible)
                {
                    transaction.Show(fragment);
                }
                else
                {
                    transaction.Replace(Resource.Id.mainContent, fragment);
                    transaction.AddToBackStack(null);
                    if (!mStackFragments.Contains(fragment))
                    {
                        mStackFragments.Push(fragment);
                    }
                    transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                    transaction.Commit();
                    mCurrentFragment = fragment;
                    progressBar.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// Reports the restart to insightApplication after the base lifecycle call.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            insightApplication.activityRestarted(this);
        }

        /// <summary>
        /// Resets the timer on start while ibRestart is false; the field starts false and nothing
        /// in this class changes it.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                if (ibRestart == false)
                {
                    reusables.TimerReset(this);
                }
            }
            catch (Exception ee)
            {
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }


        /// <summary>
        /// Rebuilds the student photo strip. It clears the strip, then adds one view per student,
        /// with indexes 0, 1, 2 and so on in the order getStudents returns them. Bitmaps are cached
        /// in reusables.DirStudentImgs, keyed by Guid plus StudentID.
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

                    Bitmap img = null;

                    // The shared cache is created lazily, so the first call works even if nothing
                    // has filled it yet.
                    if (reusables.DirStudentImgs == null)
                    {
                        reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                    }
                    // A cache hit takes the first match. A miss loads the image by id and Guid and
                    // caches the result, so a later rebuild, for example after returning to this
                    // screen, reuses the stored bitmap.
                    var conval = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray<reusables.GUID_IMG>();
                    if (conval.Length != 0)
                    {
                        img = conval[0].IMG;
                    }
                    else
                    {
                        img = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG ginfo = new reusables.GUID_IMG();
                        ginfo.IMG = img;
                        ginfo.ID = student.StudentID;
                        ginfo.GUID = student.Guid;
                        reusables.DirStudentImgs.Add(ginfo);
                    }




                    // The "Menu" argument and the drawer are passed along with the index, so each
                    // photo is tied to its position in the strip.
                    myGallerymenu.AddView(insertPhoto(img, student.FirstName, i, "Menu", nav_drawer));
                    i++;
                }

                reusables.TimerReset(this);

            }
            catch (Exception ee)
            {
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }



        /// <summary>
        /// Export lets a layout onClick attribute call this method by name. It shows a new compose
        /// fragment in the same way as the "compose" branch of OnCreate.
        /// </summary>
        [Export("openNewMessage")]
        public void openNewMessage(View v)
        {

            try
            {
                tabName.Text = "Messages: New";
                searchOption.Visibility = Android.Views.ViewStates.Gone;
                message_Header.Visibility = Android.Views.ViewStates.Gone;
                newMessageFragment = new NewMessageFragment(false);
                ShowFragment(newMessageFragment);

            }
            catch (Exception ee)
            {
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }



        [Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            // Each exported handler below forwards to a CommonActivity method and passes the
            // drawer so that method can act on it.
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
        [Export("openDashboard")]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }

        [Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {

            // Scrolls scView to x 5, y 1500 before the menu expands; OpenEmailMessage scrolls to y
            // 1000 instead.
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

        public override void OnBackPressed()
        {
            // Back is fully delegated to OnBackPressedMethod with the drawer; this override does
            // not call the base implementation.
            OnBackPressedMethod(nav_drawer);
        }
        [Export("openGroups")]
        public void openGroups(View v)
        {
            openGroupsMethod(v, nav_drawer);
        }

        /// <summary>
        /// Maps the tapped view's Tag to a target. Newsfeed gives announcements index 4;
        /// "Announcements" or "0" gives index 0; Alerts gives 1; Notifications gives 2. Calendar,
        /// directory, LinksAndFiles and Homework each have their own target. Tags are matched
        /// exactly and case-sensitively. A null Tag throws at ToString and is logged by the catch.
        /// </summary>
        [Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                // Shown before the target is chosen; a tag that matches no branch does not
                // navigate.
                progressBar.Visibility = Android.Views.ViewStates.Visible;

                string Qcode = v.Tag.ToString();

                if (Qcode.Equals("Newsfeed"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                }
                else if (Qcode.Equals("Announcements") || Qcode.Equals("0"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);

                }
                else if (Qcode.Equals("Alerts"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                }
                else if (Qcode.Equals("Notifications"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                }
                else if (Qcode.Equals("Calendar"))
                {
                    reusables.navigate(this, "CalendarActivity", null, 0);
                }
                else if (Qcode.Equals("directory"))
                {

                    reusables.navigate(this, "Directory", null, 0);

                }
                else if (Qcode.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles", null, 0);

                }
                else if (Qcode.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework", null, 0);
                }
                
                // Closes the drawer only if it is open, after the navigate call has been made.
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                    nav_drawer.CloseDrawers();
            }
            catch (Exception ee)
            {
                reusables.generalInsight(ee, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);

            }
        }

        /// <summary>
        /// Resets the timer before and after handling. Only the Login tag triggers the
        /// four-parameter check; every other tag, including UserTypeInfoService, just resets the
        /// timer.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            reusables.TimerReset(this);
            if (tag == ServiceTag.Login)
                BaseActivity.checkforfourparameters(this);
            reusables.TimerReset(this);
        }


        /// <summary>
        /// Hides the spinner and shows a generic retry alert; socketError below shows the same
        /// message.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = Android.Views.ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        public void socketError()
        {
            progressBar.Visibility = Android.Views.ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// OnResume and OnPause report the activity's foreground state to insightApplication after
        /// their base calls.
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
        /// The index of the last group tapped in the drawer menu; -1 means none yet.
        /// </summary>
        int lastExpandedPosition = -1;
    

        /// <summary>
        /// Closes the drawer for any NavigationView item and returns true for every item;
        /// navigation itself goes through the expandable list handlers.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            var drawer = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            drawer.CloseDrawer((int)GravityFlags.Start);
            return true;
        }




    }
}
