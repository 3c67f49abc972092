/*
 * Produces an ApplicationContext for grade book calls by merging the shared school context with
 * the logged-in contact's IDs and the selected student. It needs initializeContext and the login
 * details loaded first. When the student or contact info is missing, it writes empty placeholder
 * objects back into the singleton.
 */
using System.Web;
using System.Xml.Serialization;

namespace VelbeTix
{
    /// <summary>
    /// Builds the request context for grade book calls from the session held in the CyteRix
    /// singleton.
    /// </summary>
    public class GradeBook
    {
        public GradeBook() { }

        public static ApplicationContext getContext()
        {
            CyteRix cyteRix = CyteRix.cyteRix();
            var context = new ApplicationContext
            {
                SchoolId = cyteRix.context.SchoolId,
                YearId = cyteRix.context.YearId,
                ConnectionString = cyteRix.context.ConnectionString,
                HasParentPortalLicense = cyteRix.context.HasParentPortalLicense,
                HasStudentPortalLincense = cyteRix.context.HasStudentPortalLincense,
                HasTeacherPortalLicense = cyteRix.context.HasTeacherPortalLicense,
                APRecordId = CyteRix.cyteRix().getUserTypeInfo().APRecordID,
                UserId = CyteRix.cyteRix().getUserTypeInfo().UserID
            };

            // Creating an empty StudentInfo here also runs Student's setter, so student.studentId
            // takes the new object's StudentID for later callers too.
            if (CyteRix.cyteRix().student.studentInfo == null)
            {
                CyteRix.cyteRix().student.studentInfo = new StudentInfo();
            }
            context.SelectedStudentId = CyteRix.cyteRix().student.studentInfo.StudentID;
            context.UserRole = "CONTACT";
            // An empty UserLoginInfo keeps the four reads below from throwing, but they then copy
            // its default values.
            if (CyteRix.cyteRix().userContactInfo == null)
            {
                CyteRix.cyteRix().userContactInfo = new UserLoginInfo();
            }
            // UserLoginID fills both UserLoginName and SchoolEMail.
            context.UserLoginName = CyteRix.cyteRix().userContactInfo.UserLoginID;
            context.APRecordGUID = CyteRix.cyteRix().userContactInfo.UserGUID;
            context.SchoolEMail = CyteRix.cyteRix().userContactInfo.UserLoginID;
            context.UserName = CyteRix.cyteRix().userContactInfo.UserFullName;

            return context;
        }


    }
}
