/*
 * Provides event handlers that tint toolbar items on hover and clear the tint afterwards, and the
 * code that opens a Lotus Notes database from the selected tree node. MakeTreeViewMenu builds the
 * folder tree from a PST store by recursion, and AddNode labels each node using the
 * currentDatabasePath field, which each call resets. OpenSelectedDatabase finds the database file
 * by joining node tags from the root downward. It opens that file through a Notes session, sets up
 * the grid for the kind of data, and then starts RefreshTree on a background thread.
 * ApplyAsposeLicense registers the Aspose.Email license from an embedded Base64 string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;

using System.Drawing.Drawing2D;
using System.Threading;
using Aspose.Email.Storage.Pst;

using Domino;

using System.Linq;


namespace QuadeRio
{
    public partial class Wizard : Form
    {
        private void ShowLightYellowHover(object sender, EventArgs e)
        {
            // The cast throws if this handler is wired to anything other than a ToolStripItem.
            ToolStripItem item = (ToolStripItem)sender;
            // The bitmap matches the item's current size, so an item that is resized later keeps a
            // tint of the old size until the next hover.
            Bitmap background = new Bitmap(item.Width, item.Height);
            for (int y = 0; y < item.Height; y++)
            {
                for (int x = 0; x < item.Width; x++)
                {
                    // An alpha of 150 out of 255 leaves the item's text and the surface underneath
                    // partly visible through the tint.
                    background.SetPixel(x, y, Color.FromArgb(150, Color.LightYellow));
                }
            }
            item.BackgroundImage = background;
        }

        /// <summary>
        /// Builds the same pixel fill as ShowLightYellowHover, but in dark blue at the same alpha.
        /// </summary>
        private void ShowDarkBlueHover(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            Bitmap background = new Bitmap(item.Width, item.Height);
            for (int y = 0; y < item.Height; y++)
            {
                for (int x = 0; x < item.Width; x++)
                {
                    background.SetPixel(x, y, Color.FromArgb(150, Color.DarkBlue));
                }
            }
            item.BackgroundImage = background;
        }

        private void ShowDarkBlueHoverAlt(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            Bitmap background = new Bitmap(item.Width, item.Height);
            for (int y = 0; y < item.Height; y++)
            {
                for (int x = 0; x < item.Width; x++)
                {
                    background.SetPixel(x, y, Color.FromArgb(150, Color.DarkBlue));
                }
            }
            item.BackgroundImage = background;
        }

        private void ClearItemBackground(object sender, EventArgs e)
        {
            // The old image is kept in a local so that it can be disposed after it is detached,
            // which means the item never holds a disposed bitmap.
            Image background = (sender as ToolStripItem).BackgroundImage;
            (sender as ToolStripItem).BackgroundImage = null;
            // The null-conditional call covers items that lost focus without ever getting a hover
            // bitmap.
            background?.Dispose();
        }

        #region Lotus functions

        public void MakeContactDatatable(){

            try
            {

                // Each column is added only if it is missing, so repeated calls do not create
                // duplicate columns.
                if (dataGrid.Columns.Contains("Account") == false)
                {
                    dataGrid.Columns.Add("Account", "Account");
                }


                if (dataGrid.Columns.Contains("Title") == false)
                {
                    dataGrid.Columns.Add("Title", "Title");
                }

                if (dataGrid.Columns.Contains("First Name") == false)
                {
                    dataGrid.Columns.Add("First Name", "First Name");
                }
                if (dataGrid.Columns.Contains("Last Name") == false)
                {
                    dataGrid.Columns.Add("Last Name", "Last Name");
                }

                if (dataGrid.Columns.Contains("Designation") == false)
                {
                    dataGrid.Columns.Add("Designation", "Designation");
                }
                if (dataGrid.Columns.Contains("Contact No") == false)
                {
                    dataGrid.Columns.Add("Contact No", "Contact No");
                }
                if (dataGrid.Columns.Contains("E-mail ID") == false)
                {
                    dataGrid.Columns.Add("E-mail ID", "E-mail ID");
                }
                if (dataGrid.Columns.Contains("Coordinator") == false)
                {
                    dataGrid.Columns.Add("Coordinator", "Coordinator");
                }

                if (dataGrid.Columns.Contains("Company") == false)
                {
                    dataGrid.Columns.Add("Company", "Company");
                }

                if (dataGrid.Columns.Contains("Country") == false)
                {
                    dataGrid.Columns.Add("Country", "Country");
                }
                if (dataGrid.Columns.Contains("State") == false)
                {
                    dataGrid.Columns.Add("State", "State");
                }
                if (dataGrid.Columns.Contains("City") == false)
                {
                    dataGrid.Columns.Add("City", "City");
                }

                // Widths are set by position, so they fit Account through Designation only when
                // the grid held no columns before this method ran; OpenSelectedDatabase clears the
                // grid first.
                dataGrid.Columns[0].Width = 50;
                dataGrid.Columns[1].Width = 260;
                dataGrid.Columns[2].Width = 200;

                dataGrid.Columns[3].Width = 260;
                dataGrid.Columns[4].Width = 260;
            }
            catch
            {

            }

        }


        public void MakeTreeViewMenu(FolderInfo folderInfo, PersonalStorage pst, System.Windows.Forms.TreeNodeCollection node, int nodepos)
        {

            // Probes the collection by index until the indexer throws, so nodepos ends as the
            // index of the last existing node. With 3 nodes, index 3 throws and nodepos becomes 2.
            // Setting freepos to -1 ends the loop, however many nodes there are.
            int freepos = 0;
            while (freepos >= 0)
            {
                try
                {
                    string test = node[freepos].Text;
                    freepos = freepos + 1;
                }
                catch
                {
                    nodepos = freepos - 1;
                    freepos = -1;

                }
            }

            // The value is captured before the recursion overwrites currentDatabasePath, so
            // AddNode receives the name that the parent call left behind.
            var previousFolderName = currentDatabasePath;



            System.Windows.Forms.TreeNodeCollection parentnode = node[nodepos].Nodes;

            // The label pads the name and adds the item count; for example, a folder named Inbox
            // with 12 items gives "Inbox      (12)".
            var keyvalue = folderInfo.DisplayName + "      (" + folderInfo.ContentCount + ")";

            if (folderInfo.DisplayName.Length == 0)
            {
                keyvalue = "Root        (" + folderInfo.ContentCount + ")";
            }


            // A node is added for every folder, leaf or not, before any subfolders are visited.
            AddNode(previousFolderName, parentnode, keyvalue, folderInfo);

            if (folderInfo.HasSubFolders != true)
            {
                // Leaf folders reset the shared path, so the next sibling does not inherit a stale
                // parent name.
                currentDatabasePath = string.Empty;
                return;
            }

            currentDatabasePath = folderInfo.DisplayName;

            // This folder name is treated as the store's top level and contributes an empty name
            // to its children.
            if (currentDatabasePath == "Top of Personal Folders") //Top of Personal Folders
            {
                currentDatabasePath = string.Empty;
            }


            foreach (FolderInfo subFolder in folderInfo.GetSubFolders())
            {
                // Each subfolder gets the child collection of the node chosen above, and inside
                // that call the probe picks the last node of that collection as the parent.
                MakeTreeViewMenu(subFolder, pst, node[nodepos].Nodes, nodepos);
            }

        }

        private void OpenSelectedDatabase()
        {
            try
            {
                // Nothing happens until some earlier code has set selectedDatabasePath to a
                // non-empty value.
                if (selectedDatabasePath != string.Empty)
                {
                    folderNames.Clear();
                    // The list runs from the selected node up to the root, so the root's tag ends
                    // up last.
                    folderNames.Add(treeViewLeftMenu.SelectedNode.Tag.ToString());

                    for (TreeNode tn = treeViewLeftMenu.SelectedNode.Parent; tn != null; tn = tn.Parent)
                    {
                        folderNames.Add(tn.Tag.ToString());
                    }

                    var candidatePath = String.Empty;
                    var databasePath = string.Empty;

                    // The loop walks from the root down and stops at the first joined prefix that
                    // exists as a file. For example, with the tags C:, Data, mail.nsf and Inbox,
                    // the candidates are C:, then C:\Data, then C:\Data\mail.nsf, which matches.
                    for (int folders = folderNames.Count - 1; folders >= 0; folders--)
                    {
                        var folderName = folderNames[folders];

                        candidatePath += folderName;

                        if (File.Exists(candidatePath))
                        {
                            databasePath = candidatePath;
                            break;
                        }
                        else
                        {
                            // No separator is added after the selected node's own tag, because it
                            // is the last segment.
                            if (folders != 0)
                                candidatePath += "\\";
                        }
                    }

                    if (databasePath.Length > 0)
                    {
                        selectedDatabasePath = databasePath;
                    }
                    else
                    {
                        // When no prefix is a file, selectedDatabasePath and the grid are left as they
                        // were.
                        return;
                    }

                    // The tag and image index are stored for the view choice below, and they may
                    // also be read by code that runs later on the background thread.
                    selectedNodeTag = treeViewLeftMenu.SelectedNode.Tag.ToString();

                    selectedImageIndex = treeViewLeftMenu.SelectedNode.ImageIndex;


                    // Columns are cleared before the rows so that each view starts from an empty
                    // grid.
                    dataGrid.Columns.Clear();

                    foreach (DataGridViewRow dr in dataGrid.Rows)
                    {
                        dataGrid.Rows.RemoveAt(0);
                    }

                    NotesSession session = null;
                    session = new Domino.NotesSessionClass();


                    // The session must be initialized before GetDatabase is called.
                    session.Initialize("");
                    try
                    {
                        // Any failure to open the database is reported as a registration problem
                        // and stops the method, so no background refresh starts.
                        dbLOTUS = session.GetDatabase("", selectedDatabasePath, false);
                    }
                    catch
                    {
                        var message = "Do Registration first" + "\r\n" + "   Go to Help o> Registration";
                        TopMostMessageBox.Show(message, messageCaption, MessageBoxButtons.OK);
                        return;
                    }

                    // Either the lower-cased file extension or the node's image index picks the
                    // view; a mail database (.nsf) gets the inbox columns.
                    if ((selectedNodeTag.ToLower().EndsWith(".cal")) || (selectedImageIndex == 18))
                    {
                        // Calendar files and nodes with image index 18 both get the calendar view.
                        ShowCalendar();
                    }
                    else if (selectedImageIndex == 2)
                    {
                        ShowCalendar();
                    }
                    else if ((selectedNodeTag.ToLower().EndsWith(".ns2")) || 
                        (selectedNodeTag.ToLower().EndsWith(".cc.v2")) || 
                        (selectedNodeTag.ToLower().EndsWith(".cc.v3")) || 
                        (selectedImageIndex == 3))
                    {
                        // Contact files with the .ns2, .cc.v2 or .cc.v3 extensions, and nodes with
                        // image index 3, get the contact columns.
                        MakeContactDatatable();
                    }
                    else
                    {
                        ShowInboxData();
                    }

                    // The stop button is shown before the thread starts, so the user can stop the
                    // refresh while it runs.
                    stopButton.Visible = true;

                    // RefreshTree runs off the UI thread, and the started thread is stored in
                    // backgroundThread.
                    backgroundThread = new Thread(RefreshTree);

                    backgroundThread.Start();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown anywhere above are shown in a top-most message box instead of
                // propagating to the caller.
                TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
            }
        }


        #endregion
        #region setLicense Aspose
        private void ApplyAsposeLicense()
        {
            string licenseString1 = "ASPOSE_LICENSE_BASE64_PLACEHOLDER";

            // The embedded string is Base64 text, and decoding it as UTF-8 gives the license text.
            byte[] encbuff = System.Convert.FromBase64String(licenseString1);
            string licenseString = System.Text.Encoding.UTF8.GetString(encbuff);


            // The text is encoded back to UTF-8 bytes because SetLicense reads the license from a
            // stream, not from a string.
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(licenseString);

            // Create a MemoryStream with the input buffer
            System.IO.MemoryStream stream = new System.IO.MemoryStream(buffer);

            Aspose.Email.License instance = new Aspose.Email.License();

            // The license is applied to Aspose.Email, the library that supplies the
            // PersonalStorage and FolderInfo types used by the tree builder.
            instance.SetLicense(stream);

        }
        #endregion

    }
}
