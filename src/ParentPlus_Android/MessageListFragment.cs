/*
 * Lists the user's messages grouped by posting day, with search and an All/Sent/Received filter.
 * OnCreateView starts a download through CommunicationService once the layout is posted, and again
 * on each swipe-to-refresh. The result arrives in downloadComplete, which calls SortMessages to
 * rebuild reusables.MessageSorted and a new ExpendListAdapter. The listLoaded flag ties these
 * together: it is false while a download is pending and true once the groups are built. Spinner
 * selections are ignored while it is false. Tapping a message stores its id and received flags in
 * the "AppData" preferences and restarts MessageActivity with "frompage" set to "msg_detail".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;

using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Lists the user's messages in Today, Yesterday and Older groups. It also implements
    /// iCyteRixervice, so the download callbacks (downloadComplete, error, socketError) come
    /// back to this fragment.
    /// </summary>
    public class MessageListFragment : Android.Support.V4.App.Fragment,iCyteRixervice
    {
        ExpandableListView message_Expandlist;
        Android.Support.V4.Widget.SwipeRefreshLayout swipeToRefresh;
        ExpendListAdapter messageListadapter;

        EditText searchText;
        Spinner filterMsgList;
        /// <summary>
        /// Spinner entries. Their positions 0, 1 and 2 are the index passed to filterMessages and
        /// matched to the title texts.
        /// </summary>
        List<string> optionList = new List<string>()
        {
            "All", "Sent", "Received"
        };
        int selectedIndex;
        bool listLoaded;
        TextView tabName;

        ArrayAdapter<string> spinnerArrayAdapter;
        ISharedPreferences preference;
        LinearLayout progressBar;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_messagelist, container, false);
            try
            {
                // The search box, filter spinner, title and progress bar are looked up on the
                // hosting Activity, not on this fragment's view, so they must exist in the
                // activity layout.
                searchText = (EditText)Activity.FindViewById(Resource.Id.txt_search);

                message_Expandlist = (ExpandableListView)view.FindViewById(Resource.Id.messageExpandablelist);

                swipeToRefresh = (Android.Support.V4.Widget.SwipeRefreshLayout)view.FindViewById(Resource.Id.msg_swiperefresh);
                filterMsgList = (Spinner)Activity.FindViewById(Resource.Id.spin_list);
                tabName = (TextView)Activity.FindViewById(Resource.Id.txt_title);

                progressBar = (LinearLayout)Activity.FindViewById(Resource.Id.savingProgressBar);

                // Post runs the first download after the SwipeRefreshLayout is attached and laid
                // out, not during OnCreateView.
                swipeToRefresh.Post(() =>
                {
                    //To stop scrolling spinner autometically it is required
                    //Software behaviour during loading(event also triggerring during loading)
                    listLoaded = false;
                    if (Common.isReachable())
                    {
                        progressBar.Visibility = ViewStates.Visible;
                        CommunicationService message = new CommunicationService(ServiceTag.MessageList, this);
                        message.downloadMessagesList();
                    }
                    else
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        reusables.ShowNetworkAlertMessage(Activity);
                    }
                });

                if (swipeToRefresh != null)
                {
                    // Refresh repeats the same download. Refreshing is set back to false right
                    // away, so the swipe indicator stops and progressBar alone shows the pending
                    // request.
                    swipeToRefresh.Refresh += delegate
                    {
                        //To stop scrolling spinner autometically it is required
                        //Software behaviour during loading(event also triggerring during loading)
                        listLoaded = false;

                        if (Common.isReachable())
                        {
                            progressBar.Visibility = ViewStates.Visible;
                            CommunicationService message = new CommunicationService(ServiceTag.MessageList, this);
                            message.downloadMessagesList();
                        }
                        else
                        {
                            progressBar.Visibility = ViewStates.Gone;
                            reusables.ShowNetworkAlertMessage(Activity);
                        }
                        swipeToRefresh.Refreshing = false;
                    };
                }

                // The group and child positions index into reusables.tempMessageList, so that list
                // must match the rows currently shown.
                message_Expandlist.ChildClick += delegate (object sender, ExpandableListView.ChildClickEventArgs e)
                {
                    // Clearing the flag makes Back on the detail screen return to the list rather
                    // than to HomeActivity.
                    reusables.messageAndEmailBackpress = false;
                    reusables.TimerReset(Activity);

                    int childPosition = e.ChildPosition;
                    int groupPosition = e.GroupPosition;

                    int msgID = reusables.tempMessageList[groupPosition].messageDetails[childPosition].MessageId;
                    string msgName = reusables.tempMessageList[groupPosition].messageDetails[childPosition].Name;
                    bool isRecieved = reusables.tempMessageList[groupPosition].messageDetails[childPosition].IsReceived;
                    bool isRecievedspecied = reusables.tempMessageList[groupPosition].messageDetails[childPosition].IsReceivedSpecified;

                    preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                    var editor = preference.Edit();
                    editor.PutString("frompage", "msg_detail");
                    editor.PutInt("msgId", msgID);
                    // MessageDetailFragment reads these two flags to decide whether to show Reply
                    // and which delete request to send.
                    editor.PutBoolean("isRecieved", isRecieved);
                    editor.PutBoolean("isRecievedSpecied", isRecievedspecied);
                    editor.Apply();

                    Intent intent = new Intent(Activity, typeof(MessageActivity));
                    StartActivity(intent);
                    Activity.Finish();
                };

                // Search does nothing until the first SortMessages has created messageListadapter.
                // Each text change awaits searchEmailText with the whole current text.
                searchText.TextChanged += async delegate
                {
                    if (messageListadapter != null)
                    {
                        await messageListadapter.searchEmailText(searchText.Text.ToString());
                    }
                };

                spinnerArrayAdapter = new ArrayAdapter<string>(Activity, Resource.Layout.myspinner, optionList);
                spinnerArrayAdapter.SetDropDownViewResource(Resource.Layout.myspinner);

                // Events that arrive while listLoaded is false, such as those raised by setting
                // the adapter and selection during loading, are ignored.
                filterMsgList.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
                {
                    Spinner spinner = (Spinner)sender;
                    if (listLoaded)
                    {
                        selectedIndex = spinner.SelectedItemPosition;

                        if (selectedIndex == 0)
                        {
                            tabName.Text = "Messages: All";
                        }
                        else if (selectedIndex == 1)
                        {
                            tabName.Text = "Messages: Sent";
                        }
                        else if (selectedIndex == 2)
                        {
                            tabName.Text = "Messages: Received";
                        }

                        messageListadapter.filterMessages(selectedIndex);
                    }
                };

                // Starts at position 0, "All". The matching ItemSelected event does nothing unless
                // listLoaded is already true.
                filterMsgList.Adapter = spinnerArrayAdapter;
                filterMsgList.SetSelection(0);

                // Same reset of shared compose state as in MessageDetailFragment: the address and
                // the four recipient lists on CyteRix.cyteRix() are cleared.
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
                preference = Android.App.Application.Context.GetSharedPreferences("AppData", FileCreationMode.Private);
                var editor1 = preference.Edit();
                editor1.PutString("subject", "");
                editor1.PutString("compose", "");
                // The received flags are cleared when the list is shown, so the detail screen sees
                // both as true only after a message is tapped here.
                editor1.PutBoolean("isRecieved", false);
                editor1.PutBoolean("isRecievedSpecied", false);
                editor1.Apply();
                reusables.TimerReset(Activity);
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }

        /// <summary>
        /// Drops the reference to the destroyed view's list; OnCreateView looks up the new one.
        /// </summary>
        public override void OnDestroyView()
        {
            try
            {
                message_Expandlist = null;

                base.OnDestroyView();
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Rebuilds reusables.MessageSorted from CyteRix.cyteRix().UserMessagesInfo.Messages as up
        /// to three groups, each newest first by PostedDate. A group with no messages is left out,
        /// so group positions shift. Example: messages today at 9:00 and 14:00, one yesterday and
        /// one three days ago give Today [14:00, 9:00], Yesterday [1], Older [1]. With none today,
        /// Yesterday becomes group 0.
        /// </summary>
        public void SortMessages()
        {
            try
            {
                // The previous list object is cleared before being replaced, so any other holder
                // of that object sees it empty.
                if (reusables.MessageSorted != null)
                {
                    reusables.MessageSorted.Clear();
                }

                reusables.MessageSorted = new List<reusables.MessageItems>();

                reusables.MessageItems teacherDetailTemp = new reusables.MessageItems();

                MessageInfo[] todayList = CyteRix.cyteRix().UserMessagesInfo.Messages
                    .Where(x => x.PostedDate.Date.Equals(DateTime.Now.Date))
                    .OrderByDescending(x => x.PostedDate).ToArray();

                MessageInfo[] yesterdayList = CyteRix.cyteRix().UserMessagesInfo.Messages
                    .Where(x => x.PostedDate.Date.Equals(DateTime.Now.AddDays(-1).Date))
                    .OrderByDescending(x => x.PostedDate).ToArray();

                // Older first takes every date other than today and yesterday. The FindAll below
                // then keeps only dates before yesterday.
                MessageInfo[] olderList = CyteRix.cyteRix().UserMessagesInfo.Messages
                    .Where(x => x.PostedDate.Date != DateTime.Now.Date && x.PostedDate.Date != DateTime.Now.AddDays(-1).Date)
                    .OrderByDescending(x => x.PostedDate).ToArray();

                if (todayList.Count() > 0)
                {
                    List<MessageInfo> lstTemp = todayList.ToList().FindAll(m => m.PostedDate.Date == DateTime.Today.Date);
                    teacherDetailTemp.messageDetails = lstTemp;
                    if (teacherDetailTemp.messageDetails.Count != 0)
                    {
                        teacherDetailTemp.datesOrdered = "Date: Today";
                        reusables.MessageSorted.Add(teacherDetailTemp);
                    }
                }

                if (yesterdayList.Count() > 0)
                {
                    List<MessageInfo> lstTemp = yesterdayList.ToList().FindAll(m => m.PostedDate.Date == DateTime.Today.AddDays(-1).Date);
                    // Each later group gets its own MessageItems, so groups never share a
                    // messageDetails list.
                    teacherDetailTemp = new reusables.MessageItems();
                    teacherDetailTemp.messageDetails = lstTemp;
                    if (teacherDetailTemp.messageDetails.Count != 0)
                    {
                        teacherDetailTemp.datesOrdered = "Date: Yesterday";
                        reusables.MessageSorted.Add(teacherDetailTemp);
                    }
                }

                if (olderList.Count() > 0)
                {
                    List<MessageInfo> lstTemp = olderList.ToList().FindAll(m => m.PostedDate.Date < DateTime.Today.AddDays(-1).Date);
                    teacherDetailTemp = new reusables.MessageItems();
                    teacherDetailTemp.messageDetails = lstTemp;
                    if (teacherDetailTemp.messageDetails.Count != 0)
                    {
                        teacherDetailTemp.datesOrdered = "Date: Older";
                        reusables.MessageSorted.Add(teacherDetailTemp);
                    }
                }

                // listLoaded is set before the spinner is reset below, so the selection of
                // position 0 is no longer ignored and can reach the new adapter.
                listLoaded = true;

                // A new adapter is built on every download; search and filter act on whichever
                // adapter was built last.
                messageListadapter = new ExpendListAdapter(Activity, -1, "MessageList");
                message_Expandlist.SetAdapter(messageListadapter);
                messageListadapter.NotifyDataSetChanged();
                message_Expandlist.InvalidateViews();

                // Reassigning the spinner adapter and selecting position 0 resets the filter to
                // "All" after every reload.
                filterMsgList.Adapter = spinnerArrayAdapter;
                filterMsgList.SetSelection(0);
            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Only ServiceTag.MessageList is handled. SortMessages catches its own exceptions, so the
        /// progress bar is hidden even when sorting fails.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.MessageList)
                {
                    SortMessages();
                    progressBar.Visibility = ViewStates.Gone;
                }

            }
            catch (Exception except)
            {
                reusables.generalInsight(except, this.GetType().Name, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Failure callback: hides the progress bar and shows a fixed alert. The list is not
        /// rebuilt, and listLoaded stays false after a download was started, so filter selections
        /// are ignored until a later success.
        /// </summary>
        public void error()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
        /// <summary>
        /// Added on 03-07-17 for socket error
        /// </summary>
        public void socketError()
        {
            progressBar.Visibility = ViewStates.Gone;
            reusables.ShowErrorMessage(Activity, "Alert", "Encountered fault while fetching data. Please try again.");
        }
    }
}
