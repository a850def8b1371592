using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using SautinSoft.UseOffice;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace QuadeRio
{
    public partial class frmMainControl
    {
        // Set by the Wizard before the dialog opens (src/Wizard.6.cs:327-371).
        public List<string> ListSelectedPath = new List<string>();
        public List<string> ListSelectedTags = new List<string>();
        public List<string> srcMboxFiles = new List<string>();
        public bool blProfessionalEd;
        public bool blDemo;
        public string strApplicationTitle = string.Empty;
        public string strMessageBoxCaption = string.Empty;

        internal Aspose.Email.Storage.Pst.PersonalStorage personalStorage;
        // Read by the conversion thread between documents; Cancel sets it.
        internal volatile bool cancelRequested;
        internal int outputFormat;
        internal int emailFormatIndex;
        internal int vcfFormatIndex;
        internal string strSourceFilePath = string.Empty;
        private UseOfficeConverter useOffice;
        private Thread conversionThread;
        private int documentsDone;

        /// <summary>iSavingType of each entry of the output list, by its index.</summary>
        internal static readonly int[] SavingTypes = { 0, 1, 2, 2, 9, 3, 4, 3, 5, 6, 7, 8, 10 };

        public frmMainControl()
        {
            InitializeComponent();
            useOffice = new UseOfficeConverter();
        }

        /// <summary>The folder being converted, shown under the options.</summary>
        internal string string_Current_Item
        {
            get { return currentItemLabel.Text; }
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
            if (type == 0 && !path.EndsWith(".pst", StringComparison.OrdinalIgnoreCase))
                outputPathBox.Text = path = path + ".pst";
            if (type == 0)
                saveFileDialog.FileName = path;

            emailFormatIndex = formatList.SelectedIndex;
            vcfFormatIndex = contactFormList.SelectedIndex;
            cancelRequested = false;
            // The tree labels end in " - <count> message(s)": their sum is the bar's end.
            int total = 0;
            foreach (string selected in ListSelectedPath)
            {
                Match count = Regex.Match(selected, @" - (\d+) message\(s\)$");
                if (count.Success)
                    total += int.Parse(count.Groups[1].Value);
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
            foreach (string file in srcMboxFiles)
                ReadFolderStructure(type, null, folder, file, "");
            SetButtonStatusOnCompletion();
            TopMostMessageBox.Show((cancelRequested ? "Conversion stopped." : "Conversion Completed.") + "\r\nOutput folder: " + folder, strMessageBoxCaption);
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
        private string fn_getOposCompatableFilepath(string path)
        {
            return "\"" + path + "\"";
        }

        /// <summary>
        /// k is the document's number in its view, or 0 when a database starts; the bar counts
        /// the documents of the run.
        /// </summary>
        private void calculateProgress(int k)
        {
            if (k > 0)
                OnUi(() => progressBar.Value = Math.Min(++documentsDone, progressBar.Maximum));
        }

        /// <summary>
        /// The file name (no folder or extension) of a mail: its subject without the characters
        /// Windows refuses, cut to 100 characters, or its number when it has no subject.
        /// </summary>
        private string GetMessageFileName(Aspose.Email.MailMessage msg, int number)
        {
            string name = (msg.Subject ?? string.Empty).Trim();
            foreach (char c in "\\/:*?\"<>|\r\n\t")
                name = name.Replace(c, '_');
            if (name.Length > 100)
                name = name.Substring(0, 100).Trim();
            return name.Length > 0 ? name : number.ToString();
        }

        /// <summary>
        /// A contact as a vCard entry of the one calendar file: 1 the whole vCard, 2 names, e-mail
        /// and phones, 3 names and e-mail, 4 names only.
        /// </summary>
        private string GetFormatted(MapiContact contact, int formatIndex)
        {
            MapiContact entry = contact;
            if (formatIndex > 1)
            {
                entry = new MapiContact();
                entry.NameInfo.DisplayName = contact.NameInfo.DisplayName;
                entry.NameInfo.GivenName = contact.NameInfo.GivenName;
                entry.NameInfo.Surname = contact.NameInfo.Surname;
                if (formatIndex < 4)
                    entry.ElectronicAddresses.Email1 = contact.ElectronicAddresses.Email1;
                if (formatIndex == 2)
                {
                    entry.Telephones.MobileTelephoneNumber = contact.Telephones.MobileTelephoneNumber;
                    entry.Telephones.BusinessTelephoneNumber = contact.Telephones.BusinessTelephoneNumber;
                    entry.Telephones.HomeTelephoneNumber = contact.Telephones.HomeTelephoneNumber;
                }
            }
            string vcf = Path.Combine(Path.GetTempPath(), "formattedContact.vcf");
            entry.Save(vcf, ContactSaveFormat.VCard);
            string text = File.ReadAllText(vcf);
            File.Delete(vcf);
            return text;
        }
    }
}
