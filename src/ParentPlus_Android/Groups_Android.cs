/*
 * Supplies the adapters for group lists, a day's calendar events and the school chooser.
 * CalendarAdapter_Groups renders one event per row, with a colored time or All Day prefix built as
 * HTML. GroupsAdapter holds one of four lists, chosen by the constructor called; its tag string
 * decides which list Count and GetView read and which row layout is inflated. SwitchSchoolAdapter
 * snapshots the user's school list from the CyteRix singleton and shows each name in a box whose
 * height comes from the screen height that LoginToActivity stores. In each adapter, exceptions in
 * GetView are reported through reusables.generalInsight instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Timers;
using VelbeTix;
using VelbeTix.DataAccessLayer;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using static VelbeTix.CyteRix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Lists calendar events. The list passed in is held by reference, not copied.
    /// </summary>
    class CalendarAdapter_Groups : BaseAdapter
    {
        private Activity context;
        private List<NewCalendarEventInfo> eventsGroups;

        public CalendarAdapter_Groups(Activity context, List<NewCalendarEventInfo> calEvents)
        {
            this.context = context;
            this.eventsGroups = calEvents;
        }

        public override int Count
        {
            get { return eventsGroups.Count; }
        }

        /// <summary>
        /// Item and id are both just the position, so callers get no event object from GetItem.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = null;
            try
            {
                // A recycled row is reused; otherwise the item layout is inflated. The as cast
                // gives null when the view is not a RelativeLayout, the next call on it throws
                // into the catch below, and null is then returned.
                v = (convertView ?? this.context.LayoutInflater.Inflate(Resource.Layout.CalendarItemInfoLayout, parent, false)) as RelativeLayout;

                // Rows alternate backgrounds by position parity: rows 0, 2 and 4 get the first
                // color, and rows 1, 3 and 5 the second. Recycled rows are always repainted.
                if (position % 2 == 0)
                {
                    v.SetBackgroundColor(Color.ParseColor("#EFEEF3"));
                }
                else
                {
                    v.SetBackgroundColor(Color.ParseColor("#FFFFFF"));
                }

                TextView calendarEvents = v.FindViewById(Resource.Id.tv_eventsCalInfoSingleCell) as TextView;

                // Times use invariant culture in 12-hour form, so 14:05 becomes 02:05 PM whatever
                // the device language.
                string startTime = eventsGroups[position].FromDate.ToString("hh:mm tt",CultureInfo.InvariantCulture);
                string endTime = eventsGroups[position].ToDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                string calEvent = "";

                if (eventsGroups[position].AllDayEvent)
                {
                    calEvent = "<font color=\"#b00930\">All Day</font>   " + eventsGroups[position].EventTitle;
                }
                else
                {
                    calEvent = "<font color=\"#b00930\">" + startTime + " to " + endTime + "</font>   " + eventsGroups[position].EventTitle;
                }

                // The HTML is parsed in legacy mode. The font tag colors only the time or All Day
                // prefix, and the title follows after three spaces.
                calendarEvents.SetText(Android.Support.V4.Text.HtmlCompat.FromHtml(calEvent, Android.Support.V4.Text.HtmlCompat.FromHtmlModeLegacy), TextView.BufferType.Normal);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return v;
        }
    }

    /// <summary>
    /// Adapter for four kinds of group data. Each constructor fills exactly one list field and
    /// leaves the others null, and tag must name that same list for rows to appear.
    /// </summary>
    public class GroupsAdapter : BaseAdapter
    {
        Activity context;
        private string tag;
        CustomGroupInfo[] listItems;
        /// <summary>
        /// The last computed row count, kept between calls. When Count throws or the tag matches no
        /// branch, the previous value is returned; that value is 0 before the first success.
        /// </summary>
        int count;
        List<CustomGroupMemberInfo> groupMemberList;
        List<CustomGroupLinkAndFilesInfo> groupLinksNFilesList;
        List<CustomGroupAlertNNotificationInfo> groupAlertAndAnnouncementList;

        public GroupsAdapter(Activity ctx, CustomGroupInfo[] listItems, string tag)
        {
            this.context = ctx;
            this.listItems = listItems;
            this.tag = tag;
        }

        public GroupsAdapter(Activity ctx, List<CustomGroupMemberInfo> groupMemberList, string tag)
        {
            this.context = ctx;
            this.groupMemberList = groupMemberList;
            this.tag = tag;
        }

        public GroupsAdapter(Activity ctx, List<CustomGroupLinkAndFilesInfo> groupLinksNFilesList, string tag)
        {
            this.context = ctx;
            this.groupLinksNFilesList = groupLinksNFilesList;
            this.tag = tag;
        }

        public GroupsAdapter(Activity ctx, List<CustomGroupAlertNNotificationInfo> groupAlertAndAnnouncementList, string tag)
        {
            this.context = ctx;
            this.groupAlertAndAnnouncementList = groupAlertAndAnnouncementList;
            this.tag = tag;
        }
        public override int Count
        {
            get
            {
                try
                {
                    // The tag selects the source. For example, tag groupMemberList with 5 members
                    // gives 5. Only the groups array is checked for null, which gives 0; the three
                    // lists are read directly.
                    if (tag == "groupsList")
                    {
                        if (listItems == null)
                        {
                            count = 0;
                        }
                        else
                        {
                            count = listItems.Length;
                        }
                    }
                    else if (tag == "groupMemberList")
                    {
                        if (groupMemberList.Count == 0)
                        {
                            count = 0;
                        }
                        else
                        {
                            count = groupMemberList.Count;
                        }
                    }
                    else if (tag == "groupLinksNFilesList")
                    {
                        if (groupLinksNFilesList.Count == 0)
                        {
                            count = 0;
                        }
                        else
                        {
                            count = groupLinksNFilesList.Count;
                        }
                    }
                    else if (tag == "groupAlertAnnouncementList")
                    {
                        if (groupAlertAndAnnouncementList.Count == 0)
                        {
                            count = 0;
                        }
                        else
                        {
                            count = groupAlertAndAnnouncementList.Count;
                        }
                    }
                }
                catch (Exception ex)
                {
                    reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                return count;
            }
        }

        /// <summary>
        /// Item and id are both the position; no data object is handed out.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                if (view == null)
                {
                    // The tag picks both the layout and the list. A tag that matches no branch
                    // leaves view null, and null is returned.
                    if (tag == "groupsList")
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.GroupsListLayout, parent, false);
                        TextView txtName = (TextView)view.FindViewById(Resource.Id.txt_groupName);
                        TextView txtDesc = (TextView)view.FindViewById(Resource.Id.txt_groupDesc);
                        txtName.Text = listItems[position].GroupName;
                        txtDesc.Text = listItems[position].Description;
                    }
                    else if (tag == "groupMemberList")
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.GroupsMemberListLayout, parent, false);
                        TextView txtID = (TextView)view.FindViewById(Resource.Id.txt_memberAPID);
                        TextView txtMemberName = (TextView)view.FindViewById(Resource.Id.txt_memberName);
                        TextView txtType = (TextView)view.FindViewById(Resource.Id.txt_type);
                        txtMemberName.Text = groupMemberList[position].MemberName;
                        txtID.Text = groupMemberList[position].APID;
                        txtType.Text = groupMemberList[position].Type;

                    }
                    else if (tag == "groupLinksNFilesList")
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.GroupsResourceLayout, parent, false);
                        TextView txtResourceName = (TextView)view.FindViewById(Resource.Id.txt_resourceName);
                        TextView txtResourceDesc = (TextView)view.FindViewById(Resource.Id.txt_resourceDesc);
                        txtResourceName.Text = groupLinksNFilesList[position].ResourceName;
                        txtResourceDesc.Text = groupLinksNFilesList[position].ResourceDescription;
                    }
                    else if (tag == "groupAlertAnnouncementList")
                    {
                        // Alerts and announcements reuse the resources row layout, which also
                        // holds the two icons looked up here.
                        view = context.LayoutInflater.Inflate(Resource.Layout.GroupsResourceLayout, parent, false);
                        TextView txtResourceName = (TextView)view.FindViewById(Resource.Id.txt_resourceName);
                        TextView txtResourceDesc = (TextView)view.FindViewById(Resource.Id.txt_resourceDesc);
                        ImageView icon = view.FindViewById<ImageView>(Resource.Id.custom_media_icon);
                        ImageView icon_replay = view.FindViewById<ImageView>(Resource.Id.replied_media_icon);

                        txtResourceName.Text = groupAlertAndAnnouncementList[position].Title;
                        txtResourceDesc.Text = groupAlertAndAnnouncementList[position].Description;

                        // Only items of type R show the replied icon; other types keep the
                        // visibility set in the layout. A null Type throws after the texts are
                        // set, and the partly filled row is still returned.
                        if (groupAlertAndAnnouncementList[position].Type.Equals("R"))
                        {
                            icon_replay.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return view;
        }
    }

    /// <summary>
    /// Grid adapter listing the signed-in user's schools. The list is copied with ToList at
    /// construction, so later changes to UserAndSchoolDetails do not show up in this adapter.
    /// </summary>
    public class SwitchSchoolAdapter : BaseAdapter
    {
        private Context context;
        private List<UserAndSchoolDetails> value;
        /// <summary>
        /// Holds the row built or recycled by the latest GetView call. GetView returns it, also
        /// when an exception interrupts the call.
        /// </summary>
        TextView textView;

        public SwitchSchoolAdapter(Context c)
        {
            context = c;
            value = VelbeTix.CyteRix.cyteRix().userDetailsInfo.UserAndSchoolDetails.ToList();
        }
        public override int Count
        {
            get { return value.Count; }
        }
        /// <summary>
        /// No item object or id is provided; LoginToActivity takes the clicked position from the
        /// click event instead.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            try
            {
                // Row height comes from the stored screen height: subtract 100 pixels, then divide
                // by 3.5. For example, 1920 gives 1820 / 3.5 = 520 pixels. The value is computed
                // on every call but used only for new rows.
                int HeightValue = Convert.ToInt32(((VelbeTix.CyteRix.cyteRix().heightValue - 100) / 3.5f));

                // A new TextView is styled only when there is no recycled view; a recycled one
                // keeps its padding, colors and height.
                if (convertView == null)
                {
                    textView = new TextView(context);

                    textView.SetPadding(30, 30, 30, 30);
                    textView.SetTextColor(Color.ParseColor("#b00930"));
                    textView.Gravity = Android.Views.GravityFlags.Center;
                    textView.SetBackgroundColor(Color.ParseColor(Android.App.Application.Context.GetString(Resource.Color.activeTextColorGray)));
                    textView.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, HeightValue);
                    textView.SetBackgroundResource(Resource.Drawable.CirculerBox);
                }
                else
                {
                    textView = (TextView)convertView;
                }

                // A missing school name is shown as a dash.
                if (value[position].SchoolName != null)
                {
                    textView.Text = value[position].SchoolName.ToString();
                }
                else
                {
                    textView.Text = "-";
                }

            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return textView;
        }
    }
}
