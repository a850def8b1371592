using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using SautinSoft.UseOffice;

namespace QuadeRio
{
    public partial class frmMainControl
    {
        // Set by the Wizard before the dialog opens.
        public List<string> ListSelectedPath = new List<string>();
        public List<string> ListSelectedTags = new List<string>();
        public List<string> srcDatabaseFiles = new List<string>();
        public bool blProfessionalEd;
        public bool blDemo;
        public string strApplicationTitle = string.Empty;
        public string strMessageBoxCaption = string.Empty;

        private Aspose.Email.Storage.Pst.PersonalStorage personalStorage;
        // Read by the conversion thread between documents; Cancel sets it.
        private volatile bool cancelRequested;
        private int outputFormat;
        private int emailFormatIndex;
        private int vcfFormatIndex;
        private string strSourceFilePath = string.Empty;
        private UseOfficeConverter useOffice;
        private Thread conversionThread;
        private int documentsDone;

        /// <summary>iSavingType of each entry of the output list, by its index.</summary>
        private static readonly int[] SavingTypes = { 0, 1, 2, 2, 9, 3, 4, 3, 5, 6, 7, 8, 10 };

        public frmMainControl()
        {
            InitializeComponent();
            useOffice = new UseOfficeConverter();
        }

        /// <summary>The folder being converted, shown under the options.</summary>
        private string string_Current_Item
        {
            set { OnUi(() => currentItemLabel.Text = value); }
        }

        /// <summary>Runs on the dialog's thread; from the conversion thread it is queued there.</summary>
        private void OnUi(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        private void frmMainControl_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(strApplicationTitle))
                Text = strApplicationTitle;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            if (SavingTypes[formatList.SelectedIndex] == 0)
            {
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                    outputPathBox.Text = saveFileDialog.FileName;
            }
            else if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                outputPathBox.Text = folderBrowserDialog.SelectedPath;
        }

        private void convertButton_Click(object sender, EventArgs e)
        {
            string path = outputPathBox.Text.Trim();
            int type = SavingTypes[formatList.SelectedIndex];
            if (path.Length == 0)
            {
                TopMostMessageBox.Show("Please choose where to save the converted files.", strMessageBoxCaption);
                return;
            }
            // ExportMailboxes cuts a four-character ".pst" off the path and names the PST after
            // the dialog's file name.
            if (type == 0)
            {
                if (!path.EndsWith(".pst", StringComparison.OrdinalIgnoreCase))
                    outputPathBox.Text = path = path + ".pst";
                saveFileDialog.FileName = path;
            }

            emailFormatIndex = formatList.SelectedIndex;
            vcfFormatIndex = contactFormList.SelectedIndex;
            cancelRequested = false;
            // The tree labels end in " - <count> message(s)": their sum is the bar's end.
            int total = 0;
            foreach (string selected in ListSelectedPath)
            {
                Match countMatch = Regex.Match(selected, @" - (\d+) message\(s\)$");
                if (countMatch.Success)
                    total += int.Parse(countMatch.Groups[1].Value);
            }
            documentsDone = 0;
            progressBar.Value = 0;
            progressBar.Maximum = Math.Max(total, 1);
            SetControlsEnabled(false);

            conversionThread = new Thread(() => RunConversion(type, path));
            conversionThread.IsBackground = true;
            conversionThread.SetApartmentState(ApartmentState.STA);
            conversionThread.Start();
        }

        /// <summary>The conversion thread: PST through ExportMailboxes, the file outputs per database.</summary>
        private void RunConversion(int type, string folder)
        {
            if (type == 0)
            {
                ExportMailboxes();
                return;
            }
            foreach (string file in srcDatabaseFiles)
                ReadFolderStructure(type, null, folder, file, "");
            TopMostMessageBox.Show((cancelRequested ? "Conversion stopped." : "Conversion Completed.") + "\r\nOutput folder: " + folder, strMessageBoxCaption);
            if (blDemo)
                TopMostMessageBox.Show("This Demo version allows conversion of only a maximum of 5 Emails and does not allow conversion of attachments and Date Ranges...\r\n" +
                    "Please register to get the full success of conversion.", strMessageBoxCaption);
            SetButtonStatusOnCompletion();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (conversionThread != null && conversionThread.IsAlive)
                cancelRequested = true;
            else
                Close();
        }

        /// <summary>While converting, closing only asks the conversion to stop.</summary>
        private void frmMainControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (conversionThread != null && conversionThread.IsAlive)
            {
                cancelRequested = true;
                e.Cancel = true;
            }
        }

        private void SetControlsEnabled(bool enabled)
        {
            formatList.Enabled = contactFormList.Enabled = outputPathBox.Enabled = enabled;
            browseButton.Enabled = optionsGroup.Enabled = convertButton.Enabled = enabled;
        }

        private void SetButtonStatusOnCompletion()
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(SetButtonStatusOnCompletion));
            else
                SetControlsEnabled(true);
        }

        /// <summary>The path in quotes, so that the shell takes it whole.</summary>
        private string QuotePath(string path)
        {
            return "\"" + path + "\"";
        }

        /// <summary>
        /// documentNumber is the document's number in its view, or 0 when a database starts; the
        /// bar counts the documents of the run.
        /// </summary>
        private void calculateProgress(int documentNumber)
        {
            if (documentNumber > 0)
                OnUi(() => progressBar.Value = Math.Min(++documentsDone, progressBar.Maximum));
        }

        /// <summary>
        /// The file name (no folder or extension) of a mail: its subject without the characters
        /// Windows refuses, or its number when it has no subject. A name too long for the file
        /// system fails the callers' probe, which then names the file by the document's number.
        /// </summary>
        private string GetMessageFileName(Aspose.Email.MailMessage msg, int number)
        {
            string name = (msg.Subject ?? string.Empty).Trim();
            foreach (char c in "\\/:*?\"<>|\r\n\t")
                name = name.Replace(c, '_');
            return name.Length > 0 ? name : number.ToString();
        }

        /// <summary>The contact's vCard text, appended to the one calendar file.</summary>
        private string GetFormatted(MapiContact contact, int formatIndex)
        {
            string vcf = Path.Combine(Path.GetTempPath(), "formattedContact.vcf");
            contact.Save(vcf, ContactSaveFormat.VCard);
            string text = File.ReadAllText(vcf);
            File.Delete(vcf);
            return text;
        }
    }
}
