// Part of the small working replacement for Aspose.Email (not the real library): an appointment
// saved as and loaded from an iCalendar (RFC 5545) file by own code. Times are written as they are
// held (floating local time, or UTC with 'Z') and read back to the same local time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat { Ics }

    public class Appointment
    {
        private readonly MailAddress organizer;
        private readonly MailAddressCollection attendees;

        public Appointment(string location, DateTime startDate, DateTime endDate, MailAddress organizer, MailAddressCollection attendees)
        {
            Location = location ?? "";
            StartDate = startDate;
            EndDate = endDate;
            this.organizer = organizer;
            this.attendees = attendees ?? new MailAddressCollection();
        }

        public string Location { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public string Summary { get; set; } = "";
        public string Description { get; set; } = "";

        public void Save(string path, AppointmentSaveFormat format)
        {
            var sb = new StringBuilder();
            ContentLines.Write(sb, "BEGIN:VCALENDAR");
            ContentLines.Write(sb, "VERSION:2.0");
            ContentLines.Write(sb, "PRODID:-//Aspose.Email replacement//QuadeRio//EN");
            ContentLines.Write(sb, "BEGIN:VEVENT");
            ContentLines.Write(sb, "UID:" + Guid.NewGuid().ToString());
            ContentLines.Write(sb, "DTSTAMP:" + ContentLines.FormatDate(DateTime.UtcNow));
            ContentLines.Write(sb, "DTSTART:" + ContentLines.FormatDate(StartDate));
            ContentLines.Write(sb, "DTEND:" + ContentLines.FormatDate(EndDate));
            ContentLines.Write(sb, "SUMMARY:" + ContentLines.Escape(Summary));
            if (!string.IsNullOrEmpty(Description)) ContentLines.Write(sb, "DESCRIPTION:" + ContentLines.Escape(Description));
            if (Location.Length > 0) ContentLines.Write(sb, "LOCATION:" + ContentLines.Escape(Location));
            if (organizer != null && organizer.Address.Length > 0)
                ContentLines.Write(sb, "ORGANIZER:mailto:" + organizer.Address);
            foreach (MailAddress a in attendees)
                if (a.Address.Length > 0) ContentLines.Write(sb, "ATTENDEE:mailto:" + a.Address);
            ContentLines.Write(sb, "END:VEVENT");
            ContentLines.Write(sb, "END:VCALENDAR");
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Reads the first VEVENT of an iCalendar file; null when the file holds none.</summary>
        public static Appointment Load(string path)
        {
            Appointment a = null;
            var open = new Stack<string>();
            foreach (ContentLine l in ContentLines.Read(File.ReadAllText(path, Encoding.UTF8)))
            {
                if (l.Name == "BEGIN") open.Push(l.Value.ToUpperInvariant());
                if (l.Name == "END" && open.Count > 0 && open.Pop() == "VEVENT") break;
                if (open.Count == 0 || open.Peek() != "VEVENT") continue;
                if (a == null) a = new Appointment("", DateTime.MinValue, DateTime.MinValue, null, null);
                switch (l.Name)
                {
                    case "SUMMARY": a.Summary = ContentLines.Unescape(l.Value); break;
                    case "DESCRIPTION": a.Description = ContentLines.Unescape(l.Value); break;
                    case "LOCATION": a.Location = ContentLines.Unescape(l.Value); break;
                    case "DTSTART": a.StartDate = ContentLines.ParseDate(l.Value); break;
                    case "DTEND": a.EndDate = ContentLines.ParseDate(l.Value); break;
                }
            }
            return a;
        }
    }
}
