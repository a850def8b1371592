// Part of the small working replacement for Aspose.Email (not the real library): the kind of item
// that a PST folder takes through FolderInfo.AddMapiMessageItem (a contact, a calendar entry or a task).
namespace Aspose.Email.Mapi
{
    public interface IMapiMessageItem
    {
        /// <summary>The MAPI message class, such as IPM.Contact, IPM.Appointment or IPM.Task.</summary>
        string MessageClass { get; }

        /// <summary>The item as text (a vCard, an iCalendar, or "Name: value" lines), as the PST stand-in lists it.</summary>
        string ToText();
    }
}
