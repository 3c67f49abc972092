/*
 * Tests for a child's Demographics tab and Discipline list. They cover reading the fields, opening
 * one incident's detail, and the "No data to display." message for a child without incidents.
 */
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class DemographicsTests : ChildScreenTest
    {
        [Fact]
        public void DemographicsShowsTheChildsFields()
        {
            OpenChild();
            // title#2, the third title entry, opens the Demographics page.
            Phone.Tap("title#2");
            var s = Screen;
            Assert.Contains("week TextView \"Demographics\"", s);
            Assert.Contains("tx_3#0 TextView \"Date of Birth\"", s);
            // Labels (tx_3) and values (tx_4) share a row index, so tx_4#0 is the value for "Date
            // of Birth".
            Assert.Contains("tx_4#0 TextView \"2009-04-12\"", s);
            Assert.Contains("tx_4#2 TextView \"10A\"", s);
        }

        [Fact]
        public void DisciplineListsIncidentsAndOpensOne()
        {
            // OpenChild(1) picks the child with two incidents. The parameterless OpenChild in
            // ChildWithoutIncidentsShowsNoData gives one with none.
            OpenChild(1);
            Phone.Tap("Discipline");
            var s = Screen;
            Assert.Contains("explaintxt_dir_dir5#0 TextView \"Phone use in class\"", s);
            Assert.Contains("check_servedd#0 TextView \"Action Not Completed\"", s);
            Assert.Contains("explaintxt_dir_dir5#1 TextView \"Late to class repeatedly\"", s);
            Assert.Contains("check_servedd#1 TextView \"Action Completed\"", s);
            Phone.Tap("explaintxt_dir_dir5#1");
            s = Screen;
            // In the detail the title id shows without a "#n" suffix, and the type, description
            // and action served are shown with it.
            Assert.Contains("explaintxt_dir_dir5 TextView \"Late to class repeatedly\"", s);
            Assert.Contains("TextView \"Tardiness\"", s);
            Assert.Contains("TextView \"Arrived late three times this week.\"", s);
            Assert.Contains("Lunch detention served\"", s);
        }

        [Fact]
        public void ChildWithoutIncidentsShowsNoData()
        {
            OpenChild();
            Phone.Tap("Discipline");
            Assert.Contains("txt_Message TextView \"No data to display.\"", Screen);
            // No check_servedd anywhere means no incident rows were drawn.
            Assert.DoesNotContain("check_servedd", Screen);
        }
    }
}
