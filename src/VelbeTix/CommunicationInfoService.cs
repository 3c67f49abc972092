/*
 * Service class built with CyteRixervice's tag-and-delegate constructor.
 * downloadSchoolNotifications has an empty body and sends no request.
 */
using Android.App;
using static VelbeTix.AdministrativeService;
using static VelbeTix.GradeBookService;

namespace VelbeTix
{
    public class CommunicationInfoService : CyteRixervice
    {
        public CommunicationInfoService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        public void downloadSchoolNotifications()
        {
        }
    }
}
