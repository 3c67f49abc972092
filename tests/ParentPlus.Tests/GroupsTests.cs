/*
 * Tests for the Groups screen: group pages, links and files, announcements, the My Groups list and
 * its search, the child picker, members, and the group calendar with Back navigation. Each test
 * enters through StudentGroups and checks the Screen text dump. Files are followed to their "f-"
 * prefixed outside open.
 */
using System;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class GroupsTests : AppTest
    {
        /// <summary>
        /// Signs in past the licence, opens drawer item 12 and switches to the Students Group tab.
        /// </summary>
        void StudentGroups()
        {
            SignInBehindLicence("parent1", "secret1");
            OpenDrawer(12);
            Phone.Tap("tvStudentGroup");
        }

        [Fact]
        public void StudentGroupPageShowsSummaryAndOpensFile()
        {
            StudentGroups();
            Assert.Contains("txt_groupName TextView \"Robotics Club\"", Screen);
            Phone.Item("groupList", 0);
            // A group must be picked from groupList before grpPageRelLayout opens that group's
            // page.
            Phone.Tap("grpPageRelLayout");
            Assert.Contains("\"Robotics Club - Group Page\"", Screen);
            Assert.Contains("html: \"We build and program robots every Tuesday.\"", Screen);
            Phone.Tap("btn_linksfiles");
            Assert.Contains("\"Competition site\"", Screen);
            Phone.Item("groupsLinksNFileslist", 0);
            Phone.Tap("linkFileTxt");
            Assert.Contains("-- opened outside the app: android.intent.action.VIEW content://", Screen);
            Assert.Contains("f-robot-parts.pdf", Screen);
            Phone.Tap("linkFileTxt");
            // A second tap on the same file offers Download Again or Open Existing File, as the
            // file is now on the phone.
            Assert.Contains("\"There is already a file with the same name in this device.\" [Download Again] [Open Existing File]", Screen);
        }

        [Fact]
        public void AnnouncementOpensItsAttachedFile()
        {
            StudentGroups();
            Phone.Item("groupList", 0);
            Phone.Tap("grpPageRelLayout");
            Phone.Tap("btn_alertannouncement");
            Assert.Contains("\"Today's meeting is in Room 101.\"", Screen);
            Phone.Item("groupsAlertAnnouncementlist", 0);
            Assert.Contains("titleView TextView \"New season\"", Screen);
            // Before its attachment is fetched, the announcement shows "yet to download". Tapping
            // resourceNameTxt opens it as a PDF.
            Assert.Contains("fileStatus_txt TextView \"yet to download\"", Screen);
            Phone.Tap("resourceNameTxt");
            Assert.Contains("f-season.pdf (application/pdf)", Screen);
        }

        [Fact]
        public void MyGroupsListAndSearchNarrowsThem()
        {
            StudentGroups();
            Phone.Tap("NavigationBar_For_Groups");
            Phone.Tap("tvMyGroup");
            Assert.Contains("\"Parent Volunteers\"", Screen);
            Assert.Contains("\"Robotics Club\"", Screen);
            Phone.Type("searchText", "vol");
            // Typing alone filters the list, with no search button. Clearing the text restores
            // Robotics Club.
            Assert.Contains("\"Parent Volunteers\"", Screen);
            Assert.DoesNotContain("\"Robotics Club\"", Screen);
            Phone.Type("searchText", "");
            Assert.Contains("\"Robotics Club\"", Screen);
            Phone.Type("searchText", "vol");
            // With "vol" typed, item 0 of the narrowed list is Parent Volunteers.
            Phone.Item("groupList", 0);
            Assert.Contains("txt_selectedName TextView \"Parent Volunteers\"", Screen);
        }

        [Fact]
        public void ChildPickerOpensAnotherChildsGroups()
        {
            StudentGroups();
            // rl opens the child picker, and stuImage#0 switches to Liam Parker's groups.
            Phone.Tap("rl");
            Phone.Tap("stuImage#0");
            Assert.Contains("stuname TextView \"Liam Parker\"", Screen);
            Assert.Contains("\"Biology Study Group\"", Screen);
        }

        [Fact]
        public void GroupHeadSeesMembersAndWalksBack()
        {
            StudentGroups();
            Phone.Item("groupList", 0);
            Phone.Tap("grpmemberrelLayout");
            Assert.Contains("\"Robotics Club - Group Members\"", Screen);
            Assert.Contains("txt_memberName#3 TextView \"Maria Rivera\"", Screen);
            Phone.Type("searchText", "zzz");
            // Clearing the search after a no-match search must bring the full member list back.
            Phone.Type("searchText", "");
            Assert.Contains("txt_memberName#3 TextView \"Maria Rivera\"", Screen);
            Phone.Tap("groupFilterLayout");
            Assert.Contains("txt_selectedName TextView \"Robotics Club\"", Screen);
            // The first groupFilterLayout tap shows the selected group and the second returns to
            // the group navigation bar.
            Phone.Tap("groupFilterLayout");
            Assert.Contains("NavigationBar_For_Groups", Screen);
            Phone.Tap("NavigationBar_For_Groups");
            Assert.Contains("tvStudentGroup TextView \"Students Group\"", Screen);
        }

        [Fact]
        public void MemberWhoIsNotHeadSeesNoMembersAndEmptyLinks()
        {
            StudentGroups();
            Phone.Tap("NavigationBar_For_Groups");
            Phone.Tap("tvMyGroup");
            // In the unfiltered My Groups list, Parent Volunteers is item 1, a group where this
            // parent is not head.
            Phone.Item("groupList", 1);
            Assert.Contains("txt_selectedName TextView \"Parent Volunteers\"", Screen);
            // No grpmemberrelLayout is drawn for a member who is not head.
            Assert.DoesNotContain("grpmemberrelLayout", Screen);
            Phone.Tap("grpPageRelLayout");
            Phone.Tap("btn_linksfiles");
            Assert.Contains("lblError TextView \"No data to display.\"", Screen);
        }

        [Fact]
        public void GroupCalendarEventOpensFileAndBackReturns()
        {
            StudentGroups();
            Phone.Item("groupList", 0);
            Phone.Tap("grpcalendarrelLayout");
            Assert.Contains("\"Groups: Calendar\"", Screen);
            // The test looks for the event on tomorrow's date. When tomorrow is in the next month
            // the calendar first moves forward. day.Day - 1 turns the 1-based day into a 0-based
            // item, for example 31 January gives 1 February, a month_next tap and item 0.
            var day = DateTime.Today.AddDays(1);
            if (day.Month != DateTime.Today.Month)
            {
                Phone.Tap("month_next");
            }
            Phone.Item("month_days", day.Day - 1);
            Phone.Item("eventList", 0);
            Assert.Contains("== EventDetailActivity_Groups ==", Screen);
            Assert.Contains("calendar_event_title TextView \"Robotics practice\"", Screen);
            Phone.Tap("calendar_prirorioFile_txt");
            Assert.Contains("f-practice-plan.pdf", Screen);
            // Two Backs after the file opens lead to GroupsActivity, and one more reaches Home.
            Phone.Back();
            Phone.Back();
            Assert.Contains("== GroupsActivity ==", Screen);
            Phone.Back();
            Assert.Contains("== HomeActivity ==", Screen);
        }
    }
}
