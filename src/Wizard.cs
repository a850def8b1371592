/*
 * Drives a Windows Forms window that lists the folders of a mail store in a tree on the left and
 * their items in a grid, with preview and attachment panes beside them. AddNode and AddTreeNode
 * build the tree: AddNode also records each folder's name and parent path in folderInfos, and
 * AddTreeNode reuses the addedNode field for each node it creates. The Update*View methods are
 * handed one record and a status code, possibly from a worker thread. Each one calls itself again
 * on the UI thread through Invoke if needed, then updates the count box and appends one grid row.
 * UpdateProgressText does the same for the progress box.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using NReco.PdfGenerator;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SautinSoft.UseOffice;

namespace QuadeRio {
    public partial class Wizard : Form {

        private bool isExporting = false;
        public Domino.NotesDatabase dbLOTUS;
        private bool isCancelled = false;

        private int segmentCount = 0;

        private bool isDemo = false;

        private int databaseCount;
        /// <summary>
        /// addedNode holds the node most recently created by AddTreeNode, so callers can read it
        /// right after the call to nest further nodes under it.
        /// </summary>
        private TreeNode parentNode, addedNode;
        public int iTotalCalendars = 0;
        private bool addingFiles = false;
        private string selectedFolderPath;
        private string currentDatabasePath;
        private Thread backgroundThread;
        private Thread syncThread;
        private bool fileSelected = false;
        private bool cancelRequested = false;
        private Icon appIcon;
        private int savedGridWidth;
        private int contactCount;
        private int savedPanelWidth;
        private int savedBrowserWidth;
        private int folderCount;
        private int savedListBoxWidth;
        private int pageSize;
        private int savedTabControlWidth;
        private int savedFormWidth;
        private int savedTextBoxX;
        private int progressValue;
        private System.ComponentModel.IContainer components;
        private OpenFileDialog openFileDialog;
        private FolderBrowserDialog folderBrowserDialog;
        private Label statusLabel;
        private SplitContainer mainSplitContainer;
        public TreeView treeViewLeftMenu;
        private DataGridView dataGrid;
        private TextBox countTextBox;
        private Panel previewHeaderPanel;
        private Label subjectLabel;
        private Label ccLabel;
        private Label toLabel;
        private Label fromLabel;
        private Label subjectCaptionLabel;
        private Label fromCaptionLabel;
        private Label toCaptionLabel;
        private Label ccCaptionLabel;
        private Panel rightPanel;
        private TabControl mainTabControl;
        private TabPage browserTabPage;
        private TextBox noBodyTextBox;
        private WebBrowser previewBrowser;
        private TabPage attachmentsTabPage;
        private ListBox attachmentsListBox;
        private TextBox noAttachmentsTextBox;
        private ImageList treeImageList;
        private PictureBox logoPictureBox;
        private GroupBox loadingGroup;
        private ProgressBar progressBar;
        private Label messageLabel;
        private BackgroundWorker backgroundWorker;
        private TextBox progressTextBox;
        private ToolStrip toolStrip;
        private ToolStripLabel aboutToolLabel;
        private ToolStripLabel supportToolLabel;
        private ToolStripLabel addFilesToolLabel;
        private ToolStripLabel importToolLabel;
        private ToolStripLabel addFolderToolLabel;
        private ToolStripLabel exportToolLabel;
        private PictureBox loadingPicture;
        private Button stopButton;
        private ToolStripLabel helpToolLabel;
        private FolderBrowserDialog exportFolderDialog;

        private List<MapiTask> tasks = new List<MapiTask>();
        private int selectedImageIndex = -1;
        private string selectedNodeTag = string.Empty;
        private string applicationTitle = string.Empty;
        private string executableArguments = string.Empty;
        private string messageCaption = string.Empty;
        private List<string> folderNames = new List<string>();
        private List<string> itemFilePaths = new List<string>();
        private List<int> itemSerials = new List<int>();
        private System.Collections.ArrayList recordList = new System.Collections.ArrayList();
        /// <summary>
        /// Overwritten by each inbox record passed to UpdateInboxView, so it holds the attachment
        /// marker of the last row added, not of the selected row.
        /// </summary>
        private string currentAttachment = string.Empty;
        private string selectedDatabasePath = string.Empty;
        /// <summary>
        /// Filled by AddNode with one entry per non-empty folder name, in the order the nodes were
        /// added.
        /// </summary>
        private List<FolderInfoClass> folderInfos = new List<FolderInfoClass>();
        /// <summary>
        /// InitializeComponent must run first because it creates the controls. The closing handler
        /// is attached only after that.
        /// </summary>
        public Wizard() {
            InitializeComponent();
            FormClosing += new FormClosingEventHandler(HandleFormClosing);
        }
        /// <summary>
        /// Adds a child to nodes keyed by ParentFolder and labelled with value. An empty value adds
        /// nothing, neither a node nor a folder record. Any exception is swallowed, so a failure
        /// after nodes.Add leaves a node with no matching record; a null folderInfo is one such
        /// case.
        /// </summary>
        public void AddNode(string ParentFolder, System.Windows.Forms.TreeNodeCollection nodes, string value, Aspose.Email.Storage.Pst.FolderInfo folderInfo) {
            try {

                if (value.Length > 0) {
                    nodes.Add(ParentFolder, value);

                    // nodes[nodes.Count - 1] is taken as the node just added, which relies on Add
                    // appending at the end. The first matching substring wins, so the order of the
                    // tests matters. For example, "Outlook Contacts" gets image 3, not 9, because
                    // "outlook" is tested before "contacts". Names that match none of the tests
                    // keep the collection's default image.
                    if (value.ToLower().Trim().Contains("outlook")) nodes[nodes.Count - 1].ImageIndex = 3;
                    else if (value.ToLower().Trim().Contains("personal folder")) nodes[nodes.Count - 1].ImageIndex = 4;
                    else if (value.ToLower().Trim().Contains("finance")) nodes[nodes.Count - 1].ImageIndex = 5;
                    else if (value.ToLower().Trim().Contains("accrual")) nodes[nodes.Count - 1].ImageIndex = 8;
                    else if (value.ToLower().Trim().Contains("friends")) nodes[nodes.Count - 1].ImageIndex = 2;
                    else if (value.ToLower().Trim().Contains("department")) nodes[nodes.Count - 1].ImageIndex = 14;
                    else if (value.ToLower().Trim().Contains("admin")) nodes[nodes.Count - 1].ImageIndex = 17;
                    else if (value.ToLower().Trim().Contains("deleted items")) nodes[nodes.Count - 1].ImageIndex = 18;
                    else if (value.ToLower().Trim().Contains("contacts")) nodes[nodes.Count - 1].ImageIndex = 9;
                    else if (value.ToLower().Trim().Contains("news feed")) nodes[nodes.Count - 1].ImageIndex = 13;
                    else if (value.ToLower().Trim().Contains("calendar")) nodes[nodes.Count - 1].ImageIndex = 6;

                    // Parent is the full path that folderInfo reports, not the ParentFolder key
                    // passed in.
                    FolderInfoClass oFolderInfoClass = new FolderInfoClass() {
                        FolderName = value,
                        Parent = folderInfo.RetrieveFullPath()
                    };
                    folderInfos.Add(oFolderInfoClass);
                }
            } catch {
            }
        }
        /// <summary>
        /// This method is used in thread to update as scanning progress using the CalendarUpdateHandler delegate
        /// </summary>
        /// <param name="oCalendarClass"></param>
        /// <param name="iScanStatus"></param>
        private void UpdateCalendarView(CalendarClass oCalendarClass, int iScanStatus) {
            // Any exception is discarded, for example a missing column name. A row already added
            // by Rows.Add then stays partly filled.
            try {
                // countTextBox is checked through dataGrid's InvokeRequired, which assumes both
                // controls were created on the same UI thread.
                if (!dataGrid.InvokeRequired) {
                    // Status codes: 0 shows "Scanning...", 1 shows "Scan Completed", -1 shows the
                    // grid's own row count, -2 clears the box, and any other value is shown as a
                    // count. Because 0 and 1 are reserved, a count of 1 passed here displays as
                    // "Scan Completed".
                    if (iScanStatus == 0) countTextBox.Text = "Scanning...";
                    else if (iScanStatus == 1) {
                        countTextBox.Text = "Scan Completed";

                    } else if (iScanStatus == -1) {
                        // With -1 the caller's number is ignored and the rows already in the grid
                        // are counted; an empty grid clears the text instead of showing "0
                        // Objects".
                        if (dataGrid.Rows.Count > 0)
                            countTextBox.Text = dataGrid.Rows.Count.ToString() + " Objects";
                        else
                            countTextBox.Text = string.Empty;
                    } else if (iScanStatus != -2)
                        countTextBox.Text = iScanStatus.ToString() + " Objects";
                    else
                        countTextBox.Text = string.Empty;

                    // A null record means a status-only update: the text box changes but no row is
                    // added.
                    if (oCalendarClass != null) {
                        dataGrid.Rows.Add();
                        // Rows.Count is read after Rows.Add, so i - 1 is the index of the new row.
                        // For example, a grid with 4 rows becomes 5, and row 4 is filled.
                        int i = dataGrid.Rows.Count;
                        dataGrid.Rows[i - 1].Cells["S/No."].Value = oCalendarClass.Serial;
                        dataGrid.Rows[i - 1].Cells["Starting Date"].Value = oCalendarClass.StartingDate;
                        dataGrid.Rows[i - 1].Cells["Subject"].Value = oCalendarClass.Subject;
                    }
                } else {
                    // Invoke runs this same method on the UI thread with the same two arguments
                    // and blocks the calling thread until it returns. That keeps the order of rows
                    // from one worker intact.
                    CalendarUpdateHandler o = new CalendarUpdateHandler(UpdateCalendarView);
                    object[] args = new object[] { oCalendarClass, iScanStatus };
                    Invoke(o, args);
                }
            } catch {

            }
        }

        /// <summary>
        /// Same status-code rules and thread marshalling as UpdateCalendarView, but it fills the
        /// contact columns. Every column name below must exist in the grid; otherwise the catch
        /// stops filling the row at the first missing one.
        /// </summary>
        private void UpdateContactsView(ContactsClass oContactsClass, int iScanStatus) {
            try {
                if (!dataGrid.InvokeRequired) {
                    if (iScanStatus == 0)
                        countTextBox.Text = "Scanning...";
                    else if (iScanStatus == 1) countTextBox.Text = "Scan Completed";
                    else if (iScanStatus == -1) {
                        if (dataGrid.Rows.Count > 0)
                            countTextBox.Text = dataGrid.Rows.Count.ToString() + " Objects";
                        else
                            countTextBox.Text = string.Empty;
                    } else if (iScanStatus != -2)
                        countTextBox.Text = iScanStatus.ToString() + " Objects";
                    else
                        countTextBox.Text = string.Empty;

                    if (oContactsClass != null) {
                        dataGrid.Rows.Add();
                        int i = dataGrid.Rows.Count;
                        // Contacts use SNo for the serial column, where the other record kinds use
                        // Serial.
                        dataGrid.Rows[i - 1].Cells["S/No."].Value = oContactsClass.SNo;
                        dataGrid.Rows[i - 1].Cells["FullName"].Value = oContactsClass.FullName;
                        dataGrid.Rows[i - 1].Cells["Company"].Value = oContactsClass.Company;
                        dataGrid.Rows[i - 1].Cells["Email"].Value = oContactsClass.Email;
                        dataGrid.Rows[i - 1].Cells["Job Title"].Value = oContactsClass.JobTitle;
                        dataGrid.Rows[i - 1].Cells["Web Page Address"].Value = oContactsClass.WebPageAddress;
                        dataGrid.Rows[i - 1].Cells["Business Address"].Value = oContactsClass.BusinessAddress;
                        dataGrid.Rows[i - 1].Cells["Business Phone No"].Value = oContactsClass.BusinessPhoneNo;
                        dataGrid.Rows[i - 1].Cells["Home Phone No"].Value = oContactsClass.HomePhoneNo;
                        dataGrid.Rows[i - 1].Cells["Business Fax No"].Value = oContactsClass.BusinessFaxNo;
                        dataGrid.Rows[i - 1].Cells["Mobile Phone No"].Value = oContactsClass.MobilePhoneNo;
                        dataGrid.Rows[i - 1].Cells["Home Address"].Value = oContactsClass.HomeAddress;
                    }
                } else {
                    // Blocks the worker until the UI thread has added the row.
                    ContactsUpdateHandler o = new ContactsUpdateHandler(UpdateContactsView);
                    object[] args = new object[] { oContactsClass, iScanStatus };
                    Invoke(o, args);
                }
            } catch {

            }
        }

        /// <summary>
        /// Writes to progressTextBox rather than countTextBox and knows only two codes: 0 shows
        /// "Scanning..." and 1 shows "Conversion Process Completed". Every other value, negative
        /// ones included, is shown as a number followed by " Objects".
        /// </summary>
        private void UpdateProgressText(int iScanStatus) {
            try {
                if (!dataGrid.InvokeRequired) {
                    if (iScanStatus == 0) progressTextBox.Text = "Scanning...";
                    else if (iScanStatus == 1)
                        progressTextBox.Text = "Conversion Process Completed";
                    else
                        progressTextBox.Text = iScanStatus.ToString() + " Objects";
                } else {
                    // The InvokeRequired check above is made on dataGrid, yet the method marshals
                    // itself onto that control's thread before touching progressTextBox.
                    CounterHandler o = new CounterHandler(UpdateProgressText);
                    object[] args = new object[] { iScanStatus };
                    Invoke(o, args);
                }
            } catch {

            }
        }

        /// <summary>
        /// This method is used in thread to update as scanning progress using the InBoxUpdateHandler delegate
        /// </summary>
        /// <param name="oInBoxClass"></param>
        /// <param name="iScanStatus"></param>
        private void UpdateInboxView(InBoxClass oInBoxClass, int iScanStatus) {
            try {
                if (!dataGrid.InvokeRequired) {
                    if (iScanStatus == 0)
                        countTextBox.Text = "Scanning...";
                    else if (iScanStatus == 1) countTextBox.Text = "Scan Completed";
                    else if (iScanStatus == -1) {
                        if (dataGrid.Rows.Count > 0)
                            countTextBox.Text = dataGrid.Rows.Count.ToString() + " Objects";
                        else
                            countTextBox.Text = string.Empty;
                    } else if (iScanStatus != -2)
                        countTextBox.Text = iScanStatus.ToString() + " Objects";
                    else
                        countTextBox.Text = string.Empty;

                    if (oInBoxClass != null) {
                        // Stored before the row is added, so currentAttachment changes even if
                        // filling the row throws afterwards.
                        currentAttachment = oInBoxClass.Att;
                        dataGrid.Rows.Add();
                        int i = dataGrid.Rows.Count;
                        // Only the exact, case-sensitive string "attach" marks the row; any other
                        // value leaves the Attachment cell empty rather than "No".
                        if (oInBoxClass.Att == "attach")
                            dataGrid.Rows[i - 1].Cells["Attachment"].Value = "Yes";
                        dataGrid.Rows[i - 1].Cells["S/No."].Value = oInBoxClass.Serial;
                        dataGrid.Rows[i - 1].Cells["Subject"].Value = oInBoxClass.Subject;
                    }
                } else {
                    // Invoke passes the record and the status code through unchanged, so the
                    // UI-thread call takes the same branch the worker asked for.
                    InBoxUpdateHandler o = new InBoxUpdateHandler(UpdateInboxView);
                    object[] args = new object[] { oInBoxClass, iScanStatus };
                    Invoke(o, args);
                }
            } catch {

            }
        }

        /// <summary>
        /// This method updates the scanning progress in dataGridView
        /// </summary>
        /// <param name="oTasksClass"></param>
        /// <param name="iScanStatus"></param>
        private void UpdateTasksView(TasksClass oTasksClass, int iScanStatus) {
            // Same status-code rules as the other view updaters, but it fills the serial, sender
            // name and subject columns.
            try {
                if (!dataGrid.InvokeRequired) {
                    if (iScanStatus == 0)
                        countTextBox.Text = "Scanning...";
                    else if (iScanStatus == 1) countTextBox.Text = "Scan Completed";
                    else if (iScanStatus == -1) {
                        if (dataGrid.Rows.Count > 0)
                            countTextBox.Text = dataGrid.Rows.Count.ToString() + " Objects";
                        else
                            countTextBox.Text = string.Empty;
                    } else if (iScanStatus != -2)
                        countTextBox.Text = iScanStatus.ToString() + " Objects";
                    else
                        countTextBox.Text = string.Empty;

                    if (oTasksClass != null) {
                        dataGrid.Rows.Add();
                        int i = dataGrid.Rows.Count;
                        dataGrid.Rows[i - 1].Cells["S/No."].Value = oTasksClass.Serial;
                        dataGrid.Rows[i - 1].Cells["Sender Name"].Value = oTasksClass.SenderName;
                        dataGrid.Rows[i - 1].Cells["Subject"].Value = oTasksClass.Subject;
                    }
                } else {
                    // The worker thread waits here until the UI thread has handled the update.
                    TasksUpdateHandler o = new TasksUpdateHandler(UpdateTasksView);
                    object[] args = new object[] { oTasksClass, iScanStatus };
                    Invoke(o, args);
                }
            } catch {

            }
        }
        /// <summary>
        /// ShowDialog is modal, so the wizard takes no input until the About window closes.
        /// </summary>
        private void AboutMenuClick(object sender, EventArgs e) {
            new About().ShowDialog();
        }
        /// <summary>
        /// This method adds treenode to treeview
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="strSource"></param>
        /// <param name="iImage"></param>
        /// <param name="iSelectedImage"></param>
        public void AddTreeNode(TreeNode parent, string strSource, int iImage, int iSelectedImage) {
            // The status label is updated before the node is added, even when strSource is then
            // rewritten for display.
            messageLabel.Text = strSource + " is finalizing directories and files";
            // The first node ever added becomes the root, whatever parent is. Later calls add
            // under parent, so it must be non-null once the tree has a node.
            if (treeViewLeftMenu.Nodes.Count == 0) {
                // The root is keyed and labelled with the raw strSource, with no "0x" rewriting,
                // and is then selected and focused.
                addedNode = treeViewLeftMenu.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                addedNode.Tag = strSource;
                treeViewLeftMenu.SelectedNode = treeViewLeftMenu.Nodes[0];
                treeViewLeftMenu.Focus();
            } else {
                string theValue = strSource;
                string tempValue = string.Empty;
                try {
                    // A name starting with "0x" has its first two characters and the first ')'
                    // removed. For "0x1A)Inbox", index is 4, so tempValue is Substring(2, 2) =
                    // "1A", the remainder is Substring(5) = "Inbox", and the label becomes
                    // "1AInbox". A name with no ')' leaves tempValue empty, and the raw name is
                    // used.
                    if (theValue.IndexOf("0x",0) == 0) {
                        int index = theValue.IndexOf(')', 1);
                        if (index != -1) {
                            tempValue = theValue.Substring(2, index - 2);
                            string strRemainder = theValue.Substring(index + 1, theValue.Length - index - 1);
                            tempValue = tempValue + strRemainder;
                        }
                    }
                } catch {

                }
                // The rewritten text becomes both the key and the label, so lookups by key must
                // use the rewritten form, not the raw name.
                if (tempValue.Length > 0)
                    addedNode = parent.Nodes.Add(tempValue, tempValue, iImage, iSelectedImage);
                else
                    addedNode = parent.Nodes.Add(strSource, strSource, iImage, iSelectedImage);
                // The tag always keeps the raw name, even when the label was rewritten, so code
                // reading Tag sees the "0x" form.
                addedNode.Tag = theValue;
            }
            // The whole tree is expanded after every addition, not just the new node's branch, so
            // large trees are expanded repeatedly while they are being built.
            treeViewLeftMenu.ExpandAll();
        }
    }
}
