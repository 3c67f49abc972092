/*
 * Downloads the current student's discipline incident list and single-incident details from
 * StudentService. Both requests are keyed by the StudentID in
 * CyteRix.cyteRix().student.studentInfo, which must already be loaded. Each request uses a new
 * StudentService with the Student context and a private completion handler. The handler stores the
 * result on the shared student object and signals downloadComplete with the tag. A WebException
 * maps to socketError, a null result to error, and other exceptions to socketError.
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// Discipline incidents of the current student through StudentService.
    /// </summary>
    public class DisciplineService : CyteRixervice
    {
        public DisciplineService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void downloadDiscipline()
        {
            try
            {
                StudentService service = new StudentService();
                // Reading StudentID here throws if student or studentInfo is still null. That ends
                // in the catch as socketError before any request is sent.
                service.GetDisciplineHistoryAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetDisciplineHistoryCompleted += downloadDisciplineCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadDisciplineCompleted(object sender, GetDisciplineHistoryCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // An empty list is not null, so a student with no incidents still reaches
                // downloadComplete.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.disciplineInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The detail lands in dicsiplineDetainInfo, apart from disciplineInfo, so fetching one
        /// incident leaves the stored list in place.
        /// </summary>
        public void downloadDisciplineDetail(int incidentId)
        {
            try
            {
                StudentService service = new StudentService();
                service.GetDisciplineDetailAsync(CyteRix.cyteRix().student.studentInfo.StudentID, incidentId, Student.getContext());
                service.GetDisciplineDetailCompleted += downloadDisciplineDetailCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadDisciplineDetailCompleted(object sender, GetDisciplineDetailCompletedEventArgs args)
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
                CyteRix.cyteRix().student.dicsiplineDetainInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
