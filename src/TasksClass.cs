#nullable disable
namespace QuadeRio
{
    /// <summary>
    /// Holds one task row for the tasks grid.
    /// </summary>
    public class TasksClass
    {
        private string serial;
        private string senderName;
        private string subject;

        public TasksClass()
        {
        }

        public string Serial
        {
            get => this.serial;
            set => this.serial = value;
        }

        public string SenderName
        {
            get => this.senderName;
            set => this.senderName = value;
        }

        public string Subject
        {
            get => this.subject;
            set => this.subject = value;
        }
    }
}
