// Part of the small working replacement for Aspose.Email (not the real library): the MSG side of
// MailMessage. A message is written as a Unicode MSG file (IPM.Note) with MsgKit and read back from any
// MSG file (also the IPM.Contact that MapiContact writes) with MsgReader.
using System;
using System.IO;
using System.Linq;
using MsgReader.Outlook;
using OpenMcdf;
using MsgEmail = MsgKit.Email;
using MsgSender = MsgKit.Sender;
using MsgStorage = MsgReader.Outlook.Storage;

namespace Aspose.Email
{
    public partial class MailMessage
    {
        /// <summary>
        /// SaveMsg builds the MSG in memory with MsgKit, ORs nonzero flags into PR_MESSAGE_FLAGS
        /// through AddMessageFlags, then writes the bytes. LoadMsg reads any MSG with MsgReader
        /// into the same fields, keeping only To, Cc and Bcc recipients and using the current time
        /// when there is no sent date.
        /// </summary>
        internal void SaveMsg(string path, int messageFlags)
        {
            var sender = new MsgSender(From?.Address ?? "", From?.DisplayName ?? "");
            using (var e = new MsgEmail(sender, Subject ?? "", draft: false))
            {
                foreach (MailAddress a in To) e.Recipients.AddTo(a.Address, a.DisplayName);
                foreach (MailAddress a in CC) e.Recipients.AddCc(a.Address, a.DisplayName);
                foreach (MailAddress a in Bcc) e.Recipients.AddBcc(a.Address, a.DisplayName);
                e.BodyText = Body ?? "";
                if (!string.IsNullOrEmpty(HtmlBody)) e.BodyHtml = HtmlBody;
                e.SentOn = Date;
                foreach (Attachment a in Attachments) e.Attachments.Add(new MemoryStream(a.Data), a.Name);
                var msg = new MemoryStream();
                e.Save(msg);
                if (messageFlags != 0) AddMessageFlags(msg, messageFlags);
                File.WriteAllBytes(path, msg.ToArray());
            }
        }

        /// <summary>ORs flags into PR_MESSAGE_FLAGS (0x0E070003), which MsgKit writes without a way to set it.</summary>
        static void AddMessageFlags(Stream msg, int flags)
        {
            using (var root = RootStorage.Open(msg, StorageModeFlags.LeaveOpen))
            using (var props = root.OpenStream("__properties_version1.0"))
            {
                var b = new byte[props.Length];
                props.Read(b, 0, b.Length);
                for (int i = 32; i + 16 <= b.Length; i += 16)
                    if (BitConverter.ToUInt32(b, i) == 0x0E070003)
                    {
                        props.Position = i + 8;
                        props.Write(BitConverter.GetBytes(BitConverter.ToInt32(b, i + 8) | flags), 0, 4);
                    }
            }
        }

        static MailMessage LoadMsg(string path)
        {
            using (var file = File.OpenRead(path))
            using (var m = new MsgStorage.Message(file, FileAccess.Read))
            {
                var msg = new MailMessage
                {
                    Subject = m.Subject ?? "",
                    Body = m.GetMapiProperty("1000") as string ?? "", // PR_BODY as stored (BodyText rewrites line ends)
                    HtmlBody = m.BodyHtml ?? "",
                    Date = m.SentOn?.LocalDateTime ?? DateTime.Now
                };
                if (m.Sender != null && (m.Sender.Email + m.Sender.DisplayName).Length > 0)
                    msg.From = new MailAddress(m.Sender.Email, m.Sender.DisplayName);
                foreach (MsgStorage.Recipient r in m.Recipients)
                {
                    var a = new MailAddress(r.Email, r.DisplayName);
                    if (r.Type == RecipientType.To) msg.To.Add(a);
                    else if (r.Type == RecipientType.Cc) msg.CC.Add(a);
                    else if (r.Type == RecipientType.Bcc) msg.Bcc.Add(a);
                }
                foreach (MsgStorage.Attachment a in m.Attachments.OfType<MsgStorage.Attachment>())
                    msg.Attachments.Add(new Attachment(a.FileName, a.Data));
                return msg;
            }
        }
    }
}
