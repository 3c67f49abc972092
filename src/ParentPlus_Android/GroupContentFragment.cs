/*
 * Shows the menu for one group and turns each menu tap into a download followed by navigation. The
 * group name, head flag and id come from Arguments in OnCreate, and every handler reads them. The
 * page, member and calendar taps show the progress bar and start a web service call with this
 * fragment as the callback. downloadComplete then hides the bar and acts on the service tag: it
 * replaces the content frame with a page or member fragment, or starts the calendar activity.
 * error and socketError hide the bar and show one alert, and the filter tap goes back to the group
 * list.
 */
using VelbeTix;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;

namespace ParentPlus_Android
{
    public class GroupContentFragment : BaseFragment, VelbeTix.iCyteRixervice
    {
        private RelativeLayout groupFilter_layout;
        private RelativeLayout groupPageLayout;
        private RelativeLayout groupMemberLayout;
        private RelativeLayout groupCalendarLayout;
        private TextView txt_groupName;
        private string groupName;
        private bool groupHead;
        /// <summary>
        /// Stays 0 when Arguments is null or has no GroupId entry. It is sent with each download
        /// and passed on to the next screen.
        /// </summary>
        private int groupId;
        private LinearLayout progressBar;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (Arguments != null)
            {
                groupName = Arguments.GetString("GroupName");
                groupHead = Arguments.GetBoolean("GroupHead");
                groupId = Arguments.GetInt("GroupId");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The group navigation bar and the change-profile tab belong to the host and are
            // reached through shared reusables. They are hidden while this menu shows, and
            // GroupListFragment sets them again.
            reusables.NavigationBar_For_Groups.Visibility = ViewStates.Gone;
            reusables.ChangeProfileTab.Visibility = ViewStates.Gone;
            View view = inflater.Inflate(Resource.Layout.fragment_groupContent, container, false);
            
            try
            {
                groupFilter_layout = (RelativeLayout)view.FindViewById(Resource.Id.groupFilterLayout);
                groupPageLayout = (RelativeLayout)view.FindViewById(Resource.Id.grpPageRelLayout);
                groupMemberLayout = (RelativeLayout)view.FindViewById(Resource.Id.grpmemberrelLayout);
                groupCalendarLayout = (RelativeLayout)view.FindViewById(Resource.Id.grpcalendarrelLayout);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.progressbar);
                // The bar starts hidden. The tap handlers show it, and the service callbacks or
                // the offline branch hide it.
                progressBar.Visibility = ViewStates.Gone;

                txt_groupName = (TextView)view.FindViewById(Resource.Id.txt_selectedName);
                txt_groupName.Text = groupName;

                // Only a group head sees the members entry. For everyone else the layout is Gone
                // and cannot be tapped.
                if (groupHead)
                {
                    groupMemberLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    groupMemberLayout.Visibility = ViewStates.Gone;
                }

                groupFilter_layout.Click += GroupFilter_Layout_Click;
                groupPageLayout.Click += GroupPageLayout_Click;
                groupMemberLayout.Click += GroupMemberLayout_Click;
                groupCalendarLayout.Click += GroupCalendarLayout_Click;

                reusables.TimerReset(Activity);
            }
            catch (Exception ex)
            {
                // Any failure while binding views is reported, and the inflated view is still
                // returned, possibly without click handlers attached.
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return view;
        }

        private void GroupFilter_Layout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                // Clearing this flag before GroupListFragment builds its view means its
                // change-profile tab then follows isfromStudentGroup alone.
                reusables.isFromChangeStudent = false;
                GroupListFragment groupListFragment = new GroupListFragment();
                // Replace swaps this fragment out of framelayoutTabMAin, and since nothing is
                // added to the back stack, no back-stack entry is kept for it.
                this.FragmentManager.BeginTransaction().Replace(Resource.Id.framelayoutTabMAin, groupListFragment).Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void GroupPageLayout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);

                ////Group Page
                progressBar.Visibility = ViewStates.Visible;

                // When there is no network, no request is made. The bar is hidden again and a
                // network alert is shown, so no callback follows.
                if (Common.isReachable())
                {
                    // This fragment is passed as the iCyteRixervice callback, and the tag
                    // decides which branch of downloadComplete handles the result.
                    AdministrativeWebService webService = new AdministrativeWebService(ServiceTag.GroupSummary, this);
                    webService.downloadGroupSummary(groupId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void GroupMemberLayout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                ////Group Member
                progressBar.Visibility = ViewStates.Visible;
                if (Common.isReachable())
                {
                    AdministrativeWebService webService = new AdministrativeWebService(ServiceTag.GroupMembersList, this);
                    webService.downloadGroupMembers(groupId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void GroupCalendarLayout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                ////Group Calendar
                progressBar.Visibility = ViewStates.Visible;
                // These are stored in shared reusables state before the reachability check, so
                // they stay set even when no request is sent.
                reusables.GroupID = groupId;
                reusables.isFromGroupCalendar = true;

                if (Common.isReachable())
                {
                    // The calendar uses CommunicationService instead of AdministrativeWebService,
                    // but it still reports to downloadComplete with the GroupCalendarEvents tag.
                    CommunicationService webService = new CommunicationService(ServiceTag.GroupCalendarEvents, this);
                    webService.downloadGroupCalendarEvents(groupId);
                }
                else
                {
                    progressBar.Visibility = ViewStates.Gone;
                    reusables.ShowNetworkAlertMessage(Activity);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Called with the tag the service was built with. Each matching branch hides the bar and
        /// navigates. A tag that matches none of the three branches does nothing and leaves the bar
        /// visible.
        /// </summary>
        public void downloadComplete(ServiceTag tag)
        {
            try
            {
                reusables.TimerReset(Activity);
                if (tag == ServiceTag.GroupSummary)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // Forwards the three keys read in OnCreate so the next fragment shows the same
                    // group. For example, group 12 named Choir with head true passes
                    // GroupHead=true, GroupName=Choir and GroupId=12.
                    Bundle language_bundle = new Bundle();
                    language_bundle.PutBoolean("GroupHead", groupHead);
                    language_bundle.PutString("GroupName", groupName);
                    language_bundle.PutInt("GroupId", groupId);

                    GroupPageFragment groupPageFragment = new GroupPageFragment();
                    groupPageFragment.Arguments = language_bundle;
                    this.FragmentManager.BeginTransaction().Replace(Resource.Id.framelayoutTabMAin, groupPageFragment).Commit();
                }
                else if (tag == ServiceTag.GroupMembersList)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    Bundle language_bundle = new Bundle();
                    language_bundle.PutBoolean("GroupHead", groupHead);
                    language_bundle.PutString("GroupName", groupName);
                    language_bundle.PutInt("GroupId", groupId);

                    GroupMemberFragment groupMemberFragment = new GroupMemberFragment();
                    groupMemberFragment.Arguments = language_bundle;
                    this.FragmentManager.BeginTransaction().Replace(Resource.Id.framelayoutTabMAin, groupMemberFragment).Commit();
                }
                else if (tag == ServiceTag.GroupCalendarEvents)
                {
                    progressBar.Visibility = ViewStates.Gone;
                    // The calendar opens as a new activity rather than replacing the fragment, so
                    // this fragment stays in the frame. The string extra "true" marks that it came
                    // from groups.
                    Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(CalendarActivity));
                    intent.PutExtra("FromGroups", "true");
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// error and socketError act the same way: each hides the bar and shows one generic alert,
        /// with no retry.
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
    }
}
