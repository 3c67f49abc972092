/*
 * Checks a child's schedule and attendance screens, opened through OpenChild, by reading labelled
 * views from the Screen dump, where suffixes such as #0 and #1 tell repeated views apart. Some
 * tests first set a specification row's SpecificationValue to "N" through Spec to see the screen
 * without that feature. One test switches to Liam to check that both screens follow the chosen
 * child.
 */
using System;
using System.Globalization;
using Android.StandIn;
using Xunit;

namespace ParentPlus.Tests
{
    public class AttendanceTests : ChildScreenTest
    {
        /// <summary>
        /// Invariant culture keeps the month abbreviation in English on any machine, and it is
        /// uppercased to match the header; a day in March gives "MAR" followed by the four-digit
        /// year.
        /// </summary>
        static string MonthYear(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("MMM yyyy", CultureInfo.InvariantCulture).ToUpperInvariant();

        [Fact]
        public void ScheduleShowsADayByPeriodPerRotation()
        {
            OpenChild();
            Phone.Tap("btn3");
            // The spinner dump shows the selected entry in parentheses, so Rotation A is chosen
            // when the screen opens.
            Assert.Contains("scoreSpinner Spinner (Rotation A) | Rotation B", Screen);
            Phone.Tap("Tuesday");
            var s = Screen;
            Assert.Contains("RadioButton [x] \"Tuesday\"", s);
            Assert.Contains("txt_corse#0 TextView \"Algebra II\"", s);
            Assert.Contains("txt_room#0 TextView \"Room: 101\"", s);
            // A TextView with no text ends its line straight after the type, so this matches an
            // empty period slot that Rotation B fills with Biology.
            Assert.Contains("txt_corse#1 TextView\n", s);
            Assert.Contains("txt_corse#2 TextView \"English 10\"", s);
            Phone.Item("scoreSpinner", 1);
            Phone.Tap("Tuesday");
            Assert.Contains("txt_corse#1 TextView \"Biology\"", Screen);
        }

        [Fact]
        public void ScheduleWithoutRotationsShowsTheFirst()
        {
            // With rotations turned off the rotation spinner is gone, yet Wednesday's period 1 is
            // still expected to show Biology.
            Spec("ROTATIONS", "SHOW ROTATIONS")["SpecificationValue"] = "N";
            OpenChild();
            Phone.Tap("btn3");
            Assert.DoesNotContain("Rotation A", Screen);
            Phone.Tap("Wednesday");
            Assert.Contains("txt_corse#1 TextView \"Biology\"", Screen);
        }

        [Fact]
        public void DailyAttendanceCountsKindsWithTheirDates()
        {
            OpenChild();
            Phone.Tap("Attendance");
            var s = Screen;
            Assert.Contains("rbLeft RadioButton [x] \"Daily Attendance\"", s);
            Assert.Contains("txtView#0 TextView \"Tardy - Unexcused\"", s);
            Assert.Contains("txtStuValue01#1 TextView \"1\"", s);
            Assert.Contains("txtView#1 TextView \"Absent - Excused\"", s);
            // Expanding group 1, Absent - Excused, lists its dates under a month header, expected
            // here to be the month of the day twelve days before today.
            Phone.Group("exp_list", 1);
            Assert.Contains("tv_month_year TextView \"" + MonthYear(12) + "\"", Screen);
            Assert.Contains("txtViewChild TextView \"Absent - Excused\"", Screen);
        }

        [Fact]
        public void PeriodAttendanceCountsPerClass()
        {
            OpenChild();
            Phone.Tap("Attendance");
            // rbRight switches to per-class counts, where no_count holds short attendance codes
            // such as TAR and TU and each class expands into its kinds.
            Phone.Tap("rbRight");
            var s = Screen;
            Assert.Contains("course_name#0 TextView \"Algebra II\"", s);
            Assert.Contains("count#2 TextView \"1\"", s);
            Assert.Contains("no_count#2 TextView \"TAR\"", s);
            Assert.Contains("no_count#3 TextView \"TU\"", s);
            Assert.Contains("course_name#1 TextView \"Biology\"", s);
            Phone.Group("exp_list", 0);
            Assert.Contains("txtViewChild#0 TextView \"Tardy - Unexcused\"", Screen);
            Assert.Contains("txtViewChild#1 TextView \"Absent - Excused\"", Screen);
            Phone.Tap("rbLeft");
            Assert.Contains("txtView#0 TextView \"Tardy - Unexcused\"", Screen);
        }

        [Fact]
        public void WithoutDailyAttendanceOpensPeriod()
        {
            // With daily attendance turned off, its tab is not shown and the screen opens on
            // Period Attendance.
            Spec("PARENT_LOGIN", "SHOW_DAILY_ATTENDANCE")["SpecificationValue"] = "N";
            OpenChild();
            Phone.Tap("Attendance");
            Assert.DoesNotContain("rbLeft", Screen);
            Assert.Contains("rbRight RadioButton [x] \"Period Attendance\"", Screen);
            Assert.Contains("course_name#0 TextView \"Algebra II\"", Screen);
        }

        [Fact]
        public void AttendanceIsTheChosenChilds()
        {
            OpenChild();
            // After switching to Liam, both tabs show only his records; going back and tapping the
            // first student image brings back the first child's tardy row.
            SwitchToLiam();
            Phone.Tap("Attendance");
            Assert.Contains("txtView TextView \"Absent - Unexcused\"", Screen);
            Phone.Tap("rbRight");
            Assert.Contains("course_name TextView \"World History\"", Screen);
            Assert.Contains("no_count#1 TextView \"AU\"", Screen);
            Phone.Back();
            Phone.Tap("studentimage#0");
            Phone.Tap("Attendance");
            Assert.Contains("txtView#0 TextView \"Tardy - Unexcused\"", Screen);
        }
    }
}
