/*
 * Builds the wizard's left tree of Notes databases and their mail views, either from a chosen
 * folder or from the files picked in openFileDialog. Every node is created through
 * treeViewLeftMenu.Invoke with AddTreeNode, which leaves the new node in addedNode; the caller
 * copies it to a local at once, before the next Invoke overwrites it. For picked files, one Notes
 * session opens each database in turn, and its views are matched by name or first-document title
 * and passed to BuildTreeNodes under that database's node. Runs that reach the end or fail inside
 * the main try call FinishTreeLoad. A failed Notes session instead hides the loading indicators
 * and returns. The delegates at the end give the signatures used for these cross-thread UI calls.
 */
using Domino;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuadeRio;

#nullable disable
namespace QuadeRio
{
    public partial class Wizard : Form
    {
        public void FillTree()
        {
            // Path.GetTempPath ends with a separator, so this yields a folder named NSFWizard
            // directly inside the user's temp directory.
            string wizardTempFolder = Path.GetTempPath() + "NSFWizard";
            // An existing folder is deleted with its contents and recreated, so each run starts
            // empty; any failure here is ignored and the tree is still built.
            try
            {
                if (!Directory.Exists(wizardTempFolder))
                {
                    Directory.CreateDirectory(wizardTempFolder);
                }
                else
                {
                    Directory.Delete(wizardTempFolder, true);
                    Directory.CreateDirectory(wizardTempFolder);
                }
            }
            catch
            {
            }
            try
            {
                Wizard.AddTreeNodeHandler addNode = new Wizard.AddTreeNodeHandler(this.AddTreeNode);
                // When addingFiles is false the root is the chosen folder and ScanFolderForDatabases
                // fills it. Otherwise the root comes from the picked files.
                if (!this.addingFiles)
                {
                    // Reset only in the folder branch; the picked-files branch leaves the count as
                    // it was.
                    this.databaseCount = 0;
                    // Invoke runs AddTreeNode on the tree's thread and waits for it to finish, so
                    // addedNode is only read after the call has run.
                    this.treeViewLeftMenu.Invoke(addNode, null, this.selectedFolderPath, 0, 0);
                    TreeNode folderNode = this.addedNode;
                    // The scan reads folderBrowserDialog.SelectedPath, while the root label above
                    // comes from selectedFolderPath; both are read as they stand.
                    this.ScanFolderForDatabases(this.folderBrowserDialog.SelectedPath, folderNode);
                    this.FinishTreeLoad();
                }
                else
                {
                    string filename = string.Empty;
                    string[] fileNames = this.openFileDialog.FileNames;
                    int fileCount = fileNames.Length;
                    // With nothing picked the whole branch is skipped, including FinishTreeLoad.
                    if (fileNames.Length > 0)
                    {
                        // The folder of the first file labels the root node, e.g. "C:\mail\a.nsf"
                        // gives "C:\mail". If that name has no separator, no root is added and no
                        // database is opened, but the dialog reset and FinishTreeLoad below still
                        // run.
                        int lastIndex = fileNames[0].LastIndexOf(Path.DirectorySeparatorChar);
                        if (lastIndex != -1)
                        {
                            this.selectedFolderPath = fileNames[0].Substring(0, lastIndex);
                            this.treeViewLeftMenu.Invoke(addNode, null, this.selectedFolderPath, 0, 0);
                            TreeNode treeNode = this.addedNode;
                            NotesSession session = null;
                            try
                            {
                                // A failure to create or initialize the session shows a message,
                                // opens a web page, hides the loading indicators and leaves
                                // FillTree without calling FinishTreeLoad.
                                session = new NotesSessionClass();
                                session.Initialize(string.Empty);
                            }
                            catch
                            {
                                string text = "Lotus domino 8 client is not installed error in .............. ???" + Environment.NewLine + "Install Lotus Domino 8 client, restart the program and try again" + Environment.NewLine + "mail LotusToOutlook@galsavia.bg to request Lotus domino 8 client";
                                TopMostMessageBox.Show(text, this.messageCaption, MessageBoxButtons.OK);
                                Process.Start("http://galsavia.com/galsavia-lotustooutlook/download/request-lotus-domino-client.html");
                                this.HideLoadingIndicators();
                                return;
                            }
                            for (int index = 0; index < fileCount; ++index)
                            {
                                filename = fileNames[index];
                                string lotusFilename = string.Empty;
                                // With no separator the display name stays empty. A name ending in
                                // ".nsf2" loses that suffix, so "mail.nsf2" shows as "mail".
                                int lastSeparator = filename.LastIndexOf(Path.DirectorySeparatorChar);
                                if (lastSeparator != -1)
                                    lotusFilename = filename.Substring(lastSeparator + 1);
                                if (lotusFilename.Length > 5)
                                {
                                    string lotusFileExtension = lotusFilename.Substring(lotusFilename.Length - 5, 5);
                                    if (lotusFileExtension == ".nsf2")
                                        lotusFilename = lotusFilename.Replace(lotusFileExtension, "");
                                }
                                // The file's node is added before its database is opened. A file
                                // that fails to open keeps an empty node under the root.
                                this.treeViewLeftMenu.Invoke(addNode, treeNode, lotusFilename, 19, 20);
                                TreeNode databaseNode = this.addedNode;
                                try
                                {
                                    // An empty server name opens the file locally, and false tells
                                    // Notes not to create a database when none exists at that
                                    // path.
                                    this.dbLOTUS = session.GetDatabase(string.Empty, filename, false);
                                }
                                catch
                                {
                                    string text = "Error opening the Notes file: " + lotusFilename + "..............." + "??";
                                    TopMostMessageBox.Show(text, this.messageCaption, MessageBoxButtons.OK);
                                    continue;
                                }
                                if (this.dbLOTUS != null)
                                {
                                    bool matchByTitle = false;
                                    bool isFound = false;
                                    // Pass 0 matches views by name only. Pass 1 runs only if pass
                                    // 0 added nothing, and then also accepts a view whose first
                                    // document's $Title is "Folders/Views". Pass 1 walks every
                                    // view again, so name matches are tried again too.
                                    for (int pass = 0; pass < 2; ++pass)
                                    {
                                        if (isFound)
                                        {
                                            break;
                                        }
                                        if (pass == 1)
                                            matchByTitle = true;
                                        // Recorded from the opened database on each pass, before
                                        // its views are walked.
                                        this.currentDatabasePath = this.dbLOTUS.FileName;
                                        foreach (object view in (IEnumerable) this.dbLOTUS.Views)
                                        {
                                            NotesView notesView = view as NotesView;
                                            // Stays empty when the view has no first document,
                                            // that document has no $Title item, or any of these
                                            // calls throws. The nested catches swallow all three
                                            // cases.
                                            string itemNameValue = string.Empty;
                                            try
                                            {
                                                NotesDocument firstDocument = notesView.GetFirstDocument();
                                                try
                                                {
                                                    NotesItem firstItem = firstDocument.GetFirstItem("$Title");
                                                    if (firstItem.Text != null)
                                                        itemNameValue = firstItem.Text.Trim();
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            // Folder views split three ways. The default view,
                                            // Sent, Drafts, $Calendar and Trash get a plain "Name
                                            // - N message(s)" label. Names starting with ".Folder"
                                            // are skipped. Any other folder is flagged as a
                                            // sub-folder, e.g. "Projects" with 12 entries becomes
                                            // "Searching sub folder named : Projects - 12
                                            // message(s)".
                                            if (notesView.IsFolder)
                                            {
                                                bool isSpecialSubNotesFolder = false;
                                                bool shouldAdd = false;
                                                string str;
                                                if (notesView.IsDefaultView || notesView.Name == "Sent" || (notesView.Name == "Drafts" || notesView.Name == "$Calendar"))
                                                {
                                                    str = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                    shouldAdd = true;
                                                }
                                                else if (notesView.Name == "Trash")
                                                {
                                                    str = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                    shouldAdd = true;
                                                }
                                                else
                                                {
                                                    str = "Searching sub folder named : " + notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                    // IndexOf returning 0 means the name starts with
                                                    // ".Folder"; a match further inside the name does
                                                    // not skip it.
                                                    if (notesView.Name.IndexOf(".Folder", 0) == 0)
                                                        shouldAdd = false;
                                                    else
                                                    {
                                                        shouldAdd = true;
                                                        isSpecialSubNotesFolder = true;
                                                    }
                                                }
                                                if (shouldAdd)
                                                {
                                                    // isFound is set only when a node is built. A
                                                    // database whose only folders start with ".Folder"
                                                    // therefore gets a second pass.
                                                    isFound = true;
                                                    this.BuildTreeNodes(str, databaseNode, itemNameValue, isSpecialSubNotesFolder, notesView.Name);
                                                }
                                            }
                                            else if (notesView.Name == "$Contacts")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "LinkAuthors")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "Sent")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "Drafts")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "$Calendar")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "($Inbox)" || matchByTitle && itemNameValue == "Folders/Views")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "($Trash)")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == "($Task)" && itemNameValue == "Task-Specific Folders")
                                            {
                                                string strSource = notesView.Name + " - " + notesView.EntryCount + " message(s)";
                                                this.BuildTreeNodes(strSource, databaseNode, itemNameValue, false, notesView.Name);
                                                isFound = true;
                                            }
                                            notesView = null;
                                        }
                                    }
                                    // Cleared after each database. If GetDatabase throws for the
                                    // next file, dbLOTUS then stays null rather than holding the
                                    // previous database.
                                    this.dbLOTUS = null;
                                }
                            }
                            if (session != null)
                                session = null;
                        }
                        // The dialog is reset to the first picked file, and that path is kept as
                        // selectedDatabasePath.
                        this.openFileDialog.FileName = fileNames[0];
                        this.selectedDatabasePath = this.openFileDialog.FileName;
                        // Marks that a file selection completed, after the dialog and
                        // selectedDatabasePath have been set.
                        this.fileSelected = true;
                        this.FinishTreeLoad();
                    }
                }
            }
            catch (Exception ex)
            {
                // The user is told, and the tree is finished as far as it was built.
                TopMostMessageBox.Show(ex.Message, this.messageCaption, MessageBoxButtons.OK);
                this.FinishTreeLoad();
            }
        }

        /// <summary>
        /// Worker entry point. FillTree reports its own failures; anything that still escapes it
        /// is swallowed.
        /// </summary>
        private void OnBackgroundWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.FillTree();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Empty completion handler. Finishing the tree is done inside FillTree through
        /// FinishTreeLoad.
        /// </summary>
        private void OnWorkCompleted(object sender, EventArgs e)
        {
        }

        private void OnHelpLinkClicked(object sender, EventArgs e)
        {
            // Joins "mailto:" with the address held in the resources and passes it to
            // Process.Start, which hands it to the system's mail handler.
            Process.Start("mailto:" + QuadeRio.Resources.LotusToOutlookInfoEmail);
        }

        /// <summary>
        /// Empty handler for the form's Shown event.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only calls ExportLotusNotes; it does not rebuild the tree through FillTree.
        /// </summary>
        private void RefreshTree() => this.ExportLotusNotes();

        /// <summary>
        /// Signature used with treeViewLeftMenu.Invoke. A null parent adds a root node, and the
        /// two ints are the node's image indexes.
        /// </summary>
        public delegate void AddTreeNodeHandler(TreeNode parent, string strSource, int iImage, int iSelectedImage);

        /// <summary>
        /// Matches FillTree's shape, taking no arguments and returning nothing.
        /// </summary>
        public delegate void _FillTree();

        /// <summary>
        /// Private delegate types shaped for Invoke calls, here carrying an index, a number and a
        /// grid row position.
        /// </summary>
        private delegate void GridRowHandler(int Index, int No, int iGridRow);

        private delegate void CounterHandler(int counter);

        private delegate void ProgressHandler(int counter);

        private delegate void CompletionHandler();

        private delegate void HideIndicatorsHandler();

        /// <summary>
        /// Each of these carries one exported item (inbox, task, contact or calendar entry)
        /// together with a running count.
        /// </summary>
        private delegate void InBoxUpdateHandler(InBoxClass obj, int counter);

        private delegate void TasksUpdateHandler(TasksClass obj, int counter);

        private delegate void ContactsUpdateHandler(ContactsClass obj, int counter);

        private delegate void CalendarUpdateHandler(CalendarClass obj, int counter);
    }
}
