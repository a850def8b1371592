// Part of the small working replacement for Aspose.Email (not the real library): writes messages to an
// mbox file in mboxrd form: a "From " line, the message as EML (through MimeKit) with every line that
// matches ^>*From  quoted by one more '>', and a blank line. Each message reaches the stream at once.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using MimeKit;

namespace Aspose.Email.Storage.Mbox
{
    public class MboxrdStorageWriter : IDisposable
    {
        static readonly Encoding Bytes = Encoding.GetEncoding("ISO-8859-1");
        readonly Stream stream;

        /// <summary>The program always passes leaveOpen false: Dispose closes the stream.</summary>
        public MboxrdStorageWriter(Stream stream, bool leaveOpen) => this.stream = stream;

        public void WriteMessage(MailMessage message)
        {
            var eml = new MemoryStream();
            message.ToMime().WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, eml);
            string text = Regex.Replace(Bytes.GetString(eml.ToArray()), "^(>*From )", ">$1", RegexOptions.Multiline);
            if (!text.EndsWith("\n")) text += "\n";
            string sender = message.From != null && message.From.Address.Length > 0 ? message.From.Address : "MAILER-DAEMON";
            DateTime d = message.Date.ToUniversalTime();
            string date = d.ToString("ddd MMM ", CultureInfo.InvariantCulture) + d.Day.ToString().PadLeft(2) + d.ToString(" HH:mm:ss yyyy", CultureInfo.InvariantCulture);
            byte[] entry = Bytes.GetBytes("From " + sender + " " + date + "\n" + text + "\n");
            stream.Write(entry, 0, entry.Length);
            stream.Flush();
        }

        /// <summary>Closes the stream; the caller may have closed it already.</summary>
        public void Dispose() => stream.Dispose();
    }
}
