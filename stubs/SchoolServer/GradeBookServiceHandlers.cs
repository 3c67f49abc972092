// Stand-in for the school's GradeBookService.svc: marking periods, sections, scores, report-card skills and narratives, schedule, classes, homework, lesson plans, progress reports, period attendance.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using VelbeTix;

namespace SchoolStandIn
{
    /// <summary>
    /// Answers gradebook requests by filtering and reshaping rows of the in-memory School's tables,
    /// such as Sections, Scores, Narratives, Homework, Lessons, Quizzes, ProgressReports and
    /// PeriodAttendance, into data contracts through Make and All. A student id of 0 falls back to
    /// the context's selected student, and in the Of look-ups a section id of 0 means every
    /// section. A student's current sections are those whose Students list holds the id and whose
    /// Withdrawn list does not, and the schedule and homework lists reuse that test.
    /// SaveHomeworkStatus edits the homework row's DoneBy list in place, so later homework reads
    /// report IsArchived from it. Period attendance counts come from prefix matches on the
    /// description strings, so an "Absent - Excused" entry is counted both as Absent and as
    /// ExAbsent.
    /// </summary>
    public class GradeBookServiceHandlers : Handlers
    {
        public GradeBookServiceHandlers(School school) : base(school)
        {
        }

        static bool Has(JToken list, long id)
        {
            return list != null && list.Any(x => (long)x == id);
        }

        IEnumerable<JObject> Of(string table, long studentId, int sectionId = 0)
        {
            return S.Rows(table).Where(r => (long)r["StudentId"] == studentId && (sectionId == 0 || (int)r["SectionId"] == sectionId));
        }

        JObject Section(int sectionId)
        {
            return S.Row("Sections", "SectionId", sectionId);
        }

        JToken Part(int sectionId, string key)
        {
            return Section(sectionId)?[key] ?? new JArray();
        }

        public MarkingPeriodInfo[] GetAllMarkingPeriods(ApplicationContext context)
        {
            return All<MarkingPeriodInfo>(ForSchool("MarkingPeriods", (string)SchoolOf(context)?["SchoolCode"]));
        }

        public StudentSectionInfo[] GetStudentSections(long studentId, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            return All<StudentSectionInfo>(S.Rows("Sections").Where(s => Has(s["Students"], studentId) && !Has(s["Withdrawn"], studentId)));
        }

        public StudentSectionInfo[] GetWithdrawnSections(long studentId, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            return S.Rows("Sections").Where(s => Has(s["Withdrawn"], studentId)).Select(s =>
            {
                var r = Make<StudentSectionInfo>(s);
                r.CourseDeleteStatus = "Withdrawn";
                return r;
            }).ToArray();
        }

        public StudentScoresInfo GetSectionScores(long studentId, int sectionId, ApplicationContext context)
        {
            return new StudentScoresInfo { Scores = All<ScoresInfo>(Of("Scores", StudentId(context, studentId), sectionId).OrderByDescending(r => (DateTime)r["AssignmentDate"])) };
        }

        public ScoresCategoryAverageInfo[] GetScoresCategoryAverage(long studentId, int sectionId, ApplicationContext context)
        {
            return All<ScoresCategoryAverageInfo>(Of("CategoryAverages", StudentId(context, studentId), sectionId));
        }

        public StudentCourseSkillInfo GetSkillGrades(long studentId, int sectionId, ApplicationContext context)
        {
            return new StudentCourseSkillInfo { Skills = All<SkillGradeInfo>(Of("Skills", StudentId(context, studentId), sectionId)) };
        }

        /// <summary>narrativeType "course": the section's narrative; otherwise the narrative of marking period id.</summary>
        public string GetNarratives(long studentId, int sectionId, int id, string narrativeType, ApplicationContext context)
        {
            bool course = string.Equals(narrativeType, "course", StringComparison.OrdinalIgnoreCase);
            var n = Of("Narratives", StudentId(context, studentId), sectionId).FirstOrDefault(r => course ? r["MarkingPeriodId"] == null : (int?)r["MarkingPeriodId"] == id);
            return (string)n?["Text"] ?? "";
        }

        public string GetLiveNarratives(long studentId, int markingPeriodId, int sectionId, ApplicationContext context)
        {
            var n = Of("Narratives", StudentId(context, studentId), sectionId).FirstOrDefault(r => (int?)r["MarkingPeriodId"] == markingPeriodId && (bool?)r["Live"] == true);
            return (string)n?["Text"] ?? "";
        }

        public StudentScheduleDetailsInfo GetStudentSchedule(long studentId, int rotationNumber, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            var code = (string)S.Row("Students", "StudentID", studentId)?["SchoolCode"];
            var rows = new List<JObject>();
            foreach (var s in S.Rows("Sections").Where(s => Has(s["Students"], studentId) && !Has(s["Withdrawn"], studentId)))
            {
                foreach (var m in s["Meetings"] ?? new JArray())
                {
                    if (m["Rotation"] == null || (int)m["Rotation"] == rotationNumber)
                    {
                        rows.Add(new JObject { ["DayNumber"] = m["DayNumber"], ["PeriodNumber"] = m["PeriodNumber"], ["Block"] = m["Block"] ?? "", ["CourseName"] = s["CourseName"], ["TeacherName"] = s["Teacher"], ["Room"] = s["Room"] });
                    }
                }
            }
            return new StudentScheduleDetailsInfo
            {
                Schedule = All<StudentScheduleInfo>(rows.OrderBy(r => (int)r["DayNumber"]).ThenBy(r => (int)r["PeriodNumber"])),
                DayHeadings = All<ScheduleDayHeadingInfo>(ForSchool("ScheduleDays", code)),
                PeriodTimes = All<SchedulePeriodTimeInfo>(ForSchool("SchedulePeriods", code))
            };
        }

        public StudentClassInfo GetClassInformation(int sectionId)
        {
            var s = Section(sectionId);
            return s == null ? new StudentClassInfo { ClassSummary = "", ClassAnnouncements = new AnnouncementInfo[0] } : new StudentClassInfo { ClassSummary = (string)s["ClassSummary"] ?? "", ClassAnnouncements = All<AnnouncementInfo>(s["ClassAnnouncements"] ?? new JArray()) };
        }

        SectionClassHomeWorkInfo Homework(JObject h, long studentId)
        {
            var row = (JObject)h.DeepClone();
            row["IsArchived"] = Has(h["DoneBy"], studentId);
            row["SectionClass"] = Section((int)h["SectionId"])?["CourseName"];
            return Make<SectionClassHomeWorkInfo>(row);
        }

        public SectionClassHomeWorkInfo[] GetSectionHomeworks(long studentId, int sectionId, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            return S.Rows("Homework").Where(h => (int)h["SectionId"] == sectionId && Has(Section(sectionId)?["Students"], studentId)).OrderBy(h => (DateTime?)h["DueDate"]).Select(h => Homework(h, studentId)).ToArray();
        }

        public SectionClassHomeWorkInfo[] GetStudentHomeworks(long studentId, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            return S.Rows("Homework").Where(h => Has(Section((int)h["SectionId"])?["Students"], studentId) && !Has(Section((int)h["SectionId"])?["Withdrawn"], studentId)).OrderBy(h => (DateTime?)h["DueDate"]).Select(h => Homework(h, studentId)).ToArray();
        }

        public SectionClassHomeWorkInfo GetHomeworkDetails(long studentId, int sectionHomeWorkId, ApplicationContext context)
        {
            var h = S.Row("Homework", "SectionHomeWorkId", sectionHomeWorkId);
            return h == null ? null : Homework(h, StudentId(context, studentId));
        }

        /// <summary>Marks the homework done (isArchived) or not done for the student.</summary>
        public bool SaveHomeworkStatus(long studentId, int sectionHomeWorkId, bool isArchived, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            var h = S.Row("Homework", "SectionHomeWorkId", sectionHomeWorkId);
            if (h == null)
            {
                return false;
            }
            var done = (JArray)(h["DoneBy"] ?? (h["DoneBy"] = new JArray()));
            done.Where(x => (long)x == studentId).ToList().ForEach(x => x.Remove());
            if (isArchived)
            {
                done.Add(studentId);
            }
            return true;
        }

        public LabelAndTagsInfo[] GetClassFolders(int sectionId)
        {
            return All<LabelAndTagsInfo>(Part(sectionId, "Folders").Where(f => (string)f["Kind"] != "links"));
        }

        public LabelAndTagsInfo[] GetClassLinksFolders(int sectionId)
        {
            return All<LabelAndTagsInfo>(Part(sectionId, "Folders").Where(f => (string)f["Kind"] != "files"));
        }

        public SectionClassLinks[] GetClassLinks(int sectionId, int? folderId)
        {
            return All<SectionClassLinks>(Part(sectionId, "Links").Where(l => folderId == null || (int?)l["LabelTagID"] == folderId));
        }

        public SectionClassFileInfo[] GetClassFiles(int sectionId, int? folderId)
        {
            return All<SectionClassFileInfo>(Part(sectionId, "Files").Where(l => folderId == null || (int?)l["LabelTagID"] == folderId));
        }

        public UnitAndLessonPlanNameInfo[] GetLessonPlanUnitsAndLessons(int sectionId)
        {
            return All<UnitAndLessonPlanNameInfo>(Part(sectionId, "Units").Select(u => new JObject { ["UnitName"] = u["UnitName"], ["Lessons"] = new JArray(u["Lessons"].Select(id => S.Row("Lessons", "LessonID", id)).Where(l => l != null).Select(l => new JObject { ["LessonID"] = l["LessonID"], ["LessonName"] = l["LessonName"] })) }));
        }

        JToken LessonPart(int lessonId, string key)
        {
            return S.Row("Lessons", "LessonID", lessonId)?[key] ?? new JArray();
        }

        public LessonInfo GetLessonDetails(int lessonId)
        {
            return Make<LessonInfo>(S.Row("Lessons", "LessonID", lessonId));
        }

        public LessonActivityInfo[] GetLessonActivities(int lessonId)
        {
            return All<LessonActivityInfo>(LessonPart(lessonId, "Activities"));
        }

        public DigitalResourcesInfo[] GetLessonDigitalResources(int lessonId)
        {
            return All<DigitalResourcesInfo>(LessonPart(lessonId, "Resources"));
        }

        public GBStandardInfo[] GetLessonStandards(int lessonId)
        {
            return All<GBStandardInfo>(LessonPart(lessonId, "Standards"));
        }

        public LessonPlanQuizInfo GetQuizDetails(int activityId, int lessonActivityId)
        {
            return Make<LessonPlanQuizInfo>(S.Rows("Quizzes").FirstOrDefault(q => (int?)q["ActivityId"] == activityId || (int?)q["LessonActivityID"] == lessonActivityId));
        }

        public QuizMasterInfo GetQuizMaster(int quizId)
        {
            return Make<QuizMasterInfo>(S.Row("Quizzes", "QuizID", quizId));
        }

        public LessonInfo GetLessonName(int lessonId)
        {
            return Make<LessonInfo>(S.Row("Lessons", "LessonID", lessonId));
        }

        public StudentProgressReportsInfo GetProgressReports(long studentId, int sectionId, ApplicationContext context)
        {
            studentId = StudentId(context, studentId);
            var code = (string)S.Row("Students", "StudentID", studentId)?["SchoolCode"] ?? (string)SchoolOf(context)?["SchoolCode"];
            return new StudentProgressReportsInfo
            {
                ShowProgressReports = (bool?)SchoolByCode(code)?["ProgressReports"] ?? false,
                ProgressReports = All<StudentEdlineInfo>(Of("ProgressReports", studentId).Where(r => r["SectionId"] != null && (sectionId == 0 || (int?)r["SectionId"] == sectionId)))
            };
        }

        public StudentEdline_Combined_Info[] GetCombinedProgressReports(long studentId, ApplicationContext context)
        {
            return All<StudentEdline_Combined_Info>(Of("ProgressReports", StudentId(context, studentId)).Where(r => r["SectionId"] == null));
        }

        /// <summary>The report as HTML in UTF-16 bytes.</summary>
        public byte[] DownloadProgressReportFile(string fileName)
        {
            var f = S.Row("Files", "StorageFileName", fileName);
            return f == null ? new byte[0] : Encoding.Unicode.GetBytes((string)f["Content"]);
        }

        public byte[] DownloadLessonFile(string fileName, string storageFileName)
        {
            return FileBytes(storageFileName) ?? FileBytes(fileName) ?? new byte[0];
        }

        public PeriodAttendanceSummaryInfo[] GetPeriodAttendanceSummary(long studentId, ApplicationContext context)
        {
            return Of("PeriodAttendance", StudentId(context, studentId)).Select(r =>
            {
                var kinds = r["AttendanceDescription"].Select(d => (string)d["m_Item3"]).ToList();
                int N(string kind) => kinds.Count(k => k.StartsWith(kind));
                var row = (JObject)r.DeepClone();
                row["AbsentCount"] = N("Absent");
                row["ExAbsentCount"] = N("Absent - Excused");
                row["UnExAbsentCount"] = N("Absent - Unexcused");
                row["TardyCount"] = N("Tardy");
                row["ExTardyCount"] = N("Tardy - Excused");
                row["UnExTardyCount"] = N("Tardy - Unexcused");
                row["OtherTypeCount"] = kinds.Count - N("Absent") - N("Tardy");
                row["AbsentDetails"] = "";
                row["AttendanceData"] = new JArray(kinds);
                return Make<PeriodAttendanceSummaryInfo>(row);
            }).ToArray();
        }
    }
}
