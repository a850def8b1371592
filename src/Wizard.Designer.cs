using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class Wizard
    {
        /// <summary>
        /// Disposes the components (the tree's image list).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The main window: tool strip on top, database tree left, grid, preview labels and
        /// preview tabs right, loading group, Stop button and progress box below.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            openFileDialog = new OpenFileDialog();
            folderBrowserDialog = new FolderBrowserDialog();
            exportFolderDialog = new FolderBrowserDialog();
            backgroundWorker = new BackgroundWorker();
            treeImageList = new ImageList(components);
            toolStrip = new ToolStrip();
            addFilesToolLabel = new ToolStripLabel();
            addFolderToolLabel = new ToolStripLabel();
            exportToolLabel = new ToolStripLabel();
            importToolLabel = new ToolStripLabel();
            helpToolLabel = new ToolStripLabel();
            supportToolLabel = new ToolStripLabel();
            aboutToolLabel = new ToolStripLabel();
            mainSplitContainer = new SplitContainer();
            statusLabel = new Label();
            treeViewLeftMenu = new TreeView();
            rightPanel = new Panel();
            countTextBox = new TextBox();
            dataGrid = new DataGridView();
            previewHeaderPanel = new Panel();
            subjectCaptionLabel = new Label();
            subjectLabel = new Label();
            fromCaptionLabel = new Label();
            fromLabel = new Label();
            toCaptionLabel = new Label();
            toLabel = new Label();
            ccCaptionLabel = new Label();
            ccLabel = new Label();
            mainTabControl = new TabControl();
            browserTabPage = new TabPage();
            previewBrowser = new WebBrowser();
            noBodyTextBox = new TextBox();
            attachmentsTabPage = new TabPage();
            attachmentsListBox = new ListBox();
            noAttachmentsTextBox = new TextBox();
            loadingGroup = new GroupBox();
            loadingPicture = new PictureBox();
            messageLabel = new Label();
            progressBar = new ProgressBar();
            stopButton = new Button();
            progressTextBox = new TextBox();
            logoPictureBox = new PictureBox();
            toolStrip.SuspendLayout();
            mainSplitContainer.Panel1.SuspendLayout();
            mainSplitContainer.Panel2.SuspendLayout();
            mainSplitContainer.SuspendLayout();
            rightPanel.SuspendLayout();
            ((ISupportInitialize)dataGrid).BeginInit();
            previewHeaderPanel.SuspendLayout();
            mainTabControl.SuspendLayout();
            browserTabPage.SuspendLayout();
            attachmentsTabPage.SuspendLayout();
            loadingGroup.SuspendLayout();
            ((ISupportInitialize)loadingPicture).BeginInit();
            ((ISupportInitialize)logoPictureBox).BeginInit();
            SuspendLayout();
            //
            // openFileDialog, folderBrowserDialog, exportFolderDialog
            //
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "Lotus Notes databases (*.nsf)|*.nsf|All files (*.*)|*.*";
            openFileDialog.Title = "Add Lotus Notes databases";
            folderBrowserDialog.Description = "Folder with Lotus Notes databases";
            exportFolderDialog.Description = "Output folder";
            //
            // backgroundWorker
            //
            backgroundWorker.DoWork += new DoWorkEventHandler(OnBackgroundWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnWorkCompleted);
            //
            // treeImageList: blank 16x16 placeholders; the code uses indexes 0 to 20 (18 = tasks).
            //
            for (int i = 0; i < 21; i++)
                treeImageList.Images.Add(new Bitmap(16, 16));
            //
            // toolStrip
            //
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] {
                addFilesToolLabel, addFolderToolLabel, exportToolLabel, importToolLabel,
                helpToolLabel, supportToolLabel, aboutToolLabel });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(1000, 25);
            SetToolLabel(addFilesToolLabel, "addFilesToolLabel", "Add Files", OnBrowseClick, ShowLightYellowHover);
            SetToolLabel(addFolderToolLabel, "addFolderToolLabel", "Add Folder", SelectFolder, ShowLightYellowHover);
            SetToolLabel(exportToolLabel, "exportToolLabel", "Convert", OpenMainControl, ShowDarkBlueHover);
            SetToolLabel(importToolLabel, "importToolLabel", "Import", RunExternalTool, ShowLightYellowHover);
            SetToolLabel(helpToolLabel, "helpToolLabel", "Help", OpenHelpLink, ShowDarkBlueHoverAlt);
            SetToolLabel(supportToolLabel, "supportToolLabel", "Contact Support", OnHelpLinkClicked, ShowLightYellowHover);
            SetToolLabel(aboutToolLabel, "aboutToolLabel", "About", AboutMenuClick, ShowLightYellowHover);
            supportToolLabel.IsLink = true;
            //
            // mainSplitContainer: the tree left (fixed), the listing and preview right
            //
            mainSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mainSplitContainer.FixedPanel = FixedPanel.Panel1;
            mainSplitContainer.Location = new Point(0, 28);
            mainSplitContainer.Name = "mainSplitContainer";
            mainSplitContainer.Panel1.Controls.Add(treeViewLeftMenu);
            mainSplitContainer.Panel1.Controls.Add(statusLabel);
            mainSplitContainer.Panel2.Controls.Add(rightPanel);
            mainSplitContainer.Size = new Size(1000, 560);
            mainSplitContainer.SplitterDistance = 250;
            //
            // statusLabel
            //
            statusLabel.Dock = DockStyle.Top;
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(250, 20);
            statusLabel.Text = "Databases and views";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusLabel.Click += new EventHandler(HandleEmptyClick);
            //
            // treeViewLeftMenu
            //
            treeViewLeftMenu.CheckBoxes = true;
            treeViewLeftMenu.Dock = DockStyle.Fill;
            treeViewLeftMenu.HideSelection = false;
            treeViewLeftMenu.ImageIndex = 0;
            treeViewLeftMenu.ImageList = treeImageList;
            treeViewLeftMenu.Name = "treeViewLeftMenu";
            treeViewLeftMenu.PathSeparator = "\\";
            treeViewLeftMenu.SelectedImageIndex = 0;
            treeViewLeftMenu.AfterCheck += new TreeViewEventHandler(TreeViewAfterCheck);
            treeViewLeftMenu.AfterSelect += new TreeViewEventHandler(CancelScan);
            //
            // rightPanel: widths of its children follow the window through ResizeControls
            //
            rightPanel.Controls.Add(countTextBox);
            rightPanel.Controls.Add(dataGrid);
            rightPanel.Controls.Add(previewHeaderPanel);
            rightPanel.Controls.Add(mainTabControl);
            rightPanel.Dock = DockStyle.Fill;
            rightPanel.Name = "rightPanel";
            rightPanel.Paint += new PaintEventHandler(OnPanelPaint);
            //
            // countTextBox
            //
            countTextBox.Location = new Point(546, 4);
            countTextBox.Name = "countTextBox";
            countTextBox.ReadOnly = true;
            countTextBox.Size = new Size(190, 20);
            countTextBox.TabStop = false;
            //
            // dataGrid
            //
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.BackgroundColor = SystemColors.Window;
            dataGrid.Location = new Point(4, 28);
            dataGrid.MultiSelect = false;
            dataGrid.Name = "dataGrid";
            dataGrid.ReadOnly = true;
            dataGrid.RowHeadersVisible = false;
            dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGrid.Size = new Size(732, 210);
            dataGrid.CellClick += new DataGridViewCellEventHandler(OnGridCellClick);
            dataGrid.KeyUp += new KeyEventHandler(OnGridKeyUp);
            //
            // previewHeaderPanel: the preview's Subject, From, To and Cc
            //
            previewHeaderPanel.BorderStyle = BorderStyle.FixedSingle;
            previewHeaderPanel.Location = new Point(4, 242);
            previewHeaderPanel.Name = "previewHeaderPanel";
            previewHeaderPanel.Size = new Size(732, 84);
            SetPreviewLabels(subjectCaptionLabel, "Subject:", subjectLabel, 2);
            SetPreviewLabels(fromCaptionLabel, "From:", fromLabel, 22);
            SetPreviewLabels(toCaptionLabel, "To:", toLabel, 42);
            SetPreviewLabels(ccCaptionLabel, "Cc:", ccLabel, 62);
            //
            // mainTabControl
            //
            mainTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            mainTabControl.Controls.Add(browserTabPage);
            mainTabControl.Controls.Add(attachmentsTabPage);
            mainTabControl.Location = new Point(4, 330);
            mainTabControl.Name = "mainTabControl";
            mainTabControl.Size = new Size(732, 226);
            //
            // browserTabPage: the browser with the plain text box over it for empty bodies
            //
            browserTabPage.Controls.Add(noBodyTextBox);
            browserTabPage.Controls.Add(previewBrowser);
            browserTabPage.Location = new Point(4, 22);
            browserTabPage.Name = "browserTabPage";
            browserTabPage.Size = new Size(724, 200);
            browserTabPage.Text = "Preview";
            previewBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            previewBrowser.Name = "previewBrowser";
            previewBrowser.Size = new Size(724, 200);
            noBodyTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            noBodyTextBox.Multiline = true;
            noBodyTextBox.Name = "noBodyTextBox";
            noBodyTextBox.ReadOnly = true;
            noBodyTextBox.Size = new Size(724, 200);
            noBodyTextBox.Text = "No message body";
            noBodyTextBox.Visible = false;
            //
            // attachmentsTabPage: the attachment list, or the "no attachments" box
            //
            attachmentsTabPage.Controls.Add(noAttachmentsTextBox);
            attachmentsTabPage.Controls.Add(attachmentsListBox);
            attachmentsTabPage.Location = new Point(4, 22);
            attachmentsTabPage.Name = "attachmentsTabPage";
            attachmentsTabPage.Size = new Size(724, 200);
            attachmentsTabPage.Text = "Attachments";
            attachmentsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            attachmentsListBox.Name = "attachmentsListBox";
            attachmentsListBox.Size = new Size(724, 200);
            noAttachmentsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            noAttachmentsTextBox.Name = "noAttachmentsTextBox";
            noAttachmentsTextBox.ReadOnly = true;
            noAttachmentsTextBox.Size = new Size(724, 20);
            noAttachmentsTextBox.Text = "No attachments";
            noAttachmentsTextBox.Visible = false;
            //
            // loadingGroup: shown while the tree loads
            //
            loadingGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            loadingGroup.Controls.Add(loadingPicture);
            loadingGroup.Controls.Add(messageLabel);
            loadingGroup.Controls.Add(progressBar);
            loadingGroup.Location = new Point(4, 590);
            loadingGroup.Name = "loadingGroup";
            loadingGroup.Size = new Size(560, 46);
            loadingGroup.Text = "Loading";
            loadingGroup.Visible = false;
            loadingPicture.Location = new Point(6, 18);
            loadingPicture.Name = "loadingPicture";
            loadingPicture.Size = new Size(20, 20);
            loadingPicture.Visible = false;
            messageLabel.AutoEllipsis = true;
            messageLabel.Location = new Point(30, 20);
            messageLabel.Name = "messageLabel";
            messageLabel.Size = new Size(374, 18);
            progressBar.Location = new Point(410, 18);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(140, 18);
            progressBar.Style = ProgressBarStyle.Marquee;
            //
            // stopButton: Stop, for the tree load and the listing
            //
            stopButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            stopButton.Location = new Point(572, 604);
            stopButton.Name = "stopButton";
            stopButton.Size = new Size(75, 24);
            stopButton.Text = "Stop";
            stopButton.Visible = false;
            stopButton.Click += new EventHandler(AskUserConfirmation);
            //
            // progressTextBox, logoPictureBox
            //
            progressTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            progressTextBox.Location = new Point(656, 606);
            progressTextBox.Name = "progressTextBox";
            progressTextBox.ReadOnly = true;
            progressTextBox.Size = new Size(200, 20);
            progressTextBox.TabStop = false;
            logoPictureBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            logoPictureBox.Location = new Point(960, 598);
            logoPictureBox.Name = "logoPictureBox";
            logoPictureBox.Size = new Size(32, 32);
            //
            // Wizard
            //
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1000, 640);
            Controls.Add(mainSplitContainer);
            Controls.Add(loadingGroup);
            Controls.Add(stopButton);
            Controls.Add(progressTextBox);
            Controls.Add(logoPictureBox);
            Controls.Add(toolStrip);
            MinimumSize = new Size(800, 500);
            Name = "Wizard";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Lotus Notes Wizard";
            Shown += new EventHandler(OnFormShown);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            mainSplitContainer.Panel1.ResumeLayout(false);
            mainSplitContainer.Panel2.ResumeLayout(false);
            mainSplitContainer.ResumeLayout(false);
            rightPanel.ResumeLayout(false);
            rightPanel.PerformLayout();
            ((ISupportInitialize)dataGrid).EndInit();
            previewHeaderPanel.ResumeLayout(false);
            mainTabControl.ResumeLayout(false);
            browserTabPage.ResumeLayout(false);
            browserTabPage.PerformLayout();
            attachmentsTabPage.ResumeLayout(false);
            attachmentsTabPage.PerformLayout();
            loadingGroup.ResumeLayout(false);
            ((ISupportInitialize)loadingPicture).EndInit();
            ((ISupportInitialize)logoPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
            //
            // ResizeControls' baselines, taken from the laid-out form before it is wired.
            //
            savedFormWidth = Width;
            savedTextBoxX = countTextBox.Location.X;
            savedGridWidth = dataGrid.Width;
            savedPanelWidth = previewHeaderPanel.Width;
            savedBrowserWidth = previewBrowser.Width;
            savedListBoxWidth = attachmentsListBox.Width;
            savedTabControlWidth = mainTabControl.Width;
            Resize += new EventHandler(ResizeControls);
        }

        /// <summary>A tool strip label with its click handler and its hover colour.</summary>
        private void SetToolLabel(ToolStripLabel label, string name, string text, EventHandler click, EventHandler hover)
        {
            label.Name = name;
            label.Text = text;
            label.Margin = new Padding(6, 1, 6, 2);
            label.Click += click;
            label.MouseEnter += hover;
            label.MouseLeave += new EventHandler(ClearItemBackground);
        }

        /// <summary>A caption ("Subject:") and its value label on one row of previewHeaderPanel.</summary>
        private void SetPreviewLabels(Label caption, string text, Label value, int y)
        {
            caption.Location = new Point(4, y);
            caption.Size = new Size(60, 18);
            caption.Text = text;
            value.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            value.AutoEllipsis = true;
            value.Location = new Point(66, y);
            value.Size = new Size(660, 18);
            previewHeaderPanel.Controls.Add(caption);
            previewHeaderPanel.Controls.Add(value);
        }
    }
}
