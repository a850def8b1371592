/*
 * Turns the Notes view chosen in the wizard into preview rows and, for calendar, contact and mail
 * views, into files that later steps can reach through itemFilePaths. Before any row it calls
 * UpdateTasksView(null, 0). It then reads dbLOTUS, selectedNodeTag, selectedImageIndex and
 * cancelRequested, and fills the shared tasks, itemFilePaths and itemSerials. For each row it
 * calls one of UpdateCalendarView, UpdateContactsView or UpdateInboxView, and it calls
 * PreviewGridRow once after the first row. At the end, whether it succeeds or fails, it calls
 * HideLoadingIndicators and then UpdateTasksView(null, -1). It also drops its reference to
 * dbLOTUS, so the database must be assigned again before the next call.
 */
using System;
using Aspose.Email;
using Aspose.Email.Mapi;
using EmbeddedResources;

namespace QuadeRio
{
    public partial class Wizard : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lists every document of the view named by selectedNodeTag in dbLOTUS in a preview grid.
        /// Calendar, contact and mail documents are first saved as files under the temp folder; task
        /// documents are only collected into tasks, with a .vcal name recorded. The branch is picked by
        /// selectedImageIndex first and then by the view name: tasks, calendar, contacts, and
        /// otherwise mail. Errors are swallowed at each level, so a failing document or view gives
        /// fewer rows, not an exception.
        /// </summary>
        private void ExportLotusNotes()
        {
            // This outer try catches anything thrown outside the per-branch tries. For example, a
            // null selectedNodeTag fails at ToLower in the branch tests. The catch below still
            // hides the loading indicators and calls UpdateTasksView(null, -1), so the form always
            // leaves its loading state.
            try
            {
                // Of the three shared lists, only tasks is reset here. This method only appends to
                // itemFilePaths and itemSerials, so whatever they hold on entry is kept ahead of
                // the new entries.
                tasks.Clear();
                // Both flags are reset before any branch runs. This method never changes them
                // again, so they keep these values after it returns.
                isExporting = false;

                iTotalCalendars = 0;
                MapiMessage objMapiMessage;
                MailMessage objMailMessage;
                // itemCount is local and restarts at zero on each call. It serves two purposes:
                // its value before the increment names the file, and its value after the increment
                // is the serial shown in the grid. In the calendar, contact and mail branches it
                // rises only once a saved file exists, so a document that fails before that point
                // leaves its file name free for the next document.
                int itemCount = 0;
                string fileName = string.Empty;
                // This flag makes PreviewGridRow(0, 0, 0) run exactly once per call, right after
                // the first row is added. If no row is ever added, it never runs.
                bool isPopulated = false;

                // The argument 0 here is paired with the call that passes -1 at the end of the
                // method; the catch also makes the -1 call. Rows are only added between these two
                // calls.
                UpdateTasksView(null, 0);

                // The branch is chosen by the image index first and the view name second. For
                // example, a node with image index 3 whose tag ends in "Calendar" goes to the
                // calendar branch, because the calendar test comes before the contacts test. Index
                // 18 always selects tasks, whatever the name is.
                if (selectedImageIndex == 18)
                {
                    #region Task

                    try
                    {

                        // Path.GetTempPath returns a path that already ends in a separator.
                        // Appending "\\PstPathTask" therefore gives a doubled separator, which the
                        // Windows file APIs accept. All four branches use this same folder.
                        string pathTaskLotus = System.IO.Path.GetTempPath();

                        pathTaskLotus += "\\PstPathTask";

                        try
                        {
                            // If the folder already exists, it is deleted recursively and then
                            // created again, so files from an earlier run cannot be mistaken for
                            // this run's output. If the delete fails, for example because a file
                            // is locked, the catch leaves the folder as it was, old files
                            // included.
                            if (System.IO.Directory.Exists(pathTaskLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathTaskLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathTaskLotus, true);

                                System.IO.Directory.CreateDirectory(pathTaskLotus);
                            }
                        }
                        catch { }

                        string pathTaskTempLotus = pathTaskLotus;

                        // The temp subfolder sits inside the folder that was just recreated. After
                        // a successful delete above, it no longer exists, so the create branch
                        // below is the one that runs.
                        pathTaskTempLotus += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(pathTaskTempLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathTaskTempLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathTaskTempLotus, true);

                                System.IO.Directory.CreateDirectory(pathTaskTempLotus);
                            }
                        }
                        catch { }

                        try
                        {
                            // The view is looked up by the trimmed tag. If the lookup, the
                            // navigator creation or the first read throws, for example because
                            // dbLOTUS is null, the catch at the end of this block ends the branch
                            // with no rows.
                            var taskDominoViewLotus = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator taskDominoViewNavigatorLotus = taskDominoViewLotus.CreateViewNav(0);

                            Domino.NotesViewEntry taskNotesViewEntryLotus = taskDominoViewNavigatorLotus.GetFirstDocument();

                            // Only the first document's size is checked. If that document has size
                            // 0, the whole view is skipped. Later documents are processed whatever
                            // their size.
                            if (taskNotesViewEntryLotus != null && taskNotesViewEntryLotus.Document.Size != 0)
                            {
                                while (taskNotesViewEntryLotus != null)
                                {
                                    // Cancellation is checked once before each document. Breaking
                                    // out keeps the rows already added and still reaches the
                                    // cleanup after the loop.
                                    if (cancelRequested == true) break;

                                    try
                                    {

                                        // The name is built with itemCount before it is
                                        // incremented, so names start at zero and listed serials
                                        // start at one. The first task is recorded under the name
                                        // 0.vcal (no file is written) and shown as serial 1.
                                        fileName = pathTaskLotus + "\\" + itemCount.ToString() + ".vcal";

                                        // From here on, a failure inside the per-document try
                                        // skips the rest of that document. The loop still moves on
                                        // to the next entry.
                                        Domino.NotesDocument taskNotesDocumentLotus = taskNotesViewEntryLotus.Document;

                                        string subjectLotus = string.Empty;

                                        string taskDueDateTextLotus = string.Empty;

                                        string taskDateCompTextLotus = string.Empty;

                                        string bodyLotus = string.Empty;
                                        try
                                        {
                                            // The item is used without a null check. If no item is
                                            // found, reading Text throws, and the catch leaves
                                            // subjectLotus empty. The same pattern applies to Body
                                            // below.
                                            Domino.NotesItem subjectItemLotus = taskNotesDocumentLotus.GetFirstItem("Subject");
                                            if (subjectItemLotus.Text != null)
                                                subjectLotus = subjectItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem dueDateItemLotus = taskNotesDocumentLotus.GetFirstItem("TaskDueDate");

                                            if (dueDateItemLotus != null && dueDateItemLotus.Text != null)
                                                taskDueDateTextLotus = dueDateItemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem dateCompItemLotus = taskNotesDocumentLotus.GetFirstItem("TaskDateComp");

                                            if (dateCompItemLotus != null && dateCompItemLotus.Text != null)
                                                taskDateCompTextLotus = dateCompItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem bodyItemLotus = taskNotesDocumentLotus.GetFirstItem("Body");

                                            if (bodyItemLotus.Text != null)
                                                bodyLotus = bodyItemLotus.Text.Trim();
                                        }
                                        catch { }

                                        // These defaults remain whenever parsing fails.
                                        // Convert.ToDateTime throws on an empty string, so a task
                                        // without a TaskDueDate item keeps DateTime.MinValue as
                                        // its start date.
                                        System.DateTime startDateLotus = System.DateTime.MinValue;
                                        System.DateTime dueDateLotus = System.DateTime.MinValue;

                                        try
                                        {
                                            // The start date is parsed from the TaskDueDate text
                                            // using the current culture. The parse below fills the
                                            // due date from TaskDateComp.
                                            startDateLotus = System.Convert.ToDateTime(taskDueDateTextLotus);
                                        }
                                        catch { }
                                        try
                                        {
                                            dueDateLotus = System.Convert.ToDateTime(taskDateCompTextLotus);
                                        }
                                        catch { }

                                        // The MapiTask takes subject, body, start and due in that
                                        // order. Its StartDate and DueDate are what the grid row
                                        // shows below.
                                        MapiTask objMapiTaskLotus = new MapiTask(
                                            subjectLotus,
                                            bodyLotus,
                                            startDateLotus,
                                            dueDateLotus
                                            );

                                        // The task is added to tasks in its own try, before the
                                        // row is built. A failure while building the row therefore
                                        // does not remove a task that was already collected.
                                        try { tasks.Add(objMapiTaskLotus); }
                                        catch { }

                                        try
                                        {
                                            // The increment happens before the row is built, so
                                            // the first task gets serial 1. A task reaches this
                                            // point even when all of its items were empty.
                                            itemCount++;

                                            // Task rows reuse the calendar row type. SenderName
                                            // and Subject both carry the task subject, and the
                                            // dates are formatted with DateTime.ToString in the
                                            // current culture.
                                            CalendarClass calendarRow = new CalendarClass
                                            {
                                                SenderName = objMapiTaskLotus.Subject,
                                                Serial = itemCount.ToString(),
                                                Subject = objMapiTaskLotus.Subject,
                                                StartingDate = objMapiTaskLotus.StartDate.ToString(),
                                                EndingDate = objMapiTaskLotus.DueDate.ToString()
                                            };
                                            UpdateCalendarView(calendarRow, itemCount);


                                            // itemFilePaths and itemSerials are appended together,
                                            // so the same position in both lists pairs a file with
                                            // its serial.
                                            itemFilePaths.Add(fileName);

                                            // The serial stored here is the same number shown in
                                            // the row, so later lookups by serial match what the
                                            // user sees.
                                            itemSerials.Add(itemCount);

                                            if (isPopulated == false)
                                            {
                                                PreviewGridRow(0, 0, 0);
                                                isPopulated = true;
                                            }

                                        }
                                        catch { }
                                    }
                                    catch { }

                                    // The navigator moves from the current entry to the next one
                                    // and returns null after the last document, which ends the
                                    // loop.
                                    try { taskNotesViewEntryLotus = taskDominoViewNavigatorLotus.GetNextDocument(taskNotesViewEntryLotus); }
                                    catch { }
                                }
                                // This cleanup only runs when the first-document check passed. The
                                // navigator reference is dropped, and the view is cleared before
                                // its reference is dropped.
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

                    try
                    {
                        string pathCalendarLotus = System.IO.Path.GetTempPath();

                        // Calendar files go into the same PstPathTask folder that the other
                        // branches recreate. Entering this branch therefore first deletes any
                        // files another branch wrote there.
                        pathCalendarLotus += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(pathCalendarLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathCalendarLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathCalendarLotus, true);

                                System.IO.Directory.CreateDirectory(pathCalendarLotus);
                            }
                        }
                        catch { }

                        string pathCalendarTempLotus = pathCalendarLotus;

                        pathCalendarTempLotus += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(pathCalendarTempLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathCalendarTempLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathCalendarTempLotus, true);
                                System.IO.Directory.CreateDirectory(pathCalendarTempLotus);
                            }
                        }
                        catch { }

                        try
                        {
                            var dominoViewLotus = dbLOTUS.GetView(selectedNodeTag.Trim());

                            Domino.NotesViewNavigator dominoViewNavigatorLotus = dominoViewLotus.CreateViewNav(0);

                            Domino.NotesViewEntry notesViewEntryLotus = dominoViewNavigatorLotus.GetFirstDocument();

                            // As in the task branch, an empty first document skips the view
                            // entirely.
                            if (notesViewEntryLotus != null && notesViewEntryLotus.Document.Size != 0)
                            {
                                while (notesViewEntryLotus != null)
                                {
                                    if (cancelRequested == true) break;

                                    try
                                    {
                                        // The .ics name uses the count of rows so far. A document
                                        // that fails before its row is added does not raise
                                        // itemCount, so the next document is saved under the same
                                        // name and overwrites any file left behind.
                                        fileName = pathCalendarLotus + "\\" + itemCount.ToString() + ".ics";

                                        Domino.NotesDocument notesDocumentLotus = notesViewEntryLotus.Document;

                                        string subjectLotus = string.Empty;

                                        string startTextLotus = string.Empty;

                                        string endTextLotus = string.Empty;

                                        string bodyLotus = string.Empty;

                                        string locationLotus = string.Empty;
                                        try
                                        {
                                            Domino.NotesItem subjectItemLotus = notesDocumentLotus.GetFirstItem("Subject");
                                            if (subjectItemLotus.Text != null)
                                                subjectLotus = subjectItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            // The start text is read from StartDateTime. Only the
                                            // part before the first ';' is kept, so "A;B" becomes
                                            // "A". This leaves a single value for
                                            // Convert.ToDateTime below.
                                            Domino.NotesItem startItemLotus = notesDocumentLotus.GetFirstItem("StartDateTime");
                                            if (startItemLotus != null && startItemLotus.Text != null)
                                            {
                                                startTextLotus = startItemLotus.Text;

                                                int i = startTextLotus.IndexOf(';');
                                                if (i != -1)
                                                    startTextLotus = startTextLotus.Remove(i);
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            // The end text is trimmed at the first ';' in the same
                                            // way, so start and end each contribute one value to
                                            // the appointment.
                                            Domino.NotesItem endItemLotus = notesDocumentLotus.GetFirstItem("EndDateTime");
                                            if (endItemLotus != null && endItemLotus.Text != null)
                                            {
                                                endTextLotus = endItemLotus.Text;

                                                int i = endTextLotus.IndexOf(';');
                                                if (i != -1)
                                                    endTextLotus = endTextLotus.Remove(i);
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            // The location is read from an item named in lower
                                            // case. Without a null check on the item, a failed
                                            // lookup leaves the location empty through the catch.
                                            Domino.NotesItem locationItemLotus = notesDocumentLotus.GetFirstItem("location");
                                            if (locationItemLotus.Text != null)
                                                locationLotus = locationItemLotus.Text.Trim();
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem bodyItemLotus = notesDocumentLotus.GetFirstItem("Body");
                                            if (bodyItemLotus.Text != null)
                                                bodyLotus = bodyItemLotus.Text.Trim();
                                        }
                                        catch { }

                                        // The attendee list is always empty. It is only passed so
                                        // the appointment constructor receives a collection.
                                        MailAddressCollection attendeesLotus = new MailAddressCollection();


                                        // The constructor takes the location first, then the
                                        // parsed start and end, with null in the fourth position.
                                        // Convert.ToDateTime throws on an empty start or end,
                                        // which jumps to the per-document catch: no file is
                                        // written and no row is added for that document.
                                        Aspose.Email.Calendar.Appointment objAppointmentLotus
                                            = new Aspose.Email.Calendar.Appointment(
                                                locationLotus,
                                                System.Convert.ToDateTime(startTextLotus),
                                                System.Convert.ToDateTime(endTextLotus),
                                                null,
                                                attendeesLotus
                                            );
                                        // Summary and description are set in separate tries, so a
                                        // rejected value for one does not stop the other or the
                                        // save.
                                        try { objAppointmentLotus.Summary = subjectLotus; } catch { }

                                        try { objAppointmentLotus.Description = bodyLotus; } catch { }

                                        // A failed save is caught here. The File.Exists check
                                        // below then decides whether the document gets a row.
                                        try { objAppointmentLotus.Save(fileName, Aspose.Email.Calendar.AppointmentSaveFormat.Ics); }
                                        catch { }

                                        if (System.IO.File.Exists(fileName))
                                        {


                                            // The row is built from the appointment read back from
                                            // the .ics file, not from the object built above. The
                                            // grid therefore shows what the saved file holds. If
                                            // the read throws, the per-document catch skips the
                                            // row.
                                            Aspose.Email.Calendar.Appointment objSavedAppointmentLotus
                                                = Aspose.Email.Calendar.Appointment.Load(fileName);

                                            if (objSavedAppointmentLotus != null)
                                            {
                                                itemCount++;

                                                // For calendar rows, SenderName holds the
                                                // appointment description, which is the Body text.
                                                // Subject holds the summary.
                                                CalendarClass calendarRow = new CalendarClass
                                                {
                                                    SenderName = objSavedAppointmentLotus.Description,
                                                    Serial = itemCount.ToString(),
                                                    Subject = objSavedAppointmentLotus.Summary,
                                                    StartingDate =
                                                        objSavedAppointmentLotus.StartDate.ToString(),
                                                    EndingDate = objSavedAppointmentLotus.EndDate.ToString()
                                                };
                                                UpdateCalendarView(calendarRow, itemCount);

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

                                    // The navigator advances from the current entry whether the
                                    // document produced a row or not.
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

                    try
                    {
                        string pathContactsLotus = System.IO.Path.GetTempPath();

                        pathContactsLotus += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(pathContactsLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathContactsLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathContactsLotus, true);

                                System.IO.Directory.CreateDirectory(pathContactsLotus);
                            }
                        }
                        catch { }

                        string pathContactsTempLotus = pathContactsLotus;

                        pathContactsTempLotus += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(pathContactsTempLotus) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathContactsTempLotus);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathContactsTempLotus, true);
                                System.IO.Directory.CreateDirectory(pathContactsTempLotus);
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

                                        // The .vcf name follows the same rule as the other
                                        // branches: the count of rows so far, starting at 0.vcf.
                                        fileName = pathContactsLotus + "\\" + itemCount.ToString() + ".vcf";

                                        Domino.NotesDocument contactsNotesDocumentLotus = contactsNotesViewEntryLotus.Document;

                                        // The contact is filled one item at a time, each in its
                                        // own try. A missing or unreadable item leaves only that
                                        // field unset.
                                        MapiContact contactLotus = new MapiContact();

                                        try
                                        {
                                            Domino.NotesItem firstNameItemLotus = contactsNotesDocumentLotus.GetFirstItem("FirstName");
                                            if (firstNameItemLotus != null && firstNameItemLotus.Text != null)
                                                contactLotus.NameInfo.GivenName = firstNameItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem lastNameItemLotus = contactsNotesDocumentLotus.GetFirstItem("LastName");
                                            if (lastNameItemLotus != null && lastNameItemLotus.Text != null)
                                                contactLotus.NameInfo.Surname = lastNameItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            // If FullName gives text, that becomes the display
                                            // name. Otherwise the display name is built from the
                                            // given name and surname, with a space only when both
                                            // exist: "Ana" and "Lee" give "Ana Lee", and a surname
                                            // alone gives "Lee".
                                            Domino.NotesItem fullNameItemLotus = contactsNotesDocumentLotus.GetFirstItem("FullName");
                                            if (fullNameItemLotus != null && fullNameItemLotus.Text != null)
                                                contactLotus.NameInfo.DisplayName = fullNameItemLotus.Text;
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(contactLotus.NameInfo.GivenName))
                                                    contactLotus.NameInfo.DisplayName = contactLotus.NameInfo.GivenName;
                                                if (!string.IsNullOrEmpty(contactLotus.NameInfo.Surname))
                                                {
                                                    if (!string.IsNullOrEmpty(contactLotus.NameInfo.DisplayName))
                                                        contactLotus.NameInfo.DisplayName = contactLotus.NameInfo.DisplayName + " ";
                                                    contactLotus.NameInfo.DisplayName = contactLotus.NameInfo.DisplayName + contactLotus.NameInfo.Surname;
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem cellPhoneItemLotus = contactsNotesDocumentLotus.GetFirstItem("CellPhoneNumber");

                                            if (cellPhoneItemLotus != null && cellPhoneItemLotus.Text != null)
                                                contactLotus.Telephones.MobileTelephoneNumber = cellPhoneItemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            // The item named "location" fills the work address
                                            // city.
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("location");
                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.City = contactItemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("InternetAddress");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ElectronicAddresses.Email1 = contactItemLotus.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("JobTitle");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ProfessionalInfo.Title = contactItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("Department");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ProfessionalInfo.DepartmentName = contactItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("CompanyName");
                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ProfessionalInfo.CompanyName = contactItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("Country");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.Country = contactItemLotus.Text;
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeZIP");
                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.PostalCode = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("State");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.StateOrProvince = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeStreetAddress");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.Street = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            // OfficeCity fills WorkAddress.Address, not the City
                                            // field. That Address value is what later becomes the
                                            // row's business address.
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeCity");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.WorkAddress.Address = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficeFAX");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ElectronicAddresses.BusinessFax.FaxNumber = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("OfficePhoneNumber");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.Telephones.BusinessTelephoneNumber = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            // Department is read a second time here. This trimmed
                                            // value replaces the untrimmed one set earlier.
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("Department");
                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ProfessionalInfo.DepartmentName = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homecity");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.HomeAddress.City = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homecountry");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.HomeAddress.Country = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homezip");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.HomeAddress.PostalCode = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homestate");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.HomeAddress.StateOrProvince = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homestreetaddress");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PhysicalAddresses.HomeAddress.Street = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homefax");
                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.ElectronicAddresses.HomeFax.FaxNumber = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("homephonenumber");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.Telephones.HomeTelephoneNumber = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        // WebSite is stored as the personal home page. That is
                                        // where the row's web page column reads it back from
                                        // below.
                                        try
                                        {
                                            Domino.NotesItem contactItemLotus = contactsNotesDocumentLotus.GetFirstItem("WebSite");

                                            if (contactItemLotus != null && contactItemLotus.Text != null)
                                                contactLotus.PersonalInfo.PersonalHomePage = contactItemLotus.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            //Save the contact in VCard format.
                                            try { contactLotus.Save(fileName, Aspose.Email.Mapi.ContactSaveFormat.VCard); }
                                            catch { }
                                            // A row is only added when the vCard file exists after
                                            // the save. A failed save leaves itemCount unchanged,
                                            // so the next contact reuses the file name.
                                            if (System.IO.File.Exists(fileName))
                                            {
                                                ContactsClass contactRow = new ContactsClass();


                                                // itemCount rises before the vCard is read back. If
                                                // FromVCard throws, the outer catch skips the row,
                                                // but that serial and file number stay used, so the
                                                // next contact gets the next number.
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
                                                // entry does not stop the others. A null address stays
                                                // null, which the lines below turn into empty.
                                                try { email1 = miContact.ElectronicAddresses.Email1.EmailAddress; }
                                                catch { }

                                                try { email2 = miContact.ElectronicAddresses.Email2.EmailAddress; }
                                                catch { }

                                                try { email3 = miContact.ElectronicAddresses.Email3.EmailAddress; }
                                                catch { }

                                                if (email1 == null) email1 = string.Empty;
                                                if (email2 == null) email2 = string.Empty;
                                                if (email3 == null) email3 = string.Empty;

                                                // The non-empty addresses among the three are joined
                                                // in order with " ; ". For example, Email1 "a@x" and
                                                // Email3 "c@x" with no Email2 give "a@x ; c@x". When
                                                // all three are empty, email stays empty and later
                                                // becomes "-".
                                                if (
                                                    email1 != string.Empty && email2 != string.Empty && email3 != string.Empty
                                                    )
                                                {
                                                    string[] emailParts = { miContact.ElectronicAddresses.Email1.EmailAddress, " ; ",
                                                    miContact.ElectronicAddresses.Email2.EmailAddress, " ; ",
                                                    miContact.ElectronicAddresses.Email3.EmailAddress,
                                                    };

                                                    email = string.Concat(emailParts);
                                                }

                                                else if (
                                                    email1 != string.Empty && email2 != string.Empty && email3 == string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email1.EmailAddress + " ; " + miContact.ElectronicAddresses.Email2.EmailAddress;

                                                else if (
                                                    email1 != string.Empty && email2 == string.Empty && email3 != string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email1.EmailAddress + " ; " + miContact.ElectronicAddresses.Email3.EmailAddress;
                                                else if (
                                                    email1 == string.Empty && email2 != string.Empty && email3 != string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email2.EmailAddress + " ; " + miContact.ElectronicAddresses.Email3.EmailAddress;
                                                else if (
                                                    email1 != string.Empty && email2 == string.Empty && email3 == string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email1.EmailAddress;
                                                else if (
                                                    email1 == string.Empty && email2 != string.Empty && email3 == string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email2.EmailAddress;
                                                else if (
                                                    email1 == string.Empty && email2 == string.Empty && email3 != string.Empty
                                                    )
                                                    email = miContact.ElectronicAddresses.Email3.EmailAddress;
                                                else if (
                                                    email1 == string.Empty && email2 == string.Empty && email3 == string.Empty
                                                    )
                                                    email = string.Empty;


                                                string jobTitle = string.Empty;

                                                string webPageAddress = string.Empty;

                                                string businessAddress = string.Empty;

                                                string businessPhoneNo = string.Empty;

                                                string business2PhoneNo = string.Empty;
                                                // Each field is read in its own try, so a missing
                                                // sub-object leaves that field as the empty string
                                                // it started with.
                                                try { jobTitle = miContact.ProfessionalInfo.Title; }
                                                catch { }
                                                try { webPageAddress = miContact.PersonalInfo.PersonalHomePage; }
                                                catch { }
                                                try { businessAddress = miContact.PhysicalAddresses.WorkAddress.Address; }
                                                catch { }
                                                try { businessPhoneNo = miContact.Telephones.BusinessTelephoneNumber; }
                                                catch { }

                                                try { business2PhoneNo = miContact.Telephones.Business2TelephoneNumber; }
                                                catch { }

                                                string businessPhones = string.Empty;
                                                if (businessPhoneNo == null) businessPhoneNo = string.Empty;
                                                if (business2PhoneNo == null) business2PhoneNo = string.Empty;
                                                // The two business numbers are joined with the
                                                // separator returned by
                                                // StringPool.DecodeString(25351) only when both are
                                                // set. When only one is set, that number is used
                                                // alone. When neither is set, businessPhones stays
                                                // empty.
                                                if (businessPhoneNo != string.Empty && business2PhoneNo != string.Empty)
                                                    businessPhones = businessPhoneNo + StringPool.DecodeString(25351) + business2PhoneNo;
                                                else if (businessPhoneNo == string.Empty && business2PhoneNo != string.Empty)
                                                    businessPhones = business2PhoneNo;
                                                // This is a separate if rather than an else-if, but
                                                // it only matches when the second number is empty.
                                                // It therefore never overwrites a joined value from
                                                // above.
                                                if (businessPhoneNo != string.Empty && business2PhoneNo == string.Empty)
                                                    businessPhones = businessPhoneNo;

                                                string homePhoneNo = string.Empty;
                                                string home2PhoneNo = string.Empty;

                                                try { homePhoneNo = miContact.Telephones.HomeTelephoneNumber; }
                                                catch { }
                                                try { home2PhoneNo = miContact.Telephones.Home2TelephoneNumber; }
                                                catch { }

                                                if (homePhoneNo == null) homePhoneNo = string.Empty;
                                                if (home2PhoneNo == null) home2PhoneNo = string.Empty;
                                                string homePhones = string.Empty;
                                                // Home numbers follow the same rule as business
                                                // numbers: joined with the same decoded separator
                                                // when both exist, otherwise whichever one exists.
                                                if (homePhoneNo != string.Empty && home2PhoneNo != string.Empty)
                                                    homePhones = homePhoneNo + StringPool.DecodeString(25351) + home2PhoneNo;
                                                else if (homePhoneNo != string.Empty && home2PhoneNo == string.Empty)
                                                    homePhones = homePhoneNo;
                                                else if (homePhoneNo == string.Empty && home2PhoneNo != string.Empty)
                                                    homePhones = home2PhoneNo;
                                                string businessFaxNo = string.Empty;
                                                string mobilePhoneNo = string.Empty;
                                                string homeAddress = string.Empty;

                                                try { businessFaxNo = miContact.ElectronicAddresses.BusinessFax.FaxNumber; }
                                                catch { }
                                                try { mobilePhoneNo = miContact.Telephones.MobileTelephoneNumber; }
                                                catch { }
                                                try { homeAddress = miContact.PhysicalAddresses.HomeAddress.Address; }
                                                catch { }
                                                // Any field that is null, empty or only whitespace
                                                // becomes "-", so no grid cell is left blank.
                                                // Trimming here is only for the test; the kept value
                                                // is untrimmed.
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

                                                // The serial is the already-incremented itemCount.
                                                // FullName and Company are trimmed when assigned,
                                                // while the other fields are stored exactly as read.
                                                contactRow.SNo = itemCount.ToString();
                                                contactRow.FullName = fullname.Trim();
                                                contactRow.Company = company.Trim();
                                                contactRow.Email = email;
                                                contactRow.JobTitle = jobTitle;
                                                contactRow.WebPageAddress = webPageAddress;
                                                contactRow.BusinessAddress = businessAddress;
                                                contactRow.BusinessPhoneNo = businessPhones;
                                                contactRow.HomePhoneNo = homePhones;
                                                contactRow.BusinessFaxNo = businessFaxNo;
                                                contactRow.BusinessFaxNo = businessFaxNo;
                                                contactRow.MobilePhoneNo = mobilePhoneNo;
                                                contactRow.HomeAddress = homeAddress;

                                                // The row is shown before its file path and serial
                                                // are recorded, but both lists are appended right
                                                // after, in the same order as the rows.
                                                UpdateContactsView(contactRow, itemCount);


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

                                    // The move to the next entry runs in its own try, separate
                                    // from the per-document work above.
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
                    try
                    {
                        // Mail files also use the shared PstPathTask folder. Its temp subfolder
                        // receives the attachment files created below.
                        string pathMail = System.IO.Path.GetTempPath();

                        pathMail += "\\PstPathTask";

                        try
                        {
                            if (System.IO.Directory.Exists(pathMail) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathMail);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathMail, true);

                                System.IO.Directory.CreateDirectory(pathMail);
                            }
                        }
                        catch { }

                        string pathMailTemp = pathMail;

                        pathMailTemp += "\\temp";

                        try
                        {
                            if (System.IO.Directory.Exists(pathMailTemp) == false)
                            {
                                System.IO.Directory.CreateDirectory(pathMailTemp);
                            }
                            else
                            {
                                System.IO.Directory.Delete(pathMailTemp, true);
                                System.IO.Directory.CreateDirectory(pathMailTemp);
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
                                        // The .eml name is the count of rows so far. A message
                                        // that fails before its row keeps itemCount unchanged, so
                                        // the next message reuses the name.
                                        fileName = pathMail + "\\" + itemCount.ToString() + ".eml";

                                        Domino.NotesDocument notesDocument = notesViewEntry.Document;

                                        string subject = string.Empty;
                                        string sendTo = string.Empty;
                                        string copyTo = string.Empty;
                                        string fromText = string.Empty;
                                        string body = string.Empty;
                                        string sender = string.Empty;
                                        string blindCopyTo = string.Empty;
                                        string postedDateText = string.Empty;

                                        try
                                        {
                                            Domino.NotesItem subjectItem = notesDocument.GetFirstItem("Subject");
                                            if (subjectItem.Text != null)
                                                subject = subjectItem.Text.Trim();
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem sendToItem = notesDocument.GetFirstItem("SendTo");
                                            if (sendToItem.Text != null)
                                                sendTo = sendToItem.Text.Trim();

                                            // If the trimmed SendTo text starts with the string
                                            // from StringPool.DecodeString(17494), the item named
                                            // by DecodeString(17501) is read instead. If that
                                            // result still starts with the same string, the item
                                            // named by DecodeString(17522) is tried. Each later
                                            // read replaces sendTo only when it yields text.
                                            if (sendTo.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    sendToItem = notesDocument.GetFirstItem(StringPool.DecodeString(17501));
                                                    if (sendToItem.Text != null)
                                                        sendTo = sendToItem.Text.Trim();
                                                }
                                                catch { }

                                                if (sendTo.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                                {
                                                    try
                                                    {
                                                        sendToItem = notesDocument.GetFirstItem(StringPool.DecodeString(17522));
                                                        if (sendToItem.Text != null)
                                                            sendTo = sendToItem.Text.Trim();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem copyToItem = notesDocument.GetFirstItem("CopyTo");
                                            if (copyToItem.Text != null)
                                                copyTo = copyToItem.Text.Trim();

                                            // CopyTo has a single fallback, the item named by
                                            // DecodeString(17570). It is used when the text starts
                                            // with the same DecodeString(17494) string.
                                            if (copyTo.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    copyToItem = notesDocument.GetFirstItem(StringPool.DecodeString(17570));
                                                    if (copyToItem.Text != null)
                                                        copyTo = copyToItem.Text.Trim();
                                                }
                                                catch { }
                                            }
                                        }
                                        catch { }
                                        try
                                        {
                                            Domino.NotesItem blindCopyToItem = notesDocument.GetFirstItem("BlindCopyTo");
                                            if (blindCopyToItem.Text != null)
                                                blindCopyTo = blindCopyToItem.Text.Trim();

                                            // BlindCopyTo uses the same test with one fallback,
                                            // the item named by DecodeString(17614).
                                            if (blindCopyTo.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    blindCopyToItem = notesDocument.GetFirstItem(StringPool.DecodeString(17614));
                                                    if (blindCopyToItem.Text != null)
                                                        blindCopyTo = blindCopyToItem.Text.Trim();
                                                }
                                                catch { }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem fromItem = notesDocument.GetFirstItem("From");
                                            if (fromItem.Text != null)
                                                fromText = fromItem.Text.Trim();

                                            // From has two fallbacks: first the item named by
                                            // DecodeString(17654), then DecodeString(17522), which
                                            // is the same last fallback that SendTo uses.
                                            if (fromText.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                            {
                                                try
                                                {
                                                    fromItem = notesDocument.GetFirstItem(StringPool.DecodeString(17654));
                                                    if (fromItem.Text != null)
                                                        fromText = fromItem.Text.Trim();
                                                }
                                                catch { }

                                                if (fromText.IndexOf(StringPool.DecodeString(17494), 0) == 0)
                                                {
                                                    try
                                                    {
                                                        fromItem = notesDocument.GetFirstItem(StringPool.DecodeString(17522));
                                                        if (fromItem.Text != null)
                                                            fromText = fromItem.Text.Trim();
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem senderItem = notesDocument.GetFirstItem("Sender");
                                            // Unlike the other mail fields, Sender is kept
                                            // untrimmed.
                                            if (senderItem != null && senderItem.Text != null)
                                                sender = senderItem.Text;
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem bodyItem = notesDocument.GetFirstItem("Body");
                                            if (bodyItem.Text != null)
                                                body = bodyItem.Text.Trim();
                                        }
                                        catch { }

                                        try
                                        {
                                            Domino.NotesItem postedDateItem = notesDocument.GetFirstItem("PostedDate");
                                            if (postedDateItem != null && postedDateItem.Text != null)
                                                postedDateText = postedDateItem.Text;
                                        }
                                        catch { }


                                        // The document's items are cast to Array so the loop below
                                        // can go through them and pick out the attachment items.
                                        Array notesItems = (Array)notesDocument.Items;

                                        MailMessage mailMessage = new MailMessage();

                                        // Each header is set in its own try, so a value the
                                        // message rejects leaves only that header unset and the
                                        // rest are still applied.
                                        try { mailMessage.From = fromText; } catch { }
                                        try { mailMessage.To = sendTo; } catch { }
                                        try { mailMessage.CC = copyTo; } catch { }
                                        try { mailMessage.Bcc = blindCopyTo; } catch { }
                                        try { mailMessage.Sender = sender; } catch { }
                                        try { mailMessage.Subject = subject; } catch { }
                                        try { mailMessage.Body = body; } catch { }
                                        // An empty or unparsable PostedDate makes
                                        // Convert.ToDateTime throw. The message date then stays at
                                        // whatever MailMessage gives it by default.
                                        try { mailMessage.Date = System.Convert.ToDateTime(postedDateText); } catch { }

                                        // Each item is handled in its own try, so one bad
                                        // attachment item does not stop the others or the save.
                                        foreach (Domino.NotesItem item in notesItems)
                                        {
                                            try
                                            {
                                                if (item.type == Domino.IT_TYPE.ATTACHMENT)
                                                {
                                                    // The attachment's file name is the first value of
                                                    // the item. It is joined onto the temp subfolder to
                                                    // give the target path.
                                                    string attachmentName = ((object[])item.Values)[0].ToString();
                                                    // Both the target path and the base are passed
                                                    // through GetFullPath, so ".." segments and doubled
                                                    // separators are resolved the same way before the
                                                    // prefix test below.
                                                    string attachmentPath = System.IO.Path.GetFullPath(pathMailTemp + "\\" + attachmentName);
                                                    string attachmentFolderBase = System.IO.Path.GetFullPath(pathMailTemp).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                                                    // A resolved path must stay inside the temp
                                                    // subfolder. The trailing separator on the base
                                                    // stops a sibling such as "temp2" from passing as
                                                    // "temp". An attachment named "..\x.txt" resolves to
                                                    // PstPathTask\x.txt and is skipped.
                                                    if (!attachmentPath.StartsWith(attachmentFolderBase, StringComparison.OrdinalIgnoreCase))
                                                        continue;

                                                    // Create the file.
                                                    if (!System.IO.File.Exists(attachmentPath))
                                                    {
                                                        // The file is only written when nothing is at that
                                                        // path yet, using OpenOrCreate with write access and
                                                        // a fixed short text. If two attachments share a
                                                        // name, the second one finds the first file and
                                                        // attaches it.
                                                        using (System.IO.FileStream attachmentStream =
                                                            new System.IO.FileStream(attachmentPath, System.IO.FileMode.OpenOrCreate
                                                            , System.IO.FileAccess.Write))
                                                        {
                                                            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(attachmentStream))
                                                            {
                                                                sw.Write("only test file");
                                                                sw.Close();
                                                            }
                                                        }
                                                    }

                                                    // Only a file that exists at this point is attached.
                                                    // A failed write therefore means the message carries
                                                    // no attachment for that item.
                                                    if (System.IO.File.Exists(attachmentPath))
                                                        mailMessage.Attachments.Add(new Attachment(attachmentPath));
                                                }
                                            }
                                            catch { }
                                        }

                                        // The message is saved under the .eml name. A failed save
                                        // is caught here, and the File.Exists check below decides
                                        // whether the message gets a row.
                                        try { mailMessage.Save(fileName); }
                                        catch { }

                                        if (System.IO.File.Exists(fileName))
                                        {
                                            //Importing the EML format to MailMessage instance
                                            objMailMessage = MailMessage.Load(fileName);

                                            //Converting MailMessage instance to MapMessage instance
                                            objMapiMessage =
                                            MapiMessage.FromMailMessage(objMailMessage
                                            , MapiConversionOptions.UnicodeFormat);

                                            // The flag is "Yes" when the converted message has at
                                            // least one attachment, and "No" otherwise.
                                            string attachmentFlag = "No";

                                            if (objMapiMessage.Attachments.Count >= 1)
                                                attachmentFlag = "Yes";
                                            itemCount++;

                                            string strSubject = objMapiMessage.Subject;
                                            // An empty subject is shown as "-". Only an exact
                                            // empty string is replaced, so a whitespace-only
                                            // subject is kept as it is.
                                            if (strSubject == string.Empty)
                                                strSubject = "-";
                                            InBoxClass inboxRow = new InBoxClass
                                            {
                                                Att = attachmentFlag,
                                                Serial = itemCount.ToString(),
                                                Subject = strSubject
                                            };
                                            // Mail rows carry only the attachment flag, the serial
                                            // and the subject. The file path and serial are
                                            // recorded right after, in row order.
                                            UpdateInboxView(inboxRow, itemCount);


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

                                    // The next entry is fetched even after a failed document, so
                                    // one bad message does not end the loop.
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

                // The database reference is dropped after every run. A later call with dbLOTUS
                // still null fails at GetView, which is caught, and produces no rows.
                if (dbLOTUS != null) dbLOTUS = null;
                // The indicators are hidden before the closing UpdateTasksView(null, -1) call,
                // matching the order in the outer catch.
                HideLoadingIndicators();
                UpdateTasksView(null, -1);
            }
            catch { HideLoadingIndicators(); UpdateTasksView(null, -1); }
        }
    }
}
