/*
 * Holds one calendar entry as five plain strings (sender name, serial, subject, start date, end
 * date), each behind a get/set property with no checks, so the dates stay text and nothing here
 * parses or validates them.
 */
#nullable disable
namespace QuadeRio
{
    public class CalendarClass
    {
        private string senderName;
        private string serial;
        private string subject;
        private string startingDate;
        private string endingDate;

        /// <summary>
        /// Assigns nothing, so every property reads null until it is set.
        /// </summary>
        public CalendarClass()
        {
        }

        public string SenderName
        {
            get => this.senderName;
            set => this.senderName = value;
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

        public string StartingDate
        {
            get => this.startingDate;
            set => this.startingDate = value;
        }

        public string EndingDate
        {
            get => this.endingDate;
            set => this.endingDate = value;
        }
    }
}
