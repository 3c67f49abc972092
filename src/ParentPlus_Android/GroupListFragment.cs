/*
 * Shows the group list from the shared CyteRix customGroupInfoList, narrows it as the search text
 * changes, and opens GroupContentFragment for the tapped group. tempGroupArray records what the
 * list is showing: null means the shared list itself, otherwise it holds the last filtered or
 * restored array. The click handler reads the same source, so a position maps to the row that was
 * tapped. OnCreateView also sets the host's navigation bar and change-profile tab from shared
 * reusables flags.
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
    /// Lists the user's groups from the shared CyteRix customGroupInfoList and filters them by
    /// name as the search text changes.
    /// </summary>
    public class GroupListFragment : Android.Support.V4.App.Fragment
    {
        private ListView groupslist;
        private EditText searchText;
        private GroupsAdapter groupsAdapter;
        private InputMethodManager inputManager;
        private List<CustomGroupInfo> tempList;
        private List<CustomGroupInfo> checkList;
        /// <summary>
        /// Null until the first search change. After that it holds the array that was last bound to
        /// the adapter.
        /// </summary>
        public CustomGroupInfo[] tempGroupArray;
        private LinearLayout progressBar;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_groups, container, false);
            try
            {
                reusables.TimerReset(Activity);
                reusables.NavigationBar_For_Groups.Visibility = ViewStates.Visible;

                if (reusables.isfromStudentGroup)
                {
                    reusables.ChangeProfileTab.Visibility = ViewStates.Visible;
                }
                else
                {
                    reusables.ChangeProfileTab.Visibility = ViewStates.Gone;
                }

                // isFromChangeStudent forces the tab visible once and is then cleared, so the next
                // view creation falls back to isfromStudentGroup. This block decides the final
                // visibility, overriding the one above.
                if (reusables.isFromChangeStudent)
                {
                    reusables.ChangeProfileTab.Visibility = ViewStates.Visible;
                    reusables.isFromChangeStudent = false;
                }
                else if (reusables.isfromStudentGroup)
                {
                    reusables.ChangeProfileTab.Visibility = ViewStates.Visible;
                }
                else
                {
                    reusables.ChangeProfileTab.Visibility = ViewStates.Gone;
                }

                inputManager = (InputMethodManager)Activity.GetSystemService(Android.Content.Context.InputMethodService);

                groupslist = (ListView)view.FindViewById(Resource.Id.groupList);
                searchText = (EditText)view.FindViewById(Resource.Id.searchText);
                progressBar = (LinearLayout)view.FindViewById(Resource.Id.progressbar);
                progressBar.Visibility = ViewStates.Gone;

                searchText.Hint = "Search Group";

                // Reset on each view creation because the adapter is bound to the shared list
                // again, so clicks must index that list until the next search.
                tempGroupArray = null;
                groupsAdapter = new GroupsAdapter(Activity, CyteRix.cyteRix().customGroupInfoList, "groupsList");
                groupslist.Adapter = groupsAdapter;
                // Each text change rebuilds the adapter from the current shared list, not from the
                // previous result.
                searchText.TextChanged += (sender, e) => {
                    FilterListview(searchText.Text);
                };

                groupslist.ItemClick += Groupslist_ItemClick;

                reusables.TimerReset(Activity);
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return view;
        }

        private void Groupslist_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                progressBar.Visibility = ViewStates.Visible;
                reusables.TimerReset(Activity);
                Bundle language_bundle = new Bundle();

                // The position is looked up in the array currently shown by the list, or in the
                // shared customGroupInfoList while no search has been applied.
                var group = tempGroupArray != null ? tempGroupArray[e.Position] : CyteRix.cyteRix().customGroupInfoList[e.Position];
                if (group.IsGroupHead)
                {
                    language_bundle.PutBoolean("GroupHead", true);
                }
                else
                {
                    language_bundle.PutBoolean("GroupHead", false);
                }

                GroupContentFragment groupHeadFragment = new GroupContentFragment();
                language_bundle.PutInt("GroupId", group.CustomGroupID);
                // A null group name is sent as an empty string, so the next screen's title is
                // blank.
                language_bundle.PutString("GroupName", group.GroupName ?? "");
                groupHeadFragment.Arguments = language_bundle;
                this.FragmentManager.BeginTransaction().Replace(Resource.Id.framelayoutTabMAin, groupHeadFragment).Commit();

                progressBar.Visibility = ViewStates.Gone;
            }
            catch(Exception ex)
            {
                // If the bar itself is null, the first line of the try throws, so the bar is
                // checked here before it is hidden.
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Gone;
                }
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        public void FilterListview(string mSearchName)
        {
            try
            {
                reusables.TimerReset(Activity);
                tempList = new List<CustomGroupInfo>();

                checkList = new List<CustomGroupInfo>(CyteRix.cyteRix().customGroupInfoList);
                // Matching is a case-insensitive substring test. For example, CH becomes ch and
                // matches Chess Club and Lunch.
                var searchName = mSearchName.ToLower();
                ////Adding condition for empty search text also
                if (!string.IsNullOrEmpty(searchName))
                {
                    // Filters a fresh copy of the shared list, so an earlier filter result never
                    // narrows a later one.
                    var tempCheckList = checkList.Where(tempSearchList => tempSearchList.GroupName.ToLower().Contains(searchName)).ToList();
                    tempList.AddRange(tempCheckList);
                    tempGroupArray = tempList.ToArray();
                    groupsAdapter = new GroupsAdapter(Activity, tempGroupArray, "groupsList");
                    groupslist.Adapter = groupsAdapter;
                }
                else
                {
                    // Clearing the search hides the keyboard and rebinds a copy of the full shared
                    // list. tempGroupArray is set to that copy, so clicks keep indexing what is
                    // shown.
                    inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    tempList = new List<CustomGroupInfo>(CyteRix.cyteRix().customGroupInfoList);
                    tempGroupArray = tempList.ToArray();
                    groupsAdapter = new GroupsAdapter(Activity, tempGroupArray, "groupsList");
                    groupslist.Adapter = groupsAdapter;
                }
            }
            catch (Exception ex)
            {
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
