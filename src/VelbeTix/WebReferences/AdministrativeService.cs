using System;
using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VelbeTix
{
    [WebServiceBinding(Name = "AdministrativeServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class AdministrativeService : SoapHttpClientProtocol
    {
        public AdministrativeService()
        {
            // The address is the string resource with "AdministrativeService.svc" appended by
            // plain concatenation, so the resource value must end with a path separator or the
            // file name is glued onto its last segment. The resource is read on every
            // construction, and Application.Context must already exist, so the proxy cannot be
            // built before the Android application object is up.
            this.Url = Android.App.Application.Context.GetString(ParentPlus_Android.Resource.String.service_url) + "AdministrativeService.svc";
        }

        private SendOrPostCallback GetEmailListOperationCompleted;

        public event GetEmailListCompletedEventHandler GetEmailListCompleted;

        /// <summary>
        /// The action URI is sent as the SOAPAction header and must match what the service binds
        /// exactly. With Wrapped and Literal, the request body is one element named after the
        /// operation with one child per parameter, named after the C# parameter. Renaming a
        /// parameter therefore changes what goes on the wire.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetEmailList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public EmailDetailsInfo GetEmailList(string category, ApplicationContext context)
        {
            // Invoke finds the operation by this string through reflection on the proxy type, so
            // it must stay equal to the method name. The array must match the method's parameters
            // in count and order. A reordering still compiles but sends each value under another
            // parameter's element name. The call blocks the calling thread until the response
            // arrives or Timeout expires, and a SOAP fault is thrown as a SoapException.
            object[] results = this.Invoke("GetEmailList", new object[] { category, context });
            return (EmailDetailsInfo)results[0];
        }

        public void GetEmailListAsync(string category, ApplicationContext context)
        {
            // This overload passes null as userState. Calls started this way cannot be told apart
            // by UserState when they overlap.
            this.GetEmailListAsync(category, context, null);
        }

        public void GetEmailListAsync(string category, ApplicationContext context, object userState)
        {
            // The callback is created on first use and then reused for every later call on this
            // instance. One delegate can serve overlapping calls because each call's result and
            // state travel in the InvokeCompletedEventArgs, not in the callback.
            if (this.GetEmailListOperationCompleted == null)
            {
                this.GetEmailListOperationCompleted = new SendOrPostCallback(this.OnGetEmailListOperationCompleted);
            }
            // InvokeAsync serializes with the metadata of the synchronous GetEmailList, so this
            // array must mirror that signature and not the async overload's. Completion is posted
            // through the SynchronizationContext captured when the call starts. A call started on
            // the UI thread therefore raises GetEmailListCompleted on the UI thread. userState
            // comes back unchanged as UserState in the event args, and CancelAsync(userState)
            // identifies the call by that same object.
            this.InvokeAsync("GetEmailList", new object[] { category, context }, this.GetEmailListOperationCompleted, userState);
        }

        private void OnGetEmailListOperationCompleted(object arg)
        {
            // With no subscriber the completion is dropped, including any Error, so a failure goes
            // unseen. Subscribe before calling the Async method.
            if (this.GetEmailListCompleted != null)
            {
                // InvokeAsync always hands its callback an InvokeCompletedEventArgs, which is why
                // this cast holds.
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Results, Error and Cancelled are passed through as they came. Readers reach the
                // payload only through Result, which throws first when the call failed or was
                // cancelled.
                this.GetEmailListCompleted(this, new GetEmailListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetEmailDetailsOperationCompleted;

        public event GetEmailDetailsCompletedEventHandler GetEmailDetailsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetEmailDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public EmailInfo GetEmailDetails(int emailId, ApplicationContext context)
        {
            // emailId has no Specified flag, so it is always written, zero included.
            object[] results = this.Invoke("GetEmailDetails", new object[] { emailId, context });
            return (EmailInfo)results[0];
        }

        public void GetEmailDetailsAsync(int emailId, ApplicationContext context)
        {
            this.GetEmailDetailsAsync(emailId, context, null);
        }

        public void GetEmailDetailsAsync(int emailId, ApplicationContext context, object userState)
        {
            if (this.GetEmailDetailsOperationCompleted == null)
            {
                this.GetEmailDetailsOperationCompleted = new SendOrPostCallback(this.OnGetEmailDetailsOperationCompleted);
            }
            this.InvokeAsync("GetEmailDetails", new object[] { emailId, context }, this.GetEmailDetailsOperationCompleted, userState);
        }

        private void OnGetEmailDetailsOperationCompleted(object arg)
        {
            if (this.GetEmailDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetEmailDetailsCompleted(this, new GetEmailDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetEmailRecipientsOperationCompleted;

        public event GetEmailRecipientsCompletedEventHandler GetEmailRecipientsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetEmailRecipients", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public EmailAddressList[] GetEmailRecipients(bool isTeacher, ApplicationContext context)
        {
            // isTeacher is sent as a plain boolean with no Specified flag, so it is always
            // written.
            object[] results = this.Invoke("GetEmailRecipients", new object[] { isTeacher, context });
            return (EmailAddressList[])results[0];
        }

        public void GetEmailRecipientsAsync(bool isTeacher, ApplicationContext context)
        {
            this.GetEmailRecipientsAsync(isTeacher, context, null);
        }

        public void GetEmailRecipientsAsync(bool isTeacher, ApplicationContext context, object userState)
        {
            if (this.GetEmailRecipientsOperationCompleted == null)
            {
                this.GetEmailRecipientsOperationCompleted = new SendOrPostCallback(this.OnGetEmailRecipientsOperationCompleted);
            }
            this.InvokeAsync("GetEmailRecipients", new object[] { isTeacher, context }, this.GetEmailRecipientsOperationCompleted, userState);
        }

        private void OnGetEmailRecipientsOperationCompleted(object arg)
        {
            if (this.GetEmailRecipientsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetEmailRecipientsCompleted(this, new GetEmailRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback SendEmailOperationCompleted;

        public event SendEmailCompletedEventHandler SendEmailCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/SendEmail", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SendEmail(EmailInfo email, EmailRecipientsInfo[] recipients, ApplicationContext context)
        {
            // email and recipients go in one request, and recipients is written as a repeated
            // element.
            object[] results = this.Invoke("SendEmail", new object[] { email, recipients, context });
            // The bool is the service's own answer. false does not raise an exception.
            return (bool)results[0];
        }

        public void SendEmailAsync(EmailInfo email, EmailRecipientsInfo[] recipients, ApplicationContext context)
        {
            this.SendEmailAsync(email, recipients, context, null);
        }

        public void SendEmailAsync(EmailInfo email, EmailRecipientsInfo[] recipients, ApplicationContext context, object userState)
        {
            if (this.SendEmailOperationCompleted == null)
            {
                this.SendEmailOperationCompleted = new SendOrPostCallback(this.OnSendEmailOperationCompleted);
            }
            this.InvokeAsync("SendEmail", new object[] { email, recipients, context }, this.SendEmailOperationCompleted, userState);
        }

        private void OnSendEmailOperationCompleted(object arg)
        {
            if (this.SendEmailCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.SendEmailCompleted(this, new SendEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback SaveEmailDraftOperationCompleted;

        public event SaveEmailDraftCompletedEventHandler SaveEmailDraftCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/SaveEmailDraft", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SaveEmailDraft(EmailInfo email, ApplicationContext context)
        {
            // The draft is sent whole, and the bool reply is the service's answer.
            object[] results = this.Invoke("SaveEmailDraft", new object[] { email, context });
            return (bool)results[0];
        }

        public void SaveEmailDraftAsync(EmailInfo email, ApplicationContext context)
        {
            this.SaveEmailDraftAsync(email, context, null);
        }

        public void SaveEmailDraftAsync(EmailInfo email, ApplicationContext context, object userState)
        {
            if (this.SaveEmailDraftOperationCompleted == null)
            {
                this.SaveEmailDraftOperationCompleted = new SendOrPostCallback(this.OnSaveEmailDraftOperationCompleted);
            }
            this.InvokeAsync("SaveEmailDraft", new object[] { email, context }, this.SaveEmailDraftOperationCompleted, userState);
        }

        private void OnSaveEmailDraftOperationCompleted(object arg)
        {
            if (this.SaveEmailDraftCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.SaveEmailDraftCompleted(this, new SaveEmailDraftCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DeleteEmailOperationCompleted;

        public event DeleteEmailCompletedEventHandler DeleteEmailCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DeleteEmail", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteEmail(int emailId, string fromPage, ApplicationContext context)
        {
            // fromPage is sent as given, next to the id.
            object[] results = this.Invoke("DeleteEmail", new object[] { emailId, fromPage, context });
            return (bool)results[0];
        }

        public void DeleteEmailAsync(int emailId, string fromPage, ApplicationContext context)
        {
            this.DeleteEmailAsync(emailId, fromPage, context, null);
        }

        public void DeleteEmailAsync(int emailId, string fromPage, ApplicationContext context, object userState)
        {
            if (this.DeleteEmailOperationCompleted == null)
            {
                this.DeleteEmailOperationCompleted = new SendOrPostCallback(this.OnDeleteEmailOperationCompleted);
            }
            this.InvokeAsync("DeleteEmail", new object[] { emailId, fromPage, context }, this.DeleteEmailOperationCompleted, userState);
        }

        private void OnDeleteEmailOperationCompleted(object arg)
        {
            if (this.DeleteEmailCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DeleteEmailCompleted(this, new DeleteEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DeleteEmailsOperationCompleted;

        public event DeleteEmailsCompletedEventHandler DeleteEmailsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DeleteEmails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteEmails(int[] emailIds, string userLoginId, string category, ApplicationContext context)
        {
            // userLoginId and category are both strings, so swapping them compiles. Every id in
            // emailIds travels in this one request.
            object[] results = this.Invoke("DeleteEmails", new object[] { emailIds, userLoginId, category, context });
            // The result is a single bool for the whole batch, with no per-id outcome.
            return (bool)results[0];
        }

        public void DeleteEmailsAsync(int[] emailIds, string userLoginId, string category, ApplicationContext context)
        {
            this.DeleteEmailsAsync(emailIds, userLoginId, category, context, null);
        }

        public void DeleteEmailsAsync(int[] emailIds, string userLoginId, string category, ApplicationContext context, object userState)
        {
            if (this.DeleteEmailsOperationCompleted == null)
            {
                this.DeleteEmailsOperationCompleted = new SendOrPostCallback(this.OnDeleteEmailsOperationCompleted);
            }
            // emailIds, userLoginId, category and context must stay in the synchronous order.
            this.InvokeAsync("DeleteEmails", new object[] { emailIds, userLoginId, category, context }, this.DeleteEmailsOperationCompleted, userState);
        }

        private void OnDeleteEmailsOperationCompleted(object arg)
        {
            if (this.DeleteEmailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DeleteEmailsCompleted(this, new DeleteEmailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetEmailUnreadCountOperationCompleted;

        public event GetEmailUnreadCountCompletedEventHandler GetEmailUnreadCountCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetEmailUnreadCount", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetEmailUnreadCount(ApplicationContext context)
        {
            // The unread count arrives as a string. Parsing it, and handling a null or non-numeric
            // value, is left to the caller.
            object[] results = this.Invoke("GetEmailUnreadCount", new object[] { context });
            return (string)results[0];
        }

        public void GetEmailUnreadCountAsync(ApplicationContext context)
        {
            this.GetEmailUnreadCountAsync(context, null);
        }

        public void GetEmailUnreadCountAsync(ApplicationContext context, object userState)
        {
            if (this.GetEmailUnreadCountOperationCompleted == null)
            {
                this.GetEmailUnreadCountOperationCompleted = new SendOrPostCallback(this.OnGetEmailUnreadCountOperationCompleted);
            }
            this.InvokeAsync("GetEmailUnreadCount", new object[] { context }, this.GetEmailUnreadCountOperationCompleted, userState);
        }

        private void OnGetEmailUnreadCountOperationCompleted(object arg)
        {
            if (this.GetEmailUnreadCountCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetEmailUnreadCountCompleted(this, new GetEmailUnreadCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetMessagesOperationCompleted;

        public event GetMessagesCompletedEventHandler GetMessagesCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetMessages", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserMessageInfo GetMessages(ApplicationContext context)
        {
            // This sends only the context and returns one UserMessageInfo.
            object[] results = this.Invoke("GetMessages", new object[] { context });
            return (UserMessageInfo)results[0];
        }

        public void GetMessagesAsync(ApplicationContext context)
        {
            this.GetMessagesAsync(context, null);
        }

        public void GetMessagesAsync(ApplicationContext context, object userState)
        {
            if (this.GetMessagesOperationCompleted == null)
            {
                this.GetMessagesOperationCompleted = new SendOrPostCallback(this.OnGetMessagesOperationCompleted);
            }
            this.InvokeAsync("GetMessages", new object[] { context }, this.GetMessagesOperationCompleted, userState);
        }

        private void OnGetMessagesOperationCompleted(object arg)
        {
            if (this.GetMessagesCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetMessagesCompleted(this, new GetMessagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetMessageDetailsOperationCompleted;

        public event GetMessageDetailsCompletedEventHandler GetMessageDetailsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetMessageDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MessageDetailsInfo GetMessageDetails(int messageId, ApplicationContext context)
        {
            // messageId is always written, zero included.
            object[] results = this.Invoke("GetMessageDetails", new object[] { messageId, context });
            return (MessageDetailsInfo)results[0];
        }

        public void GetMessageDetailsAsync(int messageId, ApplicationContext context)
        {
            this.GetMessageDetailsAsync(messageId, context, null);
        }

        public void GetMessageDetailsAsync(int messageId, ApplicationContext context, object userState)
        {
            if (this.GetMessageDetailsOperationCompleted == null)
            {
                this.GetMessageDetailsOperationCompleted = new SendOrPostCallback(this.OnGetMessageDetailsOperationCompleted);
            }
            this.InvokeAsync("GetMessageDetails", new object[] { messageId, context }, this.GetMessageDetailsOperationCompleted, userState);
        }

        private void OnGetMessageDetailsOperationCompleted(object arg)
        {
            if (this.GetMessageDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetMessageDetailsCompleted(this, new GetMessageDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetMessageRecipientsOperationCompleted;

        public event GetMessageRecipientsCompletedEventHandler GetMessageRecipientsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetMessageRecipients", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public MessageRecipientsList[] GetMessageRecipients(bool isTeacher, ApplicationContext context)
        {
            // Like GetEmailRecipients, this takes isTeacher and returns an array in a different
            // element type.
            object[] results = this.Invoke("GetMessageRecipients", new object[] { isTeacher, context });
            return (MessageRecipientsList[])results[0];
        }

        public void GetMessageRecipientsAsync(bool isTeacher, ApplicationContext context)
        {
            this.GetMessageRecipientsAsync(isTeacher, context, null);
        }

        public void GetMessageRecipientsAsync(bool isTeacher, ApplicationContext context, object userState)
        {
            if (this.GetMessageRecipientsOperationCompleted == null)
            {
                this.GetMessageRecipientsOperationCompleted = new SendOrPostCallback(this.OnGetMessageRecipientsOperationCompleted);
            }
            this.InvokeAsync("GetMessageRecipients", new object[] { isTeacher, context }, this.GetMessageRecipientsOperationCompleted, userState);
        }

        private void OnGetMessageRecipientsOperationCompleted(object arg)
        {
            if (this.GetMessageRecipientsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetMessageRecipientsCompleted(this, new GetMessageRecipientsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback AddNewMessageOperationCompleted;

        public event AddNewMessageCompletedEventHandler AddNewMessageCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/AddNewMessage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool AddNewMessage(NewMessageInfo message, ApplicationContext context)
        {
            // Returns the service's bool. Only a SOAP fault throws.
            object[] results = this.Invoke("AddNewMessage", new object[] { message, context });
            return (bool)results[0];
        }

        public void AddNewMessageAsync(NewMessageInfo message, ApplicationContext context)
        {
            this.AddNewMessageAsync(message, context, null);
        }

        public void AddNewMessageAsync(NewMessageInfo message, ApplicationContext context, object userState)
        {
            if (this.AddNewMessageOperationCompleted == null)
            {
                this.AddNewMessageOperationCompleted = new SendOrPostCallback(this.OnAddNewMessageOperationCompleted);
            }
            this.InvokeAsync("AddNewMessage", new object[] { message, context }, this.AddNewMessageOperationCompleted, userState);
        }

        private void OnAddNewMessageOperationCompleted(object arg)
        {
            if (this.AddNewMessageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.AddNewMessageCompleted(this, new AddNewMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback SendReplyMessageOperationCompleted;

        public event SendReplyMessageCompletedEventHandler SendReplyMessageCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/SendReplyMessage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool SendReplyMessage(MessageDetailsInfo message, ApplicationContext context)
        {
            // The reply is sent as a MessageDetailsInfo, the same type GetMessageDetails returns.
            object[] results = this.Invoke("SendReplyMessage", new object[] { message, context });
            return (bool)results[0];
        }

        public void SendReplyMessageAsync(MessageDetailsInfo message, ApplicationContext context)
        {
            this.SendReplyMessageAsync(message, context, null);
        }

        public void SendReplyMessageAsync(MessageDetailsInfo message, ApplicationContext context, object userState)
        {
            if (this.SendReplyMessageOperationCompleted == null)
            {
                this.SendReplyMessageOperationCompleted = new SendOrPostCallback(this.OnSendReplyMessageOperationCompleted);
            }
            this.InvokeAsync("SendReplyMessage", new object[] { message, context }, this.SendReplyMessageOperationCompleted, userState);
        }

        private void OnSendReplyMessageOperationCompleted(object arg)
        {
            if (this.SendReplyMessageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.SendReplyMessageCompleted(this, new SendReplyMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DeleteSentMessageOperationCompleted;

        public event DeleteSentMessageCompletedEventHandler DeleteSentMessageCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DeleteSentMessage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteSentMessage(int messageId, ApplicationContext context)
        {
            // Returns the service's bool for the delete.
            object[] results = this.Invoke("DeleteSentMessage", new object[] { messageId, context });
            return (bool)results[0];
        }

        public void DeleteSentMessageAsync(int messageId, ApplicationContext context)
        {
            this.DeleteSentMessageAsync(messageId, context, null);
        }

        public void DeleteSentMessageAsync(int messageId, ApplicationContext context, object userState)
        {
            if (this.DeleteSentMessageOperationCompleted == null)
            {
                this.DeleteSentMessageOperationCompleted = new SendOrPostCallback(this.OnDeleteSentMessageOperationCompleted);
            }
            this.InvokeAsync("DeleteSentMessage", new object[] { messageId, context }, this.DeleteSentMessageOperationCompleted, userState);
        }

        private void OnDeleteSentMessageOperationCompleted(object arg)
        {
            if (this.DeleteSentMessageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DeleteSentMessageCompleted(this, new DeleteSentMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DeleteReceivedMessageOperationCompleted;

        public event DeleteReceivedMessageCompletedEventHandler DeleteReceivedMessageCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DeleteReceivedMessage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool DeleteReceivedMessage(int messageId, int recipientId, int recipientTypeId, ApplicationContext context)
        {
            // messageId, recipientId and recipientTypeId are all ints. A swap compiles and goes
            // unnoticed until the service acts on the wrong record.
            object[] results = this.Invoke("DeleteReceivedMessage", new object[] { messageId, recipientId, recipientTypeId, context });
            // The service's bool reply is returned as is. false is an answer, not an error, while
            // faults still throw.
            return (bool)results[0];
        }

        public void DeleteReceivedMessageAsync(int messageId, int recipientId, int recipientTypeId, ApplicationContext context)
        {
            this.DeleteReceivedMessageAsync(messageId, recipientId, recipientTypeId, context, null);
        }

        public void DeleteReceivedMessageAsync(int messageId, int recipientId, int recipientTypeId, ApplicationContext context, object userState)
        {
            if (this.DeleteReceivedMessageOperationCompleted == null)
            {
                this.DeleteReceivedMessageOperationCompleted = new SendOrPostCallback(this.OnDeleteReceivedMessageOperationCompleted);
            }
            // The three int ids must stay in the synchronous order.
            this.InvokeAsync("DeleteReceivedMessage", new object[] { messageId, recipientId, recipientTypeId, context }, this.DeleteReceivedMessageOperationCompleted, userState);
        }

        private void OnDeleteReceivedMessageOperationCompleted(object arg)
        {
            if (this.DeleteReceivedMessageCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DeleteReceivedMessageCompleted(this, new DeleteReceivedMessageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCalendarEventsForParentOperationCompleted;

        public event GetCalendarEventsForParentCompletedEventHandler GetCalendarEventsForParentCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetCalendarEventsForParent", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CalendarEventsInfo[] GetCalendarEventsForParent(DateTime date, ApplicationContext context)
        {
            // The date is written as an xs:dateTime. Its Kind decides whether an offset, a "Z" or
            // no zone is sent, so the same clock time can mean different instants to the service.
            object[] results = this.Invoke("GetCalendarEventsForParent", new object[] { date, context });
            return (CalendarEventsInfo[])results[0];
        }

        public void GetCalendarEventsForParentAsync(DateTime date, ApplicationContext context)
        {
            this.GetCalendarEventsForParentAsync(date, context, null);
        }

        public void GetCalendarEventsForParentAsync(DateTime date, ApplicationContext context, object userState)
        {
            if (this.GetCalendarEventsForParentOperationCompleted == null)
            {
                this.GetCalendarEventsForParentOperationCompleted = new SendOrPostCallback(this.OnGetCalendarEventsForParentOperationCompleted);
            }
            this.InvokeAsync("GetCalendarEventsForParent", new object[] { date, context }, this.GetCalendarEventsForParentOperationCompleted, userState);
        }

        private void OnGetCalendarEventsForParentOperationCompleted(object arg)
        {
            if (this.GetCalendarEventsForParentCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetCalendarEventsForParentCompleted(this, new GetCalendarEventsForParentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetGroupCalendarEventsOperationCompleted;

        public event GetGroupCalendarEventsCompletedEventHandler GetGroupCalendarEventsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetGroupCalendarEvents", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public NewCalendarEventInfo[] GetGroupCalendarEvents(int groupId, ApplicationContext context)
        {
            // groupId has no Specified flag here, unlike the custom-group operations.
            object[] results = this.Invoke("GetGroupCalendarEvents", new object[] { groupId, context });
            return (NewCalendarEventInfo[])results[0];
        }

        public void GetGroupCalendarEventsAsync(int groupId, ApplicationContext context)
        {
            this.GetGroupCalendarEventsAsync(groupId, context, null);
        }

        public void GetGroupCalendarEventsAsync(int groupId, ApplicationContext context, object userState)
        {
            if (this.GetGroupCalendarEventsOperationCompleted == null)
            {
                this.GetGroupCalendarEventsOperationCompleted = new SendOrPostCallback(this.OnGetGroupCalendarEventsOperationCompleted);
            }
            this.InvokeAsync("GetGroupCalendarEvents", new object[] { groupId, context }, this.GetGroupCalendarEventsOperationCompleted, userState);
        }

        private void OnGetGroupCalendarEventsOperationCompleted(object arg)
        {
            if (this.GetGroupCalendarEventsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetGroupCalendarEventsCompleted(this, new GetGroupCalendarEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetNotificationAlertDetailsOperationCompleted;

        public event GetNotificationAlertDetailsCompletedEventHandler GetNotificationAlertDetailsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetNotificationAlertDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public InDetailInfo[] GetNotificationAlertDetails(int alertId, ApplicationContext context)
        {
            // alertId is always written.
            object[] results = this.Invoke("GetNotificationAlertDetails", new object[] { alertId, context });
            return (InDetailInfo[])results[0];
        }

        public void GetNotificationAlertDetailsAsync(int alertId, ApplicationContext context)
        {
            this.GetNotificationAlertDetailsAsync(alertId, context, null);
        }

        public void GetNotificationAlertDetailsAsync(int alertId, ApplicationContext context, object userState)
        {
            if (this.GetNotificationAlertDetailsOperationCompleted == null)
            {
                this.GetNotificationAlertDetailsOperationCompleted = new SendOrPostCallback(this.OnGetNotificationAlertDetailsOperationCompleted);
            }
            this.InvokeAsync("GetNotificationAlertDetails", new object[] { alertId, context }, this.GetNotificationAlertDetailsOperationCompleted, userState);
        }

        private void OnGetNotificationAlertDetailsOperationCompleted(object arg)
        {
            if (this.GetNotificationAlertDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetNotificationAlertDetailsCompleted(this, new GetNotificationAlertDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLinksAndFilesFoldersOperationCompleted;

        public event GetLinksAndFilesFoldersCompletedEventHandler GetLinksAndFilesFoldersCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetLinksAndFilesFolders", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public LabelAndTagsInfo[] GetLinksAndFilesFolders(ApplicationContext context)
        {
            // This sends only the context and returns the folder list.
            object[] results = this.Invoke("GetLinksAndFilesFolders", new object[] { context });
            return (LabelAndTagsInfo[])results[0];
        }

        public void GetLinksAndFilesFoldersAsync(ApplicationContext context)
        {
            this.GetLinksAndFilesFoldersAsync(context, null);
        }

        public void GetLinksAndFilesFoldersAsync(ApplicationContext context, object userState)
        {
            if (this.GetLinksAndFilesFoldersOperationCompleted == null)
            {
                this.GetLinksAndFilesFoldersOperationCompleted = new SendOrPostCallback(this.OnGetLinksAndFilesFoldersOperationCompleted);
            }
            this.InvokeAsync("GetLinksAndFilesFolders", new object[] { context }, this.GetLinksAndFilesFoldersOperationCompleted, userState);
        }

        private void OnGetLinksAndFilesFoldersOperationCompleted(object arg)
        {
            if (this.GetLinksAndFilesFoldersCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLinksAndFilesFoldersCompleted(this, new GetLinksAndFilesFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetLinksAndFilesDetailsOperationCompleted;

        public event GetLinksAndFilesDetailsCompletedEventHandler GetLinksAndFilesDetailsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetLinksAndFilesDetails", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassLinksNFiles[] GetLinksAndFilesDetails(int? folderId, ApplicationContext context)
        {
            // A null folderId is handed to the serializer as null. It is not replaced with zero.
            object[] results = this.Invoke("GetLinksAndFilesDetails", new object[] { folderId, context });
            return (SectionClassLinksNFiles[])results[0];
        }

        public void GetLinksAndFilesDetailsAsync(int? folderId, ApplicationContext context)
        {
            this.GetLinksAndFilesDetailsAsync(folderId, context, null);
        }

        public void GetLinksAndFilesDetailsAsync(int? folderId, ApplicationContext context, object userState)
        {
            if (this.GetLinksAndFilesDetailsOperationCompleted == null)
            {
                this.GetLinksAndFilesDetailsOperationCompleted = new SendOrPostCallback(this.OnGetLinksAndFilesDetailsOperationCompleted);
            }
            this.InvokeAsync("GetLinksAndFilesDetails", new object[] { folderId, context }, this.GetLinksAndFilesDetailsOperationCompleted, userState);
        }

        private void OnGetLinksAndFilesDetailsOperationCompleted(object arg)
        {
            if (this.GetLinksAndFilesDetailsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetLinksAndFilesDetailsCompleted(this, new GetLinksAndFilesDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetFileDetailsByIdOperationCompleted;

        public event GetFileDetailsByIdCompletedEventHandler GetFileDetailsByIdCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetFileDetailsById", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public SectionClassFileInfo GetFileDetailsById(int fileId, ApplicationContext context)
        {
            // fileId is always written.
            object[] results = this.Invoke("GetFileDetailsById", new object[] { fileId, context });
            return (SectionClassFileInfo)results[0];
        }

        public void GetFileDetailsByIdAsync(int fileId, ApplicationContext context)
        {
            this.GetFileDetailsByIdAsync(fileId, context, null);
        }

        public void GetFileDetailsByIdAsync(int fileId, ApplicationContext context, object userState)
        {
            if (this.GetFileDetailsByIdOperationCompleted == null)
            {
                this.GetFileDetailsByIdOperationCompleted = new SendOrPostCallback(this.OnGetFileDetailsByIdOperationCompleted);
            }
            this.InvokeAsync("GetFileDetailsById", new object[] { fileId, context }, this.GetFileDetailsByIdOperationCompleted, userState);
        }

        private void OnGetFileDetailsByIdOperationCompleted(object arg)
        {
            if (this.GetFileDetailsByIdCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetFileDetailsByIdCompleted(this, new GetFileDetailsByIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DownloadFileOperationCompleted;

        public event DownloadFileCompletedEventHandler DownloadFileCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DownloadFile", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadFile(string storageFileName, string storageFilePath, ApplicationContext context)
        {
            // storageFileName and storageFilePath are both strings and easy to swap. The whole
            // file arrives in one response and is held in memory as one byte array.
            object[] results = this.Invoke("DownloadFile", new object[] { storageFileName, storageFilePath, context });
            return (byte[])results[0];
        }

        public void DownloadFileAsync(string storageFileName, string storageFilePath, ApplicationContext context)
        {
            this.DownloadFileAsync(storageFileName, storageFilePath, context, null);
        }

        public void DownloadFileAsync(string storageFileName, string storageFilePath, ApplicationContext context, object userState)
        {
            if (this.DownloadFileOperationCompleted == null)
            {
                this.DownloadFileOperationCompleted = new SendOrPostCallback(this.OnDownloadFileOperationCompleted);
            }
            // storageFileName comes before storageFilePath, as in the synchronous method.
            this.InvokeAsync("DownloadFile", new object[] { storageFileName, storageFilePath, context }, this.DownloadFileOperationCompleted, userState);
        }

        private void OnDownloadFileOperationCompleted(object arg)
        {
            if (this.DownloadFileCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DownloadFileCompleted(this, new DownloadFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback DownloadEmailAttachmentOperationCompleted;

        public event DownloadEmailAttachmentCompletedEventHandler DownloadEmailAttachmentCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/DownloadEmailAttachment", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] DownloadEmailAttachment(string fileName, string fileDirectory, ApplicationContext context)
        {
            // fileName and fileDirectory are both strings, in this order. The attachment is
            // returned whole as one byte array.
            object[] results = this.Invoke("DownloadEmailAttachment", new object[] { fileName, fileDirectory, context });
            return (byte[])results[0];
        }

        public void DownloadEmailAttachmentAsync(string fileName, string fileDirectory, ApplicationContext context)
        {
            this.DownloadEmailAttachmentAsync(fileName, fileDirectory, context, null);
        }

        public void DownloadEmailAttachmentAsync(string fileName, string fileDirectory, ApplicationContext context, object userState)
        {
            if (this.DownloadEmailAttachmentOperationCompleted == null)
            {
                this.DownloadEmailAttachmentOperationCompleted = new SendOrPostCallback(this.OnDownloadEmailAttachmentOperationCompleted);
            }
            // fileName comes before fileDirectory, as in the synchronous method.
            this.InvokeAsync("DownloadEmailAttachment", new object[] { fileName, fileDirectory, context }, this.DownloadEmailAttachmentOperationCompleted, userState);
        }

        private void OnDownloadEmailAttachmentOperationCompleted(object arg)
        {
            if (this.DownloadEmailAttachmentCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.DownloadEmailAttachmentCompleted(this, new DownloadEmailAttachmentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetDirectoryInfoOperationCompleted;

        public event GetDirectoryInfoCompletedEventHandler GetDirectoryInfoCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetDirectoryInfo", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DirectoryPagedInfo GetDirectoryInfo(ApplicationEnumsUserType userType, bool isPaged, string searchName, int pageNumber, string sortBy, ApplicationContext context)
        {
            // Six values go out in this order: userType, isPaged, searchName, pageNumber, sortBy,
            // context. The async array below must list them identically.
            object[] results = this.Invoke("GetDirectoryInfo", new object[] { userType, isPaged, searchName, pageNumber, sortBy, context });
            return (DirectoryPagedInfo)results[0];
        }

        public void GetDirectoryInfoAsync(ApplicationEnumsUserType userType, bool isPaged, string searchName, int pageNumber, string sortBy, ApplicationContext context)
        {
            this.GetDirectoryInfoAsync(userType, isPaged, searchName, pageNumber, sortBy, context, null);
        }

        public void GetDirectoryInfoAsync(ApplicationEnumsUserType userType, bool isPaged, string searchName, int pageNumber, string sortBy, ApplicationContext context, object userState)
        {
            if (this.GetDirectoryInfoOperationCompleted == null)
            {
                this.GetDirectoryInfoOperationCompleted = new SendOrPostCallback(this.OnGetDirectoryInfoOperationCompleted);
            }
            // This is the same six-value order as the synchronous GetDirectoryInfo.
            this.InvokeAsync("GetDirectoryInfo", new object[] { userType, isPaged, searchName, pageNumber, sortBy, context }, this.GetDirectoryInfoOperationCompleted, userState);
        }

        private void OnGetDirectoryInfoOperationCompleted(object arg)
        {
            if (this.GetDirectoryInfoCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetDirectoryInfoCompleted(this, new GetDirectoryInfoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetItemDescriptionForDirectoryOperationCompleted;

        public event GetItemDescriptionForDirectoryCompletedEventHandler GetItemDescriptionForDirectoryCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetItemDescriptionForDirectory", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DirectoryFieldInfo[] GetItemDescriptionForDirectory(ApplicationEnumsUserType userType, ApplicationContext context)
        {
            // userType is sent with the context, in that order.
            object[] results = this.Invoke("GetItemDescriptionForDirectory", new object[] { userType, context });
            return (DirectoryFieldInfo[])results[0];
        }

        public void GetItemDescriptionForDirectoryAsync(ApplicationEnumsUserType userType, ApplicationContext context)
        {
            this.GetItemDescriptionForDirectoryAsync(userType, context, null);
        }

        public void GetItemDescriptionForDirectoryAsync(ApplicationEnumsUserType userType, ApplicationContext context, object userState)
        {
            if (this.GetItemDescriptionForDirectoryOperationCompleted == null)
            {
                this.GetItemDescriptionForDirectoryOperationCompleted = new SendOrPostCallback(this.OnGetItemDescriptionForDirectoryOperationCompleted);
            }
            this.InvokeAsync("GetItemDescriptionForDirectory", new object[] { userType, context }, this.GetItemDescriptionForDirectoryOperationCompleted, userState);
        }

        private void OnGetItemDescriptionForDirectoryOperationCompleted(object arg)
        {
            if (this.GetItemDescriptionForDirectoryCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetItemDescriptionForDirectoryCompleted(this, new GetItemDescriptionForDirectoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetPortalSpecificationsByGroupOperationCompleted;

        public event GetPortalSpecificationsByGroupCompletedEventHandler GetPortalSpecificationsByGroupCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetPortalSpecificationsByGroup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public PortalSpecificationInfo[] GetPortalSpecificationsByGroup(ApplicationContext context, string[] specificationGroups)
        {
            // context comes first here, before specificationGroups, which reverses the usual
            // order. The async array below must keep the same order.
            object[] results = this.Invoke("GetPortalSpecificationsByGroup", new object[] { context, specificationGroups });
            return (PortalSpecificationInfo[])results[0];
        }

        public void GetPortalSpecificationsByGroupAsync(ApplicationContext context, string[] specificationGroups)
        {
            this.GetPortalSpecificationsByGroupAsync(context, specificationGroups, null);
        }

        public void GetPortalSpecificationsByGroupAsync(ApplicationContext context, string[] specificationGroups, object userState)
        {
            if (this.GetPortalSpecificationsByGroupOperationCompleted == null)
            {
                this.GetPortalSpecificationsByGroupOperationCompleted = new SendOrPostCallback(this.OnGetPortalSpecificationsByGroupOperationCompleted);
            }
            // context comes first here, as in the synchronous method.
            this.InvokeAsync("GetPortalSpecificationsByGroup", new object[] { context, specificationGroups }, this.GetPortalSpecificationsByGroupOperationCompleted, userState);
        }

        private void OnGetPortalSpecificationsByGroupOperationCompleted(object arg)
        {
            if (this.GetPortalSpecificationsByGroupCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetPortalSpecificationsByGroupCompleted(this, new GetPortalSpecificationsByGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCustomGroupsByHeadOperationCompleted;

        public event GetCustomGroupsByHeadCompletedEventHandler GetCustomGroupsByHeadCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetCustomGroupsByHead", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupInfo[] GetCustomGroupsByHead(int userId, [XmlIgnore] bool userIdSpecified, string userType, bool includeInactive, [XmlIgnore] bool includeInactiveSpecified, ApplicationContext context)
        {
            // Each xxxSpecified argument follows the XmlSerializer "Specified" convention. It is
            // not written itself (XmlIgnore) and instead decides whether its partner value is
            // written. With userIdSpecified false the request goes out without userId, whatever
            // userId holds. The same applies to includeInactive.
            object[] results = this.Invoke("GetCustomGroupsByHead", new object[] { userId, userIdSpecified, userType, includeInactive, includeInactiveSpecified, context });
            return (CustomGroupInfo[])results[0];
        }

        public void GetCustomGroupsByHeadAsync(int userId, bool userIdSpecified, string userType, bool includeInactive, bool includeInactiveSpecified, ApplicationContext context)
        {
            this.GetCustomGroupsByHeadAsync(userId, userIdSpecified, userType, includeInactive, includeInactiveSpecified, context, null);
        }

        public void GetCustomGroupsByHeadAsync(int userId, bool userIdSpecified, string userType, bool includeInactive, bool includeInactiveSpecified, ApplicationContext context, object userState)
        {
            if (this.GetCustomGroupsByHeadOperationCompleted == null)
            {
                this.GetCustomGroupsByHeadOperationCompleted = new SendOrPostCallback(this.OnGetCustomGroupsByHeadOperationCompleted);
            }
            // This array must mirror the synchronous GetCustomGroupsByHead, flags included and in
            // the same order.
            this.InvokeAsync("GetCustomGroupsByHead", new object[] { userId, userIdSpecified, userType, includeInactive, includeInactiveSpecified, context }, this.GetCustomGroupsByHeadOperationCompleted, userState);
        }

        private void OnGetCustomGroupsByHeadOperationCompleted(object arg)
        {
            if (this.GetCustomGroupsByHeadCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetCustomGroupsByHeadCompleted(this, new GetCustomGroupsByHeadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCustomGroupForStudentOperationCompleted;

        public event GetCustomGroupForStudentCompletedEventHandler GetCustomGroupForStudentCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetCustomGroupForStudent", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupInfo[] GetCustomGroupForStudent(long studentId, [XmlIgnore] bool studentIdSpecified, ApplicationContext context)
        {
            // studentId is a long, unlike the int ids elsewhere. studentIdSpecified decides
            // whether it is written.
            object[] results = this.Invoke("GetCustomGroupForStudent", new object[] { studentId, studentIdSpecified, context });
            return (CustomGroupInfo[])results[0];
        }

        public void GetCustomGroupForStudentAsync(long studentId, bool studentIdSpecified, ApplicationContext context)
        {
            this.GetCustomGroupForStudentAsync(studentId, studentIdSpecified, context, null);
        }

        public void GetCustomGroupForStudentAsync(long studentId, bool studentIdSpecified, ApplicationContext context, object userState)
        {
            if (this.GetCustomGroupForStudentOperationCompleted == null)
            {
                this.GetCustomGroupForStudentOperationCompleted = new SendOrPostCallback(this.OnGetCustomGroupForStudentOperationCompleted);
            }
            this.InvokeAsync("GetCustomGroupForStudent", new object[] { studentId, studentIdSpecified, context }, this.GetCustomGroupForStudentOperationCompleted, userState);
        }

        private void OnGetCustomGroupForStudentOperationCompleted(object arg)
        {
            if (this.GetCustomGroupForStudentCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetCustomGroupForStudentCompleted(this, new GetCustomGroupForStudentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCustomGroupHeadsByUserIDOperationCompleted;

        public event GetCustomGroupHeadsByUserIDCompletedEventHandler GetCustomGroupHeadsByUserIDCompleted;

        /// <summary>
        /// The answer comes back through out parameters, not a return value.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetCustomGroupHeadsByUserID", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void GetCustomGroupHeadsByUserID(int userId, [XmlIgnore] bool userIdSpecified, ApplicationContext context, out bool GetCustomGroupHeadsByUserIDResult, [XmlIgnore] out bool GetCustomGroupHeadsByUserIDResultSpecified)
        {
            // Only the in parameters are listed here. The out values are not sent and come back in
            // results instead.
            object[] results = this.Invoke("GetCustomGroupHeadsByUserID", new object[] { userId, userIdSpecified, context });
            // results[0] is the operation's return value. Unboxing throws if that slot does not
            // hold a boolean.
            GetCustomGroupHeadsByUserIDResult = (bool)results[0];
            // results[1] is the Specified flag for the result. Treat
            // GetCustomGroupHeadsByUserIDResult as meaningful only when this flag is true.
            GetCustomGroupHeadsByUserIDResultSpecified = (bool)results[1];
        }

        public void GetCustomGroupHeadsByUserIDAsync(int userId, bool userIdSpecified, ApplicationContext context)
        {
            this.GetCustomGroupHeadsByUserIDAsync(userId, userIdSpecified, context, null);
        }

        public void GetCustomGroupHeadsByUserIDAsync(int userId, bool userIdSpecified, ApplicationContext context, object userState)
        {
            if (this.GetCustomGroupHeadsByUserIDOperationCompleted == null)
            {
                this.GetCustomGroupHeadsByUserIDOperationCompleted = new SendOrPostCallback(this.OnGetCustomGroupHeadsByUserIDOperationCompleted);
            }
            // Only the in parameters are sent. The out values arrive through the event args.
            this.InvokeAsync("GetCustomGroupHeadsByUserID", new object[] { userId, userIdSpecified, context }, this.GetCustomGroupHeadsByUserIDOperationCompleted, userState);
        }

        private void OnGetCustomGroupHeadsByUserIDOperationCompleted(object arg)
        {
            if (this.GetCustomGroupHeadsByUserIDCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // Only the event args expose both slots of the result, through two separate
                // properties.
                this.GetCustomGroupHeadsByUserIDCompleted(this, new GetCustomGroupHeadsByUserIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetGroupSummaryOperationCompleted;

        public event GetGroupSummaryCompletedEventHandler GetGroupSummaryCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetGroupSummary", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupSummaryInfo GetGroupSummary(int groupId, [XmlIgnore] bool groupIdSpecified, ApplicationContext context)
        {
            // groupIdSpecified decides whether groupId is written. A false flag sends the request
            // without it.
            object[] results = this.Invoke("GetGroupSummary", new object[] { groupId, groupIdSpecified, context });
            return (CustomGroupSummaryInfo)results[0];
        }

        public void GetGroupSummaryAsync(int groupId, bool groupIdSpecified, ApplicationContext context)
        {
            this.GetGroupSummaryAsync(groupId, groupIdSpecified, context, null);
        }

        public void GetGroupSummaryAsync(int groupId, bool groupIdSpecified, ApplicationContext context, object userState)
        {
            if (this.GetGroupSummaryOperationCompleted == null)
            {
                this.GetGroupSummaryOperationCompleted = new SendOrPostCallback(this.OnGetGroupSummaryOperationCompleted);
            }
            this.InvokeAsync("GetGroupSummary", new object[] { groupId, groupIdSpecified, context }, this.GetGroupSummaryOperationCompleted, userState);
        }

        private void OnGetGroupSummaryOperationCompleted(object arg)
        {
            if (this.GetGroupSummaryCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetGroupSummaryCompleted(this, new GetGroupSummaryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetGroupAlertNNotificationOperationCompleted;

        public event GetGroupAlertNNotificationCompletedEventHandler GetGroupAlertNNotificationCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetGroupAlertNNotification", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupAlertNNotificationInfo[] GetGroupAlertNNotification(int groupId, [XmlIgnore] bool groupIdSpecified, bool isGroupHead, [XmlIgnore] bool isGroupHeadSpecified, ApplicationContext context)
        {
            // Each of groupId and isGroupHead has its own Specified flag. A false flag leaves that
            // value out of the request.
            object[] results = this.Invoke("GetGroupAlertNNotification", new object[] { groupId, groupIdSpecified, isGroupHead, isGroupHeadSpecified, context });
            return (CustomGroupAlertNNotificationInfo[])results[0];
        }

        public void GetGroupAlertNNotificationAsync(int groupId, bool groupIdSpecified, bool isGroupHead, bool isGroupHeadSpecified, ApplicationContext context)
        {
            this.GetGroupAlertNNotificationAsync(groupId, groupIdSpecified, isGroupHead, isGroupHeadSpecified, context, null);
        }

        public void GetGroupAlertNNotificationAsync(int groupId, bool groupIdSpecified, bool isGroupHead, bool isGroupHeadSpecified, ApplicationContext context, object userState)
        {
            if (this.GetGroupAlertNNotificationOperationCompleted == null)
            {
                this.GetGroupAlertNNotificationOperationCompleted = new SendOrPostCallback(this.OnGetGroupAlertNNotificationOperationCompleted);
            }
            this.InvokeAsync("GetGroupAlertNNotification", new object[] { groupId, groupIdSpecified, isGroupHead, isGroupHeadSpecified, context }, this.GetGroupAlertNNotificationOperationCompleted, userState);
        }

        private void OnGetGroupAlertNNotificationOperationCompleted(object arg)
        {
            if (this.GetGroupAlertNNotificationCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetGroupAlertNNotificationCompleted(this, new GetGroupAlertNNotificationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetGroupFileNLinksOperationCompleted;

        public event GetGroupFileNLinksCompletedEventHandler GetGroupFileNLinksCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetGroupFileNLinks", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupLinkAndFilesInfo[] GetGroupFileNLinks(int groupId, [XmlIgnore] bool groupIdSpecified, ApplicationContext context, int? labelTagId, [XmlIgnore] bool labelTagIdSpecified)
        {
            // Here context sits in the middle of the list, unlike most operations. The array order
            // must follow this signature exactly. labelTagId is nullable and also has its own
            // Specified flag, which decides whether it is written at all.
            object[] results = this.Invoke("GetGroupFileNLinks", new object[] { groupId, groupIdSpecified, context, labelTagId, labelTagIdSpecified });
            return (CustomGroupLinkAndFilesInfo[])results[0];
        }

        public void GetGroupFileNLinksAsync(int groupId, bool groupIdSpecified, ApplicationContext context, int? labelTagId, bool labelTagIdSpecified)
        {
            this.GetGroupFileNLinksAsync(groupId, groupIdSpecified, context, labelTagId, labelTagIdSpecified, null);
        }

        public void GetGroupFileNLinksAsync(int groupId, bool groupIdSpecified, ApplicationContext context, int? labelTagId, bool labelTagIdSpecified, object userState)
        {
            if (this.GetGroupFileNLinksOperationCompleted == null)
            {
                this.GetGroupFileNLinksOperationCompleted = new SendOrPostCallback(this.OnGetGroupFileNLinksOperationCompleted);
            }
            // This array must follow the synchronous signature, with context third and the
            // labelTagId pair last.
            this.InvokeAsync("GetGroupFileNLinks", new object[] { groupId, groupIdSpecified, context, labelTagId, labelTagIdSpecified }, this.GetGroupFileNLinksOperationCompleted, userState);
        }

        private void OnGetGroupFileNLinksOperationCompleted(object arg)
        {
            if (this.GetGroupFileNLinksCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetGroupFileNLinksCompleted(this, new GetGroupFileNLinksCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetCustomGroupMembersByGroupOperationCompleted;

        public event GetCustomGroupMembersByGroupCompletedEventHandler GetCustomGroupMembersByGroupCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetCustomGroupMembersByGroup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public CustomGroupMemberInfo[] GetCustomGroupMembersByGroup(int groupId, [XmlIgnore] bool groupIdSpecified, ApplicationContext context, bool isGroupHead, [XmlIgnore] bool isGroupHeadSpecified)
        {
            // context is third here and isGroupHead comes after it. Keep this order in step with
            // the signature and with the async array below.
            object[] results = this.Invoke("GetCustomGroupMembersByGroup", new object[] { groupId, groupIdSpecified, context, isGroupHead, isGroupHeadSpecified });
            return (CustomGroupMemberInfo[])results[0];
        }

        public void GetCustomGroupMembersByGroupAsync(int groupId, bool groupIdSpecified, ApplicationContext context, bool isGroupHead, bool isGroupHeadSpecified)
        {
            this.GetCustomGroupMembersByGroupAsync(groupId, groupIdSpecified, context, isGroupHead, isGroupHeadSpecified, null);
        }

        public void GetCustomGroupMembersByGroupAsync(int groupId, bool groupIdSpecified, ApplicationContext context, bool isGroupHead, bool isGroupHeadSpecified, object userState)
        {
            if (this.GetCustomGroupMembersByGroupOperationCompleted == null)
            {
                this.GetCustomGroupMembersByGroupOperationCompleted = new SendOrPostCallback(this.OnGetCustomGroupMembersByGroupOperationCompleted);
            }
            // This array keeps context third, as in the synchronous method.
            this.InvokeAsync("GetCustomGroupMembersByGroup", new object[] { groupId, groupIdSpecified, context, isGroupHead, isGroupHeadSpecified }, this.GetCustomGroupMembersByGroupOperationCompleted, userState);
        }

        private void OnGetCustomGroupMembersByGroupOperationCompleted(object arg)
        {
            if (this.GetCustomGroupMembersByGroupCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetCustomGroupMembersByGroupCompleted(this, new GetCustomGroupMembersByGroupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetRestrictionListMemberByIdOperationCompleted;

        public event GetRestrictionListMemberByIdCompletedEventHandler GetRestrictionListMemberByIdCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetRestrictionListMemberById", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ReportCardAndScorePermissionInfo GetRestrictionListMemberById(int apRecordId, [XmlIgnore] bool apRecordIdSpecified, string userType, ApplicationContext context, int studentId, [XmlIgnore] bool studentIdSpecified)
        {
            // This call takes six values, with context fourth, followed by studentId and its flag.
            // apRecordId and studentId are both ints, so swapping them compiles silently.
            object[] results = this.Invoke("GetRestrictionListMemberById", new object[] { apRecordId, apRecordIdSpecified, userType, context, studentId, studentIdSpecified });
            return (ReportCardAndScorePermissionInfo)results[0];
        }

        public void GetRestrictionListMemberByIdAsync(int apRecordId, bool apRecordIdSpecified, string userType, ApplicationContext context, int studentId, bool studentIdSpecified)
        {
            this.GetRestrictionListMemberByIdAsync(apRecordId, apRecordIdSpecified, userType, context, studentId, studentIdSpecified, null);
        }

        public void GetRestrictionListMemberByIdAsync(int apRecordId, bool apRecordIdSpecified, string userType, ApplicationContext context, int studentId, bool studentIdSpecified, object userState)
        {
            if (this.GetRestrictionListMemberByIdOperationCompleted == null)
            {
                this.GetRestrictionListMemberByIdOperationCompleted = new SendOrPostCallback(this.OnGetRestrictionListMemberByIdOperationCompleted);
            }
            // This array follows the synchronous six-value order.
            this.InvokeAsync("GetRestrictionListMemberById", new object[] { apRecordId, apRecordIdSpecified, userType, context, studentId, studentIdSpecified }, this.GetRestrictionListMemberByIdOperationCompleted, userState);
        }

        private void OnGetRestrictionListMemberByIdOperationCompleted(object arg)
        {
            if (this.GetRestrictionListMemberByIdCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetRestrictionListMemberByIdCompleted(this, new GetRestrictionListMemberByIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback GetScheduleRotationsBasedOnPermissionsOperationCompleted;

        public event GetScheduleRotationsBasedOnPermissionsCompletedEventHandler GetScheduleRotationsBasedOnPermissionsCompleted;

        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/GetScheduleRotationsBasedOnPermissions", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ScheduleRotationInfo[] GetScheduleRotationsBasedOnPermissions(ApplicationContext context)
        {
            // This sends only the context.
            object[] results = this.Invoke("GetScheduleRotationsBasedOnPermissions", new object[] { context });
            return (ScheduleRotationInfo[])results[0];
        }

        public void GetScheduleRotationsBasedOnPermissionsAsync(ApplicationContext context)
        {
            this.GetScheduleRotationsBasedOnPermissionsAsync(context, null);
        }

        public void GetScheduleRotationsBasedOnPermissionsAsync(ApplicationContext context, object userState)
        {
            if (this.GetScheduleRotationsBasedOnPermissionsOperationCompleted == null)
            {
                this.GetScheduleRotationsBasedOnPermissionsOperationCompleted = new SendOrPostCallback(this.OnGetScheduleRotationsBasedOnPermissionsOperationCompleted);
            }
            this.InvokeAsync("GetScheduleRotationsBasedOnPermissions", new object[] { context }, this.GetScheduleRotationsBasedOnPermissionsOperationCompleted, userState);
        }

        private void OnGetScheduleRotationsBasedOnPermissionsOperationCompleted(object arg)
        {
            if (this.GetScheduleRotationsBasedOnPermissionsCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.GetScheduleRotationsBasedOnPermissionsCompleted(this, new GetScheduleRotationsBasedOnPermissionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        private SendOrPostCallback CanReplyOperationCompleted;

        public event CanReplyCompletedEventHandler CanReplyCompleted;

        /// <summary>
        /// The answer comes back through out parameters, not a return value.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AdministrativeService/CanReply", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void CanReply(ApplicationContext context, string emailAddress, out bool CanReplyResult, [XmlIgnore] out bool CanReplyResultSpecified)
        {
            // Only context and emailAddress are sent. CanReplyResult and its flag are filled from
            // the response.
            object[] results = this.Invoke("CanReply", new object[] { context, emailAddress });
            // results[0] is the answer, and it is meaningful only when results[1] is true.
            CanReplyResult = (bool)results[0];
            // This is the Specified flag for CanReplyResult. Unboxing throws if the slot does not
            // hold a boolean.
            CanReplyResultSpecified = (bool)results[1];
        }

        public void CanReplyAsync(ApplicationContext context, string emailAddress)
        {
            this.CanReplyAsync(context, emailAddress, null);
        }

        public void CanReplyAsync(ApplicationContext context, string emailAddress, object userState)
        {
            if (this.CanReplyOperationCompleted == null)
            {
                this.CanReplyOperationCompleted = new SendOrPostCallback(this.OnCanReplyOperationCompleted);
            }
            // Only context and emailAddress are sent. The answer arrives through the event args.
            this.InvokeAsync("CanReply", new object[] { context, emailAddress }, this.CanReplyOperationCompleted, userState);
        }

        private void OnCanReplyOperationCompleted(object arg)
        {
            if (this.CanReplyCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                // The event args expose the answer and its Specified flag as two properties.
                this.CanReplyCompleted(this, new CanReplyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public partial class GetCustomGroupsByHeadCompletedEventArgs : AsyncCompletedEventArgs
        {
            /// <summary>
            /// This is the raw output array from the invoke. Index 0 holds the operation's return
            /// value.
            /// </summary>
            private object[] results;

            /// <summary>
            /// Internal, so only code in this assembly constructs it; here that is
            /// OnGetCustomGroupsByHeadOperationCompleted.
            /// </summary>
            internal GetCustomGroupsByHeadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupInfo[] Result
            {
                get
                {
                    // RaiseExceptionIfNecessary throws a TargetInvocationException wrapping Error
                    // when the call failed, or an InvalidOperationException when it was cancelled.
                    // Handlers must check e.Error and e.Cancelled before reading Result. This way
                    // results[0] is only read for a call that completed.
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupInfo[])this.results[0];
                }
            }
        }

        public partial class GetCustomGroupForStudentCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal GetCustomGroupForStudentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupInfo[] Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupInfo[])this.results[0];
                }
            }
        }

        public partial class GetGroupSummaryCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            /// <summary>
            /// Internal, so only OnGetGroupSummaryOperationCompleted creates it.
            /// </summary>
            internal GetGroupSummaryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupSummaryInfo Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupSummaryInfo)this.results[0];
                }
            }
        }

        public partial class GetGroupAlertNNotificationCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal GetGroupAlertNNotificationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupAlertNNotificationInfo[] Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupAlertNNotificationInfo[])this.results[0];
                }
            }
        }

        public partial class GetGroupFileNLinksCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal GetGroupFileNLinksCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupLinkAndFilesInfo[] Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupLinkAndFilesInfo[])this.results[0];
                }
            }
        }

        public partial class GetCustomGroupMembersByGroupCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            internal GetCustomGroupMembersByGroupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public CustomGroupMemberInfo[] Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (CustomGroupMemberInfo[])this.results[0];
                }
            }
        }

        public partial class GetRestrictionListMemberByIdCompletedEventArgs : AsyncCompletedEventArgs
        {
            private object[] results;

            /// <summary>
            /// Internal, so only OnGetRestrictionListMemberByIdOperationCompleted creates it.
            /// </summary>
            internal GetRestrictionListMemberByIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
            {
                this.results = results;
            }

            public ReportCardAndScorePermissionInfo Result
            {
                get
                {
                    this.RaiseExceptionIfNecessary();
                    return (ReportCardAndScorePermissionInfo)this.results[0];
                }
            }
        }
    }

    /// <summary>
    /// This handler's event args live at namespace level, not inside AdministrativeService.
    /// </summary>
    public delegate void GetPortalSpecificationsByGroupCompletedEventHandler(object sender, GetPortalSpecificationsByGroupCompletedEventArgs e);

    /// <summary>
    /// These handlers name the nested event-args types with the AdministrativeService prefix, while
    /// the others use namespace-level types. Moving a nested class out, or one in, means updating
    /// its delegate here.
    /// </summary>
    public delegate void GetCustomGroupsByHeadCompletedEventHandler(object sender, AdministrativeService.GetCustomGroupsByHeadCompletedEventArgs e);

    public delegate void GetCustomGroupForStudentCompletedEventHandler(object sender, AdministrativeService.GetCustomGroupForStudentCompletedEventArgs e);

    public delegate void GetCustomGroupHeadsByUserIDCompletedEventHandler(object sender, GetCustomGroupHeadsByUserIDCompletedEventArgs e);

    public delegate void GetGroupSummaryCompletedEventHandler(object sender, AdministrativeService.GetGroupSummaryCompletedEventArgs e);

    public delegate void GetGroupAlertNNotificationCompletedEventHandler(object sender, AdministrativeService.GetGroupAlertNNotificationCompletedEventArgs e);

    public delegate void GetGroupFileNLinksCompletedEventHandler(object sender, AdministrativeService.GetGroupFileNLinksCompletedEventArgs e);

    public delegate void GetCustomGroupMembersByGroupCompletedEventHandler(object sender, AdministrativeService.GetCustomGroupMembersByGroupCompletedEventArgs e);

    public delegate void GetRestrictionListMemberByIdCompletedEventHandler(object sender, AdministrativeService.GetRestrictionListMemberByIdCompletedEventArgs e);

    public delegate void GetScheduleRotationsBasedOnPermissionsCompletedEventHandler(object sender, GetScheduleRotationsBasedOnPermissionsCompletedEventArgs e);

    public delegate void CanReplyCompletedEventHandler(object sender, CanReplyCompletedEventArgs e);

    public partial class GetPortalSpecificationsByGroupCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetPortalSpecificationsByGroupCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PortalSpecificationInfo[] Result
        {
            get
            {
                // This throws for a failed or cancelled call before slot 0 is read.
                this.RaiseExceptionIfNecessary();
                return (PortalSpecificationInfo[])this.results[0];
            }
        }
    }

    public partial class GetCustomGroupHeadsByUserIDCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// Internal, so only OnGetCustomGroupHeadsByUserIDOperationCompleted creates it.
        /// </summary>
        internal GetCustomGroupHeadsByUserIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// This is the operation's return value, read from slot 0 of the response after the error
        /// check. Use it only when GetCustomGroupHeadsByUserIDResultSpecified is true.
        /// </summary>
        public bool GetCustomGroupHeadsByUserIDResult
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }

        /// <summary>
        /// This flag comes from slot 1 of the response. It says whether the service actually
        /// supplied GetCustomGroupHeadsByUserIDResult.
        /// </summary>
        public bool GetCustomGroupHeadsByUserIDResultSpecified
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[1];
            }
        }
    }

    public partial class GetScheduleRotationsBasedOnPermissionsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetScheduleRotationsBasedOnPermissionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ScheduleRotationInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (ScheduleRotationInfo[])this.results[0];
            }
        }
    }

    public partial class CanReplyCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// Internal, so only OnCanReplyOperationCompleted creates it.
        /// </summary>
        internal CanReplyCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <summary>
        /// This is the reply permission, read from slot 0 after the error check. It is meaningful
        /// only when CanReplyResultSpecified is true.
        /// </summary>
        public bool CanReplyResult
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }

        /// <summary>
        /// This flag comes from slot 1 of the response and tells whether CanReplyResult was
        /// supplied.
        /// </summary>
        public bool CanReplyResultSpecified
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[1];
            }
        }
    }

    public delegate void GetEmailListCompletedEventHandler(object sender, GetEmailListCompletedEventArgs e);

    public partial class GetEmailListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// Internal, so only OnGetEmailListOperationCompleted creates it.
        /// </summary>
        internal GetEmailListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EmailDetailsInfo Result
        {
            get
            {
                // This throws for a failed or cancelled call before slot 0 is read.
                this.RaiseExceptionIfNecessary();
                return (EmailDetailsInfo)this.results[0];
            }
        }
    }

    public delegate void GetEmailDetailsCompletedEventHandler(object sender, GetEmailDetailsCompletedEventArgs e);

    public partial class GetEmailDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetEmailDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EmailInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (EmailInfo)this.results[0];
            }
        }
    }

    public delegate void GetEmailRecipientsCompletedEventHandler(object sender, GetEmailRecipientsCompletedEventArgs e);

    public partial class GetEmailRecipientsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetEmailRecipientsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public EmailAddressList[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (EmailAddressList[])this.results[0];
            }
        }
    }

    public delegate void SendEmailCompletedEventHandler(object sender, SendEmailCompletedEventArgs e);

    public partial class SendEmailCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SendEmailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                // RaiseExceptionIfNecessary runs first, so a failed or cancelled send throws here
                // instead of reading false.
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }

    public delegate void SaveEmailDraftCompletedEventHandler(object sender, SaveEmailDraftCompletedEventArgs e);

    public partial class SaveEmailDraftCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SaveEmailDraftCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }

    public delegate void DeleteEmailCompletedEventHandler(object sender, DeleteEmailCompletedEventArgs e);

    public partial class DeleteEmailCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeleteEmailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // RaiseExceptionIfNecessary runs first, so a failed call does not look like a
                // false reply.
                return (bool)this.results[0];
            }
        }
    }

    public delegate void DeleteEmailsCompletedEventHandler(object sender, DeleteEmailsCompletedEventArgs e);

    public partial class DeleteEmailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeleteEmailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // The bool covers the whole batch. The error check runs first.
                return (bool)this.results[0];
            }
        }
    }

    public delegate void GetEmailUnreadCountCompletedEventHandler(object sender, GetEmailUnreadCountCompletedEventArgs e);

    public partial class GetEmailUnreadCountCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetEmailUnreadCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                // After the error check the count comes back as the string the service sent.
                // Parsing it stays with the caller.
                this.RaiseExceptionIfNecessary();
                return (string)this.results[0];
            }
        }
    }

    public delegate void GetMessagesCompletedEventHandler(object sender, GetMessagesCompletedEventArgs e);

    public partial class GetMessagesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetMessagesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public UserMessageInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (UserMessageInfo)this.results[0];
            }
        }
    }

    public delegate void GetMessageDetailsCompletedEventHandler(object sender, GetMessageDetailsCompletedEventArgs e);

    public partial class GetMessageDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetMessageDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MessageDetailsInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (MessageDetailsInfo)this.results[0];
            }
        }
    }

    public delegate void GetMessageRecipientsCompletedEventHandler(object sender, GetMessageRecipientsCompletedEventArgs e);

    public partial class GetMessageRecipientsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetMessageRecipientsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public MessageRecipientsList[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (MessageRecipientsList[])this.results[0];
            }
        }
    }

    public delegate void SendReplyMessageCompletedEventHandler(object sender, SendReplyMessageCompletedEventArgs e);

    public partial class SendReplyMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SendReplyMessageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }

    public delegate void DeleteSentMessageCompletedEventHandler(object sender, DeleteSentMessageCompletedEventArgs e);

    public partial class DeleteSentMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeleteSentMessageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (bool)this.results[0];
            }
        }
    }

    public delegate void DeleteReceivedMessageCompletedEventHandler(object sender, DeleteReceivedMessageCompletedEventArgs e);

    public partial class DeleteReceivedMessageCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DeleteReceivedMessageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public bool Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                // RaiseExceptionIfNecessary runs first, so a failed call does not look like a
                // false reply.
                return (bool)this.results[0];
            }
        }
    }

    public delegate void GetCalendarEventsForParentCompletedEventHandler(object sender, GetCalendarEventsForParentCompletedEventArgs e);

    public partial class GetCalendarEventsForParentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetCalendarEventsForParentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public CalendarEventsInfo[] Result
        {
            get
            {
                // This throws for a failed or cancelled call before slot 0 is read.
                this.RaiseExceptionIfNecessary();
                return (CalendarEventsInfo[])this.results[0];
            }
        }
    }

    public delegate void GetGroupCalendarEventsCompletedEventHandler(object sender, GetGroupCalendarEventsCompletedEventArgs e);

    public partial class GetGroupCalendarEventsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetGroupCalendarEventsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public NewCalendarEventInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (NewCalendarEventInfo[])this.results[0];
            }
        }
    }

    public delegate void GetNotificationAlertDetailsCompletedEventHandler(object sender, GetNotificationAlertDetailsCompletedEventArgs e);

    public partial class GetNotificationAlertDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetNotificationAlertDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public InDetailInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (InDetailInfo[])this.results[0];
            }
        }
    }

    public delegate void GetLinksAndFilesFoldersCompletedEventHandler(object sender, GetLinksAndFilesFoldersCompletedEventArgs e);

    public partial class GetLinksAndFilesFoldersCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLinksAndFilesFoldersCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public LabelAndTagsInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (LabelAndTagsInfo[])this.results[0];
            }
        }
    }

    public delegate void GetLinksAndFilesDetailsCompletedEventHandler(object sender, GetLinksAndFilesDetailsCompletedEventArgs e);

    public partial class GetLinksAndFilesDetailsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetLinksAndFilesDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassLinksNFiles[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SectionClassLinksNFiles[])this.results[0];
            }
        }
    }

    public delegate void GetFileDetailsByIdCompletedEventHandler(object sender, GetFileDetailsByIdCompletedEventArgs e);

    public partial class GetFileDetailsByIdCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetFileDetailsByIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SectionClassFileInfo Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SectionClassFileInfo)this.results[0];
            }
        }
    }

    public delegate void DownloadFileCompletedEventHandler(object sender, DownloadFileCompletedEventArgs e);

    public partial class DownloadFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownloadFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                // The downloaded file is returned as one array once the error check passes.
                this.RaiseExceptionIfNecessary();
                return (byte[])this.results[0];
            }
        }
    }

    public delegate void DownloadEmailAttachmentCompletedEventHandler(object sender, DownloadEmailAttachmentCompletedEventArgs e);

    public partial class DownloadEmailAttachmentCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal DownloadEmailAttachmentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                // The attachment is returned as one array once the error check passes.
                this.RaiseExceptionIfNecessary();
                return (byte[])this.results[0];
            }
        }
    }

    public delegate void GetDirectoryInfoCompletedEventHandler(object sender, GetDirectoryInfoCompletedEventArgs e);

    public partial class GetDirectoryInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetDirectoryInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DirectoryPagedInfo Result
        {
            get
            {
                // This throws for a failed or cancelled call before slot 0 is read.
                this.RaiseExceptionIfNecessary();
                return (DirectoryPagedInfo)this.results[0];
            }
        }
    }

    public delegate void GetItemDescriptionForDirectoryCompletedEventHandler(object sender, GetItemDescriptionForDirectoryCompletedEventArgs e);

    public partial class GetItemDescriptionForDirectoryCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal GetItemDescriptionForDirectoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public DirectoryFieldInfo[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (DirectoryFieldInfo[])this.results[0];
            }
        }
    }
}
