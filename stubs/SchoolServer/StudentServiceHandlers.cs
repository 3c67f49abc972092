// Stand-in for the school's StudentService.svc: grade level, progress, recent scores, demographics, GPA, report-card grades, photos, discipline, e-portfolio, health questionnaire, daily attendance.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using VelbeTix;

namespace SchoolStandIn
{
    /// <summary>
    /// Answers the student web methods from School tables: student-scoped methods take the rows
    /// whose StudentId equals the id that StudentId(context, studentId) resolves, and convert them
    /// to proxy types with All and Make. The report card pairs every section that has a grade row
    /// with every marking period, giving GradeSymbol "" where no row matches. Image methods return
    /// the same fixed Photo bytes, and only for rows whose Photo flag is true, else null. Health
    /// answers are stored, each stamped with the current time, only when every QuestionId is in the
    /// seeded questionnaire.
    /// </summary>
    public class StudentServiceHandlers : Handlers
    {
        static readonly byte[] Photo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        public StudentServiceHandlers(School school) : base(school)
        {
        }

        JObject Student(ApplicationContext context, long studentId)
        {
            return S.Row("Students", "StudentID", StudentId(context, studentId));
        }

        IEnumerable<JObject> Of(string table, ApplicationContext context, long studentId)
        {
            long id = StudentId(context, studentId);
            return S.Rows(table).Where(r => (long)r["StudentId"] == id);
        }

        public int GetGradeLevelIdByStudentId(long studentId, ApplicationContext context)
        {
            return (int?)Student(context, studentId)?["GradeLevelId"] ?? 0;
        }

        public StudentProgress[] GetStudentSectionProgress(long studentId, int sectionId, ApplicationContext context)
        {
            return All<StudentProgress>(Of("Progress", context, studentId).Where(p => (int)p["SectionId"] == sectionId));
        }

        public StudentProgress[] GetStudentProgressByMarkingPeriod(long studentId, int markingPeriodId, ApplicationContext context)
        {
            return All<StudentProgress>(Of("Progress", context, studentId).Where(p => (int)p["MarkingPeriodId"] == markingPeriodId));
        }

        /// <summary>Recent scores: the student's latest scores of every section.</summary>
        public StudentDashboardInfo GetStudentDashboard(long studentId, ApplicationContext context)
        {
            return new StudentDashboardInfo
            {
                StudentRecentScore = Of("Scores", context, studentId).OrderByDescending(s => (DateTime)s["AssignmentDate"]).Take(5).Select(s => Make<StudentRecentScoreInfo>(new
                {
                    AssignmentDate = (DateTime)s["AssignmentDate"], Description = (string)s["Description"], Score = (string)s["Score"], MaxPoints = decimal.Parse((string)s["PossiblePoints"]),
                    SectionId = (int)s["SectionId"], CourseName = (string)S.Row("Sections", "SectionId", (int)s["SectionId"])?["CourseName"]
                })).ToArray()
            };
        }

        public AddressFieldsInfo[] GetStudentDemographics(long studentId, ApplicationContext context)
        {
            return All<AddressFieldsInfo>(Student(context, studentId)?["Demographics"] ?? new JArray());
        }

        public StudentGPAInfo GetStudentGPA(long studentId, ApplicationContext context)
        {
            return Make<StudentGPAInfo>(Student(context, studentId)?["GPA"]);
        }

        /// <summary>The report card: every graded section with a row for each marking period (comment periods included), blank where no grade is posted yet.</summary>
        public StudentGradeInfo[] GetStudentGrades(long studentId, ApplicationContext context)
        {
            var grades = Of("Grades", context, studentId).ToList();
            var periods = S.Rows("MarkingPeriods").Select(m => (int)m["MarkingPeriodId"]).ToList();
            return grades.Select(g => (int)g["SectionId"]).Distinct().SelectMany(sectionId => periods.Select(mp => new StudentGradeInfo
            {
                SectionId = sectionId,
                MarkingPeriodId = mp,
                CourseName = (string)S.Row("Sections", "SectionId", sectionId)?["CourseName"],
                GradeSymbol = (string)grades.FirstOrDefault(g => (int)g["SectionId"] == sectionId && (int)g["MarkingPeriodId"] == mp)?["GradeSymbol"] ?? ""
            })).ToArray();
        }

        public byte[] GetStudentImage(long studentId, ApplicationContext context)
        {
            return (bool?)Student(context, studentId)?["Photo"] == true ? Photo : null;
        }

        public byte[] GetStaffImage(int staffId)
        {
            return (bool?)S.Row("Staff", "StaffId", staffId)?["Photo"] == true ? Photo : null;
        }

        /// <summary>The children of a directory contact (parentId = APRecordID): name, relationship, grade.</summary>
        public TupleOfstringstringstringboolean[] GetStudentsForParent(int parentId)
        {
            return Children(S.Row("Accounts", "APRecordID", parentId)).Select(k => new TupleOfstringstringstringboolean { m_Item1 = k["FirstName"] + " " + k["LastName"], m_Item2 = "Child", m_Item3 = "Grade " + k["GradeLevelId"] }).ToArray();
        }

        public DisciplineHistoryInfo[] GetDisciplineHistory(long studentId, ApplicationContext context)
        {
            return All<DisciplineHistoryInfo>(Of("Discipline", context, studentId).OrderByDescending(d => (DateTime)d["IncidentDate"]));
        }

        public DisciplineInfo GetDisciplineDetail(long studentId, int incidentId, ApplicationContext context)
        {
            return Make<DisciplineInfo>(Of("Discipline", context, studentId).FirstOrDefault(d => (int)d["IncidentId"] == incidentId)?["Detail"]);
        }

        public GetPortfolioDocumentsResultSet[] GetPortfolioDocuments(long studentId, ApplicationContext context)
        {
            // The result set's ID is the student's: the app lists the rows whose ID is the selected child.
            return All<GetPortfolioDocumentsResultSet>(Of("Portfolio", context, studentId).OrderByDescending(d => (DateTime)d["DocumentDate"]).Select(d => new JObject(d) { ["ID"] = d["StudentId"] }));
        }

        public byte[] DownloadPortfolioDocument(string storageFileName)
        {
            return FileBytes(storageFileName) ?? new byte[0];
        }

        /// <summary>The questionnaire for each child whose school asks for it and who has no answers today.</summary>
        public HealthStatusInfo GetHealthQuestions(ApplicationContext context)
        {
            var q = S.Data["HealthQuestionnaire"];
            var due = Children(Account(context)).Where(k => (bool?)SchoolByCode((string)k["SchoolCode"])?["HealthQuestionnaire"] == true
                && !S.Rows("HealthResponses").Any(r => (string)r["UserGuid"] == (string)k["Guid"] && ((DateTime)r["AnsweredOn"]).Date == DateTime.Today));
            return new HealthStatusInfo
            {
                Guidelines = (string)q["Guidelines"],
                PositiveAnswerInstructions = (string)q["PositiveAnswerInstructions"],
                Questionnaire = due.Select(k => Make<HqQuestionnaireInfo>(new JObject { ["FirstName"] = k["FirstName"], ["LastName"] = k["LastName"], ["UserGuid"] = k["Guid"], ["Sections"] = q["Sections"] })).ToArray()
            };
        }

        public bool UpdateHealthQuestions(HqResponseInfo[] responses)
        {
            var asked = S.Data["HealthQuestionnaire"]["Sections"].SelectMany(x => x["Questions"]).Select(x => (int)x["Id"]).ToList();
            if (responses == null || responses.Length == 0 || responses.Any(r => !asked.Contains(r.QuestionId)))
            {
                return false;
            }
            foreach (var r in responses)
            {
                var row = School.From(r);
                row["AnsweredOn"] = DateTime.Now;
                S.Add("HealthResponses", row, "Id");
            }
            return true;
        }

        public StudentAttendance GetAttendanceDetailsByStudentId(long studentId, ApplicationContext context)
        {
            return new StudentAttendance { AttendanceList = All<AttendanceInfo>(Of("Attendance", context, studentId).OrderByDescending(a => (DateTime)a["AttendanceDate"])) };
        }
    }
}
