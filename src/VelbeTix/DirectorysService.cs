/*
 * Fetches directory data from AdministrativeService for a chosen user type and passes it to the
 * screen through the shared CyteRix singleton. Each public method builds a new
 * AdministrativeService, starts one asynchronous call with the GradeBook context, and subscribes a
 * private handler. That handler stores the result on CyteRix.cyteRix().student and calls
 * downloadComplete with this instance's tag, so the screen should read the stored field only after
 * that callback. A WebException becomes socketError, a null result becomes error, and anything
 * thrown along the way also becomes socketError.
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// The school directory (staff, contacts, students) through AdministrativeService.
    /// </summary>
    public class DirectorysService : CyteRixervice
    {
        public DirectorysService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /// <summary>
        /// isPaged, searchName, pageNumber and sortBy go to the server unchanged. The page that
        /// comes back replaces whatever directoryPagedInfo held before.
        /// </summary>
        public void GetDirectoryInfo(ApplicationEnumsUserType userType, bool isPaged, string searchName, int pageNumber, string sortBy)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetDirectoryInfoAsync(userType, isPaged, searchName, pageNumber, sortBy, GradeBook.getContext());
                service.GetDirectoryInfoCompleted += GetDirectoryInfoCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetDirectoryInfoCompleted(object sender, GetDirectoryInfoCompletedEventArgs args)
        {
            try
            {
                // Only network failures are checked here. Any other error goes on to the Result
                // read below, and whatever that read throws ends in the catch as socketError.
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
                CyteRix.cyteRix().student.directoryPagedInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void GetItemDescriptionForDirectory(ApplicationEnumsUserType userType)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetItemDescriptionForDirectoryAsync(userType, GradeBook.getContext());
                service.GetItemDescriptionForDirectoryCompleted += GetItemDescriptionForDirectoryCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetItemDescriptionForDirectoryCompleted(object sender, GetItemDescriptionForDirectoryCompletedEventArgs args)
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
                // Field descriptions are kept in a separate field from the paged list, so both
                // downloads can be held at once.
                CyteRix.cyteRix().student.directoryFieldInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }
    }
}
