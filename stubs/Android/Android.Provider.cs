// Stand-in for Android.Provider (Mono.Android): settings screen actions and the phone's calendar provider (events kept while the phone runs).
using System.Collections.Generic;
using System.Linq;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSecuritySettings = "android.settings.SECURITY_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
    }

    public static class CalendarContract
    {
        static readonly List<Dictionary<string, string>> events = new List<Dictionary<string, string>>();

        public static class Events
        {
            public static Android.Net.Uri ContentUri => Android.Net.Uri.Parse("content://com.android.calendar/events");
        }

        internal static Android.Net.Uri Insert(Android.Net.Uri uri, Android.Content.ContentValues values)
        {
            if (!uri.Equals(Events.ContentUri))
            {
                return null;
            }
            lock (events)
            {
                // Columns outside these seven are dropped, unlike the real provider, which stores
                // every supported column.
                var row = new[] { "calendar_id", "title", "description", "dtstart", "dtend", "eventTimezone", "allDay" }
                    .ToDictionary(k => k, k => values.Get(k)?.ToString());
                row["_id"] = (events.Count + 1).ToString();
                events.Add(row);
                return Android.Net.Uri.Parse(uri + "/" + row["_id"]);
            }
        }

        internal static Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection)
        {
            if (!uri.Equals(Events.ContentUri))
            {
                return null;
            }
            // Only a plain "calendar_id = n" selection filters rows here, and any other selection
            // matches every event.
            var m = System.Text.RegularExpressions.Regex.Match(selection ?? "", @"^\s*calendar_id\s*=\s*(\d+)\s*$");
            var cursor = new Android.Database.MatrixCursor(projection);
            lock (events)
            {
                foreach (var e in events.Where(e => !m.Success || e["calendar_id"] == m.Groups[1].Value).OrderBy(e => long.TryParse(e["dtstart"], out long t) ? t : 0))
                {
                    cursor.AddRow(projection.Select(c => (object)(e.TryGetValue(c, out var v) ? v : null)).ToArray());
                }
            }
            return cursor;
        }
    }
}
