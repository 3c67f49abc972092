using System;
using System.Net;
using System.Net.Http;
using static VelbeTix.GradeBookService;

namespace VelbeTix
{
    /// <summary>
    /// Fetches daily and period attendance for the current student,
    /// CyteRix.cyteRix().student. That student must be set before either call, or the null
    /// access throws.
    /// </summary>
    public class AttendanceService : CyteRixervice
    {
        public AttendanceService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }
        public void downloadStudentAttendance()
        {
            StudentService service = new StudentService();

            // 1 selects the attendance check period described below. Changing it changes which
            // months the service returns.
            int attendancePeriod = 1;

            // by setting useAsDefault as true and setting attendanceCheckPeriod to 1, the attendance history returned will be as follows:
            // 1. the current year.
            // 2. the current month if the month is not July or August (regardless if there is not attendance data for the current month) 
            // 3. June attendance data during July and August.
            // (the latest 12 months attendance data)
            service.GetAttendanceDetailsByStudentIdAsync(CyteRix.cyteRix().student.studentInfo.StudentID,true, Student.getContext(), attendancePeriod, true, 100, true);

            // The handler is attached after the async call starts, so completion must be raised
            // later through the synchronization context.
            service.GetAttendanceDetailsByStudentIdCompleted += new GetAttendanceDetailsByStudentIdCompletedEventHandler(downloadAttendanceDetailsByStudentIdCompleted);
        }

        private void downloadAttendanceDetailsByStudentIdCompleted(object sender, GetAttendanceDetailsByStudentIdCompletedEventArgs args)
        {
            try
            {
                // Errors other than WebException make args.Result throw, and the catch reports
                // them as a socket error.
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                CyteRix.cyteRix().student.attendance = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {

                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadPeriodAttendance()
        {
            // The try catches setup failures synchronously, such as a missing student or student
            // info.
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetPeriodAttendanceSummaryAsync(CyteRix.cyteRix().student.studentInfo.StudentID, true, Student.getContext(), true);
                service.GetPeriodAttendanceSummaryCompleted += new GetPeriodAttendanceSummaryCompletedEventHandler(downloadPeriodAttendanceSummaryCompleted);
            }
            catch (Exception ex)
            {

                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        private void downloadPeriodAttendanceSummaryCompleted(object sender, GetPeriodAttendanceSummaryCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {

                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }
               

                CyteRix.cyteRix().student.periodAttendance = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {

                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }
    }
}
