/*
 * Shows the inbox as an expandable list grouped into Today, Yesterday and Older. The groups come
 * either from a fresh download through CommunicationService or, in delete mode, from those already
 * held in reusables.InboxSorted. OnCreateView looks up the views and resets shared compose state
 * and preferences, then either builds the delete-mode adapter or starts the download. The service
 * calls back downloadComplete, which runs SortMails to fill InboxSorted and attach a fresh
 * adapter. Tapping a mail stores its id in the "AppData" preferences and opens EmailActivity; the
 * search box and select-all checkbox act on whichever adapter is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Text;
using Android.Widget;

using VelbeTix;

namespace ParentPlus_Android
{
	/// <summary>
	///  Used to manage eMail Inbox fragments   
	/// </summary>
	public class EmailInboxFragment : Android.Support.V4.App.Fragment, iCyteRixervice
	{
		ExpandableListView email_Expandlist;
		ExpendListAdapter emailInboxadapter;
		EditText searchText;
		CheckBox delSelectAll;
		RelativeLayout delete_selectall;
		/// <summary>
		/// Copy of the downloaded recipient list taken by the last SortMails call; it is empty
		/// rather than null when the download returned no list.
		/// </summary>
		private List<EmailRecipientListDetail> grds;
		ISharedPreferences preference;
		LinearLayout progressBar;
		/// <summary>
		/// "enable" selects delete mode, which reuses the sorted groups without a download; any
		/// other value, including the empty default, starts a fresh download.
		/// </summary>
		string deleteOption = "";

		public EmailInboxFragment(string _deleteOption)
		{
			deleteOption = _deleteOption;
			// Storing the option in Arguments lets it survive recreation, because Android rebuilds
			// a fragment through the parameterless constructor and OnCreate then reads the value
			// back.
			Bundle args = new Bundle();
			args.PutString("deleteOption", _deleteOption);
			Arguments = args;
		}

		public EmailInboxFragment()
		{
		}

		/// <summary>
		/// OnCreate() initialises the fragment.
		/// </summary>
		/// <param name="savedInstanceState"></param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			if (Arguments != null)
			{
				// A missing key yields "", so a fragment recreated without arguments falls back to
				// the download path.
				deleteOption = Arguments.GetString("deleteOption", "");
			}
		}

		/// <summary>
		/// OnCreateView() invokes once the fragment drawn its UI for the first time.
		/// </summary>
		/// <param name="inflater"> method to work with fragments</param>
		/// <param name="container"> container or attach view for the fragment</param>
		/// <param name="savedInstanceState"></param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
																				 Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.expandablelist, container, false);
			try
			{
				// The search box belongs to the hosting activity's layout, not to the inflated
				// fragment view, so it is found through Activity.
				searchText = Activity.FindViewById<EditText>(Resource.Id.search_item);
				progressBar = view.FindViewById<LinearLayout>(Resource.Id.ll_progress);

				// Resetting the recipient flags and clearing every TO, CC and BCC list below means
				// a later compose starts with no recipients left over from an earlier one.
				reusables.isRecipientsTeacherFirstTime = true;
				reusables.isRecipientsAdminFirstTime = true;

				CyteRix.cyteRix().toEmailAddressesnew = "";
				CyteRix.cyteRix().ccEmailAddressesnew = "";
				CyteRix.cyteRix().bccEmailAddressesnew = "";
				if (CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsTeacherListTOFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsAdminListTOFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsTeacherListCCFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsAdminListCCFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsTeacherListBCCFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsAdminListBCCFinal.Clear();
				}
				if (CyteRix.cyteRix().EmailRecipientsFinalList.Count != 0) {
					CyteRix.cyteRix().EmailRecipientsFinalList.Clear();
				} 

				delete_selectall = Activity.FindViewById<RelativeLayout>(Resource.Id.delete_selectall);
				email_Expandlist = view.FindViewById<ExpandableListView>(Resource.Id.elvMain);
				// In delete mode the delete bar is shown only when at least one group exists; if
				// InboxSorted is null, no adapter is attached to the list.
				if (deleteOption == "enable")
				{
					if (reusables.InboxSorted != null)
					{
						if (reusables.InboxSorted.Count == 0)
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
				else {

					// The progress bar and email_Expandlist are assigned before this point because
					// downloadComplete and SortMails use them when the results arrive.
					if (Common.isReachable())
					{ 
						progressBar.Visibility = ViewStates.Visible;
						CommunicationService cs = new CommunicationService(ServiceTag.EmailList, this);
						cs.downloadEmailsInfoList("Inbox");
					}
					else
					{
						progressBar.Visibility = ViewStates.Gone;
						reusables.ShowNetworkAlertMessage(Activity);  
					}
				}

				// Resets the stored email id to 0 and clears the reply flag, so the mail screen
				// does not pick up a previous selection.
				preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
				ISharedPreferencesEditor prefEditor = preference.Edit();
				prefEditor.PutInt("emailId", 0);
				prefEditor.PutString("isReply", "");
				prefEditor.Apply();

				email_Expandlist.ChildClick += delegate (object sender, ExpandableListView.ChildClickEventArgs e) {
				reusables.messageAndEmailBackpress = false;
				reusables.TimerReset(Activity);
				int childPosition = e.ChildPosition;
				int groupPosition = e.GroupPosition;

				// Group and child positions index reusables.tempEmailsInbox, so that list has to
				// line up with the rows the list view currently shows.
				int emailID = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].EmailID;
				string senderName = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].SenderName;
				
				// Apply makes the values visible in memory at once, so EmailActivity can read
				// frompage, emailId and senderName as soon as it starts.
				preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
				ISharedPreferencesEditor prefEditorrr = preference.Edit();
				prefEditorrr.PutString("frompage", "detail");
				prefEditorrr.PutInt("emailId", emailID);
				prefEditorrr.PutString("senderName", senderName);
				prefEditorrr.Apply();

				Intent emailIntent = new Intent(Activity, typeof(EmailActivity));
				StartActivity(emailIntent);
				// Finishing the host activity removes it from the back stack after handing over to
				// EmailActivity.
				Activity.Finish();
			};

				preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
				ISharedPreferencesEditor prefEditor2 = preference.Edit();
				prefEditor2.PutString("subject", "");
				prefEditor2.PutString("compose", "");
				prefEditor2.Apply();  
				
				searchText.TextChanged += async (sender, e) =>
				{
					// Typing before the first adapter is attached, for example while the download
					// is running, has no effect.
					if (emailInboxadapter != null)
					{
						await emailInboxadapter.searchEmailText(searchText.Text);
					}
				};

				delSelectAll = Activity.FindViewById<CheckBox>(Resource.Id.delselectall);
				delSelectAll.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e) {
					reusables.TimerReset(Activity);
					if (e.IsChecked)
					{
						// Select-all gathers the EmailID of every mail across all groups; for
						// example, groups of 2 and 3 mails give 5 ids. Unchecking empties the list
						// again.
						if (reusables.EmailIds_todelete != null)
						{
							reusables.EmailIds_todelete.Clear();
						}
						reusables.isSelectAllDelete = true;
						for (int j = 0; j < reusables.InboxSorted.Count; j++)
						{
							for (int i = 0; i < reusables.InboxSorted[j].emailDetails.Count; i++)
							{
								reusables.EmailIds_todelete.Add(reusables.InboxSorted[j].emailDetails[i].EmailID);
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
					// Rebuilds the delete-mode adapter after each change so the rows are redrawn
					// against the new selection.
					ForDeleteEmail();
				};
			}
			catch (Exception ex)
			{
				// Any failure during setup is logged and the inflated view is still returned,
				// possibly without some handlers attached.
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}

			return view;
		}

		/// <summary>
		/// Used to sort the mails according to today, yesterday and other.
		/// </summary>
		public void SortMails()
		{
			try
			{
				if (reusables.InboxSorted != null)
				{
					reusables.InboxSorted.Clear();
				}

				if (reusables.EmailIds_todelete != null)
				{
					reusables.EmailIds_todelete.Clear();
				}
				reusables.InboxSorted = new List<reusables.InboxItems>();
				reusables.InboxItems emailItems = new reusables.InboxItems();

				if (CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList != null)
				{
					grds = CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList.ToList();
				}
				else
				{
					CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList = new EmailRecipientListDetail[0];
					grds = CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList.ToList();
				}

				// Sorting mails by Today

				List<EmailRecipientListDetail> todayEmails = grds.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.Date);
				// Buckets compare calendar dates only. If today is day D, a mail at 23:59 on D-1
				// goes to Yesterday and one on D-2 to Older. A mail dated after today matches no
				// bucket and is left out.
				emailItems.emailDetails = todayEmails;
				// Empty buckets are not added, so group 0 is Today only when mails from today
				// exist.
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Today";
					reusables.InboxSorted.Add(emailItems);
				}

				// Sorting mails by Yesterday                   
				todayEmails = grds.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.AddDays(-1).Date);
				// Each bucket gets a new InboxItems, because the previous instance has already
				// been added to InboxSorted and reusing it would overwrite that group.
				emailItems = new reusables.InboxItems();
				emailItems.emailDetails = todayEmails;
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Yesterday";
					reusables.InboxSorted.Add(emailItems);
				}

				// Sorting mails by Older                   
				todayEmails = grds.FindAll(m => m.LastModifiedOn.Date < DateTime.Today.AddDays(-1).Date);
				emailItems = new reusables.InboxItems();
				emailItems.emailDetails = todayEmails;
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Older";
					reusables.InboxSorted.Add(emailItems);
				}

				// A new adapter built with -1, unlike the -2 used by ForDeleteEmail, replaces any
				// earlier one, so the search handler works on the freshly sorted groups.
				emailInboxadapter = new ExpendListAdapter(Activity, -1, "EmailInbox");
				email_Expandlist.SetAdapter(emailInboxadapter);
				emailInboxadapter.NotifyDataSetChanged();
				email_Expandlist.InvalidateViews();
				progressBar.Visibility = ViewStates.Gone;
			}
			catch (Exception ex) {
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// In order to delete the mails.
		/// </summary>
		public void ForDeleteEmail()
		{
			try
			{ 
				// Replaces the current adapter with one built with -2. Both delete-mode setup and
				// every select-all change call this.
				emailInboxadapter = new ExpendListAdapter(Activity, -2, "EmailInbox");
				email_Expandlist.SetAdapter(emailInboxadapter);
				emailInboxadapter.NotifyDataSetChanged();
				email_Expandlist.InvalidateViews();
			}
			catch (Exception ex) {
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void downloadComplete(ServiceTag tag)
		{
			try
			{
				reusables.TimerReset(Activity);
				// Only the EmailList tag leads to sorting; any other tag only resets the timer.
				if (tag == ServiceTag.EmailList)
				{
					SortMails();
				} 
			}
			catch (Exception ex) {
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void error()
		{
			// Service errors and socket errors end the same way: the spinner is hidden and the
			// same retry alert is shown.
			progressBar.Visibility = ViewStates.Gone;
			reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
		}

		public void socketError()
		{
			progressBar.Visibility = ViewStates.Gone;
			reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
		}
	}
}
