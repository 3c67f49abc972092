/*
 * Builds a minimal ApplicationContext from the shared CyteRix context and the contact's
 * APRecordID, with the role CONTACT.
 */
using System.Data.Common;
using VelbeTix;

namespace VelbeTix
{
public class Staff 
{
    public Staff()
    {
    }

    /// <summary>
    /// Unlike GradeBook.getContext, this sets no student or user name fields and changes nothing in
    /// the singleton.
    /// </summary>
    public static ApplicationContext getContext()
    {
        CyteRix cyteRix = CyteRix.cyteRix();
        return new ApplicationContext
        {
            APRecordId = CyteRix.cyteRix().getUserTypeInfo().APRecordID,
            SchoolId = cyteRix.context.SchoolId,
            YearId = cyteRix.context.YearId,
            ConnectionString = cyteRix.context.ConnectionString,
            HasParentPortalLicense = cyteRix.context.HasParentPortalLicense,
            HasStudentPortalLincense = cyteRix.context.HasStudentPortalLincense,
            HasTeacherPortalLicense = cyteRix.context.HasTeacherPortalLicense,
            UserRole = "CONTACT",
        };
    }
}
}
