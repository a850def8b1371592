/*
 * Exports the documents of selected Notes views into the target chosen by iSavingType. Value 0
 * writes into an Aspose personal storage through folderInfo_Write. The other values write files
 * under folderPath, as MSG, EML, MBOX, HTML, MHTML, PDF, DOC, DOCX, iCalendar, vCard or DXL.
 * ReadFolderStructure opens the database at strTreePath and walks ListSelectedPath and
 * ListSelectedTags together by index. For each matching view it decides the content type, rebuilds
 * the view's folder path in the target, and turns every document into a contact, event, task or
 * mail. The form fields cancelRequested, blDemo and personalStorage, together with the option
 * check boxes, steer the run, and nearly every step catches and drops its own failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Domino;
using System.IO;
using System.Globalization;

using iTextSharp.text.pdf;

using Aspose.Email.Storage.Mbox;
using Aspose.Email.Mapi;
using Aspose.Email;
using NReco.PdfGenerator;
using SautinSoft.UseOffice;
using Aspose.Email.Calendar;
using Aspose.Email.Storage.Pst;

namespace QuadeRio
{
    public partial class frmMainControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// iSavingType selects the target. folderInfo_Write is the storage folder the walk starts
        /// from when iSavingType is 0. folderPath is the directory the walk starts from for every
        /// file target. strTreePath is used twice: as the path of the Notes database and as the
        /// prefix that picks this database's entries out of ListSelectedPath. The strCurrentFolder
        /// value passed in is never read, because it is overwritten for each view. Nothing is
        /// returned. The results are the folders, items and files written along the way, and there
        /// is no rethrow, so a caller cannot tell a full export from one that stopped early.
        /// </summary>
        public void ReadFolderStructure(int iSavingType, FolderInfo folderInfo_Write, String folderPath, String strTreePath, String strCurrentFolder)
        {
            // This outer try and the one just inside it turn any failure that escapes the
            // per-entry handling into a silent return. Examples are a Notes session that cannot
            // start or a database that cannot be opened. Everything written before the failure
            // stays on disk or in the storage, and nothing is rolled back, so a run can end with
            // only some views exported and no sign of it in the return value.
            try
            {
                // calculateProgress gets zero before any database work. Later it gets the running
                // per-view count k for each document started. So the first value it sees in a run
                // is always zero, and the value drops back toward one at the start of every new
                // view instead of growing across the whole run.
                calculateProgress(0);

                // The start pair keeps the caller's values and is never assigned again in this
                // method, so every view can go back to the same origin. The notes pair starts
                // equal to it and is moved only by the steps that make the Events option's "Notes"
                // folder. As a result, the ordinary target and the "Notes" copy can point at
                // different folders or directories for the same view, and the per-document writers
                // use both.
                FolderInfo startFolderInfo = folderInfo_Write;
                FolderInfo notesFolderInfo = folderInfo_Write;
                String startFolderPath = folderPath;
                String notesFolderPath = folderPath;

                // This try spans the Notes session and every selected entry. Per-entry failures
                // are normally absorbed by each entry's own try further in. Reaching this catch
                // therefore means a failure outside any single view, such as starting the session,
                // opening the database or reading the path list itself. In that case the whole run
                // ends at once.
                try
                {
                    // One Notes session serves the whole run. It opens the database here, and
                    // later it creates every DXL exporter used for contacts, events, tasks and
                    // mails when iSavingType is 10. Initialize must run before any other session
                    // call. It is given an empty string, and the session keeps that setting for
                    // the rest of the run.
                    NotesSession Session = null;
                    Session = new NotesSessionClass();
                    Session.Initialize("");
                    // The database is opened from strTreePath with an empty server name. The false
                    // argument asks Notes not to create a new database when the path does not
                    // exist. A failure here that throws goes to the catch of the enclosing try and
                    // ends the method before any view is read, so no folder, file or storage item
                    // is written for this database.
                    Domino.NotesDatabase db = Session.GetDatabase("", strTreePath, false);
                    // The database file name is stored in the form field strSourceFilePath before
                    // any view is read. The field keeps that value after the method returns,
                    // including when a later step fails. It reflects the database opened by this
                    // call, not any view or entry.
                    this.strSourceFilePath = db.FileName;

                    // ListSelectedPath and ListSelectedTags are read with the same index j, so the
                    // tag list must hold an entry for every selected path. A missing tag throws
                    // inside the entry's own try, so only that entry is skipped and the loop goes
                    // on. Entries are processed in list order. Each one that passes the prefix
                    // test, the tag test and the type filters is exported as one view into its own
                    // target folder, and later entries can reuse folders made by earlier ones.
                    for (int j = 0; j < this.ListSelectedPath.Count; j++)
                    {
                        // A cancel request seen here ends the loop over entries, so no later
                        // selected path is started. The document loop checks the same flag again
                        // between documents. That check ends only the current view's loop, and
                        // this check then stops the run at the next entry. A request made while
                        // one document is being converted takes effect only after that document is
                        // finished.
                        if (this.cancelRequested)
                            break;

                        // Only entries whose text begins with strTreePath are handled in this
                        // call. For example, with strTreePath "db.nsf", the entry
                        // "db.nsf\Archive\Clients" is processed and "other.nsf\Inbox" is passed
                        // over without touching the scratch folders. The test looks only at the
                        // start of the text. How the rest of the entry splits into folders is
                        // decided further down.
                        if (this.ListSelectedPath[j].IndexOf(strTreePath, 0) == 0)
                        {
                            // The three type flags are declared inside the entry loop, so a flag
                            // set for one view never carries over to the next. They decide three
                            // things: the container class chosen for new folders in the storage
                            // walk, which conversion branch handles each document, and whether the
                            // Events, Contacts and checkBox_Notes filters keep the view at all.
                            bool blContact = false;
                            bool blCalendar = false;
                            bool blNoteBook = false;

                            // k counts the documents started in this view and restarts at zero for
                            // each entry. It feeds the progress call, the demo limit and every
                            // numbered name, such as Doc_3.ics, Contct_3.vcf or the scratch file
                            // 3.eml. Those names are therefore unique only within one view, and
                            // two views with the same target directory reuse the same numbers.
                            int k = 0;

                            // A fixed-named scratch folder under the user's temp path holds each
                            // mail's intermediate file, and its subfolder holds extracted
                            // attachments. It is emptied for every entry, so files numbered by k
                            // from an earlier view cannot be picked up again. If saving a mail's
                            // intermediate file fails, the existence check before reloading then
                            // finds nothing, rather than an older message with the same number.
                            string scratchFolder = Path.GetTempPath();
                            scratchFolder += "\\" + "dortenor1_";
                            try
                            {
                                // If the folder exists, it is deleted with its contents and made
                                // again. If the deletion fails, for instance because a file in it
                                // is still open, the empty catch leaves the old contents in place
                                // and the run carries on with them. In that case the recreate step
                                // is skipped, and the folder stays as it was.
                                if (!Directory.Exists(scratchFolder))
                                {
                                    Directory.CreateDirectory(scratchFolder);
                                }
                                else
                                {
                                    Directory.Delete(scratchFolder, true);
                                    Directory.CreateDirectory(scratchFolder);
                                }
                            }
                            catch
                            {
                            }

                            // Attachments extracted from Notes documents are written to this
                            // subfolder before they are added to a mail. The parent was just
                            // recreated, so this subfolder normally does not exist yet and is
                            // simply created. The delete branch matters only when clearing the
                            // parent failed and the subfolder survived with files from an earlier
                            // view.
                            string extractFolder = scratchFolder;
                            extractFolder += "\\temppstFile";
                            try
                            {
                                if (!Directory.Exists(extractFolder))
                                {
                                    Directory.CreateDirectory(extractFolder);
                                }
                                else
                                {
                                    Directory.Delete(extractFolder, true);
                                    Directory.CreateDirectory(extractFolder);
                                }
                            }
                            catch
                            {
                            }

                            // viewRelPath is the entry's text after strTreePath and one separator.
                            // For strTreePath "db.nsf" and the entry "db.nsf\Archive\Clients" it
                            // is "Archive\Clients". An entry equal to strTreePath gives Substring
                            // a negative length, which throws. The catch then turns it into an
                            // empty path, and the empty path leads the walks below to the start
                            // folder itself.
                            string viewRelPath = string.Empty;
                            try
                            {
                                viewRelPath = this.ListSelectedPath[j].Substring(strTreePath.Length + 1, this.ListSelectedPath[j].Length - strTreePath.Length - 1);
                            }
                            catch
                            {
                                viewRelPath = string.Empty;
                            }

                            // targetRelPath is the folder path the view is written under, and the
                            // text the type tests search. It is the part of viewRelPath before its
                            // last separator when there is one, and otherwise viewRelPath itself.
                            // "Archive\Clients" gives "Archive". "Inbox" has no separator, so
                            // LastIndexOf returns -1, Substring throws, the catch leaves the
                            // parent empty, and the target becomes "Inbox". Sibling entries such
                            // as "Archive\A" and "Archive\B" therefore share the target "Archive".
                            string targetRelPath = string.Empty;
                            string parentRelPath = string.Empty;
                            try
                            {
                                parentRelPath = viewRelPath.Substring(0, viewRelPath.LastIndexOf("\\"));
                            }
                            catch
                            {
                                parentRelPath = string.Empty;
                            }

                            if (parentRelPath.Length > 0)
                                targetRelPath = parentRelPath;
                            else
                                targetRelPath = viewRelPath;

                            // firstDocForm is compared with exact, case-sensitive strings in the
                            // type tests. A Form text such as "person" or "appointment" therefore
                            // does not change the type, and only "Person" or "Appointment" does.
                            // Surrounding spaces do not matter, because the text is trimmed when
                            // read.
                            string firstDocForm = string.Empty;

                            // This try covers everything done for one entry: the view lookup, the
                            // type tests, the filters, the folder walk, the optional mbox file and
                            // the document loop. A throw that escapes every inner catch ends work
                            // on this entry only, and the loop moves on to the next selected path.
                            // The folders already made and the files already written for this
                            // entry stay where they are.
                            try
                            {
                                // An empty tag means no view name is known for the entry, so
                                // nothing is read or written for it. The scratch folders have
                                // already been reset by the time this test runs, and they stay
                                // empty until the next entry uses them.
                                if (this.ListSelectedTags[j].Length > 0)
                                {
                                    // The view is looked up by the tag text, so the tag must match
                                    // a view name or alias in the database. When the lookup yields
                                    // no view, the next call on it throws. The catch at the end of
                                    // the entry then skips the entry, with no folders made and no
                                    // files written.
                                    Domino.NotesView notesView = db.GetView(this.ListSelectedTags[j]);

                                    // The navigator is walked with GetFirstDocument and
                                    // GetNextDocument. These skip category rows and return only
                                    // document entries, in the order the view shows them. That
                                    // order is therefore the order of k, of the progress values
                                    // and of every numbered output file.
                                    Domino.NotesViewNavigator viewNav = notesView.CreateViewNav(0);

                                    // viewEntry is the cursor of the document loop below and also
                                    // supplies the first document for the type check. In an empty
                                    // view viewEntry is null: the type check falls back to the name tests
                                    // alone, the folders are still created, and the loop exports
                                    // nothing.
                                    Domino.NotesViewEntry viewEntry = viewNav.GetFirstDocument();

                                    Domino.NotesDocument doc;

                                    try
                                    {
                                        doc = viewEntry.Document;
                                        // The Form item of the view's first document stands for
                                        // the whole view. If reading it fails, firstDocForm stays
                                        // empty and only the name tests decide the type.
                                        Domino.NotesItem it = doc.GetFirstItem("Form");

                                        // A missing Form item leaves the item reference null, so
                                        // reading Text throws and the catch keeps firstDocForm
                                        // empty. An item whose Text is null is skipped by this
                                        // check, so the name tests alone decide the type in both
                                        // cases.
                                        if (it.Text != null)
                                            firstDocForm = it.Text.Trim();
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        // The first matching test wins, in this order: contact
                                        // tests, then "cal", then "nb". A view therefore carries
                                        // at most one type. The tests look for substrings anywhere
                                        // in the lower-cased folder path. For example,
                                        // "Personal\Calendar" counts as contacts because it
                                        // contains "personal". The Form of the view's first
                                        // document can also set the type: "Person" for contacts,
                                        // "Appointment" for calendar. "nb" counts only with no letter
                                        // joined to it, so not inside a word such as "inbox". When
                                        // no flag is set, every document of the view is exported
                                        // as mail.
                                        if (targetRelPath.ToLower().Trim().Contains("contact") || targetRelPath.ToLower().Trim().Contains("basic contact") || targetRelPath.ToLower().Trim().Contains("personal") || targetRelPath.ToLower().Trim().Contains("cntct") ||
                                          firstDocForm == "Person")
                                            blContact = true;
                                        else if (targetRelPath.ToLower().Trim().Contains("cal") || firstDocForm == "Appointment")
                                            blCalendar = true;
                                        else if (System.Text.RegularExpressions.Regex.IsMatch(targetRelPath.ToLower().Trim(), @"(?<![a-z])nb(?![a-z])"))
                                            blNoteBook = true;
                                    }
                                    catch
                                    {
                                    }

                                    // These filters drop a whole view after its type is known.
                                    // With the Events option on, a calendar view is kept only when
                                    // its tag is exactly "Appointments". Other calendar views are
                                    // skipped, while contact, notebook and mail views pass this
                                    // filter. Each continue leaves this entry for the next
                                    // selected path before any folder is made or file opened.
                                    if (this.CprcheckBoxEvents.Checked == true)
                                    {
                                        if (blCalendar == true)
                                            if (this.ListSelectedTags[j] != "Appointments")
                                                continue;
                                    }
                                    // With the Contacts option on, only views classed as contacts
                                    // are exported. Every other view is skipped, including a
                                    // calendar view that passed the Events filter and any view
                                    // that matched no type and would otherwise be exported as
                                    // mail.
                                    if (this.CprcheckBoxContacts.Checked == true)
                                        if (blContact == false)
                                            continue;
                                    // With checkBox_Notes on, only views classed as calendars are
                                    // exported. When several of these options are on together, a
                                    // view must pass each of them. So Contacts and checkBox_Notes
                                    // together leave no view to export, since at most one type
                                    // flag is ever set and no view can be both a contact view and
                                    // a calendar view.
                                    if (this.checkBox_Notes.Checked == true)
                                        if (blCalendar == false)
                                            continue;

                                    // If any step of the folder setup throws, the catch that
                                    // closes this block ends the setup at that point. The view is
                                    // still exported, into whatever folder or directory the walk
                                    // had reached. That can be the start folder itself, which then
                                    // receives items that would otherwise go deeper.
                                    try
                                    {
                                        // Resets the working folder and paths to the caller's
                                        // starting point for every view. The walks below move
                                        // folderInfo_Write and folderPath down into subfolders.
                                        // Without this reset, the second view would be created
                                        // inside the folder of the first. notesFolderInfo and
                                        // notesFolderPath are reset for the same reason, so the
                                        // "Notes" copies always hang directly under the start
                                        // folder.
                                        folderInfo_Write = startFolderInfo;
                                        notesFolderInfo = startFolderInfo;
                                        folderPath = startFolderPath;
                                        notesFolderPath = startFolderPath;

                                        // strCurrentFolder is overwritten with the view's target
                                        // path, and nothing later in this method reads it. Each
                                        // view sets it again, so after the loop it holds the
                                        // target path of the last view that passed the filters.
                                        strCurrentFolder = targetRelPath;

                                        // The progress label keeps only the last 40 characters of
                                        // a longer path, behind "...". For a 52-character path,
                                        // Remove drops the first 12 characters, and the label
                                        // becomes "..." plus the remaining 40, 43 characters in
                                        // all. Paths of 40 characters or fewer are shown whole and
                                        // without dots.
                                        String string_current_folder_logging = strCurrentFolder;

                                        if (string_current_folder_logging.Length > 40)
                                        {
                                            string_current_folder_logging = string_current_folder_logging.Remove(0, string_current_folder_logging.Length - 40);
                                            string_current_folder_logging = "..." + string_current_folder_logging;
                                        }

                                        // string_Current_Item is a form field, set once per view
                                        // before the folder walk and the document loop. It names
                                        // the view being exported for as long as its documents are
                                        // processed, and keeps the last view's label after the
                                        // loop ends.
                                        this.string_Current_Item = string_current_folder_logging;

                                        // memberStr is consumed segment by segment by whichever
                                        // walk runs below. targetRelPath itself stays intact, so
                                        // the type flags decided from it are unaffected by the
                                        // walk. After the walk, memberStr holds only the last
                                        // segment and is not used again.
                                        string memberStr = targetRelPath;

                                        // intPosSlash starts at 1, not at -1, so the while
                                        // condition of either walk is true on entry. The body
                                        // therefore runs at least once, even for a path with no
                                        // separator, and that single pass takes the last-segment
                                        // branch.
                                        int intPosSlash = 1;

                                        // For iSavingType 0 the path is rebuilt as folders of the
                                        // personal storage, one level per separator-delimited
                                        // segment. The walk starts from folderInfo_Write and moves
                                        // it down each level. For "Archive\Clients", "Archive" is
                                        // first found or made under the start folder, then
                                        // "Clients" under "Archive". folderInfo_Write ends on
                                        // "Clients", where the view's items are added.
                                        if (iSavingType == 0)
                                        {
                                            while (intPosSlash != -1)
                                            {
                                                // Each pass looks for the first separator still in
                                                // memberStr. While one remains, the text before it
                                                // is an intermediate folder. When none remains,
                                                // memberStr itself is the last folder, and that pass
                                                // ends the walk with break.
                                                intPosSlash = memberStr.IndexOf('\\');

                                                if (intPosSlash != -1)
                                                {
                                                    // strFolderName is the intermediate segment: the
                                                    // text from the start of memberStr up to its first
                                                    // separator. For "Archive\Clients" it is "Archive",
                                                    // and what follows the separator is left for the
                                                    // next pass.
                                                    string strFolderName = memberStr.Substring(0, intPosSlash);

                                                    #region strFolderName

                                                    try
                                                    {
                                                        strFolderName = strFolderName.Substring(0, strFolderName.LastIndexOf("\\"));
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Text from the first "!" onward is dropped from the
                                                    // segment, so "Clients!old" becomes "Clients". A
                                                    // segment that begins with "!" becomes empty, and
                                                    // the empty name is then looked up and made like any
                                                    // other.
                                                    int intPosBang = strFolderName.IndexOf('!', 0);
                                                    if (intPosBang != -1)
                                                    {
                                                        strFolderName = strFolderName.Remove(intPosBang, strFolderName.Length - intPosBang);
                                                    }
                                                    #endregion strFolderName

                                                    // With Im_Encode_Folder_Name on, the name returned
                                                    // by MapExtension replaces the segment whenever it
                                                    // is non-empty. An empty result keeps the segment as
                                                    // it is. The original text is kept apart because the
                                                    // suffix tests below look at it, not at the
                                                    // replacement. A mapped name therefore changes the
                                                    // folder's name but not which container class it
                                                    // gets.
                                                    string mappedFolderName = string.Empty;
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        mappedFolderName = MapExtension(strFolderName);

                                                    string originalFolderName = strFolderName;
                                                    if (mappedFolderName.Length > 0)
                                                        strFolderName = mappedFolderName;

                                                    // An existing subfolder with this name is reused as
                                                    // it is, whatever its container class, so the class
                                                    // tests below apply only when the folder is made for
                                                    // the first time. Exporting the same path twice, or
                                                    // two views that share a path, therefore adds items
                                                    // to the same folders instead of making duplicates.
                                                    FolderInfo subFolder = folderInfo_Write.GetSubFolder(strFolderName, true);
                                                    if (subFolder == null)
                                                    {
                                                        // The container class of a new folder is chosen by
                                                        // the first test that matches, in this order. First
                                                        // "_.db" at the end. Next "nb" at the end or the
                                                        // notebook flag. Then the "_c.ns", "_m.ns", "_s.ns",
                                                        // "_r.ns" or "_dr.ns", and "_d.ns" endings. Then
                                                        // "cal" at the end or the calendar flag, then
                                                        // "cntct" at the end or the contact flag. Otherwise
                                                        // no class is given. The tests use the lower-cased
                                                        // original name, so "Work_C.NS" counts as a "_c.ns"
                                                        // name.
                                                        if (originalFolderName.ToLower().EndsWith("_.db"))
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                        else if (originalFolderName.ToLower().EndsWith("nb") || blNoteBook)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                        else if (originalFolderName.ToLower().EndsWith("_c.ns"))
                                                        {
                                                            // A predefined folder is made only when the current
                                                            // folder is the storage root, as
                                                            // personalStorage.RootFolder gives it. Below the
                                                            // root, the same suffix just adds a subfolder of the
                                                            // matching class, so a "_c.ns" name nested under
                                                            // "Archive" becomes an ordinary appointment folder.
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    // CreatePredefinedFolder makes a top-level folder of
                                                                    // the predefined Appointments kind, with this
                                                                    // segment's name. When it throws, an ordinary
                                                                    // subfolder of class IPF.Appointment is added in its
                                                                    // place, so the walk still has a folder to move
                                                                    // into. If that also throws, the setup catch ends
                                                                    // the walk at the root.
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.Appointments);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Appointment");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Appointment");
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_m.ns"))
                                                        {
                                                            // At the root, a "_m.ns" name asks for a predefined
                                                            // Contacts folder with the segment's name. Below the
                                                            // root, an ordinary IPF.Contact subfolder is added
                                                            // instead, and the walk moves into it.
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.Contacts);
                                                                }
                                                                catch
                                                                {
                                                                    // Unlike the other predefined cases, a failure here
                                                                    // does not add a new subfolder. The storage's
                                                                    // existing predefined Contacts folder is taken
                                                                    // instead, whatever its name, and the segment's own
                                                                    // name is not used at all. The walk then goes on
                                                                    // below that folder, so deeper segments and the
                                                                    // view's items end up inside it.
                                                                    folderInfo_Write = personalStorage.GetPredefinedFolder(StandardIpmFolder.Contacts);
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Contact");
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_s.ns"))
                                                        {
                                                            // At the root, a "_s.ns" name asks for the
                                                            // predefined Notes folder. On failure, or below the
                                                            // root, the folder is an ordinary one of class
                                                            // IPF.StickyNote, the same class used for "_.db" and
                                                            // "nb" names.
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.Notes);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_r.ns") || originalFolderName.ToLower().EndsWith("_dr.ns"))
                                                        {
                                                            // Both the "_r.ns" and the "_dr.ns" endings map to
                                                            // the predefined Drafts folder at the root. They are
                                                            // tested separately because "_dr.ns" does not end
                                                            // with "_r.ns": its last five characters are
                                                            // "dr.ns". The fallbacks and deeper levels use the
                                                            // mail class IPF.Note.
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.Drafts);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Note");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Note");
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_d.ns"))
                                                        {
                                                            // The "_d.ns" ending maps to the predefined Deleted
                                                            // Items folder at the root, and to an IPF.Note
                                                            // folder otherwise. Its position after the "_dr.ns"
                                                            // test has no effect on the outcome, because a name
                                                            // ending in "_dr.ns" never ends in "_d.ns".
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.DeletedItems);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Note");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Note");
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("cal") || blCalendar)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Appointment");
                                                        else if (originalFolderName.ToLower().EndsWith("cntct") || blContact)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Contact");
                                                        else
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName);
                                                    }
                                                    else
                                                        folderInfo_Write = subFolder;

                                                    // The consumed segment and its separator are
                                                    // removed, so "Archive\Clients" leaves "Clients" for
                                                    // the next pass. That pass finds no separator and
                                                    // takes the last-segment branch.
                                                    memberStr = memberStr.Remove(0, intPosSlash + 1);
                                                }
                                                else
                                                {
                                                    // For the last segment, the same "!" trim, name
                                                    // mapping and class choice run as for intermediate
                                                    // levels. Every branch then breaks out of the walk
                                                    // and leaves folderInfo_Write on the folder that
                                                    // receives the view's items.
                                                    int intPosBang = memberStr.IndexOf('!', 0);
                                                    if (intPosBang != -1)
                                                    {
                                                        memberStr = memberStr.Remove(intPosBang, memberStr.Length - intPosBang);
                                                    }

                                                    string mappedFolderName = string.Empty;
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        mappedFolderName = MapExtension(memberStr);

                                                    string originalFolderName = memberStr;

                                                    if (mappedFolderName.Length > 0)
                                                        memberStr = mappedFolderName;

                                                    // When the last folder already exists, it becomes
                                                    // the target as it is. Items from several views that
                                                    // share a target path, such as the sibling entries
                                                    // "Archive\A" and "Archive\B", therefore all land in
                                                    // the same "Archive" folder.
                                                    FolderInfo subFolder = folderInfo_Write.GetSubFolder(memberStr, true);
                                                    if (subFolder == null)
                                                    {
                                                        // Each class branch for the last level matches the
                                                        // chain used for intermediate levels. The only
                                                        // difference is the break that ends the walk once
                                                        // the final folder has been made.
                                                        if (originalFolderName.ToLower().EndsWith("_.db"))
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("nb") || blNoteBook)
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_c.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    // At the last level the same root rule applies. A
                                                                    // "_c.ns" name directly under the root becomes a
                                                                    // predefined Appointments folder, and otherwise an
                                                                    // IPF.Appointment subfolder is added. The walk ends
                                                                    // either way.
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.Appointments);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Appointment");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Appointment");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_m.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.Contacts);
                                                                }
                                                                catch
                                                                {
                                                                    // As at intermediate levels, a failed Contacts
                                                                    // creation at the root falls back to the storage's
                                                                    // existing predefined Contacts folder, whatever its
                                                                    // name. That folder then receives the view's items.
                                                                    folderInfo_Write = personalStorage.GetPredefinedFolder(StandardIpmFolder.Contacts);
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Contact");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_s.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    // At the root, a "_s.ns" name becomes the predefined
                                                                    // Notes folder. If that throws, an IPF.StickyNote
                                                                    // subfolder takes its place, which is also the class
                                                                    // used at deeper levels.
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.Notes);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_r.ns") || originalFolderName.ToLower().EndsWith("_dr.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    // Drafts for "_r.ns" and "_dr.ns" names, and below
                                                                    // that Deleted Items for "_d.ns" names, are made
                                                                    // only at the root. In each fallback and at deeper
                                                                    // levels, the class is IPF.Note.
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.Drafts);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Note");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Note");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("_d.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.DeletedItems);
                                                                }
                                                                catch
                                                                {
                                                                    folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Note");
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Note");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("cal") || blCalendar)
                                                        {
                                                            // In a calendar view, the final folder is made as
                                                            // IPF.Appointment whenever no earlier suffix
                                                            // matched, since the flag alone is enough. The name
                                                            // does not have to end in "cal".
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Appointment");
                                                            break;
                                                        }
                                                        else if (originalFolderName.ToLower().EndsWith("cntct") || blContact)
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Contact");
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            // A view that matched no test gets a final folder
                                                            // with no class given. Mail items are later added to
                                                            // it with AddMessage in the document loop.
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr);
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An existing final folder is reused as it stands
                                                        // and ends the walk. Its original class stays in
                                                        // force, whatever the view's flags would have chosen
                                                        // for a new folder.
                                                        folderInfo_Write = subFolder;
                                                        break;
                                                    }
                                                }
                                            }

                                            // With the Events option on, a calendar view also gets
                                            // a "Notes" folder in the storage, found or made once
                                            // per view. Each event of the view is later added both
                                            // there and to the view's own folder, so every event
                                            // appears twice in the storage.
                                            if (this.CprcheckBoxEvents.Checked)
                                            {
                                                if (blCalendar == true)
                                                {
                                                    // The folder name is the fixed text "Notes". With
                                                    // Im_Encode_Folder_Name on, a non-empty result of
                                                    // MapExtension replaces it, while the class test
                                                    // still looks at the unmapped text.
                                                    string notesFolderName = "Notes";
                                                    String mappedNotesFolderName = string.Empty;
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        mappedNotesFolderName = MapExtension(notesFolderName);

                                                    string originalNotesFolderName = notesFolderName;
                                                    if (mappedNotesFolderName.Length > 0)
                                                        notesFolderName = mappedNotesFolderName;

                                                    // notesFolderInfo was reset to the start folder for
                                                    // this view, so "Notes" is always looked up at that
                                                    // level, not under the folder the walk reached.
                                                    FolderInfo subFolder = notesFolderInfo.GetSubFolder(notesFolderName, true);
                                                    if (subFolder == null)
                                                    {
                                                        // blCalendar is true in this branch, so a missing
                                                        // "Notes" folder is always created here, with class
                                                        // IPF.Appointment.
                                                        if (originalNotesFolderName.ToLower().EndsWith("cal") || blCalendar)
                                                            notesFolderInfo = notesFolderInfo.AddSubFolder(notesFolderName, "IPF.Appointment");
                                                    }
                                                    else
                                                        notesFolderInfo = subFolder;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For iSavingType 9, a calendar view first rebuilds
                                            // folderPath from its parts with a trailing separator.
                                            // "C:\Out\Run" splits into "C:\Out" and "Run" and
                                            // becomes "C:\Out\Run\", and that directory is made if
                                            // it does not exist. A folderPath without any
                                            // separator is left as it is.
                                            if ((iSavingType == 9) && (blCalendar == true))
                                            {
                                                int intPosLast = folderPath.LastIndexOf('\\');

                                                if (intPosLast != -1)
                                                {
                                                    string lastFolderName = folderPath.Substring(intPosLast + 1);
                                                    folderPath = folderPath.Remove(intPosLast, folderPath.Length - intPosLast);
                                                    folderPath = folderPath + "\\" + lastFolderName + "\\";

                                                    if (!Directory.Exists(folderPath))
                                                    {
                                                        Directory.CreateDirectory(folderPath);
                                                    }
                                                }
                                            }

                                            // For file targets, the same segment walk builds
                                            // directories instead of storage folders, appending
                                            // each segment to folderPath. With folderPath "C:\Out"
                                            // and target "Archive\Clients", the walk gives
                                            // "C:\Out\Archive" and then "C:\Out\Archive\Clients",
                                            // and every file of the view is written there. No
                                            // class tests run in this walk.
                                            while (intPosSlash != -1)
                                            {
                                                intPosSlash = memberStr.IndexOf('\\');

                                                if (intPosSlash != -1)
                                                {
                                                    // The directory walk takes its segments the same way
                                                    // as the storage walk. strFolderName is used as a
                                                    // directory name without MapExtension, so the
                                                    // Im_Encode_Folder_Name option has no effect on file
                                                    // targets.
                                                    string strFolderName = memberStr.Substring(0, intPosSlash);

                                                    #region strFolderName

                                                    try
                                                    {
                                                        strFolderName = strFolderName.Substring(0, strFolderName.LastIndexOf("\\"));
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // As in the storage walk, text from the first "!" on
                                                    // is cut from each directory name before use. So
                                                    // "Clients!old" becomes the directory "Clients".
                                                    int intPosBang = strFolderName.IndexOf('!', 0);
                                                    if (intPosBang != -1)
                                                    {
                                                        strFolderName = strFolderName.Remove(intPosBang, strFolderName.Length - intPosBang);
                                                    }
                                                    #endregion strFolderName

                                                    // Both branches move folderPath down to the segment.
                                                    // CreateDirectory runs only when the directory is
                                                    // missing, so directories left by earlier views or
                                                    // runs are reused and their files kept. New output
                                                    // is then named around any files already there.
                                                    if (!Directory.Exists(folderPath + '\\' + strFolderName))
                                                    {
                                                        folderPath = folderPath + '\\' + strFolderName;
                                                        Directory.CreateDirectory(folderPath);
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + '\\' + strFolderName;
                                                    }

                                                    memberStr = memberStr.Remove(0, intPosSlash + 1);
                                                }
                                                else
                                                {
                                                    // The last segment ends the walk after the same "!"
                                                    // trim and directory step. An empty target path, as
                                                    // for an entry equal to strTreePath, appends only a
                                                    // separator. folderPath then points at the start
                                                    // directory with a trailing separator, and the
                                                    // view's files go there.
                                                    int intPosBang = memberStr.IndexOf('!', 0);
                                                    if (intPosBang != -1)
                                                    {
                                                        memberStr = memberStr.Remove(intPosBang, memberStr.Length - intPosBang);
                                                    }

                                                    if (!Directory.Exists(folderPath + '\\' + memberStr))
                                                    {
                                                        folderPath = folderPath + '\\' + memberStr;
                                                        Directory.CreateDirectory(folderPath);
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + '\\' + memberStr;
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        // Events option: a calendar view also gets a "Notes"
                                        // directory under the caller's start path, and the file
                                        // targets write its calendar files there a second time.
                                        // This block runs for every target, PST included: a PST
                                        // run passes an empty folderPath, so "\Notes" is created
                                        // at the root of the current drive.
                                        if (this.CprcheckBoxEvents.Checked)
                                        {
                                            if (blCalendar == true)
                                            {
                                                string notesDirName = "Notes";

                                                // notesFolderPath was reset to the start path for
                                                // this view, so "Notes" is always created directly
                                                // under it.
                                                if (!Directory.Exists(notesFolderPath + '\\' + notesDirName))
                                                {
                                                    notesFolderPath = notesFolderPath + '\\' + notesDirName;
                                                    Directory.CreateDirectory(notesFolderPath);
                                                }
                                                else
                                                {
                                                    notesFolderPath = notesFolderPath + '\\' + notesDirName;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The mbox writer and its stream are used only for iSavingType
                                    // 4 and stay null for every other target. One pair is opened
                                    // per view, after the walk, so the file lands in the view's
                                    // final directory. The pair is closed after the document loop.
                                    MboxrdStorageWriter mboxWriter = null;
                                    FileStream fileStreamMbox = null;
                                    try
                                    {
                                        if (iSavingType == 4)
                                        {
                                            string mboxBaseName = string.Empty;

                                            // The mbox file is named after the last directory of
                                            // folderPath: "C:\Out\Archive\Clients" gives
                                            // "C:\Out\Archive\Clients\Clients.mbox". A folderPath
                                            // without any separator gives an empty base name and a
                                            // file called ".mbox" in that directory.
                                            int intPosLastSlash = folderPath.LastIndexOf('\\');
                                            if (intPosLastSlash != -1)
                                            {
                                                mboxBaseName = folderPath.Substring(intPosLastSlash + 1);
                                            }
                                            String strMBoxFilePath = folderPath + "\\" + mboxBaseName + ".mbox";

                                            // An existing file is opened for appending, so views
                                            // that share a target directory, and repeated runs,
                                            // add their messages to the end of the same mbox file
                                            // instead of replacing it. A new file is created
                                            // otherwise. If opening fails, both references stay
                                            // null, and each mail of the view then fails at the
                                            // write and is skipped.
                                            if (File.Exists(strMBoxFilePath))
                                            {
                                                fileStreamMbox = new FileStream(strMBoxFilePath, FileMode.Append, FileAccess.Write);
                                                mboxWriter = new MboxrdStorageWriter(fileStreamMbox, false);
                                            }
                                            else
                                            {
                                                fileStreamMbox = new FileStream(strMBoxFilePath, FileMode.Create, FileAccess.Write);
                                                mboxWriter = new MboxrdStorageWriter(fileStreamMbox, false);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        // The loop visits the view's documents until the navigator
                                        // returns no more entries, a cancel request is seen, or
                                        // the demo limit is reached. Each document is converted by
                                        // the one branch its view's flag selects. The per-document
                                        // try keeps one bad document from stopping the rest, and
                                        // the step to the next entry runs outside that try, so it
                                        // happens even when the document failed.
                                        while (viewEntry != null)
                                        {
                                            try
                                            {
                                                if (this.cancelRequested == true)
                                                {
                                                    break;
                                                }

                                                // In demo mode at most 25 documents per view are
                                                // exported. k counts the documents already started,
                                                // and this check runs before k is raised, so the
                                                // 26th document stops the loop. Because k restarts
                                                // for each entry, every view gets its own 25.
                                                if (blDemo)
                                                    if (k >= 25)
                                                        break;

                                                // k is raised before the document is processed, so a
                                                // document that fails still uses up its number.
                                                // Numbered file names therefore stay distinct within
                                                // the view.
                                                k += 1;

                                                // The progress call receives the count of documents
                                                // started so far in this view: 1 for the first, 2
                                                // for the second, and so on. It is never given the
                                                // number of documents in the view.
                                                calculateProgress(k);

                                                // Contact conversion builds a MapiContact from named
                                                // Notes items, with one guarded read per field. A
                                                // missing or unreadable item leaves only its own
                                                // field empty, and the rest of the contact is still
                                                // filled and written.
                                                if (blContact)
                                                {
                                                    try
                                                    {
                                                        // The document comes from the current view entry. If
                                                        // it cannot be read, the catch at the end of this
                                                        // branch drops the contact, and k has already moved
                                                        // on, so the next contact's number skips one.
                                                        Domino.NotesDocument notesdoc_Contact = viewEntry.Document;
                                                        MapiContact contact = new MapiContact();

                                                        try
                                                        {
                                                            // FirstName and LastName are read first because the
                                                            // display name fallback that follows builds on them.
                                                            // Their texts are copied as the items return them,
                                                            // without trimming.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("FirstName");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.NameInfo.GivenName = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("LastName");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.NameInfo.Surname = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // FullName, when present, becomes the display name
                                                            // as it is. Otherwise the display name is built from
                                                            // the given name and the surname read above, joined
                                                            // by one space when both exist. Given "X" and
                                                            // surname "Y" give "X Y", a surname alone gives "Y",
                                                            // and neither leaves the display name unset.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("FullName");
                                                            if (item != null && item.Text != null)
                                                                contact.NameInfo.DisplayName = item.Text;
                                                            else
                                                            {
                                                                if (!string.IsNullOrEmpty(contact.NameInfo.GivenName))
                                                                    contact.NameInfo.DisplayName = contact.NameInfo.GivenName;
                                                                if (!string.IsNullOrEmpty(contact.NameInfo.Surname))
                                                                {
                                                                    if (!string.IsNullOrEmpty(contact.NameInfo.DisplayName))
                                                                        contact.NameInfo.DisplayName = contact.NameInfo.DisplayName + " ";
                                                                    contact.NameInfo.DisplayName = contact.NameInfo.DisplayName + contact.NameInfo.Surname;
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // Phone numbers and address parts are copied from
                                                            // items of the same meaning. The first few, such as
                                                            // the mobile number, city, email, title, company and
                                                            // country, are copied as the items return them, and
                                                            // the values from OfficeZIP on are trimmed.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("CellPhoneNumber");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.Telephones.MobileTelephoneNumber = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // City fills the work address, not the home one. The
                                                            // home city comes from HomeCity further on.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("City");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.City = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // The E_Mail text becomes the contact's first
                                                            // electronic address through an explicit cast from
                                                            // string. A text the cast cannot handle throws, and
                                                            // Email1 is left unset while the other fields are
                                                            // still read.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("E_Mail");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ElectronicAddresses.Email1 = (MapiContactElectronicAddress)item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // JobTitle fills the professional title. Further on,
                                                            // CompanyName fills the company name and Department
                                                            // the department, all under ProfessionalInfo.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("JobTitle");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ProfessionalInfo.Title = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("JobTitle");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ProfessionalInfo.Title = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("CompanyName");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ProfessionalInfo.CompanyName = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // The Office items fill the work address: country,
                                                            // postal code, state and street. The street item
                                                            // also fills the Address property, so both
                                                            // properties carry the same trimmed text.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeCountry");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.Country = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeZIP");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.PostalCode = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeState");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.StateOrProvince = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeStreetAddress");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.Street = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeStreetAddress");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.Address = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // The fax items go into the business and home fax
                                                            // entries of the electronic addresses. The office
                                                            // and home phone items fill the matching telephone
                                                            // fields.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeFAX");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ElectronicAddresses.BusinessFax.FaxNumber = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficePhoneNumber");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.Telephones.BusinessTelephoneNumber = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("Department");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ProfessionalInfo.DepartmentName = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // The Home items mirror the Office ones and fill the
                                                            // home address: city, country, postal code, state
                                                            // and street, each trimmed.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeCity");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.HomeAddress.City = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeCountry");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.HomeAddress.Country = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeZIP");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.HomeAddress.PostalCode = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeState");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.HomeAddress.StateOrProvince = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeStreetAddress");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.HomeAddress.Street = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomeFAX");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.ElectronicAddresses.HomeFax.FaxNumber = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("HomePhoneNumber");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.Telephones.HomeTelephoneNumber = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            // WebSite fills the personal home page. This is the
                                                            // last field copied, and the contact is then written
                                                            // according to the options that follow.
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("WebSite");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PersonalInfo.PersonalHomePage = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        if (contact != null)
                                                        {
                                                            // Im_Export_Bulk takes precedence over the Contacts
                                                            // option: when both are on, the contact is written
                                                            // only by this bulk path. iSavingType 0 adds it to
                                                            // the walk's storage folder, 10 writes the Notes
                                                            // document as DXL, and every other target writes a
                                                            // vCard file. So a PDF or MBOX run also produces
                                                            // vCards for contact views.
                                                            if (this.Im_Export_Bulk.Checked)
                                                            {
                                                                if (iSavingType == 0)
                                                                {
                                                                    if (contact != null)
                                                                    {
                                                                        // The contact goes into folderInfo_Write, the folder
                                                                        // the walk ended on. For a contact view that folder
                                                                        // has class IPF.Contact, unless a suffix test or an
                                                                        // existing folder decided otherwise.
                                                                        folderInfo_Write.AddMapiMessageItem(contact);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (iSavingType == 10)
                                                                    {
                                                                        String strMsgFileName_Cont = string.Empty;

                                                                        // Contact files are named Contct_k. k keeps the
                                                                        // names distinct within a view and starts again for
                                                                        // every view, so a name already taken, as by an
                                                                        // earlier view of the same directory, also gets the
                                                                        // entry's index j: Contct_j_k.
                                                                        strMsgFileName_Cont = folderPath + '\\' + "Contct" + "_" + k + ".dxl";
                                                                        if (File.Exists(strMsgFileName_Cont))
                                                                            strMsgFileName_Cont = folderPath + '\\' + "Contct" + "_" + j + "_" + k + ".dxl";

                                                                        try
                                                                        {
                                                                            // For DXL, the Notes document itself is exported
                                                                            // rather than the MapiContact built above, so the
                                                                            // file keeps every item of the document. A new
                                                                            // exporter is created from the session for each
                                                                            // document. The text is written as UTF-8 bytes and
                                                                            // replaces any file at the chosen name.
                                                                            NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                            String txt = dXLExporter.Export(notesdoc_Contact);
                                                                            System.IO.File.WriteAllBytes(strMsgFileName_Cont, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                        }
                                                                        catch { }
                                                                    }
                                                                    else
                                                                    {
                                                                        String strMsgFileName_Cont = string.Empty;

                                                                        // The vCard path uses the same Contct_k naming as
                                                                        // the DXL path, with a .vcf extension. Save writes
                                                                        // the contact built above directly, with no round
                                                                        // trip through a temporary file.
                                                                        strMsgFileName_Cont = folderPath + '\\' + "Contct" + "_" + k + ".vcf";
                                                                        if (File.Exists(strMsgFileName_Cont))
                                                                            strMsgFileName_Cont = folderPath + '\\' + "Contct" + "_" + j + "_" + k + ".vcf";

                                                                        if (contact != null)
                                                                            contact.Save(strMsgFileName_Cont, ContactSaveFormat.VCard);
                                                                    }
                                                                }
                                                            }
                                                            else if (this.CprcheckBoxContacts.Checked)
                                                            {
                                                                // The contact first goes through a vCard file with a
                                                                // fixed name in the temp folder and is read back, so
                                                                // every output of this path is built from the
                                                                // reloaded contact. Deleting that file first means
                                                                // that if Save fails, the existence check below
                                                                // fails too, and a previous document's contact is
                                                                // never reloaded in its place.
                                                                string strTempVcf = Path.GetTempPath();
                                                                strTempVcf = strTempVcf + "tempContact" + ".vcf";

                                                                if (File.Exists(strTempVcf))
                                                                    File.Delete(strTempVcf);

                                                                if (contact != null)
                                                                    contact.Save(strTempVcf, ContactSaveFormat.VCard);

                                                                if (File.Exists(strTempVcf))
                                                                {
                                                                    // FromVCard reads the temporary file back with
                                                                    // UTF-8. The output therefore carries what the vCard
                                                                    // round trip kept, rather than the MapiContact
                                                                    // filled directly from the Notes items.
                                                                    MapiContact vcardContact = MapiContact.FromVCard(strTempVcf, System.Text.Encoding.UTF8);

                                                                    // vcfFormatIndex 0 writes one .vcf file per contact,
                                                                    // and 1 to 4 append every contact to one shared file
                                                                    // in the target directory. Any other value writes
                                                                    // nothing beyond the temporary file.
                                                                    int vcfFormat = this.vcfFormatIndex;
                                                                    if (vcfFormat == 0)
                                                                    {
                                                                        // The per-contact file follows the Contct_k naming,
                                                                        // with the Contct_j_k form on a clash, and holds the
                                                                        // reloaded contact.
                                                                        string strMsgFileName = string.Empty;

                                                                        strMsgFileName = folderPath + '\\' + "Contct" + "_" + k + ".vcf";
                                                                        if (File.Exists(strMsgFileName))
                                                                            strMsgFileName = folderPath + '\\' + "Contct" + "_" + j + "_" + k + ".vcf";

                                                                        if (vcardContact != null)
                                                                            vcardContact.Save(strMsgFileName, ContactSaveFormat.VCard);
                                                                    }
                                                                    else if (vcfFormat == 1 || vcfFormat == 2 || vcfFormat == 3 || vcfFormat == 4)
                                                                    {
                                                                        string strMsgFileName = string.Empty;
                                                                        // All contacts of formats 1 to 4 go into one file
                                                                        // named "Calander_cal.ics" in folderPath. Views that
                                                                        // share a target directory, and repeated runs,
                                                                        // therefore add to the same file.
                                                                        strMsgFileName = folderPath + '\\' + "Calander" + "_" + "cal" + ".ics";

                                                                        // The header opens a VCALENDAR block with METHOD and
                                                                        // VERSION lines. It is written only when the file
                                                                        // does not exist yet, and each of the four format
                                                                        // values writes the same header text. Once the file
                                                                        // exists, later contacts are only appended.
                                                                        if (!File.Exists(strMsgFileName))
                                                                        {
                                                                            if (vcfFormat == 1)
                                                                            {
                                                                                string calendarHeader = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, calendarHeader);
                                                                            }
                                                                            else if (vcfFormat == 2)
                                                                            {
                                                                                string calendarHeader = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, calendarHeader);
                                                                            }
                                                                            else if (vcfFormat == 3)
                                                                            {
                                                                                string calendarHeader = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, calendarHeader);
                                                                            }
                                                                            else if (vcfFormat == 4)
                                                                            {
                                                                                string calendarHeader = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, calendarHeader);
                                                                            }
                                                                        }

                                                                        string contactText = string.Empty;
                                                                        // GetFormatted turns the reloaded contact into text
                                                                        // for the chosen format index. That text is appended
                                                                        // after the header and after every contact written
                                                                        // before it, in view order.
                                                                        contactText = GetFormatted(vcardContact, vcfFormat);

                                                                        File.AppendAllText(strMsgFileName, contactText);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else if (blCalendar)
                                                {
                                                    // Calendar conversion reads the event's items as
                                                    // text and builds an Aspose Appointment for the
                                                    // basic fields. It then builds a MapiCalendar with
                                                    // an optional recurrence pattern and writes it
                                                    // according to iSavingType. This try covers the
                                                    // whole document, so a throw in a step without its
                                                    // own catch, such as parsing the start or end date,
                                                    // skips this document entirely.
                                                    try
                                                    {
                                                        // scratchIcsPath is a per-document file in the
                                                        // scratch folder, numbered by k like the mail
                                                        // scratch files. It receives the Appointment saved
                                                        // further down.
                                                        String scratchIcsPath = scratchFolder + "\\" + k + ".ics";

                                                        Domino.NotesDocument notesdoc_Cal = viewEntry.Document;

                                                        // Every field starts empty or zero, so a missing
                                                        // item leaves a known value. Empty texts never match
                                                        // the recurrence names or the sensitivity test, and
                                                        // a zero instance count sets no occurrence limit.
                                                        string subject = string.Empty;
                                                        string startDateStr = string.Empty;
                                                        string endDateStr = string.Empty;
                                                        string body = string.Empty;
                                                        string location = string.Empty;
                                                        string repeats = string.Empty;
                                                        string repeatFor = string.Empty;
                                                        string repeatfreq = string.Empty;
                                                        string repeatRangeEnd = string.Empty;
                                                        string repeatInstances = string.Empty;
                                                        int repeatInstanceCount = 0;
                                                        string repeatendType = string.Empty;
                                                        string sensitivityStr = string.Empty;
                                                        string repeatduration = string.Empty;
                                                        string repeatUntil = string.Empty;

                                                        try
                                                        {
                                                            // The Subject, From, Body and similar reads here
                                                            // assume the item exists. A missing item makes
                                                            // item.Text throw, and the catch leaves the field
                                                            // empty.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("Subject");
                                                            if (item.Text != null)
                                                                subject = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // StartDateTime and EndDateTime are kept as item
                                                            // text and parsed only when the Appointment is
                                                            // built. A missing item leaves an empty text, which
                                                            // later stops the document.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("StartDateTime");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    startDateStr = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("EndDateTime");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    endDateStr = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // The trimmed text of the From item becomes the
                                                            // location argument of the Appointment, and through
                                                            // it the location of the exported event.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("From");
                                                            if (item.Text != null)
                                                                location = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // The trimmed Body text becomes the appointment's
                                                            // description. Only the item's Text is read, so rich
                                                            // text formatting of the Notes item is not carried
                                                            // over.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("Body");
                                                            if (item.Text != null)
                                                                body = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // EventType is compared exactly with "DAILY",
                                                            // "WEEKLY", "MONTHLY" and "YEARLY". Any other text,
                                                            // including an empty one or the same word in another
                                                            // case, leaves the event without recurrence.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("EventType");
                                                            if (item.Text != null)
                                                                repeats = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // An OrgConfidential text of exactly "1" makes the
                                                            // event private. Any other text leaves the
                                                            // sensitivity as the MapiCalendar has it.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("OrgConfidential");
                                                            if (item.Text != null)
                                                                sensitivityStr = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // RepeatEndType is used only by the monthly pattern.
                                                            // There the value "MTH_First" makes RepeatRangeEnd
                                                            // the day of the month.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatEndType");
                                                            if (item.Text != null)
                                                                repeatendType = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // RepeatFor is an occurrence count held as text. The
                                                            // patterns parse it with Convert.ToInt16 only when
                                                            // it is non-empty.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatFor");
                                                            if (item.Text != null)
                                                                repeatFor = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatDateEnd");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    repeatduration = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // repeatInstanceCount counts the semicolon-separated
                                                            // parts of RepeatInstances. Each semicolon found
                                                            // adds one and removes the text through it, and the
                                                            // final part without a semicolon adds one more. For
                                                            // "a;b;c" the loop counts 1, then 2, then 3, and
                                                            // stops.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatInstances");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                {
                                                                    repeatInstances = item.Text;

                                                                    int intPosSemicolon = 0;
                                                                    while (intPosSemicolon != -1)
                                                                    {
                                                                        intPosSemicolon = repeatInstances.IndexOf(';');
                                                                        if (intPosSemicolon != -1)
                                                                        {
                                                                            repeatInstanceCount += 1;

                                                                            repeatInstances = repeatInstances.Remove(0, intPosSemicolon + 1);
                                                                        }
                                                                        else
                                                                        {
                                                                            repeatInstanceCount += 1;
                                                                        }
                                                                    }
                                                                }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatUntil");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    repeatUntil = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // RepeatInterval gives the period of daily, weekly
                                                            // and monthly patterns, and an empty text means a
                                                            // period of 1. It is not used for yearly events,
                                                            // whose period is fixed.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatInterval");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    repeatfreq = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            // RepeatRangeEnd is read as a weekday code, "SUN" to
                                                            // "SAT", for weekly events. For monthly events it is
                                                            // read as a day number when RepeatEndType is
                                                            // "MTH_First".
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatRangeEnd");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    repeatRangeEnd = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The appointment is built with an empty attendee
                                                        // collection and no organizer, so the exported event
                                                        // carries no participants.
                                                        MailAddressCollection mailAddrCollection = new MailAddressCollection();

                                                        // Convert.ToDateTime parses both texts with the
                                                        // current culture. An empty or unparseable start or
                                                        // end text throws here, outside any inner catch. The
                                                        // outer calendar catch then drops the document, and
                                                        // no event is written for it.
                                                        Aspose.Email.Calendar.Appointment appointment = new Appointment(location, Convert.ToDateTime(startDateStr), Convert.ToDateTime(endDateStr), (MailAddress)null, mailAddrCollection);

                                                        try
                                                        {
                                                            // Summary and Description are set after
                                                            // construction, from the subject and body texts. The
                                                            // MapiCalendar built below copies them back from the
                                                            // appointment.
                                                            appointment.Summary = subject;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            appointment.Description = body;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            appointment.Save(scratchIcsPath, AppointmentSaveFormat.Ics);
                                                        }
                                                        catch
                                                        { }

                                                        // All four patterns are created for every event, but
                                                        // each is filled only when EventType names it, and
                                                        // only the matching one is attached later. For
                                                        // "DAILY" with RepeatInterval "2" and RepeatFor "5",
                                                        // the result is a daily pattern with period 2 and
                                                        // five occurrences.
                                                        Aspose.Email.Mapi.MapiCalendarDailyRecurrencePattern dailyPattern = new MapiCalendarDailyRecurrencePattern();

                                                        try
                                                        {
                                                            if (repeats == "DAILY")
                                                            {
                                                                dailyPattern.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Day;

                                                                if (repeatfreq.Length > 0)
                                                                    dailyPattern.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    dailyPattern.Period = 1;

                                                                // RepeatFor sets a count first, and any RepeatInstances
                                                                // item, even an empty one, then replaces it. Convert.ToInt16
                                                                // throws on text that is not a whole number in the
                                                                // Int16 range. That ends this try with the pattern
                                                                // only partly set, and the event is still exported
                                                                // with it.
                                                                if (repeatFor.Length > 0)
                                                                {
                                                                    dailyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    dailyPattern.OccurrenceCount = (uint)Convert.ToInt16(repeatFor);
                                                                }
                                                                if (repeatInstanceCount > 0)
                                                                {
                                                                    dailyPattern.OccurrenceCount = (uint)repeatInstanceCount;
                                                                    dailyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The weekly pattern sets the period and the
                                                        // occurrence count as the daily one does, then a
                                                        // Sunday week start and one weekday from
                                                        // RepeatRangeEnd. A throw while parsing RepeatFor
                                                        // ends this try before the week start and weekday
                                                        // lines run.
                                                        Aspose.Email.Mapi.MapiCalendarWeeklyRecurrencePattern weeklyPattern = new MapiCalendarWeeklyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "WEEKLY")
                                                            {
                                                                weeklyPattern.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Week;

                                                                if (repeatfreq.Length > 0)
                                                                    weeklyPattern.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    weeklyPattern.Period = 1;

                                                                if (repeatFor.Length > 0)
                                                                {
                                                                    weeklyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    weeklyPattern.OccurrenceCount = (uint)Convert.ToInt16(repeatFor);
                                                                }
                                                                if (repeatInstanceCount > 0)
                                                                {
                                                                    weeklyPattern.OccurrenceCount = (uint)repeatInstanceCount;
                                                                    weeklyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }

                                                                // The week always starts on Sunday here, whatever
                                                                // the user's locale.
                                                                weeklyPattern.WeekStartDay = System.DayOfWeek.Sunday;

                                                                // Only the exact upper-case codes "SUN" through
                                                                // "SAT" pick a day. Any other text leaves DayOfWeek
                                                                // as the new pattern had it.
                                                                if (repeatRangeEnd == "SUN")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Sunday;
                                                                else if (repeatRangeEnd == "MON")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Monday;
                                                                else if (repeatRangeEnd == "TUE")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Tuesday;
                                                                else if (repeatRangeEnd == "WED")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Wednesday;
                                                                else if (repeatRangeEnd == "THU")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Thursday;
                                                                else if (repeatRangeEnd == "FRI")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Friday;
                                                                else if (repeatRangeEnd == "SAT")
                                                                    weeklyPattern.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Saturday;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The monthly pattern follows the same period and
                                                        // count rules. With RepeatEndType "MTH_First" and a
                                                        // non-empty RepeatRangeEnd, that text is the day of
                                                        // the month, so "15" gives day 15.
                                                        MapiCalendarMonthlyRecurrencePattern monthlyPattern = new MapiCalendarMonthlyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "MONTHLY")
                                                            {
                                                                monthlyPattern.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Month;

                                                                if (repeatfreq.Length > 0)
                                                                    monthlyPattern.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    monthlyPattern.Period = 1;

                                                                if (repeatFor.Length > 0)
                                                                {
                                                                    monthlyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    monthlyPattern.OccurrenceCount = (uint)Convert.ToInt16(repeatFor);
                                                                }
                                                                if (repeatInstanceCount > 0)
                                                                {
                                                                    monthlyPattern.OccurrenceCount = (uint)repeatInstanceCount;
                                                                    monthlyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }

                                                                if (repeatendType == "MTH_First" && repeatRangeEnd.Length > 0)
                                                                    monthlyPattern.Day = (uint)Convert.ToInt16(repeatRangeEnd);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // A yearly event is written as a monthly pattern
                                                        // with a period of 12 months. RepeatInterval is not
                                                        // used for it, while RepeatFor and RepeatInstances
                                                        // limit the count as for the other kinds.
                                                        Aspose.Email.Mapi.MapiCalendarRecurrencePattern yearlyPattern = new MapiCalendarMonthlyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "YEARLY")
                                                            {
                                                                yearlyPattern.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Month;
                                                                yearlyPattern.Period = 12;

                                                                if (repeatFor.Length > 0)
                                                                {
                                                                    yearlyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    yearlyPattern.OccurrenceCount = (uint)Convert.ToInt16(repeatFor);
                                                                }
                                                                if (repeatInstanceCount > 0)
                                                                {
                                                                    yearlyPattern.OccurrenceCount = (uint)repeatInstanceCount;
                                                                    yearlyPattern.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // The MapiCalendar takes location, summary,
                                                        // description, start and end from the appointment.
                                                        // The values written are therefore the ones the
                                                        // appointment holds after its setters ran.
                                                        MapiCalendar mapiCalendar = new MapiCalendar(appointment.Location, appointment.Summary, appointment.Description, appointment.StartDate, appointment.EndDate);

                                                        try
                                                        {
                                                            // Exactly one pattern is attached when EventType
                                                            // matches one of the four names, and the others are
                                                            // left unused. An event of any other type gets no
                                                            // Recurrence and is written as a single occurrence.
                                                            if (repeats == "DAILY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = dailyPattern };
                                                            else if (repeats == "WEEKLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = weeklyPattern };
                                                            else if (repeats == "MONTHLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = monthlyPattern };
                                                            else if (repeats == "YEARLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = yearlyPattern };
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            if (sensitivityStr == "1")
                                                                mapiCalendar.Sensitivity = Aspose.Email.Storage.Pst.MapiSensitivity.Private;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The start time zone is the user's local zone, in
                                                        // which the times read above are given.
                                                        TimeZoneInfo timeZoneInfo = TimeZoneInfo.Local;
                                                        MapiCalendarTimeZone mapiCalendarTimeZone = new MapiCalendarTimeZone(timeZoneInfo);
                                                        mapiCalendar.StartDateTimeZone = mapiCalendarTimeZone;

                                                        if (mapiCalendar != null)
                                                        {
                                                            // For iSavingType 0 the event is added to the folder
                                                            // the walk reached. A failure there is caught on its
                                                            // own, so the Events copy below is still attempted.
                                                            if (iSavingType == 0)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write.AddMapiMessageItem(mapiCalendar);
                                                                }
                                                                catch { }

                                                                // With the Events option on, the same MapiCalendar
                                                                // object is added a second time, to the "Notes"
                                                                // folder set up during the walk.
                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    try
                                                                    {
                                                                        notesFolderInfo.AddMapiMessageItem(mapiCalendar);
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                            else if (iSavingType == 10)
                                                            {
                                                                // For DXL, the Notes calendar document is exported,
                                                                // not the MapiCalendar, to Doc_k.dxl in the view's
                                                                // directory. No clash check runs, so WriteAllBytes
                                                                // replaces an existing file of that name, such as
                                                                // one left by another view with the same target
                                                                // directory.
                                                                String strMsgFileName_Cal = string.Empty;

                                                                strMsgFileName_Cal = folderPath + '\\' + "Doc" + "_" + k + ".dxl";

                                                                try
                                                                {
                                                                    NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                    String txt = dXLExporter.Export(notesdoc_Cal);
                                                                    System.IO.File.WriteAllBytes(strMsgFileName_Cal, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                }
                                                                catch { }

                                                                // The Events copy writes the same DXL text again
                                                                // under the "Notes" directory, with the same Doc_k
                                                                // name.
                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    strMsgFileName_Cal = notesFolderPath + '\\' + "Doc" + "_" + k + ".dxl";

                                                                    try
                                                                    {
                                                                        NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                        String txt = dXLExporter.Export(notesdoc_Cal);
                                                                        System.IO.File.WriteAllBytes(strMsgFileName_Cal, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // The other file targets collect events into one
                                                                // Calendar.ics per directory. Each event is saved to
                                                                // Doc_k.ics, read back, appended to Calendar.ics,
                                                                // and the single file deleted. For the third event
                                                                // of a view, Doc_3.ics is written, its text added to
                                                                // Calendar.ics, and Doc_3.ics removed.
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = folderPath + '\\' + "Doc" + "_" + k + ".ics";

                                                                String calendarIcsPath = string.Empty;
                                                                calendarIcsPath = folderPath + '\\' + "Calendar" + ".ics";

                                                                if (mapiCalendar != null)
                                                                {
                                                                    // Save sits outside the inner try. A failure here
                                                                    // leaves the calendar catch to drop the rest of this
                                                                    // document, the Events copy included.
                                                                    mapiCalendar.Save(strMsgFileName, AppointmentSaveFormat.Ics);

                                                                    try
                                                                    {
                                                                        byte[] icsBytes = File.ReadAllBytes(strMsgFileName);

                                                                        string icsText = System.Text.Encoding.UTF8.GetString(icsBytes);

                                                                        // AppendAllText creates Calendar.ics when it is
                                                                        // missing. The first event starts the file, and
                                                                        // every later one, from this view or another with
                                                                        // the same directory, adds its complete iCalendar
                                                                        // text after it.
                                                                        File.AppendAllText(calendarIcsPath, icsText);

                                                                        File.Delete(strMsgFileName);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }

                                                                // The Events copy repeats the save, append and
                                                                // delete steps in the "Notes" directory, which
                                                                // builds a second Calendar.ics there.
                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    strMsgFileName = notesFolderPath + '\\' + "Doc" + "_" + k + ".ics";

                                                                    calendarIcsPath = string.Empty;
                                                                    calendarIcsPath = notesFolderPath + '\\' + "Calendar" + ".ics";

                                                                    if (mapiCalendar != null)
                                                                    {
                                                                        mapiCalendar.Save(strMsgFileName, AppointmentSaveFormat.Ics);

                                                                        try
                                                                        {
                                                                            byte[] icsBytes = File.ReadAllBytes(strMsgFileName);

                                                                            string icsText = System.Text.Encoding.UTF8.GetString(icsBytes);

                                                                            File.AppendAllText(calendarIcsPath, icsText);

                                                                            File.Delete(strMsgFileName);
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else if (blNoteBook)
                                                {
                                                    // Notebook documents become MAPI tasks with a
                                                    // subject and a body. Their start and due dates are
                                                    // parsed from the texts of the $Categories and
                                                    // $Color items.
                                                    try
                                                    {
                                                        Domino.NotesDocument notesdoc_Notes = viewEntry.Document;

                                                        string subject = string.Empty;
                                                        string categoriesText = string.Empty;
                                                        string colorText = string.Empty;
                                                        string body = string.Empty;

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("Subject");
                                                            if (item.Text != null)
                                                                subject = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("$Categories");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    categoriesText = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("$Color");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    colorText = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("Body");
                                                            if (item.Text != null)
                                                                body = item.Text.Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        DateTime startDate = System.DateTime.MinValue;
                                                        DateTime dueDate = System.DateTime.MinValue;
                                                        // Each date is parsed with the current culture. A
                                                        // text that is not a date, or a missing item, keeps
                                                        // DateTime.MinValue, so a task may carry that value
                                                        // as its start or due date.
                                                        try
                                                        {
                                                            startDate = Convert.ToDateTime(categoriesText);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            dueDate = Convert.ToDateTime(colorText);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        Aspose.Email.Mapi.MapiTask mapiTask = new Aspose.Email.Mapi.MapiTask(subject, body, startDate, dueDate);

                                                        // iSavingType 0 adds the task to the walk's folder,
                                                        // and 10 exports the Notes document as Doc_k.dxl.
                                                        // Type 9 writes nothing for tasks, and every other
                                                        // target saves Doc_k.msg in the view's directory.
                                                        if (iSavingType == 0)
                                                        {
                                                            if (mapiTask != null)
                                                            {
                                                                folderInfo_Write.AddMapiMessageItem(mapiTask);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (iSavingType == 10)
                                                            {
                                                                String strMsgFileName_Tasks = string.Empty;

                                                                strMsgFileName_Tasks = folderPath + '\\' + "Doc" + "_" + k + ".dxl";

                                                                try
                                                                {
                                                                    NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                    String txt = dXLExporter.Export(notesdoc_Notes);
                                                                    System.IO.File.WriteAllBytes(strMsgFileName_Tasks, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                }
                                                                catch { }
                                                            }
                                                            else if (iSavingType != 9)
                                                            {
                                                                String strMsgFileName = string.Empty;
                                                                // Doc_k.msg is saved without a clash check. It uses
                                                                // the same per-view numbering as the view's other
                                                                // numbered files.
                                                                strMsgFileName = folderPath + '\\' + "Doc" + "_" + k + ".msg";

                                                                if (mapiTask != null)
                                                                    mapiTask.Save(strMsgFileName, TaskSaveFormat.Msg);
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    // Each mail is first built as an Aspose MailMessage
                                                    // from the Notes items, converted to MAPI, saved to
                                                    // this scratch file, and loaded again. Every target
                                                    // below starts from the reloaded copy, reloadedEmail.
                                                    String scratchMailPath = scratchFolder + "\\" + k + ".eml";

                                                    // The mail fields are read as item text, one guarded
                                                    // read each. A missing item leaves its field empty,
                                                    // and the empty field is later left out when the
                                                    // MailMessage is filled.
                                                    Domino.NotesDocument notesdoc = viewEntry.Document;

                                                    string subject = string.Empty;
                                                    string sendTo = string.Empty;
                                                    string from = string.Empty;
                                                    string cc = string.Empty;
                                                    string bcc = string.Empty;
                                                    string sender = string.Empty;
                                                    string body = string.Empty;
                                                    string date = string.Empty;

                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("Subject");
                                                        if (item.Text != null)
                                                            subject = item.Text.Trim();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        // SendTo, CopyTo and BlindCopyTo are read as trimmed
                                                        // text. Each text is later turned into an address
                                                        // list by a cast. A missing item throws on Text and
                                                        // leaves the field empty.
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("SendTo");
                                                        if (item.Text != null)
                                                            sendTo = item.Text.Trim();
                                                        if (sendTo.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("SendTo");
                                                                if (item.Text != null)
                                                                    sendTo = item.Text.Trim();
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            if (sendTo.IndexOf("CN=", 0) == 0)
                                                            {
                                                                try
                                                                {
                                                                    item = notesdoc.GetFirstItem("SendTo");
                                                                    if (item.Text != null)
                                                                        sendTo = item.Text.Trim();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("CopyTo");
                                                        if (item.Text != null)
                                                            cc = item.Text.Trim();
                                                        if (cc.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("CopyTo");
                                                                if (item.Text != null)
                                                                    cc = item.Text.Trim();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("BlindCopyTo");
                                                        if (item.Text != null)
                                                            bcc = item.Text.Trim();
                                                        if (bcc.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("BlindCopyTo");
                                                                if (item.Text != null)
                                                                    bcc = item.Text.Trim();
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        // From is read as trimmed text. When it still begins
                                                        // with "CN=", the INetFrom item is read, and its
                                                        // text, if not null, replaces From. A missing
                                                        // INetFrom item leaves the "CN=" text in place.
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("From");
                                                        if (item.Text != null)
                                                            from = item.Text.Trim();
                                                        if (from.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("From");
                                                                if (item.Text != null)
                                                                    from = item.Text.Trim();
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            if (from.IndexOf("CN=", 0) == 0)
                                                            {
                                                                try
                                                                {
                                                                    item = notesdoc.GetFirstItem("INetFrom");
                                                                    if (item.Text != null)
                                                                        from = item.Text.Trim();
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // The text of the $SendAsICal item, when present, is
                                                    // kept in sender and later cast to the message's
                                                    // Sender.
                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("$SendAsICal");
                                                        if (item != null)
                                                            if (item.Text != null)
                                                                sender = item.Text;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("Body");
                                                        if (item.Text != null)
                                                            body = item.Text.Trim();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        // PostedDate is kept as item text and parsed when
                                                        // the message date is set. A missing item leaves an
                                                        // empty text.
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("PostedDate");
                                                        if (item != null)
                                                            if (item.Text != null)
                                                                date = item.Text;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // All items of the document are taken as one array,
                                                    // so that attachment items can be picked out by type
                                                    // below.
                                                    Object[] Items = (Object[])notesdoc.Items;

                                                    // Each field is set in its own try. A text that the
                                                    // string-to-address casts cannot convert throws, and
                                                    // that field is left unset while the rest of the
                                                    // message is still filled.
                                                    MailMessage email = new MailMessage();
                                                    try
                                                    {
                                                        email.From = (MailAddress)from;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        email.To = (MailAddressCollection)sendTo;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        email.CC = (MailAddressCollection)cc;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        email.Bcc = (MailAddressCollection)bcc;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        email.Sender = (MailAddress)sender;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        email.Subject = subject;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    try
                                                    {
                                                        email.Body = body;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        // The date is parsed with the current culture. An
                                                        // empty or unparseable PostedDate leaves the
                                                        // message's default date in place.
                                                        email.Date = Convert.ToDateTime(date);
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Attachment items are found by item type, and the
                                                    // file name is the first value of the item. Each
                                                    // file is extracted into the extract folder under
                                                    // its bare name and then attached from that path. A
                                                    // failure with one attachment skips only that
                                                    // attachment.
                                                    foreach (Object itemObject in Items)
                                                    {
                                                        try
                                                        {
                                                            Domino.NotesItem nItem = (Domino.NotesItem)itemObject;
                                                            if (nItem.type == IT_TYPE.ATTACHMENT)
                                                            {
                                                                String attachmentName = ((Object[])nItem.Values)[0].ToString();

                                                                // Path.GetFileName keeps only the last part of the
                                                                // stored name, so an attachment stored as
                                                                // "dir\a.pdf" is extracted as "a.pdf" in the extract
                                                                // folder.
                                                                String attachmentPath = extractFolder + "\\" + Path.GetFileName(attachmentName);

                                                                // Attachment files are keyed by bare name inside the
                                                                // view's temp folder. A file of the same name left by
                                                                // an earlier document of the view is deleted first, so
                                                                // it is never attached in place of this one.
                                                                File.Delete(attachmentPath);
                                                                notesdoc.GetAttachment(attachmentName).ExtractFile(attachmentPath);

                                                                // Only a file that exists after extraction is
                                                                // attached. An attachment that could not be
                                                                // extracted is left out, with no sign in the
                                                                // exported mail.
                                                                if (File.Exists(attachmentPath))
                                                                    email.Attachments.Add(new Aspose.Email.Attachment(attachmentPath));
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    try
                                                    {
                                                        // The MailMessage is converted to a Unicode
                                                        // MapiMessage and flagged as read before it is saved
                                                        // to the scratch path. A failure in this step only
                                                        // means the scratch file does not exist, which the
                                                        // check below turns into no output for this mail.
                                                        Aspose.Email.Mapi.MapiMessage mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                                                        mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        mapiMessage.Save(scratchMailPath);
                                                    }
                                                    catch
                                                    { }

                                                    // This existence check decides whether the mail is
                                                    // exported at all: no scratch file means no output.
                                                    // The scratch folder was emptied for this entry and
                                                    // k is distinct within the view, so a file found
                                                    // here is this document's.
                                                    if (File.Exists(scratchMailPath))
                                                    {
                                                        try
                                                        {
                                                            Aspose.Email.MailMessage reloadedEmail = Aspose.Email.MailMessage.Load(scratchMailPath);
                                                            // The reloaded message is also converted back to a
                                                            // MapiMessage. Only the storage target uses this
                                                            // object, while the file targets work from
                                                            // reloadedEmail directly.
                                                            Aspose.Email.Mapi.MapiMessage mapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(reloadedEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                            if (iSavingType == 0)
                                                            {
                                                                // AddMessage puts the mail into folderInfo_Write,
                                                                // the folder where the walk ended for this view.
                                                                folderInfo_Write.AddMessage(mapiMessage);
                                                            }
                                                            else if (iSavingType == 1)
                                                            {
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;
                                                                // File targets name mails with GetMessageFileName,
                                                                // from the reloaded message and k. When a file of
                                                                // that name exists, "_k" is added, so "Report.msg"
                                                                // becomes "Report_7.msg" for the seventh document.
                                                                strMsgFileName = GetMessageFileName(reloadedEmail, k);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".msg";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".msg";
                                                                }

                                                                // The chosen name is tried by creating a file at
                                                                // that path. A name the file system accepts leaves a
                                                                // file behind, which the check below deletes before
                                                                // the real save. A name that cannot be created
                                                                // throws, the catch swallows the throw, no file
                                                                // exists, and the plain numbered name is used
                                                                // instead.
                                                                try
                                                                {
                                                                    FileStream probeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (probeStream != null)
                                                                            probeStream.Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                // The probe's outcome picks the final path: the
                                                                // probed name, now cleared, or k.msg in the same
                                                                // directory, such as "C:\Out\Inbox\7.msg".
                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".msg";

                                                                // The mail is saved as Unicode MSG with the
                                                                // DefaultMsgUnicode options.
                                                                reloadedEmail.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                                                            }
                                                            else if (iSavingType == 3)
                                                            {
                                                                if (this.emailFormatIndex == 7)
                                                                {
                                                                    String strFileNamePath = string.Empty;
                                                                    String strMsgFileName = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(reloadedEmail, k);

                                                                    // The MHTML name follows the same clash and probe
                                                                    // rules as the MSG name, with .mhtml, and falls back
                                                                    // to k.mhtml.
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".mhtml";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".mhtml";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream probeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (probeStream != null)
                                                                                probeStream.Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".mhtml";

                                                                    reloadedEmail.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultMhtml);
                                                                }
                                                                else
                                                                {
                                                                    // For plain HTML, the mail is saved as a temporary
                                                                    // k.msg in the target directory and loaded again.
                                                                    // The HTML is produced from that loaded copy.
                                                                    String tempMsgPath = folderPath + '\\' + k + ".msg";
                                                                    reloadedEmail.Save(tempMsgPath, Aspose.Email.SaveOptions.DefaultMsgUnicode);

                                                                    try
                                                                    {
                                                                        Aspose.Email.MailMessage htmlEmail = Aspose.Email.MailMessage.Load(tempMsgPath);

                                                                        String strMsgFileName = string.Empty;
                                                                        String htmlPath = string.Empty;
                                                                        strMsgFileName = GetMessageFileName(reloadedEmail, k);

                                                                        // The HTML file is named with GetMessageFileName,
                                                                        // the usual clash suffix and the probe, and falls
                                                                        // back to k.html. Aspose writes it first, and it is
                                                                        // then rewritten below with the header added.
                                                                        htmlPath = folderPath + '\\' + strMsgFileName + ".html";

                                                                        if (File.Exists(htmlPath))
                                                                        {
                                                                            htmlPath = string.Empty;
                                                                            htmlPath = folderPath + '\\' + strMsgFileName + "_" + k + ".html";
                                                                        }

                                                                        try
                                                                        {
                                                                            FileStream probeStream = File.Create(htmlPath);
                                                                            try
                                                                            {
                                                                                File.Create(htmlPath).Close();
                                                                            }
                                                                            finally
                                                                            {
                                                                                if (probeStream != null)
                                                                                    probeStream.Dispose();
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        if (File.Exists(htmlPath))
                                                                            File.Delete(htmlPath);
                                                                        else
                                                                            htmlPath = folderPath + '\\' + k + ".html";

                                                                        htmlEmail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

                                                                        // The temporary MSG is removed once the HTML exists.
                                                                        // If a step before this throws, the catch skips the
                                                                        // removal, and the file stays in the target
                                                                        // directory.
                                                                        if (File.Exists(tempMsgPath))
                                                                            File.Delete(tempMsgPath);

                                                                        // The HTML bytes are read before the header is
                                                                        // built, because the file is overwritten at the end
                                                                        // with the header followed by this content.
                                                                        byte[] bytes = File.ReadAllBytes(htmlPath);

                                                                        // A MapiMessage is made from the loaded mail only to
                                                                        // list the attachment names for the header.
                                                                        Aspose.Email.Mapi.MapiMessage htmlMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(htmlEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                        string email_details = String.Empty;

                                                                        string attachmentStr = string.Empty;

                                                                        // Each attachment contributes its long file name,
                                                                        // else its display name, else its short file name,
                                                                        // and a name that stays empty is left out. Every
                                                                        // name is followed by a comma, so "a.pdf" and
                                                                        // "b.txt" give "a.pdf,b.txt,".
                                                                        foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                        {
                                                                            string attachmentName = string.Empty;
                                                                            if (attch.LongFileName != null)
                                                                                attachmentName = attch.LongFileName;
                                                                            else if (attch.DisplayName != null)
                                                                                attachmentName = attch.DisplayName;
                                                                            else if (attch.FileName != null)
                                                                                attachmentName = attch.FileName;

                                                                            if (attachmentName.Length > 0)
                                                                            {
                                                                                attachmentStr += attachmentName;
                                                                                attachmentStr += ',';
                                                                            }
                                                                        }

                                                                        string charset = string.Empty;
                                                                        try
                                                                        {
                                                                            charset = "utf-8";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        // The header starts with a head element holding a
                                                                        // UTF-8 content-type meta tag. Bold "Label:" lines
                                                                        // follow for Date, From, To, CC, BCC, Subject and
                                                                        // Attachments, each ending in a line break. Each
                                                                        // line sits in its own try, so a value that cannot
                                                                        // be read leaves out just that line.
                                                                        email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + charset + ">";
                                                                        try
                                                                        {
                                                                            if (htmlEmail.Date.ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + htmlEmail.Date.ToString() + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            // From, To, CC and BCC are HTML-encoded with
                                                                            // WebUtility.HtmlEncode, so an address such as "a
                                                                            // <b@c>" is shown as text and not read as markup.
                                                                            if ((htmlEmail.From).ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.From).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            if ((htmlEmail.To).ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.To).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {
                                                                            // The CC and BCC lines appear only when their lists
                                                                            // hold at least one address. The From and To lines
                                                                            // depend on non-empty text.
                                                                            if ((htmlEmail.CC).Count > 0)
                                                                                email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.CC).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            if ((htmlEmail.Bcc).Count > 0)
                                                                                email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.Bcc).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {
                                                                            if (htmlEmail.Subject.Length > 0)
                                                                                email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + htmlEmail.Subject.ToString() + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr + "<br>";

                                                                        // The header is closed with "</head>", the whole
                                                                        // HTML file written by Aspose follows it, and
                                                                        // "</body></html>" is added at the end. The result
                                                                        // replaces the HTML file, encoded as UTF-8.
                                                                        email_details += "</head>";

                                                                        email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                        email_details += "</body></html>";

                                                                        File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(email_details));
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                            }
                                                            else if (iSavingType == 2)
                                                            {
                                                                String strMsgFileName = string.Empty;
                                                                String strFileNamePath = string.Empty;
                                                                strMsgFileName = GetMessageFileName(reloadedEmail, k);
                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".eml";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".eml";
                                                                }

                                                                try
                                                                {
                                                                    FileStream probeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (probeStream != null)
                                                                            probeStream.Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".eml";

                                                                // With emailFormatIndex 3, ".tnef" is appended to
                                                                // the chosen name, so "Report.eml" becomes
                                                                // "Report.eml.tnef". The content is still saved with
                                                                // the default EML options.
                                                                if (this.emailFormatIndex == 3)
                                                                    strFileNamePath += ".tnef";

                                                                reloadedEmail.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultEml);
                                                            }
                                                            else if (iSavingType == 4)
                                                                mboxWriter.WriteMessage(reloadedEmail);
                                                            else if (iSavingType == 5)
                                                            {
                                                                String tempMsgPath = folderPath + '\\' + k + ".msg";
                                                                reloadedEmail.Save(tempMsgPath, Aspose.Email.SaveOptions.DefaultMsgUnicode);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage htmlEmail = Aspose.Email.MailMessage.Load(tempMsgPath);
                                                                    // The intermediate HTML is always k.html in the
                                                                    // target directory, without the clash check used for
                                                                    // final names. It is deleted at the end of this
                                                                    // branch.
                                                                    String htmlPath = folderPath + '\\' + k + ".html";
                                                                    htmlEmail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(tempMsgPath))
                                                                        File.Delete(tempMsgPath);

                                                                    byte[] bytes = File.ReadAllBytes(htmlPath);

                                                                    Aspose.Email.Mapi.MapiMessage htmlMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(htmlEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                    {
                                                                        string attachmentName = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            attachmentName = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            attachmentName = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            attachmentName = attch.FileName;

                                                                        if (attachmentName.Length > 0)
                                                                        {
                                                                            attachmentStr += attachmentName;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string charset = string.Empty;
                                                                    try
                                                                    {
                                                                        charset = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + charset + ">";
                                                                    try
                                                                    {
                                                                        if (htmlEmail.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + htmlEmail.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((htmlEmail.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (htmlEmail.Subject.Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + htmlEmail.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (attachmentStr.Length > 0)
                                                                        email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr + "<br>";

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String strFileNamePath = string.Empty;
                                                                    // The PDF name comes from GetMessageFileName for the
                                                                    // loaded copy, with the usual clash suffix and
                                                                    // probe, and falls back to k.pdf.
                                                                    strMsgFileName = GetMessageFileName(htmlEmail, k);

                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".pdf";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".pdf";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream probeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (probeStream != null)
                                                                                probeStream.Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".pdf";

                                                                    // Without attachments, the PDF is rendered straight
                                                                    // to its final path. With attachments, it is
                                                                    // rendered to temp_file.pdf in the target directory,
                                                                    // and the final file is the stamped copy that
                                                                    // carries the embedded files.
                                                                    String pdfRenderPath = strFileNamePath;

                                                                    if (htmlMapiMessage.Attachments.Count > 0)
                                                                        pdfRenderPath = folderPath + '\\' + "temp_file" + ".pdf";

                                                                    NReco.PdfGenerator.HtmlToPdfConverter htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();

                                                                    try
                                                                    {
                                                                        // A rendering failure is caught so that the retry
                                                                        // below can try again.
                                                                        htmlToPdf.GeneratePdfFromFile(htmlPath, null, pdfRenderPath);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    // When the render produced no file, the HTML is
                                                                    // copied to temp_file.html in the user's temp folder
                                                                    // and rendered there to temp_file.pdf. The result is
                                                                    // copied to the render path, and both temp files are
                                                                    // then deleted. This retry has no catch of its own,
                                                                    // so a second failure ends the branch through the
                                                                    // outer catch.
                                                                    if (!File.Exists(pdfRenderPath))
                                                                    {
                                                                        String tempHtmlPath = Path.GetTempPath();
                                                                        String tempPdfPath = Path.GetTempPath();
                                                                        tempPdfPath = tempPdfPath + "temp_file" + ".pdf";

                                                                        tempHtmlPath = tempHtmlPath + "temp_file" + ".html";

                                                                        if (File.Exists(htmlPath))
                                                                            File.Copy(htmlPath, tempHtmlPath, true);

                                                                        htmlToPdf.GeneratePdfFromFile(tempHtmlPath, null, tempPdfPath);
                                                                        if (File.Exists(tempPdfPath))
                                                                            File.Copy(tempPdfPath, pdfRenderPath, true);

                                                                        File.Delete(tempHtmlPath);
                                                                        File.Delete(tempPdfPath);
                                                                    }

                                                                    // The stamper reads the rendered PDF and writes a
                                                                    // copy to temp_file1.pdf. Each attachment is
                                                                    // embedded in that copy as a file attachment.
                                                                    String stampedPdfPath = folderPath + '\\' + "temp_file1" + ".pdf";
                                                                    iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(pdfRenderPath);
                                                                    FileStream fileStream = new FileStream(stampedPdfPath, FileMode.Create);

                                                                    iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fileStream);
                                                                    PdfWriter writer = stamper.Writer;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                    {
                                                                        string attachmentName = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            attachmentName = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            attachmentName = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            attachmentName = attch.FileName;

                                                                        try
                                                                        {
                                                                            if (attachmentName != null)
                                                                            {
                                                                                // Each attachment is saved under its bare name in
                                                                                // the target directory and embedded from that path.
                                                                                // The same path string is also used as the display
                                                                                // text. The saved file is then deleted. A failure
                                                                                // with one attachment is caught, and the others are
                                                                                // still embedded.
                                                                                String sFile = folderPath + '\\' + Path.GetFileName(attachmentName);
                                                                                attch.Save(sFile);
                                                                                PdfFileSpecification fs = PdfFileSpecification.FileEmbedded(writer, sFile, sFile, null);
                                                                                writer.AddFileAttachment(sFile, fs);
                                                                                if (File.Exists(sFile))
                                                                                    File.Delete(sFile);
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                    }
                                                                    // Closing the stamper completes temp_file1.pdf
                                                                    // before it is checked and copied below.
                                                                    stamper.Close();

                                                                    // With attachments, the unstamped render is deleted,
                                                                    // the stamped file is copied to the final name, and
                                                                    // the stamped file is then removed. Without
                                                                    // attachments, the render already sits at the final
                                                                    // name, so the stamped copy is only deleted.
                                                                    if (File.Exists(stampedPdfPath) && htmlMapiMessage.Attachments.Count > 0)
                                                                    {
                                                                        if (File.Exists(pdfRenderPath))
                                                                            File.Delete(pdfRenderPath);

                                                                        File.Copy(stampedPdfPath, strFileNamePath);
                                                                        File.Delete(stampedPdfPath);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (File.Exists(stampedPdfPath))
                                                                            File.Delete(stampedPdfPath);
                                                                    }

                                                                    if (File.Exists(htmlPath))
                                                                        File.Delete(htmlPath);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 6)
                                                            {
                                                                // The mail passes through a temporary k.eml, not
                                                                // through MSG as in the branch above, before the
                                                                // HTML is made from the loaded copy.
                                                                String tempEmlPath = folderPath + '\\' + k + ".eml";
                                                                reloadedEmail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage htmlEmail = Aspose.Email.MailMessage.Load(tempEmlPath);
                                                                    String htmlPath = folderPath + '\\' + k + ".html";
                                                                    htmlEmail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(tempEmlPath))
                                                                        File.Delete(tempEmlPath);

                                                                    byte[] bytes = File.ReadAllBytes(htmlPath);

                                                                    Aspose.Email.Mapi.MapiMessage htmlMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(htmlEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                    {
                                                                        string attachmentName = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            attachmentName = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            attachmentName = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            attachmentName = attch.FileName;

                                                                        // Each attachment file keeps only the last part of
                                                                        // its name. The files go into one attachements_temp
                                                                        // directory per target directory, shared by every
                                                                        // mail written there, and they stay there after the
                                                                        // PDF is made.
                                                                        attachmentName = Path.GetFileName(attachmentName);

                                                                        String attachmentsFolder = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(attachmentsFolder))
                                                                        {
                                                                            Directory.CreateDirectory(attachmentsFolder);
                                                                        }

                                                                        String attachmentPath = attachmentsFolder + '\\' + attachmentName;

                                                                        // On a clash with a file already saved, k and an
                                                                        // underscore are put in front of the name. A second
                                                                        // "a.pdf", from document 5, is saved as "5_a.pdf",
                                                                        // and the header lists that changed name.
                                                                        if (File.Exists(attachmentPath))
                                                                        {
                                                                            attachmentName = k + "_" + attachmentName;
                                                                            attachmentPath = attachmentsFolder + '\\' + attachmentName;
                                                                        }

                                                                        attch.Save(attachmentPath);

                                                                        if (attachmentName.Length > 0)
                                                                        {
                                                                            attachmentStr += attachmentName;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string charset = string.Empty;
                                                                    try
                                                                    {
                                                                        charset = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + charset + ">";
                                                                    try
                                                                    {
                                                                        if (htmlEmail.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + htmlEmail.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((htmlEmail.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (htmlEmail.Subject.Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + htmlEmail.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    // Setting HtmlBody to the assembled text makes the
                                                                    // printed PDF show the field header above the mail
                                                                    // body. The same text is also written to the HTML
                                                                    // file.
                                                                    htmlEmail.HtmlBody = email_details;

                                                                    File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String strFileNamePath = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(htmlEmail, k);

                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".pdf";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".pdf";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream probeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (probeStream != null)
                                                                                probeStream.Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".pdf";

                                                                    // MailPrinter writes the message as PDF to the
                                                                    // chosen name, with FormattingFlags set to None
                                                                    // before printing.
                                                                    Aspose.Email.Printing.MailPrinter print = new Aspose.Email.Printing.MailPrinter();
                                                                    print.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;

                                                                    print.Print(htmlEmail, strFileNamePath, Aspose.Email.Printing.PrintFormat.Pdf);

                                                                    // Only the HTML file is deleted afterwards. The
                                                                    // attachment files under attachements_temp stay.
                                                                    if (File.Exists(htmlPath))
                                                                        File.Delete(htmlPath);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 7)
                                                            {
                                                                String tempEmlPath = folderPath + '\\' + k + ".eml";
                                                                reloadedEmail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage htmlEmail = Aspose.Email.MailMessage.Load(tempEmlPath);
                                                                    String htmlPath = folderPath + '\\' + k + ".html";
                                                                    htmlEmail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(tempEmlPath))
                                                                        File.Delete(tempEmlPath);

                                                                    byte[] bytes = File.ReadAllBytes(htmlPath);

                                                                    Aspose.Email.Mapi.MapiMessage htmlMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(htmlEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                    {
                                                                        string attachmentName = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            attachmentName = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            attachmentName = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            attachmentName = attch.FileName;

                                                                        attachmentName = Path.GetFileName(attachmentName);

                                                                        String attachmentsFolder = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(attachmentsFolder))
                                                                        {
                                                                            Directory.CreateDirectory(attachmentsFolder);
                                                                        }

                                                                        String attachmentPath = attachmentsFolder + '\\' + attachmentName;

                                                                        if (File.Exists(attachmentPath))
                                                                        {
                                                                            attachmentName = k + "_" + attachmentName;
                                                                            attachmentPath = attachmentsFolder + '\\' + attachmentName;
                                                                        }

                                                                        attch.Save(attachmentPath);

                                                                        if (attachmentName.Length > 0)
                                                                        {
                                                                            attachmentStr += attachmentName;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string charset = string.Empty;
                                                                    try
                                                                    {
                                                                        charset = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + charset + ">";
                                                                    try
                                                                    {
                                                                        if (htmlEmail.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + htmlEmail.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((htmlEmail.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (htmlEmail.Subject.Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + htmlEmail.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    htmlEmail.HtmlBody = email_details;

                                                                    File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String strFileNamePath = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(htmlEmail, k);

                                                                    // The DOC name follows the usual clash suffix and
                                                                    // probe rules and falls back to k.doc.
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".doc";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".doc";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream probeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (probeStream != null)
                                                                                probeStream.Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".doc";

                                                                    // useOffice converts the HTML file on disk, header
                                                                    // included, in the HTML_to_DOC direction. The
                                                                    // HtmlBody set above is not what it reads.
                                                                    useOffice.ConvertFile(htmlPath, strFileNamePath, eDirection.HTML_to_DOC);

                                                                    if (File.Exists(htmlPath))
                                                                        File.Delete(htmlPath);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 8)
                                                            {
                                                                // The temporary k.eml is written in the target
                                                                // directory and removed once the HTML exists, as in
                                                                // the DOC branch.
                                                                String tempEmlPath = folderPath + '\\' + k + ".eml";
                                                                reloadedEmail.Save(tempEmlPath, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage htmlEmail = Aspose.Email.MailMessage.Load(tempEmlPath);
                                                                    String htmlPath = folderPath + '\\' + k + ".html";
                                                                    htmlEmail.Save(htmlPath, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(tempEmlPath))
                                                                        File.Delete(tempEmlPath);

                                                                    byte[] bytes = File.ReadAllBytes(htmlPath);

                                                                    Aspose.Email.Mapi.MapiMessage htmlMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(htmlEmail, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in htmlMapiMessage.Attachments)
                                                                    {
                                                                        string attachmentName = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            attachmentName = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            attachmentName = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            attachmentName = attch.FileName;

                                                                        attachmentName = Path.GetFileName(attachmentName);

                                                                        String attachmentsFolder = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(attachmentsFolder))
                                                                            Directory.CreateDirectory(attachmentsFolder);

                                                                        String attachmentPath = attachmentsFolder + '\\' + attachmentName;

                                                                        if (File.Exists(attachmentPath))
                                                                        {
                                                                            attachmentName = k + "_" + attachmentName;
                                                                            attachmentPath = attachmentsFolder + '\\' + attachmentName;
                                                                        }

                                                                        attch.Save(attachmentPath);

                                                                        if (attachmentName.Length > 0)
                                                                        {
                                                                            attachmentStr += attachmentName;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string charset = string.Empty;
                                                                    try
                                                                    {
                                                                        charset = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + charset + ">";
                                                                    try
                                                                    {
                                                                        if (htmlEmail.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + htmlEmail.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((htmlEmail.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((htmlEmail.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((htmlEmail.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (htmlEmail.Subject.Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + htmlEmail.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    htmlEmail.HtmlBody = email_details;

                                                                    File.WriteAllBytes(htmlPath, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String strFileNamePath = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(htmlEmail, k);

                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".docx";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".docx";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream probeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (probeStream != null)
                                                                                probeStream.Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".docx";

                                                                    useOffice.ConvertFile(htmlPath, strFileNamePath, eDirection.HTML_to_DOCX);

                                                                    if (File.Exists(htmlPath))
                                                                        File.Delete(htmlPath);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 9)
                                                            {
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = GetMessageFileName(reloadedEmail, k);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".eml";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".eml";
                                                                }

                                                                try
                                                                {
                                                                    FileStream probeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (probeStream != null)
                                                                            probeStream.Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".eml";

                                                                reloadedEmail.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultEml);
                                                            }
                                                            else if (iSavingType == 10)
                                                            {
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = GetMessageFileName(reloadedEmail, k);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".dxl";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".dxl";
                                                                }

                                                                try
                                                                {
                                                                    FileStream probeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (probeStream != null)
                                                                            probeStream.Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".dxl";

                                                                try
                                                                {
                                                                    // The DXL text is written as UTF-8 bytes. A failed
                                                                    // export is caught after the probe has already
                                                                    // deleted its file, so no file is written for that
                                                                    // mail.
                                                                    NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                    String txt = dXLExporter.Export(notesdoc);
                                                                    System.IO.File.WriteAllBytes(strFileNamePath, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                }
                                                                catch { }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                // GetNextDocument returns the document entry after
                                                // viewEntry, or nothing at the end of the view,
                                                // which ends the loop.
                                                viewEntry = viewNav.GetNextDocument(viewEntry);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The mbox stream and writer are closed once, after the
                                        // view's last document, so every mail of the view is
                                        // written into one open file.
                                        if (iSavingType == 4 && mboxWriter != null)
                                        {
                                            fileStreamMbox.Close();
                                            mboxWriter.Dispose();
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The local references to the navigator and view are dropped
                                    // after each view. The session and database stay in use for
                                    // the next entry.
                                    if (viewNav != null)
                                        viewNav = null;
                                    if (notesView != null)
                                        notesView = null;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // The database reference is dropped after every entry has been handled. The
                    // Notes session is not closed in this method.
                    if (db != null)
                        db = null;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }
    }
}
