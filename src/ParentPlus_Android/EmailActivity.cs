/*
 * Runs the e-mail screen: one activity that swaps inbox, sent, draft, detail, compose and
 * add-recipient fragments into a single content frame, plus the side navigation drawer shared with
 * the app's other screens. The current mode is kept in the "frompage" string and the "emailId" int
 * of the private "AppData" shared preferences. The Call*Fragment methods write the mode, set which
 * header bars are visible and show a freshly built fragment, and the button handlers re-read the
 * mode to decide where to go next. Single and bulk deletes and the reply check are service
 * requests built with this activity. Their outcome comes back through downloadComplete with a
 * ServiceTag, which shows a confirmation or opens compose and then returns to the matching list.
 */
using System;
using VelbeTix;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using static VelbeTix.Common;
using static Android.Widget.ExpandableListView;
using static ParentPlus_Android.Activities.CommonActivity;
using static ParentPlus_Android.reusables;
using Timer = ParentPlus_Android;

namespace ParentPlus_Android
{
    /// <summary>
    /// Locked to portrait with the soft keyboard hidden on entry. Because Orientation and
    /// ScreenSize are listed in ConfigurationChanges, Android does not recreate the activity for
    /// those changes, so frompage, emailId and the fragment references keep their values. The class
    /// also serves as the callback target for service requests (downloadComplete, error,
    /// socketError) and as the navigation view's item listener.
    /// </summary>
    [Activity(Theme = "@style/MyTheme.NoActionBar",
       WindowSoftInputMode = SoftInput.StateHidden,
       ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
       ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmailActivity : ParentPlus_Android.Activities.CommonActivity, VelbeTix.iCyteRixervice, NavigationView.IOnNavigationItemSelectedListener
    {
        /// <summary>
        /// In-memory copy of the "frompage" preference, which names the current mode, for example
        /// "inbox", "sent_delete", "compose_reply" or "detail_sent". Most handlers re-read the
        /// preference into this field before branching, but delete_mail_detail sends the field as
        /// it stands.
        /// </summary>
        string frompage = "";
        /// <summary>
        /// Loaded from the "senderName" preference in OnCreate. CallDetailFragment compares it with
        /// the logged-in user's ID to hide the reply button on the user's own mail.
        /// </summary>
        string senderName = "";
        public bool fromClassView;
        public AnnouncementInfo announcement;
        /// <summary>
        /// Position of the drawer group last clicked, or -1 before any group click. It lets the
        /// group handler and the drawer toggle collapse that group before another one opens.
        /// </summary>
        int lastExpandedPosition = -1;
        LinearLayout myGallerymenu, new_mail, delete_mail, cancel_btn;
        ListView HM_info;
        TextView anounceCount, notifCount;
        /// <summary>
        /// Set in OnRestart and never cleared here, so OnStart resets the timer only on the first
        /// start of this activity instance.
        /// </summary>
        bool ibRestart = false;
        /// <summary>
        /// Latest instance of each fragment kind. Each Call method replaces its reference with a
        /// new instance every time it shows that view.
        /// </summary>
        EmailInboxFragment emailinboxFragment;
        SendEmailsFragment emailsentFragment;
        DraftEmailsFragment emaildraftFragment;
        EmailDetailFragment emaildetailFragment;
        AddRecipientsFragment emailaddReciFragment;
        NewEmailFragment emailnewFragment;
        /// <summary>
        /// Id of the email being viewed, replied to or deleted. It is copied from the "emailId"
        /// preference (0 when the key is missing) and passed to the detail, add-recipient and
        /// single-delete requests.
        /// </summary>
        int emailId;
        LinearLayout emailHeaderdetail, emailHeader, searchOption, replyImg, delete_mail_detail, newmail_img, inbox_left;
        TextView leftSideTxt;
        LinearLayout deleteOption;
        /// <summary>
        /// Snapshot array of the ids in reusables.EmailIds_todelete. It is sized when the bulk
        /// delete button is tapped and filled when the user confirms.
        /// </summary>
        int[] delete_EmailIds;
        TextView tabName;
        EditText searchText;
        LinearLayout searchClr;
        /// <summary>
        /// Each fragment shown through ShowFragment is pushed here unless that same instance is
        /// already in the stack. The Call methods and the add-recipient branch always pass a new
        /// instance, so each of them adds an entry.
        /// </summary>
        Stack<Android.Support.V4.App.Fragment> mStackFragments = null;
        /// <summary>
        /// Fragment most recently committed by ShowFragment.
        /// </summary>
        Android.Support.V4.App.Fragment mCurrentFragment;
        RelativeLayout delete_all_btn, delete_selectall;
        ScrollView scView;
        /// <summary>
        /// Handle on the private "AppData" preferences. Many methods reassign it to the same file
        /// before reading or writing the mode.
        /// </summary>
        ISharedPreferences preference;
        LinearLayout progressBar;
        DrawerLayout nav_drawer;
        ExpandableListView nav_expandableList;
        ParentPlus_Android.Adapter.LeftMenuAdapter menuAdapter;
        /// <summary>
        /// Builds the screen: it wires the drawer, the menu and the header buttons, then reads
        /// frompage, emailId and senderName from preferences to choose the first fragment. The
        /// whole body sits in one try, so an exception at any step is logged through generalInsight
        /// and all wiring after that step is skipped.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                // RequestWindowFeature has to run before SetContentView; Android throws if content
                // has already been added.
                RequestWindowFeature(WindowFeatures.NoTitle);
                base.OnCreate(bundle);
                // Defaults to false when the launching intent carries no "fromClassView" extra.
                fromClassView = Intent.GetBooleanExtra("fromClassView", false);
                SetContentView(Resource.Layout.activity_email);

                View v = FindViewById(Resource.Id.left_slide_menu);
                nav_drawer = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
                // The toggle is registered as a drawer listener and synced to the drawer's current
                // state. Opening and closing on tap is done by the left_slide_menu click handler
                // below.
                ActionBarDrawerToggle drawerToggle = new ActionBarDrawerToggle(this,
                         nav_drawer,
                         null,
                         Resource.String.drawer_open,
                         Resource.String.drawer_close);
                nav_drawer.AddDrawerListener(drawerToggle);
                drawerToggle.SyncState();
                progressBar = FindViewById<LinearLayout>(Resource.Id.progressbar);

                // Toggles the start-side drawer. Any group left expanded by an earlier group click
                // is collapsed first, so the menu reopens folded.
                v.Click += delegate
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
                    // Timer is a namespace alias for ParentPlus_Android, so Timer.reusables is the
                    // same reusables class used elsewhere in this file.
                    Timer.reusables.TimerReset(this);
                };
                nav_expandableList = FindViewById<ExpandableListView>(Resource.Id.navigation_menu);
                var navView = FindViewById<NavigationView>(Resource.Id.navigation_view);
                navView.SetNavigationItemSelectedListener(this);
                // Fills the shared leftMenuList and leftMenuChildList. The adapter and the group
                // and child handlers below index into these lists by position.
                reusables.PrepareLeftMenuData();
                menuAdapter = new ParentPlus_Android.Adapter.LeftMenuAdapter(this, reusables.leftMenuList, reusables.leftMenuChildList, nav_expandableList);
                nav_expandableList.SetGroupIndicator(null);
                nav_expandableList.SetAdapter(menuAdapter);
                // Removing a handler before adding it keeps exactly one subscription of each, even
                // if this wiring runs again on the same list view.
                nav_expandableList.ChildClick -= NavMenu_ChildClick;
                nav_expandableList.ChildClick += NavMenu_ChildClick;
                nav_expandableList.GroupClick -= NavMenu_GroupClick;
                nav_expandableList.GroupClick += NavMenu_GroupClick;
                reusables.menuPermissions(this);
                // Created before any ShowFragment call further down, because ShowFragment pushes
                // into it.
                mStackFragments = new Stack<Android.Support.V4.App.Fragment>();

                anounceCount = FindViewById<TextView>(Resource.Id.anounceCount);
                notifCount = FindViewById<TextView>(Resource.Id.notifCount);
                myGallerymenu = (Android.Widget.LinearLayout)FindViewById(Resource.Id.myGallerymenu);
                new_mail = (Android.Widget.LinearLayout)FindViewById(Resource.Id.new_mail);
                delete_mail = (Android.Widget.LinearLayout)FindViewById(Resource.Id.delete_mail);
                deleteOption = (Android.Widget.LinearLayout)FindViewById(Resource.Id.deleteOption);
                delete_selectall = (Android.Widget.RelativeLayout)FindViewById(Resource.Id.delete_selectall);
                searchOption = (Android.Widget.LinearLayout)FindViewById(Resource.Id.searchOption);
                searchText = (Android.Widget.EditText)FindViewById(Resource.Id.searchText);
                searchClr = (Android.Widget.LinearLayout)FindViewById(Resource.Id.searchClr);
                replyImg = (Android.Widget.LinearLayout)FindViewById(Resource.Id.replyImg);
                scView = FindViewById<ScrollView>(Resource.Id.scrollView2);

                progressBar = FindViewById<LinearLayout>(Resource.Id.progressbar);
                HM_info = (Android.Widget.ListView)FindViewById(Resource.Id.HM_info);
                // When the new-year transition flag is on, menu groups 3 and 1 are hidden. A
                // ShrtCutImg of 0 is also turned into -1, so the ShrtCutImg check further down
                // keeps group 1 hidden. Example: with the transition on and ShrtCutImg 0, the
                // value becomes -1 and group 1 stays hidden. With ShrtCutImg 5, group 1 is hidden
                // here but made visible again below.
                if (VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[3].IsVisible = false;
                    reusables.leftMenuList[1].IsVisible = false;
                    if (reusables.ShrtCutImg == 0)
                        reusables.ShrtCutImg = -1;
                }
                else
                    reusables.leftMenuList[3].IsVisible = true;

                emailHeaderdetail = (Android.Widget.LinearLayout)FindViewById(Resource.Id.emailHeaderdetail);
                emailHeader = (Android.Widget.LinearLayout)FindViewById(Resource.Id.emailHeader);
                leftSideTxt = (Android.Widget.TextView)FindViewById(Resource.Id.leftSideTxt);

                cancel_btn = (Android.Widget.LinearLayout)FindViewById(Resource.Id.cancel_btn);
                delete_all_btn = (Android.Widget.RelativeLayout)FindViewById(Resource.Id.delete_all_btn);
                replyImg = (Android.Widget.LinearLayout)FindViewById(Resource.Id.replyImg);
                delete_mail_detail = (Android.Widget.LinearLayout)FindViewById(Resource.Id.delete_mail_detail);
                newmail_img = (Android.Widget.LinearLayout)FindViewById(Resource.Id.newmail_img);
                inbox_left = (Android.Widget.LinearLayout)FindViewById(Resource.Id.inbox_left);

                // The screen starts with the detail header, the delete bar and the select-all row
                // hidden. The Call methods then switch these per mode.
                emailHeaderdetail.Visibility = ViewStates.Gone;
                deleteOption.Visibility = ViewStates.Gone;
                delete_selectall.Visibility = ViewStates.Gone;

                tabName = (Android.Widget.TextView)FindViewById(Resource.Id.tab_name);
                LinearLayout emailFilter = (Android.Widget.LinearLayout)FindViewById(Resource.Id.emailFilter);
                // Popup for switching between the three mail lists. Items are matched on their
                // displayed title, so "Inbox", "Sent Items" and "Drafts" must equal the titles in
                // popup_email_dropdown exactly. An item with any other title does nothing. A new
                // popup is built on each tap and anchored to the filter button.
                emailFilter.Click += delegate {
                    Timer.reusables.TimerReset(this);
                    if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                        nav_drawer.CloseDrawers();
                    PopupMenu pop = new PopupMenu(this, emailFilter);
                    pop.Inflate(Resource.Menu.popup_email_dropdown);
                    pop.MenuItemClick += delegate (object s1, PopupMenu.MenuItemClickEventArgs arg1) {
                        Timer.reusables.TimerReset(this);
                        string val1 = arg1.Item.TitleFormatted.ToString();
                        if (val1.Equals("Inbox"))
                        {
                            CallInboxFragment("no");
                        }
                        else if (val1.Equals("Sent Items"))
                        {
                            CallSentFragment("no");
                        }
                        else if (val1.Equals("Drafts"))
                        {
                            CallDraftFragment("no");
                        }
                    };
                    // Dismissing the popup only writes a console line.
                    pop.DismissEvent += delegate (object s2, PopupMenu.DismissEventArgs arg2) {
                        System.Console.WriteLine("menu dismissed");
                    };

                    pop.Show();
                };
                // The "00" format pads to two digits: 0 shows as "00", and 7 would show as "07".
                notifCount.Text = 0.ToString("00");
                anounceCount.Text = 0.ToString("00");
                TextView parentName = (TextView)FindViewById(Resource.Id.parentName);
                parentName.Text = reusables.parentname;
                // A ShrtCutImg of -1 hides group 1. Any other value shows group 1 with the name
                // from ShrtCutName and the image from ShrtCutImgForMenu.
                if (reusables.ShrtCutImg == -1)
                    reusables.leftMenuList[1].IsVisible = false;
                else
                {
                    reusables.leftMenuList[1].IsVisible = true;
                    reusables.leftMenuList[1].Name = reusables.ShrtCutName;
                    reusables.leftMenuList[1].Image = reusables.ShrtCutImgForMenu;
                }
                ImageView newLeftSideIcon = (ImageView)FindViewById(Resource.Id.newLeftSideIcon);
                newLeftSideIcon.SetImageResource(Resource.Drawable.apptoolbarlogonew);
                // Fills the drawer's student gallery. It needs myGallerymenu and nav_drawer, which
                // were both found above.
                menuStudents();
                // "recipientpage" is set to "staff" on every launch, before the first fragment is
                // chosen.
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                var prefEdit1 = preference.Edit();
                prefEdit1.PutString("recipientpage", "staff");
                prefEdit1.Apply();
                // content_frame is the container that ShowFragment fills; its background is set to
                // white.
                FrameLayout layout_MainMenu = (FrameLayout)FindViewById(Resource.Id.content_frame);
                layout_MainMenu.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                // The mode, email id and sender stored by the previous screen or fragment decide
                // which fragment opens first. Missing keys give "", 0 and "" respectively.
                frompage = preference.GetString("frompage", "");
                emailId = preference.GetInt("emailId", 0);
                senderName = preference.GetString("senderName", "");
                // emailinboxFragment has not been assigned yet, so this stores null until
                // ShowFragment records the fragment shown below.
                mCurrentFragment = emailinboxFragment;
                // "compose_draft" reopens a draft and "compose" opens a blank new mail. "detail"
                // and "detail_sent" open the detail view for an inbox or sent mail, and "addreci"
                // opens the recipient picker. Any other value, including "", opens the inbox list.
                if (frompage == "compose_draft")
                {
                    CallNewMailFragment("yes_draft");
                }
                else if (frompage == "compose")
                {
                    CallNewMailFragment("no");
                }
                else if (frompage == "detail")
                {
                    CallDetailFragment("inbox");
                }
                else if (frompage == "detail_sent")
                {
                    CallDetailFragment("sent");
                }
                else if (frompage == "addreci")
                {
                    // The add-recipients view is shown directly, not through a Call method, so
                    // frompage stays "addreci" and only the search bar and the list header are
                    // hidden.
                    tabName.Text = "E-Mail: AddRecipients";
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeader.Visibility = ViewStates.Gone;
                    emailaddReciFragment = new AddRecipientsFragment(emailId, "add");
                    ShowFragment(emailaddReciFragment);
                }
                else
                {
                    CallInboxFragment("no");
                }

                // The new-mail buttons in the list header and in the detail header both open a
                // blank compose in "compose" mode.
                new_mail.Click += delegate {
                    CallNewMailFragment("no");
                };

                newmail_img.Click += delegate {
                    CallNewMailFragment("no");
                };

                // Turns the current list into delete-selection mode. Only the list modes "inbox",
                // "sent" and "draft" react to the tap. In detail mode, compose mode or an existing
                // delete mode the tap does nothing.
                delete_mail.Click += delegate {
                    Timer.reusables.TimerReset(this);
                    frompage = preference.GetString("frompage", "");
                    emailId = preference.GetInt("emailId", 0);
                    if (frompage == "inbox")
                    {
                        CallInboxFragment("enable");
                    }
                    else if (frompage == "sent")
                    {
                        CallSentFragment("enable");
                    }
                    else if (frompage == "draft")
                    {
                        CallDraftFragment("enable");
                    }
                };

                // Bulk delete of the ids gathered in reusables.EmailIds_todelete. With none
                // selected it shows an error. Otherwise it asks for confirmation, with singular or
                // plural wording. On OK it sends one EmailDeleteBulk request, whose result arrives
                // in downloadComplete.
                delete_all_btn.Click += delegate {
                    try
                    {
                        Timer.reusables.TimerReset(this);
                        if (reusables.EmailIds_todelete.Count > 0)
                        {
                            frompage = preference.GetString("frompage", "");
                            emailId = preference.GetInt("emailId", 0);
                            // The array is sized from the count at tap time but filled only when
                            // OK is pressed.
                            delete_EmailIds = new int[reusables.EmailIds_todelete.Count];
                            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                            alert.SetTitle("CyteRix");

                            if (reusables.EmailIds_todelete.Count == 1)
                            {
                                alert.SetMessage("Are you sure you want to Delete selected Email?");
                                alert.SetCancelable(false);
                            }
                            else
                            {
                                alert.SetMessage("Are you sure you want to Delete selected Emails?");
                                alert.SetCancelable(false);
                            }
                            // The category sent with the request comes from the delete mode read
                            // at tap time. "inbox_delete" gives "Inbox", "sent_delete" gives
                            // "Sent" and "draft_delete" gives "Draft"; any other mode leaves the
                            // category as "".
                            alert.SetPositiveButton("Ok", (send, e) =>
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                string userLogInId = VelbeTix.CyteRix.cyteRix().userContactInfo.UserLoginID;
                                string categoryType = "";
                                if (frompage == "inbox_delete")
                                    categoryType = "Inbox";
                                else if (frompage == "sent_delete")
                                    categoryType = "Sent";
                                else if (frompage == "draft_delete")
                                    categoryType = "Draft";
                                // Copies the shared list into the array in order, so the request
                                // receives a fixed array rather than the live list.
                                for (int i = 0; i < reusables.EmailIds_todelete.Count; i++)
                                {
                                    delete_EmailIds[i] = reusables.EmailIds_todelete[i];
                                }

                                // Without a network, the spinner is hidden again, the network
                                // alert is shown and no request is sent.
                                if (VelbeTix.Common.isReachable())
                                {
                                    VelbeTix.CommunicationService objCommunication = new VelbeTix.CommunicationService(VelbeTix.ServiceTag.EmailDeleteBulk, this);
                                    objCommunication.deleteAllSelectedMails(delete_EmailIds, userLogInId, categoryType);
                                }
                                else
                                {
                                    progressBar.Visibility = ViewStates.Gone;
                                    reusables.ShowNetworkAlertMessage(this);
                                }

                            });
                            // Cancel only closes the dialog. The selection and the delete mode
                            // stay as they are.
                            alert.SetNegativeButton("Cancel", (send, e) =>
                            {
                                return;
                            });
                            // The dialog is not shown once the activity is finishing, since its
                            // window is being torn down.
                            if (!IsFinishing)
                            {
                                alert.Show();
                            }

                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(this, "Alert", "Please select an E-Mail to delete.");
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Leaves delete mode. It clears the select-all flag and reopens the matching list
                // in normal mode, which also rewrites frompage to "inbox", "sent" or "draft".
                // Outside the three delete modes it only clears the flag.
                cancel_btn.Click += delegate {
                    try
                    {
                        Timer.reusables.TimerReset(this);
                        reusables.isSelectAllDelete = false;
                        frompage = preference.GetString("frompage", "");
                        emailId = preference.GetInt("emailId", 0);
                        if (frompage == "inbox_delete")
                        {
                            CallInboxFragment("no");
                        }
                        else if (frompage == "sent_delete")
                        {
                            CallSentFragment("no");
                        }
                        else if (frompage == "draft_delete")
                        {
                            CallDraftFragment("no");
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                replyImg.Click += ReplyImg_Click;

                // Single delete from the detail view. On OK it sends an EmailDelete request with
                // the emailId and frompage fields as they stand, for example 12 and "detail", or
                // 12 and "detail_sent". The outcome is handled in downloadComplete.
                delete_mail_detail.Click += delegate {
                    try
                    {
                        Timer.reusables.TimerReset(this);
                        Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                        alert.SetTitle("Alert");
                        alert.SetMessage("Are you sure you want to delete the E-Mail?");
                        alert.SetCancelable(false);
                        alert.SetPositiveButton("OK", (send, e) =>
                        {
                            if (VelbeTix.Common.isReachable())
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                VelbeTix.CommunicationService objCommunication = new VelbeTix.CommunicationService(VelbeTix.ServiceTag.EmailDelete, this);
                                objCommunication.deleteSingleMail(emailId, frompage);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(this);
                            }
                        });
                        alert.SetNegativeButton("Cancel", (send, e) =>
                        {
                            return;
                        });
                        if (!IsFinishing)
                        {
                            alert.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Back button of the detail header. When reusables.messageAndEmailBackpress is
                // set, it defers to OnBackPressed. Otherwise it returns to the sent list from
                // "detail_sent" and to the inbox from any other mode.
                inbox_left.Click += delegate {
                    try
                    {
                        if (!reusables.messageAndEmailBackpress)
                        {
                            Timer.reusables.TimerReset(this);
                            frompage = preference.GetString("frompage", "");
                            emailId = preference.GetInt("emailId", 0);
                            if (frompage == "detail_sent")
                            {
                                CallSentFragment("no");
                            }
                            else
                            {
                                CallInboxFragment("no");
                            }
                        }
                        else
                            OnBackPressed();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };
                Timer.reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Starts a CanReplay check for the sender address held in EmailsInfo on the shared object.
        /// The spinner stays up until downloadComplete receives the CanReplay tag. At that point it
        /// either opens a reply compose or reports that the sender cannot receive mail.
        /// </summary>
        private void ReplyImg_Click(object sender, EventArgs e)
        {
            try
            {
                if (VelbeTix.Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    Timer.reusables.TimerReset(this);
                    VelbeTix.AdministrativeWebService objadmin = new VelbeTix.AdministrativeWebService(VelbeTix.ServiceTag.CanReplay, this);
                    objadmin.CanReplay(VelbeTix.CyteRix.cyteRix().EmailsInfo.FromEmailAddress);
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
        /// Handles taps on drawer groups and keeps at most one group expanded by collapsing a
        /// different, previously expanded group first. Tapping an expanded group collapses it. A
        /// group with no visible children, or whose HasSubMenu is false, closes the drawer and
        /// navigates by position. Any other group is expanded and selected.
        /// </summary>
        private void NavMenu_GroupClick(object sender, GroupClickEventArgs e)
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
                    // Example: if group 6 has all its children hidden, its visible-child count is
                    // 0, so the tap reaches this point and navigates by the group's name instead
                    // of expanding it.
                    nav_drawer.CloseDrawers();
                    // Positions follow the order of leftMenuList. Position 8 only resets the
                    // timer, and position 9 has no case, so tapping those closes the drawer
                    // without navigating.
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
                            Timer.reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity");
                            break;
                        case 6:
                            // Group 6 is dispatched on its displayed name, because that slot can
                            // read "Email" or "Message". frompage is cleared first, so a screen
                            // that reads it, such as this one in OnCreate, falls to its default
                            // branch.
                            if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Email")
                            {
                                Timer.reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEdit = preference.Edit();
                                prefEdit.PutString("frompage", "");
                                prefEdit.Apply();
                                reusables.navigate(this, "OpenEmail");
                            }
                            else if (reusables.leftMenuList[e.GroupPosition].Name.ToString() == "Message")
                            {
                                Timer.reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEdit = preference.Edit();
                                prefEdit.PutString("frompage", "");
                                prefEdit.Apply();
                                reusables.navigate(this, "OpenMessage");
                            }
                            break;
                        case 7:
                            // Progress reports are reached through ClassActivity, with
                            // handlingProgressReportNavigation set to "PROGRESSREPORTS".
                            reusables.navigate(this, "ClassActivity");
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";
                            break;
                        case 8:
                            Timer.reusables.TimerReset(this);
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
            catch (Exception ex)
            {
                // The spinner is hidden on failure in case an earlier step had shown it.
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Handles taps on drawer child rows. It acts only when the group is expanded: it collapses
        /// the group, then navigates by group position and, for groups 6 and 8, by child position.
        /// The drawer is closed afterwards unless an exception was thrown.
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
                            Timer.reusables.TimerReset(this);
                            reusables.navigate(this, "CalendarActivity");
                            break;
                        case 6:
                            // Child 0 of group 6 opens e-mail and child 1 opens messages, both
                            // with frompage cleared first. Any other child does nothing.
                            if (e.ChildPosition == 0)
                            {
                                Timer.reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEdit = preference.Edit();
                                prefEdit.PutString("frompage", "");
                                prefEdit.Apply();
                                reusables.navigate(this, "OpenEmail");
                            }
                            else if (e.ChildPosition == 1)
                            {
                                Timer.reusables.TimerReset(this);
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEdit = preference.Edit();
                                prefEdit.PutString("frompage", "");
                                prefEdit.Apply();
                                reusables.navigate(this, "OpenMessage");
                            }
                            break;
                        case 7:

                            reusables.navigate(this, "ClassActivity");
                            reusables.handlingProgressReportNavigation = "PROGRESSREPORTS";

                            break;
                        case 8:
                            Timer.reusables.TimerReset(this);
                            // The timer is reset for any child of group 8, but only child 0
                            // navigates, to the portfolio, with frompage cleared first.
                            if (e.ChildPosition == 0)
                            {
                                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                                var prefEdit = preference.Edit();
                                prefEdit.PutString("frompage", "");
                                prefEdit.Apply();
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
                    progressBar.Visibility = ViewStates.Gone;
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Android calls OnRestart just before OnStart when a stopped activity returns. Setting the
        /// flag here makes the following OnStart skip its timer reset. The restart is also reported
        /// to insightApplication.
        /// </summary>
        protected override void OnRestart()
        {
            base.OnRestart();
            ibRestart = true;
            insightApplication.activityRestarted(this);
        }

        /// <summary>
        /// Resets the timer only while ibRestart is false, which means only on the first start of
        /// this instance.
        /// </summary>
        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                if (!ibRestart)
                {
                    Timer.reusables.TimerReset(this);

                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

       /// <summary>
       /// Rebuilds the drawer's student strip from the students on the shared object. Bitmaps are
       /// cached in reusables.DirStudentImgs under both Guid and StudentID. A cache hit reuses the
       /// stored image; a miss loads it with getImageStudentId and stores whatever that returns. A
       /// null student array leaves the strip as it was.
       /// </summary>
       public void menuStudents()
        {
            try
            {
                VelbeTix.StudentInfo[] students = VelbeTix.CyteRix.cyteRix().getStudents();

                if (students != null)
                {
                    int index = 0;

                    // The strip is cleared first so that a repeated call does not append a second
                    // copy of every student.
                    myGallerymenu.RemoveAllViews();

                    foreach (VelbeTix.StudentInfo student in students)
                    {
                        Bitmap image = null;
                        // The shared cache is created on first use.
                        if (reusables.DirStudentImgs == null)
                        {
                            reusables.DirStudentImgs = new List<reusables.GUID_IMG>();
                        }
                        // Example: a student with Guid G and StudentID 7 matches only an entry
                        // stored with both G and 7. An entry that matches on one of the two keys
                        // is a miss.
                        reusables.GUID_IMG[] img_Guid = reusables.DirStudentImgs.Where(r => r.GUID == student.Guid && r.ID == student.StudentID).ToArray();
                        if (img_Guid.Length != 0)
                        {
                            image = img_Guid[0].IMG;
                        }
                        else
                        {
                            image = getImageStudentId(student.StudentID, student.Guid);
                            reusables.GUID_IMG guid_img = new reusables.GUID_IMG();
                            guid_img.IMG = image;
                            guid_img.ID = student.StudentID;
                            guid_img.GUID = student.Guid;
                            reusables.DirStudentImgs.Add(guid_img);
                        }
                        // index counts from 0 in student order and is passed to insertPhoto with
                        // each photo.
                        myGallerymenu.AddView(insertPhoto(image, student.FirstName, index, "Menu", nav_drawer));
                        index++;
                    }
                    Timer.reusables.TimerReset(this);
                }
            }
            catch (Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Tag "no" shows the normal inbox in mode "inbox", with the list header and search bar
        /// visible. Tag "enable" shows the inbox in selection mode "inbox_delete", with the delete
        /// bar in their place. Any other tag does nothing. Commit saves synchronously and Apply in
        /// the background, but both update the in-memory values that later GetString calls read.
        /// </summary>
        private void CallInboxFragment(String tag)
        {
            try
            {
                if (tag.Equals("no"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "inbox");
                    prefEdit.Apply();
                    emailHeader.Visibility = ViewStates.Visible;
                    deleteOption.Visibility = ViewStates.Gone;
                    delete_selectall.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Visible;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Inbox";
                    emailinboxFragment = new EmailInboxFragment("no");
                    ShowFragment(emailinboxFragment);
                }
                else if (tag.Equals("enable"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "inbox_delete");
                    prefEdit.Commit();
                    // In this branch the select-all row keeps whatever visibility it already had;
                    // only the "no" branch hides it.
                    emailHeader.Visibility = ViewStates.Gone;
                    deleteOption.Visibility = ViewStates.Visible;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Delete";
                    emailinboxFragment = new EmailInboxFragment("enable");
                    ShowFragment(emailinboxFragment);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Works like CallInboxFragment but for the sent list: "no" gives mode "sent" and "enable"
        /// gives mode "sent_delete".
        /// </summary>
        private void CallSentFragment(String tag)
        {
            try
            {
                if (tag.Equals("no"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "sent");
                    prefEdit.Apply();
                    emailHeader.Visibility = ViewStates.Visible;
                    deleteOption.Visibility = ViewStates.Gone;
                    delete_selectall.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Visible;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Sent items";
                    emailsentFragment = new SendEmailsFragment("no");
                    ShowFragment(emailsentFragment);
                }
                else if (tag.Equals("enable"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "sent_delete");
                    prefEdit.Commit();
                    emailHeader.Visibility = ViewStates.Gone;
                    deleteOption.Visibility = ViewStates.Visible;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Delete";
                    emailsentFragment = new SendEmailsFragment("enable");
                    ShowFragment(emailsentFragment);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Opens the compose fragment in one of four modes after resetting the timer. "no" is a
        /// blank mail in mode "compose". "yes" and "yes_sent" both build NewEmailFragment("yes")
        /// and store emailId, but "yes" records "compose_reply_sent" while "yes_sent" records
        /// "compose_reply". openComposeBack uses that stored value to return to the sent or the
        /// inbox detail.
        /// </summary>
        private void CallNewMailFragment(String tag)
        {
            try
            {
                Timer.reusables.TimerReset(this);
                if (tag.Equals("no"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "compose");
                    prefEdit.Commit();
                    tabName.Text = "E-Mail: New";

                    emailHeader.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    emailnewFragment = new NewEmailFragment("no");
                    ShowFragment(emailnewFragment);
                }
                else if (tag.Equals("yes"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "compose_reply_sent");
                    // Storing emailId keeps the preference in step with the mail being replied to;
                    // openComposeBack reads it back when compose is left.
                    prefEdit.PutInt("emailId", emailId);
                    prefEdit.Apply();
                    tabName.Text = "E-Mail: New";

                    emailHeader.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    emailnewFragment = new NewEmailFragment("yes");
                    ShowFragment(emailnewFragment);
                }
                else if (tag.Equals("yes_sent"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "compose_reply");
                    prefEdit.PutInt("emailId", emailId);
                    prefEdit.Apply();
                    tabName.Text = "E-Mail: Compose";

                    emailHeader.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    emailnewFragment = new NewEmailFragment("yes");
                    ShowFragment(emailnewFragment);
                }
                else if (tag.Equals("yes_draft"))
                {
                    // "yes_draft" is requested only from OnCreate when the stored mode is
                    // "compose_draft". It writes no mode, so "compose_draft" stays stored for
                    // openComposeBack.
                    tabName.Text = "E-Mail: Compose";

                    emailHeader.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    emailnewFragment = new NewEmailFragment("yes_draft");
                    ShowFragment(emailnewFragment);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Works like CallInboxFragment but for drafts: "no" gives mode "draft" and "enable" gives
        /// mode "draft_delete". Both branches save with Commit.
        /// </summary>
        private void CallDraftFragment(String tag)
        {
            try
            {
                if (tag.Equals("no"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "draft");
                    prefEdit.Commit();
                    emailHeader.Visibility = ViewStates.Visible;
                    deleteOption.Visibility = ViewStates.Gone;
                    delete_selectall.Visibility = ViewStates.Gone;
                    searchOption.Visibility = ViewStates.Visible;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Drafts";
                    emaildraftFragment = new DraftEmailsFragment("no");
                    ShowFragment(emaildraftFragment);
                }
                else if (tag.Equals("enable"))
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "draft_delete");
                    prefEdit.Commit();
                    emailHeader.Visibility = ViewStates.Gone;
                    deleteOption.Visibility = ViewStates.Visible;
                    searchOption.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Gone;
                    tabName.Text = "E-Mail: Delete";                    
                    emaildraftFragment = new DraftEmailsFragment("enable");
                    ShowFragment(emaildraftFragment);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shows the detail view for emailId. "inbox" hides the reply button when senderName equals
        /// the logged-in user's ID; "sent" always hides it. Invisible keeps the button's space, so
        /// the header layout does not shift. Neither branch writes frompage, so callers must have
        /// stored "detail" or "detail_sent" themselves.
        /// </summary>
        private void CallDetailFragment(String tag)
        {
            try
            {
                if (tag.Equals("inbox"))
                {
                    tabName.Text = "E-Mail: Details";
                    if (VelbeTix.CyteRix.cyteRix().userContactInfo.UserLoginID == senderName)
                        replyImg.Visibility = ViewStates.Invisible;
                    else
                        replyImg.Visibility = ViewStates.Visible;

                    leftSideTxt.Text = "Back";
                    emailHeader.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Visible;
                    searchOption.Visibility = ViewStates.Gone;
                    emaildetailFragment = new EmailDetailFragment(emailId, "inbox");
                    ShowFragment(emaildetailFragment);
                }
                else if (tag.Equals("sent"))
                {
                    tabName.Text = "E-Mail: Details";
                    leftSideTxt.Text = "Back";
                    emailHeader.Visibility = ViewStates.Gone;
                    emailHeaderdetail.Visibility = ViewStates.Visible;
                    searchOption.Visibility = ViewStates.Gone;
                    replyImg.Visibility = ViewStates.Invisible;
                    emaildetailFragment = new EmailDetailFragment(emailId, "sent");
                    ShowFragment(emaildetailFragment);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Exported under this name so a layout can bind it through android:onClick. It leaves
        /// compose and goes back to where compose was started, based on the stored mode.
        /// "compose_draft" goes to the draft list, "compose_reply_sent" to the sent detail and
        /// "compose_reply" to the inbox detail. Anything else, including a plain "compose", goes to
        /// the inbox.
        /// </summary>
        [Java.Interop.Export("openComposeBack")]
        public void openComposeBack(View v)
        {
            try
            {
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                frompage = preference.GetString("frompage", "");
                emailId = preference.GetInt("emailId", 0);
                if (frompage == "compose_draft")
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "draft");
                    prefEdit.Apply();
                    CallDraftFragment("no");
                }
                else if (frompage == "compose_reply_sent")
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "detail_sent");
                    // CallDetailFragment stores no mode, so both the preference and the field are
                    // set here. delete_mail_detail sends the field, and inbox_left reads the
                    // preference.
                    frompage = "detail_sent";
                    prefEdit.Apply();
                    CallDetailFragment("sent");
                }
                else if (frompage == "compose_reply")
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "detail");
                    frompage = "detail";
                    prefEdit.Apply();
                    CallDetailFragment("inbox");
                }
                else
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var prefEdit = preference.Edit();
                    prefEdit.PutString("frompage", "inbox");
                    prefEdit.Apply();
                    CallInboxFragment("no");
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Puts a fragment into content_frame. A fragment that is not yet visible replaces the
        /// frame's content, is added to the fragment back stack and pushed on mStackFragments. It
        /// is then committed with an open transition and recorded as current, and the spinner is
        /// hidden.
        /// </summary>
        private void ShowFragment(Android.Support.V4.App.Fragment fragment)
        {
            try
            {
                FragmentTransaction ft = this.SupportFragmentManager.BeginTransaction();
                if (fragment.IsVisible)
                {
                    ft.Show(fragment);
                }
                else
                {
                    ft.Replace(Resource.Id.content_frame, fragment);
                    // Each replace adds one unnamed entry to the fragment back stack.
                    ft.AddToBackStack(null);
                    if (!mStackFragments.Contains(fragment))
                    {
                        mStackFragments.Push(fragment);
                    }
                    ft.SetTransition(FragmentTransit.FragmentOpen);
                    ft.Commit();
                    mCurrentFragment = fragment;
                    progressBar.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// These exported drawer actions pass the tapped view and this screen's nav_drawer to the
        /// CommonActivity helper of the same purpose.
        /// </summary>
        [Java.Interop.Export("OpenShortCut")]
        public void OpenShortCut(View v)
        {
            base.OpenShortCutmethod(v, nav_drawer);
        }
        [Java.Interop.Export("openDashboard")]
        public void openDashboard(View v)
        {
            base.openDashboardMethod(v, nav_drawer);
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
        /// Scrolls the drawer's scroll view to a fixed position, then expands that section through
        /// OpenFromMenuExpand. OpenEmailMessage below does the same with a different offset and
        /// OpenEmailAndMessage.
        /// </summary>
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
            base.openCalendarMethod(v, nav_drawer);
        }
        [Java.Interop.Export("openGroups")]
        public void openGroups(View v)
        {
            base.openGroupsMethod(v, nav_drawer);
        }

        /// <summary>
        /// Back presses go to the base class helper, which receives this screen's drawer.
        /// </summary>
        public override void OnBackPressed()
        {
            OnBackPressedMethod(nav_drawer);
        }

        /// <summary>
        /// Exported click target whose view Tag names the destination. "Newsfeed", "Announcements"
        /// (or "0"), "Alerts" and "Notifications" all open SchoolAnnouncements, passing 4, 0, 1 and
        /// 2 respectively. The other tags open their own screens. An unmatched tag navigates
        /// nowhere, and a null Tag throws and is logged.
        /// </summary>
        [Java.Interop.Export("OpenDetail")]
        public void OpenDetail(View v)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                String sOption = v.Tag.ToString();
                if (sOption.Equals("Newsfeed"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 4);
                }
                else if (sOption.Equals("Announcements") || sOption.Equals("0"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 0);
                }
                else if (sOption.Equals("Alerts"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 1);
                }
                else if (sOption.Equals("Notifications"))
                {
                    reusables.navigate(this, "SchoolAnnouncements", "fromAnnoucements", 2);
                }
                else if (sOption.Equals("Calendar"))
                {
                    reusables.navigate(this, "CalendarActivity");
                }
                else if (sOption.Equals("directory"))
                {
                    reusables.navigate(this, "Directory");
                }
                else if (sOption.Equals("LinksAndFiles"))
                {
                    reusables.navigate(this, "LinksAndFiles");
                }
                else if (sOption.Equals("Homework"))
                {
                    reusables.navigate(this, "Homework");
                }
                // The drawer is closed after navigating, but only if it is open.
                if (nav_drawer.IsDrawerOpen((int)GravityFlags.Start))
                    nav_drawer.CloseDrawers();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shown after a single delete succeeds. OK re-reads the stored mode and returns to the
        /// inbox list from "detail" or to the sent list from "detail_sent". In any other mode the
        /// dialog just closes.
        /// </summary>
        public void ConfirmationDialogIndividual()
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("CyteRix");
                alert.SetMessage("Email deleted successfully");
                alert.SetCancelable(false);
                alert.SetPositiveButton("Ok", (send, e) =>
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    frompage = preference.GetString("frompage", "");
                    emailId = preference.GetInt("emailId", 0);

                    if (frompage == "detail")
                    {
                        CallInboxFragment("no");
                    }

                    if (frompage == "detail_sent")
                    {
                        CallSentFragment("no");
                    }
                });
                if (!IsFinishing)
                {
                    alert.Show();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Shown after a bulk delete succeeds. OK re-reads the stored delete mode and reopens the
        /// matching list in normal mode, which hides the delete bar and stores "inbox", "sent" or
        /// "draft".
        /// </summary>
        public void ConfirmationDialog()
        {
            try
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("CyteRix");
                alert.SetMessage("Email deleted successfully");
                alert.SetCancelable(false);
                alert.SetPositiveButton("Ok", (send, e) =>
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    frompage = preference.GetString("frompage", "");
                    emailId = preference.GetInt("emailId", 0);

                    if (frompage == "inbox_delete")
                    {
                        CallInboxFragment("no");
                    }

                    if (frompage == "sent_delete")
                    {
                        CallSentFragment("no");
                    }

                    if (frompage == "draft_delete")
                    {
                        CallDraftFragment("no");
                    }
                });
                if (!IsFinishing)
                {
                    alert.Show();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Callback for the service requests started on this screen. The tag says which request
        /// finished, and the result is read from flags on the shared CyteRix object rather than
        /// passed in.
        /// </summary>
        public void downloadComplete(VelbeTix.ServiceTag tag)
        {
            try
            {
                Timer.reusables.TimerReset(this);
                // For a single delete, the spinner is hidden and the confirmation shown only when
                // isEmailDeleted is set.
                if (tag == (VelbeTix.ServiceTag.EmailDelete) && VelbeTix.CyteRix.cyteRix().isEmailDeleted)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    ConfirmationDialogIndividual();
                }
                // This if is separate from the chain below, so an EmailDelete tag also runs
                // through the else-if tests without matching any of them.
                if (tag == (VelbeTix.ServiceTag.EmailDeleteBulk))
                {
                    if (VelbeTix.CyteRix.cyteRix().isBulkEmailsDeleted)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        ConfirmationDialog();
                    }
                }
                else if (tag == (VelbeTix.ServiceTag.Login))
                {
                    // A Login result is passed on to BaseActivity.checkforfourparameters.
                    BaseActivity.checkforfourparameters(this);
                }
                else if (tag == (VelbeTix.ServiceTag.CanReplay))
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // When replying is allowed, the reply mode follows the stored mode. From
                    // "detail_sent" it uses "yes", stored as "compose_reply_sent"; from any other
                    // mode it uses "yes_sent", stored as "compose_reply".
                    if (VelbeTix.CyteRix.cyteRix().CanReplay)
                    {
                        frompage = preference.GetString("frompage", "");
                        emailId = preference.GetInt("emailId", 0);

                        if (frompage == "detail_sent")
                        {
                            CallNewMailFragment("yes");
                        }
                        else
                        {
                            CallNewMailFragment("yes_sent");
                        }
                    }
                    else                    
                        reusables.ShowErrorMessage(this, "CyteRix", "The sender cannot receive Emails or Messages.");                    
                }
                Timer.reusables.TimerReset(this);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Service failure callback: it hides the spinner and shows a retry message. socketError
        /// below does the same.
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
        /// OnResume and OnPause report the activity's visibility changes to insightApplication.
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
        /// Any item from the navigation view only closes the start drawer. Returning true tells
        /// NavigationView that the selection was handled and should be shown as selected.
        /// </summary>
        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            var dl = FindViewById<DrawerLayout>(Resource.Id.nav_drawer);
            dl.CloseDrawer((int)GravityFlags.Start);
            return true;
        }
    }
}
