/*
 * Keeps the app's session state in static fields shared by every activity, plus helpers that act
 * on that state. LoadBasicData refills the fields from a Bundle under "d_"-prefixed keys.
 * PrepareLeftMenuData builds the side-menu lists by fixed position, and menuPermissions later
 * toggles those same positions, so the build must come first. navigate maps a screen name to an
 * activity and usually finishes the caller. A session ends through TimerReset's 24-hour alert or
 * logoutPro's confirmation, both clearing overlapping fields before going to login; the helpers
 * report their exceptions through generalInsight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeTix;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;
using Java.IO;

using Android.Text;
using System.Threading;
using System.Reflection;
using Android.Graphics.Drawables;

using Newtonsoft.Json;
using ParentPlus_Android.Model;
using VelbeTix.DataAccessLayer;

namespace ParentPlus_Android
{
    /// <summary>
    /// Every member is static, so a value set by one activity is what the next one reads until it
    /// is overwritten, cleared on logout, or replaced by LoadBasicData.
    /// </summary>
    public static class reusables
    {
        /// <summary>
        /// Values are assigned explicitly and skip 3, so newsFeedPage is 4; converting an int to
        /// this enum must use these numbers, not list positions.
        /// </summary>
        public enum Announcement { announcements = 0, alerts = 1, notifications = 2, newsFeedPage = 4 }
        /// <summary>
        /// Compared with "MIS" in TimerReset and navigate. It is empty until set, and becomes null
        /// if LoadBasicData runs on a bundle without d_RegisteredSchool.
        /// </summary>
        public static string RegisteredSchool = "";
        public static int ShrtCutImg = 0;
        /// <summary>
        /// Reset to 0 by logoutPro's Yes handler and restored by LoadBasicData, which also gives 0
        /// when the key is absent.
        /// </summary>
        public static int lastSeenStu = 0;
        public static string ShrtCutName = "";
        public static int ShrtCutImgForMenu = 0;

        #region Global variables
        
        /// <summary>
        /// Unlike the null-guarded state, LoadBasicData overwrites this list on every call.
        /// </summary>
        public static List<FileRef> StorageFilesRef = null;

        public static Bitmap studentDefaultImage = null;
        /// <summary>
        /// Directory images are kept as ID/GUID/bitmap entries; of these three fields LoadBasicData
        /// restores only DirStaffImgGuid.
        /// </summary>
        public static List<GUID_IMG> DirStaffImgs = null;
        public static List<GUID_IMG> DirStudentImgs = null;
        public static string[] DirStaffImgGuid = null;

        

        /// <summary>
        /// Restored from d_userinnitialized, defaulting to false when that key is absent.
        /// </summary>
        public static bool innitialized = false;
        public static int currentMPId = 0;
        public static int currentUnitId = 0;
        public static int parentId = 0;
        public static string parentname = "";
        /// <summary>
        /// Starts at 1, but LoadBasicData writes 0 when d_schedule_rotation is missing, because
        /// Bundle.GetInt defaults to 0.
        /// </summary>
        public static int schedule_rotation = 1;
        public static int devHeight;
        public static int CurrentYearMpId = 0;

        /// <summary>
        /// Set to null by both logout paths and refilled from JSON by LoadBasicData.
        /// </summary>
        public static List<SkillGradeInfo> StudentCourseSkillInfo = null;

        public static string schoolNameReuse = "";
        /// <summary>
        /// Module permission rows. menuPermissions treats null as an empty array and hides a module
        /// only when a row has its ModuleName and Permission "N".
        /// </summary>
        public static GroupPermissionInfo[] permissions = null;
        /// <summary>
        /// Starts as "fail"; LoadBasicData replaces it with the bundle string, or null if the key
        /// is missing.
        /// </summary>
        public static string gradevalidated = "fail";
        /// <summary>
        /// Both start true and decide whether menuPermissions shows Newsfeed (item 4) and School
        /// Links &amp; Files (item 11).
        /// </summary>
        public static bool newsFeedPermission = true;
        public static bool filesPermission = true;
        /// <summary>
        /// Both are cleared to empty strings by logoutPro and by the timeout alert's Ok handler.
        /// </summary>
        public static string calcnt = "";
        public static string calTxt = "";
        public static int StudImgWidth_ScreenBased = 0;


        /// <summary>
        /// Grade groups of type GradesSorted, restored from JSON by LoadBasicData.
        /// </summary>
        public static List<GradesSorted> AllGradesSorted = null;
        public static List<MarkingPeriodInfo> markingReportCards = null;
        /// <summary>
        /// The single session-timeout timer. TimerReset disposes any previous one before creating a
        /// new one, and both logout paths dispose it.
        /// </summary>
        public static Timer _timer;
        public static List<dailyATTSplit> dailyattendance = null;
        public static List<LinkedFilesRef> LinkedFileStatus = null;


        public static List<LinksInfo> LinksInformation = null;
        /// <summary>
        /// Starts at -1, but a bundle without d_LinkedFilerefNumber restores it as 0.
        /// </summary>
        public static int LinkedFilerefNumber = -1;


        public static int RC_AllClasses_Swipe_Ref = 0;


        #region Email
        /// <summary>
        /// Each email folder has a sorted list and temporary copies. LoadBasicData restores all of
        /// them except tempEmailsFilteredListDraft.
        /// </summary>
        public static List<InboxItems> InboxSorted = null;
        public static List<SentItems> SentSorted = null;
        public static List<DraftItems> DraftSorted = null;

        public static List<InboxItems> tempEmailsInbox = null;
        public static List<InboxItems> tempEmailsFilteredListInbox = null;
        public static List<SentItems> tempEmailsSent = null;
        public static List<SentItems> tempEmailsFilteredListSent = null;
        public static List<DraftItems> tempEmailsDraft = null;
        public static List<DraftItems> tempEmailsFilteredListDraft = null;

        /// <summary>
        /// Initialized empty so ids can be added before any restore. LoadBasicData replaces it with
        /// the deserialized list, which is null when the saved JSON is "null".
        /// </summary>
        public static List<int> EmailIds_todelete = new List<int>();
        /// <summary>
        /// Selection and send-type flags for the email screens, each restored with false as the
        /// default; isSubmenu is also reset by both logout paths.
        /// </summary>
        public static bool isSentTypeTO = false;
        public static bool isSentTypeCC = false;
        public static bool isSentTypeBCC = false;
        public static bool isSelectAll = false;
        public static bool isDeleted = false;
        public static bool isSelectAllDelete = false;
        public static bool isResetAll = false;
        public static bool isSubmenu = false;


        /// <summary>
        /// View references held statically. LoadBasicData tries to rebuild them from JSON strings
        /// in the bundle.
        /// </summary>
        public static RelativeLayout NavigationBar_For_Groups;
        public static RelativeLayout ChangeProfileTab;
        /// <summary>
        /// LoadBasicData reads this twice, first from d_userisFromSplash and then from
        /// d_isFromSplash, so the second key decides the value.
        /// </summary>
        public static bool isFromSplash = false;
        #endregion

        #region Message
        public static List<MessageItems> MessageSorted = null;


        public static List<MessageItems> tempMessageList = null;
        public static List<MessageItems> tempMessageFilteredList = null;


        /// <summary>
        /// All three start true, but LoadBasicData sets them to false when their keys are absent.
        /// </summary>
        public static bool isRecipientsTeacher = true;
        public static bool isRecipientsTeacherFirstTime = true;
        public static bool isRecipientsAdminFirstTime = true;
        #endregion

        #region From Notifications Screen
        /// <summary>
        /// Flags recording which screen led here, plus the selected group id. LoadBasicData
        /// restores them with false and 0 as defaults.
        /// </summary>
        public static bool isfromStudentGroup = false;
        public static bool isFromChangeStudent = false;
        public static bool isFromGroupCalendar = false;
        public static bool isDemographics = false;
        public static int GroupID = 0;
        #endregion

        /// <summary>
        /// Drives the Switch School menu item (index 2): menuPermissions hides it whenever this is
        /// false, which is the default.
        /// </summary>
        public static bool isSwitchSchoolOptionVisible = false;

        public static int homworkAssignmentSelectedId = 0;
        public static bool homeworkAssignmentChecked = false;

        public static bool isEportfolioSubmenu = false;

        /// <summary>
        /// Starts as "Migrate" but is overwritten by LoadBasicData from d_Migrate, becoming null if
        /// that key is absent.
        /// </summary>
        public static string Migrate = "Migrate";

        /// <summary>
        /// When handlingTwoProgressTabs is true, menuPermissions hides Progress Reports (index 7)
        /// before any other check. Both logout paths reset these two fields.
        /// </summary>
        public static string handlingProgressReportNavigation = "";
        public static bool handlingTwoProgressTabs = false;



        #region Azure:
        public const string ListenConnectionString = "Endpoint=sb://notification-hub.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        /// <summary>
        /// Declared const, so the hub name and the connection string above are compiled into every
        /// place that reads them.
        /// </summary>
        public const string NotificationHubName = "PPAndroid";
        #endregion

        public static int deviceHeightPixal;

        #region Navigation side menu
        /// <summary>
        /// Starts true; LoadBasicData writes false when d_logoutflag is absent.
        /// </summary>
        public static bool logoutflag = true;


        #region PushNotificationsClass required fields
        /// <summary>
        /// Notification channel identifiers. They are readonly statics rather than consts, so they
        /// are fixed once the type is initialized.
        /// </summary>
        public static readonly string ChannelId = "channel01";
        public readonly static string ChannelName = "Push";
        #endregion

        /// <summary>
        /// Cleared by logoutPro and by every generalInsight call, so reporting any exception also
        /// resets it.
        /// </summary>
        public static bool isPushnotificationRecived = false;
        public static bool nonKeepMeForPushNotification = false;
        public static bool messageAndEmailBackpress = false;

        #endregion

        /// <summary>
        /// Side-menu lists built by PrepareLeftMenuData: 13 top-level entries and 14 child slots.
        /// Their indexes match only up to 5, because item 6 has two children.
        /// </summary>
        public static List<ExpandedLeftMenuModel> leftMenuList = null;
        public static List<ExpandedLeftChildMenuModel> leftMenuChildList = null;

        public static Dictionary<string, string> pushDictionary = null;

        public static bool IsActivityActive = false;
        public static bool callHealthService = false;

        #region Reuse classes to Load Data
        /// <summary>
        /// One group of messages under a shared datesOrdered string, with a count stored beside the
        /// list.
        /// </summary>
        public class MessageItems
        {
            public string datesOrdered { get; set; }
            public List<MessageInfo> messageDetails { get; set; }

            public int OrderedCount { get; set; }
        }
        /// <summary>
        /// InboxItems, SentItems and DraftItems share this layout and differ only by type, so each
        /// folder's lists keep their own element type.
        /// </summary>
        public class InboxItems
        {
            public string datesOrdered { get; set; }
            public List<EmailRecipientListDetail> emailDetails { get; set; }

            public int OrderedCount { get; set; }
        }
        public class SentItems
        {
            public string datesOrdered { get; set; }
            public List<EmailRecipientListDetail> emailDetails { get; set; }
            public int OrderedCount { get; set; }
        }
        public class DraftItems
        {
            public string datesOrdered { get; set; }
            public List<EmailRecipientListDetail> emailDetails { get; set; }
            public int OrderedCount { get; set; }
        }

        /// <summary>
        /// Attendance entries grouped under one AttendanceName, with a stored count.
        /// </summary>
        public class dailyATTSplit
        {
            public string AttendanceName { get; set; }
            public List<AttendanceInfo> AttendanceList { get; set; }

            public int AttendanceCount { get; set; }
        }
        /// <summary>
        /// Student grades grouped under one grade id and display name.
        /// </summary>
        public class GradesSorted
        {
            public int GradeId { get; set; }
            public List<StudentGradeInfo> GradesList { get; set; }
            public string GradeName { get; set; }
        }
        /// <summary>
        /// Links a numeric ID and a GUID string to a loaded bitmap; used by the directory image
        /// lists.
        /// </summary>
        public class GUID_IMG
        {
            public long ID { get; set; }
            public string GUID { get; set; }
            public Bitmap IMG { get; set; }
        }
        /// <summary>
        /// State of one linked file: its storage path, name and metadata, and whether a download is
        /// in progress.
        /// </summary>
        public class LinkedFilesRef
        {
            public int ID { get; set; }
            public string StorageFilePath { get; set; }
            public string StorageFileName { get; set; }
            public string StorageResourceMetaData { get; set; }
            public bool downloading { get; set; }
        }
        /// <summary>
        /// Uses public fields instead of properties. Newtonsoft.Json serializes public fields by
        /// default, so LoadBasicData can still restore these.
        /// </summary>
        public class LinksInfo
        {
            public int ID;
            public InDetailInfo[] links;
            public string from;
        }
        /// <summary>
        /// State of one stored file, looked up by name: whether it is downloading and whether it
        /// was found.
        /// </summary>
        public class FileRef
        {
            public string StorageFileName { get; set; }
            public bool downloading { get; set; }
            public bool found { get; set; }
        }
        #endregion

        #endregion

        #region StaticMethods
        /// <summary>
        /// Starts or restarts the session timeout, but only when UsernameKeepMe is false in the
        /// "SharedPreferencesData" preferences; when it is true, nothing changes, including any
        /// running timer. The timer first fires after 86,400,000 ms (24 × 60 × 60 × 1000, i.e. 24
        /// hours) and then every 24 hours. Each firing shows a non-cancelable alert whose Ok button
        /// clears the session and navigates to login.
        /// </summary>
        public static void TimerReset(Context context)
        {
            Boolean m_rememberusername = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).GetBoolean("UsernameKeepMe", false);

            if (!m_rememberusername)
            {
                // The cast requires context to be an Activity, which is captured for the finishing
                // check and for navigation.
                Activity currentactivity = (Activity)context;

                // Disposing the old timer first leaves at most one pending timeout from this
                // method.
                if (_timer != null)
                    _timer.Dispose();

                // System.Threading.Timer runs this callback on a thread-pool thread, not the UI
                // thread. The due time and the period are both 86400000 ms, so the alert repeats
                // daily until the timer is disposed.
                _timer = new Timer((o) => {
                    try
                    {
                        // A pool thread has no Looper, and building an AlertDialog needs one, so
                        // this gives the thread its own message queue.
                        Android.OS.Looper.Prepare();
                        AlertDialog alert = new AlertDialog.Builder(context).Create();
                        alert.SetTitle("Alert");
                        alert.SetMessage("ParentPlus session has timed out. Please login again.");
                        alert.SetCancelable(false);
                        // Ok repeats the logout cleanup: it clears stored preference data, resets
                        // the shared session fields and the student's marking periods, and then
                        // navigates to a login screen chosen by RegisteredSchool.
                        alert.SetButton("Ok", (c, ev) =>
                        {
                            #region LogOut
                            SharedPreferencesDataLayer loSP = new SharedPreferencesDataLayer();
                            loSP.clearDataOnLogout();

                            StudentCourseSkillInfo = null;
                            parentname = "";
                            calcnt = "";
                            calTxt = "";
                            reusables.isSubmenu = false;
                            reusables.handlingTwoProgressTabs = false;
                            reusables.handlingProgressReportNavigation = "";

                            CyteRix.cyteRix().student.markingPeriods = null;
                            #endregion

                            if (reusables.RegisteredSchool == "MIS")
                            {
                                reusables.navigate(currentactivity, "LoginActivity_MIS", null, 0);
                            }
                            else
                            {
                                reusables.navigate(currentactivity, "LoginActivity", null, 0);
                            }
                            // Disposing here stops the daily repeat once the user has been sent to
                            // login.
                            _timer.Dispose();
                        });
                        // A dialog shown on a finishing activity can fail to attach to its window,
                        // so showing is skipped in that case.
                        if (!currentactivity.IsFinishing)
                        {
                            alert.Show();
                        }
                        // Loop blocks this pool thread to process the dialog's messages and does
                        // not return unless the looper is quit.
                        Android.OS.Looper.Loop();
                    }
                    catch (Exception ex)
                    {
                        // Errors on the timer thread are reported instead of rethrown, since an
                        // unhandled exception on a pool thread ends the process.
                        reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
                    }
                },
                null, 86400000, 86400000); //86400000 after 24 hours
            }
        }

        /// <summary>
        /// Starts the activity mapped from windowname, using context as an Activity. When argsname
        /// is non-null, one int extra is added. Most targets replace the caller, which is finished
        /// after the new activity starts. SettingsActivity instead opens on top of the caller, and
        /// "OpenEmailMessage" starts nothing. A name with no case leaves intent null, so the later
        /// intent call throws and the error goes to generalInsight.
        /// </summary>
        public static void navigate(Context context, string windowname, string argsname = null, int argsvalue = 0)
        {
            try
            {
                Intent intent = null;
                Activity currentactivity = (Activity)context;
                var currentLayout = (LinearLayout)currentactivity.FindViewById(Resource.Id.rootLayout);

                // Maps each screen name to an activity type; "SwitchSchoolActivity" and
                // "LoginToActivity" both open LoginToActivity.
                switch (windowname)
                {
                    case "LoginActivity":
                        if (reusables.RegisteredSchool == "MIS")
                        {
                            intent = new Intent(currentactivity, typeof(LoginActivity_MIS));
                        }
                        else
                        {
                            intent = new Intent(currentactivity, typeof(LoginActivity_MIS));
                        }
                        // The login screen receives the DBSchoolName stored in the "MyApp"
                        // preferences as its schoolcode extra, or an empty string when none is
                        // stored.
                        var dbname_login = Application.Context.GetSharedPreferences("MyApp", FileCreationMode.Private).GetString("DBSchoolName", "");
                        intent.PutExtra("schoolcode", dbname_login);
                        break;
                    case "SwitchSchoolActivity":
                        intent = new Intent(currentactivity, typeof(LoginToActivity));
                        break;
                    case "ClassActivity":
                        intent = new Intent(currentactivity, typeof(ClassActivity));
                        break;
                    case "HomeActivity":
                        intent = new Intent(currentactivity, typeof(HomeActivity));
                        break;
                    case "CalendarActivity":
                        intent = new Intent(currentactivity, typeof(CalendarActivity));
                        break;
                    case "AddSchoolActivity":
                        intent = new Intent(currentactivity, typeof(AddSchoolActivity));
                        break;
                    case "SchoolAnnouncements":
                        intent = new Intent(currentactivity, typeof(SchoolAnnouncements));
                        break;
                    case "Directory":
                        intent = new Intent(currentactivity, typeof(DirectoryActivity));
                        break;
                    case "GroupsActivity":
                        intent = new Intent(currentactivity, typeof(GroupsActivity));
                        break;
                    case "LoginToActivity":
                        intent = new Intent(currentactivity, typeof(LoginToActivity));
                        break;
                    case "LinksAndFiles":
                        intent = new Intent(currentactivity, typeof(LinksAndFilesActivity));
                        break;
                    case "Homework":
                        intent = new Intent(currentactivity, typeof(HomeWorkActivity));
                        break;
                    case "OpenEmail":
                        intent = new Intent(currentactivity, typeof(EmailActivity));
                        break;
                    case "OpenMessage":
                        intent = new Intent(currentactivity, typeof(MessageActivity));
                        break;
                    case "OpenPortfolio":
                        intent = new Intent(currentactivity, typeof(Activities.E_PortfolioActivity));
                        break;
                    case "SettingsActivity":
                        intent = new Intent(currentactivity, typeof(Activities.SettingsActivity));
                        break;
                    case "LockAccountWebView":
                        intent = new Intent(currentactivity, typeof(Activities.LockAccountWebView));
                        break;

                    default: break;
                }
                // "OpenEmailMessage" has no case above and does nothing here, so the caller stays
                // on screen.
                if (windowname.Equals("OpenEmailMessage"))
                {

                }
                else
                if (windowname.Equals("SettingsActivity"))
                {
                    // The transition is set before StartActivity and the caller is not finished,
                    // so Back returns to it; argsname is not applied on this path.
                    currentactivity.OverridePendingTransition(Resource.Animation.animation_enter, Resource.Animation.animation_leave);
                    context.StartActivity(intent);
                }
                else
                {

                    // Only one int extra can be passed. A non-null argsname with the default
                    // argsvalue sends 0.
                    if (argsname != null)
                    {
                        intent.PutExtra(argsname, argsvalue);
                    }
                    intent.SetFlags(ActivityFlags.BroughtToFront);
                    intent.SetFlags(ActivityFlags.ClearTop);
                    context.StartActivity(intent);
                    #region killactivity
                    // Finishing the caller after starting the target removes it from the back
                    // stack, so Back does not return to it.
                    currentactivity.Finish();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Rebuilds both menu lists from scratch in the fixed order menuPermissions relies on:
        /// top-level 0 Dashboard through 12 Groups, all visible. Items without children add an
        /// empty placeholder child. E-Mails &amp; Messages adds two children (child indexes 6 and
        /// 7), so from Progress Reports on, top-level item n has its child slot at n + 1. Any
        /// visibility set earlier by menuPermissions is lost, so menuPermissions must run again
        /// afterwards.
        /// </summary>
        public static void PrepareLeftMenuData()
        {
            try
            {
                #region PrepareLeftMenuData
                leftMenuList = new List<ExpandedLeftMenuModel>();
                leftMenuChildList = new List<ExpandedLeftChildMenuModel>();
                ExpandedLeftMenuModel lvMenuModel = new ExpandedLeftMenuModel();

                lvMenuModel.Name = "Dashboard";
                lvMenuModel.Image = Resource.Drawable.homemenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                ExpandedLeftChildMenuModel lvChildMenuModel = new ExpandedLeftChildMenuModel();
                // The //N markers give the top-level index each child entry belongs to, not its
                // own position in leftMenuChildList.
                leftMenuChildList.Add(lvChildMenuModel);//0

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Progress";
                lvMenuModel.Image = Resource.Drawable.homemenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//1

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Switch School";
                lvMenuModel.Image = Resource.Drawable.switchschoolmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//2

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Homework/Assignment";
                lvMenuModel.Image = Resource.Drawable.homeworkmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//3

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Newsfeed";
                lvMenuModel.Image = Resource.Drawable.newsfeedmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//4

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Calendar";
                lvMenuModel.Image = Resource.Drawable.calendarmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//5

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "E-Mails & Messages";
                lvMenuModel.Image = Resource.Drawable.MailAndMessageIcon_Ui22;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = true;
                leftMenuList.Add(lvMenuModel);
                ExpandedLeftChildMenuModel email = new ExpandedLeftChildMenuModel();
                email.Name = "E-Mails";
                email.Image = Resource.Drawable.EmailIconback;
                // GroupPosition 6 ties both children to the E-Mails & Messages item.
                // menuPermissions later finds them at child indexes 6 and 7.
                email.GroupPosition = 6;
                email.IsVisible = true;
                ExpandedLeftChildMenuModel message = new ExpandedLeftChildMenuModel();
                message.Name = "Messages";
                message.Image = Resource.Drawable.messagemenu;
                message.GroupPosition = 6;
                message.IsVisible = true;
                leftMenuChildList.Add(email);
                leftMenuChildList.Add(message);//6


                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Progress Reports";
                lvMenuModel.Image = Resource.Drawable.ProgressReports;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//7

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "E-Locker";
                lvMenuModel.Image = Resource.Drawable.Elocker_Ui22;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = true;

                leftMenuList.Add(lvMenuModel);
                ExpandedLeftChildMenuModel ePortfolioChild = new ExpandedLeftChildMenuModel();
                ePortfolioChild.Name = "E-Portfolio";
                ePortfolioChild.Image = Resource.Drawable.messagemenu;
                // GroupPosition 8 is the E-Locker item; this child is stored at child index 9.
                ePortfolioChild.GroupPosition = 8;
                ePortfolioChild.IsVisible = true;
                leftMenuChildList.Add(ePortfolioChild);//8

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Online Forms";
                lvMenuModel.Image = Resource.Drawable.onlinefomsmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//9

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Directory";
                lvMenuModel.Image = Resource.Drawable.directorymenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//10

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "School Links & Files";
                lvMenuModel.Image = Resource.Drawable.LinkMenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                leftMenuChildList.Add(lvChildMenuModel);//11

                lvMenuModel = new ExpandedLeftMenuModel();
                lvMenuModel.Name = "Groups";
                lvMenuModel.Image = Resource.Drawable.groupsmenu;
                lvMenuModel.IsVisible = true;
                lvMenuModel.HasSubMenu = false;
                leftMenuList.Add(lvMenuModel);
                lvChildMenuModel = new ExpandedLeftChildMenuModel();
                // The lists now hold 13 top-level entries and 14 child entries.
                leftMenuChildList.Add(lvChildMenuModel);//12
                #endregion
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sets visibility on the lists PrepareLeftMenuData built, addressing items by fixed index;
        /// without those lists the indexing throws and the error is reported. A module is hidden
        /// when any permission row matches its ModuleName with Permission "N". Other items follow
        /// flags: NewYearTransitionEnabled, isSwitchSchoolOptionVisible, newsFeedPermission,
        /// filesPermission and the group check. Dashboard and Progress (indexes 0 and 1) are not
        /// touched.
        /// </summary>
        public static void menuPermissions(Context context)
        {
            try
            {
                Activity currentactivity = (Activity)context;
                // A null permission set becomes an empty array, so the counts below are all 0 and
                // no permission row hides anything.
                if (reusables.permissions == null)
                    reusables.permissions = new GroupPermissionInfo[0];

                #region Load Side Menu Based on Permissions
                #region Calendar
                // A count above 0 means at least one matching "N" row; duplicate rows give the
                // same result as one.
                int calendarpermission = (reusables.permissions.Where(r => r.ModuleName == "CALENDAR" && r.Permission == "N").ToArray()).Count();
                if (calendarpermission > 0)
                {
                    reusables.leftMenuList[5].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[5].IsVisible = true;
                }
                #endregion
                #region TABTCHHOMEWORK
                // NewYearTransitionEnabled overrides the homework permission and hides the item.
                // If userDetailsInfo or a nested object is null, this chain throws and ends the
                // method, leaving the items before it already set.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[3].IsVisible = false;
                }
                else
                {
                    int homeworkpermissions = (reusables.permissions.Where(r => r.ModuleName == "TABTCHHOMEWORK" && r.Permission == "N").ToArray()).Count();
                    if (homeworkpermissions > 0)
                    {
                        reusables.leftMenuList[3].IsVisible = false;
                    }
                    else
                    {
                        reusables.leftMenuList[3].IsVisible = true;
                    }
                }
                #endregion
                #region EMAILS and MESSAGE
                // The two permissions give four outcomes for item 6. Both allowed: "E-Mails &
                // Messages" with a submenu. Only email allowed: "Email" with no submenu. Only
                // messages allowed: "Message" with no submenu. Both denied: the item is hidden.
                // The Name set in the MESSAGES branch overrides the one set in the EMAILS branch.
                string email_index = "", message_index = "";
                int emailpermission = (reusables.permissions.Where(r => r.ModuleName == "EMAILS" && r.Permission == "N").ToArray()).Count();
                if (emailpermission > 0)
                {
                    email_index = "email";
                    reusables.leftMenuList[6].Name = "Message";
                    // Child index 6 is the E-Mails entry and index 7 the Messages entry, in the
                    // order PrepareLeftMenuData adds them.
                    reusables.leftMenuChildList[6].IsVisible = false;//email
                }
                else
                {
                    reusables.leftMenuList[6].Name = "Email";
                    reusables.leftMenuChildList[6].IsVisible = true;//email
                }
                int messagepermission = (reusables.permissions.Where(r => r.ModuleName == "MESSAGES" && r.Permission == "N").ToArray()).Count();
                if (messagepermission > 0)
                {
                    message_index = "message";
                    reusables.leftMenuList[6].Name = "Email";
                    reusables.leftMenuChildList[7].IsVisible = false;//message
                }
                else
                {
                    reusables.leftMenuList[6].Name = "Message";
                    reusables.leftMenuChildList[7].IsVisible = true;//message
                }
                if (email_index.Equals("email") || message_index.Equals("message"))
                {
                    reusables.leftMenuList[6].IsVisible = true;
                    reusables.leftMenuList[6].HasSubMenu = false;
                }
                else
                {
                    reusables.leftMenuList[6].Name = "E-Mails & Messages";
                    reusables.leftMenuList[6].IsVisible = true;
                    reusables.leftMenuList[6].HasSubMenu = true;
                }

                // Checked last so that denying both overrides the IsVisible = true set just above.
                if (email_index.Equals("email") && message_index.Equals("message"))
                {
                    reusables.leftMenuList[6].IsVisible = false;
                }
                #endregion
                #region EPORTFOLIO
                int eportrefolioPermission = (reusables.permissions.Where(r => r.ModuleName == "EPORTFOLIO" && r.Permission == "N").ToArray()).Count();
                if (eportrefolioPermission > 0)
                {
                    reusables.leftMenuList[8].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[8].IsVisible = true;
                }
                #endregion
                #region DIRECTORY
                int directoryrefolioPermission = (reusables.permissions.Where(r => r.ModuleName == "DIRECTORY" && r.Permission == "N").ToArray()).Count();
                if (directoryrefolioPermission > 0)
                {
                    reusables.leftMenuList[10].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[10].IsVisible = true;
                }
                #endregion
                #region TABSTUREPORTS
                // Order of precedence for Progress Reports: handlingTwoProgressTabs first, then
                // NewYearTransitionEnabled, and only then the TABSTUREPORTS permission.
                if (reusables.handlingTwoProgressTabs)
                {
                    reusables.leftMenuList[7].IsVisible = false;
                }
                else if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    reusables.leftMenuList[7].IsVisible = false;
                }
                else
                {
                    int studentreportspermissions = (reusables.permissions.Where(r => r.ModuleName == "TABSTUREPORTS" && r.Permission == "N").ToArray()).Count();
                    if (studentreportspermissions > 0)
                    {
                        reusables.leftMenuList[7].IsVisible = false;
                    }
                    else
                    {
                        reusables.leftMenuList[7].IsVisible = true;
                    }
                }
                #endregion
                #region ONLINEFORMS
                int onlineFormsPermissions = (reusables.permissions.Where(r => r.ModuleName == "ONLINE FORMS" && r.Permission == "N").ToArray()).Count();
                if (onlineFormsPermissions > 0)
                {
                    reusables.leftMenuList[9].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[9].IsVisible = false;
                }
                #endregion
                #region GROUPS
                // When loginPageSpecification is null, Groups keeps its current visibility, which
                // is visible right after PrepareLeftMenuData.
                if (CyteRix.cyteRix().loginPageSpecification != null)
                {
                    if (CyteRix.cyteRix().loginPageSpecification.checkuserIsInGroup)
                    {
                        reusables.leftMenuList[12].IsVisible = true;
                    }
                    else
                    {
                        reusables.leftMenuList[12].IsVisible = false;
                    }
                }
                #endregion
                // Switch School is shown only when isSwitchSchoolOptionVisible is true.
                if (isSwitchSchoolOptionVisible == false)
                {
                    reusables.leftMenuList[2].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[2].IsVisible = true;
                }
                #region newfeedShow
                if (!reusables.newsFeedPermission)
                {
                    reusables.leftMenuList[4].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[4].IsVisible = true;
                }
                #endregion
                #region filesShow
                if (!reusables.filesPermission)
                {
                    reusables.leftMenuList[11].IsVisible = false;
                }
                else
                {
                    reusables.leftMenuList[11].IsVisible = true;
                }
                #endregion

                #endregion
            }
             
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Asks for confirmation; on Yes it ends the session. It sets UserLogout in preferences,
        /// clears stored data unless fingerprint sign-in is enabled, disposes the session timer,
        /// resets shared fields and navigates to login, which finishes the current activity. A null
        /// context shows nothing.
        /// </summary>
        public static void logoutPro(Context context)
        {
            try
            {
                Activity currentactivity = (Activity)context;
                if (currentactivity != null)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(currentactivity);
                    alert.SetTitle("Logout");
                    alert.SetMessage("Do you want to logout?");
                    alert.SetCancelable(false);
                    alert.SetPositiveButton("Yes", (senderAlert, args) =>
                    {
                        lastSeenStu = 0;
                        #region LogOut
                        var sharedpreferences = Application.Context.GetSharedPreferences("SharedPreferencesData",FileCreationMode.Private);
                        var editor = sharedpreferences.Edit();
                        // Commit writes synchronously, so the flag is saved before navigation
                        // finishes the activity.
                        editor.PutBoolean("UserLogout", true);
                        editor.Commit();
                        // With enabledFingerprint true the stored data is kept, and only the
                        // UserLogout flag records the logout.
                        if (!sharedpreferences.GetBoolean("enabledFingerprint", false))
                        {
                            SharedPreferencesDataLayer loSP = new SharedPreferencesDataLayer();
                            loSP.clearDataOnLogout();
                        }
                        // Disposing the timer keeps the 24-hour timeout from firing after logout.
                        if (_timer != null)
                            _timer.Dispose();
                        StudentCourseSkillInfo = null;
                        calcnt = "";
                        calTxt = "";
                        parentname = "";
                        CyteRix.cyteRix().student.markingPeriods = null;
                        #endregion
                        // navigate reports its own exceptions instead of throwing, so the resets
                        // below run even if navigation fails.
                        navigate(currentactivity, "LoginActivity", null, 0);
                        isSubmenu = false;
                        handlingTwoProgressTabs = false;
                        handlingProgressReportNavigation = "";
                        isPushnotificationRecived = false;
                    });
                    // No closes the dialog and changes nothing.
                    alert.SetNegativeButton("No", (senderAlert, args) =>
                    {
                    });
                    if (!currentactivity.IsFinishing)
                    {
                        alert.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        //To display network error message
        public static void ShowNetworkAlertMessage(Activity _activity)
        {
            try
            {
                // Shows the shared CyteRix.ErrrorMessage text in a non-cancelable dialog whose OK
                // button only dismisses it. A null activity shows nothing.
                if (_activity != null)
                {
                    AlertDialog.Builder networkAlertMessage = new AlertDialog.Builder(_activity);
                    networkAlertMessage.SetTitle("Error");
                    networkAlertMessage.SetMessage(VelbeTix.CyteRix.ErrrorMessage);
                    networkAlertMessage.SetCancelable(false);
                    networkAlertMessage.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                    });
                    if (!_activity.IsFinishing)
                    {
                        networkAlertMessage.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }
        //To display the error message

        public static void ShowErrorMessage(Activity _activity, string title, string message)
        {
            try
            {
                // Same dialog as ShowNetworkAlertMessage, but with a title and message supplied by
                // the caller.
                if (_activity != null)
                {
                    AlertDialog.Builder networkAlertMessage = new AlertDialog.Builder(_activity);
                    networkAlertMessage.SetTitle(title);
                    networkAlertMessage.SetMessage(message);
                    networkAlertMessage.SetCancelable(false);
                    networkAlertMessage.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                    });
                    if (!_activity.IsFinishing)
                    {
                        networkAlertMessage.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// To display the progress bar
        /// </summary>
        public static void ShowProgressDialog(Activity activity)
        {
            try
            {
                // Only one progress dialog is tracked in alert: an existing one is hidden before a
                // new one is built, so repeated calls replace it.
                if (alert == null)
                {
                    ProgressDialog(activity);
                }
                else if (alert != null)
                {
                    alert.Hide();
                    ProgressDialog(activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        private static void ProgressDialog(Activity activity)
        {
            try
            {
                if (activity != null)
                {
                    // Building and showing run on the UI thread, so this can be called from a
                    // background thread. In that case alert is assigned after ProgressDialog has
                    // returned.
                    activity.RunOnUiThread(() =>
                    {
                        // Uses the CustomizedDialog style and the progressbarthemed layout.
                        // Because it is not cancelable, Back does not close it; only these helpers
                        // do.
                        AlertDialog.Builder Customizedialog = new AlertDialog.Builder(activity, Resource.Style.CustomizedDialog);
                        Customizedialog.SetView(Resource.Layout.progressbarthemed);
                        alert = Customizedialog.Create();
                        alert.SetCancelable(false);
                        if (!activity.IsFinishing)
                        {
                            alert.Show();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // The activity's string form is appended to the class name in the report.
                reusables.generalInsight(ex, "reusables" + activity.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Shared by ShowProgressDialog, ProgressDialog and HideProgressDialog; null means no
        /// dialog is tracked.
        /// </summary>
        private static AlertDialog alert;
        /// <summary>
        /// To hide the progress bar
        /// </summary>
        public static void HideProgressDialog()
        {
            try
            {
                // With no tracked dialog this does nothing. After hiding, the reference is dropped
                // so the next ShowProgressDialog builds a fresh dialog.
                if (alert != null)
                {
                    alert.Hide();
                    alert = null;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sends ex to App Center Crashes with three properties built from the insight fields on
        /// the shared CyteRix instance. Null or empty fields are first replaced with "-" on that
        /// instance, so they stay "-" for later reports until something else sets them. For login
        /// id L and school S, LoginID is "L&amp;S" and School Name is "S&amp;L". Any failure here
        /// is swallowed, so callers inside catch blocks never face a second exception.
        /// </summary>
        public static void generalInsight(Exception ex, string className, string methodName)
        {
            try
            {
                if (CyteRix.cyteRix().UserNameForInsights == null || CyteRix.cyteRix().UserNameForInsights == "")
                {
                    CyteRix.cyteRix().UserNameForInsights = "-";
                }
                if (CyteRix.cyteRix().UserLoginIDForInsights == null || CyteRix.cyteRix().UserLoginIDForInsights == "")
                {
                    CyteRix.cyteRix().UserLoginIDForInsights = "-";
                }
                if (CyteRix.cyteRix().SchoolDBNameForInsights == null || CyteRix.cyteRix().SchoolDBNameForInsights == "")
                {
                    CyteRix.cyteRix().SchoolDBNameForInsights = "-";
                }
                    var exception = ex;
                Dictionary<string, string> values = new Dictionary<string, string>();
                values.Add("LoginID", CyteRix.cyteRix().UserLoginIDForInsights + "&" + CyteRix.cyteRix().SchoolDBNameForInsights);
                values.Add("UserName", CyteRix.cyteRix().UserNameForInsights);
                values.Add("School Name", CyteRix.cyteRix().SchoolDBNameForInsights + "&" + CyteRix.cyteRix().UserLoginIDForInsights);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(exception, values);
                // Side effect of every error report: the push-notification flag is cleared.
                isPushnotificationRecived = false;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Restores shared state from bundle, reading each field under a "d_" key. CyteRix objects
        /// and permissions are read only when currently null, so values already in memory win; all
        /// other fields are overwritten. Missing keys give 0 from GetInt, false from GetBoolean and
        /// null from GetString. Passing a null string to JsonConvert.DeserializeObject throws,
        /// which stops the restore at that field with earlier fields already set. A stored JSON
        /// "null" deserializes to null instead.
        /// </summary>
        public static void LoadBasicData(Bundle bundle,Activity activity)
        {
            try
            {
                SharedPreferencesDataLayer loSP = new SharedPreferencesDataLayer();
                loSP.UpdateUserDeatailsInfo();
                
                #region Loading basic data comon for most activities
                if (CyteRix.cyteRix().userDetailsInfo == null)
                    CyteRix.cyteRix().userDetailsInfo = JsonConvert.DeserializeObject<UserDetailsInfo>(bundle.GetString("d_userDetailsInfo"));
                if (CyteRix.cyteRix().userContactInfo == null)
                    CyteRix.cyteRix().userContactInfo = JsonConvert.DeserializeObject<UserLoginInfo>(bundle.GetString("d_userContactInfo"));
                if (CyteRix.cyteRix().userAuthTokenPermissions == null)
                    CyteRix.cyteRix().userAuthTokenPermissions = JsonConvert.DeserializeObject<UserAuthTokenPermissions>(bundle.GetString("d_userAuthTokenPermissions"));
                if (CyteRix.cyteRix().context == null)
                    CyteRix.cyteRix().context = JsonConvert.DeserializeObject<ApplicationContext>(bundle.GetString("d_userContext",null));
                innitialized = bundle.GetBoolean("d_userinnitialized", false);
                isFromSplash = bundle.GetBoolean("d_userisFromSplash", false);
                ShrtCutImg = bundle.GetInt("d_ShrtCutImg");
                ShrtCutImgForMenu = bundle.GetInt("d_ShrtCutImgForMenu");
                ShrtCutName = bundle.GetString("d_ShrtCutName");
                // Filled only when empty, so permissions already loaded this session are not
                // replaced.
                if (permissions == null)
                    permissions = JsonConvert.DeserializeObject<GroupPermissionInfo[]>(bundle.GetString("d_permissions"));
                StorageFilesRef = JsonConvert.DeserializeObject<List<FileRef>>(bundle.GetString("d_StorageFilesRef"));
                #endregion

                #region Reuse Variables
                RegisteredSchool = bundle.GetString("d_RegisteredSchool");
                lastSeenStu = bundle.GetInt("d_lastSeenStu");
                // A native bitmap may not be readable from JSON; the current image is then kept
                // and the rest of the state is still restored.
                try
                {
                    studentDefaultImage = JsonConvert.DeserializeObject<Bitmap>(bundle.GetString("d_studentDefaultImage"));
                }
                catch (Exception)
                {
                }
                DirStaffImgGuid = JsonConvert.DeserializeObject<string[]>(bundle.GetString("d_DirStaffImgGuid"));
                parentname = bundle.GetString("d_parentname");
                currentMPId = bundle.GetInt("d_currentMPId");
                currentUnitId = bundle.GetInt("d_currentUnitId");
                parentId = bundle.GetInt("d_parentId");
                schedule_rotation = bundle.GetInt("d_schedule_rotation");
                devHeight = bundle.GetInt("d_devHeight");
                schoolNameReuse = bundle.GetString("d_schoolNameReuse");
                gradevalidated = bundle.GetString("d_gradevalidated");
                CurrentYearMpId = bundle.GetInt("d_CurrentYearMpId");
                StudentCourseSkillInfo = JsonConvert.DeserializeObject<List<SkillGradeInfo>>(bundle.GetString("d_StudentCourseSkillInfo"));
                // An absent key restores false, which hides Newsfeed and School Links & Files on
                // the next menuPermissions call.
                newsFeedPermission = bundle.GetBoolean("d_newsFeedPermission", false);
                filesPermission = bundle.GetBoolean("d_filesPermission", false);
                calcnt = bundle.GetString("d_calcnt");
                calTxt = bundle.GetString("d_calTxt");
                StudImgWidth_ScreenBased = bundle.GetInt("d_StudImgWidth_ScreenBased");
                AllGradesSorted = JsonConvert.DeserializeObject<List<GradesSorted>>(bundle.GetString("d_AllGradesSorted"));
                markingReportCards = JsonConvert.DeserializeObject<List<MarkingPeriodInfo>>(bundle.GetString("d_markingReportCards"));
                // A live timer is kept; when none is running, the session timeout is started again.
                if (_timer == null)
                    TimerReset(activity);
                dailyattendance = JsonConvert.DeserializeObject<List<dailyATTSplit>>(bundle.GetString("d_dailyattendance"));
                LinkedFileStatus = JsonConvert.DeserializeObject<List<LinkedFilesRef>>(bundle.GetString("d_LinkedFileStatus"));
                LinksInformation = JsonConvert.DeserializeObject<List<LinksInfo>>(bundle.GetString("d_LinksInformation"));
                LinkedFilerefNumber = bundle.GetInt("d_LinkedFilerefNumber");
                RC_AllClasses_Swipe_Ref = bundle.GetInt("d_RC_AllClasses_Swipe_Ref");

                #region Email
                InboxSorted = JsonConvert.DeserializeObject<List<InboxItems>>(bundle.GetString("d_InboxSorted"));
                SentSorted = JsonConvert.DeserializeObject<List<SentItems>>(bundle.GetString("d_SentSorted"));
                DraftSorted = JsonConvert.DeserializeObject<List<DraftItems>>(bundle.GetString("d_DraftSorted"));
                tempEmailsInbox = JsonConvert.DeserializeObject<List<InboxItems>>(bundle.GetString("d_tempEmailsInbox"));
                tempEmailsFilteredListInbox = JsonConvert.DeserializeObject<List<InboxItems>>(bundle.GetString("d_tempEmailsFilteredListInbox"));
                tempEmailsSent = JsonConvert.DeserializeObject<List<SentItems>>(bundle.GetString("d_tempEmailsSent"));
                tempEmailsDraft = JsonConvert.DeserializeObject<List<DraftItems>>(bundle.GetString("d_tempEmailsDraft"));
                tempEmailsFilteredListSent = JsonConvert.DeserializeObject<List<SentItems>>(bundle.GetString("d_tempEmailsFilteredListSent"));
                // Replaces the initial empty list; a saved JSON "null" leaves EmailIds_todelete
                // null.
                EmailIds_todelete = JsonConvert.DeserializeObject<List<int>>(bundle.GetString("d_EmailIds_todelete"));
                isSentTypeTO = bundle.GetBoolean("d_isSentTypeTO", false);
                isSentTypeCC = bundle.GetBoolean("d_isSentTypeCC", false);
                isSentTypeBCC = bundle.GetBoolean("d_isSentTypeBCC", false);
                isSelectAll = bundle.GetBoolean("d_isSelectAll", false);
                isDeleted = bundle.GetBoolean("d_isDeleted", false);
                isSelectAllDelete = bundle.GetBoolean("d_isSelectAllDelete", false);
                isResetAll = bundle.GetBoolean("d_isResetAll", false);
                isSubmenu = bundle.GetBoolean("d_isSubmenu", false);

                isFromSplash = bundle.GetBoolean("d_isFromSplash", false);
                NavigationBar_For_Groups= JsonConvert.DeserializeObject<RelativeLayout>(bundle.GetString("d_NavigationBar_For_Groups"));
                ChangeProfileTab= JsonConvert.DeserializeObject<RelativeLayout>(bundle.GetString("d_ChangeProfileTab"));

                #endregion

                #region Message

                isRecipientsTeacher = bundle.GetBoolean("d_isRecipientsTeacher", false);
                isRecipientsTeacherFirstTime = bundle.GetBoolean("d_", false);
                isRecipientsAdminFirstTime = bundle.GetBoolean("d_isRecipientsAdminFirstTime", false);
                MessageSorted = JsonConvert.DeserializeObject<List<MessageItems>>(bundle.GetString("d_MessageSorted"));
                tempMessageList = JsonConvert.DeserializeObject<List<MessageItems>>(bundle.GetString("d_tempMessageList"));
                tempMessageFilteredList = JsonConvert.DeserializeObject<List<MessageItems>>(bundle.GetString("d_tempMessageFilteredList"));

                #endregion

                isfromStudentGroup = bundle.GetBoolean("d_isfromStudentGroup", false);
                isFromChangeStudent = bundle.GetBoolean("d_isFromChangeStudent", false);
                isFromGroupCalendar = bundle.GetBoolean("d_isFromGroupCalendar", false);
                isDemographics = bundle.GetBoolean("d_isDemographics", false);
                GroupID = bundle.GetInt("d_GroupID");
                isSwitchSchoolOptionVisible = bundle.GetBoolean("d_isSwitchSchoolOptionVisible", false);

                homworkAssignmentSelectedId = bundle.GetInt("d_homworkAssignmentSelectedId");
                homeworkAssignmentChecked = bundle.GetBoolean("d_homeworkAssignmentChecked", false);

                isEportfolioSubmenu = bundle.GetBoolean("d_isEportfolioSubmenu", false);

                Migrate = bundle.GetString("d_Migrate");
                handlingProgressReportNavigation = bundle.GetString("d_handlingProgressReportNavigation");
                handlingTwoProgressTabs = bundle.GetBoolean("d_handlingTwoProgressTabs", false);
                logoutflag = bundle.GetBoolean("d_logoutflag", false);
                deviceHeightPixal = bundle.GetInt("d_deviceHeightPixal");
                isPushnotificationRecived = bundle.GetBoolean("d_isPushnotificationRecived", false);

                nonKeepMeForPushNotification = bundle.GetBoolean("d_nonKeepMeForPushNotification", false);
                messageAndEmailBackpress = bundle.GetBoolean("d_messageAndEmailBackpress", false);

                //new side menu parameters
                leftMenuList = JsonConvert.DeserializeObject<List<ExpandedLeftMenuModel>>(bundle.GetString("d_leftMenuList"));
                // Both menu lists are replaced from JSON instead of being rebuilt by
                // PrepareLeftMenuData, so their order and visibility are whatever was saved.
                leftMenuChildList = JsonConvert.DeserializeObject<List<ExpandedLeftChildMenuModel>>(bundle.GetString("d_leftMenuChildList"));
                pushDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(bundle.GetString("d_pushDictionary"));
                IsActivityActive = bundle.GetBoolean("d_IsActivityActive", false);
                callHealthService = bundle.GetBoolean("d_callHealthService", false);

                // From here, each CyteRix object is read only when the singleton's copy is null.
                // For a missing key, GetString with a null default still returns null, which
                // DeserializeObject rejects.
                if (CyteRix.cyteRix().student == null)
                    CyteRix.cyteRix().student = JsonConvert.DeserializeObject<VelbeTix.Student>(bundle.GetString("d_student",null));
                if (CyteRix.cyteRix().students == null)
                    CyteRix.cyteRix().students = JsonConvert.DeserializeObject<StudentInfo[]>(bundle.GetString("d_students",null));
                if (CyteRix.cyteRix().notifications == null)
                    CyteRix.cyteRix().notifications = JsonConvert.DeserializeObject<AlertInfo[]>(bundle.GetString("d_notifications",null));
                if (CyteRix.cyteRix().announcement == null)
                    CyteRix.cyteRix().announcement = JsonConvert.DeserializeObject<AnnouncementInfo>(bundle.GetString("d_announcement",null));
                if (CyteRix.cyteRix().progressReportsData == null)
                    CyteRix.cyteRix().progressReportsData = JsonConvert.DeserializeObject<StudentEdlineInfo[]>(bundle.GetString("d_progressReportsData",null));
                if (CyteRix.cyteRix().ScheduleRotationinfo == null)
                    CyteRix.cyteRix().ScheduleRotationinfo = JsonConvert.DeserializeObject<ScheduleRotationInfo[]>(bundle.GetString("d_ScheduleRotationinfo", null));
                if (CyteRix.cyteRix().ScheduleRotationinfo == null)
                    CyteRix.cyteRix().ScheduleRotationinfo = JsonConvert.DeserializeObject<ScheduleRotationInfo[]>(bundle.GetString("d_ScheduleRotationinfo", null));
                if (CyteRix.cyteRix().restrictionListInfo == null)
                    CyteRix.cyteRix().restrictionListInfo = JsonConvert.DeserializeObject<ReportCardAndScorePermissionInfo>(bundle.GetString("d_restrictionListInfo",null));
                if (CyteRix.cyteRix().combinedProgressReportsData == null)
                    CyteRix.cyteRix().combinedProgressReportsData = JsonConvert.DeserializeObject<StudentEdline_Combined_Info[]>(bundle.GetString("d_combinedProgressReportsData",null));
                if (CyteRix.cyteRix().portalSpecInfo == null)
                    CyteRix.cyteRix().portalSpecInfo = JsonConvert.DeserializeObject<PortalSpecificationInfo[]>(bundle.GetString("d_portalSpecInfo",null));
                // The byte array is stored as JSON; Newtonsoft.Json reads a byte[] from a base64
                // string.
                if (CyteRix.cyteRix().ProgressReportsFileResult == null)
                    CyteRix.cyteRix().ProgressReportsFileResult = JsonConvert.DeserializeObject<byte[]>(bundle.GetString("d_ProgressReportsFileResult", null));

                // Unlike the null-guarded objects above, these two flags are always overwritten,
                // with false as the default.
                CyteRix.cyteRix().progressReportsPermission = bundle.GetBoolean("d_progressReportsPermission", false);
                CyteRix.cyteRix().narrativesTabPermission = bundle.GetBoolean("d_narrativesTabPermission", false);
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is reported, and fields after the failing one keep their previous
                // values.
                reusables.generalInsight(ex, "reusables", MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
