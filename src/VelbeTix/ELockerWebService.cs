/*
 * Fetches the current student's portfolio document list from StudentService and stores it on the
 * CyteRix singleton for the screen that owns the tag. The request is keyed by
 * studentInfo.StudentID, so the student must be loaded first. The completion handler maps a
 * WebException to socketError, a null result to error, and success to downloadComplete(tag).
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// E-portfolio (e-locker) documents of the current student through StudentService.
    /// </summary>
    public class ELockerWebService : CyteRixervice
    {
        public ELockerWebService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void downloadPortfolioDocuments()
        {
            try
            {
                StudentService service = new StudentService();
                service.GetPortfolioDocumentsAsync(CyteRix.cyteRix().student.studentInfo.StudentID, Student.getContext());
                service.GetPortfolioDocumentsCompleted += downloadPortfolioDocumentsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadPortfolioDocumentsCompleted(object sender, GetPortfolioDocumentsCompletedEventArgs args)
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
                // Unlike the other services here, the result is kept on the singleton itself
                // rather than on its student object.
                CyteRix.cyteRix().getPortfolioDocumentsResultSet = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
