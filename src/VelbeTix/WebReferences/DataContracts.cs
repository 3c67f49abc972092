/*
 * Declares the data-transfer types exchanged with a web service and shaped for XmlSerializer.
 * Every type carries the same XML namespace, and property names become element names, so renaming
 * a member changes the wire format. Types nest into response trees; for example, UserDetailsInfo
 * holds UserDetails, which in turn holds MobileServiceContext and UserLoginInfo. Value-type
 * members paired with an [XmlIgnore] XxxSpecified flag follow the serializer's optional-element
 * convention, and ApplicationContext adds alias properties hidden from both XML and Newtonsoft
 * JSON. Apart from those aliases, every member is a plain auto-property, and no type here
 * validates, computes or converts its data.
 */
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace VelbeTix
{
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ActivityTypeInfo
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class AddressFieldsInfo
    {
        /// <summary>
        /// Holds one name/value pair as two strings; nothing ties FieldName to a fixed set of
        /// names, so a list of these can carry any number of address parts.
        /// </summary>
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class AlertInfo
    {
        /// <summary>
        /// Matches AnnouncementInfo field for field except for IsAlert, but the two are separate
        /// types, so XmlSerializer will not read one in place of the other.
        /// </summary>
        public int AlertId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nothing here initializes the array, so it is null until set or deserialized and needs a
        /// null check before iterating.
        /// </summary>
        public NotificationAlertFilesInfo[] NotificationFiles { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// A bool with no Specified companion, so an element missing from the XML reads back as
        /// false, the same as an explicit false.
        /// </summary>
        public bool IsAlert { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class AnnouncementInfo
    {
        public int AnnouncementId { get; set; }
        public string Description { get; set; }
        public NotificationAlertFilesInfo[] NotificationFiles { get; set; }
        public string Title { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ApplicationContext
    {
        /// <summary>
        /// Per-session state in one object: school and year ids, license flags, role, user identity
        /// and the selected student; nothing here keeps these fields consistent with one another.
        /// </summary>
        public int SchoolId { get; set; }
        public int YearId { get; set; }
        public string ConnectionString { get; set; }
        public bool HasParentPortalLicense { get; set; }
        /// <summary>
        /// The element name follows this spelling exactly, so changing it changes the XML contract,
        /// and the alias HasStudentPortalLincensek__BackingField below reads and writes this
        /// property, so it must change along with it.
        /// </summary>
        public bool HasStudentPortalLincense { get; set; }
        public bool HasTeacherPortalLicense { get; set; }
        public string UserRole { get; set; }
        public int APRecordId { get; set; }
        public string APRecordGUID { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// A long, while StudentInfo.StudentID is an int; copying an int into it needs no cast, but
        /// going the other way needs an explicit cast that can overflow.
        /// </summary>
        public long SelectedStudentId { get; set; }
        public string SessionGuid { get; set; }
        public string UserLoginName { get; set; }
        public string UserName { get; set; }
        public string SchoolEMail { get; set; }

        /// <summary>
        /// Each ...k__BackingField property, and each shorter ...k form, is an alias with no state
        /// of its own: setting SchoolIdk__BackingField = 5 makes SchoolId 5. XmlIgnore and
        /// JsonIgnore keep the aliases out of both formats, so each value is written once, under
        /// its main name.
        /// </summary>
        [XmlIgnore, JsonIgnore] public int SchoolIdk__BackingField { get { return SchoolId; } set { SchoolId = value; } }
        [XmlIgnore, JsonIgnore] public int YearIdk__BackingField { get { return YearId; } set { YearId = value; } }
        [XmlIgnore, JsonIgnore] public string ConnectionStringk__BackingField { get { return ConnectionString; } set { ConnectionString = value; } }
        [XmlIgnore, JsonIgnore] public bool HasParentPortalLicensek__BackingField { get { return HasParentPortalLicense; } set { HasParentPortalLicense = value; } }
        [XmlIgnore, JsonIgnore] public bool HasStudentPortalLincensek__BackingField { get { return HasStudentPortalLincense; } set { HasStudentPortalLincense = value; } }
        [XmlIgnore, JsonIgnore] public bool HasTeacherPortalLicensek__BackingField { get { return HasTeacherPortalLicense; } set { HasTeacherPortalLicense = value; } }
        [XmlIgnore, JsonIgnore] public string UserRolek__BackingField { get { return UserRole; } set { UserRole = value; } }
        [XmlIgnore, JsonIgnore] public int APRecordIdk__BackingField { get { return APRecordId; } set { APRecordId = value; } }
        /// <summary>
        /// APRecordId, APRecordGUID and UserId each have two aliases, the __BackingField form and a
        /// shorter k form, so all three names read and write one value.
        /// </summary>
        [XmlIgnore, JsonIgnore] public int APRecordIdk { get { return APRecordId; } set { APRecordId = value; } }
        [XmlIgnore, JsonIgnore] public string APRecordGUIDk__BackingField { get { return APRecordGUID; } set { APRecordGUID = value; } }
        [XmlIgnore, JsonIgnore] public string APRecordGUIDk { get { return APRecordGUID; } set { APRecordGUID = value; } }
        [XmlIgnore, JsonIgnore] public int UserIdk__BackingField { get { return UserId; } set { UserId = value; } }
        [XmlIgnore, JsonIgnore] public int UserIdk { get { return UserId; } set { UserId = value; } }
    }

    /// <summary>
    /// TypeName fixes the XML type name as ApplicationEnums.UserType, so the C# enum name can
    /// change without touching the wire format; the member names below cannot.
    /// </summary>
    [XmlType(TypeName = "ApplicationEnums.UserType", Namespace = "http://tempuri.org/")]
    public enum ApplicationEnumsUserType
    {
        /// <summary>
        /// XmlSerializer writes enum members as their names, STAFF, CONTACT or STUDENT. Their
        /// numeric values 0, 1 and 2 come from declaration order, so reordering the members changes
        /// the results of casts to int but not the XML text.
        /// </summary>
        STAFF,
        CONTACT,
        STUDENT
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class AttendanceInfo
    {
        /// <summary>
        /// A non-nullable DateTime, so an entry read without a date keeps DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime AttendanceDate { get; set; }
        public string AttendanceDescription { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CalendarEventFilesInfo
    {
        /// <summary>
        /// The three file names are kept as separate strings, and nothing here joins path and name.
        /// The same three-field shape recurs in EmailAttachmentInfo, NotificationAlertFilesInfo and
        /// SectionHomeworkFilesInfo, yet each is its own type and cannot be deserialized as
        /// another.
        /// </summary>
        public string AttachmentFileName { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CalendarEventsInfo
    {
        /// <summary>
        /// AllDayEvent is a plain flag; StartDate and EndDate keep their time parts regardless, and
        /// nothing checks that EndDate is not before StartDate.
        /// </summary>
        public bool AllDayEvent { get; set; }
        public DateTime EndDate { get; set; }
        public string EventName { get; set; }
        public string EventSummary { get; set; }
        public DateTime StartDate { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CalendarLinkInfo
    {
        /// <summary>
        /// Link text and target are plain strings; the URL is neither parsed nor validated here.
        /// </summary>
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomGroupAlertNNotificationInfo
    {
        /// <summary>
        /// Resources use CustomGroupLinkAndFilesInfo, which tells items apart only by
        /// ResourceTypeID. Type is free text rather than an enum, so its values are whatever is
        /// sent.
        /// </summary>
        public CustomGroupLinkAndFilesInfo[] AlertNotificationResources { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an item with no end date reads back as
        /// DateTime.MinValue; no order between them is enforced.
        /// </summary>
        public DateTime EndDate { get; set; }
        public DateTime StartDate { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomGroupInfo
    {
        /// <summary>
        /// IsGroupHead has no Specified companion, so after deserializing, false and absent look
        /// the same.
        /// </summary>
        public int CustomGroupID { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public bool IsGroupHead { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomGroupLinkAndFilesInfo
    {
        /// <summary>
        /// ResourceTypeID is the only typed field that tells resources apart; ResourceMetadata is a
        /// string that nothing here interprets.
        /// </summary>
        public string ResourceDescription { get; set; }
        public string ResourceMetadata { get; set; }
        public string ResourceName { get; set; }
        public int ResourceTypeID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomGroupMemberInfo
    {
        public string APID { get; set; }
        public string MemberName { get; set; }
        public string Type { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomGroupSummaryInfo
    {
        public string Summary { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DigitalResourcesInfo
    {
        /// <summary>
        /// ResourceDirectory and ResourcePath are separate strings, and ResourceTypeID has the same
        /// name as the field in CustomGroupLinkAndFilesInfo; nothing here combines or interprets
        /// them.
        /// </summary>
        public int LessonResourceID { get; set; }
        public string ResourceDescription { get; set; }
        public string ResourceDirectory { get; set; }
        public string ResourceMetadata { get; set; }
        public string ResourceName { get; set; }
        public string ResourcePath { get; set; }
        public int ResourceTypeID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DirectoryFieldInfo
    {
        public string FieldName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DirectoryInfo
    {
        /// <summary>
        /// Shares its simple name with System.IO.DirectoryInfo. Code inside the VelbeTix namespace
        /// resolves to this type first, while code elsewhere that imports both namespaces must
        /// qualify the name.
        /// </summary>
        public string Guid { get; set; }
        public long ID { get; set; }
        /// <summary>
        /// Item1 to Item6 are untyped text slots with nothing but their numbers to tell them apart,
        /// so readers rely on position.
        /// </summary>
        public string Item1 { get; set; }
        public string Item2 { get; set; }
        public string Item3 { get; set; }
        public string Item4 { get; set; }
        public string Item5 { get; set; }
        public string Item6 { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DirectoryPagedInfo
    {
        /// <summary>
        /// Wraps the entries in a single element; the array is null until set or deserialized.
        /// </summary>
        public DirectoryInfo[] Directory { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DisciplineActionInfo
    {
        /// <summary>
        /// Nullable, so an action without a date stays null instead of DateTime.MinValue, and
        /// callers must handle the null before formatting.
        /// </summary>
        public DateTime? Date { get; set; }
        public string Description { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DisciplineHistoryInfo
    {
        /// <summary>
        /// IsServed has no Specified companion, so an absent element reads as false, the same as
        /// not served.
        /// </summary>
        public string Description { get; set; }
        public DateTime IncidentDate { get; set; }
        public int IncidentId { get; set; }
        public bool IsServed { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DisciplineInfo
    {
        /// <summary>
        /// Actions and Served use the same DisciplineActionInfo type, so an entry can go in either
        /// list without conversion; both arrays are null until populated.
        /// </summary>
        public DisciplineActionInfo[] Actions { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Uses the XmlSerializer Specified convention: the element is written only when
        /// FollowUpDateSpecified is true, and on reading the flag turns true only if the element
        /// was present. With the flag false, the DateTime.MinValue default means there is no
        /// follow-up date.
        /// </summary>
        public DateTime FollowUpDate { get; set; }
        [XmlIgnore] public bool FollowUpDateSpecified { get; set; }
        /// <summary>
        /// Infractions, Place and Teacher are three independent string arrays; nothing here ties
        /// their indexes together or checks that their lengths match.
        /// </summary>
        public string[] Infractions { get; set; }
        public string[] Place { get; set; }
        public DisciplineActionInfo[] Served { get; set; }
        public string[] Teacher { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailAddressList
    {
        /// <summary>
        /// One instance holds a single recipient: one address, a display name and two integer ids.
        /// </summary>
        public string EmailAddress { get; set; }
        public string Name { get; set; }
        public int RecipientId { get; set; }
        public int RecipientTypeId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailAttachmentInfo
    {
        public string AttachmentFileName { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailDetailsInfo
    {
        /// <summary>
        /// The property name EmailReceipientList is also the element name, so it must be spelled
        /// exactly this way to bind; its items are EmailRecipientListDetail.
        /// </summary>
        public EmailRecipientListDetail[] EmailReceipientList { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailInfo
    {
        /// <summary>
        /// ToEmailAddress, CcEmailAddress and BccEmailAddress are each a single string, so several
        /// addresses travel in one string whose format nothing here checks.
        /// </summary>
        public EmailAttachmentInfo[] Attachments { get; set; }
        public string BccEmailAddress { get; set; }
        public string CcEmailAddress { get; set; }
        /// <summary>
        /// A raw int, not ApplicationEnumsUserType, so no mapping to STAFF, CONTACT or STUDENT
        /// happens here.
        /// </summary>
        public int CreatedByUserType { get; set; }
        /// <summary>
        /// Written only when EmailIDSpecified is true, so a new email can be sent with no id
        /// element at all. After reading, a false flag means no id was sent and the 0 is only the
        /// default.
        /// </summary>
        public int EmailID { get; set; }
        [XmlIgnore] public bool EmailIDSpecified { get; set; }
        public string FromEmailAddress { get; set; }
        /// <summary>
        /// Follows the same pattern: with IsDraftSpecified false the element is left out, so false
        /// and absent stay distinguishable.
        /// </summary>
        public bool IsDraft { get; set; }
        [XmlIgnore] public bool IsDraftSpecified { get; set; }
        public string MessageBody { get; set; }
        public DateTime PostedOn { get; set; }
        /// <summary>
        /// Unlike EmailID, has no Specified companion, so it is written on every serialization, as
        /// 0 if never set.
        /// </summary>
        public int RecipientID { get; set; }
        public string Subject { get; set; }
        public string ToEmailAddress { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailRecipientListDetail
    {
        /// <summary>
        /// EmailStatus is a raw int; no enum here gives its values names.
        /// </summary>
        public int EmailID { get; set; }
        public int EmailStatus { get; set; }
        public DateTime LastModifiedOn { get; set; }
        public string SenderName { get; set; }
        public string Subject { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class EmailRecipientsInfo
    {
        /// <summary>
        /// Each of the three ids has its own Specified flag. For example, setting RecipientID = 12
        /// without setting RecipientIDSpecified = true leaves RecipientID out of the XML entirely.
        /// </summary>
        public int EmailID { get; set; }
        [XmlIgnore] public bool EmailIDSpecified { get; set; }
        public string RecipientEmailAddress { get; set; }
        public int RecipientID { get; set; }
        [XmlIgnore] public bool RecipientIDSpecified { get; set; }
        /// <summary>
        /// Free text. XmlSerializer omits a null string here and writes any non-null one.
        /// </summary>
        public string RecipientSentType { get; set; }
        public int RecipientTypeID { get; set; }
        [XmlIgnore] public bool RecipientTypeIDSpecified { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class GBStandardInfo
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class GetPortfolioDocumentsResultSet
    {
        /// <summary>
        /// ID is a long, unlike the int ids on most other types here, and FileName is kept apart
        /// from StorageFileName and StorageFilePath.
        /// </summary>
        public string Description { get; set; }
        public DateTime DocumentDate { get; set; }
        public string FileName { get; set; }
        public long ID { get; set; }
        public string PortfolioCategoryName { get; set; }
        public string Remarks { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class GroupPermissionInfo
    {
        /// <summary>
        /// Both fields are free text, so any check against them is a string comparison; no enum
        /// constrains the values.
        /// </summary>
        public string ModuleName { get; set; }
        public string Permission { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HealthStatusInfo
    {
        /// <summary>
        /// Root of a questionnaire tree: questionnaires hold Sections, which hold Questions.
        /// Answers travel separately as HqResponseInfo, whose QuestionId and UserGuid correspond by
        /// name to HqQuestionInfo.Id and HqQuestionnaireInfo.UserGuid.
        /// </summary>
        public string Guidelines { get; set; }
        public string PositiveAnswerInstructions { get; set; }
        public HqQuestionnaireInfo[] Questionnaire { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HomePageCommunicationInfo
    {
        /// <summary>
        /// Three independent arrays, any of which can be null on its own, so each needs its own
        /// null check.
        /// </summary>
        public AnnouncementInfo[] Announcements { get; set; }
        public CalendarEventsInfo[] CalendarEvents { get; set; }
        public AlertInfo[] NotificationAlerts { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Homework
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HqQuestionInfo
    {
        /// <summary>
        /// A plain int with no Specified flag, so a question sent without an id reads as 0.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HqQuestionnaireInfo
    {
        /// <summary>
        /// One questionnaire per UserGuid, with the person's name split into FirstName and
        /// LastName.
        /// </summary>
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public HqSectionInfo[] Sections { get; set; }
        public string UserGuid { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HqResponseInfo
    {
        /// <summary>
        /// Written only when QuestionIdSpecified is true; if the flag is not set, the response goes
        /// out with no question id even though QuestionId holds a value.
        /// </summary>
        public int QuestionId { get; set; }
        [XmlIgnore] public bool QuestionIdSpecified { get; set; }
        public string Response { get; set; }
        public string UserGuid { get; set; }
        /// <summary>
        /// A string, so it is not bound to ApplicationEnumsUserType, and nothing here converts
        /// between them.
        /// </summary>
        public string UserType { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HqSectionInfo
    {
        /// <summary>
        /// Sections and their Questions stay in the order sent; nothing here sorts them by Id.
        /// </summary>
        public string Description { get; set; }
        public int Id { get; set; }
        public HqQuestionInfo[] Questions { get; set; }
        public string Title { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class InDetailInfo
    {
        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
        public string Title { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LabelAndTagsInfo
    {
        public string LabelTagDescription { get; set; }
        public int LabelTagID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LessonActivityInfo
    {
        /// <summary>
        /// ActivityType is free text. DueDate is nullable, so null means no due date rather than
        /// DateTime.MinValue.
        /// </summary>
        public string ActivityDescription { get; set; }
        public int ActivityId { get; set; }
        public string ActivityType { get; set; }
        public DateTime? DueDate { get; set; }
        public int LessonActivityID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LessonInfo
    {
        /// <summary>
        /// Both dates are non-nullable, and nothing checks their order.
        /// </summary>
        public DateTime EndDate { get; set; }
        public string LessonName { get; set; }
        public string Objective { get; set; }
        public DateTime StartDate { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LessonPlanNameInfo
    {
        /// <summary>
        /// UnitAndLessonPlanNameInfo lists these under each unit; QuizMasterInfo carries a LessonID
        /// of the same name.
        /// </summary>
        public int LessonID { get; set; }
        public string LessonName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LessonPlanQuizInfo
    {
        public int QuizID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LinksAndFiles
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LoginPageSpecificationInfo
    {
        /// <summary>
        /// The lowercase first letter is part of the element name, and XmlSerializer matches names
        /// case-sensitively, so renaming this CheckUserIsInGroup would stop it binding.
        /// </summary>
        public bool checkuserIsInGroup { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MarkingPeriodInfo
    {
        /// <summary>
        /// ScoresCategoryAverageInfo, SkillGradeInfo, StudentGradeInfo and StudentProgress all
        /// carry an int with this same name. MarkingperiodType keeps its lowercase p, which is also
        /// its element name.
        /// </summary>
        public string Description { get; set; }
        public string MarkingPeriodHeader { get; set; }
        public int MarkingPeriodId { get; set; }
        public string MarkingperiodType { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MessageDetailsInfo
    {
        /// <summary>
        /// All four ints use the Specified convention: OriginalMsgId = 0 with its flag false is
        /// left out, but with its flag true it is sent as 0.
        /// </summary>
        public int CreatedByUserId { get; set; }
        [XmlIgnore] public bool CreatedByUserIdSpecified { get; set; }
        public int CreatedByUserType { get; set; }
        [XmlIgnore] public bool CreatedByUserTypeSpecified { get; set; }
        public string MessageDescription { get; set; }
        public string MessageFrom { get; set; }
        public int MessageId { get; set; }
        [XmlIgnore] public bool MessageIdSpecified { get; set; }
        public int OriginalMsgId { get; set; }
        [XmlIgnore] public bool OriginalMsgIdSpecified { get; set; }
        /// <summary>
        /// Text here, while MessageInfo.PostedDate is a DateTime; this type does not parse it.
        /// </summary>
        public string PostedOn { get; set; }
        /// <summary>
        /// A single string rather than an array, so several recipients share one string whose
        /// format is not checked here.
        /// </summary>
        public string Recipients { get; set; }
        public string Subject { get; set; }
        public string UserName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MessageInfo
    {
        /// <summary>
        /// MessageId has no Specified flag and is always written; only IsReceived is optional on
        /// the wire.
        /// </summary>
        public int MessageId { get; set; }
        public bool IsReceived { get; set; }
        [XmlIgnore] public bool IsReceivedSpecified { get; set; }
        public string Name { get; set; }
        public DateTime PostedDate { get; set; }
        public string Subject { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MessageRecipientsList
    {
        /// <summary>
        /// One recipient per instance, listed in NewMessageInfo.RecipientList. Both ids are omitted
        /// from the XML unless their Specified flags are set.
        /// </summary>
        public int RecipientID { get; set; }
        [XmlIgnore] public bool RecipientIDSpecified { get; set; }
        public string RecipientName { get; set; }
        public int RecipientTypeID { get; set; }
        [XmlIgnore] public bool RecipientTypeIDSpecified { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MobileServiceContext
    {
        /// <summary>
        /// Shares the connection string, license flags, SchoolId and YearId with
        /// ApplicationContext, but the types are separate and nothing here copies one into the
        /// other; ParentMobileAppLicense exists only here.
        /// </summary>
        public string ConnectionString { get; set; }
        public bool HasParentPortalLicense { get; set; }
        public bool HasStudentPortalLincense { get; set; }
        public bool HasTeacherPortalLicense { get; set; }
        public bool ParentMobileAppLicense { get; set; }
        public int SchoolId { get; set; }
        public int YearId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class NewCalendarEventInfo
    {
        /// <summary>
        /// Uses FromDate and ToDate where CalendarEventsInfo uses StartDate and EndDate, so the two
        /// types are not interchangeable under XmlSerializer. CalendarLink is a single object that
        /// may be null, while files go in MultipleCalendarFile.
        /// </summary>
        public bool AllDayEvent { get; set; }
        public CalendarLinkInfo CalendarLink { get; set; }
        public string EventSummary { get; set; }
        public string EventTitle { get; set; }
        public DateTime FromDate { get; set; }
        public string Location { get; set; }
        public CalendarEventFilesInfo[] MultipleCalendarFile { get; set; }
        public DateTime ToDate { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class NewMessageInfo
    {
        public string Message { get; set; }
        public MessageRecipientsList[] RecipientList { get; set; }
        public string Subject { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class NotificationAlertFilesInfo
    {
        public string AttachmentFileName { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ParentIndexInfo
    {
        /// <summary>
        /// Bundles students, portal specifications, two permission lists and home-page
        /// communication into one response. GroupPermissions and PGroupPermissions have the same
        /// type, so assigning one to the other compiles without complaint.
        /// </summary>
        public StudentInfo[] StudentList { get; set; }
        public PortalSpecificationInfo[] PortalSpecification { get; set; }
        public GroupPermissionInfo[] GroupPermissions { get; set; }
        public GroupPermissionInfo[] PGroupPermissions { get; set; }
        public bool ShowNarratives { get; set; }
        public HomePageCommunicationInfo HomeCommunication { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class PeriodAttendanceSummaryInfo
    {
        /// <summary>
        /// Every count is a plain int, and no member computes one count from the others, so a total
        /// such as AbsentCount is taken as sent and not checked against ExAbsentCount plus
        /// UnExAbsentCount.
        /// </summary>
        public int AbsentCount { get; set; }
        public string AbsentDetails { get; set; }
        /// <summary>
        /// AttendanceData is a string array, while each AttendanceDescription entry pairs a
        /// DateTime (m_Item1) with a string (m_Item3); nothing links the indexes of the two arrays.
        /// </summary>
        public string[] AttendanceData { get; set; }
        public TupleOfdateTimestringstring[] AttendanceDescription { get; set; }
        public string CourseName { get; set; }
        public string CourseSection { get; set; }
        public int ExAbsentCount { get; set; }
        public int ExTardyCount { get; set; }
        public int OtherTypeCount { get; set; }
        public int TardyCount { get; set; }
        public string TeacherName { get; set; }
        public int UnExAbsentCount { get; set; }
        public int UnExTardyCount { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class PortalSpecificationInfo
    {
        /// <summary>
        /// Every part of a setting is a string, so a lookup means matching text, and
        /// SpecificationValue is not converted to any other type here.
        /// </summary>
        public string SpecificationDescription { get; set; }
        public string SpecificationGroup { get; set; }
        public string SpecificationSubGroup { get; set; }
        public string SpecificationValue { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class QuizMasterInfo
    {
        /// <summary>
        /// DueDate and Duration are nullable, so null means not set and stays distinct from 0 or
        /// DateTime.MinValue; Duration carries no unit in this type.
        /// </summary>
        public string Description { get; set; }
        public DateTime? DueDate { get; set; }
        public int? Duration { get; set; }
        public int LessonID { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ReportCardAndScorePermissionInfo
    {
        /// <summary>
        /// The permissions are strings rather than flags, so each one must be compared as text.
        /// </summary>
        public string ClassPagePermission { get; set; }
        public string CustomMessage { get; set; }
        public string EPortfolioPermission { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResourceTypeInfo
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ScheduleDayHeadingInfo
    {
        /// <summary>
        /// StudentScheduleInfo carries a DayNumber of the same name, and
        /// SchedulePeriodTimeInfo.PeriodNumber does the same for periods.
        /// </summary>
        public string DayHeading { get; set; }
        public int DayNumber { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SchedulePeriodTimeInfo
    {
        /// <summary>
        /// Period is display text; PeriodNumber is the int shared by name with StudentScheduleInfo.
        /// </summary>
        public string Period { get; set; }
        public int PeriodNumber { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ScheduleRotationInfo
    {
        public string Heading { get; set; }
        public int RotationNumber { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SchoolDetails
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SchoolInfo
    {
        /// <summary>
        /// A non-nullable int, so a missing value reads back as 0.
        /// </summary>
        public int CurrentMarkingPeriodId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SchoolInfoOnLogin
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ScoresCategoryAverageInfo
    {
        /// <summary>
        /// Grade, Percentage, PossiblePoints and Score are strings, so values arrive preformatted;
        /// a Score of "8" and PossiblePoints of "10" are never divided here, and any arithmetic
        /// needs parsing first.
        /// </summary>
        public string AssignmentCategory { get; set; }
        public string Grade { get; set; }
        public int MarkingPeriodId { get; set; }
        public string Percentage { get; set; }
        public string PossiblePoints { get; set; }
        public string Score { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ScoresInfo
    {
        /// <summary>
        /// Average, PossiblePoints and Score are text here too, while AssignmentDate is a
        /// non-nullable DateTime.
        /// </summary>
        public DateTime AssignmentDate { get; set; }
        public string Average { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string MarkingPeriodShort { get; set; }
        public string Note { get; set; }
        public string PossiblePoints { get; set; }
        public string Score { get; set; }
        public string ShortName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SectionClassFileInfo
    {
        /// <summary>
        /// The same three-way file split as the other file types, with the display name held as
        /// SectionFileName.
        /// </summary>
        public string Description { get; set; }
        public int ID { get; set; }
        public string SectionFileName { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SectionClassHomeWorkInfo
    {
        /// <summary>
        /// DueDate is nullable, so null means no due date. IsArchived has no Specified flag, so an
        /// absent element reads as false.
        /// </summary>
        public string Description { get; set; }
        public DateTime? DueDate { get; set; }
        public SectionHomeworkFilesInfo[] HomeworkFiles { get; set; }
        public bool IsArchived { get; set; }
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
        public string SectionClass { get; set; }
        public int SectionHomeWorkId { get; set; }
        public string Title { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SectionClassLinks
    {
        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SectionClassLinksNFiles
    {
        /// <summary>
        /// IsLink tells link entries from file entries within one list; on a file entry, LinkText
        /// and LinkURL are still present as properties and may be null.
        /// </summary>
        public string Description { get; set; }
        public int ID { get; set; }
        public bool IsLink { get; set; }
        public string LinkText { get; set; }
        public string LinkURL { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SectionHomeworkFilesInfo
    {
        public string AttachmentFileName { get; set; }
        public string StorageFileName { get; set; }
        public string StorageFilePath { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class SkillGradeInfo
    {
        /// <summary>
        /// Keyed by the ints SectionId and MarkingPeriodId, with the grade and skill as text.
        /// </summary>
        public string GradeSymbol { get; set; }
        public int MarkingPeriodId { get; set; }
        public int SectionId { get; set; }
        public string SkillDescription { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentAttendance
    {
        public AttendanceInfo[] AttendanceList { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentClassInfo
    {
        public AnnouncementInfo[] ClassAnnouncements { get; set; }
        public string ClassSummary { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentCourseSkillInfo
    {
        public SkillGradeInfo[] Skills { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentDashboardInfo
    {
        public StudentRecentScoreInfo[] StudentRecentScore { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentEdline_Combined_Info
    {
        /// <summary>
        /// Has the same four members as StudentEdlineInfo but is a distinct type, so XmlSerializer
        /// will not read one element type into the other; LastModified is non-nullable.
        /// </summary>
        public string CharName25 { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public DateTime LastModified { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentEdlineInfo
    {
        public string CharName25 { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public DateTime LastModified { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentGPAInfo
    {
        /// <summary>
        /// Each decimal is paired with a Specified flag. After deserializing XML that holds only
        /// SimpleGPA, SimpleGPASpecified is true, every other flag is false, and AdjustedGPA reads
        /// 0m, which then means absent, not zero. When serializing, set the flag for each value
        /// that should be sent.
        /// </summary>
        public decimal AdjustedGPA { get; set; }
        [XmlIgnore] public bool AdjustedGPASpecified { get; set; }
        public decimal AdjustedQualityPoints { get; set; }
        [XmlIgnore] public bool AdjustedQualityPointsSpecified { get; set; }
        public decimal AdjustedWeight { get; set; }
        [XmlIgnore] public bool AdjustedWeightSpecified { get; set; }
        public decimal Credits { get; set; }
        [XmlIgnore] public bool CreditsSpecified { get; set; }
        public decimal SimpleGPA { get; set; }
        [XmlIgnore] public bool SimpleGPASpecified { get; set; }
        public decimal SimpleQualityPoints { get; set; }
        [XmlIgnore] public bool SimpleQualityPointsSpecified { get; set; }
        public decimal SimpleWeight { get; set; }
        [XmlIgnore] public bool SimpleWeightSpecified { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentGradeInfo
    {
        /// <summary>
        /// Uses the same GradeSymbol, MarkingPeriodId and SectionId fields as SkillGradeInfo, with
        /// CourseName in place of SkillDescription.
        /// </summary>
        public string GradeSymbol { get; set; }
        public int MarkingPeriodId { get; set; }
        public string CourseName { get; set; }
        public int SectionId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentInfo
    {
        /// <summary>
        /// StudentID is an int and Guid is a string; ParentIndexInfo.StudentList holds these.
        /// </summary>
        public string FirstName { get; set; }
        public string Gender { get; set; }
        public string Guid { get; set; }
        public string LastName { get; set; }
        public int StudentID { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentInfo1
    {
        public string StudentName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentProgress
    {
        /// <summary>
        /// A nullable decimal, so null marks no average and stays distinct from 0m.
        /// </summary>
        public decimal? Average { get; set; }
        public string CourseName { get; set; }
        public string GradeSymbol { get; set; }
        public int MarkingPeriodId { get; set; }
        public int SectionId { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentRecentScoreInfo
    {
        /// <summary>
        /// Score is text while MaxPoints is a decimal, so Score must be parsed before the two can
        /// be compared.
        /// </summary>
        public DateTime AssignmentDate { get; set; }
        public string Description { get; set; }
        public string Score { get; set; }
        public decimal MaxPoints { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentScheduleInfo
    {
        /// <summary>
        /// DayNumber and PeriodNumber share their names with the keys in ScheduleDayHeadingInfo and
        /// SchedulePeriodTimeInfo.
        /// </summary>
        public string Block { get; set; }
        public string CourseName { get; set; }
        public int DayNumber { get; set; }
        public int PeriodNumber { get; set; }
        public string Room { get; set; }
        public string TeacherName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentScoresInfo
    {
        public ScoresInfo[] Scores { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentSectionInfo
    {
        /// <summary>
        /// CourseDeleteStatus is a string, not a flag, so its meaning rests entirely on the text
        /// sent.
        /// </summary>
        public int SectionId { get; set; }
        public int APCourseID { get; set; }
        public string CourseName { get; set; }
        public string CourseSection { get; set; }
        public string DisplayAsForPSName { get; set; }
        public string MeetingTime { get; set; }
        public string Room { get; set; }
        public string Teacher { get; set; }
        public string CourseDeleteStatus { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TupleOfdateTimestringstring
    {
        /// <summary>
        /// Bound by the exact element names m_Item1 and m_Item3, so those names must appear in the
        /// XML for the values to load.
        /// </summary>
        public DateTime m_Item1 { get; set; }
        public string m_Item3 { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TupleOfintintintint
    {
        /// <summary>
        /// Only Item3 is declared, without the m_ prefix used by the other two tuple types.
        /// </summary>
        public int Item3 { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TupleOfstringstringstringboolean
    {
        /// <summary>
        /// Three strings, each bound only under its exact m_ element name.
        /// </summary>
        public string m_Item1 { get; set; }
        public string m_Item2 { get; set; }
        public string m_Item3 { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UnitAndLessonPlanNameInfo
    {
        /// <summary>
        /// Groups lesson names under one unit name; the Lessons array is null until set or
        /// deserialized.
        /// </summary>
        public LessonPlanNameInfo[] Lessons { get; set; }
        public string UnitName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UnitInfo
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserAndSchoolDetails
    {
        /// <summary>
        /// UserDetailsInfo holds an array of these, one per school entry.
        /// </summary>
        public string SchoolCode { get; set; }
        public string SchoolName { get; set; }
        public string UserGuid { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserAuthToken
    {
        /// <summary>
        /// The token and device name travel as plain strings.
        /// </summary>
        public string AuthToken { get; set; }
        public string DeviceName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserAuthTokenPermissions
    {
        /// <summary>
        /// Independent status flags plus two change times kept as strings. None of the bools has a
        /// Specified flag, so an absent flag reads as false.
        /// </summary>
        public string AccountLockedCustomMessage { get; set; }
        public bool ChangeInRestrictionList { get; set; }
        public bool IsAccountLocked { get; set; }
        public bool IsNewYearTransition { get; set; }
        public bool IsPasswordChanged { get; set; }
        public bool IsPermissionChanged { get; set; }
        public string PermissionChangeDate { get; set; }
        public string RestrictionListPermissionChangeDate { get; set; }
        public bool TokenStatus { get; set; }
        /// <summary>
        /// May be null; nothing here requires it to be set when TokenStatus is true.
        /// </summary>
        public UserAuthToken UserAuthDetails { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserDetails
    {
        /// <summary>
        /// PermissionChangeTime and RestrictionListTimeChange appear both here and on
        /// UserDetailsInfo; nothing copies or compares the two levels.
        /// </summary>
        public MobileServiceContext MobileContext { get; set; }
        public string PermissionChangeTime { get; set; }
        public string RestrictionListTimeChange { get; set; }
        public UserLoginInfo UserLoginInfo { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserDetailsInfo
    {
        /// <summary>
        /// Top of the login tree: UserDetails, which holds MobileServiceContext and UserLoginInfo,
        /// plus the school list and the auth token.
        /// </summary>
        public string PermissionChangeTime { get; set; }
        public string RestrictionListTimeChange { get; set; }
        public UserAndSchoolDetails[] UserAndSchoolDetails { get; set; }
        public UserAuthToken UserAuthToken { get; set; }
        public UserDetails UserDetails { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserGroupInfo
    {
        public string GroupName { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserInfo
    {
        /// <summary>
        /// Group membership travels as GroupName strings only.
        /// </summary>
        public UserGroupInfo[] UserGroups { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserLoginDetailsInfo
    {
        /// <summary>
        /// LoggedInAsAdmin is sent only when LoggedInAsAdminSpecified is true; HttpHeader and
        /// UserIPAddress are plain strings.
        /// </summary>
        public string HttpHeader { get; set; }
        public bool LoggedInAsAdmin { get; set; }
        [XmlIgnore] public bool LoggedInAsAdminSpecified { get; set; }
        public string UserIPAddress { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserLoginInfo
    {
        /// <summary>
        /// APRecordID differs in casing from ApplicationContext.APRecordId, so the element names
        /// differ too, and nothing here maps one to the other.
        /// </summary>
        public int APRecordID { get; set; }
        public string DistrictCode { get; set; }
        public string LockMessage { get; set; }
        public bool NewYearTransitionEnabled { get; set; }
        public string SchoolCode { get; set; }
        public string SchoolName { get; set; }
        public bool UserAccountLocked { get; set; }
        public string UserFullName { get; set; }
        public string UserGUID { get; set; }
        /// <summary>
        /// Optional on the wire through UserIDSpecified, while the other fields here are written
        /// whenever non-null or, for the bools, always.
        /// </summary>
        public int UserID { get; set; }
        [XmlIgnore] public bool UserIDSpecified { get; set; }
        public string UserLoginID { get; set; }
        public string UserType { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class UserMessageInfo
    {
        /// <summary>
        /// The Messages array is null until set or deserialized.
        /// </summary>
        public MessageInfo[] Messages { get; set; }
    }
}
