/*
 * Fills CalendarDaysView's hooks for a month: the grid starts on the 1st with one cell per day of
 * the month, and the arrows move one month at a time.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;

namespace ParentPlus_Android
{
    /// <summary>
    /// The month calendar of the calendar screen: the days of the selected date's month.
    /// </summary>
    public class CalendarMonthView : CalendarDaysView
    {
        public CalendarMonthView(Context context) : this(context, null)
        {
        }

        public CalendarMonthView(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Id.month_prev, Resource.Id.month_title, Resource.Id.month_next, Resource.Id.month_days)
        {
        }

        public void CalendarMonthViewOnResume()
        {
            // Reports the current selection to OnDateSelect again, with the flag true.
            Resume();
        }

        protected override DateTime FirstDay(DateTime date) => new DateTime(date.Year, date.Month, 1);

        protected override int DayCount(DateTime date) => DateTime.DaysInMonth(date.Year, date.Month);

        protected override DateTime Shift(DateTime date, int step)
        {
            DateTime first = FirstDay(date).AddMonths(step);
            // Keeps the day, clamped to the target month: stepping forward from the 31st into a
            // 30-day month lands on the 30th.
            return first.AddDays(Math.Min(date.Day, DateTime.DaysInMonth(first.Year, first.Month)) - 1);
        }

        protected override string Title(DateTime date) => date.ToString("MMMM yyyy", CultureInfo.InvariantCulture);

        protected override string DayText(DateTime date) => date.Day.ToString();
    }
}
