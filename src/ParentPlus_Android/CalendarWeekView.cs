/*
 * Fills CalendarDaysView's hooks for a week: seven cells from the Sunday on or before the selected
 * date, with the arrows moving seven days.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;

namespace ParentPlus_Android
{
    /// <summary>
    /// The week calendar of the calendar screen: Sunday to Saturday around the selected date.
    /// </summary>
    public class CalendarWeekView : CalendarDaysView
    {
        public CalendarWeekView(Context context) : this(context, null)
        {
        }

        public CalendarWeekView(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Id.week_prev, Resource.Id.week_title, Resource.Id.week_next, Resource.Id.week_days)
        {
        }

        public void CalendarWeekViewOnResume()
        {
            Resume();
        }

        /// <summary>
        /// DayOfWeek counts Sunday as 0, so a Wednesday (3) goes back three days to Sunday.
        /// </summary>
        protected override DateTime FirstDay(DateTime date) => date.AddDays(-(int)date.DayOfWeek);

        protected override int DayCount(DateTime date) => 7;

        protected override DateTime Shift(DateTime date, int step) => date.AddDays(7 * step);

        /// <summary>
        /// The year appears only after Saturday's date, so a week spanning New Year shows only
        /// Saturday's year.
        /// </summary>
        protected override string Title(DateTime date) => FirstDay(date).ToString("MMM d", CultureInfo.InvariantCulture) + " - " + FirstDay(date).AddDays(6).ToString("MMM d, yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// Weekday abbreviation and day number, such as "Sun 3".
        /// </summary>
        protected override string DayText(DateTime date) => date.ToString("ddd d", CultureInfo.InvariantCulture);
    }
}
