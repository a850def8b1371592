// Part of the small working replacement for Aspose.Email (not the real library): a MAPI calendar
// entry with its recurrence pattern, sensitivity and time zone, saved as iCalendar (RFC 5545) text by
// own code: RRULE from the pattern, CLASS:PRIVATE, and TZID on DTSTART/DTEND with its VTIMEZONE.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Calendar;
using Aspose.Email.Storage.Pst;

namespace Aspose.Email.Storage.Pst
{
    /// <summary>
    /// Only None and Private exist in this stub; Aspose.Email's MapiSensitivity also has Personal
    /// and CompanyConfidential, which ToText would not mark.
    /// </summary>
    public enum MapiSensitivity { None, Private }
}

namespace Aspose.Email.Mapi
{
    public enum MapiCalendarRecurrencePatternType { Day, Week, Month }

    /// <summary>
    /// EndAfterDate, which Aspose.Email also offers, is missing here, and ToRule never reads
    /// EndType, so COUNT depends only on OccurrenceCount.
    /// </summary>
    public enum MapiCalendarRecurrenceEndType { NeverEnd, EndAfterNOccurrences }

    [Flags]
    public enum MapiCalendarDayOfWeek { Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64 }

    public class MapiCalendarRecurrencePattern
    {
        public MapiCalendarRecurrencePatternType PatternType { get; set; }
        public uint Period { get; set; }
        public MapiCalendarRecurrenceEndType EndType { get; set; }
        public uint OccurrenceCount { get; set; }

        /// <summary>The RFC 5545 RRULE value of the pattern.</summary>
        internal virtual string ToRule()
        {
            string rule = "FREQ=" + (PatternType == MapiCalendarRecurrencePatternType.Day ? "DAILY"
                : PatternType == MapiCalendarRecurrencePatternType.Week ? "WEEKLY" : "MONTHLY");
            if (Period > 0) rule += ";INTERVAL=" + Period;
            if (OccurrenceCount > 0) rule += ";COUNT=" + OccurrenceCount;
            return rule;
        }
    }

    public class MapiCalendarDailyRecurrencePattern : MapiCalendarRecurrencePattern { }

    public class MapiCalendarWeeklyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        private static readonly string[] Codes = { "SU", "MO", "TU", "WE", "TH", "FR", "SA" };

        public System.DayOfWeek WeekStartDay { get; set; }
        public MapiCalendarDayOfWeek DayOfWeek { get; set; }

        internal override string ToRule()
        {
            string days = string.Join(",", Enumerable.Range(0, 7).Where(i => ((int)DayOfWeek & (1 << i)) != 0).Select(i => Codes[i]));
            return base.ToRule() + (days.Length > 0 ? ";BYDAY=" + days : "") + ";WKST=" + Codes[(int)WeekStartDay];
        }
    }

    public class MapiCalendarMonthlyRecurrencePattern : MapiCalendarRecurrencePattern
    {
        public uint Day { get; set; }

        internal override string ToRule() => base.ToRule() + (Day > 0 ? ";BYMONTHDAY=" + Day : "");
    }

    public class MapiCalendarEventRecurrence
    {
        public MapiCalendarRecurrencePattern RecurrencePattern { get; set; }
    }

    public class MapiCalendarTimeZone
    {
        public MapiCalendarTimeZone(TimeZoneInfo timeZone) { Zone = timeZone; }

        internal TimeZoneInfo Zone { get; }
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public MapiCalendar(string location, string summary, string description, DateTime startDate, DateTime endDate)
        {
            Location = location ?? "";
            Subject = summary ?? "";
            Body = description ?? "";
            StartDate = startDate;
            EndDate = endDate;
        }

        /// <summary>
        /// Location is internal in this stub, while Aspose.Email's MapiCalendar lets callers read
        /// and set it.
        /// </summary>
        internal string Location { get; }
        public string Subject { get; }
        public string Body { get; }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
        public MapiCalendarEventRecurrence Recurrence { get; set; } = new MapiCalendarEventRecurrence();
        public MapiSensitivity Sensitivity { get; set; }
        public MapiCalendarTimeZone StartDateTimeZone { get; set; }

        public string MessageClass => "IPM.Appointment";

        private TimeZoneInfo Zone => StartDateTimeZone?.Zone;
        private MapiCalendarRecurrencePattern Pattern => Recurrence?.RecurrencePattern;

        public void Save(string path, AppointmentSaveFormat format) => File.WriteAllText(path, ToText(), new UTF8Encoding(false));

        /// <summary>The entry as iCalendar text, as Save writes it.</summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            ContentLines.Write(sb, "BEGIN:VCALENDAR");
            ContentLines.Write(sb, "VERSION:2.0");
            ContentLines.Write(sb, "PRODID:-//Aspose.Email replacement//QuadeRio//EN");
            if (Zone != null) WriteTimeZone(sb);
            // With a zone the times are its wall-clock times; without one they are floating local times.
            string when = Zone == null ? ":" : ";TZID=" + Zone.Id + ":";
            ContentLines.Write(sb, "BEGIN:VEVENT");
            ContentLines.Write(sb, "UID:" + Guid.NewGuid().ToString());
            ContentLines.Write(sb, "DTSTAMP:" + ContentLines.FormatDate(DateTime.UtcNow) + "Z");
            ContentLines.Write(sb, "DTSTART" + when + ContentLines.FormatDate(StartDate));
            ContentLines.Write(sb, "DTEND" + when + ContentLines.FormatDate(EndDate));
            if (Pattern != null) ContentLines.Write(sb, "RRULE:" + Pattern.ToRule());
            ContentLines.Write(sb, "SUMMARY:" + ContentLines.Escape(Subject));
            if (Body.Length > 0) ContentLines.Write(sb, "DESCRIPTION:" + ContentLines.Escape(Body));
            if (Location.Length > 0) ContentLines.Write(sb, "LOCATION:" + ContentLines.Escape(Location));
            if (Sensitivity == MapiSensitivity.Private) ContentLines.Write(sb, "CLASS:PRIVATE");
            ContentLines.Write(sb, "END:VEVENT");
            ContentLines.Write(sb, "END:VCALENDAR");
            return sb.ToString();
        }

        /// <summary>The VTIMEZONE that the TZID names, with one observance: the zone's offset at the start
        /// (a change to or from daylight saving time is not written).</summary>
        private void WriteTimeZone(StringBuilder sb)
        {
            TimeSpan o = Zone.GetUtcOffset(StartDate);
            string offset = (o < TimeSpan.Zero ? "-" : "+") + o.Duration().ToString("hhmm", CultureInfo.InvariantCulture);
            foreach (string line in new[] { "BEGIN:VTIMEZONE", "TZID:" + Zone.Id, "BEGIN:STANDARD", "DTSTART:16010101T000000",
                "TZOFFSETFROM:" + offset, "TZOFFSETTO:" + offset, "END:STANDARD", "END:VTIMEZONE" })
                ContentLines.Write(sb, line);
        }
    }
}
