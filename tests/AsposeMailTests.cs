using System;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>The mail half of the Aspose.Email replacement: the MSG round trip every conversion starts
    /// from, EML loading told apart by content, the mboxrd writer, the HTML the PDF and Word paths rewrite.</summary>
    public class AsposeMailTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "aspmail_" + Guid.NewGuid().ToString("N"));

        public AsposeMailTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        private MailMessage Sample()
        {
            string att = Path.Combine(dir, "a.bin");
            File.WriteAllBytes(att, Enumerable.Range(0, 700).Select(i => (byte)i).ToArray());
            var m = new MailMessage
            {
                From = "CN=Jane Roe/O=Acme",
                To = "Bob <bob@example.com>; carol@example.org",
                CC = "Grüße <g@example.de>",
                Bcc = "hidden@example.com",
                Subject = "Grüße €",
                Body = "Line one\r\nFrom here\r\n",
                HtmlBody = "<p>Hi</p>",
                Date = new DateTime(2023, 5, 6, 7, 8, 9)
            };
            m.Attachments.Add(new Attachment(att));
            File.Delete(att);
            return m;
        }

        private static void AssertSample(MailMessage r)
        {
            Assert.Equal("CN=Jane Roe/O=Acme", r.From.ToString());
            Assert.Equal("Bob <bob@example.com>, carol@example.org", r.To.ToString());
            Assert.Equal("Grüße <g@example.de>", r.CC.ToString());
            Assert.Equal("hidden@example.com", r.Bcc.ToString());
            Assert.Equal("Grüße €", r.Subject);
            Assert.Equal("<p>Hi</p>", r.HtmlBody);
            Assert.Equal(new DateTime(2023, 5, 6, 7, 8, 9), r.Date);
        }

        private MapiMessage AssertAttachment(MailMessage r)
        {
            MapiMessage m = MapiMessage.FromMailMessage(r, MapiConversionOptions.UnicodeFormat);
            MapiAttachment a = Assert.Single(m.Attachments);
            Assert.Equal("a.bin", a.LongFileName);
            string saved = Path.Combine(dir, "saved.bin");
            a.Save(saved);
            Assert.Equal(Enumerable.Range(0, 700).Select(i => (byte)i), File.ReadAllBytes(saved));
            return m;
        }

        [Fact]
        public void MsgSavedUnderAnEmlNameLoadsWithAllFieldsAndAttachments()
        {
            // As the converter does: MAPI form, marked read, saved as k.eml, loaded again.
            string path = Path.Combine(dir, "k.eml");
            MapiMessage mapi = MapiMessage.FromMailMessage(Sample(), MapiConversionOptions.UnicodeFormat);
            mapi.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
            mapi.Save(path);
            Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, File.ReadAllBytes(path).Take(4));

            MailMessage r = MailMessage.Load(path);
            AssertSample(r);
            Assert.Equal("Line one\r\nFrom here\r\n", r.Body);
            Assert.Equal("Bob; carol@example.org", AssertAttachment(r).DisplayTo);

            using (var reader = new MsgReader.Outlook.Storage.Message(path))
                Assert.Equal("Grüße €", reader.Subject);
        }

        [Fact]
        public void EmlUnderAnMsgNameLoadsAsEml()
        {
            string path = Path.Combine(dir, "k.msg");
            Sample().Save(path, SaveOptions.DefaultEml);
            Assert.Equal("Grüße €", MimeKit.MimeMessage.Load(path).Subject);

            MailMessage r = MailMessage.Load(path);
            AssertSample(r);
            AssertAttachment(r);
        }

        [Fact]
        public void MboxrdWriterQuotesFromLinesAndFlushesEachMessage()
        {
            string path = Path.Combine(dir, "v.mbox");
            var stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            var writer = new MboxrdStorageWriter(stream, false);
            writer.WriteMessage(new MailMessage { From = "a@example.com", Subject = "one", Body = "From here\n>From there\n" });
            writer.WriteMessage(new MailMessage { Subject = "two", Body = "x" });
            Assert.True(new FileInfo(path).Length > 0);
            stream.Close();
            writer.Dispose();

            string text = File.ReadAllText(path);
            Assert.StartsWith("From a@example.com ", text);
            Assert.Contains("\n>From here\n>>From there\n", text);
            Assert.Contains("\n\nFrom MAILER-DAEMON ", text);
            using (var s = File.OpenRead(path))
            {
                var parser = new MimeKit.MimeParser(s, MimeKit.MimeFormat.Mbox);
                Assert.Equal("one", parser.ParseMessage().Subject);
                Assert.Equal("two", parser.ParseMessage().Subject);
            }
        }

        [Fact]
        public void HtmlOfAPlainMessageIsItsEscapedBodyInUtf8()
        {
            string path = Path.Combine(dir, "k.html");
            new MailMessage { Body = "a <b> & Grüße" }.Save(path, SaveOptions.DefaultHtml);
            Assert.Contains("<pre>a &lt;b&gt; &amp; Grüße</pre>", Encoding.UTF8.GetString(File.ReadAllBytes(path)));
        }
    }
}
