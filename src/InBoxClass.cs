#nullable disable
namespace QuadeRio
{
    /// <summary>
    /// Holds one mail row for the inbox grid: its attachment flag, serial number and subject.
    /// </summary>
    public class InBoxClass
    {
        private string att;
        private string serial;
        private string subject;

        public InBoxClass()
        {
        }

        public string Att
        {
            get => this.att;
            set => this.att = value;
        }

        public string Serial
        {
            get => this.serial;
            set => this.serial = value;
        }

        public string Subject
        {
            get => this.subject;
            set => this.subject = value;
        }
    }
}
