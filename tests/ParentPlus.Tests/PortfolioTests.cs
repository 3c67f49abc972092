/*
 * Covers the portfolio screen opened from drawer entry (8, 0): listing a child's documents,
 * opening one, switching child, a restricted account and the new-year block on switching.
 * OpenPortfolio signs in parent1 behind the licence and checks that E_PortfolioActivity is showing
 * before any test step runs. The restricted test signs in parent2 instead, picks the first school
 * and passes the licence with ServiceTag.groupsPermission.
 */
using Android.StandIn;
using VelbeTix;
using Xunit;

namespace ParentPlus.Tests
{
    public class PortfolioTests : AppTest
    {
        void OpenPortfolio()
        {
            SignInBehindLicence("parent1", "secret1");
            OpenDrawer(8, 0);
            Assert.Contains("== E_PortfolioActivity ==", Screen);
        }

        [Fact]
        public void ChildsDocumentsListedAndOneOpens()
        {
            OpenPortfolio();
            Assert.Contains("studentNameSI TextView \"Emma Parker\"", Screen);
            Assert.Contains("title#0 TextView \"Science fair certificate\"", Screen);
            Assert.Contains("title#1 TextView \"Reading assessment\"", Screen);
            // Picking list item 0 shows its file name. Tapping that name opens the local copy
            // under /external/files with the f- prefix, and the status then reads Found.
            Phone.Item("listViewEPortfolio", 0);
            Assert.Contains("txtfilepotfolio TextView \"science-award.pdf\"", Screen);
            Phone.Tap("txtfilepotfolio");
            Assert.Contains("/external/files/f-science-award.pdf (application/pdf)", Screen);
            Assert.Contains("txtFileStatus TextView \"Found\"", Screen);
            // After button returns to the list, item 1 is picked to check its own title.
            Phone.Tap("button");
            Phone.Item("listViewEPortfolio", 1);
            Assert.Contains("txtStatus TextView \"Reading assessment\"", Screen);
        }

        [Fact]
        public void SwitchingChildListsTheirDocuments()
        {
            OpenPortfolio();
            Phone.Tap("studentNameSI");
            Phone.Tap("imageView1#0");
            Assert.Contains("studentNameSI TextView \"Liam Parker\"", Screen);
            Assert.Contains("title TextView \"Sports day medal\"", Screen);
            Assert.DoesNotContain("Science fair certificate", Screen);
        }

        [Fact]
        public void RestrictedAccountShowsTheSchoolsMessage()
        {
            SignIn("parent2", "secret2");
            Phone.Item("GridViewSwitchSchools", 0);
            PassLicence(ServiceTag.groupsPermission);
            OpenDrawer(8, 0);
            Assert.Contains("html: \"Your account has been restricted. Please contact the school office.\"", Screen);
            // No subject may appear, so the restricted message must replace the documents rather
            // than sit beside them.
            Assert.DoesNotContain("subject", Screen);
        }

        [Fact]
        public void NewYearTransitionStopsSwitchingChild()
        {
            // Both the NewYearTransition flag and a TABSTUDEMOGRAPHICS permission of N are set
            // before sign-in. The test then expects the block message, with the name still Emma
            // Parker.
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["NewYearTransition"] = true;
            Server.State.Row("ModulePermissions", "ModuleName", "TABSTUDEMOGRAPHICS")["Permission"] = "N";
            OpenPortfolio();
            Phone.Tap("studentNameSI");
            Phone.Tap("imageView1#0");
            Assert.Contains("\"This feature is temporarily unavailable. It will be re-enabled once your school has completed its scheduling process.\"", Screen);
            Assert.Contains("studentNameSI TextView \"Emma Parker\"", Screen);
        }
    }
}
