using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class frmMainControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The conversion dialog: the list of outputs and of contact forms, the output path with
        /// its browse button, the options, the current item and progress, Convert and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.formatLabel = new Label();
            this.formatList = new ListBox();
            this.contactFormLabel = new Label();
            this.contactFormList = new ComboBox();
            this.outputLabel = new Label();
            this.outputPathBox = new TextBox();
            this.browseButton = new Button();
            this.optionsGroup = new GroupBox();
            this.separateFilesCheckBox = new CheckBox();
            this.CprcheckBoxEvents = new CheckBox();
            this.CprcheckBoxContacts = new CheckBox();
            this.checkBox_Notes = new CheckBox();
            this.Im_Encode_Folder_Name = new CheckBox();
            this.Im_Export_Bulk = new CheckBox();
            this.currentItemLabel = new Label();
            this.progressBar = new ProgressBar();
            this.convertButton = new Button();
            this.cancelButton = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.optionsGroup.SuspendLayout();
            this.SuspendLayout();

            this.formatLabel.AutoSize = true;
            this.formatLabel.Location = new Point(12, 12);
            this.formatLabel.Text = "Convert the checked views to:";

            // The index of an entry is also emailFormatIndex; SavingTypes gives its iSavingType.
            this.formatList.Location = new Point(12, 32);
            this.formatList.Size = new Size(225, 225);
            this.formatList.Items.AddRange(new object[] {
                "PST (Outlook data file)", "MSG", "EML", "EML (TNEF name)", "EML (no notebook entries)",
                "HTML", "MBOX", "MHTML", "PDF (attachments embedded)", "PDF (attachments beside it)",
                "DOC", "DOCX", "DXL (Notes XML)" });
            this.formatList.SelectedIndex = 0;

            this.contactFormLabel.Location = new Point(250, 2);
            this.contactFormLabel.Size = new Size(338, 28);
            this.contactFormLabel.Text = "Contacts, when \"Contacts only\" is checked and \"Write contacts as vCards directly (bulk)\" is not:";

            // The index of an entry is vcfFormatIndex.
            this.contactFormList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.contactFormList.Location = new Point(250, 32);
            this.contactFormList.Size = new Size(338, 21);
            this.contactFormList.Items.AddRange(new object[] { "vCard files, one per contact", "One calendar file" });
            this.contactFormList.SelectedIndex = 0;

            this.outputLabel.AutoSize = true;
            this.outputLabel.Location = new Point(250, 66);
            this.outputLabel.Text = "Save to (a .pst file for PST, else a folder):";

            this.outputPathBox.Location = new Point(250, 86);
            this.outputPathBox.Size = new Size(250, 20);

            this.browseButton.Location = new Point(506, 84);
            this.browseButton.Size = new Size(82, 24);
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);

            this.optionsGroup.Location = new Point(250, 118);
            this.optionsGroup.Size = new Size(338, 170);
            this.optionsGroup.Text = "Options";
            CheckBox[] options = { this.separateFilesCheckBox, this.CprcheckBoxEvents, this.CprcheckBoxContacts,
                this.checkBox_Notes, this.Im_Encode_Folder_Name, this.Im_Export_Bulk };
            this.optionsGroup.Controls.AddRange(options);
            for (int i = 0; i < options.Length; i++)
            {
                options[i].Location = new Point(10, 20 + 24 * i);
                options[i].Size = new Size(320, 22);
            }
            this.separateFilesCheckBox.Text = "PST: one file per database";
            this.CprcheckBoxEvents.Text = "Calendar: \"Appointments\" only, copied into \"Notes\"";
            this.CprcheckBoxContacts.Text = "Contacts only, in the contact form above";
            this.checkBox_Notes.Text = "Calendar views only";
            this.Im_Encode_Folder_Name.Text = "PST: folder names by their file extension";
            this.Im_Export_Bulk.Text = "Write contacts as vCards directly (bulk)";
            this.Im_Export_Bulk.Checked = true;

            this.currentItemLabel.AutoEllipsis = true;
            this.currentItemLabel.Location = new Point(12, 300);
            this.currentItemLabel.Size = new Size(576, 18);

            this.progressBar.Location = new Point(12, 322);
            this.progressBar.Size = new Size(576, 20);

            this.convertButton.Location = new Point(412, 356);
            this.convertButton.Size = new Size(85, 28);
            this.convertButton.Text = "Convert";
            this.convertButton.Click += new System.EventHandler(this.convertButton_Click);

            this.cancelButton.Location = new Point(503, 356);
            this.cancelButton.Size = new Size(85, 28);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

            this.saveFileDialog.DefaultExt = "pst";
            this.saveFileDialog.Filter = "Outlook data file (*.pst)|*.pst";

            this.AcceptButton = this.convertButton;
            this.ClientSize = new Size(600, 396);
            this.Controls.AddRange(new Control[] { this.formatLabel, this.formatList, this.contactFormLabel,
                this.contactFormList, this.outputLabel, this.outputPathBox, this.browseButton, this.optionsGroup,
                this.currentItemLabel, this.progressBar, this.convertButton, this.cancelButton });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Convert";
            this.Load += new System.EventHandler(this.frmMainControl_Load);
            this.FormClosing += new FormClosingEventHandler(this.frmMainControl_FormClosing);
            this.optionsGroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label formatLabel;
        private ListBox formatList;
        private Label contactFormLabel;
        private ComboBox contactFormList;
        private Label outputLabel;
        private TextBox outputPathBox;
        private Button browseButton;
        private GroupBox optionsGroup;
        private CheckBox separateFilesCheckBox;
        private CheckBox CprcheckBoxEvents;
        private CheckBox CprcheckBoxContacts;
        private CheckBox checkBox_Notes;
        private CheckBox Im_Encode_Folder_Name;
        private CheckBox Im_Export_Bulk;
        private Label currentItemLabel;
        private ProgressBar progressBar;
        private Button convertButton;
        private Button cancelButton;
        private SaveFileDialog saveFileDialog;
        private FolderBrowserDialog folderBrowserDialog;
    }
}
