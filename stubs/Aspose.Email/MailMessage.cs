// Part of the small working replacement for Aspose.Email (not the real library): a mail message that is
// saved as EML, MHTML, HTML or MSG and loaded from EML or MSG. EML and MHTML go through MimeKit; MSG is
// written with MsgKit and read with MsgReader (MailMessageMsg.cs). Load tells the two formats apart by
// content: an MSG file is an OLE2 compound file starting with D0 CF 11 E0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;

namespace Aspose.Email
{
    public partial class MailMessage
    {
        /// <summary>
        /// Keeps the message fields in memory and builds each output only when saving: Save picks
        /// by the options' format, EML and MHTML get headers from SetHeaders and a MimeKit body
        /// prepared for 7-bit transport, HTML writes the text of HtmlDocument, and any other format
        /// goes to SaveMsg. Load reads the first four bytes to choose between LoadMsg and FromMime.
        /// </summary>
        public MailAddress From { get; set; }
        public MailAddress Sender { get; set; }
        public MailAddressCollection To { get; set; } = new MailAddressCollection();
        public MailAddressCollection CC { get; set; } = new MailAddressCollection();
        public MailAddressCollection Bcc { get; set; } = new MailAddressCollection();
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string HtmlBody { get; set; } = "";
        public DateTime Date { get; set; } = DateTime.Now;
        public Encoding BodyEncoding { get; set; } = Encoding.UTF8;
        public List<Attachment> Attachments { get; } = new List<Attachment>();

        static readonly FormatOptions Crlf = new FormatOptions { NewLineFormat = NewLineFormat.Dos };

        /// <summary>Writes the message as EML.</summary>
        public void Save(string path) => Save(path, SaveOptions.DefaultEml);

        public void Save(string path, SaveOptions options)
        {
            switch (options.Format)
            {
                case SaveFormat.Eml: ToMime().WriteTo(Crlf, path); break;
                case SaveFormat.Mhtml: ToMhtml().WriteTo(Crlf, path); break;
                case SaveFormat.Html: File.WriteAllText(path, HtmlDocument(), new UTF8Encoding(false)); break;
                default: SaveMsg(path, 0); break;
            }
        }

        public static MailMessage Load(string path)
        {
            var head = new byte[4];
            using (var s = File.OpenRead(path))
                s.Read(head, 0, 4);
            return head.SequenceEqual(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }) ? LoadMsg(path) : FromMime(MimeMessage.Load(path));
        }

        /// <summary>The HTML body, or the plain body escaped in &lt;pre&gt;, as an HTML document.</summary>
        internal string HtmlDocument()
        {
            string html = string.IsNullOrEmpty(HtmlBody) ? "<pre>" + System.Net.WebUtility.HtmlEncode(Body) + "</pre>" : HtmlBody;
            if (html.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0) return html;
            return "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>" + html + "</body></html>";
        }

        void SetHeaders(MimeMessage m)
        {
            if (From != null && From.ToString().Length > 0) m.From.Add(From.ToMime());
            if (Sender != null && Sender.Address.Length > 0) m.Sender = new MailboxAddress(Sender.DisplayName, Sender.Address);
            m.To.AddRange(To.Select(a => a.ToMime()));
            m.Cc.AddRange(CC.Select(a => a.ToMime()));
            m.Bcc.AddRange(Bcc.Select(a => a.ToMime()));
            m.Subject = Subject ?? "";
            m.Date = new DateTimeOffset(Date);
        }

        internal MimeMessage ToMime()
        {
            var m = new MimeMessage();
            SetHeaders(m);
            var b = new BodyBuilder { TextBody = Body ?? "" };
            if (!string.IsNullOrEmpty(HtmlBody)) b.HtmlBody = HtmlBody;
            foreach (Attachment a in Attachments) b.Attachments.Add(a.Name, a.Data);
            m.Body = b.ToMessageBody();
            m.Prepare(EncodingConstraint.SevenBit);
            return m;
        }

        MimeMessage ToMhtml()
        {
            var m = new MimeMessage();
            SetHeaders(m);
            var related = new Multipart("related") { new TextPart("html") { Text = HtmlDocument() } };
            foreach (Attachment a in Attachments)
                related.Add(new MimePart(MimeTypes.GetMimeType(a.Name))
                {
                    Content = new MimeContent(new MemoryStream(a.Data)),
                    ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                    FileName = a.Name
                });
            m.Body = related;
            m.Prepare(EncodingConstraint.SevenBit);
            return m;
        }

        static MailMessage FromMime(MimeMessage m)
        {
            var msg = new MailMessage
            {
                From = m.From.Select(MailAddress.FromMime).FirstOrDefault(),
                Sender = m.Sender == null ? null : MailAddress.FromMime(m.Sender),
                Subject = m.Subject ?? "",
                Body = m.TextBody ?? "",
                HtmlBody = m.HtmlBody ?? "",
                Date = m.Date.LocalDateTime
            };
            msg.To.AddRange(m.To.Select(MailAddress.FromMime));
            msg.CC.AddRange(m.Cc.Select(MailAddress.FromMime));
            msg.Bcc.AddRange(m.Bcc.Select(MailAddress.FromMime));
            foreach (MimePart part in m.Attachments.OfType<MimePart>())
            {
                var data = new MemoryStream();
                part.Content.DecodeTo(data);
                msg.Attachments.Add(new Attachment(part.FileName ?? "attachment", data.ToArray()));
            }
            return msg;
        }
    }

    /// <summary>A file attached to a message; its bytes are read when it is made.</summary>
    public class Attachment
    {
        public Attachment(string fileName) : this(Path.GetFileName(fileName), File.ReadAllBytes(fileName)) { }

        internal Attachment(string name, byte[] data)
        {
            Name = name;
            Data = data;
        }

        /// <summary>
        /// Name and Data are internal in this stub, so callers cannot read them, unlike Aspose's
        /// Attachment, which exposes its name as a public property.
        /// </summary>
        internal string Name { get; }
        internal byte[] Data { get; }
    }

    internal enum SaveFormat { Eml, Mhtml, Html, MsgUnicode }

    public class SaveOptions
    {
        SaveOptions(SaveFormat format) => Format = format;
        internal SaveFormat Format { get; }
        public static SaveOptions DefaultEml => new SaveOptions(SaveFormat.Eml);
        public static SaveOptions DefaultMhtml => new SaveOptions(SaveFormat.Mhtml);
        public static SaveOptions DefaultHtml => new SaveOptions(SaveFormat.Html);
        public static SaveOptions DefaultMsgUnicode => new SaveOptions(SaveFormat.MsgUnicode);
    }
}
