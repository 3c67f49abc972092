/*
 * Shows event data as a month or week grid with a list of the events on the selected day, and can
 * copy those events into the device calendar. The static flag reusables.isFromGroupCalendar picks
 * one of two modes throughout: group events from CyteRix.cyteRix().calendarEventInfo or parent
 * events from CyteRix.cyteRix().calendarEvents. OnCreate builds the navigation drawer and starts a
 * download through CommunicationService, which reports back through downloadComplete, socketError
 * or error. downloadComplete then wires the month and week views so that choosing a day calls
 * prepareEvents and day marking calls IsDayMarked. The sync icon runs alertSync, which checks
 * calendar permission, asks for confirmation in ShowSyncCalendarAlert and then runs syncCalendar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using VelbeTix;
using ParentPlus_Android.Adapter;
using ParentPlus_Android.Model;
using ParentPlus_Android.Activities;
using static ParentPlus_Android.reusables;
using System.Reflection;
using Android.Support.V4.View;

namespace ParentPlus_Android
{
    /// <summary>
    /// The activity is locked to portrait and lists Orientation and ScreenSize in
    /// ConfigurationChanges, so Android hands those changes to the running activity instead of
    /// destroying and recreating it, and the wired view callbacks and filtered lists survive them.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar",ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,ConfigurationChanges = ( 
        Android.Content.PM.ConfigChanges.Orientation|Android.Content.PM.ConfigChanges.ScreenSize))]
    public class CalendarActivity : CommonActivity, iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// Events covering currentDate in parent mode, rebuilt by prepareEvents. The row position
        /// from ItemClick is used directly as an index into this list, so it has to stay in step
        /// with the adapter currently set on calendarList.
        /// </summary>
        private List<CalendarEventsInfo> events;
        /// <summary>
        /// Group-mode counterpart of events, holding the NewCalendarEventInfo items whose FromDate
        /// to ToDate range covers currentDate.
        /// </summary>
        private List<NewCalendarEventInfo> eventsGroups;
        /// <summary>
        /// The day whose events are listed. It starts as DateTime.Today and is replaced by the date
        /// that either view passes to OnDateSelect, just before prepareEvents runs.
        /// </summary>
        private DateTime currentDate;
        private ListView calendarList;
        private LinearLayout myGallerymenu;
        private CalendarMonthView calendarView;
        private CalendarWeekView calendarWeekView;
        private RelativeLayout monthCal;
        private RelativeLayout weekCal;
        private TextView monthText;
        private TextView weekText;
        private ImageView monthImv;
        private ImageView weekImv;
        private ImageView calendarSync;
        private TextView tabName;
        private ScrollView scView;
        /// <summary>
        /// Column positions in the projection built in syncCalendar: index 0 is "_id" and index 1
        /// is "title", while "dtstart" is read with the literal index 2. If the projection order
        /// changes, these values have to change with it.
        /// </summary>
        private int EVENT_ID_INDEX = 0,
        EVENT_TITLE_INDEX = 1,
        currentYear;
        ISharedPreferences preference;
        /// <summary>
        /// Request code passed to RequestPermissions for the calendar permissions.
        /// OnRequestPermissionsResult matches on it and hands every other code to the base class.
        /// </summary>
        const int REQUEST_LOCATION = 0;
        LinearLayout progressBar;
        DrawerLayout nav_drawer;
        ExpandableListView nav_expandableList;
        /// <summary>
        /// Group position of the drawer group expanded last, or -1 when none has been recorded. The
        /// drawer button and NavMenu_GroupClick collapse this group so that one group at a time
        /// stays open.
        /// </summary>
        private int lastExpandedPosition = -1;
        LeftMenuAdapter menuAdapter;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                #region navigationMenu


                // RequestWindowFeature must run before SetContentView, because Android rejects
                // window features requested after content has been added.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.CalendarLayout);
                View menuDrawer = FindViewById(Resource.Id.nav_home);
                nav_drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
                // The toggle is built without a toolbar and is only registered as a drawer
                // listener. The menuDrawer click handler below does the opening and closing, and
                // SyncState aligns the toggle's indicator with the drawer's current state.
                var mDrawerToggle = new ActionBarDrawerToggle(this, nav_drawer, null, Resource.String.AppName, Resource.String.AppName);
                nav_drawer.AddDrawerListener(mDrawerToggle);
                mDrawerToggle.SyncState();

                progressBar = FindViewById<LinearLayout>(Resource.Id.pbHeaderProgress);

                // Collapses the group left open last time before toggling the drawer from the
                // start edge, so a reopened drawer starts with that group folded.
                menuDrawer.Click += delegate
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



                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.nav_expandablelist);

                NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
                navigationView.SetNavigationItemSelectedListener(this);

                // Runs before the adapter is built on reusables.leftMenuList and
                // leftMenuChildList. Later code in this method addresses leftMenuList by the fixed
                // positions 1 and 3.
                reusables.PrepareLeftMenuData();
                
                menuAdapter = new LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList,nav_expandableList);
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Each handler is removed before it is added, which keeps a single subscription
                // per event if this code runs again on the same list view, so one tap does not
                // navigate twice.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;


                // gallerymenu is the container that menuStudents clears and then fills with one
                // photo view per student.
                myGallerymenu = FindViewById<LinearLayout>(Resource.Id.gallerymenu);
                #endregion


                monthCal = FindViewById<RelativeLayout>(Resource.Id.MonthRl);
                weekCal = FindViewById<RelativeLayout>(Resource.Id.WeekRl);

                reusables.menuPermissions(this);
                TextView tabhome = (TextView)this.FindViewById(Resource.Id.txhome);
                tabhome.Text = "Calendar";
                TextView parentnametuto = (TextView)this.FindViewById(Resource.Id.parentname);


                parentnametuto.Text = reusables.parentname;
                scView = FindViewById<ScrollView>(Resource.Id.bottomScroll);


                weekText = FindViewById<TextView>(Resource.Id.weekText);
                monthText = FindViewById<TextView>(Resource.Id.monthText);
                monthImv = FindViewById<ImageView>(Resource.Id.monthImv);
                weekImv = FindViewById<ImageView>(Resource.Id.weekImv);
                progressBar = FindViewById<LinearLayout>(Resource.Id.pbHeaderProgress);
                // When NewYearTransitionEnabled is true, drawer items 1 and 3 are hidden and a
                // ShrtCutImg of 0 becomes -1, which the check below treats as having no shortcut,
                // so item 1 stays hidden. Otherwise item 3 is made visible, since leftMenuList is
                // static and keeps whatever visibility earlier code set.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[1].IsVisible = false;
                    reusables.leftMenuList[3].IsVisible = false;
                    if (reusables.ShrtCutImg == 0)
                        reusables.ShrtCutImg = -1;
                }
                else
                    reusables.leftMenuList[3].IsVisible = true;
                var menu_img = FindViewById<ImageView>(Resource.Id.menu_img);
                menu_img.SetImageResource(Resource.Drawable.cloud);
                // Item 1 is the shortcut entry. It is hidden when ShrtCutImg is -1 and otherwise
                // shown with ShrtCutName and ShrtCutImgForMenu. This check must come after the
                // block above so that a -1 written there takes effect.
                if (reusables.ShrtCutImg == -1)
                    reusables.leftMenuList[1].IsVisible = false;
                else
                {
                    reusables.leftMenuList[1].IsVisible = true;
                    reusables.leftMenuList[1].Name = reusables.ShrtCutName;
                    reusables.leftMenuList[1].Image = reusables.ShrtCutImgForMenu;
                }
                // The month view is the starting selection, so its icon gets the highlighted
                // drawable and the week icon the plain one. The two click handlers below swap
                // these.
                monthImv.SetBackgroundResource(Resource.Drawable.Calendar_over);
                weekImv.SetBackgroundResource(Resource.Drawable.week);
                
                // Switching to week view hides the month grid and shows the week grid. It swaps
                // the white and black label colours and the icons, then clears the list adapter so
                // the previous day's events disappear until a day is chosen in the new view. It
                // also closes an open drawer, which the month handler does not do.
                weekCal.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(this);
                        if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                        {
                            nav_drawer.CloseDrawers();
                        }

                        // The views are looked up again on each click instead of read from the
                        // fields, because calendarView and calendarWeekView are only assigned once
                        // downloadComplete runs.
                        calendarView = FindViewById<CalendarMonthView>(Resource.Id.monthview);
                        calendarView.Visibility = Android.Views.ViewStates.Gone;

                        calendarWeekView = FindViewById<CalendarWeekView>(Resource.Id.weekview);
                        calendarWeekView.Visibility = Android.Views.ViewStates.Visible;

                        weekText.SetTextColor(Color.ParseColor("#ffffff"));
                        monthText.SetTextColor(Color.ParseColor("#000000"));

                        monthImv = FindViewById<ImageView>(Resource.Id.monthImv);
                        monthImv.SetBackgroundResource(Resource.Drawable.Calendar);
                        weekImv.SetBackgroundResource(Resource.Drawable.week_over);

                        calendarList.Adapter = null;

                        calendarWeekView.CalendarWeekViewOnResume();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                    }
                };

                // Mirror of the week handler: it shows the month grid, hides the week grid,
                // restores the month highlight and clears the event list before calling
                // CalendarMonthViewOnResume.
                monthCal.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(this);

                        calendarView = FindViewById<CalendarMonthView>(Resource.Id.monthview);
                        calendarView.Visibility = Android.Views.ViewStates.Visible;

                        calendarWeekView = FindViewById<CalendarWeekView>(Resource.Id.weekview);
                        calendarWeekView.Visibility = Android.Views.ViewStates.Gone;

                        weekText.SetTextColor(Color.ParseColor("#000000"));
                        monthText.SetTextColor(Color.ParseColor("#ffffff"));

                        monthImv.SetBackgroundResource(Resource.Drawable.Calendar_over);
                        weekImv.SetBackgroundResource(Resource.Drawable.week);

                        calendarList.Adapter = null;
                        calendarView.CalendarMonthViewOnResume();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                    }
                };

                tabName = FindViewById<TextView>(Resource.Id.txhome);
                tabName.Text = "Calendar";

                calendarSync = FindViewById<ImageView>(Resource.Id.calendarSync);
                // alertSync runs on each tap of the sync icon and handles the permission check
                // before any device calendar access.
                calendarSync.Click += alertSync;

                // In parent mode, currentDate starts as today and is the date given to
                // downloadCalendarEvents below.
                currentDate = DateTime.Today;
                currentYear = currentDate.Year;

                calendarList = FindViewById<ListView>(Resource.Id.eventList);

                // The mode flag picks the overload. Group mode downloads by reusables.GroupID with
                // the GroupCalendarEvents tag, and parent mode downloads by today's date with the
                // CalendarEvents tag. Both report back through the iCyteRixervice callbacks.
                int groupID = reusables.GroupID;
                if (reusables.isFromGroupCalendar)
                {
                    tabName.Text = "Groups: Calendar";
                    downloadCalendarEvents(groupID);
                }
                else
                {
                    tabName.Text = "Calendar";
                    downloadCalendarEvents(currentDate);                    
                }

                // Builds the student photo strip in the drawer, independent of the event download
                // started just above.
                menuStudents();

                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                // Setup failures go to reusables.generalInsight with the class and method name,
                // the pattern most methods here use. The activity keeps running with whatever
                // views were set up before the failure.
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles a tap on a drawer group. It collapses the previously expanded group if a
        /// different one was tapped and records the new position. It then collapses the tapped
        /// group if it was open, expands it if it has visible children and HasSubMenu is set, or
        /// otherwise closes the drawer and navigates to the screen fixed for that position. For
        /// example, tapping group 4 with no visible children closes the drawer and calls navigate
        /// with "SchoolAnnouncements", "fromAnnoucements" and 4.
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
                else
                {
                    // Counts the visible children of this group. A group navigates directly when
                    // it has none, or when HasSubMenu is false even though it has visible
                    // children.
                    int count = reusables.leftMenuChildList.Where(x => x.GroupPosition == e.GroupPosition && x.IsVisible).Count();
                    bool HasSubMenu = reusables.leftMenuList[e.GroupPosition].HasSubMenu;
                    if (count == 0 || HasSubMenu == false)
                    {
                        nav_drawer.CloseDrawers();
                        // Positions follow the order of reusables.leftMenuList. Position 9 and
                        // positions above 12 have no case, so tapping them only closes the drawer.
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
                            // Position 6 decides by the group's current Name. Both "Email" and
                            // "Message" write an empty "frompage" string to the private "AppData"
                            // preferences before navigating; any other name only closes the
                            // drawer.
                            case 6:
                                if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                                {
                                    reusables.TimerReset(this);
                                    preference = global::Android.App.Application.Context.
                                  GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor prefEditor = preference.Edit();
                                    prefEditor.PutString("frompage", "");
                                    prefEditor.Apply();
                                    reusables.navigate(this, "OpenEmail");
                                }
                                else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                                {
                                    reusables.TimerReset(this);
                                    preference = global::Android.App.Application.Context.
                                  GetSharedPreferences("AppData", FileCreationMode.Private);
                                    ISharedPreferencesEditor prefEditor = preference.Edit();
                                    prefEditor.PutString("frompage", "");
                                    prefEditor.Apply();
                                    reusables.navigate(this, "OpenMessage");
                                }
                                break;
                            // Progress reports go through ClassActivity, with
                            // reusables.handlingProgressReportNavigation set to "PROGRESSREPORTS"
                            // right after the navigate call.
                            case 7:
                                reusables.navigate(this, "ClassActivity");
                                reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                                break;
                            // Position 8 only resets the timer here. Its child entry opens the
                            // portfolio through NavMenu_ChildClick.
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
                        // Expanding and selecting the group shows its submenu in place, and the
                        // drawer stays open.
                        nav_expandableList.ExpandGroup(e.GroupPosition);
                        nav_expandableList.SetSelectedGroup(e.GroupPosition);
                    }
                }
            }
            catch (Exception ex)
            {
                // Hides the progress bar so that a failure during navigation does not leave it on
                // screen.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Handles a tap on a drawer child. When the child's group is expanded, it collapses that
        /// group and opens the screen chosen by group position. Group 6 picks email for child 0 or
        /// message for child 1, group 8 opens the portfolio only for child 0, and the other groups
        /// ignore the child index.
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
                                preference = global::Android.App.Application.Context.
                              GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenEmail");
                            }
                            else if (e.ChildPosition == 1)
                            {
                                reusables.TimerReset(this);
                                preference = global::Android.App.Application.Context.
                              GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenMessage");
                            }
                            break;
                        case 7:
                            reusables.navigate(this, "ClassActivity");
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS"; 
                            break;
                        case 8:
                            reusables.TimerReset(this);
                            if (e.ChildPosition == 0)
                            {
                                preference = global::Android.App.Application.Context.
                              GetSharedPreferences("AppData", FileCreationMode.Private);
                                ISharedPreferencesEditor prefEditor = preference.Edit();
                                prefEditor.PutString("frompage", "");
                                prefEditor.Apply();
                                reusables.navigate(this, "OpenPortfolio");
                            } break;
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
                // Closes the drawer after a child tap whether or not any navigation happened.
                nav_drawer.CloseDrawers();
            }

            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Back presses go to OnBackPressedMethod together with the drawer rather than to the
        /// default back behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }
        
        /// <summary>
        /// Starts the parent-mode download for the given date when Common.isReachable() is true,
        /// and shows the progress bar until a callback hides it. When the network is unreachable,
        /// it hides the bar and shows the network alert, and no service is created, so no callback
        /// follows.
        /// </summary>
        public void downloadCalendarEvents(DateTime date)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // The tag given here comes back as the argument of downloadComplete, which is
                    // how that callback tells a login result from calendar data.
                    CommunicationService commService = new CommunicationService(ServiceTag.CalendarEvents, this);
                    commService.downloadClanedarEventsForParent(date);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Group-mode counterpart with the same reachability check and progress handling. The
        /// request is keyed by group id and tagged GroupCalendarEvents.
        /// </summary>
        public void downloadCalendarEvents(int groupID)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService commService = new CommunicationService(ServiceTag.GroupCalendarEvents, this);
                    commService.downloadGroupCalendarEvents(groupID);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Callback for a finished download. A Login tag only runs
        /// BaseActivity.checkforfourparameters and hides the progress bar. Any other tag hides the
        /// bar, wires both calendar views and the event list to prepareEvents, IsDayMarked and the
        /// detail screens, and sets both views to DateTime.Now.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this);
                if (tag == ServiceTag.Login)
                {
                    BaseActivity.checkforfourparameters(this);
                    progressBar.Visibility = ViewStates.Gone;
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    calendarView = FindViewById<CalendarMonthView>(Resource.Id.monthview);
                    // Either view reports a chosen day together with a flag. The day becomes
                    // currentDate, and in prepareEvents the flag decides whether the matching
                    // events are shown or an empty list is bound.
                    calendarView.OnDateSelect = (DateTime obj, bool callOnDateSelect) =>
                    {
                        currentDate = obj;
                        prepareEvents(callOnDateSelect);
                    };

                    calendarView.OnMonthChanged = (DateTime obj) =>
                    {
                        DateTime newDate = obj;
                        int years = newDate.Year;
                    };
                
                    // The view asks this predicate about individual days to decide how to mark
                    // them. It returns true when at least one event in the current mode covers the
                    // day.
                    calendarView.IsDateAvailable = (DateTime arg) =>
                    {
                        return IsDayMarked(arg);
                    };

                    // Tapping a row opens the detail screen for that row's event. Because
                    // StartActivity returns without waiting for the new screen, the progress bar
                    // shown at the start is hidden again at the end of the same handler.
                    calendarList.ItemClick += (sender, args) =>
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        reusables.TimerReset(this);
                        if (reusables.isFromGroupCalendar)
                        {
                            // args.Position indexes the list that prepareEvents built last. The
                            // selected event is handed to the detail screen through the shared
                            // CyteRix instance, not through the intent.
                            CyteRix.cyteRix().calendarEventInfos = eventsGroups[args.Position];
                            // ReorderToFront brings an existing EventDetailActivity_Groups
                            // instance forward instead of stacking a new one; the parent branch
                            // does the same with EventDetailActivity.
                            Intent intent = new Intent(this, typeof(EventDetailActivity_Groups));                            
                            intent.SetFlags(ActivityFlags.ReorderToFront);
                            this.StartActivity(intent);
                        }
                        else
                        {
                            CyteRix.cyteRix().calendarEvent = events[args.Position];
                            Intent intent = new Intent(this, typeof(EventDetailActivity));
                            intent.SetFlags(ActivityFlags.ReorderToFront);
                            this.StartActivity(intent);
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    };

                    // SetDate runs only after every callback has been assigned, so any
                    // OnDateSelect or IsDateAvailable call made while the view moves to the date
                    // already reaches prepareEvents and IsDayMarked.
                    calendarView.SetDate(DateTime.Now, true);

                    // The week view gets the same callbacks as the month view, so both views share
                    // currentDate and the same filtered lists, whichever one is visible.
                    calendarWeekView = FindViewById<CalendarWeekView>(Resource.Id.weekview);
                    calendarWeekView.OnDateSelect = (DateTime obj, bool callOnDateSelect) =>
                    {
                        currentDate = obj;
                        prepareEvents(callOnDateSelect);
                    };

                    calendarWeekView.OnMonthChanged = (DateTime obj) =>
                    {
                        DateTime newDate = obj;
                    };

                    calendarWeekView.IsDateAvailable = (DateTime arg) =>
                    {
                        return IsDayMarked(arg);
                    };
                
                    calendarWeekView.SetDate(DateTime.Now, true);
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rebuilds the list for currentDate in the current mode. An event is kept when currentDate
        /// lies between its start and end dates inclusive, comparing dates only. For example, an
        /// event from the 3rd at 18:00 to the 5th at 09:00 is kept for the 3rd, 4th and 5th. With
        /// callOnDateSelect false, the new list is emptied before binding, so no rows show. A fresh
        /// list is created on each call, so ItemClick positions match the adapter set here.
        /// </summary>
        public void prepareEvents(Boolean callOnDateSelect)
        {
            try
            {
                if (reusables.isFromGroupCalendar)
                {
                    eventsGroups = new List<NewCalendarEventInfo>();
                    foreach (NewCalendarEventInfo evt in CyteRix.cyteRix().calendarEventInfo)
                    {
                        if (currentDate.Date >= evt.FromDate.Date)
                        {
                            if (currentDate.Date <= evt.ToDate.Date)
                            {
                                eventsGroups.Add(evt);
                            }
                        }
                    }

                    if (callOnDateSelect)
                    {
                        calendarList.Adapter = new CalendarAdapter_Groups(this, eventsGroups);
                    }
                    else
                    {
                        eventsGroups.Clear();
                        calendarList.Adapter = new CalendarAdapter_Groups(this, eventsGroups);
                    }
                }
                else
                {
                    events = new List<CalendarEventsInfo>();
                    foreach (CalendarEventsInfo evt in CyteRix.cyteRix().calendarEvents)
                    {
                        if (currentDate.Date >= evt.StartDate.Date)
                        {
                            if (currentDate.Date <= evt.EndDate.Date)
                            {
                                events.Add(evt);
                            }
                        }
                    }

                    if (callOnDateSelect)
                    {
                        calendarList.Adapter = new CalendarAdapter(this, events);
                    }
                    else
                    {
                        events.Clear();
                        calendarList.Adapter = new CalendarAdapter(this, events);
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Uses the same inclusive, date-only range test as prepareEvents, so a day is marked
        /// exactly when selecting it with callOnDateSelect true would list at least one event. It
        /// scans the whole list without stopping at the first match, and an empty list gives false.
        /// </summary>
        public Boolean IsDayMarked(DateTime calendarDate)
        {
            if (reusables.isFromGroupCalendar)
            {
                Boolean flag = false;
                foreach (NewCalendarEventInfo evt in CyteRix.cyteRix().calendarEventInfo)
                {
                    if (calendarDate.Date >= evt.FromDate.Date)
                    {
                        if (calendarDate.Date <= evt.ToDate.Date)
                        {
                            flag = true;
                        }
                    }
                }

                return flag;
            }
            else
            {
                Boolean flag = false;
                foreach (CalendarEventsInfo evt in CyteRix.cyteRix().calendarEvents)
                {
                    if (calendarDate.Date >= evt.StartDate.Date)
                    {
                        if (calendarDate.Date <= evt.EndDate.Date)
                        {
                            flag = true;
                        }
                    }
                }

                return flag;
            }
        }

        /// <summary>
        /// On Android 6.0 (M) and later, calendar access needs a runtime grant, and only
        /// ReadCalendar is checked. If it is missing, both read and write are requested under
        /// REQUEST_LOCATION, and the confirmation dialog then comes from
        /// OnRequestPermissionsResult. Below M, permissions are granted at install, so the dialog
        /// opens straight away.
        /// </summary>
        public void alertSync(object sender, System.EventArgs args)
        {
            try
            {
                reusables.TimerReset(this);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    String[] permissions = new String[]{ Android.Manifest.Permission.ReadCalendar , Android.Manifest.Permission.WriteCalendar };
                    if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadCalendar) != Android.Content.PM.Permission.Granted)
                    {

                        RequestPermissions(permissions, REQUEST_LOCATION);
                        // ShouldShowRequestPermissionRationale returns false both before the first
                        // request and after the user chose not to be asked again. In either case,
                        // the settings dialog from EnablePermission is shown alongside the system
                        // request.
                        if (!ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.ReadCalendar))
                        {
                            EnablePermission();
                        }
                    }
                    else
                    {
                        ShowSyncCalendarAlert();
                    }
                }
                else
                {
                    ShowSyncCalendarAlert();
                }
                // Hides the progress bar on every path here; the sync shows it again once the user
                // confirms.
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only grantResults[0] is checked, which matches ReadCalendar, the first entry of the
        /// array given to RequestPermissions. A grant leads to the confirmation dialog and a denial
        /// does nothing. If Android delivers an empty result array, the indexing throws and the
        /// catch logs it.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, String[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                progressBar.Visibility = ViewStates.Gone;
                if (requestCode == REQUEST_LOCATION)
                {
                    if (grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        ShowSyncCalendarAlert();
                    }
                }
                else
                {
                    base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows a confirmation that cannot be dismissed by tapping outside it. "No" only disposes
        /// the builder, while "Yes" shows the progress bar and posts syncCalendar with a 1000 ms
        /// delay.
        /// </summary>
        private void ShowSyncCalendarAlert()
        {
            try
            {
                var builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                builder.SetTitle("Alert");
                builder.SetMessage("Are you sure you want to sync PlusPortal Calendar to your Device Calendar?");
                builder.SetCancelable(false);
                builder.SetNegativeButton("No", delegate
                {
                    builder.Dispose();
                });
                builder.SetPositiveButton("Yes", delegate
                {
                    builder.Dispose();
                    progressBar.Visibility = ViewStates.Visible;
                    // A Handler created here is bound to the UI thread's looper, so syncCalendar
                    // runs on that thread one second later, after the dialog has closed and the
                    // progress bar has had time to draw.
                    var handler = new Handler();
                    System.Action myAction = () =>
                    {
                        syncCalendar();
                    };
                    handler.PostDelayed(myAction, 1000);
                });

                builder.Show();
                reusables.TimerReset(this);

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The message names the app through PackageManager.GetApplicationLabel. "Yes" opens the
        /// system app-details settings screen for this package through a "package:" URI built from
        /// PackageName, where the user can grant calendar access by hand.
        /// </summary>
        private void EnablePermission()
        {
            Android.Support.V7.App.AlertDialog.Builder builder;
            try
            {
                builder = new Android.Support.V7.App.AlertDialog.Builder(this);
                builder.SetTitle("Alert");
                builder.SetMessage(PackageManager.GetApplicationLabel(ApplicationInfo) + " does not have access to your calendar.\nDo you want to turn on Calendar permissions?");
                builder.SetCancelable(false);
                builder.SetNegativeButton("No", delegate
                {
                    builder.Dispose();
                });
                builder.SetPositiveButton("Yes", delegate
                {
                    builder.Dispose();
                    Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings,Android.Net.Uri.Parse("package:"+ PackageName));
                    StartActivity(intent);

                });

                builder.Show();
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Copies the events of the current mode into the device calendar with calendar_id 1,
        /// skipping any event whose title already appears there. It queries that calendar's rows
        /// once, then for each app event scans every row and compares titles. Events with no match
        /// are inserted with their title, summary, start and end in milliseconds, "UTC" time zones
        /// and the all-day value. For example, if the device already holds "Field Trip" and the app
        /// has "Field Trip" and "Concert", only "Concert" is inserted.
        /// </summary>
        public void syncCalendar()
        {
            try
            {
                Android.Net.Uri uriEvents = CalendarContract.Events.ContentUri;

                String[] projectionEvents = new String[]{
                    "_id",
                    "title",
                    "dtstart",
                };

                // The selection limits the query to calendar_id 1, the same calendar the inserts
                // below write to, so the duplicate check and the inserts look at the same rows. If
                // the provider returns a null cursor, the first MoveToNext throws and the catch
                // shows the failure message.
                ICursor curEvents = this.ContentResolver.Query(uriEvents, projectionEvents, String.Format("calendar_id={0}", 1), null, "dtstart ASC");

                if (reusables.isFromGroupCalendar)
                {
                    if (CyteRix.cyteRix().calendarEventInfo != null)
                    {
                        Boolean success = true;
                        foreach (NewCalendarEventInfo events in CyteRix.cyteRix().calendarEventInfo)
                        {
                            Boolean exist = false;
                            // Only the title decides a match, using C# string equality, which is
                            // exact and case-sensitive, so a re-cased title counts as a new event.
                            // A title matched once is not added to the cursor, so two app events
                            // with the same new title are both inserted.
                            while (curEvents.MoveToNext())
                            {
                                String id = curEvents.GetString(EVENT_ID_INDEX);
                                String evenTitle = curEvents.GetString(EVENT_TITLE_INDEX);
                                String startDateTime = curEvents.GetString(2);
                                if (evenTitle == events.EventTitle)
                                {
                                    exist = true;
                                }
                            }

                            if (!exist)
                            {
                                ContentValues eventValues = new ContentValues();
                                eventValues.Put("calendar_id", 1);
                                eventValues.Put("title", events.EventTitle);
                                eventValues.Put("description", events.EventSummary);
                                eventValues.Put("dtstart", GetDateTimeMS(events.FromDate.Year, events.FromDate.Month, events.FromDate.Day, events.FromDate.Hour, events.FromDate.Minute));
                                eventValues.Put("dtend", GetDateTimeMS(events.ToDate.Year, events.ToDate.Month, events.ToDate.Day, events.ToDate.Hour, events.ToDate.Minute));
                                eventValues.Put("eventTimezone", "UTC");
                                eventValues.Put("eventEndTimezone", "UTC");
                                eventValues.Put("allDay", events.AllDayEvent);

                                // Insert returns null when the provider creates no row. That sets
                                // success to false, but the loop carries on with the remaining
                                // events, so a sync reported as failed may still have inserted
                                // some of them.
                                var v = this.ContentResolver.Insert(CalendarContract.Events.ContentUri, eventValues);
                                if (v == null)
                                {
                                    success = false;
                                }
                            }
                            // Rewinding to -1 makes the next event's MoveToNext loop start again
                            // at the first row. Without it, the cursor would stay past the last
                            // row after the first event, and every later event would be treated as
                            // new.
                            curEvents.MoveToPosition(-1);
                        }
                        // The result message is chosen once, after all events. ShowErrorMessage
                        // also carries the success notice, with "Success" as its title.
                        if (success)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Success", "Calendar sync has been successfully completed.");
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Fail", "Calendar sync failed!");
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // Parent-mode branch with the same steps over
                    // CyteRix.cyteRix().calendarEvents, matching and titling by EventName and
                    // timing by StartDate and EndDate. In either branch, a null list means nothing
                    // is inserted and no result message is shown.
                    if (CyteRix.cyteRix().calendarEvents != null)
                    {
                        Boolean success = true;
                        foreach (CalendarEventsInfo events in CyteRix.cyteRix().calendarEvents)
                        {
                            Boolean exist = false;
                            while (curEvents.MoveToNext())
                            {
                                String id = curEvents.GetString(EVENT_ID_INDEX);
                                String evenTitle = curEvents.GetString(EVENT_TITLE_INDEX);
                                String startDateTime = curEvents.GetString(2);
                                if (evenTitle == events.EventName)
                                {
                                    exist = true;
                                }
                            }

                            if (!exist)
                            {
                                ContentValues eventValues = new ContentValues();
                                eventValues.Put("calendar_id", 1);
                                eventValues.Put("title", events.EventName);
                                eventValues.Put("description", events.EventSummary);
                                eventValues.Put("dtstart", GetDateTimeMS(events.StartDate.Year, events.StartDate.Month, events.StartDate.Day, events.StartDate.Hour, events.StartDate.Minute));
                                eventValues.Put("dtend", GetDateTimeMS(events.EndDate.Year, events.EndDate.Month, events.EndDate.Day, events.EndDate.Hour, events.EndDate.Minute));
                                eventValues.Put("eventTimezone", "UTC");
                                eventValues.Put("eventEndTimezone", "UTC");
                                eventValues.Put("allDay", events.AllDayEvent);

                                var v = this.ContentResolver.Insert(CalendarContract.Events.ContentUri, eventValues);
                                if (v == null)
                                {
                                    success = false;
                                }
                            }
                            curEvents.MoveToPosition(-1);
                        }
                        if (success)
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Success", "Calendar sync has been successfully completed.");
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Fail", "Calendar sync failed!");
                        }
                        progressBar.Visibility = ViewStates.Gone;
                    }
                }                
            }
            catch (Exception ex)
            {
                // Any exception from the query or an insert is logged, the progress bar is hidden
                // if it exists and a failure message is shown. The TimerReset after the try runs
                // on both the success and the failure path.
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.ShowErrorMessage(this, "Failed", "Calendar sync encountered some issue.Sync couldnot be completed!!!");
            }
            reusables.TimerReset(this);
        }

        /// <summary>
        /// Builds epoch milliseconds from the parts with a Java calendar in the device's default
        /// time zone. month is decremented because java.util.Calendar counts months from 0: a .NET
        /// month of 1 becomes 0, which Java reads as January. Seconds and milliseconds are not set,
        /// so they keep the values of the moment GetInstance was called.
        /// </summary>
        private long GetDateTimeMS(int yr, int month, int day, int hr, int min)
        {
            Java.Util.Calendar c = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            month--;
            c.Set(Java.Util.CalendarField.DayOfMonth, day);
            c.Set(Java.Util.CalendarField.HourOfDay, hr);
            c.Set(Java.Util.CalendarField.Minute, min);
            c.Set(Java.Util.CalendarField.Month, month);
            c.Set(Java.Util.CalendarField.Year, yr);
            return c.TimeInMillis;
        }

        /// <summary>
        /// Called when the server cannot be reached. It hides the progress bar and shows an alert,
        /// and this path does not wire the calendar views the way downloadComplete does.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Unable to reach server. Kindly try after some time.");
        }

        /// <summary>
        /// Called when fetching the data fails; it is handled like socketError, with a different
        /// message.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Fills the drawer's photo strip with one view per student from
        /// CyteRix.cyteRix().getStudents(), in the order returned, passing the running index i to
        /// insertPhoto. Images are cached in reusables.DirStudentImgs, which is created on first
        /// use, so getImageStudentId runs only for students not found there. RemoveAllViews runs
        /// first so that a rebuild does not duplicate the strip.
        /// </summary>
        public void menuStudents()
        {
            try
            {
                StudentInfo[] eventinfo = CyteRix.cyteRix().getStudents();
                int i = 0;
                if (DirStudentImgs == null)
                {
                    DirStudentImgs = new List<reusables.GUID_IMG>();
                }
                myGallerymenu.RemoveAllViews();
                foreach (var student in eventinfo)
                {
                   Bitmap studentimage = null;
                    // A cache hit needs both the GUID and the ID to match, and when several
                    // entries match, the first one is used.
                    var studImg = reusables.DirStudentImgs.Where(r=> r.GUID == student.Guid && r.ID == student.StudentID).ToArray(); 
                    if (studImg.Length!=0)
                    {
                        studentimage = studImg[0].IMG;
                    }
                    else
                    {
                        studentimage = getImageStudentId(student.StudentID, student.Guid);
                        reusables.GUID_IMG img = new GUID_IMG();
                        img.IMG = studentimage;
                        img.ID = student.StudentID;
                        img.GUID = student.Guid;
                        DirStudentImgs.Add(img);
                    }
                    myGallerymenu.AddView(insertPhoto(studentimage, student.FirstName, i, "Menu", nav_drawer));
                    i++;
                }
                reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Java.Interop.Export publishes these methods to Java under the given names so that
        /// onClick attributes in the layouts can call them. The Export string, not the C# method
        /// name, has to match the layout.
        /// </summary>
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

        [Java.Interop.Export("OpenFromMenu")]
        public void OpenFromMenu(View v)
        {
            // Scrolls the bottom ScrollView to the fixed offset (5, 1500) before the drawer
            // section is expanded; OpenEmailMessage does the same with (5, 1000).
            scView.ScrollTo(5, 1500);
            OpenFromMenuExpand(nav_drawer);
        }

        [Java.Interop.Export("OpenEmailMessage")]
        public void OpenEmailMessage(View v)
        {
            scView.ScrollTo(5, 1000);
            OpenEmailAndMessage(nav_drawer);
        }

        /// <summary>
        /// In group mode, a view tagged "Calendar" starts CalendarActivity through navigate. The
        /// drawer is then closed and isFromGroupCalendar cleared, which switches prepareEvents,
        /// IsDayMarked and syncCalendar back to parent events. In parent mode the tap only resets
        /// the timer and closes the drawer.
        /// </summary>
        [Java.Interop.Export("openCalendar")]
        public void openCalendar(View v)
        {
            try
            {
                if (reusables.isFromGroupCalendar)
                {
                    string tag = v.Tag.ToString();
                    if (tag.Equals("Calendar"))
                    {
                        reusables.navigate(this, "CalendarActivity");
                    }
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                    {
                        nav_drawer.CloseDrawers();
                    }
                    reusables.isFromGroupCalendar = false;
                }
                else
                {
                    reusables.TimerReset(this);
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                    {
                        nav_drawer.CloseDrawers();
                    }
                }
            }
            catch (Exception ex)
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }

        [Java.Interop.Export("openDashboard")]
        public void openDashboard(View v)
        {
            openDashboardMethod(v, nav_drawer);
        }

        [Java.Interop.Export("openGroups")]
        public void openGroups(View v)
        {
            openGroupsMethod(v, nav_drawer);
        }

        /// <summary>
        /// Maps the tapped view's Tag to a screen. "Newsfeed" opens SchoolAnnouncements with 4, and
        /// "0", "1" and "2" open it with that number. "directory", "LinksAndFiles" and "Homework"
        /// open their own screens, and any other tag opens nothing. Whatever the tag, it then
        /// clears isFromGroupCalendar and closes an open drawer, after showing the progress bar
        /// first.
        /// </summary>
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                reusables.TimerReset(this);
                string tag = v.Tag.ToString();
                if (tag.Equals("Newsfeed"))
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                else if (tag.Equals("0"))
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                else if (tag.Equals("1"))
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                else if (tag.Equals("2"))
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                else if (tag.Equals("directory"))
                    reusables.navigate(this, "Directory");
                else if (tag.Equals("LinksAndFiles"))
                    reusables.navigate(this, "LinksAndFiles");
                else if (tag.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework");
                }
                reusables.isFromGroupCalendar = false;
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                {
                    nav_drawer.CloseDrawers();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodInfo.GetCurrentMethod().Name);
            }
        }      

        /// <summary>
        /// Adds a single "Logout" item with id 1 and order 1; returning true lets the options menu
        /// be displayed.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, 1, 1, "Logout");
            return true;
        }

        /// <summary>
        /// Each of the three lifecycle overrides reports to insightApplication after the base call.
        /// OnRestart passes this activity and the other two pass nothing.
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
        /// Closes the drawer for any NavigationView item. Returning true tells NavigationView that
        /// the selection was handled, so the item is shown as selected.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            DrawerLayout drawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            drawer.CloseDrawer(GravityCompat.Start);    
            return true;
        }
    }
}
