/*
 * Shows the user's draft emails in an expandable list grouped by date, in either a browse mode or
 * a delete-selection mode chosen by the "deleteOption" argument. In browse mode, OnCreateView
 * starts a "Drafts" download, and a later downloadComplete call with ServiceTag.EmailList runs
 * SortMails to group the results into reusables.DraftSorted and bind a fresh adapter. Tapping a
 * row requests that email's details, and the EmailDetail callback saves the id to shared
 * preferences and opens EmailActivity. In delete mode, no download happens; the existing
 * DraftSorted is reused and the select-all checkbox fills reusables.EmailIds_todelete. State is
 * shared with other screens through the static reusables members and CyteRix.cyteRix(), which this
 * fragment both resets and fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeTix;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Microsoft.AppCenter.Analytics;


namespace ParentPlus_Android
{
    /// <summary>
    /// Each CommunicationService request is given this fragment as its second argument, and
    /// downloadComplete, error and socketError are the public methods here that act on a finished
    /// or failed request.
    /// </summary>
    public class DraftEmailsFragment : Android.Support.V4.App.Fragment, VelbeTix.iCyteRixervice
    {
        Android.Widget.ExpandableListView email_Expandlist;
        ExpendListAdapter emailDraftadapter;
        /// <summary>
        /// Set by the row-click handler and read later in the EmailDetail branch of
        /// downloadComplete, so a second tap before the first request finishes replaces the id that
        /// gets saved.
        /// </summary>
        int emailId = 0;
        /// <summary>
        /// Only the exact value "enable" selects delete mode; any other value, including the empty
        /// default, selects browse mode.
        /// </summary>
        private string deleteOption = "";
        CheckBox delSelectAll;
        RelativeLayout delete_selectall;
        ISharedPreferences preference;
        LinearLayout progressBar;
        /// <summary>
        /// The value is also written into Arguments because Android rebuilds fragments through the
        /// parameterless constructor, and OnCreate reads it back from there.
        /// </summary>
        public DraftEmailsFragment(string _deleteOption)
        {
            this.deleteOption = _deleteOption;
            Bundle args = new Bundle();
            args.PutString("deleteOption", _deleteOption);
            Arguments = args;
        }

        /// <summary>
        /// Used when Android recreates the fragment; deleteOption is then restored from Arguments
        /// in OnCreate.
        /// </summary>
        public DraftEmailsFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                // A missing key gives "", which selects browse mode.
                deleteOption = Arguments.GetString("deleteOption", "");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Drafts, container, false);
            try
            {
                email_Expandlist = (ExpandableListView)view.FindViewById(Resource.Id.emailList1);
                ImageView returnImageView = (ImageView)view.FindViewById(Resource.Id.img_cancel);
                // The select-all bar, the search box and the select-all checkbox are looked up in
                // the host Activity rather than in this fragment's view, so they must exist in the
                // activity's layout. If one is missing, its later use throws and the catch below
                // logs it.
                delete_selectall = (RelativeLayout)this.Activity.FindViewById(Resource.Id.Delete_selectMail);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.progress_bar);
                // Delete mode redraws the groups already in DraftSorted without downloading. If
                // DraftSorted is null, nothing is bound and the progress bar keeps its layout
                // default.
                if (deleteOption == "enable")
                {
                    if (reusables.DraftSorted != null)
                    {
                        // With no groups the select-all bar is hidden, but ForDeleteEmail still
                        // runs, so an adapter exists for the search box.
                        if (reusables.DraftSorted.Count == 0)
                        {
                            delete_selectall.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            delete_selectall.Visibility = ViewStates.Visible;
                        }
                        ForDeleteEmail();
                    }
                }
                else
                {
                    // The list only arrives later through downloadComplete, so the progress bar
                    // stays visible until SortMails or an error callback hides it.
                    if (Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        CommunicationService communicationService = new CommunicationService(ServiceTag.EmailList, this);
                        communicationService.downloadEmailsInfoList("Drafts");
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this.Activity);
                    }
                }
                // Compose state is reset every time this list is shown: both recipient flags are
                // set, the three address strings are emptied and all seven recipient lists are
                // cleared, so nothing from an earlier compose carries into a draft opened from
                // here.
                reusables.isRecipientsTeacherFirstTime = true;
                reusables.isRecipientsAdminFirstTime = true;
                CyteRix.cyteRix().toEmailAddressesnew = "";
                CyteRix.cyteRix().ccEmailAddressesnew = "";
                CyteRix.cyteRix().bccEmailAddressesnew = "";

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
                if (CyteRix.cyteRix().EmailRecipientsFinalList.Count != 0)
                {
                    CyteRix.cyteRix().EmailRecipientsFinalList.Clear();
                }

                // The group and child positions index into reusables.tempEmailsDraft; for example,
                // group 1 child 0 is the first draft in the second group. The timer reset runs
                // before the network check, so it happens even when offline.
                email_Expandlist.ChildClick += (sender, e) =>
                {
                    reusables.TimerReset(this.Activity);
                    int ChildPosition = e.ChildPosition;
                    int GroupPosition = e.GroupPosition;
                    emailId = reusables.tempEmailsDraft[GroupPosition].emailDetails[ChildPosition].EmailID;
                    if (Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        CommunicationService communicationService = new CommunicationService(ServiceTag.EmailDetail, this);
                        communicationService.downloadEmailDetails(emailId);
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(this.Activity);
                    }
                };
                // Blanks the subject, isReply and compose keys in the "AppData" preferences; Apply
                // writes them asynchronously.
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                ISharedPreferencesEditor edit = preference.Edit();
                edit.PutString("subject", "");
                edit.PutString("isReply", "");
                edit.PutString("compose", "");
                edit.Apply();

                EditText searchText = this.Activity.FindViewById<EditText>(Resource.Id.search_item);
                // Typing is ignored until SortMails or ForDeleteEmail has created an adapter.
                // Because both replace the adapter, the handler always searches the newest one.
                searchText.TextChanged += async (sender, e) =>
                {
                    if (emailDraftadapter != null)
                    {
                        await emailDraftadapter.searchEmailText(searchText.Text);
                    }
                };

                delSelectAll = this.Activity.FindViewById<CheckBox>(Resource.Id.delSelectAll);
                // When checked, the id list is cleared first and then filled with every EmailID in
                // every DraftSorted group, so groups of 2 and 3 drafts give 5 ids with no
                // duplicates from earlier selections. When unchecked, the flag is reset and the
                // list is emptied. Either way, the delete-mode adapter is rebuilt.
                delSelectAll.CheckedChange += (sender, e) =>
                {
                    reusables.TimerReset(this.Activity);
                    if (e.IsChecked)
                    {
                        if (reusables.EmailIds_todelete != null)
                        {
                            reusables.EmailIds_todelete.Clear();
                        }
                        reusables.isSelectAllDelete = true;
                        for (int i = 0; i < reusables.DraftSorted.Count; i++)
                        {
                            for (int j = 0; j < reusables.DraftSorted[i].emailDetails.Count; j++)
                            {
                                reusables.EmailIds_todelete.Add(reusables.DraftSorted[i].emailDetails[j].EmailID);
                            }
                        }
                    }
                    else
                    {
                        reusables.isSelectAllDelete = false;
                        if (reusables.EmailIds_todelete != null)
                        {
                            reusables.EmailIds_todelete.Clear();
                        }
                    }
                    ForDeleteEmail();
                };

            }
            catch (System.Exception e)
            {
                // The exception is logged with the class and method name, and the view is still
                // returned, so anything set up before the failure stays in effect.
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return view;

        }
        /// <summary>
        /// Rebuilds reusables.DraftSorted from
        /// CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList and binds a browse-mode adapter to
        /// it. Pending delete ids are discarded as well.
        /// </summary>
        public void SortMails()
        {
            try
            {
                if (reusables.DraftSorted != null)
                {
                    reusables.DraftSorted.Clear();
                }
                if (reusables.EmailIds_todelete != null)
                {
                    reusables.EmailIds_todelete.Clear();
                }
                // The old list is cleared before being replaced, so any other holder of that same
                // list object also sees it emptied.
                reusables.DraftSorted = new List<reusables.DraftItems>();
                reusables.DraftItems draftItems = new reusables.DraftItems();
                List<EmailRecipientListDetail> DateSortedList = CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList.ToList();
                // Sort emails based on date - begin
                List<EmailRecipientListDetail> tempSortedList = DateSortedList.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.Date);
                // Each bucket becomes its own DraftItems, and empty buckets are skipped, so
                // DraftSorted holds between zero and three groups, always in the order Today,
                // Yesterday, Older.
                draftItems.emailDetails = tempSortedList;
                if (draftItems.emailDetails.Count != 0)
                {
                    draftItems.datesOrdered = "Date: Today";
                    reusables.DraftSorted.Add(draftItems);
                }

                // Only the date part is compared. If today is the 10th, a draft modified on the
                // 10th goes to Today, on the 9th to Yesterday, and on the 8th or earlier to Older;
                // a date after today matches no bucket and is left out.
                tempSortedList = DateSortedList.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.Date.AddDays(-1));
                draftItems = new reusables.DraftItems();
                draftItems.emailDetails = tempSortedList;
                if (draftItems.emailDetails.Count != 0)
                {
                    draftItems.datesOrdered = "Date: Yesterday";
                    reusables.DraftSorted.Add(draftItems);
                }

                tempSortedList = DateSortedList.FindAll(m => m.LastModifiedOn.Date < DateTime.Today.Date.AddDays(-1));
                draftItems = new reusables.DraftItems();
                draftItems.emailDetails = tempSortedList;
                if (draftItems.emailDetails.Count != 0)
                {
                    draftItems.datesOrdered = "Date: Older";
                    reusables.DraftSorted.Add(draftItems);
                }
                // Sort emails based on date - end

                emailDraftadapter = new ExpendListAdapter(this.Activity, -1, "EmailDraft");
                // Browse mode builds the adapter with -1, while ForDeleteEmail uses -2; both pass
                // "EmailDraft". The progress bar is hidden only once binding has succeeded.
                email_Expandlist.SetAdapter(emailDraftadapter);
                emailDraftadapter.NotifyDataSetChanged();
                email_Expandlist.InvalidateViews();
                progressBar.Visibility = ViewStates.Gone;
            }
            catch (System.Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Replaces the list's adapter with a delete-mode one (-2) each time it is called; callers
        /// are the delete-mode setup and the select-all checkbox.
        /// </summary>
        public void ForDeleteEmail()
        {
            try
            {
                emailDraftadapter = new ExpendListAdapter(this.Activity, -2, "EmailDraft");
                email_Expandlist.SetAdapter(emailDraftadapter);
                emailDraftadapter.NotifyDataSetChanged();
                email_Expandlist.InvalidateViews();
            }
            catch (System.Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Dispatches on the request's tag: EmailList re-sorts and rebinds the list, while
        /// EmailDetail saves "compose_draft" and the clicked emailId to "AppData", then opens
        /// EmailActivity. The host activity is finished afterwards, which removes it from the back
        /// stack.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(this.Activity);
                if (tag == ServiceTag.EmailList)
                {
                    SortMails();
                }
                if (tag == ServiceTag.EmailDetail)
                {
                    progressBar.Visibility = ViewStates.Gone;

                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    ISharedPreferencesEditor edit = preference.Edit();
                    edit.PutString("frompage", "compose_draft");
                    edit.PutInt("emailId", emailId);
                    edit.Apply();

                    Intent emailIntent = new Intent(this.Activity, typeof(EmailActivity));
                    StartActivity(emailIntent);
                    this.Activity.Finish();
                }
            }
            catch (System.Exception e)
            {
                reusables.generalInsight(e, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Hides the progress bar and shows a generic alert; no retry is attempted and the list
        /// keeps whatever it showed before.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        /// <summary>
        /// Same handling as error: the progress bar is hidden and the same alert text is shown.
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(this.Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }

}
