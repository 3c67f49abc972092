/*
 * Builds a compose form for a reply, a reopened draft or a new message, chosen by the isReply
 * string, and hands the result to CommunicationService to send or to save as a draft. Each TO, CC
 * and BCC control copies the six confirmed Final lists on CyteRix.cyteRix() into the six working
 * lists, stores subject, body, isReply and a "frompage" marker in the "AppData" preferences,
 * starts EmailActivity and finishes the host. When the view is built again, OnCreateView restores
 * subject and body from those preferences. It splits the stored body at its first '<' into the
 * typed part and the HTML tail kept in contentReplay. It then joins the Final lists into
 * ';'-separated address strings and one EmailRecipientsFinalList. sendEmail and saveEmailDraft
 * start a service call with this fragment as listener, and downloadComplete, error or socketError
 * end it by hiding the progress bar.
 */
using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using VelbeTix;
using Android.Webkit;
using Android.Support.V4.Text;
using System;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using Android.Text;
using Android.Text.Method;
using Android.Support.V4.Content;


namespace ParentPlus_Android
{
    /// <summary>
    /// Compose screen for new messages, replies and drafts. Recipient choices live in shared
    /// CyteRix lists, and text is carried across screens in the "AppData" preferences.
    /// </summary>
    public class NewEmailFragment : Android.Support.V4.App.Fragment, iCyteRixervice
    {
        /// <summary>
        /// Labels for the TO, CC and BCC fields; each click handler below leaves for EmailActivity
        /// with a different sent-type flag set.
        /// </summary>
        TextView toBtn;
        TextView ccBtn;
        TextView bccBtn;
        /// <summary>
        /// Show the ';'-joined address strings from CyteRix.cyteRix(), or a hint when a string is
        /// empty.
        /// </summary>
        TextView toAddress;
        TextView ccAddress;
        TextView bccAddress;
        /// <summary>
        /// Kept hidden on screen, but its Text also acts as a marker: when non-empty, the
        /// navigation handlers and saveEmailDraft treat the message as having a quoted original.
        /// </summary>
        TextView contentDetailReply_txt;
        /// <summary>
        /// Renders the HTML tail (quoted header and original body) below the compose box.
        /// </summary>
        WebView contentDetailReply;
        EditText subjectEdit;
        EditText composeEdit;
        /// <summary>
        /// Mode string: "yes" replies to CyteRix.cyteRix().EmailsInfo, "yes_draft" reopens a draft,
        /// and any other value, including null, means a new message. It is kept in Arguments and
        /// also written to preferences before each trip to EmailActivity.
        /// </summary>
        string isReply;
        /// <summary>
        /// Draft id read from the "emailId" preference, 0 when absent; only the "yes_draft" send
        /// path uses it.
        /// </summary>
        int emailId;
        /// <summary>
        /// Container of the quoted area; shown in reply mode and whenever a restored body has a
        /// tail.
        /// </summary>
        RelativeLayout detailReply;
        RelativeLayout ccLayout;
        RelativeLayout bccLayout;
        /// <summary>
        /// Whole TO row; its click behaves like the TO label, and reply mode disables it.
        /// </summary>
        RelativeLayout addToLayout;
        ImageView sendImg;
        ImageView saveEmail;
        /// <summary>
        /// Reassigned from the same "AppData" file in several places, so every read and write goes
        /// to one store.
        /// </summary>
        ISharedPreferences preference;
        /// <summary>
        /// Text before the first '&lt;' of a restored body, which goes into the compose box.
        /// </summary>
        string composeArea = "";
        /// <summary>
        /// HTML appended after the typed text whenever the body is stored, sent or saved; empty
        /// means there is no tail. In reply mode it holds the compose text as it was at load, the
        /// header block and the original body.
        /// </summary>
        string contentReplay = "";
        /// <summary>
        /// Progress overlay owned by the host activity layout, shown while a service call runs.
        /// </summary>
        LinearLayout progressBar;
        /// <summary>
        /// Copies the mode into Arguments as well as the field, because Android re-creates
        /// fragments through the parameterless constructor and restores only the arguments bundle;
        /// OnCreate then reads isReply back from it.
        /// </summary>
        public NewEmailFragment(string _isReply)
        {
            isReply = _isReply;
            Bundle args = new Bundle();
            args.PutString("isReply", _isReply);
            Arguments = args;
        }

        /// <summary>
        /// Used when Android re-creates the fragment; isReply then comes from Arguments in
        /// OnCreate, and stays null when none were set, which selects the new-message path.
        /// </summary>
        public NewEmailFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without arguments the field keeps whatever a constructor set, so a fragment made
            // with the parameterless constructor alone runs as a new message.
            if (Arguments != null)
            {
                isReply = Arguments.GetString("isReply");
            }
        }
        /// <summary>
        /// Wires every control, fills the form for the current mode, then rebuilds the recipient
        /// strings and list. Click handlers are attached before the mode setup, so they stay
        /// attached even if a later step throws. Each section has its own try, so a failure in the
        /// mode setup still lets the address section run, and any exception goes to
        /// reusables.generalInsight while the inflated view is still returned.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.NewEmail_Page, container, false);
            try
            {

                toBtn = rootView.FindViewById<TextView>(Resource.Id.toText);
                ccBtn = rootView.FindViewById<TextView>(Resource.Id.ccText);
                bccBtn = rootView.FindViewById<TextView>(Resource.Id.bccText);
                sendImg = rootView.FindViewById<ImageView>(Resource.Id.send_Btn);
                saveEmail = rootView.FindViewById<ImageView>(Resource.Id.save_icon);
                toAddress = rootView.FindViewById<TextView>(Resource.Id.to_Address);
                // ScrollingMovementMethod lets a long ';'-joined address string scroll inside its
                // fixed-size view; the same is done for CC and BCC.
                toAddress.MovementMethod = new ScrollingMovementMethod();
                ccAddress = rootView.FindViewById<TextView>(Resource.Id.cc_Address);
                ccAddress.MovementMethod = new ScrollingMovementMethod();
                bccAddress = rootView.FindViewById<TextView>(Resource.Id.bcc_Address);
                bccAddress.MovementMethod = new ScrollingMovementMethod();
                contentDetailReply = rootView.FindViewById<WebView>(Resource.Id.detailReply_Content);
                contentDetailReply_txt = rootView.FindViewById<TextView>(Resource.Id.detailReply_Content_txt);
                // Never made visible here; only its Text is written and read.
                contentDetailReply_txt.Visibility = ViewStates.Gone;
                subjectEdit = rootView.FindViewById<EditText>(Resource.Id.subject_Edit);
                composeEdit = rootView.FindViewById<EditText>(Resource.Id.compose_Edit);
                detailReply = rootView.FindViewById<RelativeLayout>(Resource.Id.detailReply_Layout);
                addToLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.add_to_layout);
                ccLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.cc_layout);
                bccLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.bcc_layout);

                // Looked up on Activity, not on rootView, because the overlay belongs to the host
                // layout; this needs the fragment to be attached when the view is created.
                progressBar = (LinearLayout)Activity.FindViewById(Resource.Id.ProgressBarLayout);

                reusables.TimerReset(Activity);

                // These shared reusables flags are reset every time the view is built, before any
                // control can lead to the next screen.
                reusables.isRecipientsTeacher = true;
                reusables.isSelectAll = false;

                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                // Stored by another screen before this one opens; 0 stands for no id.
                emailId = preference.GetInt("emailId", 0);

                // A draft needs a subject or a body; with both empty the progress bar is hidden
                // and an alert is reported through reusables.ShowErrorMessage. Either one alone is
                // enough, e.g. subject "Trip" with an empty body goes on to saveEmailDraft.
                saveEmail.Click += delegate
                {
                    reusables.TimerReset(Activity);
                    if (subjectEdit.Text.Length != 0 || composeEdit.Text.Length != 0)
                    {
                        saveEmailDraft();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Subject Or Content.");
                    }
                };

                // Leaves for EmailActivity in TO mode. Order matters: the working lists are
                // cleared and refilled from the Final lists, then the form goes to preferences,
                // and only then is the host finished, because this fragment and its fields are
                // gone afterwards.
                toBtn.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        // Clearing each working list first keeps the AddRange calls below from
                        // piling onto entries left from an earlier visit; teacher and admin lists
                        // are handled separately for TO, CC and BCC.
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        // Refill each working list from its Final counterpart, so the next screen
                        // starts from the confirmed selection.
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        // Subject and mode are saved so the re-created form can restore them; the
                        // draft and new-message branches of OnCreateView read "subject" and
                        // "compose" back.
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        // Three cases for the stored body: with a tail in contentReplay it is
                        // appended; else, if the hidden text view holds text, the original
                        // MessageBody is appended; else only the typed text is kept. The restore
                        // branches later split this string at its first '<', e.g. "Hello<br
                        // />quoted" gives "Hello" for the box and "<br />quoted" as the tail.
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // Exactly one of the three reusables.isSentType flags is true, naming the
                        // field being edited next; this handler selects TO.
                        reusables.isSentTypeTO = true;
                        reusables.isSentTypeCC = false;
                        reusables.isSentTypeBCC = false;
                        // "addreci" is the marker written before leaving for the next screen;
                        // downloadComplete writes "inbox" after a send. Apply updates the
                        // in-memory preferences at once, so EmailActivity started next reads these
                        // values.
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        // The host activity is finished, so this fragment is not kept. All state
                        // needed on return must already be in preferences or in the CyteRix
                        // lists.
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Same steps as the toBtn handler, also in TO mode, so tapping the surrounding row
                // acts like tapping the TO label.
                addToLayout.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        // Same clearing of all six working lists as in the toBtn handler.
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        // Same refill from the six Final lists.
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        // Same three-way choice of the stored body as in the toBtn handler.
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // TO is the one flag set, as for the TO label.
                        reusables.isSentTypeTO = true;
                        reusables.isSentTypeCC = false;
                        reusables.isSentTypeBCC = false;
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Same sequence as the toBtn handler; only the sent-type flags differ, selecting
                // CC.
                ccBtn.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        // Refill from the Final lists, the same as in the TO handlers.
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        // Body stored with its tail, the original body, or alone, as in the toBtn
                        // handler.
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // CC is the one flag set here.
                        reusables.isSentTypeTO = false;
                        reusables.isSentTypeCC = true;
                        reusables.isSentTypeBCC = false;
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Row-level twin of the ccBtn handler, with the same steps and the CC flag.
                ccLayout.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        // Same body choice as the other navigation handlers.
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // CC again, matching the ccBtn handler.
                        reusables.isSentTypeTO = false;
                        reusables.isSentTypeCC = true;
                        reusables.isSentTypeBCC = false;
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Same sequence as the toBtn handler, with BCC as the selected field.
                bccBtn.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        // Same body choice as the other navigation handlers.
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // BCC is the one flag set here.
                        reusables.isSentTypeTO = false;
                        reusables.isSentTypeCC = false;
                        reusables.isSentTypeBCC = true;
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Row-level twin of the bccBtn handler, with the same steps and the BCC flag.
                bccLayout.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTO.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.Clear();
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCC.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.Clear();
                        }

                        if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListTO.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListTO.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                        }
                        if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                        {
                            CyteRix.cyteRix().EmailRecipientsAdminListBCC.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                        }

                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor e = preference.Edit();
                        e.PutString("subject", subjectEdit.Text);
                        e.PutString("isReply", isReply);
                        if (contentReplay.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + contentReplay);
                        }
                        else if (contentDetailReply_txt.Text.Length != 0)
                        {
                            e.PutString("compose", composeEdit.Text + CyteRix.cyteRix().EmailsInfo.MessageBody);
                        }
                        else
                        {
                            e.PutString("compose", composeEdit.Text);
                        }
                        // BCC again, matching the bccBtn handler.
                        reusables.isSentTypeTO = false;
                        reusables.isSentTypeCC = false;
                        reusables.isSentTypeBCC = true;
                        e.PutString("frompage", "addreci");
                        e.Apply();

                        var email = new Intent(Activity, typeof(EmailActivity));
                        StartActivity(email);
                        Activity.Finish();
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Sends according to the mode. Each branch checks recipients, subject and body in
                // that order and stops at the first missing one, hiding the progress bar and
                // reporting an alert; only when every check passes is sendEmail called, which
                // shows the bar again.
                sendImg.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);
                        // A reply goes only to the original sender: the body is rebuilt from the
                        // current compose text, a header and the original body, and the shared
                        // recipient list is replaced with one TO entry.
                        if (isReply == "yes")
                        {
                            // Header time is local wall-clock time and the date is formatted as
                            // given, joined by two spaces, e.g. "03-07-" plus the year, then "
                            // 16:05:09".
                            var time = timeConverter(CyteRix.cyteRix().EmailsInfo.PostedOn);
                            var dateReTime = dateConverter(CyteRix.cyteRix().EmailsInfo.PostedOn) + "  " + time;
                            var replyMessageContent = "<strong>From: </strong>" + CyteRix.cyteRix().EmailsInfo.FromEmailAddress
                                                    + "<br /><strong>Sent On: </strong>" + dateReTime
                                                    + "<br /><strong>To: </strong>" + CyteRix.cyteRix().EmailsInfo.ToEmailAddress
                                                    + "<br /><strong>Subject: </strong>" + CyteRix.cyteRix().EmailsInfo.Subject;

                            // Body layout: typed text, three breaks and a rule, the header block,
                            // three breaks, then the original body unchanged.
                            string content = composeEdit.Text + "<br /><br /><br /><hr />" + replyMessageContent + "<br /><br /><br />"
                                    + CyteRix.cyteRix().EmailsInfo.MessageBody;

                            EmailInfo email = new EmailInfo();
                            // EmailID 0 with its Specified flag set makes this a new message
                            // rather than an update of the original.
                            email.EmailID = 0;
                            email.EmailIDSpecified = true;
                            email.BccEmailAddress = "";
                            email.CcEmailAddress = "";
                            email.ToEmailAddress = CyteRix.cyteRix().EmailsInfo.FromEmailAddress;
                            // Only an exact, case-sensitive "RE:" start prevents another prefix:
                            // "RE: Trip" stays, "Trip" becomes "RE: Trip", and "Re: Trip" becomes
                            // "RE: Re: Trip".
                            if (CyteRix.cyteRix().EmailsInfo.Subject.StartsWith("RE:"))
                            {
                                email.Subject = CyteRix.cyteRix().EmailsInfo.Subject;
                            }
                            else
                            {
                                email.Subject = "RE: " + CyteRix.cyteRix().EmailsInfo.Subject;
                            }
                            email.MessageBody = content;
                            email.CreatedByUserType = CyteRix.cyteRix().userContactInfo.UserID;
                            email.PostedOn = DateTime.Today;

                            EmailRecipientsInfo emailRecipients = new EmailRecipientsInfo();
                            emailRecipients.EmailID = 0;
                            emailRecipients.EmailIDSpecified = true;
                            // Recipient data comes from the original message: its RecipientID, its
                            // creator's user type as recipient type, and its sender address, with
                            // each Specified flag set.
                            emailRecipients.RecipientID = CyteRix.cyteRix().EmailsInfo.RecipientID;
                            emailRecipients.RecipientIDSpecified = true;
                            emailRecipients.RecipientTypeID = CyteRix.cyteRix().EmailsInfo.CreatedByUserType;
                            emailRecipients.RecipientTypeIDSpecified = true;
                            emailRecipients.RecipientEmailAddress = CyteRix.cyteRix().EmailsInfo.FromEmailAddress;
                            emailRecipients.RecipientSentType = "TO";
                            // A new list replaces the one built in OnCreateView, so sendEmail
                            // passes only this single recipient.
                            CyteRix.cyteRix().EmailRecipientsFinalList = new List<EmailRecipientsInfo>();
                            CyteRix.cyteRix().EmailRecipientsFinalList.Add(emailRecipients);

                            if (CyteRix.cyteRix().EmailRecipientsFinalList == null && CyteRix.cyteRix().EmailRecipientsFinalList.Count <= 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please select at least one E-Mail Recipient.");
                                return;
                            }
                            // In reply mode the setup fills the subject with a text starting "RE:"
                            // and locks it, so this check only stops a send if that setup did not
                            // run to the end.
                            if (subjectEdit.Text == null || subjectEdit.Text == "" || subjectEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Subject.");
                                return;
                            }
                            // The typed part must be non-empty; the quoted original does not count
                            // toward it.
                            if (composeEdit.Text == null || composeEdit.Text == "" || composeEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Content.");
                                return;
                            }
                            else
                            {
                                sendEmail(email);
                            }
                        }
                        else if (isReply == "yes_draft")
                        {
                            if (CyteRix.cyteRix().toEmailAddressesnew.Length <= 0 && CyteRix.cyteRix().ccEmailAddressesnew.Length <= 0 && CyteRix.cyteRix().bccEmailAddressesnew.Length <= 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please select at least one E-Mail Recipient.");
                                return;
                            }
                            if (subjectEdit.Text == null || subjectEdit.Text == "" || subjectEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Subject.");
                                return;
                            }
                            if (composeEdit.Text == null || composeEdit.Text == "" || composeEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Content.");
                                return;
                            }
                            else
                            {
                                EmailInfo email = new EmailInfo();
                                email.EmailID = emailId;
                                email.BccEmailAddress = CyteRix.cyteRix().bccEmailAddressesnew;
                                email.CcEmailAddress = CyteRix.cyteRix().ccEmailAddressesnew;
                                email.ToEmailAddress = CyteRix.cyteRix().toEmailAddressesnew;
                                email.Subject = subjectEdit.Text;
                                email.IsDraft = true;
                                email.EmailIDSpecified = true;
                                // A tail recovered at load is appended after the edited text, so
                                // the sent body keeps the quoted part.
                                if (contentReplay.Length != 0)
                                {
                                    email.MessageBody = composeEdit.Text + contentReplay;
                                }
                                else
                                {
                                    email.MessageBody = composeEdit.Text;
                                }
                                email.CreatedByUserType = CyteRix.cyteRix().userContactInfo.UserID;
                                email.PostedOn = DateTime.Today;
                                sendEmail(email);
                            }
                        }
                        else
                        {
                            // New message: the same checks as for a draft, then a message with
                            // EmailID 0 and no draft flag.
                            if (CyteRix.cyteRix().toEmailAddressesnew.Length <= 0 && CyteRix.cyteRix().ccEmailAddressesnew.Length <= 0 && CyteRix.cyteRix().bccEmailAddressesnew.Length <= 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please select at least one E-Mail Recipient.");
                                return;
                            }
                            if (subjectEdit.Text == null || subjectEdit.Text == "" || subjectEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Subject.");
                                return;
                            }
                            if (composeEdit.Text == null || composeEdit.Text == "" || composeEdit.Text.Length == 0)
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowErrorMessage(Activity, "Alert", "Please enter the E-Mail Content.");
                                return;
                            }
                            else
                            {
                                EmailInfo email = new EmailInfo();
                                email.EmailID = 0;
                                email.BccEmailAddress = CyteRix.cyteRix().bccEmailAddressesnew;
                                email.CcEmailAddress = CyteRix.cyteRix().ccEmailAddressesnew;
                                email.ToEmailAddress = CyteRix.cyteRix().toEmailAddressesnew;
                                email.Subject = subjectEdit.Text;
                                // Same tail handling as in the draft branch.
                                if (contentReplay.Length != 0)
                                {
                                    email.MessageBody = composeEdit.Text + contentReplay;
                                }
                                else
                                {
                                    email.MessageBody = composeEdit.Text;
                                }
                                email.CreatedByUserType = CyteRix.cyteRix().userContactInfo.UserID;
                                email.PostedOn = DateTime.Today;
                                sendEmail(email);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };

                #region Detail reply
                // Mode setup. Reply mode locks the form to the original sender and subject; draft
                // and new-message modes restore subject and body from preferences and split the
                // body into typed text and tail.
                if (isReply == "yes")
                {
                    try
                    {
                        // Reply layout: the quoted area is shown, the TO label is made invisible
                        // but keeps its space, the CC and BCC rows are removed, and the TO row is
                        // disabled, so recipients can't be changed from this form.
                        detailReply.Visibility = ViewStates.Visible;
                        toBtn.Visibility = ViewStates.Invisible;
                        ccLayout.Visibility = ViewStates.Gone;
                        bccLayout.Visibility = ViewStates.Gone;
                        addToLayout.Enabled = false;
                        // Shows the sender as TO; the Add to section below replaces this text when
                        // toEmailAddressesnew is non-empty.
                        toAddress.Text = CyteRix.cyteRix().EmailsInfo.FromEmailAddress;
                        string content = "";
                        var time = timeConverter(CyteRix.cyteRix().EmailsInfo.PostedOn);
                        var dateReTime = dateConverter(CyteRix.cyteRix().EmailsInfo.PostedOn) + "  " + time;
                        var replyMessageContent = "<strong>From: </strong>" + CyteRix.cyteRix().EmailsInfo.FromEmailAddress
                                                + "<br /><strong>Sent On: </strong>" + dateReTime
                                                + "<br /><strong>To: </strong>" + CyteRix.cyteRix().EmailsInfo.ToEmailAddress
                                                + "<br /><strong>Subject: </strong>" + CyteRix.cyteRix().EmailsInfo.Subject;
                        content = composeEdit.Text + "<br /><br /><br /><hr />" + replyMessageContent + "<br /><br /><br />"
                                + CyteRix.cyteRix().EmailsInfo.MessageBody;
                        // contentReplay takes the full HTML, including the compose text as it is
                        // at this moment, so later saves and navigation append it after the typed
                        // text.
                        contentReplay = content;
                        // Null base URL and history URL; the HTML is rendered as UTF-8 text/html.
                        contentDetailReply.LoadDataWithBaseURL(null, content, "text/html", "UTF-8", null);
                        // Plain text of the original body only, in legacy mode; the view stays
                        // hidden, but its non-empty Text tells saveEmailDraft and the navigation
                        // handlers that a quoted original exists.
                        contentDetailReply_txt.Text = Android.Text.Html.FromHtml(CyteRix.cyteRix().EmailsInfo.MessageBody,FromHtmlOptions.ModeLegacy).ToString();
                        if (CyteRix.cyteRix().EmailsInfo.Subject.StartsWith("RE:"))
                        {
                            subjectEdit.Text = CyteRix.cyteRix().EmailsInfo.Subject;
                        }
                        else
                        {
                            subjectEdit.Text = "RE: " + CyteRix.cyteRix().EmailsInfo.Subject;
                        }
                        // The reply subject is fixed; the send handler recomputes it the same way
                        // from EmailsInfo.
                        subjectEdit.Enabled = false;
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else if (isReply == "yes_draft")
                {
                    // Draft setup: the recipient rows stay usable. Values already in preferences,
                    // written before a trip to EmailActivity, take priority over the stored draft
                    // in EmailsInfo.
                    try
                    {
                        detailReply.Visibility = ViewStates.Gone;
                        toBtn.Visibility = ViewStates.Visible;
                        ccLayout.Visibility = ViewStates.Visible;
                        bccLayout.Visibility = ViewStates.Visible;
                        subjectEdit.Enabled = true;
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        string getSubject = preference.GetString("subject", "");
                        string getCompose = preference.GetString("compose", "");

                        // An empty saved subject means the form has not been edited yet, so the
                        // subject is derived from the stored draft.
                        if (getSubject.Length == 0)
                        {
                            if (CyteRix.cyteRix().EmailsInfo.Subject.StartsWith("RE:"))
                            {
                                subjectEdit.Text = CyteRix.cyteRix().EmailsInfo.Subject;
                            }
                            else if (CyteRix.cyteRix().EmailsInfo.MessageBody != null)
                            {
                                // A subject already starting "RE:" is kept; otherwise a body
                                // containing "<br />" or "<p>" gets "RE: " added and a plain body
                                // keeps the subject unchanged. E.g. subject "Trip" with body
                                // "Hi<br />..." shows "RE: Trip".
                                if (CyteRix.cyteRix().EmailsInfo.MessageBody.Contains("<br />") || CyteRix.cyteRix().EmailsInfo.MessageBody.Contains("<p>"))
                                {
                                    subjectEdit.Text = "RE: " + CyteRix.cyteRix().EmailsInfo.Subject;
                                }
                                else
                                {
                                    subjectEdit.Text = CyteRix.cyteRix().EmailsInfo.Subject;
                                }
                            }
                            else
                            {
                                subjectEdit.Text = CyteRix.cyteRix().EmailsInfo.Subject;
                            }
                        }
                        else
                        {
                            subjectEdit.Text = getSubject;
                        }

                        // Without a saved body, the draft body is used; if it is null, the compose
                        // box and tail stay untouched.
                        if (getCompose.Length == 0)
                        {
                            if (CyteRix.cyteRix().EmailsInfo.MessageBody != null)
                            {
                                // Any body containing "<br />" also contains '<', so splitting at
                                // the first '<' with a limit of 2 always gives two parts: the text
                                // before it goes into the compose box, and the rest, with '<' put
                                // back, becomes the tail shown in the WebView.
                                if (CyteRix.cyteRix().EmailsInfo.MessageBody.Contains("<br />"))
                                {
                                    detailReply.Visibility = ViewStates.Visible;
                                    string[] messagecontentsplit = CyteRix.cyteRix().EmailsInfo.MessageBody.Split(new char[] { '<' }, 2);
                                    composeArea = messagecontentsplit[0];
                                    contentReplay = "<" + messagecontentsplit[1];
                                    contentDetailReply.LoadDataWithBaseURL(null, contentReplay, "text/html", "UTF-8", null);
                                    // Plain text of the tail for the hidden view, whose non-empty
                                    // Text marks that a tail exists.
                                    contentDetailReply_txt.Text = HtmlCompat.FromHtml(contentReplay, 0).ToString();
                                    composeEdit.Text = composeArea;
                                }
                                else
                                {
                                    // A body without "<br />" counts as typed text only; the
                                    // quoted area is hidden and contentReplay keeps its current
                                    // value.
                                    detailReply.Visibility = ViewStates.Gone;
                                    composeEdit.Text = CyteRix.cyteRix().EmailsInfo.MessageBody;
                                }
                            }
                        }
                        else
                        {
                            // Saved body: the same split, e.g. "Thanks<br /><hr />..." gives
                            // "Thanks" in the box and "<br /><hr />..." as contentReplay.
                            if (getCompose.Contains("<br />"))
                            {
                                detailReply.Visibility = ViewStates.Visible;
                                string[] messagecontentsplit = getCompose.Split(new char[] { '<' }, 2);
                                composeArea = messagecontentsplit[0];
                                contentReplay = "<" + messagecontentsplit[1];
                                contentDetailReply.LoadDataWithBaseURL(null, contentReplay, "text/html", "UTF-8", null);
                                contentDetailReply_txt.Text = HtmlCompat.FromHtml(contentReplay, 0).ToString();
                                composeEdit.Text = composeArea;
                            }
                            else
                            {
                                detailReply.Visibility = ViewStates.Gone;
                                composeEdit.Text = getCompose;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                else
                {
                    try
                    {
                        // New message: subject and body come only from preferences, so empty
                        // "AppData" values give a blank form; the body is split the same way as
                        // for drafts.
                        detailReply.Visibility = ViewStates.Gone;
                        toBtn.Visibility = ViewStates.Visible;
                        ccLayout.Visibility = ViewStates.Visible;
                        bccLayout.Visibility = ViewStates.Visible;
                        subjectEdit.Enabled = true;
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        string getSubject = preference.GetString("subject", "");
                        string getCompose = preference.GetString("compose", "");
                        subjectEdit.Text = getSubject;

                        // Only a stored body containing "<br />" gets a tail; for a new message
                        // that happens after a round trip from a form that had one.
                        if (getCompose.Contains("<br />"))
                        {
                            detailReply.Visibility = ViewStates.Visible;
                            string[] messagecontentsplit = getCompose.Split(new char[] { '<' }, 2);
                            composeArea = messagecontentsplit[0];
                            contentReplay = "<" + messagecontentsplit[1];
                            contentDetailReply.LoadDataWithBaseURL(null, contentReplay, "text/html", "UTF-8", null);
                            contentDetailReply_txt.Text = HtmlCompat.FromHtml(contentReplay, 0).ToString();
                            composeEdit.Text = composeArea;
                        }
                        else
                        {
                            detailReply.Visibility = ViewStates.Gone;
                            composeEdit.Text = getCompose;
                        }

                    }
                    catch (Exception exception)
                    {
                        reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
                #endregion

                #region Add to
                // Appends the address of each entry in the six Final lists to the matching string
                // on CyteRix.cyteRix(), separated by ';'. The strings are appended to, not reset,
                // here. Order is teacher TO, CC, BCC, then admin TO, CC, BCC; e.g. teacher TO
                // [a@x] and admin TO [b@y] with an empty TO string give "a@x;b@y".
                try
                {
                    CyteRix.cyteRix();
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count; i++)
                        {
                            // A null or empty string takes the first address without a leading
                            // ';'; later addresses are appended after one.
                            if (CyteRix.cyteRix().toEmailAddressesnew == "" || CyteRix.cyteRix().toEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().toEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().toEmailAddressesnew = CyteRix.cyteRix().toEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    // CC addresses from the teacher list, joined the same way.
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count; i++)
                        {
                            if (CyteRix.cyteRix().ccEmailAddressesnew == "" || CyteRix.cyteRix().ccEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().ccEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().ccEmailAddressesnew = CyteRix.cyteRix().ccEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    // BCC addresses from the teacher list, joined the same way.
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count; i++)
                        {
                            if (CyteRix.cyteRix().bccEmailAddressesnew == "" || CyteRix.cyteRix().bccEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().bccEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().bccEmailAddressesnew = CyteRix.cyteRix().bccEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    // Admin addresses follow the teacher ones in each string.
                    if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count; i++)
                        {
                            if (CyteRix.cyteRix().toEmailAddressesnew == "" || CyteRix.cyteRix().toEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().toEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsAdminListTOFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().toEmailAddressesnew = CyteRix.cyteRix().toEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsAdminListTOFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count; i++)
                        {
                            if (CyteRix.cyteRix().ccEmailAddressesnew == "" || CyteRix.cyteRix().ccEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().ccEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsAdminListCCFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().ccEmailAddressesnew = CyteRix.cyteRix().ccEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsAdminListCCFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count > 0)
                    {
                        for (int i = 0; i < CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count; i++)
                        {
                            if (CyteRix.cyteRix().bccEmailAddressesnew == "" || CyteRix.cyteRix().bccEmailAddressesnew == null)
                            {
                                CyteRix.cyteRix().bccEmailAddressesnew = CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal[i].RecipientEmailAddress;
                            }
                            else
                            {
                                CyteRix.cyteRix().bccEmailAddressesnew = CyteRix.cyteRix().bccEmailAddressesnew + ";" + CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal[i].RecipientEmailAddress;
                            }
                        }
                    }
                    // EmailRecipientsFinalList is rebuilt as all six Final lists in the same
                    // order; sendEmail passes it as an array, and a reply send replaces it again.
                    if (CyteRix.cyteRix().EmailRecipientsFinalList.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.Clear();
                    }
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal);
                    }
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal);
                    }
                    if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal);
                    }
                    if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTOFinal);
                    }
                    if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCCFinal);
                    }
                    if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count > 0)
                    {
                        CyteRix.cyteRix().EmailRecipientsFinalList.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal);
                    }
                    // An empty string sets the hint instead of text; a hint only shows while the
                    // view's text is empty, so in reply mode the sender text set earlier stays
                    // visible.
                    if (CyteRix.cyteRix().toEmailAddressesnew == null || CyteRix.cyteRix().toEmailAddressesnew == "")
                    {
                        toAddress.Hint = "TO";
                    }
                    else
                    {
                        toAddress.Text = CyteRix.cyteRix().toEmailAddressesnew;
                    }
                    if (CyteRix.cyteRix().ccEmailAddressesnew == null || CyteRix.cyteRix().ccEmailAddressesnew == "")
                    {
                        ccAddress.Hint = "CC";
                    }
                    else
                    {
                        ccAddress.Text = CyteRix.cyteRix().ccEmailAddressesnew;
                    }
                    if (CyteRix.cyteRix().bccEmailAddressesnew == null || CyteRix.cyteRix().bccEmailAddressesnew == "")
                    {
                        bccAddress.Hint = "BCC";
                    }
                    else
                    {
                        bccAddress.Text = CyteRix.cyteRix().bccEmailAddressesnew;
                    }
                }
                catch (Exception exception)
                {
                    reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
                }
                #endregion
            }
            catch (Exception exception)
            {
                // Any exception that escapes the inner sections, such as a missing view, is passed
                // to reusables.generalInsight, and setup stops at that point.
                reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            // Returned even after a failure, so the form may be partly filled and partly wired.
            return rootView;
        }

        /// <summary>
        /// Treats dateVal as UTC and returns local wall-clock time in 24-hour HH:mm:ss; e.g.
        /// 14:05:09 UTC in a zone two hours ahead gives "16:05:09". ConvertTimeFromUtc throws for a
        /// value whose Kind is Local, and every caller here runs inside a try that passes the
        /// exception to reusables.generalInsight.
        /// </summary>
        public string timeConverter(DateTime dateVal)
        {
            DateTime localTimeVal = TimeZoneInfo.ConvertTimeFromUtc(dateVal, TimeZoneInfo.Local);
            string time = localTimeVal.ToString("HH:mm:ss");
            return time;
        }

        /// <summary>
        /// Formats dateVal as given, with no UTC conversion as in timeConverter, as zero-padded
        /// month-day-year using the invariant culture so the format does not follow the device
        /// locale; month 3, day 7 gives "03-07-" followed by the four-digit year.
        /// </summary>
        public string dateConverter(DateTime dateVal)
        {
            string date = dateVal.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
            return date;
        }

        /// <summary>
        /// Starts the send only when Common.isReachable() returns true; otherwise it hides the
        /// progress bar and reports the network alert. The recipients are read from
        /// EmailRecipientsFinalList at call time, so callers must build or replace that list first.
        /// This fragment is passed to the service as its iCyteRixervice listener, and its
        /// downloadComplete, error and socketError methods each hide the bar again.
        /// </summary>
        public void sendEmail(EmailInfo email)
        {
            try
            {
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // The tag passed here is the value downloadComplete compares to choose what
                    // happens after a send.
                    CommunicationService service = new CommunicationService(ServiceTag.SendEmail, this);
                    service.sendEmail(email, CyteRix.cyteRix().EmailRecipientsFinalList.ToArray());
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception exception)
            {
                reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Saves the current form as a draft. The id depends on the mode: reply and draft modes
        /// reuse the id from CyteRix.cyteRix().EmailsInfo, only draft mode also sets
        /// EmailIDSpecified, and a new message uses 0. No recipients are passed; the call carries
        /// subject, body, creator and date only.
        /// </summary>
        public void saveEmailDraft()
        {
            try
            {
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                preference.GetString("compose", "");

                EmailInfo emailInfo = new EmailInfo();
                if (isReply == "yes")
                {
                    emailInfo.EmailID = CyteRix.cyteRix().EmailsInfo.EmailID;
                }
                else if (isReply == "yes_draft")
                {
                    emailInfo.EmailID = CyteRix.cyteRix().EmailsInfo.EmailID;
                    emailInfo.EmailIDSpecified = true;
                }
                else
                {
                    emailInfo.EmailID = 0;
                }
                emailInfo.Subject = subjectEdit.Text;

                // The body choice mirrors the navigation handlers: the tail if there is one;
                // otherwise, when the hidden text view holds text and the original body contains
                // "<br />" or "<p>", the reply header and original are rebuilt as in the send
                // handler; otherwise the typed text alone.
                if (contentReplay.Length != 0)
                {
                    emailInfo.MessageBody = composeEdit.Text + contentReplay;
                }
                else if (contentDetailReply_txt.Text.Length != 0)
                {
                    if (CyteRix.cyteRix().EmailsInfo.MessageBody.Contains("<br />") || CyteRix.cyteRix().EmailsInfo.MessageBody.Contains("<p>"))
                    {
                        string content = "";
                        var time = timeConverter(CyteRix.cyteRix().EmailsInfo.PostedOn);
                        var dateReTime = dateConverter(CyteRix.cyteRix().EmailsInfo.PostedOn) + "  " + time;
                        var replyMessageContent = "<strong>From: </strong>" + CyteRix.cyteRix().EmailsInfo.FromEmailAddress
                                                + "<br /><strong>Sent On: </strong>" + dateReTime
                                                + "<br /><strong>To: </strong>" + CyteRix.cyteRix().EmailsInfo.ToEmailAddress
                                                + "<br /><strong>Subject: </strong>" + CyteRix.cyteRix().EmailsInfo.Subject;
                        content = composeEdit.Text + "<br /><br /><br /><hr />" + replyMessageContent + "<br /><br /><br />"
                                + CyteRix.cyteRix().EmailsInfo.MessageBody;
                        emailInfo.MessageBody = content;
                    }
                    else
                    {
                        emailInfo.MessageBody = composeEdit.Text;
                    }
                }
                else
                {
                    emailInfo.MessageBody = composeEdit.Text;
                }

                emailInfo.CreatedByUserType = CyteRix.cyteRix().userContactInfo.UserID;
                // Both IsDraft and IsDraftSpecified are set, unlike the draft send path, which
                // sets only IsDraft.
                emailInfo.IsDraft = true;
                emailInfo.IsDraftSpecified = true;
                emailInfo.PostedOn = DateTime.Today;

                // Same reachability rule as sendEmail; without a connection nothing is saved and
                // the form stays as it is.
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService service = new CommunicationService(ServiceTag.SaveEmailDraft, this);
                    service.saveEmailAsDraft(emailInfo);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception exception)
            {
                reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }


        }

        /// <summary>
        /// Listener method called with the tag given to CommunicationService. A finished send
        /// stores "inbox" as frompage, opens EmailActivity and finishes the host, so this fragment
        /// is gone afterwards; a saved draft only reports a confirmation and leaves the form open.
        /// The two checks are separate ifs, but a tag matches at most one of them.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.SendEmail)
                {
                    progressBar.Visibility = ViewStates.Gone;

                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    ISharedPreferencesEditor e = preference.Edit();
                    e.PutString("frompage", "inbox");
                    e.Apply();
                    var email = new Intent(Activity, typeof(EmailActivity));
                    StartActivity(email);
                    Activity.Finish();
                }
                if (tag == ServiceTag.SaveEmailDraft)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowErrorMessage(Activity, "CyteRix", "The E - Mail has been saved successfully.");
                }

            }
            catch (Exception exception)
            {
                reusables.generalInsight(exception, GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Listener method for a failed call; it hides the progress bar and reports a generic retry
        /// alert, leaving the form as it was so the user can try again.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Reports the same alert as error, so a socket failure looks the same to the user as any
        /// other failure.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }

    }
}
