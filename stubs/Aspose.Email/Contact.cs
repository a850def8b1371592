// Part of the small working replacement for Aspose.Email (not the real library): a MAPI contact with
// its name, phone, address, e-mail, professional and personal parts, saved as a vCard 3.0 (RFC 2426)
// by own code and read back from one, or saved as an IPM.Contact MSG through MsgKit's Contact class.
using System.IO;
using System.Text;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public enum ContactSaveFormat { VCard, Msg }

    public class MapiContactNamePropertySet
    {
        public string GivenName { get; set; } = "";
        public string Surname { get; set; } = "";
        public string DisplayName { get; set; } = "";
    }

    public class MapiContactTelephonePropertySet
    {
        public string MobileTelephoneNumber { get; set; } = "";
        public string BusinessTelephoneNumber { get; set; } = "";
        /// <summary>
        /// Business2TelephoneNumber and Home2TelephoneNumber have internal setters in this stub, so
        /// only FromVCard fills them; Aspose.Email lets callers set them.
        /// </summary>
        public string Business2TelephoneNumber { get; internal set; } = "";
        public string HomeTelephoneNumber { get; set; } = "";
        public string Home2TelephoneNumber { get; internal set; } = "";
    }

    public class MapiContactPhysicalAddress
    {
        public string Street { get; set; } = "";
        public string City { get; set; } = "";
        public string StateOrProvince { get; set; } = "";
        public string PostalCode { get; set; } = "";
        public string Country { get; set; } = "";
        /// <summary>The whole address as one text (the vCard LABEL).</summary>
        public string Address { get; set; } = "";
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactElectronicAddress
    {
        /// <summary>
        /// EmailAddress is set here only through the implicit conversion from a string below, and
        /// Email2 and Email3 only inside this stub; Aspose.Email gives these public setters.
        /// </summary>
        public string EmailAddress { get; private set; } = "";
        public string FaxNumber { get; set; } = "";

        public static implicit operator MapiContactElectronicAddress(string address) =>
            new MapiContactElectronicAddress { EmailAddress = address ?? "" };
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; internal set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; internal set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; } = new MapiContactElectronicAddress();
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; } = "";
        public string CompanyName { get; set; } = "";
        public string DepartmentName { get; set; } = "";
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage { get; set; } = "";
        public string BusinessHomePage { get; internal set; } = "";
    }

    public class MapiContact : IMapiMessageItem
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();

        public string MessageClass => "IPM.Contact";

        public void Save(string path, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.Msg) SaveMsg(path);
            else File.WriteAllText(path, ToText(), new UTF8Encoding(false));
        }

        /// <summary>The contact as vCard 3.0 text, as Save writes it.</summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            void Text(string name, params string[] parts)
            {
                string value = string.Join(";", System.Array.ConvertAll(parts, ContentLines.Escape));
                if (value.Trim(';').Length > 0 || name == "FN" || name == "N") ContentLines.Write(sb, name + ":" + value);
            }
            var n = NameInfo;
            var a = PhysicalAddresses;
            var e = ElectronicAddresses;
            Text("BEGIN", "VCARD");
            Text("VERSION", "3.0");
            Text("FN", n.DisplayName);
            Text("N", n.Surname, n.GivenName, "", "", "");
            Text("ORG", ProfessionalInfo.CompanyName, ProfessionalInfo.DepartmentName);
            Text("TITLE", ProfessionalInfo.Title);
            foreach (var m in new[] { e.Email1, e.Email2, e.Email3 }) Text("EMAIL;TYPE=INTERNET", m?.EmailAddress);
            Text("TEL;TYPE=CELL", Telephones.MobileTelephoneNumber);
            Text("TEL;TYPE=WORK,VOICE", Telephones.BusinessTelephoneNumber);
            Text("TEL;TYPE=WORK,VOICE", Telephones.Business2TelephoneNumber);
            Text("TEL;TYPE=HOME,VOICE", Telephones.HomeTelephoneNumber);
            Text("TEL;TYPE=HOME,VOICE", Telephones.Home2TelephoneNumber);
            Text("TEL;TYPE=WORK,FAX", e.BusinessFax.FaxNumber);
            Text("TEL;TYPE=HOME,FAX", e.HomeFax.FaxNumber);
            foreach (var (type, adr) in new[] { ("WORK", a.WorkAddress), ("HOME", a.HomeAddress) })
            {
                Text("ADR;TYPE=" + type, "", "", adr.Street, adr.City, adr.StateOrProvince, adr.PostalCode, adr.Country);
                Text("LABEL;TYPE=" + type, adr.Address);
            }
            Text("URL;TYPE=HOME", PersonalInfo.PersonalHomePage);
            Text("URL;TYPE=WORK", PersonalInfo.BusinessHomePage);
            Text("END", "VCARD");
            return sb.ToString();
        }

        public static MapiContact FromVCard(string path) => FromVCard(path, Encoding.UTF8);

        /// <summary>Reads the first vCard of the file. An address without LABEL gets its Address from its parts.</summary>
        public static MapiContact FromVCard(string path, Encoding encoding)
        {
            var c = new MapiContact();
            var t = c.Telephones;
            var a = c.PhysicalAddresses;
            var e = c.ElectronicAddresses;
            int emails = 0;
            foreach (ContentLine l in ContentLines.Read(File.ReadAllText(path, encoding)))
            {
                if (l.Name == "END" && l.Value.ToUpperInvariant() == "VCARD") break;
                string v = ContentLines.Unescape(l.Value);
                bool work = l.Types.Contains("WORK"), home = l.Types.Contains("HOME");
                MapiContactPhysicalAddress adr = work ? a.WorkAddress : home ? a.HomeAddress : null;
                switch (l.Name)
                {
                    case "FN": c.NameInfo.DisplayName = v; break;
                    case "N":
                        string[] n = ContentLines.Parts(l.Value, 2);
                        c.NameInfo.Surname = n[0];
                        c.NameInfo.GivenName = n[1];
                        break;
                    case "ORG":
                        string[] org = ContentLines.Parts(l.Value, 2);
                        c.ProfessionalInfo.CompanyName = org[0];
                        c.ProfessionalInfo.DepartmentName = org[1];
                        break;
                    case "TITLE": c.ProfessionalInfo.Title = v; break;
                    case "EMAIL":
                        if (emails == 0) e.Email1 = v; else if (emails == 1) e.Email2 = v; else if (emails == 2) e.Email3 = v;
                        emails++;
                        break;
                    case "TEL":
                        if (l.Types.Contains("FAX")) { if (work) e.BusinessFax.FaxNumber = v; else if (home) e.HomeFax.FaxNumber = v; }
                        else if (l.Types.Contains("CELL")) t.MobileTelephoneNumber = v;
                        else if (work) { if (t.BusinessTelephoneNumber.Length == 0) t.BusinessTelephoneNumber = v; else t.Business2TelephoneNumber = v; }
                        else if (home) { if (t.HomeTelephoneNumber.Length == 0) t.HomeTelephoneNumber = v; else t.Home2TelephoneNumber = v; }
                        break;
                    case "ADR":
                        if (adr == null) break;
                        string[] p = ContentLines.Parts(l.Value, 7);
                        adr.Street = p[2]; adr.City = p[3]; adr.StateOrProvince = p[4]; adr.PostalCode = p[5]; adr.Country = p[6];
                        break;
                    case "LABEL": if (adr != null) adr.Address = v; break;
                    case "URL": if (work) c.PersonalInfo.BusinessHomePage = v; else c.PersonalInfo.PersonalHomePage = v; break;
                }
            }
            a.WorkAddress.Address = Whole(a.WorkAddress);
            a.HomeAddress.Address = Whole(a.HomeAddress);
            return c;
        }

        private static string Whole(MapiContactPhysicalAddress a) => a.Address.Length > 0 ? a.Address
            : string.Join(", ", System.Array.FindAll(new[] { a.Street, a.City, a.StateOrProvince, a.PostalCode, a.Country }, s => s.Length > 0));

        /// <summary>An IPM.Contact MSG whose subject is the display name, with the name, company, first e-mail,
        /// the mobile, business and home phones and the two addresses.</summary>
        private void SaveMsg(string path)
        {
            // Unlike Aspose.Email, which keeps the contact's properties in the MSG, this stub
            // writes only what MsgKit is given below, so the title, department, second and third
            // e-mails, faxes, home pages, LABEL addresses and the home state or province are lost.
            using (var m = new MsgKit.Contact(new MsgKit.Sender("", ""), NameInfo.DisplayName))
            {
                var w = PhysicalAddresses.WorkAddress;
                var h = PhysicalAddresses.HomeAddress;
                m.GivenName = NameInfo.GivenName;
                m.SurName = NameInfo.Surname;
                m.CompanyMain = new MsgKit.ContactCompanyMain { Name = ProfessionalInfo.CompanyName };
                m.MobileTelephoneNumber = Telephones.MobileTelephoneNumber;
                m.Business = new MsgKit.ContactBusiness { Street = w.Street, City = w.City, State = w.StateOrProvince, PostalCode = w.PostalCode,
                    Country = w.Country, TelephoneNumber = Telephones.BusinessTelephoneNumber };
                m.Home = new MsgKit.ContactHome { Street = h.Street, City = h.City, PostalCode = h.PostalCode, Country = h.Country,
                    TelephoneNumber = Telephones.HomeTelephoneNumber };
                if (ElectronicAddresses.Email1?.EmailAddress.Length > 0) m.Email1 = new MsgKit.Address(ElectronicAddresses.Email1.EmailAddress, NameInfo.DisplayName);
                m.Save(path);
            }
        }
    }
}
