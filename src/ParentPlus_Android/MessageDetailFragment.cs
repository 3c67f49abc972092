/*
 * Shows one message. The message id comes in through constructor arguments. OnCreateView wires the
 * buttons and asks CommunicationService for the detail. The service reports back through
 * downloadComplete, error or socketError on this fragment as its iCyteRixervice. downloadComplete
 * dispatches on the ServiceTag, so one callback serves the detail download, both delete requests
 * and the reply check. The message content is read from shared state on
 * CyteRix.cyteRix().MessagesDetailsInfo rather than passed in. The received/sent choice comes from
 * the "isRecieved" and "isRecievedSpecied" flags in the "AppData" preferences. Leaving the screen
 * starts MessageActivity after writing a "frompage" preference, or calls reusables.navigate when
 * going home.
 */
using System;
using System.Globalization;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Webkit;

using VelbeTix;


namespace ParentPlus_Android
{
    public class MessageDetailFragment : Android.Support.V4.App.Fragment, iCyteRixervice
    {
        /// <summary>
        /// Id of the message to show and delete. It is set by the constructor and read again from
        /// Arguments in OnCreate.
        /// </summary>
        int msgId;
        string fromPage;

        TextView message_Subject;
        TextView message_Date;
        TextView message_To;
        TextView message_From;

        /// <summary>
        /// Renders the message body as HTML in Databinding.
        /// </summary>
        WebView message_Content;

        LinearLayout back_Layout;
        LinearLayout delete_Layout;
        LinearLayout reply_Layout;

        ISharedPreferences preference;
        /// <summary>
        /// Shown while a request is pending. It is hidden again by Databinding, downloadComplete,
        /// error, socketError, or when Common.isReachable() is false.
        /// </summary>
        LinearLayout progressBar;

        /// <summary>
        /// Both flags come from preferences written when a message is tapped in the list. Only when
        /// both are true is the message treated as received: Reply is then shown and Delete goes to
        /// deleteRecvdMessages.
        /// </summary>
        bool isRecievedSpecied;
        bool isRecieved;

        public MessageDetailFragment()
        {
        }

        /// <summary>
        /// Values are kept in fields and in fragment arguments, so a fragment recreated by the
        /// system through its default constructor restores them in OnCreate.
        /// </summary>
        public MessageDetailFragment(int _msgId, string _fromPage)
        {
            msgId = _msgId;
            fromPage = _fromPage;
            Android.OS.Bundle args = new Android.OS.Bundle();
            args.PutInt("msgId", _msgId);
            args.PutString("fromPage", _fromPage);
            Arguments = args;
        }

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Arguments is null when the fragment was built with the default constructor and never
            // given a bundle; msgId then stays 0 and fromPage null.
            if (Arguments != null)
            {
                msgId = Arguments.GetInt("msgId");
                fromPage = Arguments.GetString("fromPage");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // attachToRoot is false, so the fragment manager, not the inflater, adds the view to
            // container.
            View view = inflater.Inflate(Resource.Layout.fragment_messagedetail, container, false);

            try
            {
                message_Subject = (TextView)view.FindViewById(Resource.Id.detail_subject);
                message_Date = (TextView)view.FindViewById(Resource.Id.detail_date);
                message_To = (TextView)view.FindViewById(Resource.Id.detail_sendTo);
                message_From = (TextView)view.FindViewById(Resource.Id.detail_sendfrom);

                message_Content = (WebView)view.FindViewById(Resource.Id.detail_body);

                back_Layout = (LinearLayout)view.FindViewById(Resource.Id.send_message);
                delete_Layout = (LinearLayout)view.FindViewById(Resource.Id.delete_message);
                reply_Layout = (LinearLayout)view.FindViewById(Resource.Id.reply_message);

                progressBar = (LinearLayout)view.FindViewById(Resource.Id.savingProgressBar);

                // Same "AppData" store that MessageListFragment writes when a message is opened.
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);

                isRecieved = preference.GetBoolean("isRecieved", false);
                isRecievedSpecied = preference.GetBoolean("isRecievedSpecied", false);
                // Invisible rather than Gone keeps the reply button's space in the layout, so the
                // other buttons do not shift.
                if (isRecieved == true && isRecievedSpecied == true)
                {
                    reply_Layout.Visibility = ViewStates.Visible;
                }
                else
                {
                    reply_Layout.Visibility = ViewStates.Invisible;
                }

                // The detail is requested only when Common.isReachable() is true. The answer
                // arrives later in downloadComplete with ServiceTag.MessageDetail, which fills the
                // views.
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService messageDetails = new CommunicationService(ServiceTag.MessageDetail, this);
                    messageDetails.downloadMessageDetails(msgId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }

                // When reusables.messageAndEmailBackpress is false, go back to the list through
                // MessageActivity with "frompage" set to "list"; otherwise go to HomeActivity. The
                // flag is cleared on both paths, so the next back press returns to the list unless
                // something sets it again.
                back_Layout.Click += delegate
                {
                    //this is for backpress from Reply and compose
                    if(!reusables.messageAndEmailBackpress)
                    {
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        var editor = preference.Edit();
                        editor.PutString("frompage", "list");
                        // Apply updates the in-memory preferences at once and writes to disk in
                        // the background, so the value is already readable when MessageActivity
                        // starts.
                        editor.Apply();

                        Intent intent = new Intent(Activity, typeof(MessageActivity));
                        StartActivity(intent);
                        // Finishing the current activity means Back from the new MessageActivity
                        // does not return to this detail.
                        Activity.Finish();
                        reusables.TimerReset(Activity);
                    }
                    else
                    {
                        reusables.navigate(Activity, "HomeActivity");
                    }
                    reusables.messageAndEmailBackpress = false;
                };

                reply_Layout.Click += Reply_Layout_Click;

                // Delete asks first. SetCancelable(false) means the dialog closes only through Yes
                // or No.
                delete_Layout.Click += delegate
                {
                    AlertDialog.Builder dg = new AlertDialog.Builder(Activity);
                    dg.SetTitle("CyteRix");
                    dg.SetMessage("Are you sure you want to delete message?");
                    dg.SetCancelable(false);
                    dg.SetPositiveButton("Yes", delegate
                    {
                        // A received message is deleted with the current user's record id and
                        // type. The sender id and type are not used by deleteRecvdMessages, so
                        // zero is passed for them.
                        if (isRecieved == true && isRecievedSpecied == true)
                        {
                            // Uses this fragment's msgId, so it does not depend on the detail
                            // download having finished.
                            deleteRecvdMessages(msgId, 0, 0);
                        }
                        else
                        {
                            // Sent or unflagged messages are deleted by id alone.
                            deleteSentMessages(msgId);
                        }
                    });
                    dg.SetNegativeButton("No", delegate
                    {
                        //Do nothing
                    });
                    dg.Show();
                    reusables.TimerReset(Activity);
                };

                // Resets shared compose state on CyteRix.cyteRix() each time the view is built:
                // the recipient address and the four recipient lists. The Count checks only skip
                // Clear on lists that are already empty.
                CyteRix.cyteRix().toMessageAddress = "";

                if (CyteRix.cyteRix().MsgsRecTeacherList.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecTeacherList.Clear();
                }

                if (CyteRix.cyteRix().MsgsRecAdminList.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecAdminList.Clear();
                }

                if (CyteRix.cyteRix().MsgsRecTeacherListFinal.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecTeacherListFinal.Clear();
                }

                if (CyteRix.cyteRix().MsgsRecAdminListFinal.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecAdminListFinal.Clear();
                }

                // Also blanks the stored subject and compose text in the same preferences.
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                var editor1 = preference.Edit();
                editor1.PutString("subject", "");
                editor1.PutString("compose", "");
                editor1.Apply();
            }
            catch (Exception except)
            {
                // An exception goes to reusables.generalInsight with the class and method name,
                // and the view is still returned. A failure part-way therefore leaves the later
                // fields unset and the later handlers unattached.
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

            return view;
        }



        /// <summary>
        /// Reply first checks, through AdministrativeWebService.CanReplay, whether the sender can
        /// be answered. The user name is taken from CyteRix.cyteRix().MessagesDetailsInfo, so the
        /// detail download must have completed. The result returns to downloadComplete with
        /// ServiceTag.CanReplay.
        /// </summary>
        private void Reply_Layout_Click(object sender, EventArgs e)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    reusables.TimerReset(Activity);

                    AdministrativeWebService webCall = new AdministrativeWebService(ServiceTag.CanReplay, this);
                    webCall.CanReplay(CyteRix.cyteRix().MessagesDetailsInfo.UserName);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shown by downloadComplete after either delete request returns. Ok goes back to the
        /// message list through MessageActivity with "frompage" set to "list".
        /// </summary>
        public void ConfirmationDialog()
        {
            try
            {
                AlertDialog.Builder dg = new AlertDialog.Builder(Activity);
                dg.SetTitle("CyteRix");
                dg.SetMessage("Message deleted successfully");
                dg.SetCancelable(false);
                dg.SetPositiveButton("Ok", delegate
                {
                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var editor = preference.Edit();
                    editor.PutString("frompage", "list");
                    editor.Apply();

                    Intent intent = new Intent(Activity, typeof(MessageActivity));
                    StartActivity(intent);
                    Activity.Finish();
                });

                dg.Show();
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sends the delete for a sent message. Completion comes back to downloadComplete with
        /// ServiceTag.DeleteSentMessage, which shows ConfirmationDialog.
        /// </summary>
        public void deleteSentMessages(int msgID)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService
                       deleteMessage = new CommunicationService(ServiceTag.DeleteSentMessage, this);
                    deleteMessage.deleteSentMessage(msgID);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deletes a received message for the current user. The record id comes from
        /// getUserTypeInfo().APRecordID and the type from the third item of UserTypeID. Completion
        /// comes back with ServiceTag.DeleteRecvdMessage.
        /// </summary>
        public void deleteRecvdMessages(int msgID, int recipientID, int recipientTypeID)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService
                       deleteMessage = new CommunicationService(ServiceTag.DeleteRecvdMessage, this);
                    deleteMessage.deleteReceivedMessage(msgID, CyteRix.cyteRix().getUserTypeInfo().APRecordID, CyteRix.cyteRix().UserTypeID.Item3);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Copies the fields of CyteRix.cyteRix().MessagesDetailsInfo into the views and hides the
        /// progress bar. downloadComplete calls it only when that object is not null.
        /// </summary>
        public void Databinding()
        {
            try
            {
                progressBar.Visibility = ViewStates.Gone;

                message_Subject.Text = CyteRix.cyteRix().MessagesDetailsInfo.Subject;
                message_To.Text = CyteRix.cyteRix().MessagesDetailsInfo.Recipients;
                message_From.Text = CyteRix.cyteRix().MessagesDetailsInfo.MessageFrom;

                // With a null base URL and a null history URL, the description string is loaded
                // directly as UTF-8 HTML, so markup in the body is rendered rather than shown as
                // text.
                message_Content.LoadDataWithBaseURL(null, CyteRix.cyteRix().MessagesDetailsInfo.MessageDescription, "text/html", "UTF-8", null);

                // PostedOn is shown as stored, without passing through dateConverter.
                message_Date.Text = CyteRix.cyteRix().MessagesDetailsInfo.PostedOn;
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Formats as two-digit month, two-digit day and four-digit year, separated by dashes. For
        /// example, the 5th day of the 3rd month gives "03-05-" followed by the year. The invariant
        /// culture keeps the output the same whatever the device locale is.
        /// </summary>
        public string dateConverter(DateTime dateVal)
        {
            return dateVal.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A call carries a single tag and each tag is tested separately, so at most one branch
        /// acts per call. TimerReset runs for every tag.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {

            try
            {
                reusables.TimerReset(Activity);
                // A MessageDetail result with no stored detail binds nothing.
                if (tag == ServiceTag.MessageDetail && CyteRix.cyteRix().MessagesDetailsInfo != null)
                {
                    Databinding();
                }

                if (tag == ServiceTag.DeleteRecvdMessage || tag == ServiceTag.DeleteSentMessage)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    ConfirmationDialog();
                }
                if (tag == ServiceTag.CanReplay)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // CanReplay on the shared object holds the answer of the reply check. True
                    // opens MessageActivity with "frompage" set to "msg_reply"; false shows an
                    // error and stays on this screen.
                    if (CyteRix.cyteRix().CanReplay)
                    {
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        var editor = preference.Edit();
                        editor.PutString("frompage", "msg_reply");
                        editor.Apply();

                        Intent intent = new Intent(Activity, typeof(MessageActivity));
                        StartActivity(intent);
                        Activity.Finish();
                        reusables.TimerReset(Activity);
                    }
                    else
                    {
                        reusables.ShowErrorMessage(Activity, "CyteRix", "The sender cannot receive Emails or Messages.");
                    }
                }
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Failure callback from the services: hides the progress bar and shows a fixed alert.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        /// <summary>
        /// Added on 03-07-17 
        /// </summary>
        /// <param name="msg">for socket error</param>
        public void socketError(string msg)
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", msg);
        }
        /// <summary>
        /// This parameterless variant shows the same fixed text as error().
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }

}
