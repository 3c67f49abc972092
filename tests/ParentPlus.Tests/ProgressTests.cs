/*
 * Tests a child's Progress screen (ClassActivity): class grades, recent scores, scores and
 * category averages per marking period, child switching, a grade-level setting and account
 * restrictions. ChildScreenTest holds the steps shared with the report tests. OpenChild signs in
 * parent1 behind the licence and taps a child's picture on Home, and SwitchToLiam changes child
 * from that screen. Spec finds a portal setting row for a test to edit before opening the app.
 * Restricted accounts go through OpenRestrictedChild, which signs in parent2 and picks the first
 * school instead.
 */
using System.Linq;
using Android.StandIn;
using Newtonsoft.Json.Linq;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    /// <summary>Opens a child's Progress screen (ClassActivity) from Home, behind the licence.</summary>
    public abstract class ChildScreenTest : AppTest
    {
        /// <summary>
        /// child is appended as the view index, so OpenChild(1) taps studentimage#1. The default of
        /// 0 opens Emma Parker in these tests.
        /// </summary>
        protected void OpenChild(int child = 0)
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("studentimage#" + child);
        }

        protected void SwitchToLiam()
        {
            // Must run while a child's Progress screen is open; the tests expect Liam Parker
            // afterwards.
            Phone.Tap("tableRowHSV");
            Phone.Tap("gallery_image");
        }

        /// <summary>The upper school's portal setting of that sub-group and description.</summary>
        protected JObject Spec(string subGroup, string description)
        {
            // Rows whose SchoolCode is pcalower are skipped, so the match comes from another
            // school. First throws if no row fits both subGroup and description.
            return Server.State.Rows("PortalSpecifications").First(r => (string)r["SpecificationSubGroup"] == subGroup && (string)r["SpecificationDescription"] == description && (string)r["SchoolCode"] != "pcalower");
        }
    }

    public class ProgressTests : ChildScreenTest
    {
        [Fact]
        public void ChildOpensProgressWithClassGrades()
        {
            OpenChild();
            var s = Screen;
            Assert.Contains("stuname TextView \"Emma Parker\"", s);
            Assert.Contains("tv_currentMp TextView \"Quarter 2\"", s);
            Assert.Contains("txt_CPiltitle1#0 TextView \"Algebra II\"", s);
            Assert.Contains("txt_CPil5#0 TextView \"A\"", s);
            Assert.Contains("txt_CPiltitle1#1 TextView \"Biology\"", s);
        }

        [Fact]
        public void DrawerProgressOpensProgress()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", 1);
            Assert.Contains("== ClassActivity ==", Screen);
            Assert.Contains("txt_CPiltitle1#0 TextView \"Algebra II\"", Screen);
        }

        [Fact]
        public void RecentScoresListNewestFirst()
        {
            OpenChild();
            Phone.Tap("rbRight");
            // rbRight lists recent scores newest first, with Homework set 7 at #0 and Linear
            // equations test at #4.
            Assert.Contains("common_welcom_text1#0 TextView \"Homework set 7\"", Screen);
            Assert.Contains("common_welcom_text1#4 TextView \"Linear equations test\"", Screen);
        }

        [Fact]
        public void ClassScoresPageByMarkingPeriod()
        {
            OpenChild();
            Phone.Item("lsstuItm", 0);
            Assert.Contains("txt_score2#0 TextView \"Homework set 7\"", Screen);
            // btnright steps from Quarter 2 to Quarter 1, which has a single score, so txt_score2
            // carries no #n suffix.
            Phone.Tap("btnright");
            var s = Screen;
            Assert.Contains("tv_currentMp TextView \"Quarter 1\"", s);
            Assert.Contains("txt_score2 TextView \"Linear equations test\"", s);
            // The trailing space limits the check to a view named exactly btnright, which must be
            // absent once Quarter 1 is shown.
            Assert.DoesNotContain("btnright ", s);
            // btnleft returns to Quarter 2, where the list again has several rows.
            Phone.Tap("btnleft");
            Assert.Contains("tv_currentMp TextView \"Quarter 2\"", Screen);
            Assert.Contains("txt_score2#1 TextView \"Polynomials quiz\"", Screen);
        }

        [Fact]
        public void CategoryAveragesFollowMarkingPeriod()
        {
            OpenChild();
            Phone.Item("lsstuItm", 0);
            Phone.Tap("Categories");
            Assert.Contains("txt_classrc_22#0 TextView \"Quizzes\"", Screen);
            Assert.Contains("txt_classrc_33#0 TextView \"90.0%\"", Screen);
            // The category averages follow the period change: Quizzes at 90.0% in Quarter 2, then
            // Tests alone after btnright.
            Phone.Tap("btnright");
            Assert.Contains("txt_classrc_22 TextView \"Tests\"", Screen);
        }

        [Fact]
        public void SwitchingChildShowsThatChildsGrades()
        {
            OpenChild();
            SwitchToLiam();
            var s = Screen;
            Assert.Contains("stuname TextView \"Liam Parker\"", s);
            Assert.Contains("explaintxt_dir_dir6#0 TextView \"73.3\"", s);
            Assert.Contains("txt_CPiltitle1#1 TextView \"World History\"", s);
            // Algebra II is one of Emma's classes, so its absence shows that Liam's list replaced
            // hers rather than being added to it.
            Assert.DoesNotContain("\"Algebra II\"", s);
        }

        [Fact]
        public void GradeLevelOutsideScoresTabShowsNoGrades()
        {
            // Setting the SCORES_TAB GRADE_LEVEL value of the upper school to "11,12" before
            // sign-in must hide grades for the first child.
            Spec("SCORES_TAB", "GRADE_LEVEL")["SpecificationValue"] = "11,12";
            OpenChild();
            Assert.Contains("Grades are not available at this time.", Screen);
            Assert.DoesNotContain("\"Algebra II\"", Screen);
        }

        [Fact]
        public void RestrictedAccountSeesTheSchoolsMessage()
        {
            OpenRestrictedChild();
            Assert.Contains("Your account has been restricted. Please contact the school office.", Screen);
            Assert.DoesNotContain("\"Algebra II\"", Screen);
        }

        [Fact]
        public void RestrictionWithoutMessageShowsTheDefault()
        {
            // Dropping CustomMessage from the first Restrictions row makes the screen fall back to
            // the default wording.
            Server.State.Rows("Restrictions").First().Remove("CustomMessage");
            OpenRestrictedChild();
            Assert.Contains("Your account has been restricted. Please contact your school’s administration for more information.", Screen);
        }

        void OpenRestrictedChild()
        {
            SignIn("parent2", "secret2");
            Phone.Item("GridViewSwitchSchools", 0);
            PassLicence(ServiceTag.groupsPermission);
            Phone.Tap("tv_skip");
            Phone.Tap("studentimage#0");
        }
    }
}
