// Part of the small working replacement for Aspose.Email (not the real library): a mail address and
// a list of them, made from plain strings. Parsing is lenient: text that is not an address (such as a
// Notes name "CN=Jane Roe/O=Acme") is kept as the display name with an empty address.
using System.Collections.Generic;
using System.Linq;
using MimeKit;

namespace Aspose.Email
{
    public class MailAddress
    {
        internal MailAddress(string address, string displayName)
        {
            Address = address ?? "";
            DisplayName = displayName ?? "";
        }

        internal MailAddress(string text)
        {
            text = (text ?? "").Trim();
            if (MailboxAddress.TryParse(ParserOptions.Default, text, out MailboxAddress m) && m.Address.Contains("@"))
            {
                Address = m.Address;
                DisplayName = m.Name ?? "";
            }
            else
            {
                Address = "";
                DisplayName = text;
            }
        }

        internal string Address { get; }
        internal string DisplayName { get; }

        public static implicit operator MailAddress(string text) => new MailAddress(text);

        /// <summary>The MimeKit form: a mailbox, or a group without members for a bare name.</summary>
        internal InternetAddress ToMime() =>
            Address.Length > 0 ? new MailboxAddress(DisplayName, Address) : (InternetAddress)new GroupAddress(DisplayName);

        internal static MailAddress FromMime(InternetAddress a) =>
            a is MailboxAddress m ? new MailAddress(m.Address, m.Name) : new MailAddress("", a.Name);

        public override string ToString() =>
            DisplayName.Length == 0 ? Address : Address.Length == 0 ? DisplayName : DisplayName + " <" + Address + ">";
    }

    public class MailAddressCollection : List<MailAddress>
    {
        public MailAddressCollection() { }

        public static implicit operator MailAddressCollection(string text)
        {
            var c = new MailAddressCollection();
            foreach (string part in (text ?? "").Split(',', ';'))
                if (part.Trim().Length > 0) c.Add(new MailAddress(part));
            return c;
        }

        public override string ToString() => string.Join(", ", this.Select(a => a.ToString()));
    }
}
