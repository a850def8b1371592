/*
 * Shows a preview of one item in the wizard. The item's kind is chosen from `selectedImageIndex`
 * and `selectedNodeTag`. Tasks come from the in-memory `tasks` list. Calendar files are loaded as
 * appointments and rebuilt as a `MapiCalendar`. Contact files pass from vCard to a temporary MSG
 * and then become a `MapiMessage`, and any other file is loaded as a mail message. The loaded
 * object then fills the subject, To, From and Cc labels, an HTML view written into
 * `previewBrowser`, and the attachment list. Each stage has its own try/catch, so a failure in one
 * stage leaves the later stages running. Callers must set `tasks`, `itemFilePaths` and `dataGrid`
 * so that the same `itemIndex` refers to the same item in each.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Security;
using System.Text;
using EmbeddedResources;

namespace QuadeRio
{
    public partial class Wizard:Form
    {
        /// <summary>
        /// `itemIndex` indexes `tasks`, `itemFilePaths` and `dataGrid.Rows`. No exception leaves
        /// this method: each stage catches its own errors, and the outer catch swallows the rest,
        /// for example an out-of-range index on `tasks`. At most one of `mapiCalendar`, `mapiTask`
        /// and `mapiMessage` is set by the loading stage, and the later stages branch on which one
        /// that is.
        /// </summary>
        private void DisplayItemPreview(int itemIndex, int reserved1, int reserved2) {
            try
            {
                Aspose.Email.MailMessage mailMessage = null;
                Aspose.Email.Mapi.MapiMessage mapiMessage = null;
                Aspose.Email.Mapi.MapiCalendar mapiCalendar = null;
                Aspose.Email.Mapi.MapiTask mapiTask = null;
                // Image index 18 takes the task branch. Here no file is read, and the task object
                // is taken straight from the list.
                if (this.selectedImageIndex == 18) {
                    mapiTask = this.tasks[itemIndex];
                } else {
                    // The calendar test, the tag ending with this suffix (compared in lower case)
                    // or image index 2, is repeated in each later stage. Changing it here means
                    // changing it everywhere.
                    if  (this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) || this.selectedImageIndex == 2)
                    {
                        try
                        {
                            // The appointment is copied field by field into a new `MapiCalendar`
                            // with location, summary, description, start and end. Only those
                            // fields reach the preview.
                            Aspose.Email.Calendar.Appointment appointment = Aspose.Email.Calendar.Appointment.Load(this.itemFilePaths[itemIndex]);
                            if (appointment != null)
                            {
                                mapiCalendar = new Aspose.Email.Mapi.MapiCalendar(appointment.Location, appointment.Summary, appointment.Description, appointment.StartDate, appointment.EndDate);
                                // `FindSystemTimeZoneById` throws when the id is not known on this
                                // machine. In that case the catch below shows the message, but
                                // `mapiCalendar` is already assigned, so the preview still shows
                                // it, without a start time zone.
                                System.TimeZoneInfo timeZoneInfo = System.TimeZoneInfo.FindSystemTimeZoneById(StringPool.DecodeString(3672));
                                Aspose.Email.Mapi.MapiCalendarTimeZone mapiCalendarTimeZone = new Aspose.Email.Mapi.MapiCalendarTimeZone(timeZoneInfo);
                                mapiCalendar.StartDateTimeZone = mapiCalendarTimeZone;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure here leaves `mapiCalendar` null. The subject stage and the
                            // calendar HTML branch then skip, because both test it for null.
                            TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
                        }
                    }
                    else if (this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(291)) || this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(10194)) || this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(10175)) || this.selectedImageIndex == 3) {
                             // A contact cannot be loaded as a mail message directly. It is saved
                             // from vCard to an MSG file in the temp folder and then loaded back
                             // as a `MailMessage`, which is then converted to a Unicode
                             // `MapiMessage`. Errors in this branch are swallowed without a
                             // message box, leaving `mapiMessage` null.
                             try
                            {

                            string contactMsgPath = Path.GetTempPath();
                            // The temp path is fixed rather than unique, so every contact preview
                            // writes to the same file.
                            contactMsgPath = contactMsgPath + StringPool.DecodeString(27946) + StringPool.DecodeString(17416);
                            // The previous contact's file is removed first, so `Save` writes to a
                            // fresh file at that path.
                            if (File.Exists(contactMsgPath)) File.Delete(contactMsgPath);
                            Aspose.Email.Mapi.MapiContact mapiContact = Aspose.Email.Mapi.MapiContact.FromVCard(this.itemFilePaths[itemIndex]);
                            mapiContact.Save(contactMsgPath, Aspose.Email.Mapi.ContactSaveFormat.Msg);
                            mailMessage = Aspose.Email.MailMessage.Load(contactMsgPath);
                            mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                             }
                        catch
                        {
                        }
                    }
                    else {
                        try
                        {
                            // Every item that is neither a task, a calendar nor a contact is
                            // loaded from its file as a mail message and converted with Unicode
                            // options. A load error is shown to the user and leaves `mapiMessage`
                            // null.
                            mailMessage = Aspose.Email.MailMessage.Load(this.itemFilePaths[itemIndex]);
                            mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(mailMessage, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                        }
                        catch (Exception ex) {
                            TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
                        }
                    }
                }
                // Subject stage: the subject is taken from the calendar, the task or the message,
                // in that order of precedence. Each call appends the subject to `recordList` even
                // when the same item is previewed again.
                try
                {
                    // A calendar item whose load failed adds nothing. Control does not fall
                    // through to the message branch, because this outer test still matches.
                    if (this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) || this.selectedImageIndex == 2)
                    {
                        if (mapiCalendar != null) {
                            this.recordList.Add(mapiCalendar.Subject);
                            this.subjectLabel.Text = mapiCalendar.Subject;
                            this.ClearLabel(ref this.subjectLabel);
                        }
                    } else if (mapiTask != null) {
                        if (mapiTask != null)
                        {
                            this.recordList.Add(mapiTask.Subject);
                            this.subjectLabel.Text = mapiTask.Subject;
                            this.ClearLabel(ref this.subjectLabel);
                        }
                    }
                    else
                    {
                        // When the contact or mail load failed, `mapiMessage` is null. This line
                        // throws, the catch below swallows it, and the label keeps its previous
                        // text.
                        this.recordList.Add(mapiMessage.Subject);
                        this.subjectLabel.Text = mapiMessage.Subject;
                        this.ClearLabel(ref this.subjectLabel);
                    }
                }
                catch {
                }
                // The To, From and Cc stages run only for messages and contacts, using the same
                // calendar and task test each time. Each stage is wrapped on its own, so one
                // failing field does not stop the others.
                try {
                    if (!this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) && this.selectedImageIndex != 2 && mapiTask == null)
                    {
                        this.toLabel.Text = mapiMessage.DisplayTo;
                        this.ClearLabel(ref this.toLabel);
                    }
                }
                catch {
                }
                try {
                    if (!this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) && this.selectedImageIndex != 2 && mapiTask == null)
                    {
                        // The From label shows the sender's e-mail address rather than a display
                        // name, unlike To and Cc, which use the display strings.
                        this.fromLabel.Text = mapiMessage.SenderEmailAddress;
                        this.ClearLabel(ref this.fromLabel);
                    }
                }
                catch {
                }
                try {
                    if (!this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) && this.selectedImageIndex != 2 && mapiTask == null)
                    {
                        this.ccLabel.Text = mapiMessage.DisplayCc;
                        this.ClearLabel(ref this.ccLabel);
                    }
                }
                catch {
                }
                // Body stage: four branches write the preview. Calendars and tasks get generated
                // HTML. A message is shown from its own body when the grid lacks the column named
                // below. Otherwise the HTML is built from the grid row's cells.
                try
                {
                    // The row is fetched before branching, although only the last branch uses it.
                    // An index past the grid's rows throws here and skips the whole body stage,
                    // even for calendars and tasks.
                    DataGridViewRow dataGridViewRow = this.dataGrid.Rows[itemIndex];
                    // The calendar view is assembled from fixed fragments around four fields.
                    // Subject and body are HTML-encoded, while the dates are written with
                    // `DateTime.ToString` in the current culture.
                    if ((this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) || this.selectedImageIndex == 2) && mapiCalendar != null)
                    {
                        this.noBodyTextBox.Visible = false;
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(StringPool.DecodeString(27961));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28042) + System.Net.WebUtility.HtmlEncode(mapiCalendar.Subject));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28085) + System.Net.WebUtility.HtmlEncode(mapiCalendar.Body));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28114) + mapiCalendar.StartDate.ToString());
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28147) + mapiCalendar.EndDate.ToString());
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        // The recurrence row is added only when the calendar carries a recurrence
                        // pattern. It shows fixed text rather than the pattern's details.
                        if (mapiCalendar.Recurrence.RecurrencePattern != null)
                            {
                                stringBuilder.Append(StringPool.DecodeString(28024));
                                stringBuilder.Append(StringPool.DecodeString(28033));
                                stringBuilder.Append(StringPool.DecodeString(28176) + StringPool.DecodeString(28203));
                                stringBuilder.Append(StringPool.DecodeString(28063));
                                stringBuilder.Append(StringPool.DecodeString(28074));
                            }
                        stringBuilder.Append(StringPool.DecodeString(28212));
                        // `Navigate` comes first so that `Document` exists. `OpenNew` then
                        // discards the previous content before the built HTML is written and the
                        // control refreshed. The same four steps close every branch.
                        this.previewBrowser.Navigate(StringPool.DecodeString(28229));
                        this.previewBrowser.Document.OpenNew(false);
                        this.previewBrowser.Document.Write(stringBuilder.ToString());
                        this.previewBrowser.Refresh();
                    }
                    else if (mapiTask != null) {
                        this.noBodyTextBox.Visible = false;
                        // The task view follows the same fragment layout as the calendar view:
                        // subject, start date and due date are always present, and status and
                        // notes appear only when available.
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(StringPool.DecodeString(27961));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28042) + System.Net.WebUtility.HtmlEncode(mapiTask.Subject));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28114) + mapiTask.StartDate.ToString());
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28252) + mapiTask.DueDate.ToString());
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        string statusText = string.Empty;
                        // Only these five statuses map to text. Any other value leaves
                        // `statusText` empty, and the status row below is then left out.
                        if (mapiTask.Status == Aspose.Email.Mapi.MapiTaskStatus.Complete) statusText = StringPool.DecodeString(28275);
                        else if (mapiTask.Status == Aspose.Email.Mapi.MapiTaskStatus.Deferred) statusText = StringPool.DecodeString(28292);
                        else if (mapiTask.Status == Aspose.Email.Mapi.MapiTaskStatus.InProgress) statusText = StringPool.DecodeString(28309);
                        else if (mapiTask.Status == Aspose.Email.Mapi.MapiTaskStatus.NotStarted) statusText = StringPool.DecodeString(28330);
                        else if (mapiTask.Status == Aspose.Email.Mapi.MapiTaskStatus.Waiting) statusText = StringPool.DecodeString(28351);

                        if (statusText.Length > 0)
                        {
                            stringBuilder.Append(StringPool.DecodeString(28024));
                            stringBuilder.Append(StringPool.DecodeString(28033));
                            stringBuilder.Append(StringPool.DecodeString(28366) + statusText);
                            stringBuilder.Append(StringPool.DecodeString(28063));
                            stringBuilder.Append(StringPool.DecodeString(28074));
                        }
                        // The notes row is added only for a non-null body, which is HTML-encoded
                        // like the subject.
                        if (mapiTask.Body != null)
                        {
                            stringBuilder.Append(StringPool.DecodeString(28024));
                            stringBuilder.Append(StringPool.DecodeString(28033));
                            stringBuilder.Append(StringPool.DecodeString(28385) + System.Net.WebUtility.HtmlEncode(mapiTask.Body));
                            stringBuilder.Append(StringPool.DecodeString(28063));
                            stringBuilder.Append(StringPool.DecodeString(28074));
                        }
                        stringBuilder.Append(StringPool.DecodeString(28212));
                        this.previewBrowser.Navigate(StringPool.DecodeString(28229));
                        this.previewBrowser.Document.OpenNew(false);
                        this.previewBrowser.Document.Write(stringBuilder.ToString());
                        this.previewBrowser.Refresh();
                    }
                    else if (!this.dataGrid.Columns.Contains(StringPool.DecodeString(24900)))
                    {
                        this.previewBrowser.Navigate(StringPool.DecodeString(28229));
                        this.previewBrowser.Document.OpenNew(false);
                        // An HTML body takes precedence and is passed through `HtmlSanitizer`
                        // before it is written. A plain body is written HTML-encoded instead. When
                        // both are empty, nothing is written and the document stays blank.
                        if (mapiMessage.BodyHtml.Length > 0) this.previewBrowser.Document.Write(new Ganss.Xss.HtmlSanitizer().Sanitize(mapiMessage.BodyHtml));
                        else if (mapiMessage.Body.Length > 0) this.previewBrowser.Document.Write(System.Net.WebUtility.HtmlEncode(mapiMessage.Body));
                        this.previewBrowser.Refresh();
                        // The browser stays visible if either body has non-whitespace text. For
                        // example, an HTML body of only spaces with a non-empty plain body still
                        // shows the browser. When both are blank, the no-body text box replaces
                        // it.
                        if (!(mapiMessage.BodyHtml.Trim() == string.Empty)|| !(mapiMessage.Body.Trim() == string.Empty)) {
                            this.noBodyTextBox.Visible = false;
                            this.previewBrowser.Visible = true;
                        }
                        else{   
                            this.noBodyTextBox.Visible = true;
                            this.previewBrowser.Visible = false;
                        }
                    }
                    else
                    {
                        // When the grid has that column, the preview is built from cells 1 to 11
                        // of the row. Each cell is converted with `ToString` and HTML-encoded, and
                        // the cells are placed in pairs per table row. Cell 0 is not used. A null
                        // cell value throws, and the catch leaves the document as it was.
                        this.noBodyTextBox.Visible = false;
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(StringPool.DecodeString(27961));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28477) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[1].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28460) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[2].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28427));
                        stringBuilder.Append(StringPool.DecodeString(28502) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[3].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28523) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[4].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28548) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[5].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28587) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[6].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28626) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[7].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28667) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[8].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28696) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[9].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28024));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28729) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[10].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28033));
                        stringBuilder.Append(StringPool.DecodeString(28762) + System.Net.WebUtility.HtmlEncode(dataGridViewRow.Cells[11].Value.ToString()));
                        stringBuilder.Append(StringPool.DecodeString(28074));
                        stringBuilder.Append(StringPool.DecodeString(28063));
                        stringBuilder.Append(StringPool.DecodeString(28212));
                        this.previewBrowser.Navigate(StringPool.DecodeString(28229));
                        this.previewBrowser.Document.OpenNew(false);
                        this.previewBrowser.Document.Write(stringBuilder.ToString());
                        this.previewBrowser.Refresh();
                    }
                }
                catch {
                }
                // Attachment stage: this runs only for messages and contacts. The list is cleared
                // first so that names from the previous item do not remain.
                try
                {
                    if (!this.selectedNodeTag.ToLower().EndsWith(StringPool.DecodeString(339)) && this.selectedImageIndex != 2 && mapiTask == null)
                    {
                        this.attachmentsListBox.Items.Clear();
                        foreach (Aspose.Email.Mapi.MapiAttachment attachment in mapiMessage.Attachments)
                        {
                            try
                            {
                                // The long file name of each attachment is listed. An error on one
                                // attachment is written to the console and the loop moves on to
                                // the next attachment.
                                this.attachmentsListBox.Items.Add(attachment.LongFileName);
                            }
                            catch (Exception exception) {
                                Console.WriteLine(exception.Message); }
                        }
                        // The list box and the no-attachments text box are shown in turn,
                        // depending on whether any name was added.
                        if (this.attachmentsListBox.Items.Count != 0)
                        {
                            this.noAttachmentsTextBox.Visible = false;
                            this.attachmentsListBox.Visible = true;
                        }
                        else
                        {
                            this.noAttachmentsTextBox.Visible = true;
                            this.attachmentsListBox.Visible = false;
                        }
                        // With at least one attachment, the first one is selected, which raises
                        // the list box's selection change just as a user's choice would.
                        if (this.attachmentsListBox.Items.Count > 0) this.attachmentsListBox.SelectedIndex = 0;
                    }
                }
                catch {
                }
            }
            catch {
            }
        }
    }
}
