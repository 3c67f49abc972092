using System;
using System.Net;
using ParentPlus_Android;

namespace VelbeTix
{
    /// <summary>
    /// Data of the current student (CyteRix.cyteRix().student) through StudentService. The two image
    /// calls are synchronous and return the bytes; the others report to serviceDelegate.
    /// </summary>
    public class StudentsService : CyteRixervice
    {
        public StudentsService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void downloadGradeLevelIdByStudentId()
        {
            try
            {
                StudentService service = new StudentService();
                // The ID is read when the call starts, but the result is written to whichever
                // student is current at completion. A null student or studentInfo throws here and
                // is reported as socketError.
                service.GetGradeLevelIdByStudentIdAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetGradeLevelIdByStudentIdCompleted += downloadGradeLevelIdByStudentIdCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadGradeLevelIdByStudentIdCompleted(object sender, GetGradeLevelIdByStudentIdCompletedEventArgs args)
        {
            try
            {
                // Only a WebException counts as a network failure. Any other error goes on to
                // store args.Result.
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // This result has no null check. Whatever comes back is stored as studentGrdLvlID
                // and reported as complete.
                CyteRix.cyteRix().student.studentGrdLvlID = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// This writes the same studentProgressSummary as downloadStudentProgressByMarkingPeriod.
        /// Whichever call completes last replaces the other's result.
        /// </summary>
        public void downloadSectionGrades(int sectionId)
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentSectionProgressAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, Student.getContext());
                service.GetStudentSectionProgressCompleted += downloadSectionGradesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadSectionGradesCompleted(object sender, GetStudentSectionProgressCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    // Nothing is written on null, so a summary from an earlier call stays in
                    // place.
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.studentProgressSummary = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void downloadStudentProgressByMarkingPeriod(int markingPeriodId)
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentProgressByMarkingPeriodAsync(CyteRix.cyteRix().student.studentInfo.StudentID, markingPeriodId, Student.getContext());
                service.GetStudentProgressByMarkingPeriodCompleted += downloadStudentProgressByMarkingPeriodCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentProgressByMarkingPeriodCompleted(object sender, GetStudentProgressByMarkingPeriodCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // This replaces any section progress loaded by downloadSectionGrades.
                CyteRix.cyteRix().student.studentProgressSummary = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Despite the name, this calls the dashboard service and fills studentDBInfo.
        /// studentProgressSummary is left untouched.
        /// </summary>
        public void downloadStudentProgressSummary()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentDashboardAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetStudentDashboardCompleted += downloadStudentProgressSummaryCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentProgressSummaryCompleted(object sender, GetStudentDashboardCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.studentDBInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void downloadStudentDemoGraphics()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentDemographicsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetStudentDemographicsCompleted += downloadStudentDemoGraphicsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentDemoGraphicsCompleted(object sender, GetStudentDemographicsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.StudentDemographics = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A student without GPA figures comes back as null, which the report card shows as zeros.
        /// </summary>
        public void downloadStudentGPA()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentGPAAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetStudentGPACompleted += downloadStudentGPACompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentGPACompleted(object sender, GetStudentGPACompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // This result has no null check. A student with no GPA figures therefore replaces
                // any earlier figures with null.
                CyteRix.cyteRix().student.studentGPAInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void downloadStudentGrades()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentGradesAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetStudentGradesCompleted += downloadStudentGradesCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentGradesCompleted(object sender, GetStudentGradesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Only null goes to error(). An empty grade list passes this check and is stored
                // and reported as complete.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.studentGradeInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// This reads no studentInfo, so it needs no current student ID. CyteRix.cyteRix().student
        /// must still exist to receive the list.
        /// </summary>
        public void downloadStudentsForParentId(int parentId)
        {
            try
            {
                StudentService service = new StudentService();
                service.GetStudentsForParentAsync(parentId, Student.getContext());
                service.GetStudentsForParentCompleted += downloadStudentsForParentIdCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadStudentsForParentIdCompleted(object sender, GetStudentsForParentCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Nothing is stored on null, so viewStudentDetailsInfo keeps the list from an
                // earlier call.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.viewStudentDetailsInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Synchronous: the photo bytes, or null when there is none or the request fails.
        /// </summary>
        public byte[] downloadStudentImageById(int studentId, string guid)
        {
            try
            {
                StudentService service = new StudentService();
                // This blocks the calling thread until the service answers. serviceDelegate is
                // never called here, neither on success nor on failure.
                return service.GetStudentImage(studentId, guid, Student.getContext());
            }
            catch (Exception ex)
            {
                // The failure is logged with this class's and method's names. The null return is
                // the caller's only sign of it and cannot be told apart from a student without a
                // photo.
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }

        /// <summary>
        /// Synchronous, like downloadStudentImageById, for a staff member of the directory.
        /// </summary>
        public byte[] downloadStaffImageById(int staffId, string guid)
        {
            try
            {
                StudentService service = new StudentService();
                // Staff photos also come from StudentService with Student's context. The call
                // blocks the caller, and failures give null without telling serviceDelegate.
                return service.GetStaffImage(staffId, guid, Student.getContext());
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return null;
            }
        }
    }
}
