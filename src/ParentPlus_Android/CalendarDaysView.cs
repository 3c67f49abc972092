/*
 * Base of the month and week calendars. Subclasses supply the first day, day count, step, title
 * and day label. This class owns the header, the day grid and the one piece of state,
 * selectedDate. Taps, the arrow buttons, SetDate and Resume all go through Select, which stores
 * the date, redraws the title and grid, then calls OnDateSelect. The constructor already calls
 * Refresh, so subclass overrides run before the subclass constructor body and must not rely on
 * anything it sets.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace ParentPlus_Android
{
    /// <summary>
    /// A calendar strip of days under a header with the period's title and previous/next buttons.
    /// Tapping a day selects it and reports it through OnDateSelect; days for which
    /// IsDateAvailable answers true are marked with a dot. CalendarMonthView shows a month,
    /// CalendarWeekView a week from Sunday to Saturday.
    /// </summary>
    public abstract class CalendarDaysView : LinearLayout
    {
        /// <summary>
        /// Gets the selected date and a flag: true for taps, arrows and Resume, and the caller's
        /// choice for SetDate.
        /// </summary>
        public Action<DateTime, bool> OnDateSelect;
        public Action<DateTime> OnMonthChanged;
        public Func<DateTime, bool> IsDateAvailable;

        DateTime selectedDate = DateTime.Today;
        readonly TextView title;
        readonly DaysAdapter adapter;

        protected CalendarDaysView(Context context, IAttributeSet attrs, int prevId, int titleId, int nextId, int daysId) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            LinearLayout header = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            Button prev = new Button(context) { Id = prevId, Text = "<" };
            title = new TextView(context) { Id = titleId };
            Button next = new Button(context) { Id = nextId, Text = ">" };
            prev.Click += (sender, e) => Move(-1);
            next.Click += (sender, e) => Move(1);
            header.AddView(prev);
            header.AddView(title);
            header.AddView(next);
            AddView(header);
            GridView days = new GridView(context) { Id = daysId };
            adapter = new DaysAdapter(this);
            days.Adapter = adapter;
            // A grid position is an offset from the first shown day; with the 15th of a month
            // selected in the month view, position 9 is the 10th.
            days.ItemClick += (sender, e) => Select(FirstDay(selectedDate).AddDays(e.Position), true);
            AddView(days);
            Refresh();
        }

        protected abstract DateTime FirstDay(DateTime date);

        protected abstract int DayCount(DateTime date);

        protected abstract DateTime Shift(DateTime date, int step);

        protected abstract string Title(DateTime date);

        protected abstract string DayText(DateTime date);

        public void SetDate(DateTime date, bool callOnDateSelect)
        {
            // Stripping the time keeps selectedDate at midnight, which GetView's equality test
            // against each grid day needs.
            Select(date.Date, callOnDateSelect);
        }

        protected void Resume()
        {
            Select(selectedDate, true);
        }

        void Move(int step)
        {
            DateTime date = Shift(selectedDate, step);
            // Compared before Select overwrites selectedDate; a week step from the 28th of a
            // 31-day month to the 4th of the next counts as a change.
            bool monthChanged = date.Month != selectedDate.Month || date.Year != selectedDate.Year;
            Select(date, true);
            if (monthChanged)
            {
                // Raised after OnDateSelect, with the first of the new month.
                OnMonthChanged?.Invoke(new DateTime(date.Year, date.Month, 1));
            }
        }

        void Select(DateTime date, bool callOnDateSelect)
        {
            selectedDate = date;
            Refresh();
            OnDateSelect?.Invoke(date, callOnDateSelect);
        }

        void Refresh()
        {
            title.Text = Title(selectedDate);
            adapter.NotifyDataSetChanged();
        }

        class DaysAdapter : BaseAdapter
        {
            readonly CalendarDaysView owner;

            public DaysAdapter(CalendarDaysView owner)
            {
                this.owner = owner;
            }

            public override int Count => owner.DayCount(owner.selectedDate);

            public override Java.Lang.Object GetItem(int position)
            {
                return position;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                DateTime day = owner.FirstDay(owner.selectedDate).AddDays(position);
                // Without an IsDateAvailable handler, no day gets the dot.
                bool marked = owner.IsDateAvailable != null && owner.IsDateAvailable(day);
                string text = owner.DayText(day) + (marked ? " \u2022" : "");
                // Builds a new TextView on every call and does not reuse convertView; brackets
                // mark the selected day.
                return new TextView(owner.Context) { Text = day == owner.selectedDate ? "[" + text + "]" : text };
            }
        }
    }
}
