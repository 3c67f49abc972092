/*
 * Adds members to two partial XML response types: a student schedule split into entries, day
 * headings and period times that share DayNumber and PeriodNumber fields, and a progress-report
 * flag with its files.
 */
using System.Xml.Serialization;

namespace VelbeTix
{
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentScheduleDetailsInfo
    {
        public StudentScheduleInfo[] Schedule { get; set; }
        public ScheduleDayHeadingInfo[] DayHeadings { get; set; }
        public SchedulePeriodTimeInfo[] PeriodTimes { get; set; }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class StudentProgressReportsInfo
    {
        public bool ShowProgressReports { get; set; }
        public StudentEdlineInfo[] ProgressReports { get; set; }
    }
}
