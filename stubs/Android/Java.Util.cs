// Stand-in for Java.Util (Mono.Android): Calendar fields to epoch milliseconds, default TimeZone.
using System;

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        DayOfMonth = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14
    }

    public class TimeZone : Java.Lang.Object
    {
        internal TimeZoneInfo Info = TimeZoneInfo.Local;

        public static TimeZone Default => new TimeZone();
        public string ID => Info.Id;
    }

    public class Calendar : Java.Lang.Object
    {
        readonly TimeZoneInfo zone;
        readonly int[] f = new int[15];

        Calendar(TimeZoneInfo zone)
        {
            this.zone = zone;
            TimeInMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static Calendar GetInstance(TimeZone zone) => new Calendar(zone.Info);
        public static Calendar Instance => new Calendar(TimeZoneInfo.Local);

        public void Set(CalendarField field, int value) => f[(int)field] = value;
        /// <summary>
        /// Returns the value as it was set, whereas java.util.Calendar normalizes fields first, so
        /// a Month set to 13 reads back as 1 there.
        /// </summary>
        public int Get(CalendarField field) => f[(int)field];

        public long TimeInMillis
        {
            get
            {
                var local = new DateTime(f[1], 1, 1).AddMonths(f[2]).AddDays(f[5] - 1).AddHours(f[11]).AddMinutes(f[12]).AddSeconds(f[13]).AddMilliseconds(f[14]);
                return new DateTimeOffset(local, zone.GetUtcOffset(local)).ToUnixTimeMilliseconds();
            }
            set
            {
                var d = TimeZoneInfo.ConvertTime(DateTimeOffset.FromUnixTimeMilliseconds(value), zone).DateTime;
                f[1] = d.Year; f[2] = d.Month - 1; f[5] = d.Day; f[11] = d.Hour; f[12] = d.Minute; f[13] = d.Second; f[14] = d.Millisecond;
            }
        }
    }
}
