/*
 * Exercises the school calendar, a group's calendar and the sync to the device calendar, each
 * reached after signing in past the licence check. Every expected date is built from today, so the
 * checks follow the day the tests run. Days are chosen through SelectDay, which moves the month
 * view forward at most once, so a chosen day must fall in this month or the next. One test adds a
 * CalendarEvents row to the server before signing in, so the app loads it with the other events.
 */
using System;
using System.Globalization;
using Android.StandIn;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ParentPlus.Tests
{
    public class CalendarTests : AppTest
    {
        /// <summary>
        /// Signs in as parent1 and skips the fingerprint offer, so Home's tiles and menu button can
        /// be tapped.
        /// </summary>
        void Home()
        {
            SignInBehindLicence("parent1", "secret1");
            Phone.Tap("tv_skip");
        }

        /// <summary>
        /// Gives the full month name and the year, for example "March" followed by the four-digit
        /// year, as the month title shows it.
        /// </summary>
        static string Month(DateTime d) => d.ToString("MMMM yyyy", CultureInfo.InvariantCulture);

        /// <summary>Moves the month view to the day's month and taps the day.</summary>
        void SelectDay(DateTime day)
        {
            // Only one month_next tap is made, and month_days is indexed from 0, so the 3rd of a
            // month is item 2.
            if (!Screen.Contains("month_title TextView \"" + Month(day) + "\""))
            {
                Phone.Tap("month_next");
            }
            Phone.Item("month_days", day.Day - 1);
        }

        [Fact]
        public void CalendarTileMarksEventDaysAndADayOpensItsEventDetail()
        {
            Home();
            // The conference lies two days ahead; its day cell carries a bullet, and choosing the
            // day lists the event with its times.
            Phone.Tap("RL3#3");
            Assert.Contains("== CalendarActivity ==", Screen);
            Assert.Contains("monthview CalendarMonthView", Screen);
            Assert.DoesNotContain("weekview", Screen);
            DateTime conference = DateTime.Today.AddDays(2);
            SelectDay(conference);
            Assert.Contains("[" + conference.Day + " \u2022]", Screen);
            Assert.Contains("04:00 PM to 07:00 PM Parent-teacher conferences", Screen);
            Phone.Item("eventList", 0);
            Assert.Contains("== EventDetailActivity ==", Screen);
            Assert.Contains("calendar_event_title TextView \"Parent-teacher conferences\"", Screen);
            Assert.Contains("calendar_from_date TextView \"" + conference.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture) + " 04:00 PM\"", Screen);
            Assert.Contains("calendar_event_des TextView \"Meet your child's teachers.\"", Screen);
        }

        [Fact]
        public void DrawerCalendarMovesBetweenMonthsAndWeeks()
        {
            // The first of this month, moved on one month and three days, is always the 4th of
            // next month, so the "4 •" pattern below finds that day's cell, whose bracket is
            // optional.
            DateTime next = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(3);
            Server.State.Add("CalendarEvents", new JObject { ["EventName"] = "Book fair", ["EventSummary"] = "In the library.", ["StartDate"] = next.ToString("yyyy-MM-ddTHH:mm:ss"), ["EndDate"] = next.ToString("yyyy-MM-ddTHH:mm:ss"), ["AllDayEvent"] = true, ["SchoolCode"] = "pcaupper" }, "EventId");
            Home();
            Phone.Tap("btn_menuopen");
            Phone.Group("nav_expandableList", 5);
            Phone.Tap("month_next");
            Assert.Contains("month_title TextView \"" + Month(next) + "\"", Screen);
            Assert.Matches("TextView \"\\[?4 \u2022", Screen);
            Phone.Tap("month_prev");
            Assert.Contains("month_title TextView \"" + Month(DateTime.Today) + "\"", Screen);
            Phone.Tap("WeekRl");
            Assert.DoesNotContain("monthview", Screen);
            // DayOfWeek counts Sunday as 0, so this steps back to the week's Sunday; from a
            // Wednesday it goes back three days, and the week title starts with that Sunday.
            DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            Assert.Contains("week_title TextView \"" + sunday.ToString("MMM d", CultureInfo.InvariantCulture) + " - ", Screen);
            Phone.Tap("week_next");
            Assert.Contains("week_title TextView \"" + sunday.AddDays(7).ToString("MMM d", CultureInfo.InvariantCulture) + " - ", Screen);
            Phone.Tap("MonthRl");
            Assert.Contains("monthview CalendarMonthView", Screen);
            Assert.DoesNotContain("weekview", Screen);
        }

        [Fact]
        public void GroupCalendarEventOpensGroupDetailWhoseFileDownloadsOnce()
        {
            Home();
            Phone.Tap("btn_menuopen");
            // Drawer group 12 leads to the groups screen; the first group's calendar lists
            // tomorrow's practice.
            Phone.Group("nav_expandableList", 12);
            Phone.Tap("tvMyGroup");
            Phone.Item("groupList", 0);
            Phone.Tap("grpcalendarrelLayout");
            Assert.Contains("txhome TextView \"Groups: Calendar\"", Screen);
            SelectDay(DateTime.Today.AddDays(1));
            Assert.Contains("Robotics practice", Screen);
            Phone.Item("eventList", 0);
            Assert.Contains("== EventDetailActivity_Groups ==", Screen);
            Assert.Contains("calendar_location TextView \"Room 101\"", Screen);
            // The first tap downloads the file and hands it to another app, which Phone.Outside
            // records; later taps find the same file name and ask, and Download Again still leaves
            // a file that the next tap finds.
            Phone.Tap("calendar_prirorioFile_txt");
            Assert.Contains(Phone.Outside, o => o.Contains("f-practice-plan.pdf"));
            Phone.Tap("calendar_prirorioFile_txt");
            Assert.Contains("There is already a file with the same name in this device.", Screen);
            Phone.Press("Open Existing File");
            Phone.Tap("calendar_prirorioFile_txt");
            Phone.Press("Download Again");
            Phone.Tap("calendar_prirorioFile_txt");
            Assert.Contains("There is already a file with the same name in this device.", Screen);
            Phone.Press("Open Existing File");
            // Two Backs, from the event detail and then from the group calendar, return to the
            // groups screen.
            Phone.Back();
            Phone.Back();
            Assert.Contains("== GroupsActivity ==", Screen);
        }

        [Fact]
        public void SyncAfterYesWritesTheEventsToTheDeviceCalendar()
        {
            Home();
            Phone.Tap("RL3#3");
            Phone.Tap("calendarSync");
            Assert.Contains("Are you sure you want to sync PlusPortal Calendar to your Device Calendar?", Screen);
            Phone.Press("Yes");
            Assert.Contains("Calendar sync has been successfully completed.", Screen);
            // Reads the titles of the events in calendar 1 from the device calendar provider on
            // the UI thread; both school events must be there after the sync.
            var titles = Phone.RunOnUi(() =>
            {
                var c = Phone.Top.ContentResolver.Query(Android.Provider.CalendarContract.Events.ContentUri, new[] { "title" }, "calendar_id=1", null, null);
                var list = new System.Collections.Generic.List<string>();
                while (c.MoveToNext())
                {
                    list.Add(c.GetString(0));
                }
                return list;
            });
            Assert.Contains("Parent-teacher conferences", titles);
            Assert.Contains("School holiday", titles);
        }
    }
}
