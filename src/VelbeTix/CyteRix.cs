/*
 * Keeps the app's session state in one shared CyteRix object, so every class that calls cyteRix()
 * reads and writes the same fields. initializeContext copies the school, year, connection and
 * license values from a MobileServiceContext into context. The getContext methods of GradeBook,
 * Staff and Student then copy those values into fresh request contexts. Login data must be loaded
 * into userDetailsInfo and userInfo before the getters that walk them are called, or those calls
 * throw. The schoolInfo setter keeps currentMarkingPeriodId in step, and clearCache drops only a
 * few cached values.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using VelbeTix;
using Newtonsoft.Json;
using ParentPlus_Android;
using Microsoft.AppCenter.Crashes;

namespace VelbeTix
{
    public class CyteRix
    {
        /// <summary>
        /// The one shared instance; it stays null until the first cyteRix() call creates it.
        /// </summary>
        private static CyteRix plusPortal;

        public static MobileServiceContext mobileContext;

        public SchoolDetails schoolDetails;

        /// <summary>
        /// These static fields are read without going through cyteRix(), and clearCache does not
        /// reset them.
        /// </summary>
        public static string screenName;

        public static string schoolName;

        public static string userNameLogged;

        /// <summary>
        /// This field has the same type as userDetailsInfo below, but getContactUserLoginInfo and
        /// getUserTypeInfo read userDetailsInfo, not this field.
        /// </summary>
        public UserDetailsInfo UserDetailInfo;

        public UserDetails userDetail;

        public LoginPageSpecificationInfo loginPageSpecification;

        public UserInfo userInfo;

        /// <summary>
        /// GradeBook.getContext puts an empty UserLoginInfo here when this is null, then reads the
        /// login name, GUID and full name from it.
        /// </summary>
        public UserLoginInfo userContactInfo;

        public UserDetailsInfo userDetailsInfo;

        public SchoolInfoOnLogin[] schoolInfoOnLogin;

        public SchoolInfoOnLogin[] schoolInfoOnLoginNew;

        public UserLoginInfo[] userLoginInfo;

        public ParentIndexInfo allUserPermissions;

        public UserAuthTokenPermissions userAuthTokenPermissions;

        public UserAuthToken userAuthToken;

        public string permissionChangeTime;

        public string restrictionChangeTime;

        public bool isPasswordChanged;

        /// <summary>
        /// The schoolInfo setter keeps this in step; it holds -1 when schoolInfo is set to null.
        /// </summary>
        public int currentMarkingPeriodId;

        public string SchoolDBNameForInsights;

        public string UserLoginIDForInsights;

        public string UserNameForInsights;

        public byte[] ProgressReportsFileResult;

        public HealthStatusInfo healthResult;
        public bool healthSubmitResponse = false;

        private SchoolInfo _schoolInfo;
        public SchoolInfo schoolInfo
        {
            get { return _schoolInfo; }
            // The setter updates currentMarkingPeriodId before it stores the value, so the two
            // agree after any assignment through this property; for example, schoolInfo = null
            // leaves currentMarkingPeriodId at -1.
            set
            {
                currentMarkingPeriodId = (value == null) ? -1 : value.CurrentMarkingPeriodId;
                _schoolInfo = value;
            }
        }

        public int selectedRole;

        /// <summary>
        /// initializeContext fills this in; the getContext methods of GradeBook, Staff and Student
        /// read its fields and throw if it is still null.
        /// </summary>
        public ApplicationContext context;

        public StudentInfo[] students;

        public Student student;

        public HomePageCommunicationInfo communicationInfo;

        public CalendarEventsInfo[] calendarEvents;

        public CalendarEventsInfo calendarEvent;

        public AlertInfo[] alerts;

        public AlertInfo alert;

        public PortalSpecificationInfo[] portalSpecInfo;

        public GroupPermissionInfo[] portalAdminUserInfo;

        public GroupPermissionInfo[] DashBoardInfo;

        public string gradePermission;

        public string averagePermission;

        public string[] markingPeriodIds;

        public string gradeLevelIds;

        public List<string> gradeIds;

        public ReportCardAndScorePermissionInfo restrictionListInfo;

        public ScheduleRotationInfo[] ScheduleRotationinfo;

        public bool isDashboardInfoServiceCalled;

        public EmailDetailsInfo EmailDetailInfo;

        public EmailInfo EmailsInfo;

        public EmailAddressList[] EmailAddresses;

        public TupleOfintintintint UserTypeID;

        /// <summary>
        /// Each recipient list below starts empty when the object is created, so callers can Add
        /// without a null check, and clearCache never empties them.
        /// </summary>
        public List<EmailRecipientsInfo> EmailRecipientsFinalList = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherList = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminList = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListTO = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListCC = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListBCC = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListTO = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListCC = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListBCC = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListTOFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListCCFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListBCCFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListTOFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListCCFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListBCCFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsTeacherListFinal = new List<EmailRecipientsInfo>();

        public List<EmailRecipientsInfo> EmailRecipientsAdminListFinal = new List<EmailRecipientsInfo>();

        public string toEmailAddresses;

        public string ccEmailAddresses;

        public string bccEmailAddresses;

        public bool isEmailDeleted;

        public bool isBulkEmailsDeleted;

        public string toEmailAddressesnew;

        public string ccEmailAddressesnew;

        public string bccEmailAddressesnew;
        // Messages
        public UserMessageInfo UserMessagesInfo;

        public MessageDetailsInfo MessagesDetailsInfo;

        public bool isSentMsgDeleted;

        public bool isRecvdMsgDeleted;

        public MessageRecipientsList[] MsgRecipientsList;

        /// <summary>
        /// The message recipient lists likewise start empty, and clearCache does not touch them.
        /// </summary>
        public List<MessageRecipientsList> MsgsRecFinalList = new List<MessageRecipientsList>();

        public List<MessageRecipientsList> MsgsRecTeacherList = new List<MessageRecipientsList>();

        public List<MessageRecipientsList> MsgsRecAdminList = new List<MessageRecipientsList>();

        public List<MessageRecipientsList> MsgsRecTeacherListFinal = new List<MessageRecipientsList>();

        public List<MessageRecipientsList> MsgsRecAdminListFinal = new List<MessageRecipientsList>();

        public string toTeacherMsgRecipientNames;

        public string toAdminMsgRecipientNames;

        public string toMessageAddress;

        public int heightValue;
        // Custom Groups
        public CustomGroupInfo[] customGroupInfoList;

        public CustomGroupMemberInfo[] customGroupMemberInfo;

        public CustomGroupSummaryInfo customGroupSummaryInfo;

        public CustomGroupLinkAndFilesInfo[] customGroupLinkAndFilesInfo;

        public CustomGroupAlertNNotificationInfo[] customGroupAlertNNotificationInfo;

        public bool isGroupAvailable;

        public NewCalendarEventInfo[] calendarEventInfo;

        public NewCalendarEventInfo calendarEventInfos;

        public GetPortfolioDocumentsResultSet[] getPortfolioDocumentsResultSet;

        public StudentEdlineInfo[] progressReportsData;

        public StudentEdline_Combined_Info[] combinedProgressReportsData;

        public bool progressReportsPermission;

        public string OLFResult;

        public bool narrativesTabPermission;

        public string liveNarrativesData;

        public string unreadEmailCount;

        public bool pushNotificationSpecResult;

        public bool CanReplay;



        public AlertInfo[] notifications;

        public AnnouncementInfo[] announcements;

        public AnnouncementInfo announcement;


        /// <summary>
        /// Private so the only instance comes from cyteRix(). Student and gradeIds start
        /// non-null so callers can use them at once.
        /// </summary>
        private CyteRix()
        {
            student = new Student();
            gradeIds = new List<string>();
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call, so a field set by one caller is seen by all callers.
        /// </summary>
        public static CyteRix cyteRix()
        {
            if (plusPortal == null)
            {
                plusPortal = new CyteRix();
            }
            return plusPortal;
        }

        public StudentInfo[] getStudents()
        {
            return students;
        }

        /// <summary>
        /// Replaces context with a new ApplicationContext built from mContext and fixes the role to
        /// CONTACT. Because context is assigned before mContext is read, a null mContext leaves an
        /// empty ApplicationContext in place once the exception is logged.
        /// </summary>
        public void initializeContext(MobileServiceContext mContext)
        {
            try
            {
                context = new ApplicationContext();
                context.SchoolId = mContext.SchoolId; ;
                context.YearId = mContext.YearId; ;
                context.ConnectionString = mContext.ConnectionString;
                context.HasParentPortalLicense = mContext.HasParentPortalLicense;
                context.HasStudentPortalLincense = mContext.HasStudentPortalLincense;
                context.HasTeacherPortalLicense = mContext.HasTeacherPortalLicense;
                context.UserRole = "CONTACT";
                // SessionGuid holds the device's current offset from UTC in minutes, as text. For
                // example, a zone 5 hours behind UTC gives "-300" and one 5.5 hours ahead gives
                // "330". The offset is taken at this moment, so it includes any daylight saving
                // then in force.
                TimeSpan utcOffset = TimeZoneInfo.Local.GetUtcOffset(System.DateTime.UtcNow);
                context.SessionGuid = utcOffset.TotalMinutes.ToString();
            }
            catch (Exception ex)
            {
                // The exception goes to reusables.generalInsight with the class and method names
                // and is not rethrown, so the caller gets no sign that the copy failed.
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Walks userDetailsInfo.UserDetails.UserLoginInfo on the shared instance; it throws a
        /// NullReferenceException if the login details are not loaded yet.
        /// </summary>
        public UserLoginInfo getContactUserLoginInfo()
        {
            return cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
        }

        /// <summary>
        /// Returns the same object as getContactUserLoginInfo; GradeBook and Staff call this one,
        /// and Student calls the other.
        /// </summary>
        public UserLoginInfo getUserTypeInfo()
        {
            return cyteRix().userDetailsInfo.UserDetails.UserLoginInfo;
        }

        public UserGroupInfo getUserGroupInfo()
        {
            // Scans UserGroups in order and returns the first group whose name equals
            // CONTACT_GROUP exactly; the match is case-sensitive.
            for (int i = 0; i < userInfo.UserGroups.Length; i++)
            {
                UserGroupInfo userGroupInfo = userInfo.UserGroups[i];
                if (userGroupInfo.GroupName == "CONTACT_GROUP")
                {
                    return userGroupInfo;
                }
            }
            // Reached when no group matches, which includes an empty UserGroups array.
            throw new Exception("Invalid user details");
        }

        /// <summary>
        /// Fixed text with an embedded newline, so it shows on two lines.
        /// </summary>
        public static string ErrrorMessage
        {
            get { return "Not able to connect to the CyteRix Server.\nPlease try after sometime."; }
        }

        public static string SQLErrrorMessage
        {
            get { return "Entered school already exists"; }
        }

        /// <summary>
        /// Drops only students, communicationInfo and alerts; student, the login data, context and
        /// all other fields keep their values.
        /// </summary>
        public void clearCache()
        {
            students = null;
            communicationInfo = null;
            alerts = null;
        }

        /// <summary>
        /// A generic response wrapper with success and unauthorized flags, a message, and a payload
        /// of type T.
        /// </summary>
        public class BaseEntity<T>
        {
            public bool IsResponseSuccess { get; set; }
            public bool IsUnauthorized { get; set; }
            public string ResponseMessage { get; set; }
            public T Response { get; set; }
            public BaseEntity() { }
        }

        /// <summary>
        /// Represents the registration model
        /// </summary>
        public class DeviceRegistration
        {
            public string InstallationId { get; set; }
            /// <summary>
            /// Holds one of the two MobilePlatform values declared below.
            /// </summary>
            public MobilePlatform Platform { get; set; }
            public string Handle { get; set; }
            public string[] Tags { get; set; }
            public string UserName { get; set; }
            public string SchoolCode { get; set; }
            public string DistrictCode { get; set; }
            
        }

        /// <summary>
        /// Carries the installation, school, district and user keys that DeviceRegistration also
        /// has, but without the platform, handle or tags.
        /// </summary>
        public class DeviceDeregister
        {
            public string InstallationId { get; set; }
            public string SchoolCode { get; set; }
            public string DistrictCode { get; set; }
            public string UserName { get; set; }
        }

        public enum MobilePlatform
        {
            apns,
            gcm
        }

    }
}
