/*
 * Wraps the AdministrativeService calls for e-mail, messages, calendar events and alert details in
 * one callback pattern. Each public method creates a fresh AdministrativeService, starts the
 * asynchronous call with GradeBook.getContext() and attaches its Completed handler. Each handler
 * reports a WebException as socketError. Most handlers report a null or false result as error, and
 * otherwise store the result on the CyteRix singleton and call downloadComplete with the tag given
 * at construction. An exception thrown while starting a call or inside a handler also ends in
 * socketError.
 */
using System;
using System.Net;

namespace VelbeTix
{
    /// <summary>
    /// E-mail, messages, calendar events and alert details, through AdministrativeService. Each
    /// call stores its result on the CyteRix singleton and reports to serviceDelegate.
    /// </summary>
    public class CommunicationService : CyteRixervice
    {
        /// <summary>
        /// The tag is handed back unchanged in every downloadComplete, so all requests of one
        /// instance report under the same tag.
        /// </summary>
        public CommunicationService(ServiceTag tag, object serviceDelegate) : base(tag, serviceDelegate)
        {
        }

        /* ------------------------- E-mail ------------------------- */
        public void downloadEmailsInfoList(string category)
        {
            // A failure to build the service or start the call is reported as socketError; no
            // Completed handler is attached in that case.
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetEmailListAsync(category, GradeBook.getContext());
                // The handler is attached to this one service object, which serves no other call.
                service.GetEmailListCompleted += downloadEmailsInfoListCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// For example, a refused connection arrives as a WebException and becomes socketError,
        /// while a null result becomes error.
        /// </summary>
        private void downloadEmailsInfoListCompleted(object sender, GetEmailListCompletedEventArgs args)
        {
            try
            {
                // Network failures are checked first, before Result is read; other kinds of error
                // fall through to the result checks.
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A null list leaves EmailDetailInfo as it was and reports error.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Replaces whatever list an earlier call stored.
                CyteRix.cyteRix().EmailDetailInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by the delegate's own downloadComplete,
                // which are then reported as socketError.
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// A missing e-mail comes back as null and is stored as null: the detail screen shows
        /// "No E-Mail Found." for it.
        /// </summary>
        public void downloadEmailDetails(int emailId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetEmailDetailsAsync(emailId, GradeBook.getContext());
                // A fresh service per call means handlers never stack up across repeated calls.
                service.GetEmailDetailsCompleted += downloadEmailDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// Apart from a WebException or an exception while storing, Result is stored whatever it
        /// holds.
        /// </summary>
        private void downloadEmailDetailsCompleted(object sender, GetEmailDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // There is no null check here, unlike the list call, so a null result is stored
                // and reported as complete.
                CyteRix.cyteRix().EmailsInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// isTeacher true asks for the staff (teacher) addresses, false for the administrators.
        /// </summary>
        public void downloadEmailRecipients(bool isTeacher)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetEmailRecipientsAsync(isTeacher, GradeBook.getContext());
                service.GetEmailRecipientsCompleted += downloadEmailRecipientsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadEmailRecipientsCompleted(object sender, GetEmailRecipientsCompletedEventArgs args)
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
                // Staff and administrator addresses land in the same field, so the latest call
                // overwrites the other.
                CyteRix.cyteRix().EmailAddresses = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void sendEmail(EmailInfo email, EmailRecipientsInfo[] recipients)
        {
            try
            {
                // The e-mail and its recipients go out together in one request.
                AdministrativeService service = new AdministrativeService();
                service.SendEmailAsync(email, recipients, GradeBook.getContext());
                service.SendEmailCompleted += sendEmailCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void sendEmailCompleted(object sender, SendEmailCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // The boolean answer decides: false reports error, and nothing is stored.
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                // Nothing is stored for a sent e-mail; downloadComplete alone signals success.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void saveEmailAsDraft(EmailInfo email)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.SaveEmailDraftAsync(email, GradeBook.getContext());
                service.SaveEmailDraftCompleted += saveEmailAsDraftCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void saveEmailAsDraftCompleted(object sender, SaveEmailDraftCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Same rule as sending: only a true answer counts as saved.
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                // Nothing is stored for a saved draft; downloadComplete alone signals it.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// fromPage is the detail screen the delete came from ("detail" for the inbox,
        /// "detail_sent" for sent mail), which tells the server which copy to remove.
        /// </summary>
        public void deleteSingleMail(int emailId, string fromPage)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                // fromPage is sent as given; the server interprets it.
                service.DeleteEmailAsync(emailId, fromPage, GradeBook.getContext());
                service.DeleteEmailCompleted += deleteSingleMailCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void deleteSingleMailCompleted(object sender, DeleteEmailCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Stored before the check, so isEmailDeleted is false after a refused delete
                // rather than left over from an earlier one.
                CyteRix.cyteRix().isEmailDeleted = args.Result;
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                // Reached only when the server confirmed the delete.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// category is "Inbox", "Sent" or "Draft", the folder the selected e-mails are in.
        /// </summary>
        public void deleteAllSelectedMails(int[] emailIds, string userLoginId, string category)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                // All ids go in one request, along with the user login id and the folder name.
                service.DeleteEmailsAsync(emailIds, userLoginId, category, GradeBook.getContext());
                service.DeleteEmailsCompleted += deleteAllSelectedMailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void deleteAllSelectedMailsCompleted(object sender, DeleteEmailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Same order as the single delete: isBulkEmailsDeleted records this answer,
                // whether true or false.
                CyteRix.cyteRix().isBulkEmailsDeleted = args.Result;
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void GetEmailUnreadCount()
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetEmailUnreadCountAsync(GradeBook.getContext());
                service.GetEmailUnreadCountCompleted += GetEmailUnreadCountCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void GetEmailUnreadCountCompleted(object sender, GetEmailUnreadCountCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A null count reports error and keeps the earlier unreadEmailCount.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Replaces the count stored by any earlier call.
                CyteRix.cyteRix().unreadEmailCount = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /* ------------------------- Messages ------------------------- */
        public void downloadMessagesList()
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                // Lists messages with no filter argument, unlike the e-mail list.
                service.GetMessagesAsync(GradeBook.getContext());
                service.GetMessagesCompleted += downloadMessagesListCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadMessagesListCompleted(object sender, GetMessagesCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A null list leaves UserMessagesInfo unchanged and reports error.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().UserMessagesInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void downloadMessageDetails(int messageId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetMessageDetailsAsync(messageId, GradeBook.getContext());
                service.GetMessageDetailsCompleted += downloadMessageDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadMessageDetailsCompleted(object sender, GetMessageDetailsCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A null detail leaves the MessagesDetailsInfo of any earlier message in place and
                // reports error.
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                CyteRix.cyteRix().MessagesDetailsInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// isTeacher true asks for the staff recipients, false for the administrators.
        /// </summary>
        public void downloadMessagesRecipients(bool isTeacher)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetMessageRecipientsAsync(isTeacher, GradeBook.getContext());
                service.GetMessageRecipientsCompleted += downloadMessagesRecipientsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadMessagesRecipientsCompleted(object sender, GetMessageRecipientsCompletedEventArgs args)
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
                // Staff and administrator recipients share MsgRecipientsList, so the latest call
                // overwrites the other.
                CyteRix.cyteRix().MsgRecipientsList = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void sendNewMessage(NewMessageInfo message)
        {
            try
            {
                // The message is sent as given; nothing on it is checked here.
                AdministrativeService service = new AdministrativeService();
                service.AddNewMessageAsync(message, GradeBook.getContext());
                service.AddNewMessageCompleted += sendNewMessageCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void sendNewMessageCompleted(object sender, AddNewMessageCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Only a true answer counts as sent, and nothing is stored for a new message.
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void sendReplyMessage(MessageDetailsInfo message)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                // The reply is sent as the whole MessageDetailsInfo object.
                service.SendReplyMessageAsync(message, GradeBook.getContext());
                service.SendReplyMessageCompleted += sendReplyMessageCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void sendReplyMessageCompleted(object sender, SendReplyMessageCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // A reply reports complete only on a true answer.
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void deleteSentMessage(int messageId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.DeleteSentMessageAsync(messageId, GradeBook.getContext());
                service.DeleteSentMessageCompleted += deleteSentMessageCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void deleteSentMessageCompleted(object sender, DeleteSentMessageCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // isSentMsgDeleted takes this answer before the check, so it is false after a
                // refused delete.
                CyteRix.cyteRix().isSentMsgDeleted = args.Result;
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                // Reached only after a confirmed delete.
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void deleteReceivedMessage(int messageId, int recipientId, int recipientTypeId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.DeleteReceivedMessageAsync(messageId, recipientId, recipientTypeId, GradeBook.getContext());
                service.DeleteReceivedMessageCompleted += deleteReceivedMessageCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void deleteReceivedMessageCompleted(object sender, DeleteReceivedMessageCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    serviceDelegate.socketError();
                    return;
                }
                // Recorded before the check, as with sent messages, so isRecvdMsgDeleted reflects
                // this answer.
                CyteRix.cyteRix().isRecvdMsgDeleted = args.Result;
                if (!args.Result)
                {
                    serviceDelegate.error();
                    return;
                }
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /* ------------------------- Calendar and alerts ------------------------- */
        /// <summary>
        /// The school calendar around the given date; the screen filters it by day.
        /// </summary>
        public void downloadClanedarEventsForParent(DateTime date)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                // The date is passed as given; which events come back is up to the server.
                service.GetCalendarEventsForParentAsync(date, GradeBook.getContext());
                service.GetCalendarEventsForParentCompleted += downloadClanedarEventsForParentCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadClanedarEventsForParentCompleted(object sender, GetCalendarEventsForParentCompletedEventArgs args)
        {
            try
            {
                if (args.Error != null && args.Error is WebException)
                {
                    // A timeout or lost connection reports socketError, and the stored calendar
                    // stays as it was.
                    serviceDelegate.socketError();
                    return;
                }
                if (args.Result == null)
                {
                    serviceDelegate.error();
                    return;
                }
                // Replaces calendarEvents; a null result keeps the previous events and reports
                // error instead.
                CyteRix.cyteRix().calendarEvents = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        public void downloadGroupCalendarEvents(int groupId)
        {
            try
            {
                // groupId is passed on unchanged; group and school calendars use separate
                // requests.
                AdministrativeService service = new AdministrativeService();
                service.GetGroupCalendarEventsAsync(groupId, GradeBook.getContext());
                service.GetGroupCalendarEventsCompleted += downloadGroupCalendarEventsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadGroupCalendarEventsCompleted(object sender, GetGroupCalendarEventsCompletedEventArgs args)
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
                // Group events go to calendarEventInfo, a different field from the school
                // calendar's calendarEvents, so neither overwrites the other.
                CyteRix.cyteRix().calendarEventInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        /// <summary>
        /// The detail rows (title/description pairs, links) of one announcement or alert.
        /// </summary>
        public void downloadNotificationAlertDetails(int alertId)
        {
            try
            {
                AdministrativeService service = new AdministrativeService();
                service.GetNotificationAlertDetailsAsync(alertId, GradeBook.getContext());
                // alertId picks a single announcement or alert, and its rows come back as one
                // result.
                service.GetNotificationAlertDetailsCompleted += downloadNotificationAlertDetailsCompleted;
            }
            catch (Exception ex)
            {
                serviceDelegate.socketError();
            }
        }

        private void downloadNotificationAlertDetailsCompleted(object sender, GetNotificationAlertDetailsCompletedEventArgs args)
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
                    // A null result reports error and leaves the previous detail rows on student
                    // in place.
                    serviceDelegate.error();
                    return;
                }
                // Stored on the student object of the singleton rather than on the singleton
                // itself.
                CyteRix.cyteRix().student.NotificationAlertDetailInfo = args.Result;
                serviceDelegate.downloadComplete(tag);
            }
            catch (Exception ex)
            {
                // Any exception, including a null student object, ends here as socketError.
                serviceDelegate.socketError();
            }
        }
    }
}
