/*
 * Shows a screen for picking e-mail recipients from a staff tab and an administration tab, and
 * hands the pick back to EmailActivity. OnCreateView wires the controls, clears any earlier
 * selection held in the shared CyteRix instance and starts a CommunicationService download for the
 * starting tab. When that request ends, downloadComplete builds a general_adapter_1 and binds it
 * to the list; error and socketError only hide the progress bar and show an alert. The "AppData"
 * shared preferences link the handlers: "recipientpage" records which tab is current, "isReply" is
 * read once on open, and "frompage" is written just before returning to EmailActivity. The Add
 * button copies the working TO, CC and BCC lists into their Final counterparts and leaves only if
 * at least one of them is non-empty.
 */
using System;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using VelbeTix;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace ParentPlus_Android
{
    /// <summary>
    /// Each CommunicationService is built with this instance. downloadComplete, error and
    /// socketError are the members that end the progress state after a request.
    /// </summary>
    public class AddRecipientsFragment : Android.Support.V4.App.Fragment, iCyteRixervice
    {
        ListView recipientList;
        LinearLayout staff, admin, leftArrowbtn,addBtn,searchClr,searchIcon;
        TextView teacherTxt, adminTxt;
        EditText searchText;
        general_adapter_1 objAdapter;
        int emailId;
        /// <summary>
        /// isReply is read from preferences once in OnCreateView and is not re-read by the click
        /// handlers. reci_page holds the "recipientpage" value read by the most recent tab click.
        /// </summary>
        string isReply = "", fromPage, reci_page;
        ISharedPreferences preference;
        LinearLayout progressBar;
        /// <summary>
        /// Stores the e-mail id and source page for callers that build the fragment directly.
        /// </summary>
        public AddRecipientsFragment(int _emailId, string _fromPage)
        {
            emailId = _emailId;
            fromPage = _fromPage;
        }
        /// <summary>
        /// Android recreates fragments through the parameterless constructor. In that case emailId
        /// stays 0 and fromPage stays null.
        /// </summary>
        public AddRecipientsFragment()
        {
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.addrecipients_fragment, container, false);
            // Any exception during setup is logged through generalInsight and the inflated view is
            // still returned. The handlers registered after the failing line stay unwired.
            try
            {
                staff = view.FindViewById<LinearLayout>(Resource.Id.lay_staff);
                admin = view.FindViewById<LinearLayout>(Resource.Id.lay_administration);
                leftArrowbtn = view.FindViewById<LinearLayout>(Resource.Id.lay_back);
                addBtn = view.FindViewById<LinearLayout>(Resource.Id.lay_Add);
                teacherTxt = view.FindViewById<TextView>(Resource.Id.txt_teacher);
                adminTxt = view.FindViewById<TextView>(Resource.Id.txt_administration);
                searchText = view.FindViewById<EditText>(Resource.Id.editCoursesSearch);
                recipientList = view.FindViewById<ListView>(Resource.Id.recipientlist);
                searchClr = view.FindViewById<LinearLayout>(Resource.Id.lay_clearsearch);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.lay_pgbar);
                searchIcon = view.FindViewById<LinearLayout>(Resource.Id.lay_searchicon);
                View sLayout = view.FindViewById(Resource.Id.searchLayout);

                // The search icon is only decoration. The clear button stays hidden until the
                // search box holds text.
                searchIcon.Clickable = false;
                searchClr.Visibility = Android.Views.ViewStates.Gone;

                // With the new-year transition flag set, the staff tab is hidden and only the
                // administration list is offered.
                if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                {
                    view.FindViewById<LinearLayout>(Resource.Id.lay_staff).Visibility = ViewStates.Gone;
                }
                else
                {
                    view.FindViewById<LinearLayout>(Resource.Id.lay_staff).Visibility = ViewStates.Visible;
                }

                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                isReply = preference.GetString("isReply", "");

                // The chosen addresses and recipient lists live in the shared CyteRix instance
                // and outlive this screen. They are reset on every open so an earlier pick does
                // not show up as already selected.
                CyteRix.cyteRix().toEmailAddressesnew = "";
                CyteRix.cyteRix().ccEmailAddressesnew = "";
                CyteRix.cyteRix().bccEmailAddressesnew = "";

                if (CyteRix.cyteRix().EmailRecipientsTeacherList.Count != 0)
                {
                    CyteRix.cyteRix().EmailRecipientsTeacherList.Clear();
                }
                if (CyteRix.cyteRix().EmailRecipientsAdminList.Count != 0)
                {
                    CyteRix.cyteRix().EmailRecipientsAdminList.Clear();
                }
                // Without a connection no request is made and the list stays empty. The user can
                // retry by switching tabs, which runs its own reachability check.
                if (Common.isReachable())
                {
                    progressBar.Visibility = ViewStates.Visible;
                    // downloadComplete branches on this tag. In the transition branch below, the
                    // request is made with false, but the tag stays GetEmailTeacherRecipients.
                    CommunicationService srvc = new CommunicationService(ServiceTag.GetEmailTeacherRecipients, this);
                    if (CyteRix.cyteRix().userDetailsInfo.UserDetails.UserLoginInfo.NewYearTransitionEnabled)
                    {
                        srvc.downloadEmailRecipients(false);
                        // Recording "admin" makes a later tap on the admin tab take the "same tab"
                        // path. Disabling the button stops that tap altogether while it is the
                        // only tab.
                        preference.Edit().PutString("recipientpage", "admin").Apply();
                        admin.SetBackgroundResource(Resource.Drawable.roundbutton);
                        adminTxt.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.black_color)));
                        admin.Enabled = false;
                    }
                    else
                    {
                        srvc.downloadEmailRecipients(true);
                        // "staff" is recorded as the current tab, so tapping staff again only
                        // clears the search instead of reloading.
                        preference.Edit().PutString("recipientpage", "staff").Apply();
                        admin.Enabled = true;
                    }
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }

                // Runs on every edit, including edits made in code such as setting Text to "". If
                // searchClr is null it is looked up again instead of toggled. Filtering is skipped
                // until a download has produced an adapter.
                searchText.TextChanged += delegate
                {
                    if (searchClr != null)
                    {
                        if (searchText.Text.Length > 0)
                        {
                            searchClr.Visibility = Android.Views.ViewStates.Visible;
                        }
                        else
                        {
                            searchClr.Visibility = Android.Views.ViewStates.Gone;
                        }
                    }
                    else{ searchClr = view.FindViewById<LinearLayout>(Resource.Id.lay_clearsearch);  }
                    // The list background is forced to white on every keystroke.
                    recipientList.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                    if (objAdapter != null)
                        objAdapter.Filter(searchText.Text);
                };

                // Setting Text to "" already raises TextChanged, which filters with the empty
                // string. The explicit Filter call below then runs a second time with the same
                // value.
                searchClr.Click += delegate
                {
                    sLayout.SetBackgroundColor(Android.Graphics.Color.ParseColor("#918A80"));
                    searchText.Text = "";
                    if (objAdapter != null)
                        objAdapter.Filter(searchText.Text);
                    reusables.TimerReset(Activity);
                };

                // The tab is decided by the stored "recipientpage" value, not by the button state.
                // Tapping the tab that is already current only clears the search. Switching tabs
                // discards every pick made so far, because the address strings and both recipient
                // lists are reset before the new list is downloaded.
                staff.Click += (s, e) =>
                 {
                     try
                     {
                         reusables.TimerReset(Activity);
                         // The preferences are fetched again here because the handler can run long
                         // after OnCreateView, and the admin handler may have changed
                         // "recipientpage" in between.
                         preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                         reci_page = preference.GetString("recipientpage", "");
                         if (reci_page != "staff")
                         {
                             CyteRix.cyteRix().toEmailAddressesnew = "";
                             CyteRix.cyteRix().ccEmailAddressesnew = "";
                             CyteRix.cyteRix().bccEmailAddressesnew = "";
                             if (CyteRix.cyteRix().EmailRecipientsTeacherList.Count != 0)
                             {
                                 CyteRix.cyteRix().EmailRecipientsTeacherList.Clear();
                             }
                             if (CyteRix.cyteRix().EmailRecipientsAdminList.Count != 0)
                             {
                                 CyteRix.cyteRix().EmailRecipientsAdminList.Clear();
                             }

                             preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                             ISharedPreferencesEditor preferenceEditor = preference.Edit();
                             // The new tab is written before the download starts, so a second tap
                             // during loading takes the "same tab" path and does not start another
                             // request.
                             preferenceEditor.PutString("recipientpage", "staff");
                             preferenceEditor.Apply();

                             // Resets select-all and marks the teacher tab in the shared reusables
                             // flags, so they match the list that is about to load.
                             reusables.isSelectAll = false;
                             reusables.isRecipientsTeacher = true;
                             staff.SetBackgroundResource(Resource.Drawable.roundbuttonselect);
                             admin.SetBackgroundResource(Resource.Drawable.roundbutton);
                             adminTxt.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.black_color)));
                             teacherTxt.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.white)));
                             if (Common.isReachable())
                             {
                                 progressBar.Visibility = ViewStates.Visible;
                                 // A new service object is made for each switch. Its tag routes
                                 // the result to the teacher branch of downloadComplete.
                                 CommunicationService srvc = new CommunicationService(ServiceTag.GetEmailTeacherRecipients, this);
                                 srvc.downloadEmailRecipients(true);
                             }
                             else
                             {
                                 progressBar.Visibility = ViewStates.Gone;
                                 reusables.ShowNetworkAlertMessage(Activity);
                             }
                         }
                         else
                         {
                             // Clearing the text raises TextChanged, which refilters the current
                             // adapter with an empty filter.
                             searchText.Text = "";
                             searchClr.Visibility = ViewStates.Gone;
                         }
                     }
                     catch (Exception ex)
                     {
                         reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                     }
                 };

                // Mirrors the staff handler, using the "admin" page value, the
                // GetEmailAdminRecipients tag and a request argument of false.
                admin.Click += (s, e) =>
                {
                    try
                    {
                        reusables.TimerReset(Activity);
                        preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        reci_page = preference.GetString("recipientpage", "");
                        if (reci_page != "admin")
                        {
                            CyteRix.cyteRix().toEmailAddressesnew = "";
                            CyteRix.cyteRix().ccEmailAddressesnew = "";
                            CyteRix.cyteRix().bccEmailAddressesnew = "";
                            if (CyteRix.cyteRix().EmailRecipientsTeacherList.Count != 0)
                            {
                                CyteRix.cyteRix().EmailRecipientsTeacherList.Clear();
                            }
                            if (CyteRix.cyteRix().EmailRecipientsAdminList.Count != 0)
                            {
                                CyteRix.cyteRix().EmailRecipientsAdminList.Clear();
                            }

                            preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                            ISharedPreferencesEditor preferenceEditor = preference.Edit();
                            preferenceEditor.PutString("recipientpage", "admin");
                            preferenceEditor.Apply();

                            reusables.isSelectAll = false;
                            // False selects the administration side in the shared reusables flag
                            // that the staff handler sets to true.
                            reusables.isRecipientsTeacher = false;
                            admin.SetBackgroundResource(Resource.Drawable.roundbuttonselect);
                            staff.SetBackgroundResource(Resource.Drawable.roundbutton);
                            teacherTxt.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.black_color)));
                            adminTxt.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.white)));
                            if (Common.isReachable())
                            {
                                progressBar.Visibility = ViewStates.Visible;
                                CommunicationService srvc = new CommunicationService(ServiceTag.GetEmailAdminRecipients, this);
                                srvc.downloadEmailRecipients(false);
                            }
                            else
                            {
                                progressBar.Visibility = ViewStates.Gone;
                                reusables.ShowNetworkAlertMessage(Activity);
                            }
                        }
                        else
                        {
                            searchText.Text = "";
                            searchClr.Visibility = ViewStates.Gone;
                        }
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Returns to EmailActivity without touching the Final lists, so the compose screen
                // keeps whatever recipients were committed before this screen opened.
                leftArrowbtn.Click += (s, e) =>
                {
                    try
                    {
                        reusables.TimerReset(Activity);
                        preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                        ISharedPreferencesEditor preferenceEditor = preference.Edit();
                        // "yes_draft" sends the compose screen back in draft mode. Any other
                        // value, including the empty default, gives plain "compose".
                        if (isReply == "yes_draft")
                        {
                            preferenceEditor.PutString("frompage", "compose_draft");
                        }
                        else
                        {
                            preferenceEditor.PutString("frompage", "compose");
                        }
                        preferenceEditor.Apply();
                        Intent intent = new Intent(Activity, typeof(EmailActivity));
                        // The host activity is finished after EmailActivity starts, so back
                        // navigation does not return to this picker.
                        StartActivity(intent);
                        Activity.Finish();
                    }
                    catch (Exception ex)
                    {
                        reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                };

                // Commits the working selection. The six Final lists are emptied and then refilled
                // from the TO, CC and BCC lists of both groups, so repeated taps never duplicate
                // entries. For example, two teachers on TO and one admin on CC give
                // TeacherListTOFinal two entries, AdminListCCFinal one entry and the other four
                // lists none, so the screen navigates away.
                addBtn.Click += (s, e) =>
                 {
                     try
                     {
                         reusables.TimerReset(Activity);
                         if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Clear();
                         }
                         if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Clear();
                         }
                         if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Clear();
                         }
                         if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Clear();
                         }
                         if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Clear();
                         }
                         if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0)
                         {
                             CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Clear();
                         }
                         CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListTO);
                         CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListCC);
                         CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.AddRange(CyteRix.cyteRix().EmailRecipientsTeacherListBCC);

                         CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListTO);
                         CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListCC);

                         CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.AddRange(CyteRix.cyteRix().EmailRecipientsAdminListBCC);

                         // At least one recipient in any of the six lists is enough to leave. With
                         // all six empty, the user stays here and sees an alert.
                         if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count > 0 || CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count > 0 ||
                            CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count > 0 || CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count > 0 ||
                            CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count > 0 || CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count > 0)
                         {
                             // Uses the same frompage rule as the back button, so the compose
                             // screen opens in the same mode either way.
                             preference = Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                             ISharedPreferencesEditor preferenceEditor = preference.Edit();
                             if (isReply == "yes_draft")
                             {
                                 preferenceEditor.PutString("frompage", "compose_draft");
                             }
                             else
                             {
                                 preferenceEditor.PutString("frompage", "compose");
                             }
                             preferenceEditor.Apply();
                             Intent intent = new Intent(Activity, typeof(EmailActivity));
                             StartActivity(intent);
                             Activity.Finish();

                         }
                         else
                         {
                             progressBar.Visibility = ViewStates.Gone;
                             reusables.ShowErrorMessage(Activity, "Alert", "Please select at least one E-Mail Recipient.");
                         }
                     }
                     catch (Exception ex)
                     {
                         reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                     }
                 };
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // Returned even when setup failed, so the fragment still shows its layout.
            return view;
        }
        /// <summary>
        /// Must run only after objAdapter has been assigned. Hiding the progress bar here marks the
        /// end of a successful load.
        /// </summary>
        public void Databinding()
        {
            progressBar.Visibility = ViewStates.Gone;
            recipientList.Adapter = objAdapter;
        }

        /// <summary>
        /// Each successful tag clears its first-time flag and replaces the adapter. A new adapter
        /// starts unfiltered, so text already in the search box is not applied until the next edit.
        /// Any other tag is ignored and leaves the progress bar visible.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.GetEmailTeacherRecipients)
                {
                    reusables.isRecipientsTeacherFirstTime = false;
                    // The adapter is given the list view itself along with the "AddRecipients"
                    // mode string.
                    objAdapter = new general_adapter_1(Activity, 0, "AddRecipients", new List<string>() { "" }, recipientList);
                    Databinding();
                }
                else if (tag == ServiceTag.GetEmailAdminRecipients)
                {
                    reusables.isRecipientsAdminFirstTime = false;
                    objAdapter = new general_adapter_1(Activity, 0, "AddRecipients", new List<string>() { "" }, recipientList);
                    Databinding();
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Hides the progress bar and shows an alert. The list keeps whatever adapter it had, and
        /// no retry is made.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }

        /// <summary>
        /// Shows the same message as error, so the user cannot tell a socket failure from any other
        /// failure.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }
}
