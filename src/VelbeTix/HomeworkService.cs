/*
 * Downloads homework for the current student from GradeBookService, either across all sections or
 * for one section, using the GradeBook context and the StudentID from studentInfo. Both requests
 * write to the same field, student.sectionAllHomeWorkInfo, and then call downloadComplete(tag), so
 * the screen sees whichever call finished last. Each call gets its own GradeBookService and
 * completion handler. A WebException gives socketError and a null result gives error.
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// Homework of the current student for the homework screen; the screen splits
    /// sectionAllHomeWorkInfo into current and completed.
    /// </summary>
    public class HomeworkService : CyteRixervice
    {
        public HomeworkService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void downloadAllHomeworks()
        {
            try
            {
                GradeBookService service = new GradeBookService();
                // StudentID is read before the request starts. If studentInfo is missing, this
                // throws and is reported as socketError without contacting the server.
                service.GetStudentHomeworksAsync(CyteRix.cyteRix().student.studentInfo.StudentID, GradeBook.getContext());
                service.GetStudentHomeworksCompleted += downloadAllHomeworksCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadAllHomeworksCompleted(object sender, GetStudentHomeworksCompletedEventArgs args)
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
                CyteRix.cyteRix().student.sectionAllHomeWorkInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// sectionId narrows the request to one section, but the result still replaces the
        /// all-sections list. A screen that shows every homework has to download again afterwards.
        /// </summary>
        public void downloadHomeWorksForSection(int sectionId)
        {
            try
            {
                GradeBookService service = new GradeBookService();
                service.GetSectionHomeworksAsync(CyteRix.cyteRix().student.studentInfo.StudentID, sectionId, GradeBook.getContext());
                service.GetSectionHomeworksCompleted += downloadHomeWorksForSectionCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadHomeWorksForSectionCompleted(object sender, GetSectionHomeworksCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A non-null result is stored even when it holds no homework, so an empty section
                // still completes.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().student.sectionAllHomeWorkInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
