/*
 * Drives one Android expandable list for several screens, choosing its behaviour from a tag string
 * fixed at construction: "AllGrades", "dailyATT", the "EmailInbox", "EmailSent" and "EmailDraft"
 * mailboxes, "MessageList", and a period-attendance mode used for "ATTperiod" and for any other
 * tag. Rows come from static lists on reusables and from
 * VelbeTix.CyteRix.cyteRix().student.periodAttendance, not from adapter-owned data. The mailbox
 * and message constructors copy a sorted list into a displayed temp list and an unfiltered copy.
 * searchEmailText and filterMessages rebuild the displayed list from that copy and then call
 * NotifyDataSetChanged. The list view calls GroupCount, GetChildrenCount, GetGroupView and
 * GetChildView, each branching on the same tag; an empty source yields one group drawn as a "No
 * data to display." row. In period mode with a reference other than -1, the GroupCount getter
 * fills periodATT, which the view methods then read, so it must run before them.
 */
using System;
using VelbeTix;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Globalization;
using Android.Preferences;

namespace ParentPlus_Android
{
	/// <summary>
	/// One instance serves one screen. _tag selects the data source in every override, so a tag
	/// outside the listed ones falls through to the period-attendance branches, not to an error.
	/// </summary>
	public class ExpendListAdapter : BaseExpandableListAdapter
	{
		/// <summary>
		/// Mode string, compared by exact, case-sensitive equality in every method and not
		/// reassigned after construction.
		/// </summary>
		private string _tag;
		/// <summary>
		/// Supplies the LayoutInflater for every row and is handed to each CheckedChangeListener so
		/// it can find the master delete checkbox.
		/// </summary>
		private Activity _activity;
		/// <summary>
		/// In the period branches, -1 (the default) reads the student's whole periodAttendance
		/// array; any other value switches to the filtered periodATT array, hides the teacher and
		/// course labels and expands group 0. In the email child branches, -2 shows the
		/// multi-select checkbox area.
		/// </summary>
		private int refrence_ints = -1;
		/// <summary>
		/// Filled only by the GroupCount getter when refrence_ints is not -1, and null until that
		/// getter has run once; GetChildrenCount, GetGroupView and GetChildView read it in that
		/// mode.
		/// </summary>
		PeriodAttendanceSummaryInfo[] periodATT;
		/// <summary>
		/// Set only by the four-argument constructor. The period filter in GroupCount calls IndexOf
		/// on it.
		/// </summary>
		private string _courseinfo;
		/// <summary>
		/// Stores the arguments, then for a mailbox or message tag replaces two shared lists: the
		/// temp list the view methods display and the filtered list that search and filtering
		/// rebuild from. Both are new List instances holding the same items, so clearing the
		/// displayed list later leaves the copy and the Sorted source intact. Other tags only store
		/// fields.
		/// </summary>
		public ExpendListAdapter(Activity activity, int stu_ref, string arg_tag)
		{
			try {
				_tag = arg_tag;
				_activity = activity;
				refrence_ints = stu_ref;
				if (arg_tag == "EmailInbox")
				{
					// ToList builds a separate list, so the Clear calls in searchEmailText empty
					// tempEmailsInbox without touching InboxSorted.
					reusables.tempEmailsInbox = reusables.InboxSorted.ToList();
					// The second list starts with the same items and serves as the unfiltered
					// source searchEmailText reads back from.
					reusables.tempEmailsFilteredListInbox = new List<reusables.InboxItems>();
					reusables.tempEmailsFilteredListInbox.AddRange(reusables.tempEmailsInbox);
				}
				else if (arg_tag == "EmailSent")
				{
					reusables.tempEmailsSent = reusables.SentSorted.ToList();
					reusables.tempEmailsFilteredListSent = new List<reusables.SentItems>();
					reusables.tempEmailsFilteredListSent.AddRange(reusables.tempEmailsSent);
				}
				else if (arg_tag == "EmailDraft")
				{
					reusables.tempEmailsDraft = reusables.DraftSorted.ToList();
					reusables.tempEmailsFilteredListDraft = new List<reusables.DraftItems>();
					reusables.tempEmailsFilteredListDraft.AddRange(reusables.tempEmailsDraft);
				}
				else if (arg_tag == "MessageList")
				{
					// tempMessageFilteredList is the source that both filterMessages and
					// searchEmailText rebuild tempMessageList from.
					reusables.tempMessageList = reusables.MessageSorted.ToList();
					reusables.tempMessageFilteredList = new List<reusables.MessageItems>();
					reusables.tempMessageFilteredList.AddRange(reusables.tempMessageList);
				}
			} catch (Exception ex) {
				// The exception is handed to reusables.generalInsight with the class and method
				// names, and construction completes, so fields assigned before the failure keep
				// their values.
				reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}


		/// <summary>
		/// Same as the three-argument constructor but also keeps courseinfo for the period filter.
		/// It has no "MessageList" case, so for that tag the shared message lists keep whatever
		/// they already held.
		/// </summary>
		public ExpendListAdapter(Activity activity, int stu_ref, string arg_tag,string courseinfo)
		{
			try
			{
				_tag = arg_tag;
				_activity = activity;
				refrence_ints = stu_ref;
				_courseinfo = courseinfo;
				if (arg_tag == "EmailInbox")
				{
					reusables.tempEmailsInbox = reusables.InboxSorted.ToList();
					reusables.tempEmailsFilteredListInbox = new List<reusables.InboxItems>();
					reusables.tempEmailsFilteredListInbox.AddRange(reusables.tempEmailsInbox);
				}
				else if (arg_tag == "EmailSent")
				{
					reusables.tempEmailsSent = reusables.SentSorted.ToList();
					reusables.tempEmailsFilteredListSent = new List<reusables.SentItems>();
					reusables.tempEmailsFilteredListSent.AddRange(reusables.tempEmailsSent);
				}
				else if (arg_tag == "EmailDraft")
				{
					reusables.tempEmailsDraft = reusables.DraftSorted.ToList();
					reusables.tempEmailsFilteredListDraft = new List<reusables.DraftItems>();
					reusables.tempEmailsFilteredListDraft.AddRange(reusables.tempEmailsDraft);
				}
			}
			catch (Exception ex)
			{
				reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Returns null for every position; the view methods index the shared lists themselves
		/// using groupPosition and childPosition.
		/// </summary>
		public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
		{
			return null;
		}

		/// <summary>
		/// The child ID is its position within its group, so child 0 of every group reports ID 0.
		/// </summary>
		public override long GetChildId(int groupPosition, int childPosition)
		{
			return childPosition;
		}

		/// <summary>
		/// Returns the number of child rows under a group, read from the list that matches _tag.
		/// The result starts at 0 and stays 0 for "AllGrades", for an empty source, for a negative
		/// position, and whenever an exception is caught and logged. GetChildView calls this method
		/// to spot each group's last row.
		/// </summary>
		public override int GetChildrenCount(int groupPosition)
		{
			int mdata = 0;
			try{
				// Nothing is counted here, so "AllGrades" groups report no children and the list
				// does not ask GetChildView for them.
				if(_tag == "AllGrades")
				{
				}
				else if (_tag == "dailyATT")
				{
					// Each daily attendance group has one child per entry in its AttendanceList.
					if (groupPosition <= reusables.dailyattendance.Count() && groupPosition >= 0)
					{
						mdata = reusables.dailyattendance[groupPosition].AttendanceList.Count();
					}
				}
				else if (_tag == "EmailInbox")
				{
					// An empty inbox still gives one placeholder group in GroupCount; reporting 0
					// here keeps that placeholder without children.
					if (reusables.tempEmailsInbox.Count == 0)
					{
						mdata = 0;
					}
					else if (groupPosition <= reusables.tempEmailsInbox.Count() && groupPosition >= 0)
					{
						mdata = reusables.tempEmailsInbox[groupPosition].emailDetails.Count;
					}
				}
				else if (_tag == "EmailSent")
				{
					// Same placeholder rule for the sent list.
					if (reusables.tempEmailsSent.Count == 0)
					{
						mdata = 0;
					}
					else if (groupPosition <= reusables.tempEmailsSent.Count() && groupPosition >= 0)
					{
						mdata = reusables.tempEmailsSent[groupPosition].emailDetails.Count;
					}
				}
				else if (_tag == "EmailDraft")
				{
					// Same placeholder rule for drafts.
					if (reusables.tempEmailsDraft.Count == 0)
					{
						mdata = 0;
					}
					else if (groupPosition <= reusables.tempEmailsDraft.Count() && groupPosition >= 0)
					{
						mdata = reusables.tempEmailsDraft[groupPosition].emailDetails.Count;
					}
				}
				else if (_tag == "MessageList")
				{
					// Same placeholder rule for messages; otherwise the count is the group's
					// messageDetails entries.
					if (reusables.tempMessageList.Count == 0)
					{
						mdata = 0;
					}
					else if (groupPosition <= reusables.tempMessageList.Count() && groupPosition >= 0)
					{
						mdata = reusables.tempMessageList[groupPosition].messageDetails.Count;
					}
				}
				else if (refrence_ints == -1)
				{
					if (groupPosition <= VelbeTix.CyteRix.cyteRix().student.periodAttendance.Count() && groupPosition >= 0)
					{
						mdata = VelbeTix.CyteRix.cyteRix().student.periodAttendance[groupPosition].AttendanceData.Length;
					}
				}
				else
				{
					// Filtered period mode reads periodATT as set by the GroupCount getter; if the
					// getter has not run, the null array throws and the catch leaves the count at
					// 0.
					if (groupPosition <= periodATT.Count() && groupPosition >= 0)
					{
						mdata = periodATT[groupPosition].AttendanceData.Length;
					}
				}
			}catch(Exception ex){
				reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
			// The value left in mdata when an exception was caught is returned, not an error.
			return mdata;
		}

		/// <summary>
		/// Every child row is selectable.
		/// </summary>
		public override bool IsChildSelectable(int groupPosition, int childPosition)
		{
			return true;
		}

		/// <summary>
		/// Returns null for every group, as GetChild does for children.
		/// </summary>
		public override Java.Lang.Object GetGroup(int groupPosition)
		{
			return null;
		}

		/// <summary>
		/// Group IDs are plain positions, matching GetChildId.
		/// </summary>
		public override long GetGroupId(int groupPosition)
		{
			return groupPosition;
		}

		/// <summary>
		/// Number of groups for the current tag. Every branch returns at least 1, so an empty
		/// source still yields one group, which GetGroupView turns into the "No data to display."
		/// row. Example: dailyattendance with 0 entries gives 1, with 4 entries gives 4.
		/// </summary>
		public override int GroupCount
		{
			get
			{
				if (_tag == "AllGrades")
				{
					// A null AllGradesSorted is treated like an empty one and gives the single
					// placeholder group.
					if(reusables.AllGradesSorted!=null){
						if(reusables.AllGradesSorted.Count()>0)
							return reusables.AllGradesSorted.Count();
						else
							return 1;
					}else{
						return 1;
					}
				}
				else if (_tag == "dailyATT")
				{
					// dailyattendance is assumed non-null here; Count() on it runs on every read.
					if (reusables.dailyattendance.Count() == 0)
					{
						return 1;
					}
					else
						return reusables.dailyattendance.Count();
				}
				else if (_tag == "EmailInbox")
				{
					// An empty inbox reports one group so the no-data row can be drawn.
					if (reusables.tempEmailsInbox.Count == 0)
					{
						return 1;
					}
					return reusables.tempEmailsInbox.Count();
				}
				else if (_tag == "EmailSent")
				{
					if (reusables.tempEmailsSent.Count == 0)
					{
						return 1;
					}
					return reusables.tempEmailsSent.Count();
				}
				else if (_tag == "EmailDraft")
				{
					if (reusables.tempEmailsDraft.Count == 0)
					{
						return 1;
					}
					return reusables.tempEmailsDraft.Count();
				}
				else if (_tag == "MessageList")
				{
					if (reusables.tempMessageList.Count == 0)
					{
						return 1;
					}
					return reusables.tempMessageList.Count();
				}
				else 
				{
					// Period modes. A null or empty student array gives one placeholder group, and
					// with refrence_ints at -1 there is one group per period. Otherwise this
					// getter has a side effect: it rebuilds periodATT on every read and reports
					// exactly one group.
					if (VelbeTix.CyteRix.cyteRix().student.periodAttendance != null)
					{
						if (VelbeTix.CyteRix.cyteRix().student.periodAttendance.Length == 0)
						{
							return 1;
						}
						if (refrence_ints == -1)
						{
							return VelbeTix.CyteRix.cyteRix().student.periodAttendance.Length;
						}
						else
						{
								// A period matches when both its CourseName and its CourseSection
								// occur as substrings of _courseinfo. Example: _courseinfo
								// "Algebra I - 03" matches a period with CourseName "Algebra I"
								// and CourseSection "03". Several periods can match, but only one
								// group is reported below.
								periodATT = (VelbeTix.CyteRix.cyteRix().student.periodAttendance.Where(r => (_courseinfo.IndexOf(r.CourseName) >= 0 && _courseinfo.IndexOf(r.CourseSection) >= 0))).ToArray();
						}
						// One group whether zero, one or several periods matched; with zero
						// matches GetGroupView draws the no-data row.
						return 1;
					}
					{
						// Reached only when periodAttendance is null, because every path inside
						// the if above returns.
						return 1;
					}
				}
			}
		}

		/// <summary>
		/// Builds the header row of one group, inflating a fresh layout on each call and not
		/// reusing the recycled convertView. Each tag branch returns a no_data view when its source
		/// is empty; otherwise it fills the row from the list at groupPosition. Exceptions inside a
		/// branch are logged and the view as it stands is returned.
		/// </summary>
		public override Android.Views.View GetGroupView(int groupPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			// Resets the shared HomeActivity.attendenceNavigation flag whenever any group header
			// is drawn, whatever the tag.
			HomeActivity.attendenceNavigation = false;
			if (_tag == "AllGrades")
			{
				// Only null is tested here; GroupCount's placeholder group for an empty list is
				// drawn through the normal path below.
				if (reusables.AllGradesSorted == null)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				try
				{
					// The last group is inflated from all_grades_last and every other group from
					// all_grades_mid.
					if (groupPosition == reusables.AllGradesSorted.Count() - 1)
					{
						convertView = _activity.LayoutInflater.Inflate(Resource.Layout.all_grades_last, null);
					}
					else
					{
						convertView = _activity.LayoutInflater.Inflate(Resource.Layout.all_grades_mid, null);
					}
					TextView subject_name = convertView.FindViewById<TextView>(Resource.Id.subject_name);
					subject_name.Text = reusables.AllGradesSorted[groupPosition].GradeName;
					{
						TextView grade_1 = convertView.FindViewById<TextView>(Resource.Id.grade_1);
						// Each swipe page shows two marking periods from markingReportCards: page
						// n fills grade_1 from index 2n and grade_2 from index 2n+1. Example:
						// RC_AllClasses_Swipe_Ref = 1 reads indexes 2 and 3.
						int k = reusables.RC_AllClasses_Swipe_Ref * 2;
						// When the page's index is past the end of markingReportCards, the cell is
						// not touched and keeps the layout's own text.
						if ((reusables.markingReportCards.Count > k))
						{
							int mpid = reusables.markingReportCards[k].MarkingPeriodId;
							// Find returns null when the class has no grade for that marking
							// period, and that cell is then left blank.
							string temp_grade = reusables.AllGradesSorted[groupPosition].GradesList.Find(r => r.MarkingPeriodId == mpid)?.GradeSymbol ?? "";
							// An empty GradeSymbol and a missing grade both end as an empty cell.
							if (temp_grade.Length > 0)
							{
								grade_1.Text = temp_grade;
							}
							else
							{
								grade_1.Text = "";
							}
						}
						TextView grade_2 = convertView.FindViewById<TextView>(Resource.Id.grade_2);
						// The second column uses the next marking period, index 2n+1, with the
						// same lookup and blank fallback as grade_1.
						k = reusables.RC_AllClasses_Swipe_Ref * 2 + 1;
						if ((reusables.markingReportCards.Count > k))
						{
							int mpid = reusables.markingReportCards[k].MarkingPeriodId;
							string temp_grade = reusables.AllGradesSorted[groupPosition].GradesList.Find(r => r.MarkingPeriodId == mpid)?.GradeSymbol ?? "";
							if (temp_grade.Length > 0)							
							{
								grade_2.Text = temp_grade;
							}
							else
							{
								grade_2.Text = "";
							}
						}
					}
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else if (_tag == "dailyATT")
			{
				// An empty daily list shows the no_data layout in place of a header.
				if (reusables.dailyattendance.Count() == 0)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				try
				{
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.attendance_expand_list_row_item, null);
					ImageView imgExpand = convertView.FindViewById<ImageView>(Resource.Id.imgExpand);
					// Expanded headers show the down arrow with the view_top_curve background;
					// collapsed ones show the plain arrow with view_rectangle.
					if (isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow_down_general);
						convertView.SetBackgroundResource(Resource.Drawable.view_top_curve);
					}
					else if (!isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow);
						convertView.SetBackgroundResource(Resource.Drawable.view_rectangle);
					}
					TextView txtView = convertView.FindViewById<TextView>(Resource.Id.txtView);
					txtView.Text = reusables.dailyattendance[groupPosition].AttendanceName;
					TextView txtStuValue01 = convertView.FindViewById<TextView>(Resource.Id.txtStuValue01);
					// RegisteredSchool equal to "MIS" gives the count badge the small_oval
					// background, and any other value small_circle; the same switch is repeated
					// for every badge and ribbon in this adapter.
					if (reusables.RegisteredSchool == "MIS")
					{
						txtStuValue01.SetBackgroundResource(Resource.Drawable.small_oval);
					}
					else
					{
						txtStuValue01.SetBackgroundResource(Resource.Drawable.small_circle);
					}
					// The badge shows the group's AttendanceCount, independent of how many child
					// rows it has.
					txtStuValue01.Text = (reusables.dailyattendance[groupPosition].AttendanceCount).ToString();
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else if (_tag == "EmailInbox")
			{
				if (reusables.tempEmailsInbox.Count == 0)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// The parent is cast to ExpandableListView and the group is expanded as its header
				// is drawn, so every inbox date group shows its emails open; a parent of another
				// type throws, is logged, and the incoming convertView is returned.
				try
				{
					((ExpandableListView)parent).ExpandGroup(groupPosition);
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_row_item, null);
					TextView contact_name = convertView.FindViewById<TextView>(Resource.Id.contact_name);
					// The header only shows the group's datesOrdered text; the emails themselves
					// are child rows.
					contact_name.Text = reusables.tempEmailsInbox[groupPosition].datesOrdered;
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}

			else if (_tag == "EmailSent")
			{
				if (reusables.tempEmailsSent.Count == 0)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// Sent groups are force-expanded and labelled the same way, from tempEmailsSent.
				try
				{
					((ExpandableListView)parent).ExpandGroup(groupPosition);
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_row_item, null);
					TextView contact_name = convertView.FindViewById<TextView>(Resource.Id.contact_name);
					contact_name.Text = reusables.tempEmailsSent[groupPosition].datesOrdered;
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else if (_tag == "EmailDraft")
			{
				if (reusables.tempEmailsDraft.Count == 0)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// Draft groups follow the same pattern, from tempEmailsDraft.
				try
				{
					((ExpandableListView)parent).ExpandGroup(groupPosition);
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_row_item, null);
					TextView contact_name = convertView.FindViewById<TextView>(Resource.Id.contact_name);
					contact_name.Text = reusables.tempEmailsDraft[groupPosition].datesOrdered;
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else if (_tag == "MessageList")
			{
				if (reusables.tempMessageList.Count == 0)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// Message groups are force-expanded too but use the week_row_item layout and its
				// week_date label.
				try
				{
					((ExpandableListView)parent).ExpandGroup(groupPosition);
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.week_row_item, null);
					TextView week_date = convertView.FindViewById<TextView>(Resource.Id.week_date);
					week_date.Text = reusables.tempMessageList[groupPosition].datesOrdered;
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else if (_tag == "ATTperiod")
			{
				// Period header for "ATTperiod": picks the PeriodAttendanceSummaryInfo for this
				// group, then lays out one badge per nonzero count. With refrence_ints not -1 the
				// period always comes from periodATT, which the GroupCount getter must already
				// have filled.
				PeriodAttendanceSummaryInfo currenttask = null;
				bool noData = false;
				if (VelbeTix.CyteRix.cyteRix().student.periodAttendance != null)
				{
					try
					{
						if (VelbeTix.CyteRix.cyteRix().student.periodAttendance.Length == 0)
						{
							noData = true;
						}
						else {
							// Filtered mode depends on periodATT; a null or empty array gives the
							// no-data row.
							if (refrence_ints != -1)
							{
								if (periodATT == null)
								{
									noData = true;
								}
								else if (periodATT.Count() == 0)
								{
									noData = true;
								}
								else
								{
									// GroupCount reports a single group in this mode, so
									// groupPosition here is 0 and the first matching period is
									// used.
									currenttask = periodATT[groupPosition];
								}
							}
							else
							{
								// Whole-list mode maps each group straight to the period at the
								// same index.
								currenttask = VelbeTix.CyteRix.cyteRix().student.periodAttendance[groupPosition];
							}
						}
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else
				{
					noData = true;
				}
				if (noData)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// Counts the badges added so far. It sets each badge's insert index and decides,
				// once three exist, whether later ones go to the second row.
				int replica_count = 0;
				convertView = _activity.LayoutInflater.Inflate(Resource.Layout.block_expand_list_row_item, null);
				ImageView imgExpand = convertView.FindViewById<ImageView>(Resource.Id.imgExpand);
				// Arrow and background change only in whole-list mode; in single-course mode the
				// header keeps the layout's defaults.
				if (refrence_ints == -1)
				{
					if (isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow_down_general);
						convertView.SetBackgroundResource(Resource.Drawable.view_top_curve);
					}
					else if (!isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow);
						convertView.SetBackgroundResource(Resource.Drawable.view_rectangle);
					}
				}
				View view_viewdddd_all = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
				TextView no_count = (TextView)view_viewdddd_all.FindViewById(Resource.Id.no_count);
				TextView count = (TextView)view_viewdddd_all.FindViewById(Resource.Id.count);
				if (reusables.RegisteredSchool == "MIS")
				{
					count.SetBackgroundResource(Resource.Drawable.small_oval);
				}
				else
				{
					count.SetBackgroundResource(Resource.Drawable.small_circle);
				}
				LinearLayout attendance_counts = (LinearLayout)convertView.FindViewById(Resource.Id.attendance_counts);
				// Both badge rows are cleared before filling, so they hold only the badges added
				// below.
				attendance_counts.RemoveAllViews();
				LinearLayout tardy_counts = (LinearLayout)convertView.FindViewById(Resource.Id.tardy_counts);
				tardy_counts.RemoveAllViews();

				// Absence badges go into attendance_counts in the fixed order ABS, AE, AU, each
				// only when its count is above zero, and each raises replica_count by one.
				if (currenttask.AbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count1 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count1 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count1.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count1.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count1.Text = "ABS";
						count1.Text = (currenttask.AbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				if (currenttask.ExAbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count11 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count11 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count11.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count11.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count11.Text = "AE";
						count11.Text = (currenttask.ExAbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				if (currenttask.UnExAbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count12 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count12 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count12.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count12.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count12.Text = "AU";
						count12.Text = (currenttask.UnExAbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				// Tardy and other badges join the second row once three badges exist, at index
				// replica_count - 3. Example: all three absence counts nonzero gives replica_count
				// 3, so TAR goes to index 0 of tardy_counts and TE to index 1. The test is made
				// again for each badge, so a row can split partway: with ABS only, TAR and TE join
				// the first row and TU starts the second at index 0.
				if (currenttask.TardyCount > 0 && replica_count >2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TAR";
						count13.Text = (currenttask.TardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count-3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				} else if(currenttask.TardyCount>0)
				{
					// Fewer than three badges so far, so TAR stays on the first row at the next
					// index.
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TAR";
						count13.Text = (currenttask.TardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// TE uses the same placement rule as TAR.
				if (currenttask.ExTardyCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TE";
						count13.Text = (currenttask.ExTardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}else if(currenttask.ExTardyCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TE";
						count13.Text = (currenttask.ExTardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// TU uses the same placement rule as TAR.
				if (currenttask.UnExTardyCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TU";
						count13.Text = (currenttask.UnExTardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}else if(currenttask.UnExTardyCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TU";
						count13.Text = (currenttask.UnExTardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// The "O" badge for OtherTypeCount also follows the same rule and is the last
				// badge placed.
				if (currenttask.OtherTypeCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count14.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count14.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count14.Text = "O";
						count14.Text = (currenttask.OtherTypeCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count-3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else if (currenttask.OtherTypeCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count14.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count14.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count14.Text = "O";
						count14.Text = (currenttask.OtherTypeCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				
				// In single-course mode, a period whose counts are all zero is shown as the
				// no-data row in place of a header with no badges.
				if (refrence_ints != -1) {
					if (replica_count == 0) {
						View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
						TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
						subject_name_nodata.Text = "No data to display.";
						return no_data;
					}
				}

				try
				{
					TextView teacher = convertView.FindViewById<TextView>(Resource.Id.teacher);
					string teachername = ((object)currenttask.TeacherName).ToString();
					teacher.Text = teachername;
					// In single-course mode the teacher label is hidden after being filled.
					if (refrence_ints != -1)
					{
						teacher.Visibility = ViewStates.Gone;
					}
						// The same variable is reused for the course_name label.
						teacher = convertView.FindViewById<TextView>(Resource.Id.course_name);
						teachername = ((object)currenttask.CourseName).ToString();
						teacher.Text = teachername;
						// In single-course mode the course label is hidden too, and the only group
						// is expanded from inside its own header draw, so its dated entries show
						// without a tap.
						if (refrence_ints != -1)
						{
							teacher.Visibility = ViewStates.Gone;
							((ExpandableListView)parent).ExpandGroup(0);
						}
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
			}
			else 
			{
				// Default period branch for every tag not matched above. It matches "ATTperiod"
				// except that in single-course mode a period whose AbsentDetails is null also
				// counts as no data.
				PeriodAttendanceSummaryInfo currenttask = null;
				bool noData = false;
				if (VelbeTix.CyteRix.cyteRix().student.periodAttendance != null)
				{
					try
					{
						if (VelbeTix.CyteRix.cyteRix().student.periodAttendance.Length == 0)
						{
							noData = true;
						}
						else
						{
							if (refrence_ints != -1)
							{
								if (periodATT == null)
								{
									noData = true;
								}
								else if (periodATT.Count() == 0)
								{
									noData = true;
								}
								else
								{
									currenttask = periodATT[groupPosition];
									{
										// This extra null check only applies in filtered mode;
										// whole-list mode does not test AbsentDetails.
										if (currenttask.AbsentDetails == null)
										{
											noData = true;
										}
									}
								}
							}
							else
							{
								currenttask = VelbeTix.CyteRix.cyteRix().student.periodAttendance[groupPosition];
							}
						}
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else
				{
					noData = true;
				}
				// Any no-data case returns the placeholder before currenttask is read.
				if (noData)
				{
					View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
					TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
					subject_name_nodata.Text = "No data to display.";
					return no_data;
				}
				// Same badge counter and two-row placement as the "ATTperiod" branch.
				int replica_count = 0;
				convertView = _activity.LayoutInflater.Inflate(Resource.Layout.block_expand_list_row_item, null);
				ImageView imgExpand = convertView.FindViewById<ImageView>(Resource.Id.imgExpand);
				// As there, arrow and background only follow the expansion state in whole-list
				// mode.
				if (refrence_ints == -1)
				{
					if (isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow_down_general);
						convertView.SetBackgroundResource(Resource.Drawable.view_top_curve);
					}
					else if (!isExpanded)
					{
						imgExpand.SetImageResource(Resource.Drawable.arrow);
						convertView.SetBackgroundResource(Resource.Drawable.view_rectangle);
					}
				}
				View view_viewdddd_all = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
				TextView no_count = (TextView)view_viewdddd_all.FindViewById(Resource.Id.no_count);
				TextView count = (TextView)view_viewdddd_all.FindViewById(Resource.Id.count);
				if (reusables.RegisteredSchool == "MIS")
				{
					count.SetBackgroundResource(Resource.Drawable.small_oval);
				}
				else
				{
					count.SetBackgroundResource(Resource.Drawable.small_circle);
				}
				LinearLayout attendance_counts = (LinearLayout)convertView.FindViewById(Resource.Id.attendance_counts);
				attendance_counts.RemoveAllViews();
				LinearLayout tardy_counts = (LinearLayout)convertView.FindViewById(Resource.Id.tardy_counts);
				tardy_counts.RemoveAllViews();
				// Badges follow the same order, ABS, AE, AU, TAR, TE, TU and O, each added only
				// when its count is above zero.
				if (currenttask.AbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count1 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count1 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count1.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count1.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count1.Text = "ABS";
						count1.Text = (currenttask.AbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				if (currenttask.ExAbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count11 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count11 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count11.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count11.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count11.Text = "AE";
						count11.Text = (currenttask.ExAbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				if (currenttask.UnExAbsentCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count12 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count12 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count12.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count12.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count12.Text = "AU";
						count12.Text = (currenttask.UnExAbsentCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				// As before, once replica_count exceeds 2 a badge goes into tardy_counts at index
				// replica_count - 3; with four absence and tardy badges in all, the fourth lands
				// at index 0 there.
				if (currenttask.TardyCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TAR";
						count13.Text = (currenttask.TardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else if (currenttask.TardyCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TAR";
						count13.Text = (currenttask.TardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// TE follows the TAR placement rule.
				if (currenttask.ExTardyCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TE";
						count13.Text = (currenttask.ExTardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else if (currenttask.ExTardyCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TE";
						count13.Text = (currenttask.ExTardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// TU follows the TAR placement rule.
				if (currenttask.UnExTardyCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else                        
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TU";
						count13.Text = (currenttask.UnExTardyCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else if (currenttask.UnExTardyCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count13 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count13.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count13.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count13.Text = "TU";
						count13.Text = (currenttask.UnExTardyCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

				// The "O" badge follows the same rule and is placed last.
				if (currenttask.OtherTypeCount > 0 && replica_count > 2)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count14.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count14.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count14.Text = "O";
						count14.Text = (currenttask.OtherTypeCount).ToString();
						tardy_counts.AddView(view_viewdddd, replica_count - 3);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}
				else if (currenttask.OtherTypeCount > 0)
				{
					try
					{
						View view_viewdddd = LayoutInflater.From(Android.App.Application.Context).Inflate(Resource.Layout.attendance_count_header, null);
						TextView no_count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.no_count);
						TextView count14 = (TextView)view_viewdddd.FindViewById(Resource.Id.count);
						if (reusables.RegisteredSchool == "MIS")
						{
							count14.SetBackgroundResource(Resource.Drawable.small_oval);
						}
						else
						{
							count14.SetBackgroundResource(Resource.Drawable.small_circle);
						}
						no_count14.Text = "O";
						count14.Text = (currenttask.OtherTypeCount).ToString();
						attendance_counts.AddView(view_viewdddd, replica_count);
						replica_count++;
					}
					catch (Exception ex)
					{
						reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
				}

					// Single-course periods with no badges fall back to the no-data row, as in
					// "ATTperiod".
					if (refrence_ints != -1) {
						if (replica_count == 0) {
							View no_data = _activity.LayoutInflater.Inflate(Resource.Layout.no_data, parent, false);
							TextView subject_name_nodata = no_data.FindViewById<TextView>(Resource.Id.subject_name_nodata);
							subject_name_nodata.Text = "No data to display.";
							return no_data;
						}
					}

				// Fills and, in single-course mode, hides the teacher and course labels, then
				// expands group 0, exactly as the "ATTperiod" branch does.
				try
				{
					TextView teacher = convertView.FindViewById<TextView>(Resource.Id.teacher);
					string teachername = ((object)currenttask.TeacherName).ToString();
					teacher.Text = teachername;
					if (refrence_ints != -1)
					{
						teacher.Visibility = ViewStates.Gone;
					}
					teacher = convertView.FindViewById<TextView>(Resource.Id.course_name);
					teachername = ((object)currenttask.CourseName).ToString();
					teacher.Text = teachername;
					if (refrence_ints != -1)
					{
						teacher.Visibility = ViewStates.Gone;
						((ExpandableListView)parent).ExpandGroup(0);
					}
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				return convertView;
				


			}
		}

		/// <summary>
		/// Builds one child row from a freshly inflated layout chosen by _tag. The last child of
		/// each group then gets 15 px of bottom padding and the view_rectangle_all_side background.
		/// That check calls GetChildrenCount, so it counts from the same lists the list view was
		/// given.
		/// </summary>
		public override Android.Views.View GetChildView(int groupPosition, int childPosition, bool isExpanded, Android.Views.View convertView, Android.Views.ViewGroup parent)
		{
			if (_tag == "AllGrades")
			{
				try
				{
					{
						convertView = _activity.LayoutInflater.Inflate(Resource.Layout.all_grades_expand_inner_row_item, null);
						TextView markingreporttext = convertView.FindViewById<TextView>(Resource.Id.markingreporttext);
						// A null group entry leaves both texts blank. Otherwise childPosition
						// indexes markingReportCards, so child n shows marking period n with this
						// class's grade for it.
						if (reusables.AllGradesSorted[groupPosition] == null)
						{
							markingreporttext.Text = "";
							TextView percent = convertView.FindViewById<TextView>(Resource.Id.percent);
							percent.Text = "";
						}
						else
						{
							markingreporttext.Text = reusables.markingReportCards[childPosition].Description;
							int mpid = reusables.markingReportCards[childPosition].MarkingPeriodId;
							TextView percent = convertView.FindViewById<TextView>(Resource.Id.percent);
							string temp_grade = reusables.AllGradesSorted[groupPosition].GradesList.Find(r => r.MarkingPeriodId == mpid).GradeSymbol;
							// An empty symbol hides the percent label and does not leave a blank
							// cell.
							if (temp_grade.Length > 0)
							{
								percent.Text = temp_grade;
							}
							else
							{
								percent.Visibility = ViewStates.Gone;
							}
						}
					}
				}catch(Exception ex){
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (_tag == "dailyATT")
			{
				try{
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.attendance_child_row_item, null);
					// A new DateTimeFormatInfo uses invariant-culture data, so GetMonthName
					// returns English month names whatever the device language.
					System.Globalization.DateTimeFormatInfo mfi = new System.Globalization.DateTimeFormatInfo();
					TextView txtViewChild = convertView.FindViewById<TextView>(Resource.Id.txtViewChild);
					txtViewChild.Text = reusables.dailyattendance[groupPosition].AttendanceList[childPosition].AttendanceDescription;
					TextView date_day = convertView.FindViewById<TextView>(Resource.Id.date_day);
					// The day is written without padding here, so day 5 shows as "5"; the period
					// branch below pads it to "05".
					date_day.Text = reusables.dailyattendance[groupPosition].AttendanceList[childPosition].AttendanceDate.Day.ToString(CultureInfo.InvariantCulture);
					TextView tv_month_year = convertView.FindViewById<TextView>(Resource.Id.tv_month_year);
					if (reusables.RegisteredSchool == "MIS")
					{
						tv_month_year.SetBackgroundResource(Resource.Drawable.ribbon_start);
					}
					else
					{
						tv_month_year.SetBackgroundResource(Resource.Drawable.ribbon_start_PPS);
					}
					int month = reusables.dailyattendance[groupPosition].AttendanceList[childPosition].AttendanceDate.Month;
					string strMonthName = mfi.GetMonthName(month);
					// The "00" format only pads years below 10; a four-digit year prints
					// unchanged.
					string year = reusables.dailyattendance[groupPosition].AttendanceList[childPosition].AttendanceDate.Year.ToString("00", CultureInfo.InvariantCulture);
					// The ribbon shows the first three letters of the month in capitals, a space
					// and the year. Example: month 9 gives "September", cut to "SEP", then " " and
					// the year.
					tv_month_year.Text = (strMonthName.Substring(0, 3).ToUpper() + " " + year);
				}catch(Exception ex){
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (_tag == "EmailInbox")
			{
				try
				{
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_expand_inner_row_item, null);

					RelativeLayout clickableRow = convertView.FindViewById<RelativeLayout>(Resource.Id.clickableRow);
					LinearLayout email_detail_row = convertView.FindViewById<LinearLayout>(Resource.Id.email_detail_row);
					LinearLayout email_detail_row_selected = convertView.FindViewById<LinearLayout>(Resource.Id.email_detail_row_selected);
					LinearLayout email_multi_select_view = convertView.FindViewById<LinearLayout>(Resource.Id.email_multi_select_view);
					CheckBox holderCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.emailcheckbox);
					// The new listener is attached before Checked is set below, so turning the box
					// on from isSelectAllDelete or a saved ID runs OnCheckedChanged. That adds the
					// ID to EmailIds_todelete, and its Contains check keeps the ID from being
					// added twice.
					holderCheckbox.SetOnCheckedChangeListener(null);
					holderCheckbox.SetOnCheckedChangeListener(new CheckedChangeListener(_activity, childPosition, groupPosition, _tag));

					// Only refrence_ints -2 shows the multi-select area; other values hide it.
					if (refrence_ints == -2)
					{
						email_multi_select_view.Visibility = ViewStates.Visible;
					}
					else
					{
						email_multi_select_view.Visibility = ViewStates.Gone;
					}

					// EmailStatus 0 uses the #FFFFFF row with the email_detail_row labels; any
					// other status uses the #F5F5F5 row with the email_detail_row_selected labels.
					// Both fill sender, subject, date and time the same way and hide the
					// attachment icon.
					if (reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].EmailStatus == 0)
					{
						clickableRow.SetBackgroundColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
						email_detail_row.Visibility = ViewStates.Visible;
						email_detail_row_selected.Visibility = ViewStates.Gone;
						TextView nameInbox = convertView.FindViewById<TextView>(Resource.Id.nameinbox);
						TextView subjectInbox = convertView.FindViewById<TextView>(Resource.Id.subjectinbox);
						TextView attachnoticoninbox = convertView.FindViewById<TextView>(Resource.Id.attachnoticoninbox);
						attachnoticoninbox.Visibility = ViewStates.Gone;
						TextView datetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.datetxtnoticeInbox);
						TextView timetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.timetxtnoticeInbox);
						nameInbox.Text = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].SenderName;
						subjectInbox.Text = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].Subject;
						// The date and time labels come from the same LastModifiedOn value through
						// dateConverter and timeConverter.
						string Idatevalue = dateConverter(reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].LastModifiedOn);
						string Itimevalue = timeConverter(reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].LastModifiedOn);
						datetxtnoticeInbox.Text = Idatevalue;
						timetxtnoticeInbox.Text = Itimevalue;

					}
					else
					{
						clickableRow.SetBackgroundColor(Android.Graphics.Color.ParseColor("#F5F5F5"));
						email_detail_row.Visibility = ViewStates.Gone;
						email_detail_row_selected.Visibility = ViewStates.Visible;
						TextView nameInboxRead = convertView.FindViewById<TextView>(Resource.Id.nameinboxread);
						TextView subjectInboxRead = convertView.FindViewById<TextView>(Resource.Id.subjectinboxread);
						TextView attachnoticoninboxRead = convertView.FindViewById<TextView>(Resource.Id.attachnoticoninboxread);
						attachnoticoninboxRead.Visibility = ViewStates.Gone;
						TextView datetxtnoticeInboxRead = convertView.FindViewById<TextView>(Resource.Id.datetxtnoticeinboxRead);
						TextView timetxtnoticeInboxRead = convertView.FindViewById<TextView>(Resource.Id.timetxtnoticeinboxRead);
						nameInboxRead.Text = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].SenderName;
						subjectInboxRead.Text = reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].Subject;
						string Idatevalue = dateConverter(reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].LastModifiedOn);
						string Itimevalue = timeConverter(reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].LastModifiedOn);
						datetxtnoticeInboxRead.Text = Idatevalue;
						timetxtnoticeInboxRead.Text = Itimevalue;

					}
					// Select-all ticks every row. Otherwise a row is ticked only when its EmailID
					// is already in EmailIds_todelete, so ticks come back when a row is inflated
					// again on scroll.
					if (reusables.isSelectAllDelete)
					{
						holderCheckbox.Checked = true;
					}
					else
					{
						holderCheckbox.Checked = false;
					}
					// A null EmailIds_todelete skips restoring saved ticks.
					if (reusables.EmailIds_todelete != null)
					{
						for (int i1 = 0; i1 < reusables.EmailIds_todelete.Count; i1++)
						{
							// The ID is taken by position from the displayed tempEmailsInbox.
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsInbox[groupPosition].emailDetails[childPosition].EmailID))
							{
								holderCheckbox.Checked = true;
							}
						}
					}

				}catch(Exception ex){
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (_tag == "EmailSent")
			{
				try
				{
					// Sent rows use the email_expand_inner_row_item_previous layout, which has
					// only the read-style labels, with no status switch; the checkbox setup
					// matches the inbox.
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_expand_inner_row_item_previous, null);
					TextView nameInbox = convertView.FindViewById<TextView>(Resource.Id.nameinboxread);
					TextView subjectInbox = convertView.FindViewById<TextView>(Resource.Id.subjectinboxread);
					TextView attachnoticoninbox = convertView.FindViewById<TextView>(Resource.Id.attachnoticoninboxread);
					attachnoticoninbox.Visibility = ViewStates.Gone;
					TextView datetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.datetxtnoticeinboxRead);
					TextView timetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.timetxtnoticeinboxRead);
					LinearLayout email_multi_select_view = convertView.FindViewById<LinearLayout>(Resource.Id.email_multi_select_view);
					CheckBox holderCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.emailcheckbox);
					holderCheckbox.SetOnCheckedChangeListener(null);
					holderCheckbox.SetOnCheckedChangeListener(new CheckedChangeListener(_activity, childPosition, groupPosition, _tag));
					if (refrence_ints == -2)
					{
						email_multi_select_view.Visibility = ViewStates.Visible;
					}
					else
					{
						email_multi_select_view.Visibility = ViewStates.Gone;
					}
					if (reusables.isSelectAllDelete)
					{
						holderCheckbox.Checked = true;
					}
					else
					{
						holderCheckbox.Checked = false;
					}
					if (reusables.EmailIds_todelete != null)
					{
						for (int i1 = 0; i1 < reusables.EmailIds_todelete.Count; i1++)
						{
							// Same saved-tick restore as the inbox, looking the ID up in
							// tempEmailsSent.
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].EmailID))
							{
								holderCheckbox.Checked = true;
							}
						}
					}

					// Labels are filled after the checkbox state, in contrast to the inbox branch;
					// they do not depend on it.
					nameInbox.Text = reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].SenderName;
					subjectInbox.Text = reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].Subject;
					string Idatevalue = dateConverter(reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].LastModifiedOn);
					string Itimevalue = timeConverter(reusables.tempEmailsSent[groupPosition].emailDetails[childPosition].LastModifiedOn);
					datetxtnoticeInbox.Text = Idatevalue;
					timetxtnoticeInbox.Text = Itimevalue;
				}catch(Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (_tag == "EmailDraft")
			{
				try
				{
					// Draft rows are identical to sent rows but read tempEmailsDraft.
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.email_expand_inner_row_item_previous, null);
					TextView nameInbox = convertView.FindViewById<TextView>(Resource.Id.nameinboxread);
					TextView subjectInbox = convertView.FindViewById<TextView>(Resource.Id.subjectinboxread);
					TextView attachnoticoninbox = convertView.FindViewById<TextView>(Resource.Id.attachnoticoninboxread);
					attachnoticoninbox.Visibility = ViewStates.Gone;
					TextView datetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.datetxtnoticeinboxRead);
					TextView timetxtnoticeInbox = convertView.FindViewById<TextView>(Resource.Id.timetxtnoticeinboxRead);
					LinearLayout email_multi_select_view = convertView.FindViewById<LinearLayout>(Resource.Id.email_multi_select_view);
					CheckBox holderCheckbox = convertView.FindViewById<CheckBox>(Resource.Id.emailcheckbox);
					holderCheckbox.SetOnCheckedChangeListener(null);
					holderCheckbox.SetOnCheckedChangeListener(new CheckedChangeListener(_activity, childPosition, groupPosition, _tag));
					if (refrence_ints == -2)
					{
						email_multi_select_view.Visibility = ViewStates.Visible;
					}
					else
					{
						email_multi_select_view.Visibility = ViewStates.Gone;
					}
					if (reusables.isSelectAllDelete)
					{
						holderCheckbox.Checked = true;
					}
					else
					{
						holderCheckbox.Checked = false;
					}
					if (reusables.EmailIds_todelete != null)
					{
						for (int i1 = 0; i1 < reusables.EmailIds_todelete.Count; i1++)
						{
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsDraft[groupPosition].emailDetails[childPosition].EmailID))
							{
								holderCheckbox.Checked = true;
							}
						}
					}

					nameInbox.Text = reusables.tempEmailsDraft[groupPosition].emailDetails[childPosition].SenderName;
					subjectInbox.Text = reusables.tempEmailsDraft[groupPosition].emailDetails[childPosition].Subject;
					string Idatevalue = dateConverter(reusables.tempEmailsDraft[groupPosition].emailDetails[childPosition].LastModifiedOn);
					string Itimevalue = timeConverter(reusables.tempEmailsDraft[groupPosition].emailDetails[childPosition].LastModifiedOn);
					datetxtnoticeInbox.Text = Idatevalue;
					timetxtnoticeInbox.Text = Itimevalue;
				}catch(Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else if (_tag == "MessageList")
			{
				try
				{
					// Message rows show the sender name, subject, date and time from PostedDate.
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.notes_expand_inner_row_item, null);

					TextView note_name = convertView.FindViewById<TextView>(Resource.Id.note_name);
					TextView note_des = convertView.FindViewById<TextView>(Resource.Id.note_des);
					TextView datevalue = convertView.FindViewById<TextView>(Resource.Id.datevalue);
					TextView timevalue = convertView.FindViewById<TextView>(Resource.Id.timevalue);
					ImageView imageView1 = convertView.FindViewById<ImageView>(Resource.Id.imageView1);
					note_name.Text = reusables.tempMessageList[groupPosition].messageDetails[childPosition].Name;
					note_des.Text = reusables.tempMessageList[groupPosition].messageDetails[childPosition].Subject;
					string datevalues = dateConverter(reusables.tempMessageList[groupPosition].messageDetails[childPosition].PostedDate);
					string timevalues = timeConverter(reusables.tempMessageList[groupPosition].messageDetails[childPosition].PostedDate);
					datevalue.Text = datevalues;
					timevalue.Text = timevalues;
					// IsReceived picks icon_weeks for received messages and icon_weeks_sent for
					// the others.
					if (reusables.tempMessageList[groupPosition].messageDetails[childPosition].IsReceived)
					{
						imageView1.SetImageResource(Resource.Drawable.icon_weeks);
					}
					else
					{
						imageView1.SetImageResource(Resource.Drawable.icon_weeks_sent);
					}

				}catch(Exception ex){
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			else
			{
				try
				{
					// Picks the same period as the header: periodATT[groupPosition] in filtered
					// mode, or the student's array in whole-list mode.
					PeriodAttendanceSummaryInfo currenttask = null;
					if (refrence_ints != -1)
					{
						currenttask = periodATT[groupPosition];
					}
					else
					{
						currenttask = VelbeTix.CyteRix.cyteRix().student.periodAttendance[groupPosition];
					}
					convertView = _activity.LayoutInflater.Inflate(Resource.Layout.attendance_child_row_item, null);
					// Entries are sorted newest first by the date part of m_Item1 on every child
					// draw. LINQ ordering is stable, so entries on the same day keep their
					// original relative order.
					var sortAttDesc = currenttask.AttendanceDescription.OrderByDescending(m => m.m_Item1.Date).ToArray();
					System.Globalization.DateTimeFormatInfo mfi = new System.Globalization.DateTimeFormatInfo();
					TextView txtViewChild = convertView.FindViewById<TextView>(Resource.Id.txtViewChild);
					// m_Item3 of the sorted entry at childPosition supplies the row text.
					string txtViewChildtext = sortAttDesc[childPosition].m_Item3;
					txtViewChild.Text = txtViewChildtext;
					TextView date_day = convertView.FindViewById<TextView>(Resource.Id.date_day);
					// The day is padded to two digits, so day 7 shows as "07".
					string txtViewChildtext1 = sortAttDesc[childPosition].m_Item1.Day.ToString("00", CultureInfo.InvariantCulture);
					date_day.Text = txtViewChildtext1;
					TextView tv_month_year = convertView.FindViewById<TextView>(Resource.Id.tv_month_year);
					if (reusables.RegisteredSchool == "MIS")
					{
						tv_month_year.SetBackgroundResource(Resource.Drawable.ribbon_start);
					}
					else
					{
						tv_month_year.SetBackgroundResource(Resource.Drawable.ribbon_start_PPS);
					}
					int month = sortAttDesc[childPosition].m_Item1.Month;
					string strMonthName = mfi.GetMonthName(month);
					string year = sortAttDesc[childPosition].m_Item1.Year.ToString("00", CultureInfo.InvariantCulture);
					tv_month_year.Text = (strMonthName.Substring(0, 3).ToUpper() + " " + year);
				}
				catch (Exception ex)
				{
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
			// Example: a group with 3 children gives childPosition 2 the extra padding and
			// background. An empty group has count 0, and -1 never matches a position.
			if (GetChildrenCount(groupPosition) - 1 == childPosition)
			{
				convertView.SetPadding(0, 0, 0, 15);
				convertView.SetBackgroundResource(Resource.Drawable.view_rectangle_all_side);
			}
			return convertView;
		}

		/// <summary>
		/// Keeps the shared EmailIds_todelete list in step with one email row's checkbox. The ID is
		/// looked up by group and child position in the matching displayed temp list.
		/// </summary>
		private class CheckedChangeListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
		{
			/// <summary>
			/// Used only to find checkBoxMasterItemforDelete in the activity's current layout.
			/// </summary>
			private Activity activity;
			/// <summary>
			/// Positions captured when the row was drawn. The EmailID is looked up from them when
			/// the box changes, in whatever the temp list holds at that moment.
			/// </summary>
			private int _childPosition;
			private int _groupPosition;
			/// <summary>
			/// Copy of the adapter's tag; "MessageList" and the grade and attendance tags match no
			/// branch, so the listener does nothing for them.
			/// </summary>
			private string _tagnew;

			public CheckedChangeListener(Activity activity, int childPosition, int groupPosition, string _tag)
			{
				this.activity = activity;
				_childPosition = childPosition;
				_groupPosition = groupPosition;
				_tagnew = _tag;
			}

			/// <summary>
			/// Ticking adds the row's EmailID to EmailIds_todelete if it is absent. Unticking
			/// clears the master checkbox, sets reusables.isDeleted to true and removes the ID.
			/// EmailIds_todelete must be non-null; any exception, including an uncheck when the
			/// activity has no master checkbox, is logged.
			/// </summary>
			public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
			{
				try
				{
					CheckBox checkBoxMAsterItemforDelete = activity.FindViewById<CheckBox>(Resource.Id.checkBoxMasterItemforDelete);
					if (_tagnew == "EmailInbox")
					{
						if (isChecked)
						{
							// The Contains test keeps each ID at most once, however often the box
							// is toggled or re-ticked on redraw.
							if (!reusables.EmailIds_todelete.Contains(reusables.tempEmailsInbox[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Add(reusables.tempEmailsInbox[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
						else
						{
							// Unticking any single row clears the master checkbox, so it no longer
							// shows every row as selected.
							checkBoxMAsterItemforDelete.Checked = false;
							reusables.isDeleted = true;
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsInbox[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Remove(reusables.tempEmailsInbox[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
					}
					else if (_tagnew == "EmailSent")
					{
						// Sent rows use the same add and remove rules, resolving the ID from
						// tempEmailsSent.
						if (isChecked)
						{
							if (!reusables.EmailIds_todelete.Contains(reusables.tempEmailsSent[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Add(reusables.tempEmailsSent[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
						else
						{
							checkBoxMAsterItemforDelete.Checked = false;
							reusables.isDeleted = true;
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsSent[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Remove(reusables.tempEmailsSent[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
					}
					else if (_tagnew == "EmailDraft")
					{
						// Draft rows use the same rules with tempEmailsDraft.
						if (isChecked)
						{
							if (!reusables.EmailIds_todelete.Contains(reusables.tempEmailsDraft[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Add(reusables.tempEmailsDraft[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
						else
						{
							checkBoxMAsterItemforDelete.Checked = false;
							reusables.isDeleted = true;
							if (reusables.EmailIds_todelete.Contains(reusables.tempEmailsDraft[_groupPosition].emailDetails[_childPosition].EmailID))
							{
								reusables.EmailIds_todelete.Remove(reusables.tempEmailsDraft[_groupPosition].emailDetails[_childPosition].EmailID);
							}
						}
					}
				}catch(Exception ex){
					reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
				}

			}
			
		}
		
		/// <summary>
		/// Converts dateVal from UTC to the device's local zone, then formats it as 24-hour
		/// HH:mm:ss with the invariant culture. A value whose Kind is Unspecified is treated as
		/// UTC, and one whose Kind is Local makes ConvertTimeFromUtc throw ArgumentException.
		/// Example: 14:05:09 UTC on a device at UTC+2 gives "16:05:09".
		/// </summary>
		public string timeConverter(DateTime dateVal)
		{
			DateTime dateTimeVal = System.TimeZoneInfo.ConvertTimeFromUtc(dateVal, TimeZoneInfo.Local);
			string tempTimeVal = dateTimeVal.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
			return tempTimeVal;
		}
		
		/// <summary>
		/// Formats the value as MM-dd-yyyy with the invariant culture, with no time-zone
		/// conversion. Example: month 3, day 9 gives "03-09-" followed by the four-digit year.
		/// </summary>
		public string dateConverter(DateTime dateVal)
		{
			string tempTimeVal = dateVal.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
			return tempTimeVal;
		}

		/// <summary>
		/// Rebuilds the displayed tempMessageList from tempMessageFilteredList: filter 2 keeps
		/// received messages, filter 1 keeps the rest, and any other value restores the full list.
		/// It starts from the unfiltered copy, so an earlier search result is replaced. Marked
		/// async void but it contains no await, so it runs to completion on the caller's thread and
		/// callers cannot await it.
		/// </summary>
		public async void filterMessages(int _filterId)
		{
			try
			{
				// The displayed list is emptied first; the unfiltered copy is a separate list, so
				// the loop below still has its source.
				reusables.tempMessageList.Clear();
				int filterId = _filterId;
				foreach (reusables.MessageItems select_Row in reusables.tempMessageFilteredList)
				{
					if (filterId == 2)
					{
						// A group with no matching messages is dropped. Kept groups are new
						// MessageItems that copy datesOrdered and OrderedCount but hold only the
						// matching messages. Example: a group of 3 messages with 2 received
						// becomes a group of 2 under filter 2.
						if (select_Row.messageDetails.Where(a => a.IsReceived == true).ToList().Count > 0)
						{
							reusables.MessageItems temp_Row = new reusables.MessageItems();
							temp_Row.messageDetails = new List<MessageInfo>();
							temp_Row.datesOrdered = select_Row.datesOrdered;
							temp_Row.OrderedCount = select_Row.OrderedCount;
							temp_Row.messageDetails.AddRange(select_Row.messageDetails.Where(a => a.IsReceived == true).ToList());
							reusables.tempMessageList.Add(temp_Row);
						}
					}
					else if (filterId == 1)
					{
						if (select_Row.messageDetails.Where(a => a.IsReceived == false).ToList().Count > 0)
						{
							reusables.MessageItems temp_Row = new reusables.MessageItems();
							temp_Row.messageDetails = new List<MessageInfo>();
							temp_Row.datesOrdered = select_Row.datesOrdered;
							temp_Row.OrderedCount = select_Row.OrderedCount;
							temp_Row.messageDetails.AddRange(select_Row.messageDetails.Where(a => a.IsReceived == false).ToList());
							reusables.tempMessageList.Add(temp_Row);
						}
					}
					else
					{
						// Any other filter id copies every group in one step and leaves the loop.
						// With an empty source the loop body never runs and the list stays empty.
						reusables.tempMessageList.AddRange(reusables.tempMessageFilteredList);
						break;
					}

				}
				// Makes the list view query GroupCount and the view methods again over the rebuilt
				// list.
				this.NotifyDataSetChanged();
			}
			catch (Exception ex)
			{
				reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Case-insensitive subject search over the current tag's unfiltered copy. Groups with no
		/// matching subject are dropped, and kept groups are new items holding only the matching
		/// rows. Empty text restores the full list. mSearchName and every Subject must be non-null;
		/// a failure is logged after the displayed list has already been cleared. Example: "trip"
		/// matches subjects "School trip" and "TRIP form".
		/// </summary>
		public async Task searchEmailText(string mSearchName)
		{
			try
			{
				if (_tag == "EmailInbox")
				{
					reusables.tempEmailsInbox.Clear();
					// ToLower uses the current culture on both sides, so the comparison follows
					// the device's casing rules.
					string subjectTemp = mSearchName.ToLower();
					if (!string.IsNullOrEmpty(subjectTemp))
					{
						foreach (reusables.InboxItems select_Row in reusables.tempEmailsFilteredListInbox)
						{
							// The same predicate tests the group and then selects its rows, so a
							// kept group always has at least one row.
							if (select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList().Count > 0)
							{
								reusables.InboxItems temp_Row = new reusables.InboxItems();
								temp_Row.emailDetails = new List<EmailRecipientListDetail>();
								temp_Row.datesOrdered = select_Row.datesOrdered;
								temp_Row.OrderedCount = select_Row.OrderedCount;
								temp_Row.emailDetails.AddRange(select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList());
								reusables.tempEmailsInbox.Add(temp_Row);
							}
						}
					}
					else
					{
						// An empty search restores every group of the unfiltered inbox copy.
						reusables.tempEmailsInbox.AddRange(reusables.tempEmailsFilteredListInbox);
					}
				}
				else if (_tag== "EmailSent")
				{
					reusables.tempEmailsSent.Clear();
					string subjectTemp = mSearchName.ToLower();
					if (!string.IsNullOrEmpty(subjectTemp))
					{
						foreach (reusables.SentItems select_Row in reusables.tempEmailsFilteredListSent)
						{
							if (select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList().Count > 0)
							{
								reusables.SentItems temp_Row = new reusables.SentItems();
								temp_Row.emailDetails = new List<EmailRecipientListDetail>();
								temp_Row.datesOrdered = select_Row.datesOrdered;
								temp_Row.OrderedCount = select_Row.OrderedCount;
								temp_Row.emailDetails.AddRange(select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList());
								reusables.tempEmailsSent.Add(temp_Row);
							}
						}
					}
					else
					{
						// Empty search text restores the full sent list.
						reusables.tempEmailsSent.AddRange(reusables.tempEmailsFilteredListSent);
					}
				}
				else if (_tag == "EmailDraft")
				{
					reusables.tempEmailsDraft.Clear();
					string subjectTemp = mSearchName.ToLower();
					if (!string.IsNullOrEmpty(subjectTemp))
					{
						foreach (reusables.DraftItems select_Row in reusables.tempEmailsFilteredListDraft)
						{
							if (select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList().Count > 0)
							{
								reusables.DraftItems temp_Row = new reusables.DraftItems();
								temp_Row.emailDetails = new List<EmailRecipientListDetail>();
								temp_Row.datesOrdered = select_Row.datesOrdered;
								temp_Row.OrderedCount = select_Row.OrderedCount;
								temp_Row.emailDetails.AddRange(select_Row.emailDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList());
								reusables.tempEmailsDraft.Add(temp_Row);
							}
						}
					}
					else
					{
						// Empty search text restores the full draft list.
						reusables.tempEmailsDraft.AddRange(reusables.tempEmailsFilteredListDraft);
					}
				}
				else if (_tag == "MessageList")
				{
					// Message search matches on Subject, as the mailbox searches do, and replaces
					// any filter from filterMessages.
					reusables.tempMessageList.Clear();
					string subjectTemp = mSearchName.ToLower();
					if (!string.IsNullOrEmpty(subjectTemp))
					{
						foreach (reusables.MessageItems select_Row in reusables.tempMessageFilteredList)
						{
							if (select_Row.messageDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList().Count > 0)
							{
								reusables.MessageItems temp_Row = new reusables.MessageItems();
								temp_Row.messageDetails = new List<MessageInfo>();
								temp_Row.datesOrdered = select_Row.datesOrdered;
								temp_Row.OrderedCount = select_Row.OrderedCount;
								temp_Row.messageDetails.AddRange(select_Row.messageDetails.Where(r => r.Subject.ToLower().Contains(subjectTemp.ToLower())).ToList());
								reusables.tempMessageList.Add(temp_Row);
							}
						}
					}
					else
					{
						reusables.tempMessageList.AddRange(reusables.tempMessageFilteredList);
					}
				}
				// Runs after any tag, including tags with no search branch, where nothing was
				// changed.
				this.NotifyDataSetChanged();
			}catch(Exception ex){
				reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}
		/// <summary>
		/// Reports stable IDs to the list view. The IDs come from GetGroupId and GetChildId, which
		/// return positions.
		/// </summary>
		public override bool HasStableIds
		{
			get
			{
				return true;
			}
		}
	}


}
