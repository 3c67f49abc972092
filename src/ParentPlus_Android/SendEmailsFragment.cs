/*
 * Shows sent mail as an expandable list grouped into Today, Yesterday and Older. The groups come
 * either from downloading the "Sent" folder through CommunicationService or, in delete mode, from
 * those already held in reusables.SentSorted. OnCreateView calls reusables.TimerReset, looks up
 * the views and chooses between the delete-mode adapter and the download. It then clears shared
 * compose state and preferences and wires the list, search and select-all handlers. The service
 * calls back downloadComplete, which runs SortMails to rebuild SentSorted and attach a fresh
 * adapter; tapping a row records the email id and opens EmailActivity.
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
using Android.Widget;

using VelbeTix;

namespace ParentPlus_Android
{
     /// <summary>
	///  Used to manage eMail Sent Emails fragments   
	/// </summary>
	public class SendEmailsFragment : Android.Support.V4.App.Fragment, iCyteRixervice
	{
		ExpandableListView email_Expandlist;
        ExpendListAdapter emailSentadapter;
		CheckBox delSelectAll;
		RelativeLayout delete_selectall;
		ISharedPreferences preference;
		LinearLayout progressBar;
		/// <summary>
		/// "enable" selects delete mode, which reuses SentSorted without downloading; any other
		/// value, including the empty default, starts a download.
		/// </summary>
		string deleteOption = "";

		public SendEmailsFragment(string _deleteOption)
		{
			deleteOption = _deleteOption;
			Bundle args = new Bundle();
			// Arguments survive fragment recreation through the parameterless constructor, and
			// OnCreate reads the option back from them.
			args.PutString("deleteOption", _deleteOption);
			Arguments = args;
		}

		public SendEmailsFragment()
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
				// With no stored key the option becomes "", which leads to the download path.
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
				reusables.TimerReset(Activity);
				email_Expandlist = view.FindViewById<ExpandableListView>(Resource.Id.elvMain);
				// The delete bar lives in the activity's layout, not the fragment view, so it is
				// found through Activity.
				delete_selectall = Activity.FindViewById<RelativeLayout>(Resource.Id.delete_selectall);
				progressBar = view.FindViewById<LinearLayout>(Resource.Id.ll_progress);
				if (deleteOption == "enable")
				{
					if (reusables.SentSorted != null)
					{
						// The delete bar is shown only when at least one sent group exists; when
						// SentSorted is null, no adapter is attached.
						if (reusables.SentSorted.Count == 0)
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

					// email_Expandlist and progressBar are already assigned here, which SortMails
					// needs when downloadComplete arrives.
					if (Common.isReachable())
					{
						progressBar.Visibility = ViewStates.Visible;
						CommunicationService cs = new CommunicationService(ServiceTag.EmailList, this);
						cs.downloadEmailsInfoList("Sent");
					}
					else
					{
						progressBar.Visibility = ViewStates.Gone;
						reusables.ShowNetworkAlertMessage(Activity);

					}

				}

				// Clearing the recipient flags and every TO, CC and BCC list means a later compose
				// starts without recipients from an earlier one.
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

				// Resets the stored email id to 0 and clears the reply flag, so the mail screen
				// does not reuse an old selection.
				preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
				ISharedPreferencesEditor prefEditor = preference.Edit();
				prefEditor.PutInt("emailId", 0);
				prefEditor.PutString("isReply", "");
				prefEditor.Apply();
				email_Expandlist.ChildClick += delegate (object sender, ExpandableListView.ChildClickEventArgs e) {
                    reusables.TimerReset(Activity);
					int childPosition = e.ChildPosition;
					int groupPosition = e.GroupPosition;

					// Positions index reusables.tempEmailsSent, which has to line up with the rows
					// shown. Only the id is stored, with frompage set to "detail_sent" rather than
					// the inbox's "detail".
					int emailID = reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].EmailID;

					preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
					ISharedPreferencesEditor prefEditorrr = preference.Edit();
					prefEditorrr.PutString("frompage", "detail_sent");
					prefEditorrr.PutInt("emailId", emailID);
					prefEditorrr.Apply();

					Intent emailIntent = new Intent(Activity, typeof(EmailActivity));
					StartActivity(emailIntent);
					// The host activity is finished once EmailActivity has been started, removing
					// it from the back stack.
					Activity.Finish();
				};

				preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
				ISharedPreferencesEditor prefEditor2 = preference.Edit();
				prefEditor2.PutString("subject", "");
				prefEditor2.PutString("compose", "");
				prefEditor2.Apply(); 

				// The search box comes from the activity layout; input is ignored until an adapter
				// exists.
				EditText searchText = Activity.FindViewById<EditText>(Resource.Id.search_item);
				searchText.TextChanged += async (sender, e) =>
				{
					if (emailSentadapter != null)
					{
						await emailSentadapter.searchEmailText(searchText.Text);
					}
				};

				delSelectAll = Activity.FindViewById<CheckBox>(Resource.Id.delselectall);
				delSelectAll.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e) {
					reusables.TimerReset(Activity);

					if (e.IsChecked)
					{
						if (reusables.EmailIds_todelete != null)
						{
							reusables.EmailIds_todelete.Clear();
						}
						reusables.isSelectAllDelete = true;
						// Checking collects the EmailID of every sent mail in every group; for
						// example, groups of 1 and 4 mails give 5 ids. Unchecking clears them.
						for (int j = 0; j < reusables.SentSorted.Count; j++)
						{
							for (int i = 0; i < reusables.SentSorted[j].emailDetails.Count; i++)
							{
								reusables.EmailIds_todelete.Add(reusables.SentSorted[j].emailDetails[i].EmailID);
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
					// Rebuilds the delete-mode adapter so the rows are redrawn against the new
					// selection.
					ForDeleteEmail();
				};
			}
			catch (Exception ex)
			{
				// Failures are logged and the view is still returned, possibly with some handlers
				// not attached.
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
			return view;
		}
       
		/// <summary>
		/// Used to sort the mails according to today, yesterday, older dates and stored in SentSorted.
		/// </summary>
		public void SortMails()
		{
			try
			{
				if (reusables.SentSorted != null)
				{
					reusables.SentSorted.Clear();
				}

				if (reusables.EmailIds_todelete != null)
				{
					reusables.EmailIds_todelete.Clear();
				}

				reusables.SentSorted = new List<reusables.SentItems>();
				reusables.SentItems emailItems = new reusables.SentItems();
				// A null list is replaced by an empty array, so ToList and FindAll run on empty
				// input and SentSorted ends up with no groups.
				if (CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList == null)
				{
					CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList = new EmailRecipientListDetail[0];
				}
				List<EmailRecipientListDetail> grds = CyteRix.cyteRix().EmailDetailInfo.EmailReceipientList.ToList();
				// Sorting mails by Today

				List<EmailRecipientListDetail> todayEmails = grds.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.Date);
				// Buckets use calendar dates only. With today as day D, a mail late on D-1 is
				// Yesterday, one on D-2 is Older, and one dated after today falls into none and is
				// not shown.
				emailItems.emailDetails = todayEmails;
				// Empty buckets are skipped, so group positions shift; group 0 is Yesterday when
				// nothing was sent today.
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Today";
					reusables.SentSorted.Add(emailItems);
				}

				// Sorting mails by Yesterday                   
				todayEmails = grds.FindAll(m => m.LastModifiedOn.Date == DateTime.Today.AddDays(-1).Date);
				// A fresh SentItems per bucket keeps the group already added from being
				// overwritten.
				emailItems = new reusables.SentItems();
				emailItems.emailDetails = todayEmails;
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Yesterday";
					reusables.SentSorted.Add(emailItems);
				}

				// Sorting mails by Older                   
				todayEmails = grds.FindAll(m => m.LastModifiedOn.Date < DateTime.Today.AddDays(-1).Date);
				emailItems = new reusables.SentItems();
				emailItems.emailDetails = todayEmails;
				if (emailItems.emailDetails.Count != 0)
				{
					emailItems.datesOrdered = "Date: Older";
					reusables.SentSorted.Add(emailItems);
				}

				// Built with -1, unlike the -2 in ForDeleteEmail; replacing the adapter lets the
				// search handler work on the new groups.
				emailSentadapter = new ExpendListAdapter(Activity, -1, "EmailSent");
				email_Expandlist.SetAdapter(emailSentadapter);
				emailSentadapter.NotifyDataSetChanged();
				email_Expandlist.InvalidateViews();
				progressBar.Visibility = ViewStates.Gone;
			}
			catch(Exception ex)
			{
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Attaches a fresh adapter built with -2; it is called from delete-mode setup and after
		/// every select-all change.
		/// </summary>
		public void ForDeleteEmail()
		{
			try
			{
				emailSentadapter = new ExpendListAdapter(Activity, -2, "EmailSent");
				email_Expandlist.SetAdapter(emailSentadapter);
				emailSentadapter.NotifyDataSetChanged();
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
				// Only the EmailList tag triggers sorting; other tags only reset the timer.
				if (tag == ServiceTag.EmailList)
				{
					SortMails();
				}
			}
			catch (Exception ex)
			{
				reusables.generalInsight(ex, GetType().Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void error()
		{
			// Hides the spinner and shows the same retry alert as socketError.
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
