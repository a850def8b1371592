// Part of the small working replacement for Aspose.Email (not the real library): the MAPI view of a
// mail message with the fields the program reads, saved as a Unicode MSG file through MailMessage.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        MapiMessage(MailMessage source) => Source = source;

        /// <summary>The message this one was made from; the PST stand-in lists its fields.</summary>
        internal MailMessage Source { get; }
        internal MapiMessageFlags Flags { get; private set; }

        public static MapiMessage FromMailMessage(MailMessage msg, MapiConversionOptions options)
        {
            var m = new MapiMessage(msg);
            m.Attachments.AddRange(msg.Attachments.Select(a => new MapiAttachment(a)));
            return m;
        }

        public string Subject => Source.Subject ?? "";
        public string Body => Source.Body ?? "";
        public string BodyHtml => Source.HtmlBody ?? "";
        public string DisplayTo => DisplayNames(Source.To);
        public string DisplayCc => DisplayNames(Source.CC);
        public string SenderEmailAddress => Source.From?.Address ?? "";
        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();

        /// <summary>Display names joined by "; " as Outlook shows them; the address stands in for a missing name.</summary>
        static string DisplayNames(MailAddressCollection c) =>
            string.Join("; ", c.Select(a => a.DisplayName.Length > 0 ? a.DisplayName : a.Address));

        public void SetMessageFlags(MapiMessageFlags flags) => Flags |= flags;

        /// <summary>Writes the message as a Unicode MSG file, whatever the name's extension.</summary>
        public void Save(string path) => Source.SaveMsg(path, (int)Flags);
    }

    public class MapiAttachment
    {
        readonly byte[] data;

        internal MapiAttachment(Attachment a)
        {
            LongFileName = DisplayName = FileName = a.Name;
            data = a.Data;
        }

        public string LongFileName { get; }
        public string DisplayName { get; }
        public string FileName { get; }

        public void Save(string path) => File.WriteAllBytes(path, data);
    }

    public class MapiConversionOptions
    {
        public static MapiConversionOptions UnicodeFormat => new MapiConversionOptions();
    }

    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 1
    }
}
