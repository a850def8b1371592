using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuadeRio.Tests
{
    /// <summary>
    /// The main window's jobs, run through the Wizard's own handlers on a stand-in database the
    /// test writes. Pool strings are placeholders ("[id]"): grid cells looked up by literal column
    /// names stay blank, and the folder scan's mask matches no file.
    /// </summary>
    public class WizardTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "wizardtests-" + Guid.NewGuid().ToString("N"));
        readonly Wizard w = new Wizard();

        public WizardTests()
        {
            Directory.CreateDirectory(dir);
            w.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            if (!w.IsDisposed)
                Dialogs(() => w.Close(), DialogResult.Yes);
            Directory.Delete(dir, true);
        }

        T Get<T>(string field) => (T)typeof(Wizard).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(w);
        void Set(string field, object value) => typeof(Wizard).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(w, value);
        string Text(string control) => Get<Control>(control).Text;

        /// <summary>
        /// Runs act and returns the modal forms it opened: a message box (a form of the WinForms
        /// assembly) is answered with answer, any other form is closed.
        /// </summary>
        static List<Form> Dialogs(Action act, DialogResult answer = DialogResult.OK)
        {
            var seen = new List<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal && !seen.Contains(x)).ToArray())
                {
                    seen.Add(f);
                    if (IsBox(f)) f.DialogResult = answer; else f.Close();
                }
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        static bool IsBox(Form f) => f.GetType().Assembly == typeof(Form).Assembly;

        /// <summary>act shows one message box and nothing else (no conversion dialog).</summary>
        static void OneBox(Action act, DialogResult answer = DialogResult.OK) => Assert.True(IsBox(Assert.Single(Dialogs(act, answer))));

        /// <summary>A stand-in database: mails in ($Inbox) (the first with an attachment), one appointment, one contact.</summary>
        string Db(string name, int mails)
        {
            var xml = new StringBuilder("<database><view name=\"($Inbox)\" folder=\"true\" default=\"true\">");
            for (int i = 1; i <= mails; i++)
                xml.Append("<document><item name=\"Subject\">Mail " + i + "</item><item name=\"From\">ann@example.com</item>"
                    + "<item name=\"SendTo\">bob@example.com</item><item name=\"CopyTo\">cy@example.com</item><item name=\"Body\">Text " + i + "</item>"
                    + (i == 1 ? "<item name=\"$FILE\">a.txt</item><attachment name=\"a.txt\">QQ==</attachment>" : "") + "</document>");
            xml.Append("</view><view name=\"$Calendar\"><document><item name=\"Subject\">Meeting</item>"
                + "<item name=\"StartDateTime\">2024-05-06 14:00:00</item><item name=\"EndDateTime\">2024-05-06 15:00:00</item></document></view>"
                + "<view name=\"$Contacts\"><document><item name=\"FirstName\">Jane</item><item name=\"LastName\">Roe</item>"
                + "<item name=\"FullName\">Jane Roe</item><item name=\"InternetAddress\">jane@example.com</item>"
                + "<item name=\"JobTitle\">Controller</item><item name=\"Department\">Finance</item></document></view></database>");
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, xml.ToString());
            return path;
        }

        /// <summary>What OnBrowseClick's worker does once the dialog returned the file.</summary>
        TreeView AddFile(string file)
        {
            Get<OpenFileDialog>("openFileDialog").FileName = file;
            Set("addingFiles", true);
            w.FillTree();
            return w.treeViewLeftMenu;
        }

        TreeNode Node(string prefix) => All(w.treeViewLeftMenu.Nodes).First(n => n.Text.StartsWith(prefix));
        static IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        /// <summary>Selects a view as a click in the tree does and pumps until its listing thread ends.</summary>
        DataGridView Select(string prefix, bool wait = true)
        {
            w.treeViewLeftMenu.SelectedNode = Node(prefix);
            if (wait) WaitListing();
            return Get<DataGridView>("dataGrid");
        }

        void WaitListing()
        {
            var listing = Get<Thread>("backgroundThread");
            for (int i = 0; i < 1500 && listing != null && listing.IsAlive; i++) { Application.DoEvents(); Thread.Sleep(10); }
            Application.DoEvents();
        }

        [Fact]
        public void Start_OpensWithTreeGridPreviewAndToolStrip()
        {
            Assert.True(w.treeViewLeftMenu.Visible && w.treeViewLeftMenu.CheckBoxes);
            Assert.True(w.treeViewLeftMenu.ImageList.Images.Count >= 21);
            Assert.True(Get<DataGridView>("dataGrid").Visible);
            Assert.True(Get<TabControl>("mainTabControl").Visible);
            Assert.Equal(new[] { "Add Files", "Add Folder", "Convert", "Import", "Help", "Contact Support", "About" },
                Get<ToolStrip>("toolStrip").Items.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.False(Get<Button>("stopButton").Visible);
        }

        [Fact]
        public void AddFiles_ShowsTheDatabaseWithItsViewsAndCounts()
        {
            TreeView tree = AddFile(Db("mail.nsf", 3));
            TreeNode root = tree.Nodes[0];
            Assert.Equal(dir, root.Text);
            Assert.Equal("mail.nsf", root.Nodes[0].Text);
            Assert.Equal(new[] { "$Calendar - 1 message(s)", "$Contacts - 1 message(s)", "($Inbox) - 3 message(s)" },
                root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t, StringComparer.Ordinal));
            Assert.False(Get<GroupBox>("loadingGroup").Visible);
        }

        [Fact]
        public void AddFolder_ShowsTheFolder_PlaceholderMaskFindsNoDatabase()
        {
            Db("mail.nsf", 1);
            Get<FolderBrowserDialog>("folderBrowserDialog").SelectedPath = dir;
            Set("selectedFolderPath", dir);
            Set("addingFiles", false);
            w.FillTree();
            Assert.Equal(dir, w.treeViewLeftMenu.Nodes[0].Text);
            Assert.Empty(w.treeViewLeftMenu.Nodes[0].Nodes);
        }

        [Fact]
        public void SelectView_ListsItsDocumentsAndPreviewsTheFirst()
        {
            AddFile(Db("mail.nsf", 3));
            DataGridView grid = Select("($Inbox)");
            Assert.Equal(3, grid.Rows.Count);
            Assert.Equal("3 Objects", Text("countTextBox"));
            Assert.Equal("Mail 1", Text("subjectLabel"));
            Assert.Equal(1, Select("$Calendar").Rows.Count);
            Assert.Equal(1, Select("$Contacts").Rows.Count);
            Assert.Equal("1 Objects", Text("countTextBox"));
            string vcard = File.ReadAllText(Get<List<string>>("itemFilePaths")[0].Replace('\\', '/'));
            Assert.Contains("TITLE:Controller", vcard); // the department does not take the job title's place
            string[] inboxColumns = Select("($Inbox)").Columns.Cast<DataGridViewColumn>().Select(c => c.Name).ToArray();
            Assert.Equal(inboxColumns, Select("mail.nsf").Columns.Cast<DataGridViewColumn>().Select(c => c.Name)); // the database itself: mail columns
        }

        [Fact]
        public void SelectView_OfADatabaseThatNoLongerOpens_SaysSo()
        {
            string db = Db("mail.nsf", 1);
            AddFile(db);
            File.WriteAllText(db, "<notes/>");
            OneBox(() => Select("($Inbox)"));
        }

        [Fact]
        public void ClickOrArrowKeyOnRow_PreviewsItsLabelsAndAttachments()
        {
            AddFile(Db("mail.nsf", 2));
            Select("($Inbox)");
            Click(1);
            Assert.Equal("Mail 2", Text("subjectLabel"));
            Assert.Equal("ann@example.com", Text("fromLabel"));
            Assert.Equal("bob@example.com", Text("toLabel"));
            Assert.Equal("cy@example.com", Text("ccLabel"));
            Assert.Empty(Get<ListBox>("attachmentsListBox").Items);
            Click(0);
            Assert.Equal("Mail 1", Text("subjectLabel"));
            Assert.Equal(new[] { "a.txt" }, Get<ListBox>("attachmentsListBox").Items.Cast<string>());
            DataGridView grid = Get<DataGridView>("dataGrid");
            grid.CurrentCell = grid[0, 1];
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down) });
            Assert.Equal("Mail 2", Text("subjectLabel"));
        }

        /// <summary>A click on a row of the grid, as the grid raises it.</summary>
        void Click(int row) => typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Get<DataGridView>("dataGrid"), new object[] { new DataGridViewCellEventArgs(0, row) });

        [Fact]
        public void Stop_CancelsARunningListing()
        {
            AddFile(Db("big.nsf", 300));
            DataGridView grid = Select("($Inbox)", false);
            for (int i = 0; i < 1000 && grid.Rows.Count == 0; i++) { Application.DoEvents(); Thread.Sleep(10); }
            OneBox(() => Get<Button>("stopButton").PerformClick(), DialogResult.Yes);
            WaitListing();
            Assert.InRange(grid.Rows.Count, 1, 299);
            Assert.False(Get<Button>("stopButton").Visible);
        }

        [Fact]
        public void CheckingANode_ChecksEveryNodeBelow_UncheckingClears()
        {
            AddFile(Db("mail.nsf", 1));
            TreeNode root = w.treeViewLeftMenu.Nodes[0];
            root.Checked = true;
            Assert.All(All(root.Nodes), n => Assert.True(n.Checked));
            root.Nodes[0].Checked = false;
            Assert.All(All(root.Nodes), n => Assert.False(n.Checked));
            Assert.True(root.Checked);
        }

        [Fact]
        public void Convert_RefusesAnEmptyTreeARunningListingAndNothingChecked()
        {
            ToolStripItem convert = Get<ToolStripItem>("exportToolLabel");
            OneBox(convert.PerformClick);
            AddFile(Db("big.nsf", 300));
            Node("($Inbox)").Checked = true;
            Select("($Inbox)", false);
            Assert.True(Get<Thread>("backgroundThread").IsAlive);
            OneBox(convert.PerformClick);
            WaitListing();
            Node("($Inbox)").Checked = false;
            OneBox(convert.PerformClick);
        }

        [Fact]
        public void Convert_OpensTheDialogForCheckedViews()
        {
            AddFile(Db("mail.nsf", 1));
            Node("($Inbox)").Checked = true;
            string work = Path.GetTempPath() + EmbeddedResources.StringPool.DecodeString(10092);
            Directory.CreateDirectory(work);
            File.WriteAllText(Path.Combine(work, "kept.txt"), "x");
            var dialog = (frmMainControl)Assert.Single(Dialogs(Get<ToolStripItem>("exportToolLabel").PerformClick));
            Assert.True(File.Exists(Path.Combine(work, "kept.txt"))); // the work folder is back once the dialog closed
            Assert.Equal(new[] { dir + "\\mail.nsf" }, dialog.srcDatabaseFiles.Cast<string>()); // the tree path, cut back to the file
            Assert.Equal(new[] { Node("($Inbox)").FullPath }, dialog.ListSelectedPath);
            Assert.Equal(new[] { "($Inbox)" }, dialog.ListSelectedTags);
        }

        [Fact]
        public void About_Opens_ImportWithoutTheToolRunsNothing_ClosingAsksFirst()
        {
            Assert.IsType<About>(Assert.Single(Dialogs(Get<ToolStripItem>("aboutToolLabel").PerformClick)));
            Get<ToolStripItem>("importToolLabel").PerformClick();
            Assert.Empty(Get<DataGridView>("dataGrid").Columns);
            OneBox(() => w.Close(), DialogResult.No);
            Assert.False(w.IsDisposed);
            OneBox(() => w.Close(), DialogResult.Yes);
            Assert.True(w.IsDisposed);
        }

        [Fact]
        public void Resize_GivesEachControlItsSavedWidthPlusTheGap()
        {
            DataGridView grid = Get<DataGridView>("dataGrid");
            int gridWidth = grid.Width, tabsWidth = Get<TabControl>("mainTabControl").Width, countX = Get<TextBox>("countTextBox").Left;
            w.Width += 60;
            w.Width += 40;
            Application.DoEvents();
            Assert.Equal(gridWidth + 100, grid.Width);
            Assert.Equal(tabsWidth + 100, Get<TabControl>("mainTabControl").Width);
            Assert.Equal(countX + 100, Get<TextBox>("countTextBox").Left);
        }
    }
}
