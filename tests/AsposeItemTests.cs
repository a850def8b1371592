using System;
using System.IO;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>The item half of the Aspose.Email replacement: the vCard and iCalendar rules that the
    /// Wizard's contact and calendar grids and the converter's calendar files rest on.</summary>
    public class AsposeItemTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "aspitems_" + Guid.NewGuid().ToString("N"));

        public AsposeItemTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void VCardRoundTripKeepsTheGridFields()
        {
            var c = new MapiContact();
            c.NameInfo.DisplayName = "Roe, Jane; \"JR\" " + new string('é', 60);
            c.ProfessionalInfo.CompanyName = "Acme, Inc.";
            c.ProfessionalInfo.Title = "Boss";
            c.ElectronicAddresses.Email1 = "jane@example.com";
            c.ElectronicAddresses.BusinessFax.FaxNumber = "+65 6";
            c.Telephones.MobileTelephoneNumber = "+65 1";
            c.Telephones.BusinessTelephoneNumber = "+65 2";
            c.Telephones.Business2TelephoneNumber = "+65 3";
            c.Telephones.HomeTelephoneNumber = "+65 4";
            c.Telephones.Home2TelephoneNumber = "+65 5";
            c.PhysicalAddresses.WorkAddress.Address = "Tower 1" + Environment.NewLine + "Level 2";
            c.PhysicalAddresses.HomeAddress.Street = "9 Home Rd";
            c.PhysicalAddresses.HomeAddress.City = "Town";
            string path = Path.Combine(dir, "c.vcf");
            c.Save(path, ContactSaveFormat.VCard);

            MapiContact r = MapiContact.FromVCard(path, System.Text.Encoding.UTF8);

            Assert.Equal(c.NameInfo.DisplayName, r.NameInfo.DisplayName);
            Assert.Equal("Acme, Inc.", r.ProfessionalInfo.CompanyName);
            Assert.Equal("Boss", r.ProfessionalInfo.Title);
            Assert.Equal("jane@example.com", r.ElectronicAddresses.Email1.EmailAddress);
            Assert.Equal("", r.ElectronicAddresses.Email2.EmailAddress);
            Assert.Equal("+65 6", r.ElectronicAddresses.BusinessFax.FaxNumber);
            Assert.Equal(new[] { "+65 1", "+65 2", "+65 3", "+65 4", "+65 5" }, new[] { r.Telephones.MobileTelephoneNumber,
                r.Telephones.BusinessTelephoneNumber, r.Telephones.Business2TelephoneNumber, r.Telephones.HomeTelephoneNumber, r.Telephones.Home2TelephoneNumber });
            Assert.Equal(c.PhysicalAddresses.WorkAddress.Address, r.PhysicalAddresses.WorkAddress.Address);
            Assert.Equal("9 Home Rd, Town", r.PhysicalAddresses.HomeAddress.Address);
        }

        [Fact]
        public void IcsRoundTripUnescapesAndUnfolds()
        {
            string description = "a, b; c\\d" + Environment.NewLine + new string('x', 90) + " ü😀";
            var a = new Appointment("Room; 1, A", new DateTime(2024, 3, 4, 9, 30, 0), new DateTime(2024, 3, 4, 10, 45, 0), null, new MailAddressCollection());
            a.Summary = "Meet, talk";
            a.Description = description;
            string path = Path.Combine(dir, "a.ics");
            a.Save(path, AppointmentSaveFormat.Ics);

            Appointment r = Appointment.Load(path);

            Assert.All(File.ReadAllLines(path), l => Assert.True(System.Text.Encoding.UTF8.GetByteCount(l) <= 75, l));
            Assert.Equal(("Meet, talk", description, "Room; 1, A"), (r.Summary, r.Description, r.Location));
            Assert.Equal((a.StartDate, a.EndDate), (r.StartDate, r.EndDate));
        }

        [Fact]
        public void CalendarIcsCarriesWeeklyRuleClassAndZone()
        {
            var pattern = new MapiCalendarWeeklyRecurrencePattern
            {
                PatternType = MapiCalendarRecurrencePatternType.Week, Period = 2, OccurrenceCount = 5,
                EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences, WeekStartDay = DayOfWeek.Sunday,
                DayOfWeek = MapiCalendarDayOfWeek.Thursday
            };
            var zone = TimeZoneInfo.CreateCustomTimeZone("Singapore Standard Time", TimeSpan.FromHours(8), "SG", "SG");
            var cal = new MapiCalendar("Room", "Weekly", "", new DateTime(2024, 3, 7, 9, 0, 0), new DateTime(2024, 3, 7, 10, 0, 0))
            {
                Recurrence = new MapiCalendarEventRecurrence { RecurrencePattern = pattern },
                Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Private,
                StartDateTimeZone = new MapiCalendarTimeZone(zone)
            };
            string path = Path.Combine(dir, "w.ics");
            cal.Save(path, AppointmentSaveFormat.Ics);

            string text = File.ReadAllText(path);

            Assert.Contains("\r\nRRULE:FREQ=WEEKLY;INTERVAL=2;COUNT=5;BYDAY=TH;WKST=SU\r\n", text);
            Assert.Contains("\r\nCLASS:PRIVATE\r\n", text);
            Assert.Contains("\r\nDTSTART;TZID=Singapore Standard Time:20240307T090000\r\n", text);
            Assert.Contains("\r\nTZID:Singapore Standard Time\r\nBEGIN:STANDARD\r\nDTSTART:16010101T000000\r\nTZOFFSETFROM:+0800\r\n", text);
        }
    }
}
