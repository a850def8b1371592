using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using MimeKit;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>The conversion dialog: each output of ReadFolderStructure and ExportMailboxes, the
    /// options that filter a run, progress and cancel, on stand-in databases written here.</summary>
    public class ConversionTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "conv_" + Guid.NewGuid().ToString("N"));
        private readonly string output;
        private readonly string zone = Environment.GetEnvironmentVariable("TZ");

        public ConversionTests()
        {
            output = Path.Combine(dir, "out");
            Directory.CreateDirectory(output);
            // The calendar export tags events with the user's zone: the runs take place in New York.
            Environment.SetEnvironmentVariable("TZ", "America/New_York");
            TimeZoneInfo.ClearCachedData();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            Directory.Delete(dir, true);
        }

        private static T Get<T>(frmMainControl f, string field) => (T)typeof(frmMainControl).GetField(field, Any).GetValue(f);
        private static void Set(frmMainControl f, string field, object value) => typeof(frmMainControl).GetField(field, Any).SetValue(f, value);

        // ---- stand-in database builder (format: stubs/Domino/NsfFile.cs) ----

        private const string Subject = "Quarterly report für Jörg";
        private const string Body = "Hello John,\nFrom now on: a < b & c > d, Grüße.";
        private static readonly byte[] Chart = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();

        private static string Item(string name, string value, string type = "text") =>
            "<item name=\"" + name + "\" type=\"" + type + "\">" + System.Security.SecurityElement.Escape(value) + "</item>";

        // A Notes name in From gives way to the INetFrom address.
        private static string Mail(string subject, string body = Body, byte[] chart = null) => "<document>" + Item("Form", "Memo") + Item("Subject", subject)
            + Item("From", "CN=Jane Roe/O=Acme") + Item("INetFrom", "Jane Roe <jane.roe@acme.example>") + Item("SendTo", "John Doe <john@example.com>", "names")
            + Item("CopyTo", "Mary Major <mary@example.com>", "names") + Item("BlindCopyTo", "boss@example.com", "names")
            + Item("PostedDate", "2024-05-01 10:15:00", "datetimes") + Item("Body", body, "richtext")
            + Item("$FILE", "chart.bin", "attachment") + "<attachment name=\"chart.bin\">" + System.Convert.ToBase64String(chart ?? Chart) + "</attachment></document>";

        private static readonly string Description = string.Concat(Enumerable.Repeat("Agenda item and notes. ", 8)).Trim();

        private static readonly string Event = "<document>" + Item("Form", "Appointment") + Item("Subject", "Review; budget, Q2")
            + Item("StartDateTime", "2024-05-01 10:00:00", "datetimes") + Item("EndDateTime", "2024-05-01 11:00:00", "datetimes")
            + Item("Body", Description, "richtext") + Item("EventType", "WEEKLY") + Item("RepeatInterval", "2", "numbers")
            + Item("RepeatFor", "4", "numbers") + Item("OrgConfidential", "1") + "</document>";

        private static readonly string Person = "<document>" + Item("Form", "Person") + Item("FirstName", "Jane")
            + Item("LastName", "Roe") + Item("FullName", "Roe, Jane") + Item("E_Mail", "jane.roe@example.com")
            + Item("CellPhoneNumber", "+1 555 0101") + Item("CompanyName", "Acme, Inc.") + "</document>";

        /// <summary>Writes a database and returns its path as the Wizard's tree gives it: the folder,
        /// a backslash, the file name.</summary>
        private string Db(string name, params (string view, string docs)[] views)
        {
            File.WriteAllText(Path.Combine(dir, name), "<database>" + string.Concat(views.Select(v =>
                "<view name=\"" + v.view + "\" folder=\"true\">" + v.docs + "</view>")) + "</database>");
            return dir + "\\" + name;
        }

        private string Standard() => Db("a.nsf", ("($Inbox)", Mail(Subject)), ("$Calendar", Event), ("$Contacts", Person));

        private string MailOnly() => Db("m.nsf", ("($Inbox)", Mail(Subject)));

        /// <summary>The dialog as the Wizard opens it with every view of the databases checked.</summary>
        private static frmMainControl Dialog(params string[] dbs)
        {
            var f = new frmMainControl();
            foreach (string db in dbs)
            {
                f.srcDatabaseFiles.Add(db);
                foreach (XElement v in XDocument.Load(db.Replace('\\', '/')).Root.Elements("view"))
                {
                    f.ListSelectedPath.Add(db + "\\" + (string)v.Attribute("name") + " - " + v.Elements("document").Count() + " message(s)");
                    f.ListSelectedTags.Add((string)v.Attribute("name"));
                }
            }
            return f;
        }

        /// <summary>Runs an entry of the output list for each database, as Convert does, and returns
        /// the written files relative to the output folder.</summary>
        private string[] Convert(frmMainControl f, int listIndex)
        {
            Set(f, "emailFormatIndex", listIndex);
            int type = ((int[])typeof(frmMainControl).GetField("SavingTypes", Any).GetValue(null))[listIndex];
            foreach (string db in f.srcDatabaseFiles)
                f.ReadFolderStructure(type, null, output, db, "");
            return Directory.GetFiles(output, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(output.Length + 1)).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        private string Out(string relative) => Path.Combine(output, relative);

        private const string Inbox = "($Inbox) - 1 message(s)/";

        /// <summary>Runs ExportMailboxes into the PST path and returns the texts of the message boxes
        /// it ends with, which a timer on this thread closes.</summary>
        private static string[] Export(frmMainControl f, string pst)
        {
            Get<TextBox>(f, "outputPathBox").Text = Get<SaveFileDialog>(f, "saveFileDialog").FileName = pst;
            var boxes = new System.Collections.Generic.List<Form>();
            using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                closer.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !boxes.Contains(x)).ToList()) { boxes.Add(m); m.Close(); } };
                closer.Start();
                typeof(frmMainControl).GetMethod("ExportMailboxes", Any).Invoke(f, null);
            }
            return boxes.Select(m => (string)m.GetType().GetField("msgbox_text", Any)?.GetValue(m)).ToArray();
        }

        // ---- PST ----

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PstHoldsEveryViewAsAFolderWithItsClassAndItems(bool perDatabase)
        {
            // Folders named like a store's own folders: the second of a kind is no longer the store's.
            var f = Dialog(Standard(), Db("b.nsf", ("($Inbox)", Mail("Second mail")), ("People_m.ns\\All", Person),
                ("Notes_s.ns\\All", Mail("Note")), ("Drafts_dr.ns\\All", Mail("Draft")), ("Bin_d.ns\\All", Mail("Gone")), ("Trash_d.ns\\All", Mail("Gone too"))));
            Get<CheckBox>(f, "separateFilesCheckBox").Checked = perDatabase;
            Assert.StartsWith("Conversion Completed.", Export(f, Path.Combine(dir, "all.pst"))[0]);

            string a, b;
            if (perDatabase)
            {
                Assert.False(File.Exists(Path.Combine(dir, "all.pst")));
                a = File.ReadAllText(Path.Combine(dir, "all_a.pst"));
                b = File.ReadAllText(Path.Combine(dir, "all_b.pst"));
                Assert.DoesNotContain("Second mail", a);
            }
            else
                a = b = File.ReadAllText(Path.Combine(dir, "all.pst"));
            string top = perDatabase ? "\\" : "\\a\\";
            foreach (string part in new[] { top + "($Inbox) - 1 message(s)", "IPF.Note", Subject, top + "$Calendar - 1 message(s)",
                "IPF.Appointment", "FREQ=WEEKLY", top + "$Contacts - 1 message(s)", "IPF.Contact" })
                Assert.Contains(part, a);
            Assert.Matches(@"Roe\\?, Jane", a);
            Assert.Contains("Second mail", b);
            foreach (string folder in new[] { "People_m.ns|IPF.Contact", "Notes_s.ns|IPF.StickyNote", "Drafts_dr.ns|IPF.Note", "Bin_d.ns|IPF.Note", "Trash_d.ns|IPF.Note" })
                Assert.Contains((perDatabase ? "\\" : "\\b\\") + folder.Replace("|", "\r\nContainer class: ") + "\r\n", b);
        }

        [Fact]
        public void PstResultNamesTheMailboxItCouldNotConvert()
        {
            // The third database finds the folder names "a" and "a_2" taken in the one PST.
            Directory.CreateDirectory(Path.Combine(dir, "x"));
            string lost = Db("x\\a.nsf", ("($Inbox)", Mail("Lost")));
            string[] boxes = Export(Dialog(Db("a.nsf", ("($Inbox)", Mail(Subject))), Db("a_2.nsf", ("($Inbox)", Mail("Kept"))), lost), Path.Combine(dir, "all.pst"));
            Assert.Contains(lost, boxes[0]);
            Assert.DoesNotContain("Lost", File.ReadAllText(Path.Combine(dir, "all.pst")));
        }

        // ---- file outputs ----

        [Fact]
        public void MsgHoldsTheMailAndTheOtherViewsTheirFilesWhileProgressCounts()
        {
            var f = Dialog(Db("a.nsf", ("($Inbox)", Mail(Subject)), ("$Calendar", Event + Event), ("$Contacts", Person)));
            Assert.Equal(new[] { "$Calendar - 2 message(s)/Calendar.ics", "$Contacts - 1 message(s)/Contct_1.vcf", Inbox + Subject + ".msg" },
                Convert(f, 1));
            Assert.Equal(4, Get<ProgressBar>(f, "progressBar").Value);
            Assert.Equal("$Contacts - 1 message(s)", Get<Label>(f, "currentItemLabel").Text);
            using (var msg = new MsgReader.Outlook.Storage.Message(Out(Inbox + Subject + ".msg")))
            {
                Assert.Equal(Subject, msg.Subject);
                Assert.Equal("jane.roe@acme.example", msg.Sender.Email);
                Assert.Equal("Mary Major <mary@example.com>", msg.GetEmailRecipients(MsgReader.Outlook.RecipientType.Cc, false, false));
                Assert.Equal("boss@example.com", msg.GetEmailRecipients(MsgReader.Outlook.RecipientType.Bcc, false, false));
                Assert.Contains("From now on", msg.BodyText);
                var att = (MsgReader.Outlook.Storage.Attachment)msg.Attachments.Single();
                Assert.Equal("chart.bin", att.FileName);
                Assert.Equal(Chart, att.Data);
            }
            string ics = File.ReadAllText(Out("$Calendar - 2 message(s)/Calendar.ics"));
            Assert.Contains("\r\nEND:VCALENDAR\r\nBEGIN:VCALENDAR\r\n", ics);
            Assert.Contains("\r\nSUMMARY:Review\\; budget\\, Q2\r\n", ics);
            Assert.Contains("\r\nDTSTART;TZID=America/New_York:20240501T100000\r\n", ics);
            Assert.Contains("\r\nTZOFFSETTO:-0400\r\n", ics);
            Assert.Contains("\r\nCLASS:PRIVATE\r\n", ics);
            Assert.Contains("\r\nRRULE:FREQ=WEEKLY;INTERVAL=2;COUNT=4;WKST=SU\r\n", ics);
            Assert.Contains("DESCRIPTION:" + Description + "\r\n", ics.Replace("\r\n ", ""));
        }

        // List entry 4 (type 9) writes no notebook entries.
        [Theory]
        [InlineData(2, "Quarterly report für Jörg.eml", true)]
        [InlineData(3, "Quarterly report für Jörg.eml.tnef", true)]
        [InlineData(4, "Quarterly report für Jörg.eml", false)]
        public void EmlHoldsTheMail(int listIndex, string name, bool notebook)
        {
            var doc = "<document>" + Item("Form", "Document") + Item("Subject", "Idea") + Item("Body", "Try it") + "</document>";
            var files = Convert(Dialog(Db("m.nsf", ("($Inbox)", Mail(Subject)), ("($NB)", doc), ("Inbound", Mail("Order")))), listIndex);
            string inbound = "Inbound - 1 message(s)/" + name.Replace(Subject, "Order");
            Assert.Equal(notebook ? new[] { Inbox + name, "($NB) - 1 message(s)/Doc_1.msg", inbound } : new[] { Inbox + name, inbound }, files);
            MimeMessage m = MimeMessage.Load(Out(Inbox + name));
            Assert.Equal(Subject, m.Subject);
            Assert.Equal("jane.roe@acme.example", m.From.Mailboxes.Single().Address);
            Assert.Equal("mary@example.com", m.Cc.Mailboxes.Single().Address);
            Assert.Equal("boss@example.com", m.Bcc.Mailboxes.Single().Address);
            Assert.Contains("\nFrom now on", m.TextBody);
            var att = (MimePart)m.Attachments.Single();
            var bytes = new MemoryStream();
            att.Content.DecodeTo(bytes);
            Assert.Equal("chart.bin", att.FileName);
            Assert.Equal(Chart, bytes.ToArray());
        }

        [Fact]
        public void HtmlHoldsTheHeaderAndEscapedBody()
        {
            Assert.Equal(new[] { Inbox + Subject + ".html" }, Convert(Dialog(MailOnly()), 5));
            string html = File.ReadAllText(Out(Inbox + Subject + ".html"));
            foreach (string part in new[] { "<b>Subject:</b> " + Subject, "<b>To:</b> John Doe &lt;john@example.com&gt;<br>", "<b>Attachments:</b> chart.bin", "a &lt; b &amp; c &gt; d, Gr&#252;&#223;e" })
                Assert.Contains(part, html);
        }

        [Fact]
        public void MhtmlHoldsTheMailAndItsAttachment()
        {
            Assert.Equal(new[] { Inbox + Subject + ".mhtml" }, Convert(Dialog(MailOnly()), 7));
            MimeMessage m = MimeMessage.Load(Out(Inbox + Subject + ".mhtml"));
            Assert.Equal(Subject, m.Subject);
            Assert.Contains("From now on", m.HtmlBody ?? m.TextBody);
            Assert.Contains(m.BodyParts.OfType<MimePart>(), p => p.FileName == "chart.bin");
        }

        [Fact]
        public void MboxHoldsEveryMailOfTheViewWithFromLinesQuoted()
        {
            byte[] other = Chart.Reverse().ToArray();
            var f = Dialog(Db("m.nsf", ("($Inbox)", Mail("First", "Hi\nFrom here on") + Mail("Second", Body, other))));
            const string mbox = "($Inbox) - 2 message(s)/($Inbox) - 2 message(s).mbox";
            Assert.Equal(new[] { mbox }, Convert(f, 6));
            Assert.Contains("\n>From here on", File.ReadAllText(Out(mbox)));
            using (var stream = File.OpenRead(Out(mbox)))
            {
                var parser = new MimeParser(stream, MimeFormat.Mbox);
                var mails = new[] { parser.ParseMessage(), parser.ParseMessage() };
                Assert.Equal(new[] { "First", "Second" }, mails.Select(m => m.Subject));
                var bytes = new MemoryStream();
                ((MimePart)mails[1].Attachments.Single()).Content.DecodeTo(bytes);
                Assert.Equal(other, bytes.ToArray());
                Assert.True(parser.IsEndOfStream);
            }
        }

        [Fact]
        public void PdfEmbedsTheAttachment()
        {
            Assert.Equal(new[] { Inbox + Subject + ".pdf" }, Convert(Dialog(MailOnly()), 8));
            var reader = new iTextSharp.text.pdf.PdfReader(Out(Inbox + Subject + ".pdf"));
            Assert.True(reader.NumberOfPages > 0);
            var names = reader.Catalog.GetAsDict(iTextSharp.text.pdf.PdfName.Names).GetAsDict(iTextSharp.text.pdf.PdfName.Embeddedfiles);
            Assert.Contains("chart.bin", names.GetAsArray(iTextSharp.text.pdf.PdfName.Names)[0].ToString());
            reader.Close();
        }

        [Fact]
        public void PdfKeepsTheAttachmentBesideIt()
        {
            Assert.Equal(new[] { Inbox + Subject + ".pdf", Inbox + "attachements_temp/chart.bin" }, Convert(Dialog(MailOnly()), 9));
            Assert.StartsWith("%PDF", File.ReadAllText(Out(Inbox + Subject + ".pdf")));
            Assert.Equal(Chart, File.ReadAllBytes(Out(Inbox + "attachements_temp/chart.bin")));
        }

        [Fact]
        public void DocIsAWordFileOfTheMail()
        {
            Assert.Equal(new[] { Inbox + Subject + ".doc", Inbox + "attachements_temp/chart.bin" }, Convert(Dialog(MailOnly()), 10));
            byte[] doc = File.ReadAllBytes(Out(Inbox + Subject + ".doc"));
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, doc.Take(4));
        }

        [Fact]
        public void DocxNamedByNumberWhenTheSubjectMakesNoFileNameKeepsItsExtension()
        {
            // 100 three-byte characters pass the 255-byte name limit: the probe fails.
            var f = Dialog(Db("m.nsf", ("($Inbox)", Mail(new string('€', 100)))));
            Assert.Equal(new[] { Inbox + "1.docx", Inbox + "attachements_temp/chart.bin" }, Convert(f, 11));
            Assert.Equal("PK", Encoding.ASCII.GetString(File.ReadAllBytes(Out(Inbox + "1.docx")), 0, 2));
        }

        [Fact]
        public void DxlHoldsTheNotesDocument()
        {
            Assert.Equal(new[] { Inbox + Subject + ".dxl" }, Convert(Dialog(MailOnly()), 12));
            XElement doc = XDocument.Load(Out(Inbox + Subject + ".dxl")).Root;
            Assert.Equal(Subject, doc.Elements("item").Single(i => (string)i.Attribute("name") == "Subject").Value);
        }

        [Theory]
        [InlineData(0, "Contct_1.vcf")]
        [InlineData(1, "Calander_cal.ics")]
        public void ContactsOnlyWritesTheChosenContactForm(int contactForm, string name)
        {
            var f = Dialog(Standard());
            Get<CheckBox>(f, "CprcheckBoxContacts").Checked = true;
            Get<CheckBox>(f, "Im_Export_Bulk").Checked = false;
            Set(f, "vcfFormatIndex", contactForm);
            Assert.Equal(new[] { "$Contacts - 1 message(s)/" + name }, Convert(f, 1));
            string text = File.ReadAllText(Out("$Contacts - 1 message(s)/" + name));
            Assert.Contains("\r\nFN:Roe\\, Jane\r\n", text);
            Assert.Contains("\r\nORG:Acme\\, Inc.", text);
            Assert.Equal(contactForm > 0, text.StartsWith("BEGIN:VCALENDAR"));
            Assert.DoesNotContain("</head>", text);
        }

        // ---- options, cancel ----

        [Theory]
        [InlineData("CprcheckBoxEvents", "Contct_1.vcf|Quarterly report für Jörg.msg")]
        [InlineData("checkBox_Notes", "Calendar.ics")]
        [InlineData("Im_Export_Bulk", "Calendar.ics|Quarterly report für Jörg.msg")]
        public void OptionsChangeWhatIsWritten(string option, string expected)
        {
            var f = Dialog(Standard());
            var box = Get<CheckBox>(f, option);
            box.Checked = !box.Checked;
            Assert.Equal(expected, string.Join("|", Convert(f, 1).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)));
        }

        [Fact]
        public void CancelStopsBetweenDocuments()
        {
            var f = Dialog(Db("m.nsf", ("($Inbox)", string.Concat(Enumerable.Range(1, 40).Select(i => Mail("Mail " + i))))));
            var run = new Thread(() => Convert(f, 2));
            run.Start();
            while (Get<ProgressBar>(f, "progressBar").Value < 2 && run.IsAlive)
                Thread.Sleep(5);
            Set(f, "cancelRequested", true);
            run.Join();
            int written = Directory.GetFiles(output, "*.eml", SearchOption.AllDirectories).Length;
            Assert.InRange(written, 1, 39);
        }
    }
}
