/*
 * Binds one day's calendar events to list rows. Count follows the list given to the constructor,
 * and GetView fills a reused or newly inflated row with a striped background and an HTML line of
 * time range and event name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VelbeTix;

namespace ParentPlus_Android
{
    /// <summary>
    /// Lists the school calendar events of the selected day, as CalendarAdapter_Groups does for
    /// group events: the time range or "All Day" in red before the event name.
    /// </summary>
    class CalendarAdapter : BaseAdapter
    {
        private Activity context;
        private List<CalendarEventsInfo> events;

        public CalendarAdapter(Activity context, List<CalendarEventsInfo> calEvents)
        {
            this.context = context;
            this.events = calEvents;
        }

        public override int Count
        {
            get { return events.Count; }
        }

        /// <summary>
        /// Returns the position itself rather than the event.
        /// </summary>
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
            View v = null;
            try
            {
                v = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.CalendarItemInfoLayout, parent, false);
                // Even positions get the grey stripe and odd ones white, so rows alternate: 0
                // grey, 1 white, 2 grey.
                v.SetBackgroundColor(Color.ParseColor(position % 2 == 0 ? "#EFEEF3" : "#FFFFFF"));
                TextView calendarEvents = v.FindViewById<TextView>(Resource.Id.tv_eventsCalInfoSingleCell);
                // Times use the invariant 12-hour format, so a 9:00 to 14:30 event reads "09:00 AM
                // to 02:30 PM".
                string time = events[position].AllDayEvent ? "All Day" : events[position].StartDate.ToString("hh:mm tt", CultureInfo.InvariantCulture) + " to " + events[position].EndDate.ToString("hh:mm tt", CultureInfo.InvariantCulture);
                string calEvent = "<font color=\"#b00930\">" + time + "</font>   " + events[position].EventName;
                calendarEvents.SetText(Android.Support.V4.Text.HtmlCompat.FromHtml(calEvent, Android.Support.V4.Text.HtmlCompat.FromHtmlModeLegacy), TextView.BufferType.Normal);
            }
            catch (Exception ex)
            {
                // On failure the row is returned as far as it got, or null if inflating failed.
                reusables.generalInsight(ex, GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            return v;
        }
    }
}
