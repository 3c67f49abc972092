/*
 * Tests for the Homework screen: the current, completed and all tabs, and marking items done or
 * not done, checked against the server's Homework rows. They also cover the class spinner, an
 * attachment that downloads and is then found, and the refusal to switch child during a school's
 * new-year transition.
 */
using System.Linq;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class HomeworkTests : AppTest
    {
        /// <summary>
        /// Signs in, skips the intro and opens drawer group 3, failing unless HomeWorkActivity is
        /// shown.
        /// </summary>
        void OpenHomework()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", 3);
            Assert.Contains("== HomeWorkActivity ==", Screen);
        }

        [Fact]
        public void HomeworkListsCurrentCompletedAndAll()
        {
            OpenHomework();
            Assert.Contains("\"Polynomial practice\"", Screen);
            Assert.Contains("\"Read chapter 3\"", Screen);
            // The default tab lists only current work, so completed "Factoring worksheet" is
            // absent until homeworkComplete.
            Assert.DoesNotContain("Factoring worksheet", Screen);
            Phone.Tap("homeworkComplete");
            Assert.Contains("\"Factoring worksheet\"", Screen);
            Assert.DoesNotContain("Polynomial practice", Screen);
            Phone.Tap("homeworkAll");
            // sec_nuber#2 shows that the All tab draws at least three rows.
            Assert.Contains("sec_nuber#2", Screen);
            Assert.Contains("Read chapter 3", Screen);
            Assert.Contains("Factoring worksheet", Screen);
        }

        [Fact]
        public void MarkingDoneAndNotDoneMovesTheItemAndTheServerKeepsIt()
        {
            OpenHomework();
            // Checking the first switch marks it done. The server's row 61 must then list 1001 in
            // DoneBy, and the item leaves the current tab.
            Phone.Check("switch1#0");
            Assert.Contains(1001L, Server.State.Row("Homework", "SectionHomeWorkId", 61)["DoneBy"].Select(x => (long)x));
            Assert.DoesNotContain("Polynomial practice", Screen);
            Phone.Tap("homeworkComplete");
            Assert.Contains("\"Polynomial practice\"", Screen);
            // On the completed tab, unchecking the first switch must drop 1001 from row 62's
            // DoneBy and remove Factoring worksheet from view.
            Phone.Check("switch1#0");
            Assert.DoesNotContain(1001L, Server.State.Row("Homework", "SectionHomeWorkId", 62)["DoneBy"].Select(x => (long)x));
            Assert.DoesNotContain("Factoring worksheet", Screen);
        }

        [Fact]
        public void ClassSpinnerShowsThatClassOnly()
        {
            OpenHomework();
            // Item 2 of courseIds limits the list to that class's homework.
            Phone.Item("courseIds", 2);
            Assert.Contains("\"Read chapter 3\"", Screen);
            Assert.DoesNotContain("Polynomial practice", Screen);
        }

        [Fact]
        public void DetailShowsAttachmentWhichDownloadsOpensAndIsThenFound()
        {
            OpenHomework();
            Phone.Tap("bgview_picture#0");
            Assert.Contains("tvTitle TextView \"Polynomial practice\"", Screen);
            Assert.Contains("\"exercises-4.pdf\"", Screen);
            Phone.Tap("status");
            Assert.Contains(Phone.Outside, o => o.Contains("f-exercises-4.pdf"));
            // After the first download a second tap on status offers the existing file.
            Phone.Tap("status");
            Assert.Contains("There is already a file with the same name in this device.", Screen);
        }

        [Fact]
        public void SwitchingChildDuringNewYearTransitionIsRefused()
        {
            // New-year transition is turned on and the demographics tab permission is turned off
            // before sign-in. Switching child from homework must then show the "temporarily
            // unavailable" message.
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["NewYearTransition"] = true;
            Server.State.Row("ModulePermissions", "ModuleName", "TABSTUDEMOGRAPHICS")["Permission"] = "N";
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Tap("mnu_homework");
            Phone.Tap("stuName");
            Phone.Tap("studentImage#0");
            Assert.Contains("This feature is temporarily unavailable. It will be re-enabled once your school has completed its scheduling process.", Screen);
        }
    }
}
