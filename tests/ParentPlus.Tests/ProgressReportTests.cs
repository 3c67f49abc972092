/*
 * Checks progress reports in a child's Progress screen: from the drawer, for a section without
 * reports, for combined reports, and for a school that has them turned off. The later tests use
 * OpenChild from ChildScreenTest and then tap title#6 to reach the reports.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class ProgressReportTests : ChildScreenTest
    {
        [Fact]
        public void DrawerOpensProgressReportAndItsFile()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", 7);
            Phone.Item("ScrollSections", 0);
            var s = Screen;
            Assert.Contains("week TextView \"Progress Reports\"", s);
            Assert.Contains("epGroupheader TextView \"Algebra II - Q2 progress\"", s);
            // Section 0's list holds only its own report; the combined one appears only under the
            // Combined Progress Reports tab.
            Assert.DoesNotContain("Combined Q2 progress", s);
            Phone.Group("progressReport", 0);
            Phone.Child("progressReport", 0, 0);
            s = Screen;
            Assert.Contains("== ProgressReportsWebPage ==", s);
            Assert.Contains("txt_weblink_header TextView \"Algebra II - Q2 progress\"", s);
            Assert.Contains("progressreportlocator WebView html: \"Algebra II Emma Parker: A\"", s);
            // btnClose must lead back to ClassActivity, the screen the report was opened from.
            Phone.Tap("btnClose");
            Assert.Contains("== ClassActivity ==", Screen);
        }

        [Fact]
        public void SectionWithoutReportsAndCombinedReports()
        {
            OpenChild();
            Phone.Tap("title#6");
            Phone.Item("ScrollSections", 1);
            // Section 1 has no report, so the empty message shows before the test switches to
            // combined reports.
            Assert.Contains("no_data_txtview TextView \"No data to display.\"", Screen);
            Phone.Tap("Combined Progress Reports");
            Phone.Group("progressReport", 0);
            Assert.Contains("epGroupheader TextView \"Combined Q2 progress\"", Screen);
            Phone.Child("progressReport", 0, 0);
            Assert.Contains("progressreportlocator WebView html: \"Combined progress Emma Parker\"", Screen);
        }

        [Fact]
        public void SchoolWithoutProgressReportsSaysSo()
        {
            // The flag is turned off before OpenChild, so the message must be there on the first
            // visit.
            Server.State.Row("Schools", "SchoolCode", "pcaupper")["ProgressReports"] = false;
            OpenChild();
            Phone.Tap("title#6");
            Assert.Contains("txt_Message TextView \"Progress reports are currently not enabled.\"", Screen);
        }
    }
}
