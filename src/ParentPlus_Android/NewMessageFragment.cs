/*
 * Lets the user write either a new message or a reply, checks the subject, body and recipients,
 * and hands the result to CommunicationService for sending. OnCreateView binds the views, wires
 * the click handlers, fills the form for the chosen mode and joins the recipient lists held on
 * CyteRix.cyteRix() into a semicolon-separated To line. Draft text and navigation state travel
 * through the "AppData" shared preferences: the To handlers save the subject and body before
 * restarting MessageActivity, and the new-message branch reads them back. The fragment passes
 * itself to CommunicationService, and downloadComplete, error and socketError hide the progress
 * bar and then either return to MessageActivity or show an alert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using VelbeTix;
using Newtonsoft.Json;

namespace ParentPlus_Android
{
    /// <summary>
    /// The isReply mode must be settled before OnCreateView runs, because that method uses it to
    /// choose the form layout, the back target and the send path.
    /// </summary>
    public class NewMessageFragment : Android.Support.V4.App.Fragment, iCyteRixervice
    {
        private TextView toBtn;
        private TextView toAddress;

        /// <summary>
        /// contentDetailReply shows the quoted reply as HTML, while contentDetailReply_txt gets a
        /// plain-text copy of the original body but is hidden when the view is created.
        /// </summary>
        private TextView contentDetailReply_txt;
        private Android.Webkit.WebView contentDetailReply;

        private EditText subjectEdit;
        private EditText composeEdit;
        /// <summary>
        /// True when replying to the message in CyteRix.cyteRix().MessagesDetailsInfo, false for a
        /// new message.
        /// </summary>
        private bool isReply;
        /// <summary>
        /// Read from the "emailId" preference when the view is created, 0 when the key is absent.
        /// </summary>
        private int emailId;
        private RelativeLayout detailReply;
        private RelativeLayout addToLayout;

        private ImageView sendImg;
        private LinearLayout composeMsg_back;

        private ISharedPreferences preference;
        private LinearLayout progressBar;
        /// <summary>
        /// Holds the quoted HTML built during reply setup; it starts empty and stays empty in
        /// new-message mode.
        /// </summary>
        private string contentReplay = "";

        /// <summary>
        /// Android uses this parameterless constructor when it recreates the fragment, so isReply
        /// then comes only from Arguments in OnCreate.
        /// </summary>
        public NewMessageFragment()
        {
        }

        /// <summary>
        /// The flag is kept both in the field and in the argument Bundle, so a fragment recreated
        /// through the empty constructor still knows its mode.
        /// </summary>
        public NewMessageFragment(bool _isReply)
        {
            isReply = _isReply;
            Bundle args = new Bundle();
            args.PutBoolean("isReply", _isReply);
            Arguments = args;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                // The current field value is the default, so a missing key leaves isReply as the
                // constructor set it, which is false for the empty constructor.
                isReply = Arguments.GetBoolean("isReply", isReply);
            }
        }
        /// <summary>
        /// Any exception during setup is passed to reusables.generalInsight and rootView is still
        /// returned, so the screen can appear with only some handlers attached.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.NewMessageLayout, container, false);
            try
            {
                toBtn = rootView.FindViewById<TextView>(Resource.Id.toBtn);
                sendImg = rootView.FindViewById<ImageView>(Resource.Id.send);
                toAddress = rootView.FindViewById<TextView>(Resource.Id.toReceipients);
                // ScrollingMovementMethod lets a long list of recipient names scroll inside the
                // view.
                toAddress.MovementMethod = new ScrollingMovementMethod();
                subjectEdit = rootView.FindViewById<EditText>(Resource.Id.subject);
                composeEdit = rootView.FindViewById<EditText>(Resource.Id.composeMessage);
                detailReply = rootView.FindViewById<RelativeLayout>(Resource.Id.detailReply);
                addToLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.addToLayout);
                contentDetailReply = rootView.FindViewById<Android.Webkit.WebView>(Resource.Id.contentDetailReply);
                progressBar = (LinearLayout)rootView.FindViewById(Resource.Id.progressBar);
                progressBar.Visibility = ViewStates.Gone;
                contentDetailReply_txt = rootView.FindViewById<TextView>(Resource.Id.contentDetailReply_txt);
                composeMsg_back = (LinearLayout)rootView.FindViewById(Resource.Id.composeMsg_back);
                contentDetailReply_txt.Visibility = ViewStates.Gone;
                reusables.isRecipientsTeacher = true;
                reusables.isSelectAll = false;
                reusables.TimerReset(this.Activity);
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                emailId = preference.GetInt("emailId", 0);
                // Back navigation stores "msg_detail" or "list" under "frompage", depending on the
                // mode, then starts MessageActivity and finishes the current activity. Apply
                // updates the in-memory preferences at once, so the value can already be read when
                // the new activity starts.
                composeMsg_back.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(this.Activity);
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor editor = preference.Edit();

                        if (isReply == true)
                        {
                            editor.PutString("frompage", "msg_detail");
                        }
                        else
                        {
                            editor.PutString("frompage", "list");
                        }
                        editor.Apply();
                        var intent = new Intent(this.Activity, typeof(MessageActivity));
                        StartActivity(intent);
                        Activity.Finish();
                    }
                    catch (Exception error)
                    {
                        reusables.generalInsight(error, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Before leaving, this saves the draft subject, body and mode under "subject",
                // "compose" and "isReply", with "frompage" set to "addreci". The new-message
                // branch below reads "subject" and "compose" back, so the draft survives the trip
                // to recipient selection.
                toBtn.Click += delegate
                    {
                        try
                        {
                            reusables.TimerReset(this.Activity);
                            preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);

                            ISharedPreferencesEditor editor = preference.Edit();
                            editor.PutString("subject", subjectEdit.Text);
                            editor.PutBoolean("isReply", isReply);
                            editor.PutString("compose", composeEdit.Text);
                            editor.PutString("frompage", "addreci");
                            editor.Apply();
                            var intent = new Intent(this.Activity, typeof(MessageActivity));
                            StartActivity(intent);
                            Activity.Finish();
                        }
                        catch (Exception error)
                        {
                            reusables.generalInsight(error, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                    };

                // Does the same as the toBtn handler, which makes the whole row a second tap
                // target; reply mode disables it.
                addToLayout.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(this.Activity);
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);

                        ISharedPreferencesEditor editor = preference.Edit();
                        editor.PutString("subject", subjectEdit.Text);
                        editor.PutBoolean("isReply", isReply);
                        editor.PutString("compose", composeEdit.Text);
                        editor.PutString("frompage", "addreci");
                        editor.Apply();
                        var intent = new Intent(this.Activity, typeof(MessageActivity));
                        StartActivity(intent);
                        Activity.Finish();
                    }
                    catch (Exception error)
                    {
                        reusables.generalInsight(error, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Send handler: it checks the inputs again on every tap and calls a send method
                // only when all checks pass. Otherwise it hides the progress bar and shows an
                // alert.
                sendImg.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(this.Activity);
                        if (isReply == true)
                        {
                            string replyContent = "";
                            // The header is built at tap time, so composeEdit.Text here is what
                            // the user typed, unlike the copy built during view creation. Each
                            // header field goes through HtmlText, so a From of "A&B" becomes
                            // "A&amp;B"; the original MessageDescription is appended without
                            // encoding and stays HTML.
                            string _header = "<strong>From: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.MessageFrom) + "<br /><strong>Sent On: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.PostedOn) + "<br /><strong>To: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.Recipients) + "<br /><strong>Subject: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.Subject);
                            replyContent = composeEdit.Text + "<br /><br /><br /><hr />" + _header + "<br /><br /><br />" + CyteRix.cyteRix().MessagesDetailsInfo.MessageDescription;
                            // The reply goes out as a MessageDetailsInfo with MessageId 0 and
                            // OriginalMsgId pointing at the message being answered, and each
                            // Specified flag is set true next to its value. Recipients is the
                            // original sender, MessageFrom is the current user's login ID, and
                            // PostedOn is today's date at midnight in the current culture's
                            // default format.
                            MessageDetailsInfo msgInfo = new MessageDetailsInfo()
                            {
                                CreatedByUserId = CyteRix.cyteRix().MessagesDetailsInfo.CreatedByUserId,
                                CreatedByUserIdSpecified = true,
                                CreatedByUserType = CyteRix.cyteRix().MessagesDetailsInfo.CreatedByUserType,
                                CreatedByUserTypeSpecified = true,
                                MessageDescription = replyContent,
                                MessageFrom = CyteRix.cyteRix().userContactInfo.UserLoginID,
                                MessageId = 0,
                                MessageIdSpecified = true,
                                OriginalMsgId = CyteRix.cyteRix().MessagesDetailsInfo.MessageId,
                                OriginalMsgIdSpecified = true,
                                PostedOn = DateTime.Today.Date.ToString(),
                                Recipients = CyteRix.cyteRix().MessagesDetailsInfo.MessageFrom,
                                Subject = subjectEdit.Text
                            };

                            // The three tests amount to string.IsNullOrEmpty, so a subject made
                            // only of spaces passes. No recipient is checked here because it comes
                            // from the original message. The subject is tested first, so when both
                            // fields are empty only "Subject is required." shows.
                            if (subjectEdit.Text == null || subjectEdit.Text == string.Empty || subjectEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this.Activity, "Alert", "Subject is required.");
                            }
                            else if (composeEdit.Text == null || composeEdit.Text == string.Empty || composeEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this.Activity, "Alert", "Message is required.");
                            }
                            else
                            {
                                sendReplyMessage(msgInfo);
                            }
                        }
                        else
                        {
                            // For new messages the recipient check comes first, and the joined To
                            // string built in OnCreateView serves as the sign that at least one
                            // recipient was picked.
                            if (string.IsNullOrEmpty(CyteRix.cyteRix().toMessageAddress))
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this.Activity, "Alert", "Please select at least one user.");
                            }
                            else if (subjectEdit.Text == null || subjectEdit.Text == string.Empty || subjectEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this.Activity, "Alert", "Subject is required.");
                            }
                            else if (composeEdit.Text == null || composeEdit.Text == string.Empty || composeEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(this.Activity, "Alert", "Message is required.");
                            }
                            else
                            {
                                // RecipientList is an array copied from MsgsRecFinalList at tap
                                // time, and the body is the plain composeEdit text with no quoted
                                // header.
                                NewMessageInfo newMsgObj = new NewMessageInfo()
                                {
                                    Message = composeEdit.Text,
                                    RecipientList = CyteRix.cyteRix().MsgsRecFinalList.ToArray(),
                                    Subject = subjectEdit.Text
                                };

                                sendNewMessage(newMsgObj);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Reply mode hides the To button (Invisible keeps its space in the layout),
                // disables the recipient row and the subject box, and fills To with the original
                // sender.
                if (isReply == true)
                {
                    try
                    {
                        detailReply.Visibility = ViewStates.Visible;
                        toBtn.Visibility = ViewStates.Invisible;
                        addToLayout.Enabled = false;
                        toAddress.Text = CyteRix.cyteRix().MessagesDetailsInfo.MessageFrom;

                        string replyContent = "";
                        string _header = "<strong>From: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.MessageFrom) + "<br /><strong>Sent On: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.PostedOn) + "<br /><strong>To: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.Recipients) + "<br /><strong>Subject: </strong>" + HtmlText(CyteRix.cyteRix().MessagesDetailsInfo.Subject);
                        // This is built once at view creation, when composeEdit has no user input
                        // yet, so the WebView mostly shows the separator, the header and the
                        // original body.
                        replyContent = composeEdit.Text + "<br /><br /><br /><hr />" + _header + "<br /><br /><br />" + CyteRix.cyteRix().MessagesDetailsInfo.MessageDescription;
                        contentReplay = replyContent;
                        // The HTML is loaded straight from the string as UTF-8 "text/html", with
                        // no base URL.
                        contentDetailReply.LoadDataWithBaseURL(null, replyContent, "text/html", "UTF-8", null);
                        // FromHtml with flag 0 (legacy mode) turns the original HTML body into
                        // plain text for the hidden text view.
                        contentDetailReply_txt.Text = HtmlCompat.FromHtml(CyteRix.cyteRix().MessagesDetailsInfo.MessageDescription, 0).ToString();
                        // Case-insensitive prefix test: "Re: Trip" is kept as it is while "Trip"
                        // becomes "RE: Trip", so repeated replies do not stack prefixes.
                        if (CyteRix.cyteRix().MessagesDetailsInfo.Subject.ToLower().StartsWith("re:"))
                        {
                            subjectEdit.Text = CyteRix.cyteRix().MessagesDetailsInfo.Subject;
                        }
                        else
                        {
                            subjectEdit.Text = "RE: " + CyteRix.cyteRix().MessagesDetailsInfo.Subject;
                        }

                        subjectEdit.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                else
                {
                    // New-message mode restores the draft saved by the To handlers. Both keys
                    // default to "", so a first visit shows an empty form.
                    try
                    {
                        detailReply.Visibility = ViewStates.Gone;
                        toBtn.Visibility = ViewStates.Visible;
                        subjectEdit.Enabled = true;
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        string subject = preference.GetString("subject", "");
                        string compose = preference.GetString("compose", "");

                        subjectEdit.Text = subject;
                        detailReply.Visibility = ViewStates.Gone;
                        composeEdit.Text = compose;

                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
                // Merges the teacher and admin picks into the Final lists and MsgsRecFinalList.
                // When both Final lists have entries, Union drops duplicates by
                // MessageRecipientsList equality and keeps first-seen order. When only one has
                // entries, MsgsRecFinalList refers to that same list object. When both are empty,
                // MsgsRecFinalList is left as it was.
                try
                {
                    if (CyteRix.cyteRix().MsgsRecTeacherList.Count > 0)
                    {
                        // AddRange appends, so whatever the Final lists already held stays in
                        // them.
                        CyteRix.cyteRix().MsgsRecTeacherListFinal.AddRange(CyteRix.cyteRix().MsgsRecTeacherList);
                    }

                    if (CyteRix.cyteRix().MsgsRecAdminList.Count > 0)
                    {
                        CyteRix.cyteRix().MsgsRecAdminListFinal.AddRange(CyteRix.cyteRix().MsgsRecAdminList);
                    }

                    if (CyteRix.cyteRix().MsgsRecTeacherListFinal.Count > 0 && CyteRix.cyteRix().MsgsRecAdminListFinal.Count > 0)
                    {
                        CyteRix.cyteRix().MsgsRecFinalList = CyteRix.cyteRix().MsgsRecTeacherListFinal.Union(CyteRix.cyteRix().MsgsRecAdminListFinal).ToList<MessageRecipientsList>();
                    }
                    else if (CyteRix.cyteRix().MsgsRecTeacherListFinal.Count > 0)
                    {
                        CyteRix.cyteRix().MsgsRecFinalList = CyteRix.cyteRix().MsgsRecTeacherListFinal;
                    }
                    else if (CyteRix.cyteRix().MsgsRecAdminListFinal.Count > 0)
                    {
                        CyteRix.cyteRix().MsgsRecFinalList = CyteRix.cyteRix().MsgsRecAdminListFinal;
                    }

                    // p is a short local name for CyteRix.cyteRix() and is used in the admin loop.
                    CyteRix p = CyteRix.cyteRix();

                    // Appends each recipient name to toMessageAddress, separated by ";". Starting
                    // from an empty string, with teachers A and B and admin C, the result is
                    // "A;B;C". If toMessageAddress already holds text, the names go after it.
                    if (CyteRix.cyteRix().MsgsRecTeacherListFinal.Count > 0 || CyteRix.cyteRix().MsgsRecAdminListFinal.Count > 0)
                    {
                        if (CyteRix.cyteRix().MsgsRecTeacherListFinal.Count > 0)
                        {
                            for (int length = 0; length < CyteRix.cyteRix().MsgsRecTeacherListFinal.Count; length++)
                            {
                                if (CyteRix.cyteRix().toMessageAddress == "" || CyteRix.cyteRix().toMessageAddress == null)
                                {
                                    CyteRix.cyteRix().toMessageAddress = CyteRix.cyteRix().MsgsRecTeacherListFinal[length].RecipientName;
                                }
                                else
                                {
                                    CyteRix.cyteRix().toMessageAddress = CyteRix.cyteRix().toMessageAddress + ";" + CyteRix.cyteRix().MsgsRecTeacherListFinal[length].RecipientName;
                                }
                            }
                        }
                        if (p.MsgsRecAdminListFinal.Count > 0)
                        {
                            for (int j = 0; j < p.MsgsRecAdminListFinal.Count; j++)
                            {
                                if (p.toMessageAddress == "" || p.toMessageAddress == null)
                                {
                                    p.toMessageAddress = p.MsgsRecAdminListFinal[j].RecipientName;
                                }
                                else
                                {
                                    CyteRix.cyteRix().toMessageAddress = CyteRix.cyteRix().toMessageAddress = CyteRix.cyteRix().toMessageAddress + ";" + p.MsgsRecAdminListFinal[j].RecipientName;
                                }
                            }
                        }
                    }

                    // An empty result shows the hint "TO". Otherwise the joined names replace the
                    // text, including the original sender set earlier for a reply.
                    if (CyteRix.cyteRix().toMessageAddress == null || CyteRix.cyteRix().toMessageAddress == "")
                    {
                        toAddress.Hint = "TO";
                    }
                    else
                    {
                        toAddress.Text = CyteRix.cyteRix().toMessageAddress;
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return rootView;


        }


        /// <summary>
        /// Turns any value into HTML-encoded text for the reply header. Convert.ToString gives ""
        /// for null, and characters such as &lt;, &gt; and &amp; become entities, so "&lt;b&gt;"
        /// becomes "&amp;lt;b&amp;gt;" and displays as text.
        /// </summary>
        private static string HtmlText(object value)
        {
            return System.Net.WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// Treats dateVal as UTC and converts it to the device's local zone, returning 24-hour time
        /// such as "14:05:09"; the colons follow the current culture's time separator.
        /// ConvertTimeFromUtc throws ArgumentException when dateVal.Kind is Local.
        /// </summary>
        public string timeConverter(DateTime dateVal)
        {
            DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(dateVal, TimeZoneInfo.Local);
            return dt.ToString("HH:mm:ss");
        }
        /// <summary>
        /// Gives a zero-padded month and day and a four-digit year joined by "-", formatted with
        /// the invariant culture so the output does not vary with the device locale.
        /// </summary>
        public string dateConverter(DateTime dateVal)
        {
            return dateVal.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sends only when Common.isReachable() returns true, showing the progress bar until a
        /// callback hides it; otherwise it hides the bar and shows the network alert. The service
        /// receives this fragment and the SendNewMessage tag, and downloadComplete tests that tag
        /// to pick its branch.
        /// </summary>
        public void sendNewMessage(NewMessageInfo newMessage)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService serviceComunication = new CommunicationService(ServiceTag.SendNewMessage, this);
                    serviceComunication.sendNewMessage(newMessage);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this.Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Works like sendNewMessage but for replies, using the SendReplyMessage tag.
        /// </summary>
        private void sendReplyMessage(MessageDetailsInfo replyMessage)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService serviceComunication = new CommunicationService(ServiceTag.SendReplyMessage, this);
                    serviceComunication.sendReplyMessage(replyMessage);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(this.Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Both send tags end the same way: hide the progress bar, set "frompage" to "list", start
        /// MessageActivity and finish the current activity, so Back does not return to the compose
        /// form. Any other tag only resets the timer.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this.Activity);
                if (tag == ServiceTag.SendNewMessage)
                {
                    progressBar.Visibility = ViewStates.Gone;

                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);

                    ISharedPreferencesEditor editor = preference.Edit();
                    editor.PutString("frompage", "list");
                    editor.Apply();
                    var intent = new Intent(this.Activity, typeof(MessageActivity));
                    StartActivity(intent);
                    Activity.Finish();
                }

                if (tag == ServiceTag.SendReplyMessage)
                {
                    progressBar.Visibility = ViewStates.Gone;

                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);

                    ISharedPreferencesEditor editor = preference.Edit();
                    editor.PutString("frompage", "list");
                    editor.Apply();
                    var intent = new Intent(this.Activity, typeof(MessageActivity));
                    StartActivity(intent);
                    Activity.Finish();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// error and socketError show the same alert, and both hide the progress bar so the user
        /// can tap send again.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;

            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }


        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;

            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }
}
