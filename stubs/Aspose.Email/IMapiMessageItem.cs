// Part of the small working replacement for Aspose.Email (not the real library): the kind of item
// that a PST folder takes through FolderInfo.AddMapiMessageItem (a contact, a calendar entry or a task).
namespace Aspose.Email.Mapi
{
    public interface IMapiMessageItem
    {
        /// <summary>The MAPI message class, such as IPM.Contact, IPM.Appointment or IPM.Task.</summary>
        string MessageClass { get; }

        /// <summary>Plain text of the item's fields, one "Name: value" a line, as the PST stand-in lists it.</summary>
        string ToText();
    }
}
