/*
 * Defines tags naming the service calls and a callback contract that reports back on them by tag.
 * Success returns the tag, so one listener can handle many calls. Two parameterless methods report
 * failures.
 */
using VelbeTix;

namespace VelbeTix
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so Register is 0 and Login is 1.
    /// Inserting or reordering members shifts every later value, which changes any stored or cast
    /// integers. Names are case-sensitive, so homeworkALL and HomeworkAll are separate members.
    /// </summary>
    public enum ServiceTag
    {
        Register, Login, districtSchool, groupsPermission, Students, StudentImage, Demogrphics, StudentAttendance,
        PeriodAttendance, StudentHomeWorks, StudentSections, SchoolNotification, StudentProgress, Notifications, CalendarEvents,
        Scores, ReportCardGrades, ReportCardSkills, Alerts, schedules, Disciplines, DisciplineDetail, DirectoryInfo, DirectoryFieldInfo,
        CalendarEventDetail, AllMarkingPeriods, ScoreCategoryAverage, StudentProgressMarkingPeriod,
        Narrative, StudentGPA, Permissions, secPermisions, GradeLvlId_scores, GradeLvlId_Reports, withDrawnSections, RestrictionPermission, MPBaseProgress, Classes,
        ForgetPassword, StudentHWInfo, SaveHomeWork, QuizInfo, RecentScores, studentGradeID, rotations, LinksAndFilesFolderInfo, LinksAndFilesDetailInfo, DownloadFilePath,
        SchoolFilesDownloadFile, SchoolFilesDownloadFileNew, ClassesAllFolderInfo, ClassLinksFilesInfo, ClassesLinksFolderInfo, CalendarDownloadFile,
        ClassLinksInfo, NotificationAlertDetailInfo, HomeworkDetailInfo, EmailList, EmailDetail, vSaveEmailDraft, GetEmailTeacherRecipients, GetEmailAdminRecipients, SendEmail, EmailDelete, EmailDeleteBulk, SaveEmailDraft, ViewStudents,
        EmailFilesDownloadFile, MessageList, MessageDetail, GetMessageRecipients, SendNewMessage, SendReplyMessage, DeleteSentMessage, DeleteRecvdMessage, StudentSectionsForLesson,
        UnitAndLessonPlanName, LessonDetail, LessonActivity, LessonDigRes, LessonSKST, HomeworkDetailInfoLesson, DigResourceDetail, DownloadFilePathLesson, FilesDownloadLesson,
        SKSTdetailInfo, QuizdetailInfo, Quizname, Unitname, Lessonname, UserTypeInfoService, HomeworkAll, HomeworkSection, GroupsList, GroupMembersList, GroupSummary,
        GroupsLinksNFiles, GroupsAlertAnnouncement, GroupsHead, GroupCalendarEvents, DashboardCountService, AppUserDetails, SearchUsername, homeworkCompleted,
        homeworkNOTCompleted, homeworkALL, AllSpinner, PasswordLogin, LoginRegister, SchoolFilesDownloadFile_Portfolio, PortfolioDocumentsService, SchoolFilesDownloadFile_LinksAndFiles,
        StudentSectionsForProgressReports, ProgressReportsService, CombinedProgressReportsService, ProgressReportsFileDownload, LiveNarratives, OLF, RegisterUserforPush, PushNotifPermission,
        UnreadEmail, BiometricLogin, healthResult, submitHealthResult, healthResultforPush, CanReplay, User_Auth_T, SchoolContext
    }
    
    /// <summary>
    /// With no access modifier, this interface is internal to its assembly, and its members are
    /// implicitly public.
    /// </summary>
    interface iCyteRixervice
    {
        /// <summary>
        /// Implementers can branch on the tag to decide how to handle the finished call.
        /// </summary>
        void downloadComplete(ServiceTag tag);
        /// <summary>
        /// No tag is passed, so the failing call can't be identified from this call alone.
        /// </summary>
        void error();
        void socketError();
    }
}
