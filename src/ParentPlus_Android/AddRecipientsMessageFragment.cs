/*
 * Builds a two-tab recipient picker with a search box, and keeps the chosen recipients in shared
 * CyteRix state instead of in the fragment. OnCreateView finds the views, clears toMessageAddress
 * and both recipient lists, and starts a CommunicationService fetch when the network is reachable.
 * The fetch flag picks the list: true for staff, false for admin. The active tab is saved under
 * the "recipientpage" preference, and the tab click handlers read it so that tapping the tab
 * already shown does nothing. When the fetch completes, downloadComplete builds a
 * general_adapter_1 and Databinding attaches it to the list. The back arrow and the add button
 * both reopen MessageActivity, but only the back arrow clears the selection first.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using VelbeTix;
using System;
using System.Reflection;

namespace ParentPlus_Android
{
    /// <summary>
    /// Screen for choosing message recipients from either staff or administrators. It implements
    /// iCyteRixervice so it can be handed to CommunicationService, which reports back through
    /// downloadComplete, error or socketError.
    /// </summary>
    public class AddRecipientsMessageFragment : Android.Support.V4.App.Fragment, iCyteRixervice
    {
        ListView recipientList;
        LinearLayout staff, admin, leftArrowbtn, addBtn;
        LinearLayout searchClr, searchIcon;
        LinearLayout msg_reci_teacher;
        TextView teacherTxt, adminTxt;
        EditText searchText;
        /// <summary>
        /// Stays null until the first recipient download completes. Both search handlers check for
        /// null, so typing before then only shows or hides the clear button.
        /// </summary>
        general_adapter_1 objAdapter;
        string fromPage;
        /// <summary>
        /// Holds the "recipientpage" value read on each tab click. It is compared with "staff" or
        /// "admin" so that a tap on the active tab does not start a second fetch.
        /// </summary>
        string reci_page;
        bool isReply;
        ISharedPreferences preference;
        /// <summary>
        /// Shown when a fetch starts. It is hidden by Databinding, error or socketError, or at once
        /// when there is no connection.
        /// </summary>
        LinearLayout progressBar;
        /// <summary>
        /// Stores the caller's page name. The parameterless constructor below leaves it null;
        /// Android needs that constructor to re-create a fragment.
        /// </summary>
        public AddRecipientsMessageFragment(string _fromPage)
        {
            fromPage = _fromPage;
        }
        public AddRecipientsMessageFragment()
        {
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot set to false because the fragment manager adds the
            // returned view to the container itself.
            View view = inflater.Inflate(Resource.Layout.add_recipients_message_layout, container, false);
            // Every step after inflation sits in one try. If wiring a view throws, the exception
            // goes to reusables.generalInsight and the view is still returned, but handlers after
            // the failing line are never attached.
            try
            {

                staff = view.FindViewById<LinearLayout>(Resource.Id.staffBtn);
                admin = view.FindViewById<LinearLayout>(Resource.Id.adminBtn);
                leftArrowbtn = view.FindViewById<LinearLayout>(Resource.Id.leftArrowbtn);
                addBtn = view.FindViewById<LinearLayout>(Resource.Id.addBtn);
                teacherTxt = view.FindViewById<TextView>(Resource.Id.staff_Txt);
                adminTxt = view.FindViewById<TextView>(Resource.Id.admin_Txt);
                searchText = view.FindViewById<EditText>(Resource.Id.searchText);
                recipientList = view.FindViewById<ListView>(Resource.Id.recipientList);
                searchClr = view.FindViewById<LinearLayout>(Resource.Id.searchClr);
                searchIcon = view.FindViewById<LinearLayout>(Resource.Id.searchIcon);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.progressBar);
                var sLayout = view.FindViewById(Resource.Id.search_layout);
                // The clear button starts hidden and appears only once the search box holds text.
                searchIcon.Clickable = false;
                searchClr.Visibility = ViewStates.Gone;

                // With NewYearTransitionEnabled set, the staff tab is hidden and only the admin
                // list can be used. Otherwise the staff tab is shown.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    msg_reci_teacher = view.FindViewById<LinearLayout>(Resource.Id.staffBtn);
                    msg_reci_teacher.Visibility = ViewStates.Gone;
                }
                else
                {
                    msg_reci_teacher = view.FindViewById<LinearLayout>(Resource.Id.staffBtn);
                    msg_reci_teacher.Visibility = ViewStates.Visible;
                }
                // The "AppData" preferences are shared with other screens. isReply falls back to
                // false when the key is missing.
                preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                isReply = preference.GetBoolean("isReply", false);
                // Each visit starts with no selection. The address string and both shared
                // recipient lists are emptied, so picks from an earlier visit do not carry over.
                CyteRix.cyteRix().toMessageAddress = "";
                if (CyteRix.cyteRix().MsgsRecTeacherList.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecTeacherList.Clear();
                }
                if (CyteRix.cyteRix().MsgsRecAdminList.Count != 0)
                {
                    CyteRix.cyteRix().MsgsRecAdminList.Clear();
                }
                // When offline, no fetch starts, the spinner stays hidden, a network alert
                // appears, and "recipientpage" is left as it was.
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    CommunicationService objCommunicationsService = new CommunicationService(ServiceTag.GetMessageRecipients, this);
                    // In transition mode, admins are fetched (flag false), and the admin tab is
                    // drawn as selected and disabled so it cannot be tapped again. Otherwise staff
                    // is fetched (flag true) and the admin tab stays tappable.
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                    {
                        objCommunicationsService.downloadMessagesRecipients(false);
                        // Saving the active tab here is what lets the admin and staff handlers
                        // below recognise a tap on the tab already shown.
                        preference.Edit().PutString("recipientpage", "admin").Apply();
                        admin.SetBackgroundResource(Resource.Drawable.new_message_box);
                        adminTxt.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.white)));
                        admin.Enabled = false;
                    }
                    else
                    {
                        objCommunicationsService.downloadMessagesRecipients(true);
                        preference.Edit().PutString("recipientpage", "staff").Apply();
                        admin.Enabled = true;
                    }
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }

                // Each change shows or hides the clear button and passes the whole current text to
                // objAdapter.Filter. An empty box passes an empty string.
                searchText.TextChanged += delegate
                {
                    if (searchText.Text.Length > 0)
                    {
                        searchClr.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        searchClr.Visibility = ViewStates.Gone;
                    }
                    recipientList.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
                    if (objAdapter != null)
                    {
                        objAdapter.Filter(searchText.Text);
                    }
                };

                // Setting the text to empty also fires TextChanged above. Filter therefore runs
                // with an empty string from both handlers, and the full list comes back either
                // way.
                searchClr.Click += delegate
                {
                    sLayout.SetBackgroundColor(Color.ParseColor("#918A80"));
                    searchText.Text = "";
                    if (objAdapter != null)
                    {
                        objAdapter.Filter(searchText.Text);
                    }
                    reusables.TimerReset(Activity);
                };
                // Switching to staff drops whatever was picked on the admin tab. Both lists and
                // the address are cleared before the new fetch, so a message goes to one group at
                // a time.
                staff.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);
                        preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        reci_page = preference.GetString("recipientpage", "");
                        // GetString returns "" when the key is missing, which differs from
                        // "staff", so the switch goes ahead.
                        if (reci_page != "staff")
                        {
                            CyteRix.cyteRix().toMessageAddress = "";
                            if (CyteRix.cyteRix().MsgsRecTeacherList.Count != 0)
                            {
                                CyteRix.cyteRix().MsgsRecTeacherList.Clear();
                            }
                            if (CyteRix.cyteRix().MsgsRecAdminList.Count != 0)
                            {
                                CyteRix.cyteRix().MsgsRecAdminList.Clear();
                            }
                            preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                            var prefEditor1 = preference.Edit();
                            prefEditor1.PutString("recipientpage", "staff");
                            prefEditor1.Apply();
                            // The select-all flag is reset with the lists so a select-all from the
                            // other tab is not kept. isRecipientsTeacher set to true records that
                            // the staff tab is now current.
                            reusables.isSelectAll = false;
                            reusables.isRecipientsTeacher = true;
                            staff.SetBackgroundResource(Resource.Drawable.new_message_box_light_bck);
                            admin.SetBackgroundResource(Resource.Drawable.new_message_box_dark_bck);
                            adminTxt.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.give_feedback_txtclr)));
                            teacherTxt.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.white)));
                            if (Common.isReachable())
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                CommunicationService objCommunicationsService = new CommunicationService(ServiceTag.GetMessageRecipients, this);
                                // The flag true requests the staff list. The result arrives later
                                // through downloadComplete, and that call hides the spinner.
                                objCommunicationsService.downloadMessagesRecipients(true);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(Activity);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Mirrors the staff handler, using "admin", isRecipientsTeacher false and fetch
                // flag false. In transition mode, if OnCreateView started its fetch, this button
                // is disabled and the handler cannot fire.
                admin.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);
                        preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        reci_page = preference.GetString("recipientpage", "");
                        if (reci_page != "admin")
                        {
                            CyteRix.cyteRix().toMessageAddress = "";
                            if (CyteRix.cyteRix().MsgsRecTeacherList.Count != 0)
                            {
                                CyteRix.cyteRix().MsgsRecTeacherList.Clear();
                            }
                            if (CyteRix.cyteRix().MsgsRecAdminList.Count != 0)
                            {
                                CyteRix.cyteRix().MsgsRecAdminList.Clear();
                            }
                            preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                            var prefEditor1 = preference.Edit();
                            prefEditor1.PutString("recipientpage", "admin");
                            prefEditor1.Apply();
                            reusables.isSelectAll = false;
                            reusables.isRecipientsTeacher = false;
                            admin.SetBackgroundResource(Resource.Drawable.new_message_box_light_bck);
                            staff.SetBackgroundResource(Resource.Drawable.new_message_box_dark_bck);
                            teacherTxt.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.give_feedback_txtclr)));
                            adminTxt.SetTextColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(Activity, Resource.Color.white)));
                            if (Common.isReachable())
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                CommunicationService objCommunicationsService = new CommunicationService(ServiceTag.GetMessageRecipients, this);
                                objCommunicationsService.downloadMessagesRecipients(false);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(Activity);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }
                };
                // Going back discards the selection: the address and both lists are cleared. It
                // then opens MessageActivity with "frompage" set to "compose" and finishes the
                // current activity so it does not stay on the back stack.
                leftArrowbtn.Click += delegate
                {
                    try
                    {
                        reusables.TimerReset(Activity);

                        CyteRix.cyteRix().toMessageAddress = "";
                        if (CyteRix.cyteRix().MsgsRecTeacherList.Count != 0)
                        {
                            CyteRix.cyteRix().MsgsRecTeacherList.Clear();
                        }
                        if (CyteRix.cyteRix().MsgsRecAdminList.Count != 0)
                        {
                            CyteRix.cyteRix().MsgsRecAdminList.Clear();
                        }

                        preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        var prefEditor = preference.Edit();
                        prefEditor.PutString("frompage", "compose");
                        prefEditor.Apply();
                        Intent intent = new Intent(Activity, typeof(MessageActivity));
                        StartActivity(intent);
                        Activity.Finish();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                };
                addBtn.Click += delegate
                {

                    try
                    {
                        reusables.TimerReset(Activity);
                        // Selections live in the shared CyteRix lists, not in this fragment.
                        // At least one entry in either list is needed to leave.
                        if (CyteRix.cyteRix().MsgsRecTeacherList.Count > 0 || CyteRix.cyteRix().MsgsRecAdminList.Count > 0)
                        {
                            // Unlike the back arrow, this path leaves the lists intact, so the
                            // chosen recipients are still in CyteRix when MessageActivity starts.
                            preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                            var prefEditor = preference.Edit();
                            prefEditor.PutString("frompage", "compose");
                            prefEditor.Apply();
                            Intent intent = new Intent(Activity, typeof(MessageActivity));
                            StartActivity(intent);
                            Activity.Finish();
                        }
                        else
                        {
                            // With nothing selected, the user stays on this screen and sees an
                            // alert.
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowErrorMessage(Activity, "Alert", "Please select at least one Recipient.");
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
                    }

                };
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);

            }
            return view;
        }
        #region Interfaces
        /// <summary>
        /// Called only from downloadComplete, after objAdapter has been replaced. Hiding the
        /// spinner and setting the adapter together end the loading state.
        /// </summary>
        public void Databinding()
        {
            progressBar.Visibility = ViewStates.Gone;
            recipientList.Adapter = objAdapter;
        }

        /// <summary>
        /// Only GetMessageRecipients is handled; other tags are ignored. Each completed download
        /// replaces the adapter with a new general_adapter_1. It is built with the tag
        /// "AddRecipients_Message", a one-item list holding an empty string, and recipientList.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.GetMessageRecipients)
                {
                    objAdapter = new general_adapter_1(Activity, 0, "AddRecipients_Message", new System.Collections.Generic.List<string> { "" }, recipientList);
                    Databinding();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);

            }
        }
        /// <summary>
        /// error and socketError behave the same. Each stops the spinner and shows one generic
        /// retry message, and leaves the list as it was.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        #endregion
    }
}
