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
        /// Exports every selected view that belongs to the database at strTreePath. Each entry of
        /// ListSelectedPath that starts with strTreePath is paired by index with ListSelectedTags,
        /// which holds the name of the view to open. iSavingType picks the target. 0 writes into
        /// the PST folder tree under folderInfo_Write. The file targets all write below folderPath:
        /// 1 is MSG, 2 and 9 are EML, 3 is HTML or MHTML, 4 is MBOX, 5 and 6 are PDF, 7 is DOC, 8
        /// is DOCX and 10 is DXL. strCurrentFolder is overwritten for every view before it is read,
        /// so the value passed in is never used. The whole body sits inside try blocks with empty
        /// catches. The method therefore never throws and never reports which views or items were
        /// lost.
        /// </summary>
        public void ReadFolderStructure(int iSavingType, FolderInfo folderInfo_Write, String folderPath, String strTreePath, String strCurrentFolder)
        {
            try
            {
                // Progress is reported as a count of documents: 0 here, then the running k for
                // each document of each view.
                calculateProgress(0);

                // Copies of the caller's starting folder and path. The working variables are moved
                // into subfolders for each view and reset from these copies.
                FolderInfo folderInfok = folderInfo_Write;
                FolderInfo folderInfobook = folderInfo_Write;
                String bakfolderPathk = folderPath;
                String orignalfolderPath = folderPath;

                try
                {
                    // One Notes session serves the whole call. It is also needed later for the DXL
                    // exporter, so it must stay alive for the whole loop.
                    NotesSession Session = null;
                    Session = new NotesSessionClass();
                    Session.Initialize("");
                    Domino.NotesDatabase db = Session.GetDatabase("", strTreePath, false);
                    // Set before any view is read, so it holds the database file name even when
                    // every view later fails.
                    this.strSourceFilePath = db.FileName;
                    Object Location = db.Views;

                    for (int j = 0; j < this.ListSelectedPath.Count; j++)
                    {
                        // A cancel stops before the next selected view; the check inside the
                        // document loop stops before the next document.
                        if (this.cancelRequested)
                            break;

                        // IndexOf with a string compares using the current culture. Only entries
                        // that begin with strTreePath, meaning views of this database, are handled
                        // here.
                        if (this.ListSelectedPath[j].IndexOf(strTreePath, 0) == 0)
                        {
                            bool blContact = false;
                            bool blCalander = false;
                            bool blNoteBook = false;

                            // k counts the documents of this view only and starts again at 0 for
                            // every entry. It drives progress, the demo limit and the numbered
                            // file names.
                            int k = 0;

                            // A scratch folder in the user's temp directory, recreated for every
                            // view. Deleting it drops the numbered .ics and .eml files and the
                            // extracted attachments of the previous view, so names like 3.eml from
                            // different views cannot mix. Failures are ignored. If the folder
                            // cannot be made, the mail scratch files below cannot be written, and
                            // the mails of this view produce no output.
                            string folderX1_ = Path.GetTempPath();
                            folderX1_ += "\\" + "dortenor1_";
                            try
                            {
                                if (!Directory.Exists(folderX1_))
                                {
                                    DirectoryInfo iff_SI_1 = Directory.CreateDirectory(folderX1_);
                                }
                                else
                                {
                                    // Directory.Delete with true removes the folder and everything
                                    // in it. If a file in it is held open, Delete throws, the
                                    // catch ignores it, and the old contents stay.
                                    Directory.Delete(folderX1_, true);
                                    Directory.CreateDirectory(folderX1_);
                                }
                            }
                            catch
                            {
                            }

                            string folderX1 = folderX1_;
                            // Holds the attachments extracted from the Notes documents of this
                            // view. It is cleared together with its parent when the next view
                            // starts.
                            folderX1 += "\\temppstFile";
                            try
                            {
                                if (!Directory.Exists(folderX1))
                                {
                                    DirectoryInfo if_SI_1 = Directory.CreateDirectory(folderX1);
                                }
                                else
                                {
                                    Directory.Delete(folderX1, true);
                                    DirectoryInfo if_SI_1 = Directory.CreateDirectory(folderX1);
                                }
                            }
                            catch
                            {
                            }

                            string strTreePath1Str = string.Empty;
                            try
                            {
                                // Strips the database path and one separator from the selected
                                // entry. With strTreePath "C:\m\a.nsf" and entry
                                // "C:\m\a.nsf\Inbox\Work", the result is "Inbox\Work". An entry
                                // equal to strTreePath itself puts the start index past the end,
                                // Substring throws, and the result is empty.
                                strTreePath1Str = this.ListSelectedPath[j].Substring(strTreePath.Length + 1, this.ListSelectedPath[j].Length - strTreePath.Length - 1);
                            }
                            catch
                            {
                                strTreePath1Str = string.Empty;
                            }

                            string strTempPath2ToUploadTo = string.Empty;
                            string strTempPath2ToUploadTo_dummy = string.Empty;
                            try
                            {
                                // Drops the last segment, so "Inbox\Work" gives "Inbox". Without a
                                // backslash, LastIndexOf returns -1, Substring(0, -1) throws, and
                                // the value is left empty here.
                                strTempPath2ToUploadTo_dummy = strTreePath1Str.Substring(0, strTreePath1Str.LastIndexOf("\\"));
                            }
                            catch
                            {
                                strTempPath2ToUploadTo_dummy = string.Empty;
                            }

                            // A one-segment path such as "Inbox" is used as it is. Longer paths
                            // lose their last segment. The result is the relative folder path that
                            // all output of this view goes to.
                            if (strTempPath2ToUploadTo_dummy.Length > 0)
                                strTempPath2ToUploadTo = strTempPath2ToUploadTo_dummy;
                            else
                                strTempPath2ToUploadTo = strTreePath1Str;

                            string strTagview = string.Empty;

                            try
                            {
                                // An empty tag means there is no view to open, and the entry is
                                // skipped before any folder is made. An index past the end of
                                // ListSelectedTags throws and is caught below, which skips the
                                // entry in the same way.
                                if (this.ListSelectedTags[j].Length > 0)
                                {
                                    Domino.NotesView notesView = db.GetView(this.ListSelectedTags[j]);

                                    Domino.NotesViewNavigator NV = notesView.CreateViewNav(0);

                                    // v1 is the cursor of the document loop below and also
                                    // supplies the first document for the type check. In an empty
                                    // view v1 is null: the type check falls back to the name tests
                                    // alone, the folders are still created, and the loop exports
                                    // nothing.
                                    Domino.NotesViewEntry v1 = NV.GetFirstDocument();

                                    Domino.NotesDocument doc;

                                    try
                                    {
                                        doc = v1.Document;
                                        // The Form item of the view's first document stands for
                                        // the whole view. If reading it fails, strTagview stays
                                        // empty and only the name tests decide the type.
                                        Domino.NotesItem it = doc.GetFirstItem("Form");

                                        if (it.Text != null)
                                            strTagview = it.Text.ToString().Trim();
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        string test_dummycat = strTempPath2ToUploadTo;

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
                                        if (test_dummycat.ToLower().Trim().Contains("contact") || test_dummycat.ToLower().Trim().Contains("basic contact") || test_dummycat.ToLower().Trim().Contains("personal") || test_dummycat.ToLower().Trim().Contains("cntct") ||
                                          strTagview == "Person")
                                            blContact = true;
                                        else if (test_dummycat.ToLower().Trim().Contains("cal") || strTagview == "Appointment")
                                            blCalander = true;
                                        else if (System.Text.RegularExpressions.Regex.IsMatch(test_dummycat.ToLower().Trim(), @"(?<![a-z])nb(?![a-z])"))
                                            blNoteBook = true;
                                    }
                                    catch
                                    {
                                    }

                                    // These checks use continue, which skips the whole entry
                                    // before any folder or file is made. With the events option
                                    // on, a calendar view is kept only when its tag is exactly
                                    // "Appointments". Views of other types pass this test.
                                    if (this.CprcheckBoxEvents.Checked == true)
                                    {
                                        if (blCalander == true)
                                            if (this.ListSelectedTags[j] != "Appointments")
                                                continue;
                                    }
                                    // With the contacts option on, every view not classified as
                                    // contacts is skipped.
                                    if (this.CprcheckBoxContacts.Checked == true)
                                        if (blContact == false)
                                            continue;
                                    // With checkBox_Notes on, only views classified as calendar
                                    // pass. Every other view is skipped here.
                                    if (this.checkBox_Notes.Checked == true)
                                        if (blCalander == false)
                                            continue;

                                    try
                                    {
                                        string string_current_folder = strTempPath2ToUploadTo;

                                        // Resets the working folder and paths to the caller's
                                        // starting point for every view. The walks below move
                                        // folderInfo_Write and folderPath down into subfolders.
                                        // Without this reset, the second view would be created
                                        // inside the folder of the first. folderInfobook and
                                        // orignalfolderPath are reset for the same reason, so the
                                        // "Notes" copies always hang directly under the start
                                        // folder.
                                        folderInfo_Write = folderInfok;
                                        folderInfobook = folderInfok;
                                        folderPath = bakfolderPathk;
                                        orignalfolderPath = bakfolderPathk;

                                        strCurrentFolder = string_current_folder;

                                        String string_current_folder_logging = strCurrentFolder;

                                        // The status text keeps only the last 40 characters and
                                        // adds "..." in front. A 55-character path loses its first
                                        // 15 characters and is shown as 43 characters. Paths of 40
                                        // characters or fewer are shown whole.
                                        if (string_current_folder_logging.Length > 40)
                                        {
                                            string_current_folder_logging = string_current_folder_logging.Remove(0, string_current_folder_logging.Length - 40);
                                            string_current_folder_logging = "..." + string_current_folder_logging;
                                        }

                                        // The shortened path is what appears as the current item.
                                        this.string_Current_Item = string_current_folder_logging;

                                        // memberStr is used up segment by segment by the walks
                                        // below and ends up holding the last segment only.
                                        string memberStr = strTempPath2ToUploadTo;

                                        // Starting at 1 just lets the while loops below begin.
                                        // Each pass then sets it from IndexOf.
                                        int intPos1 = 1;

                                        // PST target: the relative path is walked one segment at a
                                        // time, finding or creating each folder under the current
                                        // one and moving into it. With "Mail\Projects", "Mail" is
                                        // found or added under the start folder, then "Projects"
                                        // under "Mail", and the items of the view go into
                                        // "Projects".
                                        if (iSavingType == 0)
                                        {
                                            while (intPos1 != -1)
                                            {
                                                // Segments are split at backslashes. The last
                                                // segment, after the final backslash, is handled by
                                                // the else branch, which always leaves the loop with
                                                // break.
                                                intPos1 = memberStr.IndexOf('\\');

                                                if (intPos1 != -1)
                                                {
                                                    string strFolderName = memberStr.Substring(0, intPos1);

                                                    #region strFolderName

                                                    try
                                                    {
                                                        strFolderName = strFolderName.Substring(0, strFolderName.LastIndexOf("\\"));
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // A segment is cut at its first '!', so "Inbox!1"
                                                    // becomes "Inbox". A segment that starts with '!'
                                                    // becomes empty.
                                                    int intPos2 = strFolderName.IndexOf('!', 0);
                                                    if (intPos2 != -1)
                                                    {
                                                        strFolderName = strFolderName.Remove(intPos2, strFolderName.Length - intPos2);
                                                    }
                                                    #endregion strFolderName

                                                    string dummy_str1_dest_folder_name = string.Empty;
                                                    // With folder-name encoding on, MapExtension
                                                    // supplies the destination name, and an empty result
                                                    // keeps the name as read. The suffix tests below
                                                    // always use the name before mapping, so mapping
                                                    // cannot change the class a folder gets.
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        dummy_str1_dest_folder_name = MapExtension(strFolderName);

                                                    string dummy_str_ori_folder = strFolderName;
                                                    if (dummy_str1_dest_folder_name.Length > 0)
                                                        strFolderName = dummy_str1_dest_folder_name;

                                                    // A folder of the same name that already exists is
                                                    // reused as it is, whatever its container class.
                                                    // Only a missing folder is created with the class
                                                    // chosen below.
                                                    FolderInfo subFolder = folderInfo_Write.GetSubFolder(strFolderName, true);
                                                    if (subFolder == null)
                                                    {
                                                        // A missing folder gets its container class from the
                                                        // suffix of the name as read, tested in this order.
                                                        // "_.db", a trailing "nb" or the notebook flag give
                                                        // IPF.StickyNote. "_c.ns" gives the calendar folder.
                                                        // "_m.ns" gives the contacts folder. "_s.ns" gives
                                                        // the notes folder. "_r.ns" and "_dr.ns" give
                                                        // drafts, and "_d.ns" gives deleted items. Then come
                                                        // "cal" or the calendar flag, then "cntct" or the
                                                        // contact flag, and otherwise a plain folder. The
                                                        // view's type flags apply to every new segment of
                                                        // the path, not only the last. The parent folders of
                                                        // a notebook, calendar or contact view are therefore
                                                        // created with that view's class.
                                                        if (dummy_str_ori_folder.ToLower().EndsWith("_.db"))
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("nb") || blNoteBook)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.StickyNote");
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_c.ns"))
                                                        {
                                                            // Predefined folders are made only when the current
                                                            // folder is the PST root, compared by reference with
                                                            // personalStorage.RootFolder. Deeper in the tree,
                                                            // these suffixes get an ordinary subfolder with the
                                                            // class named in their branch. If
                                                            // CreatePredefinedFolder throws, an ordinary
                                                            // subfolder of the same name is added instead.
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_m.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(strFolderName, StandardIpmFolder.Contacts);
                                                                }
                                                                catch
                                                                {
                                                                    // For contacts, the fallback is the store's existing
                                                                    // predefined Contacts folder rather than a new
                                                                    // folder. It keeps its own name, not strFolderName,
                                                                    // and later segments and items of this view go into
                                                                    // it.
                                                                    folderInfo_Write = personalStorage.GetPredefinedFolder(StandardIpmFolder.Contacts);
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Contact");
                                                        }
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_s.ns"))
                                                        {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_r.ns") || dummy_str_ori_folder.ToLower().EndsWith("_dr.ns"))
                                                        {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_d.ns"))
                                                        {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("cal") || blCalander)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Appointment");
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("cntct") || blContact)
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName, "IPF.Contact");
                                                        else
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(strFolderName);
                                                    }
                                                    else
                                                        folderInfo_Write = subFolder;

                                                    // Removes the handled segment and its backslash, so
                                                    // "Mail\Projects" continues as "Projects".
                                                    memberStr = memberStr.Remove(0, intPos1 + 1);
                                                }
                                                else
                                                {
                                                    // The last segment is cut at '!' and mapped through
                                                    // MapExtension in the same way as the others.
                                                    int intPos2 = memberStr.IndexOf('!', 0);
                                                    if (intPos2 != -1)
                                                    {
                                                        memberStr = memberStr.Remove(intPos2, memberStr.Length - intPos2);
                                                    }

                                                    string dummy_str1_dest_folder_name = string.Empty;
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        dummy_str1_dest_folder_name = MapExtension(memberStr);

                                                    string dummy_str_ori_folder = memberStr;

                                                    if (dummy_str1_dest_folder_name.Length > 0)
                                                        memberStr = dummy_str1_dest_folder_name;

                                                    // Same lookup and class choice as for the earlier
                                                    // segments. Every branch ends in break because this
                                                    // is the last segment.
                                                    FolderInfo subFolder = folderInfo_Write.GetSubFolder(memberStr, true);
                                                    if (subFolder == null)
                                                    {
                                                        if (dummy_str_ori_folder.ToLower().EndsWith("_.db"))
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                            break;
                                                        }
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("nb") || blNoteBook)
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.StickyNote");
                                                            break;
                                                        }
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_c.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_m.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write = personalStorage.CreatePredefinedFolder(memberStr, StandardIpmFolder.Contacts);
                                                                }
                                                                catch
                                                                {
                                                                    // Same fallback as for earlier segments: the items
                                                                    // of this view go into the store's existing
                                                                    // predefined Contacts folder.
                                                                    folderInfo_Write = personalStorage.GetPredefinedFolder(StandardIpmFolder.Contacts);
                                                                }
                                                            }
                                                            else
                                                                folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Contact");
                                                            break;
                                                        }
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_s.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_r.ns") || dummy_str_ori_folder.ToLower().EndsWith("_dr.ns"))
                                                        {
                                                            if (folderInfo_Write == personalStorage.RootFolder)
                                                            {
                                                                try
                                                                {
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("_d.ns"))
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
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("cal") || blCalander)
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Appointment");
                                                            break;
                                                        }
                                                        else if (dummy_str_ori_folder.ToLower().EndsWith("cntct") || blContact)
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr, "IPF.Contact");
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            folderInfo_Write = folderInfo_Write.AddSubFolder(memberStr);
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        folderInfo_Write = subFolder;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Events option in PST: a calendar view is also copied
                                            // into a folder named "Notes" directly under the
                                            // caller's start folder. Appointments then land both
                                            // in their own folder and in "Notes". The name goes
                                            // through MapExtension like the other folder names.
                                            if (this.CprcheckBoxEvents.Checked)
                                            {
                                                if (blCalander == true)
                                                {
                                                    string strTempPath2ToUploadToCal = "Notes";
                                                    String dummy_str1_Phmiddlename = string.Empty;
                                                    if (this.Im_Encode_Folder_Name.Checked)
                                                        dummy_str1_Phmiddlename = MapExtension(strTempPath2ToUploadToCal);

                                                    string str1_dummy_str_ori_folder = strTempPath2ToUploadToCal;
                                                    if (dummy_str1_Phmiddlename.Length > 0)
                                                        strTempPath2ToUploadToCal = dummy_str1_Phmiddlename;

                                                    // folderInfobook was reset to the start folder for
                                                    // this view, so "Notes" is always looked up at that
                                                    // level, not under the folder the walk reached.
                                                    FolderInfo subFolder = folderInfobook.GetSubFolder(strTempPath2ToUploadToCal, true);
                                                    if (subFolder == null)
                                                    {
                                                        // blCalander is true in this branch, so a missing
                                                        // "Notes" folder is always created here, with class
                                                        // IPF.Appointment.
                                                        if (str1_dummy_str_ori_folder.ToLower().EndsWith("cal") || blCalander)
                                                            folderInfobook = folderInfobook.AddSubFolder(strTempPath2ToUploadToCal, "IPF.Appointment");
                                                    }
                                                    else
                                                        folderInfobook = subFolder;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For type 9, a calendar view's folderPath is rebuilt
                                            // with a trailing separator. "D:\out\Mail" is cut to
                                            // "D:\out" and becomes "D:\out\Mail\". Paths joined to
                                            // it below then contain a doubled separator, which
                                            // Windows path handling accepts. A folderPath without
                                            // a backslash is left unchanged.
                                            if ((iSavingType == 9) && (blCalander == true))
                                            {
                                                int intPosLast = folderPath.LastIndexOf('\\');

                                                if (intPosLast != -1)
                                                {
                                                    string dummy_folder_move_last = folderPath.Substring(intPosLast + 1);
                                                    folderPath = folderPath.Remove(intPosLast, folderPath.Length - intPosLast);
                                                    folderPath = folderPath + "\\" + dummy_folder_move_last + "\\";

                                                    if (!Directory.Exists(folderPath))
                                                    {
                                                        DirectoryInfo if_SI_1 = Directory.CreateDirectory(folderPath);
                                                    }
                                                }
                                            }

                                            // File targets: the same walk on disk, creating one
                                            // directory per segment and moving folderPath into it.
                                            // Segment names are only cut at '!'. Unlike the PST
                                            // walk, they are not passed through MapExtension, and
                                            // the view type plays no part here.
                                            while (intPos1 != -1)
                                            {
                                                intPos1 = memberStr.IndexOf('\\');

                                                if (intPos1 != -1)
                                                {
                                                    string strFolderName = memberStr.Substring(0, intPos1);

                                                    #region strFolderName

                                                    try
                                                    {
                                                        strFolderName = strFolderName.Substring(0, strFolderName.LastIndexOf("\\"));
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    int intPos2 = strFolderName.IndexOf('!', 0);
                                                    if (intPos2 != -1)
                                                    {
                                                        strFolderName = strFolderName.Remove(intPos2, strFolderName.Length - intPos2);
                                                    }
                                                    #endregion strFolderName

                                                    // folderPath moves into the directory whether or not
                                                    // it existed; only the creation step differs.
                                                    if (!Directory.Exists(folderPath + '\\' + strFolderName))
                                                    {
                                                        folderPath = folderPath + '\\' + strFolderName;
                                                        DirectoryInfo if_SI_1 = Directory.CreateDirectory(folderPath);
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + '\\' + strFolderName;
                                                    }

                                                    memberStr = memberStr.Remove(0, intPos1 + 1);
                                                }
                                                else
                                                {
                                                    int intPos2 = memberStr.IndexOf('!', 0);
                                                    if (intPos2 != -1)
                                                    {
                                                        memberStr = memberStr.Remove(intPos2, memberStr.Length - intPos2);
                                                    }

                                                    if (!Directory.Exists(folderPath + '\\' + memberStr))
                                                    {
                                                        folderPath = folderPath + '\\' + memberStr;
                                                        DirectoryInfo if_SI_1 = Directory.CreateDirectory(folderPath);
                                                    }
                                                    else
                                                    {
                                                        folderPath = folderPath + '\\' + memberStr;
                                                    }

                                                    // The last segment ends the walk. folderPath now
                                                    // names the directory that receives this view's
                                                    // files.
                                                    break;
                                                }
                                            }
                                        }

                                        // Events option on disk: a calendar view also gets a
                                        // "Notes" directory under the caller's start path, and its
                                        // calendar files are written there a second time.
                                        if (this.CprcheckBoxEvents.Checked)
                                        {
                                            if (blCalander == true)
                                            {
                                                string strTempPath2ToUploadToNotesBook_NO = "Notes";

                                                // orignalfolderPath was reset to the start path for
                                                // this view, so "Notes" is always created directly
                                                // under it.
                                                if (!Directory.Exists(orignalfolderPath + '\\' + strTempPath2ToUploadToNotesBook_NO))
                                                {
                                                    orignalfolderPath = orignalfolderPath + '\\' + strTempPath2ToUploadToNotesBook_NO;
                                                    DirectoryInfo if_SI_1 = Directory.CreateDirectory(orignalfolderPath);
                                                }
                                                else
                                                {
                                                    orignalfolderPath = orignalfolderPath + '\\' + strTempPath2ToUploadToNotesBook_NO;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // The MBOX writer lives for the whole view and is closed after
                                    // the document loop. If the file cannot be opened, the writer
                                    // stays null. Each write below then throws inside the
                                    // per-document catch, and the view produces no MBOX output
                                    // while the loop carries on.
                                    MboxrdStorageWriter boxrdStorageWriter = null;
                                    FileStream fileStreamMbox = null;
                                    try
                                    {
                                        if (iSavingType == 4)
                                        {
                                            string dummy1FolderPath2Vcf23 = string.Empty;

                                            int intPosForCheckingProgress = folderPath.LastIndexOf('\\');
                                            if (intPosForCheckingProgress != -1)
                                            {
                                                dummy1FolderPath2Vcf23 = folderPath.Substring(intPosForCheckingProgress + 1);
                                            }
                                            // One MBOX file per directory, named after the
                                            // directory itself: "D:\out\Inbox" gives
                                            // "D:\out\Inbox\Inbox.mbox". When folderPath has no
                                            // backslash, the file name is just ".mbox" inside it.
                                            String strMBoxFilePath = folderPath + "\\" + dummy1FolderPath2Vcf23 + ".mbox";

                                            // Append mode lets several views that map to the same
                                            // directory add to one MBOX file instead of replacing
                                            // it. A file left by an earlier run is appended to as
                                            // well.
                                            if (File.Exists(strMBoxFilePath))
                                            {
                                                // FileMode.Append is only allowed together with
                                                // FileAccess.Write, and it positions writes at the
                                                // end of the existing file.
                                                fileStreamMbox = new FileStream(strMBoxFilePath, FileMode.Append, FileAccess.Write);
                                                boxrdStorageWriter = new MboxrdStorageWriter(fileStreamMbox, false);
                                            }
                                            else
                                            {
                                                fileStreamMbox = new FileStream(strMBoxFilePath, FileMode.Create, FileAccess.Write);
                                                boxrdStorageWriter = new MboxrdStorageWriter(fileStreamMbox, false);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        // One pass per document, in view order. The step to the
                                        // next entry sits after the per-document try, so a failing
                                        // document is skipped and the loop carries on.
                                        while (v1 != null)
                                        {
                                            try
                                            {
                                                // Cancel is checked before each document. The loop
                                                // ends normally, so the MBOX file is still closed
                                                // after it.
                                                if (this.cancelRequested == true)
                                                {
                                                    break;
                                                }

                                                // Demo mode stops each view after 25 documents. k
                                                // runs from 1 to 25 over the first 25 passes, and
                                                // the 26th pass breaks before any processing. k
                                                // restarts at 0 for every selected view, so the
                                                // limit applies per view, not per run.
                                                if (blDemo)
                                                    if (k >= 25)
                                                        break;

                                                // k is raised before the document is processed, so a
                                                // document that fails still uses up its number.
                                                // Numbered file names therefore stay distinct within
                                                // the view. k1 keeps the value before the increment,
                                                // so the k1 + 1 passed to GetMessageFileName equals
                                                // k.
                                                int k1 = k;
                                                k += 1;

                                                // Progress receives the running count within the
                                                // current view, which starts again at 1 for every
                                                // view.
                                                calculateProgress(k);

                                                // Exactly one branch runs per document. The branch
                                                // is chosen by the view's classification, not by the
                                                // document, so every document of a contact view goes
                                                // through the contact mapping.
                                                if (blContact)
                                                {
                                                    try
                                                    {
                                                        Domino.NotesDocument notesdoc_Contact = v1.Document;
                                                        MapiContact contact = new MapiContact();

                                                        // Each field is copied in its own try, so a missing
                                                        // item or a value the setter rejects loses only that
                                                        // field, and the contact is still exported.
                                                        try
                                                        {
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
                                                        // Without a FullName item, the display name is built
                                                        // from the given name and surname joined by one
                                                        // space: "Ann" and "Lee" give "Ann Lee". Either part
                                                        // alone is used by itself.
                                                        try
                                                        {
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
                                                            // The string becomes a MapiContactElectronicAddress
                                                            // through the explicit cast. If the conversion
                                                            // throws, Email1 stays unset.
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
                                                            Domino.NotesItem item = notesdoc_Contact.GetFirstItem("OfficeCountry");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    contact.PhysicalAddresses.WorkAddress.Country = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // From here on, address and phone values are
                                                        // trimmed. The name, title, company, mobile, city
                                                        // and country fields above are copied exactly as
                                                        // read.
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
                                                        // OfficeStreetAddress fills both Street, above, and
                                                        // Address, here.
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
                                                            // Bulk export writes the contact straight away.
                                                            // Without it, only the contacts option leads to
                                                            // output. With neither option set, the contact is
                                                            // built but never written.
                                                            if (this.Im_Export_Bulk.Checked)
                                                            {
                                                                if (iSavingType == 0)
                                                                {
                                                                    if (contact != null)
                                                                    {
                                                                        folderInfo_Write.AddMapiMessageItem(contact);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // DXL exports the Notes document itself, so the
                                                                    // fields mapped into the contact above play no part
                                                                    // in this format.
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
                                                                            NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                            String txt = dXLExporter.Export(notesdoc_Contact);
                                                                            // Export returns the DXL text, which is written as
                                                                            // UTF-8 bytes; Encoding.UTF8.GetBytes adds no byte
                                                                            // order mark.
                                                                            System.IO.File.WriteAllBytes(strMsgFileName_Cont, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                        }
                                                                        catch { }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Every file target other than DXL writes the
                                                                        // contact as a vCard, whatever format iSavingType
                                                                        // otherwise names.
                                                                        String strMsgFileName_Cont = string.Empty;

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
                                                                // The contact is written to a fixed temp file and
                                                                // read back, so the formats below work from the
                                                                // parsed vCard. Any old file is deleted first. If
                                                                // Save then writes nothing, the existence check
                                                                // below fails, instead of the previous contact being
                                                                // read in its place.
                                                                string strTempVcf = Path.GetTempPath();
                                                                strTempVcf = strTempVcf + "tempContact" + ".vcf";

                                                                if (File.Exists(strTempVcf))
                                                                    File.Delete(strTempVcf);

                                                                if (contact != null)
                                                                    contact.Save(strTempVcf, ContactSaveFormat.VCard);

                                                                if (File.Exists(strTempVcf))
                                                                {
                                                                    MapiContact vcardContact = MapiContact.FromVCard(strTempVcf, System.Text.Encoding.UTF8);

                                                                    // vcfFormatIndex 0 writes one .vcf per contact.
                                                                    // Values 1 to 4 add every contact of the directory
                                                                    // to a single file, Calander_cal.ics, through
                                                                    // GetFormatted. Any other value writes nothing for
                                                                    // the contact.
                                                                    int fftest_dummy = this.vcfFormatIndex;
                                                                    if (fftest_dummy == 0)
                                                                    {
                                                                        string strMsgFileName = string.Empty;

                                                                        strMsgFileName = folderPath + '\\' + "Contct" + "_" + k + ".vcf";
                                                                        if (File.Exists(strMsgFileName))
                                                                            strMsgFileName = folderPath + '\\' + "Contct" + "_" + j + "_" + k + ".vcf";

                                                                        if (vcardContact != null)
                                                                            vcardContact.Save(strMsgFileName, ContactSaveFormat.VCard);
                                                                    }
                                                                    else if (fftest_dummy == 1 || fftest_dummy == 2 || fftest_dummy == 3 || fftest_dummy == 4)
                                                                    {
                                                                        string strMsgFileName = string.Empty;
                                                                        strMsgFileName = folderPath + '\\' + "Calander" + "_" + "cal" + ".ics";

                                                                        // The header is written only when the file does not
                                                                        // exist yet. It therefore appears once per
                                                                        // directory, and every later contact is only
                                                                        // appended. All four format values write the same
                                                                        // header text.
                                                                        if (!File.Exists(strMsgFileName))
                                                                        {
                                                                            if (fftest_dummy == 1)
                                                                            {
                                                                                string strhtmlbodyShowRee_1234 = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                // File.WriteAllText creates the file and writes the
                                                                                // header as UTF-8 without a byte order mark.
                                                                                File.WriteAllText(strMsgFileName, strhtmlbodyShowRee_1234);
                                                                            }
                                                                            else if (fftest_dummy == 2)
                                                                            {
                                                                                string strhtmlbodyShowRee_1234 = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, strhtmlbodyShowRee_1234);
                                                                            }
                                                                            else if (fftest_dummy == 3)
                                                                            {
                                                                                string strhtmlbodyShowRee_1234 = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, strhtmlbodyShowRee_1234);
                                                                            }
                                                                            else if (fftest_dummy == 4)
                                                                            {
                                                                                string strhtmlbodyShowRee_1234 = @"BEGIN:VCALENDAR
METHOD:REQUEST
VERSION:2.0
PRODID:Microsoft Exchange Server 2010
";

                                                                                File.WriteAllText(strMsgFileName, strhtmlbodyShowRee_1234);
                                                                            }
                                                                        }

                                                                        string strhtmlbodyShowRee = string.Empty;
                                                                        // GetFormatted gives the text for the chosen format
                                                                        // index. That text is appended to the shared file of
                                                                        // the directory.
                                                                        strhtmlbodyShowRee = GetFormatted(vcardContact, fftest_dummy);

                                                                        File.AppendAllText(strMsgFileName, strhtmlbodyShowRee);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else if (blCalander)
                                                {
                                                    try
                                                    {
                                                        // Scratch file for this event in the view's temp
                                                        // folder, named after the document number, for
                                                        // example 7.ics.
                                                        String strPath2 = folderX1_ + "\\" + k + ".ics";

                                                        Domino.NotesDocument notesdoc_Cal = v1.Document;

                                                        string subject = string.Empty;
                                                        string startDateStr = string.Empty;
                                                        string endDateStr = string.Empty;
                                                        string body = string.Empty;
                                                        string location = string.Empty;
                                                        string repeats = string.Empty;
                                                        string repeatnotime = string.Empty;
                                                        string repeatfreq = string.Empty;
                                                        string repeatweedate = string.Empty;
                                                        string repeatInstances = string.Empty;
                                                        int repeatnotimeCount = 0;
                                                        string repeatendType = string.Empty;
                                                        string sensitivityStr = string.Empty;
                                                        string repeatduration = string.Empty;
                                                        string repeatUntil = string.Empty;

                                                        // As for contacts, each item is read in its own try,
                                                        // and any failure leaves the empty default for that
                                                        // value.
                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("Subject");
                                                            if (item.Text != null)
                                                                subject = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // Start and end are kept as text here and parsed
                                                        // together when the appointment is built.
                                                        try
                                                        {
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
                                                            // The appointment's location is taken from the From
                                                            // item.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("From");
                                                            if (item.Text != null)
                                                                location = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("Body");
                                                            if (item.Text != null)
                                                                body = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("EventType");
                                                            if (item.Text != null)
                                                                repeats = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("OrgConfidential");
                                                            if (item.Text != null)
                                                                sensitivityStr = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatEndType");
                                                            if (item.Text != null)
                                                                repeatendType = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatFor");
                                                            if (item.Text != null)
                                                                repeatnotime = item.Text.ToString().Trim();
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
                                                            // RepeatInstances is counted by its ';'-separated
                                                            // entries, so "a;b;c" gives 3. Text without ';',
                                                            // including empty text, counts as 1. This count
                                                            // later overrides RepeatFor.
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatInstances");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                {
                                                                    repeatInstances = item.Text;

                                                                    int intPos2 = 0;
                                                                    // Each ';' found adds one and drops the text up to
                                                                    // and including it. The final pass finds no ';',
                                                                    // adds one for the remaining entry, and ends the
                                                                    // loop with -1.
                                                                    while (intPos2 != -1)
                                                                    {
                                                                        intPos2 = repeatInstances.IndexOf(';');
                                                                        if (intPos2 != -1)
                                                                        {
                                                                            repeatnotimeCount += 1;

                                                                            repeatInstances = repeatInstances.Remove(0, intPos2 + 1);
                                                                        }
                                                                        else
                                                                        {
                                                                            repeatnotimeCount += 1;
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
                                                            Domino.NotesItem item = notesdoc_Cal.GetFirstItem("RepeatRangeEnd");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    repeatweedate = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // The appointment gets an empty attendee list and no
                                                        // organizer.
                                                        MailAddressCollection mailAddrCollection = new MailAddressCollection();

                                                        // Convert.ToDateTime parses with the current
                                                        // culture. If either date is missing or cannot be
                                                        // read, it throws and the calendar catch takes over.
                                                        // The document then produces no output in any
                                                        // format, including PST and DXL.
                                                        Aspose.Email.Calendar.Appointment apointment = new Appointment(location, Convert.ToDateTime(startDateStr), Convert.ToDateTime(endDateStr), (MailAddress)null, mailAddrCollection);

                                                        try
                                                        {
                                                            apointment.Summary = subject;
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            apointment.Description = body;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            apointment.Save(strPath2, AppointmentSaveFormat.Ics);
                                                        }
                                                        catch
                                                        { }

                                                        // All four patterns are built for every document.
                                                        // Only the one whose name matches EventType is
                                                        // attached further down. Any EventType other than
                                                        // DAILY, WEEKLY, MONTHLY or YEARLY leaves the event
                                                        // without recurrence.
                                                        Aspose.Email.Mapi.MapiCalendarDailyRecurrencePattern strRepeatRecurrance = new MapiCalendarDailyRecurrencePattern();

                                                        try
                                                        {
                                                            if (repeats == "DAILY")
                                                            {
                                                                strRepeatRecurrance.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Day;

                                                                if (repeatfreq.Length > 0)
                                                                    strRepeatRecurrance.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    strRepeatRecurrance.Period = 1;

                                                                // RepeatFor sets a count first, and a non-empty
                                                                // RepeatInstances then replaces it. Convert.ToInt16
                                                                // throws on text that is not a whole number in the
                                                                // Int16 range. That ends this try with the pattern
                                                                // only partly set, and the event is still exported
                                                                // with it.
                                                                if (repeatnotime.Length > 0)
                                                                {
                                                                    strRepeatRecurrance.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    strRepeatRecurrance.OccurrenceCount = (uint)Convert.ToInt16(repeatnotime);
                                                                }
                                                                if (repeatnotimeCount > 0)
                                                                {
                                                                    strRepeatRecurrance.OccurrenceCount = (uint)repeatnotimeCount;
                                                                    strRepeatRecurrance.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        Aspose.Email.Mapi.MapiCalendarWeeklyRecurrencePattern strRepeatRecurrance1 = new MapiCalendarWeeklyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "WEEKLY")
                                                            {
                                                                strRepeatRecurrance1.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Week;

                                                                if (repeatfreq.Length > 0)
                                                                    strRepeatRecurrance1.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    strRepeatRecurrance1.Period = 1;

                                                                if (repeatnotime.Length > 0)
                                                                {
                                                                    strRepeatRecurrance1.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    strRepeatRecurrance1.OccurrenceCount = (uint)Convert.ToInt16(repeatnotime);
                                                                }
                                                                if (repeatnotimeCount > 0)
                                                                {
                                                                    strRepeatRecurrance1.OccurrenceCount = (uint)repeatnotimeCount;
                                                                    strRepeatRecurrance1.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }

                                                                // Weeks start on Sunday. RepeatRangeEnd is matched
                                                                // as a three-letter day code. Codes other than SUN
                                                                // to SAT leave DayOfWeek as the pattern was
                                                                // constructed.
                                                                strRepeatRecurrance1.WeekStartDay = System.DayOfWeek.Sunday;

                                                                if (repeatweedate == "SUN")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Sunday;
                                                                else if (repeatweedate == "MON")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Monday;
                                                                else if (repeatweedate == "TUE")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Tuesday;
                                                                else if (repeatweedate == "WED")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Wednesday;
                                                                else if (repeatweedate == "THU")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Thursday;
                                                                else if (repeatweedate == "FRI")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Friday;
                                                                else if (repeatweedate == "SAT")
                                                                    strRepeatRecurrance1.DayOfWeek = Aspose.Email.Mapi.MapiCalendarDayOfWeek.Saturday;
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        MapiCalendarMonthlyRecurrencePattern strRepeatRecurrance2 = new MapiCalendarMonthlyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "MONTHLY")
                                                            {
                                                                strRepeatRecurrance2.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Month;

                                                                if (repeatfreq.Length > 0)
                                                                    strRepeatRecurrance2.Period = (uint)Convert.ToInt16(repeatfreq);
                                                                else
                                                                    strRepeatRecurrance2.Period = 1;

                                                                if (repeatnotime.Length > 0)
                                                                {
                                                                    strRepeatRecurrance2.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    strRepeatRecurrance2.OccurrenceCount = (uint)Convert.ToInt16(repeatnotime);
                                                                }
                                                                if (repeatnotimeCount > 0)
                                                                {
                                                                    strRepeatRecurrance2.OccurrenceCount = (uint)repeatnotimeCount;
                                                                    strRepeatRecurrance2.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }

                                                                // The day of month is set only when RepeatEndType is
                                                                // "MTH_First", from RepeatRangeEnd read as a number.
                                                                if (repeatendType == "MTH_First" && repeatweedate.Length > 0)
                                                                    strRepeatRecurrance2.Day = (uint)Convert.ToInt16(repeatweedate);
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        Aspose.Email.Mapi.MapiCalendarRecurrencePattern strRepeatRecurrance3 = new MapiCalendarMonthlyRecurrencePattern();
                                                        try
                                                        {
                                                            if (repeats == "YEARLY")
                                                            {
                                                                // A yearly event is expressed as a monthly pattern
                                                                // with a period of 12 months.
                                                                strRepeatRecurrance3.PatternType = Aspose.Email.Mapi.MapiCalendarRecurrencePatternType.Month;
                                                                strRepeatRecurrance3.Period = 12;

                                                                if (repeatnotime.Length > 0)
                                                                {
                                                                    strRepeatRecurrance3.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                    strRepeatRecurrance3.OccurrenceCount = (uint)Convert.ToInt16(repeatnotime);
                                                                }
                                                                if (repeatnotimeCount > 0)
                                                                {
                                                                    strRepeatRecurrance3.OccurrenceCount = (uint)repeatnotimeCount;
                                                                    strRepeatRecurrance3.EndType = Aspose.Email.Mapi.MapiCalendarRecurrenceEndType.EndAfterNOccurrences;
                                                                }
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // The MAPI event takes its values from the
                                                        // appointment built above. Summary and Description
                                                        // must therefore be set on the appointment before
                                                        // this line.
                                                        MapiCalendar mapiCalendar = new MapiCalendar(apointment.Location, apointment.Summary, apointment.Description, apointment.StartDate, apointment.EndDate);

                                                        try
                                                        {
                                                            // The comparisons are exact and case-sensitive, so
                                                            // "Daily" gets no recurrence.
                                                            if (repeats == "DAILY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = strRepeatRecurrance };
                                                            else if (repeats == "WEEKLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = strRepeatRecurrance1 };
                                                            else if (repeats == "MONTHLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = strRepeatRecurrance2 };
                                                            else if (repeats == "YEARLY")
                                                                mapiCalendar.Recurrence = new MapiCalendarEventRecurrence() { RecurrencePattern = strRepeatRecurrance3 };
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
                                                            // PST target: the event goes into the view's folder
                                                            // and, with the events option on, a second copy goes
                                                            // into "Notes". Each add has its own try, so one
                                                            // failing does not stop the other.
                                                            if (iSavingType == 0)
                                                            {
                                                                try
                                                                {
                                                                    folderInfo_Write.AddMapiMessageItem(mapiCalendar);
                                                                }
                                                                catch { }

                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    try
                                                                    {
                                                                        folderInfobook.AddMapiMessageItem(mapiCalendar);
                                                                    }
                                                                    catch { }
                                                                }
                                                            }
                                                            else if (iSavingType == 10)
                                                            {
                                                                String strMsgFileName_Cal = string.Empty;

                                                                // Calendar DXL files are named Doc_k.dxl, the same
                                                                // pattern used for notebook DXL files.
                                                                strMsgFileName_Cal = folderPath + '\\' + "Doc" + "_" + k + ".dxl";

                                                                try
                                                                {
                                                                    NotesDXLExporter dXLExporter = Session.CreateDXLExporter();
                                                                    String txt = dXLExporter.Export(notesdoc_Cal);
                                                                    System.IO.File.WriteAllBytes(strMsgFileName_Cal, System.Text.Encoding.UTF8.GetBytes(txt));
                                                                }
                                                                catch { }

                                                                // With the events option on, the same DXL is also
                                                                // written into the "Notes" directory.
                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    strMsgFileName_Cal = orignalfolderPath + '\\' + "Doc" + "_" + k + ".dxl";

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
                                                                // Other file targets: each event is saved as its own
                                                                // Doc_k.ics, its text is appended to Calendar.ics in
                                                                // the same directory, and the single file is
                                                                // deleted. One Calendar.ics therefore collects every
                                                                // event of the directory.
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = folderPath + '\\' + "Doc" + "_" + k + ".ics";

                                                                String strFileNamePath1 = string.Empty;
                                                                strFileNamePath1 = folderPath + '\\' + "Calendar" + ".ics";

                                                                if (mapiCalendar != null)
                                                                {
                                                                    mapiCalendar.Save(strMsgFileName, AppointmentSaveFormat.Ics);

                                                                    // If reading, appending or deleting fails, the
                                                                    // single Doc_k.ics may stay beside Calendar.ics.
                                                                    try
                                                                    {
                                                                        byte[] bytes11 = File.ReadAllBytes(strMsgFileName);

                                                                        // The file is decoded as UTF-8. File.AppendAllText
                                                                        // creates Calendar.ics on first use and writes UTF-8
                                                                        // without a byte order mark.
                                                                        string mailString11 = System.Text.Encoding.UTF8.GetString(bytes11);

                                                                        File.AppendAllText(strFileNamePath1, mailString11);

                                                                        File.Delete(strMsgFileName);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }

                                                                // With the events option on, the same steps are
                                                                // repeated in the "Notes" directory, which gets its
                                                                // own Calendar.ics.
                                                                if (this.CprcheckBoxEvents.Checked)
                                                                {
                                                                    strMsgFileName = orignalfolderPath + '\\' + "Doc" + "_" + k + ".ics";

                                                                    strFileNamePath1 = string.Empty;
                                                                    strFileNamePath1 = orignalfolderPath + '\\' + "Calendar" + ".ics";

                                                                    if (mapiCalendar != null)
                                                                    {
                                                                        mapiCalendar.Save(strMsgFileName, AppointmentSaveFormat.Ics);

                                                                        try
                                                                        {
                                                                            byte[] bytes11 = File.ReadAllBytes(strMsgFileName);

                                                                            string mailString11 = System.Text.Encoding.UTF8.GetString(bytes11);

                                                                            File.AppendAllText(strFileNamePath1, mailString11);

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
                                                    // Notebook entries are exported as MAPI tasks.
                                                    try
                                                    {
                                                        Domino.NotesDocument notesdoc_Notes = v1.Document;

                                                        string subject = string.Empty;
                                                        string startDateStr = string.Empty;
                                                        string endDateStr = string.Empty;
                                                        string body = string.Empty;

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("Subject");
                                                            if (item.Text != null)
                                                                subject = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("$Categories");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    startDateStr = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("$Color");
                                                            if (item != null)
                                                                if (item.Text != null)
                                                                    endDateStr = item.Text;
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        try
                                                        {
                                                            Domino.NotesItem item = notesdoc_Notes.GetFirstItem("Body");
                                                            if (item.Text != null)
                                                                body = item.Text.ToString().Trim();
                                                        }
                                                        catch
                                                        {
                                                        }

                                                        // Values that cannot be parsed stay at
                                                        // DateTime.MinValue instead of skipping the entry,
                                                        // so the note is exported even without usable dates.
                                                        DateTime time1 = System.DateTime.MinValue;
                                                        DateTime time2 = System.DateTime.MinValue;
                                                        try
                                                        {
                                                            time1 = Convert.ToDateTime(startDateStr);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        try
                                                        {
                                                            time2 = Convert.ToDateTime(endDateStr);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                        // The task takes the subject, body and both dates
                                                        // read above.
                                                        Aspose.Email.Mapi.MapiTask mapiTask = new Aspose.Email.Mapi.MapiTask(subject, body, time1, time2);

                                                        // Type 0 adds the task to the PST folder, and type
                                                        // 10 writes the DXL of the Notes document. Type 9
                                                        // writes nothing for notebook entries. Every other
                                                        // type writes Doc_k.msg.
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
                                                    // below starts from the reloaded copy, email1.
                                                    String strPath2 = folderX1_ + "\\" + k + ".eml";

                                                    // Unlike the other branches, the mail branch has no
                                                    // try of its own at this level. A failure while
                                                    // reading the document is caught by the per-document
                                                    // catch, and the document is skipped.
                                                    Domino.NotesDocument notesdoc = v1.Document;

                                                    string subject = string.Empty;
                                                    string from1 = string.Empty;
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
                                                            subject = item.Text.ToString().Trim();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // The SendTo text becomes the To list of the mail.
                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("SendTo");
                                                        if (item.Text != null)
                                                            from1 = item.Text.ToString().Trim();
                                                        if (from1.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("SendTo");
                                                                if (item.Text != null)
                                                                    from1 = item.Text.ToString().Trim();
                                                            }
                                                            catch
                                                            {
                                                            }

                                                            if (from1.IndexOf("CN=", 0) == 0)
                                                            {
                                                                try
                                                                {
                                                                    item = notesdoc.GetFirstItem("SendTo");
                                                                    if (item.Text != null)
                                                                        from1 = item.Text.ToString().Trim();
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
                                                            cc = item.Text.ToString().Trim();
                                                        if (cc.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("CopyTo");
                                                                if (item.Text != null)
                                                                    cc = item.Text.ToString().Trim();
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
                                                            bcc = item.Text.ToString().Trim();
                                                        if (bcc.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("BlindCopyTo");
                                                                if (item.Text != null)
                                                                    bcc = item.Text.ToString().Trim();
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
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("From");
                                                        if (item.Text != null)
                                                            from = item.Text.ToString().Trim();
                                                        if (from.IndexOf("CN=", 0) == 0)
                                                        {
                                                            try
                                                            {
                                                                item = notesdoc.GetFirstItem("From");
                                                                if (item.Text != null)
                                                                    from = item.Text.ToString().Trim();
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
                                                                        from = item.Text.ToString().Trim();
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
                                                            body = item.Text.ToString().Trim();
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        Domino.NotesItem item = notesdoc.GetFirstItem("PostedDate");
                                                        if (item != null)
                                                            if (item.Text != null)
                                                                date = item.Text;
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Items holds every item of the document. The loop
                                                    // below scans it for attachments.
                                                    Object[] Items = (Object[])notesdoc.Items;

                                                    MailMessage email = new MailMessage();
                                                    // Each address field goes through an explicit
                                                    // conversion from string. A string that cannot be
                                                    // parsed throws and leaves only that field empty;
                                                    // the mail is still exported.
                                                    try
                                                    {
                                                        email.From = (MailAddress)from;
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    try
                                                    {
                                                        email.To = (MailAddressCollection)from1;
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
                                                    // PostedDate is parsed with the current culture. If
                                                    // parsing fails, the message keeps the date it had
                                                    // when it was created.
                                                    try
                                                    {
                                                        email.Date = Convert.ToDateTime(date);
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Only items of type ATTACHMENT are used. The first
                                                    // value of such an item is taken as the attachment's
                                                    // file name within the document.
                                                    foreach (Object item31 in Items)
                                                    {
                                                        try
                                                        {
                                                            // The cast can fail for a value that is not a
                                                            // NotesItem. The catch then skips that entry and the
                                                            // scan goes on.
                                                            Domino.NotesItem nItem = (Domino.NotesItem)item31;
                                                            if (nItem.type == IT_TYPE.ATTACHMENT)
                                                            {
                                                                String filename2 = ((Object[])nItem.Values)[0].ToString();

                                                                // Path.GetFileName keeps the extracted file inside
                                                                // the temp attachment folder even when the stored
                                                                // name contains directory parts.
                                                                String dummyAttach = folderX1 + "\\" + Path.GetFileName(filename2);

                                                                // Attachment files are keyed by bare name inside the
                                                                // view's temp folder. A file of the same name left by
                                                                // an earlier document of the view is deleted first, so
                                                                // it is never attached in place of this one.
                                                                File.Delete(dummyAttach);
                                                                ((Domino.NotesEmbeddedObject)notesdoc.GetAttachment(filename2)).ExtractFile(dummyAttach);

                                                                // An attachment is added only if its file is
                                                                // actually present after extraction. A failed
                                                                // extraction drops just that attachment.
                                                                if (File.Exists(dummyAttach))
                                                                    email.Attachments.Add(new Aspose.Email.Attachment(dummyAttach));
                                                            }
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    try
                                                    {
                                                        // The message is converted to Unicode MAPI form and
                                                        // marked read, then saved to the scratch file.
                                                        Aspose.Email.Mapi.MapiMessage message3 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);
                                                        message3.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        message3.Save(strPath2);
                                                    }
                                                    catch
                                                    { }

                                                    // This file is written only when the MAPI conversion
                                                    // and save above succeeded. If it is missing, the
                                                    // mail produces no output in any target format, PST
                                                    // included, because every branch below starts from
                                                    // the reloaded copy.
                                                    if (File.Exists(strPath2))
                                                    {
                                                        try
                                                        {
                                                            Aspose.Email.MailMessage email1 = Aspose.Email.MailMessage.Load(strPath2);
                                                            Aspose.Email.Mapi.MapiMessage message3 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email1, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                            // Type 0 adds the message to the current PST folder.
                                                            // Every other type writes files below folderPath.
                                                            if (iSavingType == 0)
                                                            {
                                                                folderInfo_Write.AddMessage(message3);
                                                            }
                                                            else if (iSavingType == 1)
                                                            {
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;
                                                                // GetMessageFileName derives the base file name from
                                                                // the message and its number k.
                                                                strMsgFileName = GetMessageFileName(email1, k1 + 1);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".msg";

                                                                // A name that is already taken gets the document
                                                                // number appended: if "Report.msg" exists, the
                                                                // seventh document becomes "Report_7.msg".
                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".msg";
                                                                }

                                                                // Tests the name by creating a file under it. If
                                                                // creation fails, for example because the name
                                                                // cannot be used as a file name, no file exists
                                                                // afterwards and the number alone is used, giving
                                                                // "7.msg". If creation succeeds, the probe file is
                                                                // deleted below, so Save writes a fresh file under
                                                                // that name. The same probe is used for every named
                                                                // output below.
                                                                try
                                                                {
                                                                    FileStream fileeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (fileeStream != null)
                                                                            ((System.IDisposable)fileeStream).Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".msg";

                                                                // DefaultMsgUnicode writes the message as a Unicode
                                                                // MSG file.
                                                                email1.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                                                            }
                                                            else if (iSavingType == 3)
                                                            {
                                                                // emailFormatIndex 7 gives MHTML. Any other value
                                                                // gives HTML with a header block.
                                                                if (this.emailFormatIndex == 7)
                                                                {
                                                                    String strFileNamePath = string.Empty;
                                                                    String strMsgFileName = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(email1, k1 + 1);

                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".mhtml";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".mhtml";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream fileeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (fileeStream != null)
                                                                                ((System.IDisposable)fileeStream).Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".mhtml";

                                                                    email1.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultMhtml);
                                                                }
                                                                else
                                                                {
                                                                    // The HTML path goes through a temporary k.msg. It
                                                                    // is loaded again and deleted once the HTML is
                                                                    // written.
                                                                    String MSG_File_Path221 = folderPath + '\\' + k + ".msg";
                                                                    email1.Save(MSG_File_Path221, Aspose.Email.SaveOptions.DefaultMsgUnicode);

                                                                    try
                                                                    {
                                                                        Aspose.Email.MailMessage email11 = Aspose.Email.MailMessage.Load(MSG_File_Path221);

                                                                        String strMsgFileName = string.Empty;
                                                                        String MSG_File_Path2 = string.Empty;
                                                                        // The same base name rules as for MSG apply, with
                                                                        // ".html" as the extension.
                                                                        strMsgFileName = GetMessageFileName(email1, k1 + 1);

                                                                        MSG_File_Path2 = folderPath + '\\' + strMsgFileName + ".html";

                                                                        if (File.Exists(MSG_File_Path2))
                                                                        {
                                                                            MSG_File_Path2 = string.Empty;
                                                                            MSG_File_Path2 = folderPath + '\\' + strMsgFileName + "_" + k + ".html";
                                                                        }

                                                                        try
                                                                        {
                                                                            FileStream fileeStream = File.Create(MSG_File_Path2);
                                                                            try
                                                                            {
                                                                                File.Create(MSG_File_Path2).Close();
                                                                            }
                                                                            finally
                                                                            {
                                                                                if (fileeStream != null)
                                                                                    ((System.IDisposable)fileeStream).Dispose();
                                                                            }
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        if (File.Exists(MSG_File_Path2))
                                                                            File.Delete(MSG_File_Path2);
                                                                        else
                                                                            MSG_File_Path2 = folderPath + '\\' + k + ".html";

                                                                        email11.Save(MSG_File_Path2, Aspose.Email.SaveOptions.DefaultHtml);

                                                                        if (File.Exists(MSG_File_Path221))
                                                                            File.Delete(MSG_File_Path221);

                                                                        // The bytes are the HTML exactly as Aspose wrote it.
                                                                        // They are read back before the same file is
                                                                        // overwritten with the header block below.
                                                                        byte[] bytes = File.ReadAllBytes(MSG_File_Path2);

                                                                        Aspose.Email.Mapi.MapiMessage message4 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email11, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                        string email_details = String.Empty;

                                                                        string attachmentStr = string.Empty;

                                                                        // Attachment names for the header are taken from
                                                                        // LongFileName first, then DisplayName, then
                                                                        // FileName. Each name is followed by a comma, so two
                                                                        // attachments read "a.pdf,b.doc,". Attachments with
                                                                        // no name at all are not listed.
                                                                        foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                        {
                                                                            string fileName12 = string.Empty;
                                                                            if (attch.LongFileName != null)
                                                                                fileName12 = attch.LongFileName;
                                                                            else if (attch.DisplayName != null)
                                                                                fileName12 = attch.DisplayName;
                                                                            else if (attch.FileName != null)
                                                                                fileName12 = attch.FileName;

                                                                            if (fileName12.Length > 0)
                                                                            {
                                                                                attachmentStr += fileName12;
                                                                                attachmentStr += ',';
                                                                            }
                                                                        }

                                                                        string emailBody1 = string.Empty;
                                                                        try
                                                                        {
                                                                            emailBody1 = "utf-8";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        // Header block layout: a charset meta tag, then one
                                                                        // bold line per field (Date, From, To, CC, BCC,
                                                                        // Subject, Attachments), then "</head>", then the
                                                                        // HTML Aspose wrote, then "</body></html>". Fields
                                                                        // whose text is empty, or whose read throws, are
                                                                        // left out.
                                                                        email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + emailBody1 + "" + ">";
                                                                        try
                                                                        {
                                                                            if (email11.Date.ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + email11.Date.ToString() + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            if ((email11.From).ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.From).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            if ((email11.To).ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.To).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {
                                                                            // CC and BCC lines are added only when their
                                                                            // collections have entries.
                                                                            if ((email11.CC).Count > 0)
                                                                                email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.CC).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }
                                                                        try
                                                                        {
                                                                            if ((email11.Bcc).Count > 0)
                                                                                email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.Bcc).ToString()) + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        try
                                                                        {
                                                                            if (email11.Subject.ToString().Length > 0)
                                                                                email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + email11.Subject.ToString() + "<br>";
                                                                        }
                                                                        catch
                                                                        {
                                                                        }

                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr.ToString() + "<br>";

                                                                        email_details += "</head>";

                                                                        email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                        email_details += "</body></html>";

                                                                        // Overwrites the HTML file in place with the header
                                                                        // block followed by the original HTML.
                                                                        File.WriteAllBytes(MSG_File_Path2, System.Text.Encoding.UTF8.GetBytes(email_details));
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                }
                                                            }
                                                            else if (iSavingType == 2)
                                                            {
                                                                String dummy1FolderPath2Eml = string.Empty;
                                                                String dummyPstFile1 = string.Empty;
                                                                dummy1FolderPath2Eml = GetMessageFileName(email1, k1 + 1);
                                                                dummyPstFile1 = folderPath + '\\' + dummy1FolderPath2Eml + ".eml";

                                                                if (File.Exists(dummyPstFile1))
                                                                {
                                                                    dummyPstFile1 = string.Empty;
                                                                    dummyPstFile1 = folderPath + '\\' + dummy1FolderPath2Eml + "_" + k + ".eml";
                                                                }

                                                                try
                                                                {
                                                                    FileStream fileeStream = File.Create(dummyPstFile1);
                                                                    try
                                                                    {
                                                                        File.Create(dummyPstFile1).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (fileeStream != null)
                                                                            ((System.IDisposable)fileeStream).Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                                if (File.Exists(dummyPstFile1))
                                                                    File.Delete(dummyPstFile1);
                                                                else
                                                                    dummyPstFile1 = folderPath + '\\' + k + ".eml";

                                                                // emailFormatIndex 3 adds ".tnef" after the
                                                                // extension, giving "Report.eml.tnef". The content
                                                                // is still saved with the default EML options.
                                                                if (this.emailFormatIndex == 3)
                                                                    dummyPstFile1 += ".tnef";

                                                                email1.Save(dummyPstFile1, Aspose.Email.SaveOptions.DefaultEml);
                                                            }
                                                            else if (iSavingType == 4)
                                                                boxrdStorageWriter.WriteMessage(email1);
                                                            else if (iSavingType == 5)
                                                            {
                                                                // Type 5 PDF: the mail goes through a temporary
                                                                // k.msg and then k.html carrying the header block.
                                                                // The HTML converter turns that into a PDF, and
                                                                // attachments are embedded afterwards.
                                                                String MSG_File_Path22 = folderPath + '\\' + k + ".msg";
                                                                email1.Save(MSG_File_Path22, Aspose.Email.SaveOptions.DefaultMsgUnicode);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage email11 = Aspose.Email.MailMessage.Load(MSG_File_Path22);
                                                                    String MSG_File_Path2 = folderPath + '\\' + k + ".html";
                                                                    email11.Save(MSG_File_Path2, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(MSG_File_Path22))
                                                                        File.Delete(MSG_File_Path22);

                                                                    byte[] bytes = File.ReadAllBytes(MSG_File_Path2);

                                                                    Aspose.Email.Mapi.MapiMessage message4 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email11, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                    {
                                                                        string fileName12 = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            fileName12 = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            fileName12 = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            fileName12 = attch.FileName;

                                                                        if (fileName12.Length > 0)
                                                                        {
                                                                            attachmentStr += fileName12;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string emailBody1 = string.Empty;
                                                                    try
                                                                    {
                                                                        emailBody1 = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + emailBody1 + "" + ">";
                                                                    try
                                                                    {
                                                                        if (email11.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + email11.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((email11.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (email11.Subject.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + email11.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (attachmentStr.Length > 0)
                                                                        email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr.ToString() + "<br>";

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    File.WriteAllBytes(MSG_File_Path2, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String strFileNamePath = string.Empty;
                                                                    // The PDF is named from the reloaded message, with
                                                                    // the same clash and probe rules as the other named
                                                                    // outputs.
                                                                    strMsgFileName = GetMessageFileName(email11, k1 + 1);

                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + ".pdf";

                                                                    if (File.Exists(strFileNamePath))
                                                                    {
                                                                        strFileNamePath = string.Empty;
                                                                        strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".pdf";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream fileeStream = File.Create(strFileNamePath);
                                                                        try
                                                                        {
                                                                            File.Create(strFileNamePath).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (fileeStream != null)
                                                                                ((System.IDisposable)fileeStream).Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(strFileNamePath))
                                                                        File.Delete(strFileNamePath);
                                                                    else
                                                                        strFileNamePath = folderPath + '\\' + k + ".pdf";

                                                                    String MSG_File_Path_dummy = strFileNamePath;

                                                                    // With attachments, the HTML is first rendered to
                                                                    // temp_file.pdf, because the stamper below reads one
                                                                    // file while writing another. Without attachments,
                                                                    // it is rendered straight to the final name.
                                                                    if (message4.Attachments.Count > 0)
                                                                        MSG_File_Path_dummy = folderPath + '\\' + "temp_file" + ".pdf";

                                                                    // The HTML converter renders the HTML file written
                                                                    // above, including the header block.
                                                                    NReco.PdfGenerator.HtmlToPdfConverter htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();

                                                                    try
                                                                    {
                                                                        htmlToPdf.GeneratePdfFromFile(MSG_File_Path2, null, MSG_File_Path_dummy);
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    // If the converter produced no file, it is tried
                                                                    // once more from a copy of the HTML in the temp
                                                                    // directory. This retry has no try of its own, so a
                                                                    // second failure skips the whole message through the
                                                                    // catch below.
                                                                    if (!File.Exists(MSG_File_Path_dummy))
                                                                    {
                                                                        String tempPath = Path.GetTempPath();
                                                                        String tempPath1 = Path.GetTempPath();
                                                                        tempPath1 = tempPath1 + "temp_file" + ".pdf";

                                                                        tempPath = tempPath + "temp_file" + ".html";

                                                                        if (File.Exists(MSG_File_Path2))
                                                                            File.Copy(MSG_File_Path2, tempPath, true);

                                                                        htmlToPdf.GeneratePdfFromFile(tempPath, null, tempPath1);
                                                                        if (File.Exists(tempPath1))
                                                                            File.Copy(tempPath1, MSG_File_Path_dummy, true);

                                                                        File.Delete(tempPath);
                                                                        File.Delete(tempPath1);
                                                                    }

                                                                    // The stamper always writes temp_file1.pdf. With
                                                                    // attachments, that copy becomes the final file.
                                                                    // Without attachments it is deleted, and the PDF
                                                                    // rendered directly stays.
                                                                    String MSG_File_Path_dummy1 = folderPath + '\\' + "temp_file1" + ".pdf";
                                                                    iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(MSG_File_Path_dummy);
                                                                    FileStream fileStream = new FileStream(MSG_File_Path_dummy1, FileMode.Create);

                                                                    iTextSharp.text.pdf.PdfStamper stamper = new iTextSharp.text.pdf.PdfStamper(reader, fileStream);
                                                                    PdfWriter writer = stamper.Writer;

                                                                    // The names are resolved in the same order as for
                                                                    // the header: LongFileName, then DisplayName, then
                                                                    // FileName.
                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                    {
                                                                        string fileName12 = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            fileName12 = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            fileName12 = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            fileName12 = attch.FileName;

                                                                        try
                                                                        {
                                                                            if (fileName12 != null)
                                                                            {
                                                                                // Each attachment is saved beside the output under
                                                                                // its bare name, embedded into the PDF under that
                                                                                // path, and then deleted. An attachment that fails
                                                                                // is left out without stopping the others.
                                                                                String sFile = folderPath + '\\' + Path.GetFileName(fileName12);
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
                                                                    // Close writes temp_file1.pdf, so it must run before
                                                                    // that file is copied or deleted below.
                                                                    stamper.Close();

                                                                    if (File.Exists(MSG_File_Path_dummy1) && message4.Attachments.Count > 0)
                                                                    {
                                                                        if (File.Exists(MSG_File_Path_dummy))
                                                                            File.Delete(MSG_File_Path_dummy);

                                                                        // The final name was freed by the probe above, so
                                                                        // this copy without overwrite does not meet an
                                                                        // existing file of that name.
                                                                        File.Copy(MSG_File_Path_dummy1, strFileNamePath);
                                                                        File.Delete(MSG_File_Path_dummy1);
                                                                    }
                                                                    else
                                                                    {
                                                                        if (File.Exists(MSG_File_Path_dummy1))
                                                                            File.Delete(MSG_File_Path_dummy1);
                                                                    }

                                                                    // The intermediate HTML is removed, so only the PDF
                                                                    // stays in the directory.
                                                                    if (File.Exists(MSG_File_Path2))
                                                                        File.Delete(MSG_File_Path2);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 6)
                                                            {
                                                                // Type 6 PDF: the mail goes through a temporary
                                                                // k.eml and k.html. MailPrinter then prints it from
                                                                // the message whose HTML body carries the header
                                                                // block.
                                                                String MSG_File_Path = folderPath + '\\' + k + ".eml";
                                                                email1.Save(MSG_File_Path, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage email11 = Aspose.Email.MailMessage.Load(MSG_File_Path);
                                                                    String MSG_File_Path2 = folderPath + '\\' + k + ".html";
                                                                    email11.Save(MSG_File_Path2, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(MSG_File_Path))
                                                                        File.Delete(MSG_File_Path);

                                                                    byte[] bytes = File.ReadAllBytes(MSG_File_Path2);

                                                                    Aspose.Email.Mapi.MapiMessage message4 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email11, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                    {
                                                                        string fileName12 = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            fileName12 = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            fileName12 = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            fileName12 = attch.FileName;

                                                                        fileName12 = Path.GetFileName(fileName12);

                                                                        // Attachments for this format are saved into
                                                                        // "attachements_temp" under the output directory and
                                                                        // stay there; they are not embedded. A name already
                                                                        // present gets the document number as a prefix:
                                                                        // "a.pdf" saved again by document 7 becomes
                                                                        // "7_a.pdf". That prefixed name is the one listed in
                                                                        // the header.
                                                                        String fileName1_22 = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(fileName1_22))
                                                                        {
                                                                            DirectoryInfo df11 = Directory.CreateDirectory(fileName1_22);
                                                                        }

                                                                        String filepath3 = fileName1_22 + '\\' + fileName12;

                                                                        if (File.Exists(filepath3))
                                                                        {
                                                                            // The number prefix makes the name distinct only
                                                                            // against the first file of that name. A third copy
                                                                            // within the same document overwrites the second.
                                                                            string temp1Str = k + "_" + fileName12;
                                                                            fileName12 = temp1Str; filepath3 = fileName1_22 + '\\' + fileName12;
                                                                        }

                                                                        attch.Save(filepath3);

                                                                        if (fileName12.Length > 0)
                                                                        {
                                                                            attachmentStr += fileName12;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string emailBody1 = string.Empty;
                                                                    try
                                                                    {
                                                                        // The charset is fixed to utf-8, which matches the
                                                                        // UTF-8 bytes written to the HTML file below.
                                                                        emailBody1 = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + emailBody1 + "" + ">";
                                                                    try
                                                                    {
                                                                        if (email11.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + email11.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((email11.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (email11.Subject.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + email11.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    // The printer works from the message object, so the
                                                                    // header block and the saved HTML become its HTML
                                                                    // body before printing.
                                                                    email11.HtmlBody = email_details;

                                                                    File.WriteAllBytes(MSG_File_Path2, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String MSG_File_Path_dummy = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(email11, k1 + 1);

                                                                    MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + ".pdf";

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                    {
                                                                        MSG_File_Path_dummy = string.Empty;
                                                                        MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + "_" + k + ".pdf";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream fileeStream = File.Create(MSG_File_Path_dummy);
                                                                        try
                                                                        {
                                                                            File.Create(MSG_File_Path_dummy).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (fileeStream != null)
                                                                                ((System.IDisposable)fileeStream).Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                        File.Delete(MSG_File_Path_dummy);
                                                                    else
                                                                        MSG_File_Path_dummy = folderPath + '\\' + k + ".pdf";

                                                                    Aspose.Email.Printing.MailPrinter print = new Aspose.Email.Printing.MailPrinter();
                                                                    print.FormattingFlags = Aspose.Email.Printing.MessageFormattingFlags.None;

                                                                    // MailPrinter writes the PDF straight to the final
                                                                    // name that the probe freed.
                                                                    print.Print(email11, MSG_File_Path_dummy, Aspose.Email.Printing.PrintFormat.Pdf);

                                                                    if (File.Exists(MSG_File_Path2))
                                                                        File.Delete(MSG_File_Path2);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 7)
                                                            {
                                                                // Type 7 DOC: the same HTML build as type 6, then
                                                                // UseOffice converts the rewritten HTML file.
                                                                // Attachments are saved into "attachements_temp"
                                                                // rather than embedded.
                                                                String MSG_File_Path = folderPath + '\\' + k + ".eml";
                                                                email1.Save(MSG_File_Path, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage email11 = Aspose.Email.MailMessage.Load(MSG_File_Path);
                                                                    String MSG_File_Path2 = folderPath + '\\' + k + ".html";
                                                                    email11.Save(MSG_File_Path2, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(MSG_File_Path))
                                                                        File.Delete(MSG_File_Path);

                                                                    byte[] bytes = File.ReadAllBytes(MSG_File_Path2);

                                                                    Aspose.Email.Mapi.MapiMessage message4 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email11, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                    {
                                                                        string fileName12 = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            fileName12 = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            fileName12 = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            fileName12 = attch.FileName;

                                                                        fileName12 = Path.GetFileName(fileName12);

                                                                        String fileName1_22 = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(fileName1_22))
                                                                        {
                                                                            DirectoryInfo df11 = Directory.CreateDirectory(fileName1_22);
                                                                        }

                                                                        String filepath3 = fileName1_22 + '\\' + fileName12;

                                                                        if (File.Exists(filepath3))
                                                                        {
                                                                            string temp1Str = k + "_" + fileName12;
                                                                            fileName12 = temp1Str; filepath3 = fileName1_22 + '\\' + fileName12;
                                                                        }

                                                                        attch.Save(filepath3);

                                                                        if (fileName12.Length > 0)
                                                                        {
                                                                            attachmentStr += fileName12;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string emailBody1 = string.Empty;
                                                                    try
                                                                    {
                                                                        emailBody1 = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + emailBody1 + "" + ">";
                                                                    try
                                                                    {
                                                                        if (email11.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + email11.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((email11.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (email11.Subject.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + email11.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    email11.HtmlBody = email_details;

                                                                    File.WriteAllBytes(MSG_File_Path2, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String MSG_File_Path_dummy = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(email11, k1 + 1);

                                                                    MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + ".doc";

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                    {
                                                                        MSG_File_Path_dummy = string.Empty;
                                                                        MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + "_" + k + ".doc";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream fileeStream = File.Create(MSG_File_Path_dummy);
                                                                        try
                                                                        {
                                                                            File.Create(MSG_File_Path_dummy).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (fileeStream != null)
                                                                                ((System.IDisposable)fileeStream).Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                        File.Delete(MSG_File_Path_dummy);
                                                                    else
                                                                        MSG_File_Path_dummy = folderPath + '\\' + k + ".doc";

                                                                    // ConvertFile reads the HTML file from disk, so the
                                                                    // rewrite with the header block must come before
                                                                    // this call.
                                                                    useOffice.ConvertFile(MSG_File_Path2, MSG_File_Path_dummy, eDirection.HTML_to_DOC);

                                                                    if (File.Exists(MSG_File_Path2))
                                                                        File.Delete(MSG_File_Path2);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 8)
                                                            {
                                                                // Type 8 DOCX: the same build as type 7, converted
                                                                // with HTML_to_DOCX.
                                                                String MSG_File_Path = folderPath + '\\' + k + ".eml";
                                                                email1.Save(MSG_File_Path, Aspose.Email.SaveOptions.DefaultEml);

                                                                try
                                                                {
                                                                    Aspose.Email.MailMessage email11 = Aspose.Email.MailMessage.Load(MSG_File_Path);
                                                                    String MSG_File_Path2 = folderPath + '\\' + k + ".html";
                                                                    email11.Save(MSG_File_Path2, Aspose.Email.SaveOptions.DefaultHtml);

                                                                    if (File.Exists(MSG_File_Path))
                                                                        File.Delete(MSG_File_Path);

                                                                    byte[] bytes = File.ReadAllBytes(MSG_File_Path2);

                                                                    Aspose.Email.Mapi.MapiMessage message4 = Aspose.Email.Mapi.MapiMessage.FromMailMessage(email11, Aspose.Email.Mapi.MapiConversionOptions.UnicodeFormat);

                                                                    string email_details = String.Empty;

                                                                    string attachmentStr = string.Empty;

                                                                    foreach (Aspose.Email.Mapi.MapiAttachment attch in message4.Attachments)
                                                                    {
                                                                        string fileName12 = string.Empty;
                                                                        if (attch.LongFileName != null)
                                                                            fileName12 = attch.LongFileName;
                                                                        else if (attch.DisplayName != null)
                                                                            fileName12 = attch.DisplayName;
                                                                        else if (attch.FileName != null)
                                                                            fileName12 = attch.FileName;

                                                                        fileName12 = Path.GetFileName(fileName12);

                                                                        String fileName1_22 = folderPath + "\\attachements_temp";

                                                                        if (!Directory.Exists(fileName1_22))
                                                                            Directory.CreateDirectory(fileName1_22);

                                                                        String filepath3 = fileName1_22 + '\\' + fileName12;

                                                                        if (File.Exists(filepath3))
                                                                        {
                                                                            string temp1Str = k + "_" + fileName12;
                                                                            fileName12 = temp1Str; filepath3 = fileName1_22 + '\\' + fileName12;
                                                                        }

                                                                        attch.Save(filepath3);

                                                                        if (fileName12.Length > 0)
                                                                        {
                                                                            attachmentStr += fileName12;
                                                                            attachmentStr += ',';
                                                                        }
                                                                    }

                                                                    string emailBody1 = string.Empty;
                                                                    try
                                                                    {
                                                                        emailBody1 = "utf-8";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    email_details = "<head><meta http-equiv=" + "Content-Type content=" + "text/html; charset=" + emailBody1 + "" + ">";
                                                                    try
                                                                    {
                                                                        if (email11.Date.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Date" + ":" + "</b>" + " " + email11.Date.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.From).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "From" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.From).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.To).ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "To" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.To).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if ((email11.CC).Count > 0)
                                                                            email_details = email_details + "<b>" + "CC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.CC).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }
                                                                    try
                                                                    {
                                                                        if ((email11.Bcc).Count > 0)
                                                                            email_details = email_details + "<b>" + "BCC" + ":" + "</b>" + " " + System.Net.WebUtility.HtmlEncode((email11.Bcc).ToString()) + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (email11.Subject.ToString().Length > 0)
                                                                            email_details = email_details + "<b>" + "Subject" + ":" + "</b>" + " " + email11.Subject.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    try
                                                                    {
                                                                        if (attachmentStr.Length > 0)
                                                                            email_details = email_details + "<b>" + "Attachments" + ":" + "</b>" + " " + attachmentStr.ToString() + "<br>";
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    email_details += "</head>";

                                                                    email_details += System.Text.Encoding.UTF8.GetString(bytes);

                                                                    email_details += "</body></html>";

                                                                    email11.HtmlBody = email_details;

                                                                    File.WriteAllBytes(MSG_File_Path2, System.Text.Encoding.UTF8.GetBytes(email_details));

                                                                    String strMsgFileName = string.Empty;
                                                                    String MSG_File_Path_dummy = string.Empty;
                                                                    strMsgFileName = GetMessageFileName(email11, k1 + 1);

                                                                    MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + ".docx";

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                    {
                                                                        MSG_File_Path_dummy = string.Empty;
                                                                        MSG_File_Path_dummy = folderPath + '\\' + strMsgFileName + "_" + k + ".docx";
                                                                    }

                                                                    try
                                                                    {
                                                                        FileStream fileeStream = File.Create(MSG_File_Path_dummy);
                                                                        try
                                                                        {
                                                                            File.Create(MSG_File_Path_dummy).Close();
                                                                        }
                                                                        finally
                                                                        {
                                                                            if (fileeStream != null)
                                                                                ((System.IDisposable)fileeStream).Dispose();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {
                                                                    }

                                                                    if (File.Exists(MSG_File_Path_dummy))
                                                                        File.Delete(MSG_File_Path_dummy);
                                                                    else
                                                                        MSG_File_Path_dummy = folderPath + '\\' + k + ".docx";

                                                                    // The result code of the conversion is kept in nc111
                                                                    // but not checked.
                                                                    int nc111 = useOffice.ConvertFile(MSG_File_Path2, MSG_File_Path_dummy, eDirection.HTML_to_DOCX);

                                                                    if (File.Exists(MSG_File_Path2))
                                                                        File.Delete(MSG_File_Path2);
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                            else if (iSavingType == 9)
                                                            {
                                                                // Type 9 writes EML named from the message, with the
                                                                // same clash and probe rules as MSG.
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = GetMessageFileName(email1, k1 + 1);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".eml";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".eml";
                                                                }

                                                                try
                                                                {
                                                                    FileStream fileeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (fileeStream != null)
                                                                            ((System.IDisposable)fileeStream).Dispose();
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }

                                                                if (File.Exists(strFileNamePath))
                                                                    File.Delete(strFileNamePath);
                                                                else
                                                                    strFileNamePath = folderPath + '\\' + k + ".eml";

                                                                email1.Save(strFileNamePath, Aspose.Email.SaveOptions.DefaultEml);
                                                            }
                                                            else if (iSavingType == 10)
                                                            {
                                                                // Type 10 exports the Notes document itself as DXL.
                                                                // Only the file name comes from the converted
                                                                // message.
                                                                String strFileNamePath = string.Empty;
                                                                String strMsgFileName = string.Empty;

                                                                strMsgFileName = GetMessageFileName(email1, k1 + 1);

                                                                strFileNamePath = folderPath + '\\' + strMsgFileName + ".dxl";

                                                                if (File.Exists(strFileNamePath))
                                                                {
                                                                    strFileNamePath = string.Empty;
                                                                    strFileNamePath = folderPath + '\\' + strMsgFileName + "_" + k + ".dxl";
                                                                }

                                                                try
                                                                {
                                                                    FileStream fileeStream = File.Create(strFileNamePath);
                                                                    try
                                                                    {
                                                                        File.Create(strFileNamePath).Close();
                                                                    }
                                                                    finally
                                                                    {
                                                                        if (fileeStream != null)
                                                                            ((System.IDisposable)fileeStream).Dispose();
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
                                                                    // A new exporter is created for each document, and
                                                                    // the DXL is written as UTF-8 bytes without a byte
                                                                    // order mark.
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

                                            // Fetches the next entry after the current document is
                                            // finished, so the document order of the view is kept.
                                            try
                                            {
                                                v1 = NV.GetNextDocument(v1);
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The MBOX file stays open for appending while the view's
                                        // documents are written and is released here, once per
                                        // view.
                                        if (iSavingType == 4 && boxrdStorageWriter != null)
                                        {
                                            fileStreamMbox.Close();
                                            boxrdStorageWriter.Dispose();
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    if ((object)NV != null)
                                        NV = null;
                                    if ((object)notesView != null)
                                        notesView = null;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    if ((System.Object)db != null)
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
