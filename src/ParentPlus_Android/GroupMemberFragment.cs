/*
 * Shows the members of one group from the shared CyteRix customGroupMemberInfo, filters them by
 * name as the search text changes, and goes back to the group menu when the filter header is
 * tapped. OnCreate reads the group name, head flag and id from Arguments and copies the member
 * list. The same three values are sent back to GroupContentFragment so the menu reopens for the
 * same group. Each text change builds a new adapter rather than changing the one already bound.
 */
using VelbeTix;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParentPlus_Android
{
    /// <summary>
    /// Member list for one group with name search. It reads members from CyteRix
    /// customGroupMemberInfo, which the members download fills before this screen opens.
    /// </summary>
    public class GroupMemberFragment : Android.Support.V4.App.Fragment
    {
        private RelativeLayout groupFilter_layout;
        private TextView txt_groupName;
        private string groupName;
        private bool groupHead;
        private int groupId;
        private ListView memberslist;
        private EditText searchText;
        private GroupsAdapter groupsAdapter;
        private InputMethodManager inputManager;
        /// <summary>
        /// Copy taken in OnCreate. It is the unfiltered list shown at start and shown again
        /// whenever the search is cleared.
        /// </summary>
        private List<CustomGroupMemberInfo> groupMemberList;
        private List<CustomGroupMemberInfo> tempList;
        private List<CustomGroupMemberInfo> checkList;

        public override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);

                if (Arguments != null)
                {
                    groupName = Arguments.GetString("GroupName");
                    groupHead = Arguments.GetBoolean("GroupHead");
                    groupId = Arguments.GetInt("GroupId");
                }

                // A new list, so later changes to the shared list do not change what is bound at
                // start or after the search is cleared.
                groupMemberList = new List<CustomGroupMemberInfo>(CyteRix.cyteRix().customGroupMemberInfo);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_groupmember, container, false);
            try
            {
                groupFilter_layout = (RelativeLayout)view.FindViewById(Resource.Id.groupFilterLayout);
                txt_groupName = (TextView)view.FindViewById(Resource.Id.txt_selectedName);
                // For example, group Choir gets the title Choir - Group Members, and a missing
                // name gives just - Group Members.
                txt_groupName.Text = groupName + " - Group Members";

                inputManager = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);

                memberslist = (ListView)view.FindViewById(Resource.Id.memberList);
                searchText = (EditText)view.FindViewById(Resource.Id.searchText);

                searchText.Hint = "Search Members";

                groupsAdapter = new GroupsAdapter(Activity, groupMemberList, "groupMemberList");
                memberslist.Adapter = groupsAdapter;
                searchText.TextChanged += (sender, e) => {
                    FilterListview(searchText.Text);
                };

                groupFilter_layout.Click += GroupFilter_Layout_Click;

                reusables.TimerReset(Activity);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return view;
        }


        private void GroupFilter_Layout_Click(object sender, EventArgs e)
        {
            try
            {
                reusables.TimerReset(Activity);
                // Passes back the values this fragment received, so GroupContentFragment opens for
                // the same group and shows or hides the members entry as before.
                Bundle language_bundle = new Bundle();
                language_bundle.PutBoolean("GroupHead", groupHead);
                language_bundle.PutString("GroupName", groupName);
                language_bundle.PutInt("GroupId", groupId);

                GroupContentFragment groupPageFragment = new GroupContentFragment();
                groupPageFragment.Arguments = language_bundle;
                this.FragmentManager.BeginTransaction().Replace(Resource.Id.framelayoutTabMAin, groupPageFragment).Commit();
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public void FilterListview(string mSearchName)
        {
            try
            {
                reusables.TimerReset(Activity);
                tempList = new List<CustomGroupMemberInfo>();

                checkList = new List<CustomGroupMemberInfo>(CyteRix.cyteRix().customGroupMemberInfo);
                var searchName = mSearchName.ToLower();
                ////Adding condition for empty search text also
                if (!string.IsNullOrEmpty(searchName))
                {
                    // Filters the current shared list, not the OnCreate copy, with a
                    // case-insensitive substring test on MemberName. For example, an matches Ann
                    // and Dana.
                    var tempCheckList = checkList.Where(tempSearchList => tempSearchList.MemberName.ToLower().Contains(searchName)).ToList();
                    tempList.AddRange(tempCheckList);

                    groupsAdapter = new GroupsAdapter(Activity, tempList, "groupMemberList");
                    memberslist.Adapter = groupsAdapter;
                }
                else
                {
                    // Clearing the search hides the keyboard and rebinds groupMemberList, the copy
                    // taken in OnCreate.
                    inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    tempList = new List<CustomGroupMemberInfo>(CyteRix.cyteRix().customGroupMemberInfo);

                    groupsAdapter = new GroupsAdapter(Activity, groupMemberList, "groupMemberList");
                    memberslist.Adapter = groupsAdapter;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
