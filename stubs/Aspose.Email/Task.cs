// Part of the small working replacement for Aspose.Email (not the real library): a MAPI task, saved
// as an IPM.Task MSG file through MsgKit's Task class.
using System;
using System.Text;

namespace Aspose.Email.Mapi
{
    public enum MapiTaskStatus { NotStarted, InProgress, Complete, Waiting, Deferred }

    public enum TaskSaveFormat { Msg }

    public class MapiTask : IMapiMessageItem
    {
        public MapiTask(string subject, string body, DateTime startDate, DateTime dueDate)
        {
            Subject = subject ?? "";
            Body = body;
            StartDate = startDate;
            DueDate = dueDate;
        }

        public string Subject { get; }
        public string Body { get; set; }
        public DateTime StartDate { get; }
        public DateTime DueDate { get; }
        public MapiTaskStatus Status { get; set; } = MapiTaskStatus.NotStarted;

        public string MessageClass => "IPM.Task";

        public void Save(string path, TaskSaveFormat format)
        {
            using (var task = new MsgKit.Task(new MsgKit.Sender("", ""), Subject))
            {
                task.BodyText = Body;
                // A date left at MinValue (unparsable in Notes) means "no date" in the MSG.
                if (StartDate != DateTime.MinValue) task.StartDate = StartDate;
                if (DueDate != DateTime.MinValue) task.DueDate = DueDate;
                task.Status = Status == MapiTaskStatus.Complete ? MsgKit.Enums.TaskStatus.Completed
                    : (MsgKit.Enums.TaskStatus)Enum.Parse(typeof(MsgKit.Enums.TaskStatus), Status.ToString());
                if (Status == MapiTaskStatus.Complete) { task.Complete = true; task.PercentageComplete = 1.0; }
                task.Save(path);
            }
        }

        /// <summary>"Name: value" lines of the fields, line breaks shown as \n; empty values left out.</summary>
        public string ToText()
        {
            var sb = new StringBuilder();
            foreach (var (name, value) in new[] { ("Subject", Subject), ("Start", StartDate.ToString("s")), ("Due", DueDate.ToString("s")),
                ("Status", Status.ToString()), ("Body", Body) })
                if (!string.IsNullOrEmpty(value)) sb.Append(name).Append(": ").Append(value.Replace("\r\n", "\\n").Replace("\n", "\\n")).Append("\n");
            return sb.ToString();
        }
    }
}
