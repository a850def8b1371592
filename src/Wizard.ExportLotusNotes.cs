using System;
using Aspose.Email;
using Aspose.Email.Mapi;
using EmbeddedResources;

namespace QuadeRio
{
    public partial class Wizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Converts every document of the view named by selectedNodeTag in dbLOTUS into a file
        /// under the temp folder and lists it in a preview grid. The branch is picked by
        /// selectedImageIndex first and then by the view name: tasks, calendar, contacts, and
        /// otherwise mail. Errors are swallowed at each level, so a failing document or view gives
        /// fewer rows, not an exception.
        /// </summary>
        private void ExportLotusNotes()
        {
            try
            {
                // State from a previous run is reset before any branch runs.
                tasks.Clear();
                isExporting = false;

                iTotalCalendars = 0;
                MapiMessage objMapiMessage;
                MailMessage objMailMessage;
                int itemCount = 0;
                string fileName = string.Empty;
                bool isPopulated = false;

                // This call opens the run. UpdateTasksView(null, -1) closes it at the end.
                UpdateTasksView(null, 0);

                // Index 18 is tested before any view name. It therefore wins even when the view
                // name ends in "calendar".
                if (selectedImageIndex == 18)
                {
                    #region Task

                    try
                    {

                        // GetTempPath already ends with a separator, so the appended name gives a
                        // doubled backslash, which Windows path handling accepts. All four
                        // branches share this folder, so each export clears whatever the previous
                        // one wrote there, whatever its type.
                        string pathTaskLotus = System.IO.Path.GetTempPath();

                        pathTaskLotus += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(pathTaskLotus) == false)
                            {
                                System.IO.DirectoryInfo taskLotus = System.IO.Directory.CreateDirectory(pathTaskLotus);
                            }
                            else
                            {
                                // The recursive delete and recreate empty out files from an
                                // earlier export. itemCount restarts at 0 each run, so old files
                                // with the same names would otherwise stay beside the new ones.
                                // Failures are swallowed, so a locked file leaves the folder and
                                // its old contents in place.
                                System.IO.Directory.Delete(pathTaskLotus, true);

                                System.IO.DirectoryInfo taskLotus = System.IO.Directory.CreateDirectory(pathTaskLotus);
                            }
                        }
                        catch { }

                        string pathTaskLotus1 = pathTaskLotus;

                        pathTaskLotus1 += "\\temp";

                        try
                        {
                            // A successful delete of the parent above also removes this subfolder,
                            // so this block then takes the create path.
                            if (System.IO.Directory.Exists(pathTaskLotus1) == false)
                            {
                                System.IO.DirectoryInfo taskLotus1 = System.IO.Directory.CreateDirectory(pathTaskLotus1);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathTaskLotus1, true);

                                System.IO.DirectoryInfo taskLotus1 = System.IO.Directory.CreateDirectory(pathTaskLotus1);
                            }
                        }
                        catch { }

                        try
                        {
                            var taskDominoViewLotus = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator taskDominoViewNavigatorLotus = taskDominoViewLotus.CreateViewNav(0);

                            Domino.NotesViewEntry taskNotesViewEntryLotus = taskDominoViewNavigatorLotus.GetFirstDocument();

                            // Only the first entry is tested for an empty document. A zero-size
                            // first document skips the whole view, while empty documents further
                            // on are still processed.
                            if (taskNotesViewEntryLotus != null && taskNotesViewEntryLotus.Document.Size != 0)
                            {
                                while (taskNotesViewEntryLotus != null)
                                {
                                    // Cancellation is checked once per document. Rows already
                                    // listed and files already written stay.
                                    if (cancelRequested == true) break;

                                    try
                                    {

                                        // The file is named with itemCount before it is
                                        // incremented, so names start at zero and listed serials
                                        // start at one. The first task gets 0.vcal and is shown as
                                        // serial 1.
                                        fileName = pathTaskLotus + "\\" + itemCount.ToString() + ".vcal";

                                        Domino.NotesDocument taskNotesDocumentLotus = taskNotesViewEntryLotus.Document;

                                        string field0Lotus = string.Empty;

                                        string field1Lotus = string.Empty;

                                        string field2Lotus = string.Empty;

                                        string field3Lotus = string.Empty;
                                        try
                                        {
                                            Domino.NotesItem taskNotesItem0Lotus = taskNotesDocumentLotus.GetFirstItem("Subject");
                                            // When the item is absent, reading Text throws and the
                                            // catch leaves the field empty.
                                            if (taskNotesItem0Lotus.Text != null)
                                                field0Lotus = ((String)taskNotesItem0Lotus.Text.ToString().Trim());
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem taskNotesItem1Lotus = taskNotesDocumentLotus.GetFirstItem("TaskDueDate");

                                            if (taskNotesItem1Lotus != null && taskNotesItem1Lotus.Text != null)
                                                field1Lotus = ((String)taskNotesItem1Lotus.Text);
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem taskNotesItem2Lotus = taskNotesDocumentLotus.GetFirstItem("TaskDateComp");

                                            if (taskNotesItem2Lotus != null && taskNotesItem2Lotus.Text != null)
                                                field2Lotus = ((String)taskNotesItem2Lotus.Text);
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem taskNotesItem3Lotus = taskNotesDocumentLotus.GetFirstItem("Body");

                                            if (taskNotesItem3Lotus.Text != null)
                                                field3Lotus = ((String)taskNotesItem3Lotus.Text.ToString().Trim());
                                        }
                                        catch { }
                                        Array arrayTaskItemsLotus = (Array)taskNotesDocumentLotus.Items;

                                        MailAddressCollection arrayPropertiesLotus = new MailAddressCollection();

                                        // Both dates default to DateTime.MinValue.
                                        // Convert.ToDateTime throws on an empty or unparsable
                                        // string, so a missing date stays MinValue.
                                        System.DateTime startDateLotus = System.DateTime.MinValue;
                                        System.DateTime dueDateLotus = System.DateTime.MinValue;

                                        try
                                        {
                                            // TaskDueDate becomes the task's start date and
                                            // TaskDateComp its due date in the MapiTask below.
                                            startDateLotus = System.Convert.ToDateTime(field1Lotus);
                                        }
                                        catch { }
                                        try
                                        {
                                            dueDateLotus = System.Convert.ToDateTime(field2Lotus);
                                        }
                                        catch { }

                                        MapiTask objMapiTaskLotus = new MapiTask(
                                            field0Lotus,
                                            field3Lotus,
                                            startDateLotus,
                                            dueDateLotus
                                            );

                                        // tasks gathers the MapiTask objects for this run and is
                                        // cleared at the start of each export.
                                        try { tasks.Add(objMapiTaskLotus); }
                                        catch { }

                                        try
                                        {
                                            itemCount++;

                                            // Subject fills both SenderName and Subject. The dates
                                            // are formatted with the current culture, so a date
                                            // that failed to parse shows as MinValue.
                                            CalendarClass obj = new CalendarClass
                                            {
                                                SenderName = objMapiTaskLotus.Subject,
                                                Serial = itemCount.ToString(),
                                                Subject = objMapiTaskLotus.Subject,
                                                StartingDate = objMapiTaskLotus.StartDate.ToString(),
                                                EndingDate = objMapiTaskLotus.DueDate.ToString()
                                            };
                                            UpdateCalendarView(obj, itemCount);


                                            // itemFilePaths and itemSerials are appended together,
                                            // so the same position in both lists pairs a file with
                                            // its serial.
                                            itemFilePaths.Add(fileName);

                                            itemSerials.Add(itemCount);

                                            // The grid setup call runs once per export, right
                                            // after the first row is listed. isPopulated is local,
                                            // so every run starts over.
                                            if (isPopulated == false)
                                            {
                                                PreviewGridRow(0, 0, 0);
                                                isPopulated = true;
                                            }

                                        }
                                        catch { }
                                    }
                                    catch { }

                                    // Advancing sits outside the per-document try, so a document
                                    // that fails to convert does not end the walk.
                                    try { taskNotesViewEntryLotus = taskDominoViewNavigatorLotus.GetNextDocument(taskNotesViewEntryLotus); }
                                    catch { }
                                }
                                if (taskDominoViewNavigatorLotus != null)
                                    taskDominoViewNavigatorLotus = null;
                                if (taskDominoViewLotus != null)
                                {
                                    taskDominoViewLotus.Clear();
                                    taskDominoViewLotus = null;
                                }
                            }
                        }
                        catch { }

                    }
                    catch { }

                    #endregion Task
                }
                else if (selectedNodeTag.ToLower().EndsWith("calendar") || selectedImageIndex == 2)
                {
                    #region Calendar

                    // Reached when the view name ends with "calendar" in any letter case, or for
                    // index 2, unless index 18 matched first.
                    try
                    {
                        string pathCalendarLotus = System.IO.Path.GetTempPath();

                        pathCalendarLotus += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(pathCalendarLotus) == false)
                            {
                                System.IO.DirectoryInfo cLotus = System.IO.Directory.CreateDirectory(pathCalendarLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathCalendarLotus, true);

                                System.IO.DirectoryInfo cLotus = System.IO.Directory.CreateDirectory(pathCalendarLotus);
                            }
                        }
                        catch { }

                        string pathCalendarLotus1 = pathCalendarLotus;

                        pathCalendarLotus1 += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(pathCalendarLotus1) == false)
                            {
                                System.IO.DirectoryInfo cLotus1 = System.IO.Directory.CreateDirectory(pathCalendarLotus1);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathCalendarLotus1, true);
                                System.IO.Directory.CreateDirectory(pathCalendarLotus1);
                            }
                        }
                        catch { }

                        try
                        {
                            // If the view cannot be opened, the exception is caught below and
                            // nothing is listed.
                            var dominoViewLotus = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator dominoViewNavigatorLotus = dominoViewLotus.CreateViewNav(0);

                            Domino.NotesViewEntry notesViewEntryLotus = dominoViewNavigatorLotus.GetFirstDocument();

                            if (notesViewEntryLotus != null && notesViewEntryLotus.Document.Size != 0)
                            {
                                while (notesViewEntryLotus != null)
                                {
                                    if (cancelRequested == true) break;

                                    try
                                    {
                                        // itemCount advances only after the ICS file is written
                                        // and reloaded. A document that fails to convert leaves
                                        // its number free, and the next document is saved under
                                        // that name.
                                        fileName = pathCalendarLotus + "\\" + itemCount.ToString() + ".ics";

                                        Domino.NotesDocument notesDocumentLotus = notesViewEntryLotus.Document;

                                        string field0Lotus = string.Empty;

                                        string field1Lotus = string.Empty;

                                        string field2Lotus = string.Empty;

                                        string field3Lotus = string.Empty;

                                        string field4Lotus = string.Empty;
                                        string field5Lotus = string.Empty;
                                        try
                                        {
                                            Domino.NotesItem taskNotesItem0Lotus = notesDocumentLotus.GetFirstItem("Subject");
                                            if (taskNotesItem0Lotus.Text != null)
                                                field0Lotus = ((String)taskNotesItem0Lotus.Text.ToString().Trim());
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem taskNotesItem1Lotus = notesDocumentLotus.GetFirstItem("StartDateTime");
                                            if (taskNotesItem1Lotus != null && taskNotesItem1Lotus.Text != null)
                                            {
                                                field1Lotus = ((String)taskNotesItem1Lotus.Text);

                                                // When the text holds several values separated by
                                                // ';', only the first is kept, so "A;B" becomes "A".
                                                int i = field1Lotus.IndexOf(';');
                                                if (i != -1)
                                                    field1Lotus = field1Lotus.Remove(i);
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem taskNotesItem2Lotus = notesDocumentLotus.GetFirstItem("EndDateTime");
                                            if (taskNotesItem2Lotus != null && taskNotesItem2Lotus.Text != null)
                                            {
                                                field2Lotus = ((String)taskNotesItem2Lotus.Text);

                                                // The end time is trimmed at the first ';' the same
                                                // way as the start time.
                                                int i = field2Lotus.IndexOf(';');
                                                if (i != -1)
                                                    field2Lotus = field2Lotus.Remove(i);
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem taskNotesItem4Lotus = notesDocumentLotus.GetFirstItem("location");
                                            if (taskNotesItem4Lotus.Text != null)
                                                field4Lotus = ((String)taskNotesItem4Lotus.Text.ToString().Trim());
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem taskNotesItem3Lotus = notesDocumentLotus.GetFirstItem("Body");
                                            if (taskNotesItem3Lotus.Text != null)
                                                field3Lotus = ((String)taskNotesItem3Lotus.Text.ToString().Trim());
                                        }
                                        catch { }

                                        Array taskArrayNotesItem5Lotus = (Array)notesDocumentLotus.Items;

                                        MailAddressCollection attendeesLotus = new MailAddressCollection();


                                        // An empty or unparsable StartDateTime or EndDateTime
                                        // makes Convert.ToDateTime throw here. The surrounding
                                        // catch then skips the document and nothing is written for
                                        // it. The location goes in as the first argument, no
                                        // organizer is set, and the attendee list is empty.
                                        Aspose.Email.Calendar.Appointment objAppointment12Lotus
                                            = new Aspose.Email.Calendar.Appointment(
                                                field4Lotus,
                                                System.Convert.ToDateTime(field1Lotus),
                                                System.Convert.ToDateTime(field2Lotus),
                                                null,
                                                attendeesLotus
                                            );
                                        try { objAppointment12Lotus.Summary = field0Lotus; } catch { }

                                        try { objAppointment12Lotus.Description = field3Lotus; } catch { }

                                        try { objAppointment12Lotus.Save(fileName, Aspose.Email.Calendar.AppointmentSaveFormat.Ics); }
                                        catch { }

                                        // Reloading the saved ICS means the preview shows what the
                                        // file holds, not the values just assigned.
                                        if (System.IO.File.Exists(fileName))
                                        {


                                            Aspose.Email.Calendar.Appointment objCalendarAppoinitmentLotus
                                                = Aspose.Email.Calendar.Appointment.Load(fileName);

                                            if (objCalendarAppoinitmentLotus != null)
                                            {
                                                itemCount++;

                                                // SenderName carries the appointment's Description,
                                                // which is the Body text.
                                                CalendarClass obj = new CalendarClass
                                                {
                                                    SenderName = objCalendarAppoinitmentLotus.Description,
                                                    Serial = itemCount.ToString(),
                                                    Subject = objCalendarAppoinitmentLotus.Summary,
                                                    StartingDate =
                                                        objCalendarAppoinitmentLotus.StartDate.ToString(),
                                                    EndingDate = objCalendarAppoinitmentLotus.EndDate.ToString()
                                                };
                                                UpdateCalendarView(obj, itemCount);

                                                itemFilePaths.Add(fileName);

                                                itemSerials.Add(itemCount);

                                                if (isPopulated == false)
                                                {
                                                    PreviewGridRow(0, 0, 0);
                                                    isPopulated = true;
                                                }

                                            }
                                        }

                                    }
                                    catch { }

                                    try { notesViewEntryLotus = dominoViewNavigatorLotus.GetNextDocument(notesViewEntryLotus); }
                                    catch { }

                                }
                                if (dominoViewNavigatorLotus != null)
                                    dominoViewNavigatorLotus = null;
                                if (dominoViewLotus != null)
                                {
                                    dominoViewLotus.Clear();
                                    dominoViewLotus = null;
                                }
                            }
                        }
                        catch { }

                    }

                    catch { }

                    #endregion Calendar
                }
                else if (selectedNodeTag.ToLower().EndsWith("contacts") || selectedNodeTag.ToLower().EndsWith("people") || selectedNodeTag.ToLower().EndsWith("autosavedcontacts") || selectedImageIndex == 3)
                {
                    #region Contacts

                    // Reached for view names ending in "contacts" or "people" in any letter case,
                    // or for index 3, unless an earlier branch matched.
                    try
                    {
                        string path01Lotus = System.IO.Path.GetTempPath();

                        path01Lotus += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(path01Lotus) == false)
                            {
                                System.IO.DirectoryInfo c01Lotus = System.IO.Directory.CreateDirectory(path01Lotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(path01Lotus, true);

                                System.IO.DirectoryInfo c01Lotus = System.IO.Directory.CreateDirectory(path01Lotus);
                            }
                        }
                        catch { }

                        string path1Lotus = path01Lotus;

                        path1Lotus += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(path1Lotus) == false)
                            {
                                System.IO.DirectoryInfo c1Lotus = System.IO.Directory.CreateDirectory(path1Lotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(path1Lotus, true);
                                System.IO.Directory.CreateDirectory(path1Lotus);
                            }
                        }
                        catch { }

                        try
                        {
                            var contactsDominoViewLotus = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator contactsDominoViewNavigatorLotus = contactsDominoViewLotus.CreateViewNav(0);

                            Domino.NotesViewEntry contactsNotesViewEntryLotus = contactsDominoViewNavigatorLotus.GetFirstDocument();

                            if (contactsNotesViewEntryLotus != null && contactsNotesViewEntryLotus.Document.Size != 0)
                            {

                                while (contactsNotesViewEntryLotus != null)
                                {
                                    if (cancelRequested == true) break;

                                    try
                                    {

                                        // The file name uses the zero-based count here too, so the
                                        // third saved contact is 2.vcf.
                                        fileName = path01Lotus + "\\" + itemCount.ToString() + ".vcf";

                                        Domino.NotesDocument contactsNotesDocumentLotus = contactsNotesViewEntryLotus.Document;

                                        MapiContact contacts2 = new MapiContact();

                                        try
                                        {
                                            Domino.NotesItem contactsNotesItem1Lotus = contactsNotesDocumentLotus.GetFirstItem("FirstName");
                                            if (contactsNotesItem1Lotus != null && contactsNotesItem1Lotus.Text != null)
                                                contacts2.NameInfo.GivenName = contactsNotesItem1Lotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactsNotesItem2Lotus = contactsNotesDocumentLotus.GetFirstItem("LastName");
                                            if (contactsNotesItem2Lotus != null && contactsNotesItem2Lotus.Text != null)
                                                contacts2.NameInfo.Surname = contactsNotesItem2Lotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem clotus1 = contactsNotesDocumentLotus.GetFirstItem("FullName");
                                            // The display name comes from FullName. Without it,
                                            // the given name and surname are joined with one
                                            // space, so "A" and "B" give "A B", and either one
                                            // alone is used as is.
                                            if (clotus1 != null && clotus1.Text != null)
                                                contacts2.NameInfo.DisplayName = clotus1.Text;
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(contacts2.NameInfo.GivenName))
                                                    contacts2.NameInfo.DisplayName = contacts2.NameInfo.GivenName;
                                                if (!string.IsNullOrEmpty(contacts2.NameInfo.Surname))
                                                {
                                                    if (!string.IsNullOrEmpty(contacts2.NameInfo.DisplayName))
                                                        contacts2.NameInfo.DisplayName = contacts2.NameInfo.DisplayName + " ";
                                                    contacts2.NameInfo.DisplayName = contacts2.NameInfo.DisplayName + contacts2.NameInfo.Surname;
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem clotus2 = contactsNotesDocumentLotus.GetFirstItem("CellPhoneNumber");

                                            if (clotus2 != null && clotus2.Text != null)
                                                contacts2.Telephones.MobileTelephoneNumber = clotus2.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("location");
                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.City = citemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("InternetAddress");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ElectronicAddresses.Email1 = citemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("JobTitle");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ProfessionalInfo.Title = citemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("Department");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ProfessionalInfo.DepartmentName = citemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("CompanyName");
                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ProfessionalInfo.CompanyName = citemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("Country");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.Country = citemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeZIP");
                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.PostalCode = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("State");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.StateOrProvince = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeStreetAddress");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.Street = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeCity");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.WorkAddress.Address = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeFAX");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ElectronicAddresses.BusinessFax.FaxNumber = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficePhoneNumber");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.Telephones.BusinessTelephoneNumber = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("Department");
                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ProfessionalInfo.DepartmentName = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homecity");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.HomeAddress.City = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homecountry");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.HomeAddress.Country = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homezip");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.HomeAddress.PostalCode = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homestate");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.HomeAddress.StateOrProvince = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homestreetaddress");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PhysicalAddresses.HomeAddress.Street = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homefax");
                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.ElectronicAddresses.HomeFax.FaxNumber = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("homephonenumber");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.Telephones.HomeTelephoneNumber = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem citemLotus = contactsNotesDocumentLotus.GetFirstItem("WebSite");

                                            if (citemLotus != null && citemLotus.Text != null)
                                                contacts2.PersonalInfo.PersonalHomePage = citemLotus.Text.Trim();
                                        }
                                        catch { }
                                        // The vCard is saved and then read back as UTF-8. The
                                        // listed values are what survived that round trip, and a
                                        // field the vCard did not keep shows as "-".
                                        try
                                        {
                                            //Save the contact in VCard format.
                                            try { contacts2.Save(fileName, Aspose.Email.Mapi.ContactSaveFormat.VCard); }
                                            catch { }
                                            if (System.IO.File.Exists(fileName))
                                            {
                                                ContactsClass obj = new ContactsClass();


                                                itemCount++;
                                                //Load the MapiContact object from VCF file
                                                Aspose.Email.Mapi.MapiContact miContact = Aspose.Email.Mapi.MapiContact.FromVCard(fileName, System.Text.Encoding.UTF8);


                                                string fullname = miContact.NameInfo.DisplayName;

                                                string company = miContact.ProfessionalInfo.CompanyName;

                                                string email = string.Empty;

                                                string email1 = string.Empty;

                                                string email2 = string.Empty;

                                                string email3 = string.Empty;

                                                // Each address is read in its own try, so a missing
                                                // entry does not stop the others. Convert.ToString
                                                // of a null string returns null, which the lines
                                                // below turn into empty.
                                                try { email1 = System.Convert.ToString(miContact.ElectronicAddresses.Email1.EmailAddress); }
                                                catch { }

                                                try { email2 = System.Convert.ToString(miContact.ElectronicAddresses.Email2.EmailAddress); }
                                                catch { }

                                                try { email3 = System.Convert.ToString(miContact.ElectronicAddresses.Email3.EmailAddress); }
                                                catch { }

                                                if (email1 == null) email1 = string.Empty;
                                                if (email2 == null) email2 = string.Empty;
                                                if (email3 == null) email3 = string.Empty;

                                                // The branches below join the non-empty addresses in
                                                // order with " ; ". With only the first and third
                                                // set the result is "first ; third"; with none it is
                                                // empty.
                                                if (
                                                    email1 != string.Empty && email2 != string.Empty && email3 != string.Empty
                                                    )
                                                {
                                                    string[] stringsemail = { System.Convert.ToString(miContact.ElectronicAddresses.Email1.EmailAddress), " ; ",
                                                    System.Convert.ToString(miContact.ElectronicAddresses.Email2.EmailAddress), " ; ",
                                                    System.Convert.ToString(miContact.ElectronicAddresses.Email3.EmailAddress),
                                                    };

                                                    email = string.Concat(stringsemail);
                                                }

                                                else if (
                                                    email1 != string.Empty && email2 != string.Empty && email3 == string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email1.EmailAddress) + " ; " + System.Convert.ToString(miContact.ElectronicAddresses.Email2.EmailAddress);

                                                else if (
                                                    email1 != string.Empty && email2 == string.Empty && email3 != string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email1.EmailAddress) + " ; " + System.Convert.ToString(miContact.ElectronicAddresses.Email3.EmailAddress);
                                                else if (
                                                    email1 == string.Empty && email2 != string.Empty && email3 != string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email2.EmailAddress) + " ; " + System.Convert.ToString(miContact.ElectronicAddresses.Email3.EmailAddress);
                                                else if (
                                                    email1 != string.Empty && email2 == string.Empty && email3 == string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email1.EmailAddress);
                                                else if (
                                                    email1 == string.Empty && email2 != string.Empty && email3 == string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email2.EmailAddress);
                                                else if (
                                                    email1 == string.Empty && email2 == string.Empty && email3 != string.Empty
                                                    )
                                                    email = System.Convert.ToString(miContact.ElectronicAddresses.Email3.EmailAddress);
                                                else if (
                                                    email1 == string.Empty && email2 == string.Empty && email3 == string.Empty
                                                    )
                                                    email = string.Empty;


                                                string jobTitle = string.Empty;

                                                string webPageAddress = string.Empty;

                                                string businessAddress = string.Empty;

                                                string businessPhoneNo = string.Empty;

                                                string business2PhoneNo = string.Empty;
                                                try { jobTitle = miContact.ProfessionalInfo.Title; }
                                                catch { }
                                                try { webPageAddress = miContact.PersonalInfo.PersonalHomePage; }
                                                catch { }
                                                try { businessAddress = miContact.PhysicalAddresses.WorkAddress.Address; }
                                                catch { }
                                                try { businessPhoneNo = System.Convert.ToString(miContact.Telephones.BusinessTelephoneNumber); }
                                                catch { }

                                                try { business2PhoneNo = System.Convert.ToString(miContact.Telephones.Business2TelephoneNumber); }
                                                catch { }

                                                string businessPhones = string.Empty;
                                                if (businessPhoneNo == null) businessPhoneNo = string.Empty;
                                                if (business2PhoneNo == null) business2PhoneNo = string.Empty;
                                                // Two business numbers are joined with the separator
                                                // from the string pool, and a single number is used
                                                // without it.
                                                if (businessPhoneNo != string.Empty && business2PhoneNo != string.Empty)
                                                    businessPhones = businessPhoneNo + StringPool.DecodeString(25351) + business2PhoneNo;
                                                else if (businessPhoneNo == string.Empty && business2PhoneNo != string.Empty)
                                                    businessPhones = business2PhoneNo;
                                                if (businessPhoneNo != string.Empty && business2PhoneNo == string.Empty)
                                                    businessPhones = businessPhoneNo;

                                                string homePhoneNo = string.Empty;
                                                string home2PhoneNo = string.Empty;

                                                try { homePhoneNo = System.Convert.ToString(miContact.Telephones.HomeTelephoneNumber); }
                                                catch { }
                                                try { home2PhoneNo = System.Convert.ToString(miContact.Telephones.Home2TelephoneNumber); }
                                                catch { }

                                                if (homePhoneNo == null) homePhoneNo = string.Empty;
                                                if (home2PhoneNo == null) home2PhoneNo = string.Empty;
                                                string homePhones = string.Empty;
                                                // Home numbers follow the same rule: both are joined
                                                // with the pooled separator, and one alone is used
                                                // as is.
                                                if (homePhoneNo != string.Empty && home2PhoneNo != string.Empty)
                                                    homePhones = homePhoneNo + StringPool.DecodeString(25351) + home2PhoneNo;
                                                else if (homePhoneNo != string.Empty && home2PhoneNo == string.Empty)
                                                    homePhones = homePhoneNo;
                                                else if (homePhoneNo == string.Empty && home2PhoneNo != string.Empty)
                                                    homePhones = home2PhoneNo;
                                                string businessFaxNo = string.Empty;
                                                string mobilePhoneNo = string.Empty;
                                                string homeAddress = string.Empty;

                                                try { businessFaxNo = System.Convert.ToString(miContact.ElectronicAddresses.BusinessFax.FaxNumber); }
                                                catch { }
                                                try { mobilePhoneNo = System.Convert.ToString(miContact.Telephones.MobileTelephoneNumber); }
                                                catch { }
                                                try { homeAddress = System.Convert.ToString(miContact.PhysicalAddresses.HomeAddress.Address); }
                                                catch { }
                                                // Blank or whitespace-only values are shown as "-",
                                                // so these grid cells are not left empty. Only the
                                                // full name and company are trimmed when assigned
                                                // below.
                                                if (fullname == null || fullname.Trim() == string.Empty)
                                                    fullname = "-";
                                                if (company == null || company.Trim() == string.Empty)
                                                    company = "-";
                                                if (email == null || email.Trim() == string.Empty)
                                                    email = "-";
                                                if (jobTitle == null || jobTitle.Trim() == string.Empty)
                                                    jobTitle = "-";
                                                if (email == null || email.Trim() == string.Empty)
                                                    email = "-";
                                                if (webPageAddress == null || webPageAddress.Trim() == string.Empty)
                                                    webPageAddress = "-";
                                                if (businessAddress == null || businessAddress.Trim() == string.Empty)
                                                    businessAddress = "-";
                                                if (businessAddress == null || businessAddress.Trim() == string.Empty)
                                                    businessAddress = "-";
                                                if (businessPhones == null || businessPhones.Trim() == string.Empty)
                                                    businessPhones = "-";
                                                if (webPageAddress == null || webPageAddress.Trim() == string.Empty)
                                                    webPageAddress = "-";
                                                if (homePhones == null || homePhones.Trim() == string.Empty)
                                                    homePhones = "-";
                                                if (businessFaxNo == null || businessFaxNo.Trim() == string.Empty)
                                                    businessFaxNo = "-";
                                                if (mobilePhoneNo == null || mobilePhoneNo.Trim() == string.Empty)
                                                    mobilePhoneNo = "-";
                                                if (homeAddress == null || homeAddress.Trim() == string.Empty)
                                                    homeAddress = "-";

                                                obj.SNo = itemCount.ToString();
                                                obj.FullName = fullname.Trim();
                                                obj.Company = company.Trim();
                                                obj.Email = email;
                                                obj.JobTitle = jobTitle;
                                                obj.WebPageAddress = webPageAddress;
                                                obj.BusinessAddress = businessAddress;
                                                obj.BusinessPhoneNo = businessPhones;
                                                obj.HomePhoneNo = homePhones;
                                                obj.BusinessFaxNo = businessFaxNo;
                                                obj.BusinessFaxNo = businessFaxNo;
                                                obj.MobilePhoneNo = mobilePhoneNo;
                                                obj.HomeAddress = homeAddress;

                                                UpdateContactsView(obj, itemCount);


                                                itemFilePaths.Add(fileName);
                                                itemSerials.Add(itemCount);

                                                if (isPopulated == false)
                                                {
                                                    PreviewGridRow(0, 0, 0);
                                                    isPopulated = true;
                                                }

                                            }
                                        }
                                        catch { }
                                    }
                                    catch { }

                                    try { contactsNotesViewEntryLotus = contactsDominoViewNavigatorLotus.GetNextDocument(contactsNotesViewEntryLotus); }
                                    catch { }
                                }
                                if (contactsDominoViewNavigatorLotus != null)
                                    contactsDominoViewNavigatorLotus = null;
                                if (contactsDominoViewLotus != null)
                                {
                                    contactsDominoViewLotus.Clear();
                                    contactsDominoViewLotus = null;
                                }
                            }
                        }
                        catch { }

                    }

                    catch { }

                    #endregion Contacts
                }
                else
                {
                    #region Inbox
                    // Any view not matched above is read as mail.
                    try
                    {
                        string path01 = System.IO.Path.GetTempPath();

                        path01 += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(path01) == false)
                            {
                                System.IO.DirectoryInfo p1 = System.IO.Directory.CreateDirectory(path01);
                            }
                            else
                            {
                                System.IO.Directory.Delete(path01, true);

                                System.IO.DirectoryInfo p1 = System.IO.Directory.CreateDirectory(path01);
                            }
                        }
                        catch { }

                        string path1 = path01;

                        path1 += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(path1) == false)
                            {
                                System.IO.DirectoryInfo p11 = System.IO.Directory.CreateDirectory(path1);
                            }
                            else
                            {
                                System.IO.Directory.Delete(path1, true);
                                System.IO.Directory.CreateDirectory(path1);
                            }
                        }
                        catch { }

                        try
                        {
                            var dominoView = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator dominoViewNavigator = dominoView.CreateViewNav(0);

                            Domino.NotesViewEntry notesViewEntry = dominoViewNavigator.GetFirstDocument();

                            if (notesViewEntry != null && notesViewEntry.Document.Size != 0)
                            {
                                while (notesViewEntry != null)
                                {
                                    if (cancelRequested == true) break;

                                    try
                                    {
                                        // The first saved message is 0.eml and is listed as serial
                                        // 1.
                                        fileName = path01 + "\\" + itemCount.ToString() + ".eml";

                                        Domino.NotesDocument notesDocument = notesViewEntry.Document;

                                        string field0 = string.Empty;
                                        string field1 = string.Empty;
                                        string field2 = string.Empty;
                                        string field3 = string.Empty;
                                        string field4 = string.Empty;
                                        string field5 = string.Empty;
                                        string field6 = string.Empty;
                                        string field7 = string.Empty;

                                        try
                                        {
                                            Domino.NotesItem notesItem0 = notesDocument.GetFirstItem("Subject");
                                            if (notesItem0.Text != null)
                                                field0 = ((String)notesItem0.Text.ToString().Trim());
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem notesItem1 = notesDocument.GetFirstItem("SendTo");
                                            if (notesItem1.Text != null)
                                                field1 = notesItem1.Text.ToString().Trim();

                                            // When the SendTo text begins with the pooled marker
                                            // string, the recipients are read again from an
                                            // alternative item. If that text still begins with the
                                            // marker, they are read from a second one.
                                            if (field1.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    notesItem1 = notesDocument.GetFirstItem(StringPool.DecodeString(17501));
                                                    if (notesItem1.Text != null)
                                                        field1 = notesItem1.Text.ToString().Trim();
                                                }
                                                catch { }

                                                if (field1.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                                {
                                                    try
                                                    {
                                                        notesItem1 = notesDocument.GetFirstItem(StringPool.DecodeString(17522));
                                                        if (notesItem1.Text != null)
                                                            field1 = notesItem1.Text.ToString().Trim();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem notesItem2 = notesDocument.GetFirstItem("CopyTo");
                                            if (notesItem2.Text != null)
                                                field2 = notesItem2.Text.ToString().Trim();

                                            // CC has one alternative item when its text begins
                                            // with the marker.
                                            if (field2.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    notesItem2 = notesDocument.GetFirstItem(StringPool.DecodeString(17570));
                                                    if (notesItem2.Text != null)
                                                        field2 = notesItem2.Text.ToString().Trim();
                                                }
                                                catch { }
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem notesItem22 = notesDocument.GetFirstItem("BlindCopyTo");
                                            if (notesItem22.Text != null)
                                                field6 = notesItem22.Text.ToString().Trim();

                                            // BCC has one alternative item when its text begins
                                            // with the marker.
                                            if (field6.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    notesItem22 = notesDocument.GetFirstItem(StringPool.DecodeString(17614));
                                                    if (notesItem22.Text != null)
                                                        field6 = notesItem22.Text.ToString().Trim();
                                                }
                                                catch { }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem notesItem3 = notesDocument.GetFirstItem("From");
                                            if (notesItem3.Text != null)
                                                field3 = ((String)notesItem3.Text.ToString().Trim());

                                            // From uses two alternative items in turn, as SendTo
                                            // does.
                                            if (field3.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    notesItem3 = notesDocument.GetFirstItem(StringPool.DecodeString(17654));
                                                    if (notesItem3.Text != null)
                                                        field3 = notesItem3.Text.ToString().Trim();
                                                }
                                                catch { }

                                                if (field3.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                                {
                                                    try
                                                    {
                                                        notesItem3 = notesDocument.GetFirstItem(StringPool.DecodeString(17522));
                                                        if (notesItem3.Text != null)
                                                            field3 = notesItem3.Text.ToString().Trim();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem notesItem4 = notesDocument.GetFirstItem("Sender");
                                            if (notesItem4 != null && notesItem4.Text != null)
                                                field5 = notesItem4.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem notesItem5 = notesDocument.GetFirstItem("Body");
                                            if (notesItem5.Text != null)
                                                field4 = ((String)notesItem5.Text.ToString().Trim());
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem notesItem7 = notesDocument.GetFirstItem("PostedDate");
                                            if (notesItem7 != null && notesItem7.Text != null)
                                                field7 = notesItem7.Text;
                                        }
                                        catch { }


                                        // This holds every item of the document, and only those of
                                        // type ATTACHMENT are used below.
                                        Array notesItems = (Array)notesDocument.Items;

                                        MailMessage mailMessage = new MailMessage();

                                        // Each header is set in its own try, so a value the
                                        // library rejects leaves the others in place. Absent items
                                        // arrive here as empty strings.
                                        try { mailMessage.From = field3; } catch { }
                                        try { mailMessage.To = field1; } catch { }
                                        try { mailMessage.CC = field2; } catch { }
                                        try { mailMessage.Bcc = field6; } catch { }
                                        try { mailMessage.Sender = field5; } catch { }
                                        try { mailMessage.Subject = field0; } catch { }
                                        try { mailMessage.Body = field4; } catch { }
                                        // An empty or unparsable PostedDate throws and leaves the
                                        // message date at its default.
                                        try { mailMessage.Date = System.Convert.ToDateTime(field7); } catch { }

                                        foreach (Domino.NotesItem item in notesItems)
                                        {
                                            try
                                            {
                                                if (item.type == Domino.IT_TYPE.ATTACHMENT)
                                                {
                                                    string fieldVal41 = ((object[])item.Values)[0].ToString();
                                                    // The first entry of the item's Values is used as
                                                    // the attachment's file name.
                                                    string tempPath1 = System.IO.Path.GetFullPath(path1 + "\\" + fieldVal41);
                                                    string tempBase1 = System.IO.Path.GetFullPath(path1).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                                                    // A resolved path must stay inside the temp
                                                    // subfolder. The trailing separator on the base
                                                    // stops a sibling such as "temp2" from passing as
                                                    // "temp". An attachment named "..\x.txt" resolves to
                                                    // PstPathTask\x.txt and is skipped.
                                                    if (!tempPath1.StartsWith(tempBase1, StringComparison.OrdinalIgnoreCase))
                                                        continue;

                                                    // Create the file.
                                                    if (!System.IO.File.Exists(tempPath1))
                                                    {
                                                        // An existing file with the same name is reused.
                                                        // Messages in one run that carry attachments with
                                                        // the same name therefore point at one file in the
                                                        // temp subfolder.
                                                        using (System.IO.FileStream fsGeneratePath1 =
                                                            new System.IO.FileStream(tempPath1, System.IO.FileMode.OpenOrCreate
                                                            , System.IO.FileAccess.Write))
                                                        {
                                                            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fsGeneratePath1))
                                                            {
                                                                sw.Write("only test file");
                                                                sw.Close();
                                                            }
                                                        }
                                                    }

                                                    if (System.IO.File.Exists(tempPath1))
                                                        mailMessage.Attachments.Add(new Attachment(tempPath1));
                                                }
                                            }
                                            catch { }
                                        }

                                        // If saving fails, no file exists, the check below skips
                                        // the document, and itemCount does not advance.
                                        try { mailMessage.Save(fileName); }
                                        catch { }

                                        // The EML is reloaded and converted to MAPI to count its
                                        // attachments for the Att column.
                                        if (System.IO.File.Exists(fileName))
                                        {
                                            //Importing the EML format to MailMessage instance
                                            objMailMessage = MailMessage.Load(fileName);

                                            //Converting MailMessage instance to MapMessage instance
                                            objMapiMessage =
                                            MapiMessage.FromMailMessage(objMailMessage
                                            , MapiConversionOptions.UnicodeFormat);

                                            string str0 = "No";

                                            // One attachment or more shows as "Yes".
                                            if (objMapiMessage.Attachments.Count >= 1)
                                                str0 = "Yes";
                                            itemCount++;

                                            string strSubject = objMapiMessage.Subject;
                                            // Only an empty subject becomes "-"; a null one is
                                            // passed on as is.
                                            if (strSubject == string.Empty)
                                                strSubject = "-";
                                            InBoxClass obj = new InBoxClass
                                            {
                                                Att = str0,
                                                Serial = itemCount.ToString(),
                                                Subject = strSubject
                                            };
                                            UpdateInboxView(obj, itemCount);


                                            itemFilePaths.Add(fileName);

                                            itemSerials.Add(itemCount);

                                            if (isPopulated == false)
                                            {
                                                PreviewGridRow(0, 0, 0);
                                                isPopulated = true;
                                            }
                                        }
                                    }
                                    catch { }

                                    try { notesViewEntry = dominoViewNavigator.GetNextDocument(notesViewEntry); }
                                    catch { }
                                }
                                if (dominoViewNavigator != null)
                                    dominoViewNavigator = null;
                                if (dominoView != null)
                                {
                                    dominoView.Clear();
                                    dominoView = null;
                                }
                            }
                        }
                        catch { }

                    }

                    catch { }
                    #endregion Inbox
                }

                // The database reference is dropped after every branch, so another export needs
                // dbLOTUS assigned again first.
                if (dbLOTUS != null) dbLOTUS = null;
                // The normal path and the outer catch end with the same two calls, so the loading
                // state is closed either way.
                HideLoadingIndicators();
                UpdateTasksView(null, -1);
            }
            catch { HideLoadingIndicators(); UpdateTasksView(null, -1); }
        }
    }
}
