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
        private readonly string dir = Path.Combine(Path.GetTempPath(), "conv_" + Guid.NewGuid().ToString("N"));
        private readonly string output;

        public ConversionTests()
        {
            output = Path.Combine(dir, "out");
            Directory.CreateDirectory(output);
        }

        public void Dispose() { Directory.Delete(dir, true); }

        // ---- stand-in database builder (format: stubs/Domino/NsfFile.cs) ----

        private static string Item(string name, string value, string type = "text") =>
            "<item name=\"" + name + "\" type=\"" + type + "\">" + value + "</item>";

        private static string Mail(string subject) => "<document>" + Item("Form", "Memo") + Item("Subject", subject)
            + Item("From", "Jane Roe &lt;jane.roe@example.com&gt;") + Item("SendTo", "John Doe &lt;john@example.com&gt;", "names")
            + Item("PostedDate", "2024-05-01 10:15:00", "datetimes") + Item("Body", "Hello John, see the figures.", "richtext")
            + Item("$FILE", "report.txt", "attachment") + "<attachment name=\"report.txt\">UTE6IDEyMA==</attachment></document>";

        private static readonly string Event = "<document>" + Item("Form", "Appointment") + Item("Subject", "Team meeting")
            + Item("StartDateTime", "2024-05-01 10:00:00", "datetimes") + Item("EndDateTime", "2024-05-01 11:00:00", "datetimes")
            + Item("EventType", "WEEKLY") + Item("RepeatInterval", "2", "numbers") + Item("RepeatFor", "4", "numbers") + "</document>";

        private static readonly string Person = "<document>" + Item("Form", "Person") + Item("FirstName", "Jane")
            + Item("LastName", "Roe") + Item("FullName", "Jane Roe") + Item("E_Mail", "jane.roe@example.com")
            + Item("CellPhoneNumber", "+1 555 0101") + Item("CompanyName", "Acme") + "</document>";

        /// <summary>Writes a database and returns its path as the Wizard's tree gives it: the folder,
        /// a backslash, the file name.</summary>
        private string Db(string name, params (string view, string docs)[] views)
        {
            File.WriteAllText(Path.Combine(dir, name), "<database>" + string.Concat(views.Select(v =>
                "<view name=\"" + v.view + "\" folder=\"true\">" + v.docs + "</view>")) + "</database>");
            return dir + "\\" + name;
        }

        private string Standard() => Db("a.nsf", ("($Inbox)", Mail("Quarterly report")), ("$Calendar", Event), ("$Contacts", Person));

        private string MailOnly() => Db("m.nsf", ("($Inbox)", Mail("Quarterly report")));

        /// <summary>The dialog as the Wizard opens it with every view of the databases checked.</summary>
        private static frmMainControl Dialog(params string[] dbs)
        {
            var f = new frmMainControl();
            foreach (string db in dbs)
            {
                f.srcMboxFiles.Add(db);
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
            f.emailFormatIndex = listIndex;
            foreach (string db in f.srcMboxFiles)
                f.ReadFolderStructure(frmMainControl.SavingTypes[listIndex], null, output, db, "");
            return Directory.GetFiles(output, "*", SearchOption.AllDirectories)
                .Select(p => p.Substring(output.Length + 1)).OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        private string Out(string relative) => Path.Combine(output, relative);

        private const string Inbox = "($Inbox) - 1 message(s)/";

        // ---- PST ----

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PstHoldsEveryViewAsAFolderWithItsClassAndItems(bool perDatabase)
        {
            var f = Dialog(Standard(), Db("b.nsf", ("($Inbox)", Mail("Second mail"))));
            f.separateFilesCheckBox.Checked = perDatabase;
            f.outputPathBox.Text = f.saveFileDialog.FileName = Path.Combine(dir, "all.pst");
            // ExportMailboxes ends with modal message boxes: a timer on this thread closes them.
            using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                closer.Tick += (s, e) => { foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList()) m.Close(); };
                closer.Start();
                typeof(frmMainControl).GetMethod("ExportMailboxes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null);
            }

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
            Assert.Contains("Folder: " + top + "($Inbox) - 1 message(s)\r\nContainer class: IPF.Note\r\nItems: 1", a);
            Assert.Contains("IPM.Note\r\n    Subject: Quarterly report", a);
            Assert.Contains("Attachments: report.txt", a);
            Assert.Contains("Folder: " + top + "$Calendar - 1 message(s)\r\nContainer class: IPF.Appointment\r\nItems: 1", a);
            Assert.Contains("Recurrence: FREQ=WEEKLY;INTERVAL=2;COUNT=4", a);
            Assert.Contains("Folder: " + top + "$Contacts - 1 message(s)\r\nContainer class: IPF.Contact\r\nItems: 1", a);
            Assert.Contains("Display name: Jane Roe", a);
            Assert.Contains("Subject: Second mail", b);
        }

        // ---- file outputs ----

        [Fact]
        public void MsgHoldsTheMailAndTheOtherViewsTheirFilesWhileProgressCounts()
        {
            var f = Dialog(Standard());
            Assert.Equal(new[] { "$Calendar - 1 message(s)/Calendar.ics", "$Contacts - 1 message(s)/Contct_1.vcf", Inbox + "Quarterly report.msg" },
                Convert(f, 1));
            Assert.Equal(3, f.progressBar.Value);
            Assert.Equal("$Contacts - 1 message(s)", f.string_Current_Item);
            using (var msg = new MsgReader.Outlook.Storage.Message(Out(Inbox + "Quarterly report.msg")))
            {
                Assert.Equal("Quarterly report", msg.Subject);
                Assert.Equal("jane.roe@example.com", msg.Sender.Email);
                Assert.Contains("see the figures", msg.BodyText);
                Assert.Equal("report.txt", ((MsgReader.Outlook.Storage.Attachment)msg.Attachments.Single()).FileName);
            }
            Assert.Contains("RRULE:FREQ=WEEKLY;INTERVAL=2;COUNT=4", File.ReadAllText(Out("$Calendar - 1 message(s)/Calendar.ics")));
        }

        [Theory]
        [InlineData(2, "Quarterly report.eml")]
        [InlineData(3, "Quarterly report.eml.tnef")]
        [InlineData(4, "Quarterly report.eml")]
        public void EmlHoldsTheMail(int listIndex, string name)
        {
            Assert.Equal(new[] { Inbox + name }, Convert(Dialog(MailOnly()), listIndex));
            MimeMessage m = MimeMessage.Load(Out(Inbox + name));
            Assert.Equal("Quarterly report", m.Subject);
            Assert.Equal("jane.roe@example.com", m.From.Mailboxes.Single().Address);
            Assert.Contains("see the figures", m.TextBody);
            Assert.Equal("report.txt", m.Attachments.Single().ContentDisposition.FileName);
        }

        [Fact]
        public void HtmlHoldsTheHeaderAndBody()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.html" }, Convert(Dialog(MailOnly()), 5));
            string html = File.ReadAllText(Out(Inbox + "Quarterly report.html"));
            foreach (string part in new[] { "<b>Subject:</b> Quarterly report", "jane.roe@example.com", "<b>Attachments:</b> report.txt", "see the figures" })
                Assert.Contains(part, html);
        }

        [Fact]
        public void MhtmlHoldsTheMailAndItsAttachment()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.mhtml" }, Convert(Dialog(MailOnly()), 7));
            MimeMessage m = MimeMessage.Load(Out(Inbox + "Quarterly report.mhtml"));
            Assert.Equal("Quarterly report", m.Subject);
            Assert.Contains("see the figures", m.HtmlBody ?? m.TextBody);
            Assert.Contains(m.BodyParts.OfType<MimePart>(), p => p.FileName == "report.txt");
        }

        [Fact]
        public void MboxHoldsEveryMailOfTheView()
        {
            var f = Dialog(Db("m.nsf", ("($Inbox)", Mail("First") + Mail("Second"))));
            const string mbox = "($Inbox) - 2 message(s)/($Inbox) - 2 message(s).mbox";
            Assert.Equal(new[] { mbox }, Convert(f, 6));
            using (var stream = File.OpenRead(Out(mbox)))
            {
                var parser = new MimeParser(stream, MimeFormat.Mbox);
                var subjects = new[] { parser.ParseMessage(), parser.ParseMessage() }.Select(m => m.Subject);
                Assert.Equal(new[] { "First", "Second" }, subjects);
                Assert.True(parser.IsEndOfStream);
            }
        }

        [Fact]
        public void PdfEmbedsTheAttachment()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.pdf" }, Convert(Dialog(MailOnly()), 8));
            var reader = new iTextSharp.text.pdf.PdfReader(Out(Inbox + "Quarterly report.pdf"));
            Assert.True(reader.NumberOfPages > 0);
            var names = reader.Catalog.GetAsDict(iTextSharp.text.pdf.PdfName.Names).GetAsDict(iTextSharp.text.pdf.PdfName.Embeddedfiles);
            Assert.Contains("report.txt", names.GetAsArray(iTextSharp.text.pdf.PdfName.Names)[0].ToString());
            reader.Close();
        }

        [Fact]
        public void PdfKeepsTheAttachmentBesideIt()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.pdf", Inbox + "attachements_temp/report.txt" }, Convert(Dialog(MailOnly()), 9));
            Assert.StartsWith("%PDF", File.ReadAllText(Out(Inbox + "Quarterly report.pdf")));
            Assert.Equal("Q1: 120", File.ReadAllText(Out(Inbox + "attachements_temp/report.txt")));
        }

        [Fact]
        public void DocIsAWordFileOfTheMail()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.doc", Inbox + "attachements_temp/report.txt" }, Convert(Dialog(MailOnly()), 10));
            byte[] doc = File.ReadAllBytes(Out(Inbox + "Quarterly report.doc"));
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, doc.Take(4));
        }

        [Fact]
        public void DocxNamedByNumberWhenTheSubjectMakesNoFileNameKeepsItsExtension()
        {
            // 100 three-byte characters pass the 255-byte name limit: the probe fails.
            var f = Dialog(Db("m.nsf", ("($Inbox)", Mail(new string('€', 100)))));
            Assert.Equal(new[] { Inbox + "1.docx", Inbox + "attachements_temp/report.txt" }, Convert(f, 11));
            Assert.Equal("PK", Encoding.ASCII.GetString(File.ReadAllBytes(Out(Inbox + "1.docx")), 0, 2));
        }

        [Fact]
        public void DxlHoldsTheNotesDocument()
        {
            Assert.Equal(new[] { Inbox + "Quarterly report.dxl" }, Convert(Dialog(MailOnly()), 12));
            XElement doc = XDocument.Load(Out(Inbox + "Quarterly report.dxl")).Root;
            Assert.Equal("Quarterly report", doc.Elements("item").Single(i => (string)i.Attribute("name") == "Subject").Value);
            Assert.Equal("report.txt", (string)doc.Element("attachment").Attribute("name"));
        }

        [Theory]
        [InlineData(0, "Contct_1.vcf", "TEL;TYPE=CELL:+1 555 0101")]
        [InlineData(1, "Calander_cal.ics", "TEL;TYPE=CELL:+1 555 0101")]
        [InlineData(3, "Calander_cal.ics", "EMAIL;TYPE=INTERNET:jane.roe@example.com")]
        public void ContactsOnlyWritesTheChosenContactForm(int contactForm, string name, string line)
        {
            var f = Dialog(Standard());
            f.CprcheckBoxContacts.Checked = true;
            f.Im_Export_Bulk.Checked = false;
            f.vcfFormatIndex = contactForm;
            Assert.Equal(new[] { "$Contacts - 1 message(s)/" + name }, Convert(f, 1));
            string text = File.ReadAllText(Out("$Contacts - 1 message(s)/" + name));
            Assert.Contains("FN:Jane Roe", text);
            Assert.Contains(line, text);
            Assert.Equal(contactForm == 3, !text.Contains("TEL"));
            Assert.Equal(contactForm > 0, text.StartsWith("BEGIN:VCALENDAR"));
        }

        // ---- options, cancel ----

        [Theory]
        [InlineData("CprcheckBoxEvents", "Contct_1.vcf|Quarterly report.msg")]
        [InlineData("checkBox_Notes", "Calendar.ics")]
        [InlineData("Im_Export_Bulk", "Calendar.ics|Quarterly report.msg")]
        public void OptionsChangeWhatIsWritten(string option, string expected)
        {
            var f = Dialog(Standard());
            var box = (CheckBox)typeof(frmMainControl).GetField(option, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            box.Checked = !box.Checked;
            Assert.Equal(expected, string.Join("|", Convert(f, 1).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)));
        }

        [Fact]
        public void CancelStopsBetweenDocuments()
        {
            var f = Dialog(Db("m.nsf", ("($Inbox)", string.Concat(Enumerable.Range(1, 40).Select(i => Mail("Mail " + i))))));
            var run = new Thread(() => Convert(f, 2));
            run.Start();
            while (f.progressBar.Value < 2 && run.IsAlive)
                Thread.Sleep(5);
            f.cancelRequested = true;
            run.Join();
            int written = Directory.GetFiles(output, "*.eml", SearchOption.AllDirectories).Length;
            Assert.InRange(written, 1, 5);
        }
    }
}
