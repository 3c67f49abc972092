/*
 * Starts requests to AdministrativeService and passes the results back through the shared CyteRix
 * singleton. Each request method creates its own AdministrativeService, starts one asynchronous
 * call and subscribes one completion handler. Each handler follows the same path: a WebException
 * goes to socketError and stops there. Otherwise the result is written to a field of
 * CyteRix.cyteRix(), and downloadComplete(tag) tells serviceDelegate which request has finished.
 * Requests take their context from Student.getContext(), from the singleton's own context, or, for
 * CanReplay only, from getContext here. Calling code should read the singleton field only after
 * downloadComplete arrives for the matching tag.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using static VelbeTix.AdministrativeService;
using static VelbeTix.GradeBookService;

namespace VelbeTix
{
    /// <summary>
    /// Each request stores its result on the CyteRix singleton and then reports to
    /// serviceDelegate, which must implement iCyteRixervice or the cast in every handler
    /// throws.
    /// </summary>
    internal class AdministrativeWebService : CyteRixervice
    {
        /// <summary>
        /// The tag passed to the base class is the value every handler later sends to
        /// downloadComplete. One delegate can therefore run several of these services and tell
        /// their completions apart.
        /// </summary>
        public AdministrativeWebService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /// <summary>
        /// Builds a context for requests made as a contact user. School, year, connection string
        /// and the three portal license flags are copied from the singleton's context. APRecordID
        /// and UserID come from getUserTypeInfo(), and the role is fixed to "CONTACT".
        /// </summary>
        public static ApplicationContext getContext()
        {
            // Any exception while building the context, such as a null context or null user info
            // on the singleton, is caught. The caller then receives a default-constructed
            // ApplicationContext instead of an exception.
            try
            {
                CyteRix plusPortal = CyteRix.cyteRix();

                return new ApplicationContext
                {
                    SchoolIdk__BackingField = plusPortal.context.SchoolIdk__BackingField,
                    APRecordIdk__BackingField = CyteRix.cyteRix().getUserTypeInfo().APRecordID,
                    UserRolek__BackingField = "CONTACT",
                    YearIdk__BackingField = plusPortal.context.YearIdk__BackingField,
                    ConnectionStringk__BackingField = plusPortal.context.ConnectionStringk__BackingField,
                    HasParentPortalLicensek__BackingField = plusPortal.context.HasParentPortalLicensek__BackingField,
                    HasStudentPortalLincensek__BackingField = plusPortal.context.HasStudentPortalLincensek__BackingField,
                    HasTeacherPortalLicensek__BackingField = plusPortal.context.HasTeacherPortalLicensek__BackingField,
                    UserIdk__BackingField = CyteRix.cyteRix().getUserTypeInfo().UserID,
                    
                };
                
            }
            catch (Exception ex)
            {
                return new ApplicationContext();
            }
        }

        /// <summary>
        /// Asks for portal specifications for a fixed set of groups. The handler stores them in
        /// portalSpecInfo.
        /// </summary>
        public void getPermision()
        {
            AdministrativeService service = new AdministrativeService();
            // These ten group names are sent as an array in this order. Changing the list changes
            // which groups the request names.
            List<string> settings = new List<string> { "ATTENDANCE", "CLASS SUMMARY PAGE", "DEMOGRAPHICS",
                "DISCIPLINE", "PARENTS AND STUDENTS", "STUDENT SCHEDULE",
                "COURSE MEETING TIMES", "TEACHER DIRECTORY", "PARENT DIRECTORY", "STUDENT DIRECTORY" };
            // This request uses Student.getContext(), not this class's getContext(), so the role
            // and user ids come from that method.
            service.GetPortalSpecificationsByGroupAsync(Student.getContext(), settings.ToArray());

            // The handler is attached to this request's own service instance, so it handles only
            // this one call.
            service.GetPortalSpecificationsByGroupCompleted += new GetPortalSpecificationsByGroupCompletedEventHandler(downloadPortalSpecificationsByGroupCompleted);
        }

        /// <summary>
        /// If a WebException arrives, socketError is called and the result is not touched. Any
        /// other failure comes out of the try block, including an exception from reading
        /// args.Result or from the delegate calls, and the catch reports it as socketError.
        /// </summary>
        void downloadPortalSpecificationsByGroupCompleted(object sender, GetPortalSpecificationsByGroupCompletedEventArgs args)
        {
            try
            {
                // Errors that are not a WebException do not stop the handler here. It goes on to
                // read args.Result, and only a throw from that read or from later steps reaches
                // the catch.
                if (args.Error != null && args.Error is WebException)
                {
                    
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }
                
                // This replaces any earlier portalSpecInfo, so calling the method again overwrites
                // the stored specifications.
                CyteRix.cyteRix().portalSpecInfo = args.Result;
               
                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        /// <summary>
        /// The arguments are the user's APRecordID, the UserIDSpecified flag from the same user
        /// info, the contact's UserType, two false flags and the singleton's context itself. The
        /// context is not one of the getContext variants.
        /// </summary>
        public void GetCustomGroupsByHead()
        {
            
            AdministrativeService service = new AdministrativeService();
            // Three singleton properties are read here. If getUserTypeInfo() or userContactInfo is
            // null, the call throws before any request starts, and no handler reports it because
            // this method has no try.
            service.GetCustomGroupsByHeadAsync(CyteRix.cyteRix().getUserTypeInfo().APRecordID, CyteRix.cyteRix().getUserTypeInfo().UserIDSpecified, CyteRix.cyteRix().userContactInfo.UserType, false, false, CyteRix.cyteRix().context);

            service.GetCustomGroupsByHeadCompleted += new GetCustomGroupsByHeadCompletedEventHandler(downloadGetCustomGroupsByHead);
        }

        public void downloadGetCustomGroupsByHead(object sender, AdministrativeService.GetCustomGroupsByHeadCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This handler and the one for GetCustomGroupsforStudent both write
                // customGroupInfoList. Whichever request completes last determines what the field
                // holds.
                CyteRix.cyteRix().customGroupInfoList = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        /*---------------GetCustomGroupsforStudent------------------ */
        public void GetCustomGroupsforStudent()
        {
            // This try wraps the start of the request. A null student or studentInfo is therefore
            // reported through socketError instead of propagating, and no request is sent.
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetCustomGroupForStudentAsync(CyteRix.cyteRix().student.studentInfo.StudentID, true, CyteRix.cyteRix().context);

                service.GetCustomGroupForStudentCompleted += new GetCustomGroupForStudentCompletedEventHandler(downloadGetCustomGroupsForStudent);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadGetCustomGroupsForStudent(object sender, AdministrativeService.GetCustomGroupForStudentCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }


                CyteRix.cyteRix().customGroupInfoList = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        /// <summary>
        /// The APRecordID here comes from getContactUserLoginInfo(), not from getUserTypeInfo() as
        /// in the other requests.
        /// </summary>
        public void GetCustomGroupHeadsByUserIDMethod()
        {
            AdministrativeService service = new AdministrativeService();
            service.GetCustomGroupHeadsByUserIDAsync(CyteRix.cyteRix().getContactUserLoginInfo().APRecordID, true, Student.getContext());
            service.GetCustomGroupHeadsByUserIDCompleted += new GetCustomGroupHeadsByUserIDCompletedEventHandler(GetCustomGroupHeadsByUserIDCompleted);

        }

        private void GetCustomGroupHeadsByUserIDCompleted(object sender, GetCustomGroupHeadsByUserIDCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This stores the named GetCustomGroupHeadsByUserIDResult property rather than
                // Result, in the isGroupAvailable field.
                CyteRix.cyteRix().isGroupAvailable = args.GetCustomGroupHeadsByUserIDResult;
                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        /*---------------End GetCustomGroupsforStudent------------------ */

        /* ------------------------- Start Groups ------------------------- */
        public void downloadGroupSummary(int groupId)
        {
            // Each group request takes the group id and passes true as the following argument.
            // Summary, alerts, files and members go to separate customGroup fields, so they can be
            // loaded independently and in any order.
            AdministrativeService service = new AdministrativeService();
            service.GetGroupSummaryAsync(groupId, true, Student.getContext());
            service.GetGroupSummaryCompleted += new GetGroupSummaryCompletedEventHandler(downloadGetGroupSummaryCompleted);
        }

        public void downloadGetGroupSummaryCompleted(object sender, AdministrativeService.GetGroupSummaryCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This overwrites the summary of any group loaded earlier. Only the most recently
                // completed groupId is kept.
                CyteRix.cyteRix().customGroupSummaryInfo = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadGroupAlertNNotification(int groupId, bool isGroupHead)
        {
            AdministrativeService service = new AdministrativeService();
            // isGroupHead is passed between two fixed true flags, so the same group can be
            // requested as head or non-head.
            service.GetGroupAlertNNotificationAsync(groupId, true, isGroupHead, true, Student.getContext());
            service.GetGroupAlertNNotificationCompleted += new GetGroupAlertNNotificationCompletedEventHandler(downloadGetGroupAlertNNotificationCompleted);
        }

        public void downloadGetGroupAlertNNotificationCompleted(object sender, AdministrativeService.GetGroupAlertNNotificationCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This holds the alerts and notifications of the last completed request only.
                CyteRix.cyteRix().customGroupAlertNNotificationInfo = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadGroupFileNLinks(int groupId)
        {
            AdministrativeService service = new AdministrativeService();
            // The request passes null and false as its last two arguments.
            service.GetGroupFileNLinksAsync(groupId, true, Student.getContext(), null, false);
            service.GetGroupFileNLinksCompleted += new GetGroupFileNLinksCompletedEventHandler(downloadGetGroupFileNLinksCompleted);
        }

        public void downloadGetGroupFileNLinksCompleted(object sender, AdministrativeService.GetGroupFileNLinksCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This overwrites the files and links of any earlier group.
                CyteRix.cyteRix().customGroupLinkAndFilesInfo = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadGroupMembers(int groupId)
        {
            AdministrativeService service = new AdministrativeService();
            // The request passes false and true as its last two arguments.
            service.GetCustomGroupMembersByGroupAsync(groupId, true, Student.getContext(), false, true);
            service.GetCustomGroupMembersByGroupCompleted += new GetCustomGroupMembersByGroupCompletedEventHandler(downloadCustomGroupMembersByGroup);
        }

        public void downloadCustomGroupMembersByGroup(object sender, AdministrativeService.GetCustomGroupMembersByGroupCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }

                // This holds the members of the last group whose request completed.
                CyteRix.cyteRix().customGroupMemberInfo = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }
        /* ------------------------- End Groups ------------------------- */
        /* ------------------------- Start Restriction List Permissions ------------------------- */
        public void downloadRestrictionListPermissions(int studentID)
        {
            AdministrativeService service = new AdministrativeService();
            // This sends the user's APRecordID with the literal role "CONTACT", the same role
            // getContext sets, together with the studentID passed in.
            service.GetRestrictionListMemberByIdAsync(CyteRix.cyteRix().getUserTypeInfo().APRecordID, true, "CONTACT", Student.getContext(), studentID, true);
            service.GetRestrictionListMemberByIdCompleted += new GetRestrictionListMemberByIdCompletedEventHandler(downloadRestrictionListPermissionsCompleted);
        }

        void downloadRestrictionListPermissionsCompleted(object sender, AdministrativeService.GetRestrictionListMemberByIdCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    ((iCyteRixervice)serviceDelegate).socketError();
                    return;
                }


                // Each completed call replaces restrictionListInfo, so the field holds data for
                // only one student at a time.
                CyteRix.cyteRix().restrictionListInfo = args.Result;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }

        public void downloadRotationforSchedule()
        {
            AdministrativeService service = new AdministrativeService();
            service.GetScheduleRotationsBasedOnPermissionsAsync(Student.getContext());
            service.GetScheduleRotationsBasedOnPermissionsCompleted += new GetScheduleRotationsBasedOnPermissionsCompletedEventHandler(downloadScheduleRotationsBasedOnPermissionsCompleted);

        }

        /// <summary>
        /// Here the WebException check sits outside the try. downloadComplete comes after the
        /// try/catch, so it runs whenever that check passes, even after the catch has called
        /// socketError.
        /// </summary>
        private void downloadScheduleRotationsBasedOnPermissionsCompleted(object sender, GetScheduleRotationsBasedOnPermissionsCompletedEventArgs args)
        {
         
            if (args.Error != null && args.Error is WebException)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
                return;
            }
            try
            {
                // Only this assignment is guarded. An exception raised inside downloadComplete
                // would not be caught in this handler.
                CyteRix.cyteRix().ScheduleRotationinfo = args.Result;
            }
            catch (Exception ex)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
            }

            ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
        }
        /* ------------------------- End Restriction List Permissions ------------------------- */

        /* can reply call*/
        public void CanReplay(string email) {
            // This is the only request that uses this class's getContext(), which carries the
            // CONTACT role and the ids from getUserTypeInfo(), along with the given email.
            AdministrativeService service = new AdministrativeService();
            service.CanReplyAsync(getContext(), email);
            service.CanReplyCompleted += Service_CanReplyCompleted;
        }

        private void Service_CanReplyCompleted(object sender, CanReplyCompletedEventArgs args)
        {
            // The WebException check sits outside the try. Unlike the schedule handler,
            // downloadComplete is inside the try, so it is skipped when storing the result throws.
            if (args.Error != null && args.Error is WebException)
            {
                ((iCyteRixervice)serviceDelegate).socketError();
                return;
            }
            try
            {
                // This stores CanReplyResult in the singleton's CanReplay field for the most
                // recent email checked.
                CyteRix.cyteRix().CanReplay = args.CanReplyResult;

                ((iCyteRixervice)serviceDelegate).downloadComplete(tag);
            }
            catch (Exception ex)
            {
               
                ((iCyteRixervice)serviceDelegate).socketError();
            }
        }
    }
}
