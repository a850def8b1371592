// Part of the small working replacement for Aspose.Email (not the real library): an appointment
// saved as an iCalendar (RFC 5545) file through MapiCalendar and loaded from one by own code. Times are
// written as floating local times and read back as the same local times.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat { Ics }

    public class Appointment
    {
        /// <summary>The program passes no organizer and no attendees; they are not kept.</summary>
        public Appointment(string location, DateTime startDate, DateTime endDate, MailAddress organizer, MailAddressCollection attendees)
        {
            Location = location ?? "";
            StartDate = startDate;
            EndDate = endDate;
        }

        public string Location { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public string Summary { get; set; } = "";
        public string Description { get; set; } = "";

        public void Save(string path, AppointmentSaveFormat format) =>
            new Mapi.MapiCalendar(Location, Summary, Description, StartDate, EndDate).Save(path, format);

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
