/*
 * Holds the selected student's data as loaded for the app, such as its info, attendance, sections,
 * grades, schedule, discipline, lessons and links. The studentInfo property keeps studentId in
 * step. initialize, which clear also calls, resets the core fields and creates a fresh empty
 * Section. Static helpers build a contact ApplicationContext from the shared CyteRix state and
 * keep only the progress rows that have an average.
 */
using System.Collections.Generic;
using VelbeTix;
using ParentPlus_Android;

namespace VelbeTix
{
public class Student
{
    /// <summary>
    /// Mirrors studentInfo.StudentID and holds -1 when no studentInfo is set; both the studentInfo
    /// setter and initialize write it.
    /// </summary>
    public int studentId;

    public int studentGrdLvlID;
    public byte[] image;

    public byte[] SchoolFileInBytes;

    public string forgetPassErrStr;

    public StudentClassInfo studentClassInfo;
    private StudentInfo _studentInfo;
    public StudentAttendance attendance;

    public PeriodAttendanceSummaryInfo[] periodAttendance;

    public AddressFieldsInfo[] StudentDemographics;

    public SectionClassHomeWorkInfo[] homeworks;

    public StudentSectionInfo[] sections;

    public StudentSectionInfo[] withdrawnCourses;

    /// <summary>
    /// Null after the constructor; initialize and clear replace it with a new empty Section.
    /// </summary>
    public Section currentSection;

    public StudentScoresInfo studentScoresInfo;

    public StudentGPAInfo studentGPAInfo;

    public ScoresInfo[] studentScoresInfoMPbase;

    public Student[] discipline;

    public StudentScheduleInfo[] schedule;

    public ScheduleDayHeadingInfo[] headingInfo;

    public StudentGradeInfo[] studentGrades;

    public StudentGradeInfo[] studentGradeInfo;

    public SchedulePeriodTimeInfo[] periodInfo;

    public DisciplineHistoryInfo[] disciplineInfo;

    public DisciplineInfo dicsiplineDetainInfo;

    public StudentProgress[] studentProgressSummary;

    public ScoresCategoryAverageInfo[] ScoresCategoryAverageInfo;

    public ScoresCategoryAverageInfo[] ScoresCategoryAverageInfoMPbase;

    public string Narrative;

    public MarkingPeriodInfo[] markingPeriods;

    public MarkingPeriodInfo[] markingComments;

    public MarkingPeriodInfo[] markingReportCards;

    public StudentCourseSkillInfo courseSkillInfo;

    public SkillGradeInfo[] courseSkillInfofiltered;

    public StudentClassInfo stdntClassInformation;

    public SectionClassHomeWorkInfo[] stdntHWDetailsInformation;

    public DirectoryFieldInfo[] directoryFieldInfo;

    public DirectoryPagedInfo directoryPagedInfo;

    public LabelAndTagsInfo[] LinksAndFilesFolderInfo;

    public SectionClassLinksNFiles[] LinksAndFilesDetailInfo;

    public SectionClassFileInfo SectionFileInfo;

    public SectionClassFileInfo[] ClassLinksFilesInfo;

    public SectionClassLinks[] ClassLinksInfo;

    public LabelAndTagsInfo[] ClassesAllFolderInfo;

    public LabelAndTagsInfo[] ClassesLinksFolderInfo;

    public InDetailInfo[] NotificationAlertDetailInfo;

    public SectionClassHomeWorkInfo HomeworkDetailInfo;

    public bool forgetPassResult;

    public bool saveHWResult;

    public StudentDashboardInfo studentDBInfo;

    public TupleOfstringstringstringboolean[] viewStudentDetailsInfo;

    public UnitAndLessonPlanNameInfo[] unitAndLessonPlanNameInfo;

    public List<LessonPlanNameInfo> lessonPlanInfo;

    public UnitAndLessonPlanNameInfo unitAndLessonPlanNameInfoDetails;

    public LessonInfo lessonInfoDetails;

    public ActivityTypeInfo[] lessonActivityTypeInfo;

    public ResourceTypeInfo[] lessonResourceTypeInfo;

    public LessonActivityInfo[] lessonAllHomeworkInfo;

    public LessonActivityInfo[] lessonAllQuizesInfo;

    public DigitalResourcesInfo[] lessonDigitalResourcesInfo;

    public DigitalResourcesInfo lessonDigitalResourcesFileInfo;

    public LessonActivityInfo[] lessonActivityInfo;

    public GBStandardInfo[] lessonStandardsInfo;

    public LessonPlanQuizInfo LessonQuizDetailInfo;

    public QuizMasterInfo LessonQuizMasterInfo;

    public UnitInfo LessonUnitInfo;

    public LessonInfo LessonInfo;

    public SectionClassHomeWorkInfo[] sectionAllHomeWorkInfo;

    public SectionClassHomeWorkInfo[] sectionCurrentHomeWorkInfo;

    public SectionClassHomeWorkInfo[] sectionCompletedHomeWorkInfo;
    public SectionClassHomeWorkInfo[] sectionHomeWorkInfo;

    public StudentInfo studentInfo
    {
        get { return _studentInfo; }
        // Setting null stores -1 in studentId, and setting a StudentInfo whose StudentID is 42
        // stores 42, so the two fields cannot drift apart when changed through this property.
        set
        {
            studentId = (value == null) ? -1 : value.StudentID;
            _studentInfo = value;
        }
    }

    public Student()
    {
    }

    /// <summary>
    /// Only calls initialize, so both names perform the same reset.
    /// </summary>
    public void clear()
    {
        initialize();
    }

    /// <summary>
    /// Resets only the fields listed here; grades, schedule, lesson data and the other arrays keep
    /// their values.
    /// </summary>
    public void initialize()
    {
        studentId = -1;
        image = null;
        attendance = null;
        // studentId is already -1 from the line above and the setter writes -1 again, so the order
        // of these two lines does not matter.
        studentInfo = null;
        homeworks = null;
        sections = null;
        currentSection = new Section();
    }

    /// <summary>
    /// Takes a StudentInfo1, which is a different type from StudentInfo, and returns its
    /// StudentName unchanged.
    /// </summary>
    public static string getName(StudentInfo1 studentInfo)
    {
        return studentInfo.StudentName;
    }

    /// <summary>
    /// Sets the same fields as Staff.getContext, but reads APRecordID through
    /// getContactUserLoginInfo, which returns the same object as getUserTypeInfo.
    /// </summary>
    public static ApplicationContext getContext()
    {
        CyteRix cyteRix = CyteRix.cyteRix();
        return new ApplicationContext
        {
            APRecordId = CyteRix.cyteRix().getContactUserLoginInfo().APRecordID,
            SchoolId = cyteRix.context.SchoolId,
            YearId = cyteRix.context.YearId,
            ConnectionString = cyteRix.context.ConnectionString,
            HasParentPortalLicense = cyteRix.context.HasParentPortalLicense,
            HasStudentPortalLincense = cyteRix.context.HasStudentPortalLincense,
            HasTeacherPortalLicense = cyteRix.context.HasTeacherPortalLicense,
            UserRole = "CONTACT"
        };
    }

    /// <summary>
    /// Returns a new list of the entries whose Average is not null, in input order. For example,
    /// three rows where only the second lacks an Average give a list of the first and third. A null
    /// array throws, and an empty array gives an empty list.
    /// </summary>
    public static List<StudentProgress> prepareStudentProgressArray(StudentProgress[] studentProgressSummary)
    {
        var courses = new List<StudentProgress>();

        foreach (var studentProgress in studentProgressSummary)
        {
            if (studentProgress.Average != null)
            {
                courses.Add(studentProgress);
            }
        }

        return courses;
    }
}
}
