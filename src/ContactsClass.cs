#nullable disable
namespace QuadeRio
{
    /// <summary>
    /// Holds one contact for the contacts grid. Values are kept as the strings they arrive as.
    /// </summary>
    public class ContactsClass
    {
        private string sNo;
        private string fullName;
        private string company;
        private string email;
        private string jobTitle;
        private string webPageAddress;
        private string businessAddress;
        private string businessPhoneNo;
        private string homePhoneNo;
        private string businessFaxNo;
        private string mobilePhoneNo;
        private string homeAddress;

        public ContactsClass()
        {
        }

        public string SNo
        {
            get => this.sNo;
            set => this.sNo = value;
        }

        public string FullName
        {
            get => this.fullName;
            set => this.fullName = value;
        }

        public string Company
        {
            get => this.company;
            set => this.company = value;
        }

        public string Email
        {
            get => this.email;
            set => this.email = value;
        }

        public string JobTitle
        {
            get => this.jobTitle;
            set => this.jobTitle = value;
        }

        public string WebPageAddress
        {
            get => this.webPageAddress;
            set => this.webPageAddress = value;
        }

        public string BusinessAddress
        {
            get => this.businessAddress;
            set => this.businessAddress = value;
        }

        public string BusinessPhoneNo
        {
            get => this.businessPhoneNo;
            set => this.businessPhoneNo = value;
        }

        public string HomePhoneNo
        {
            get => this.homePhoneNo;
            set => this.homePhoneNo = value;
        }

        public string BusinessFaxNo
        {
            get => this.businessFaxNo;
            set => this.businessFaxNo = value;
        }

        public string MobilePhoneNo
        {
            get => this.mobilePhoneNo;
            set => this.mobilePhoneNo = value;
        }

        public string HomeAddress
        {
            get => this.homeAddress;
            set => this.homeAddress = value;
        }
    }
}
