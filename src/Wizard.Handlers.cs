/*
 * The Wizard form sets up the data grid's three columns for each view and keeps its controls
 * widened with the form. It also fills a folder tree from backslash paths and hands the checked
 * nodes to a modal dialog. SelectFolder clears the tree and starts a background worker.
 * BuildTreeNodes splits each path into segments and adds the missing nodes through Invoke, tagging
 * each with a file string. OpenMainControl collects checked paths and tags and resolves each path
 * to an existing file. It then backs up temp files and a work folder, shows the dialog, and
 * restores them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeRio;
using System.IO;
using EmbeddedResources;


namespace QuadeRio
{
    public partial class Wizard : Form
    {
        /// <summary>
        /// Has an empty body, so calling it leaves the label as it is.
        /// </summary>
        private void ClearLabel(ref Label label)
        {
        }

        #region 
        /// <summary>
        /// Adds each of three pooled column names only when the grid has no column by that name,
        /// using the name as both key and header, so repeated calls add no duplicates.
        /// </summary>
        public void ShowCalendar()
        {

            try
            {
                if(!dataGrid.Columns.Contains(StringPool.DecodeString(24721)))
                {
                    dataGrid.Columns.Add(StringPool.DecodeString(24721), StringPool.DecodeString(24721));
                }

                if(!dataGrid.Columns.Contains(StringPool.DecodeString(24728)))
                {

                    dataGrid.Columns.Add(StringPool.DecodeString(24728), StringPool.DecodeString(24728));
                }

                if(!dataGrid.Columns.Contains(StringPool.DecodeString(17003)))
                {

                    dataGrid.Columns.Add(StringPool.DecodeString(17003), StringPool.DecodeString(17003));
                }

                // Widths are set by position, not by name, so they land on whichever three columns
                // come first. With fewer than three columns the indexer throws and the catch
                // returns, keeping any columns already added.
                dataGrid.Columns[0].Width = 40;
                dataGrid.Columns[1].Width = 250;
                dataGrid.Columns[2].Width = 1200;

            }
            catch
            {
                return;
            }
            return;

        }



        /// <summary>
        /// Two of its three names are the same pooled strings the calendar view uses, so switching
        /// views without clearing the grid reuses those columns and adds only the missing one.
        /// </summary>
        public void ShowInboxData()
        {
            try
            {
                if (!dataGrid.Columns.Contains(StringPool.DecodeString(24981)))
                {

                    dataGrid.Columns.Add(StringPool.DecodeString(24981), StringPool.DecodeString(24981));

                }

                if (!dataGrid.Columns.Contains(StringPool.DecodeString(24721)))
                {

                    dataGrid.Columns.Add(StringPool.DecodeString(24721), StringPool.DecodeString(24721));

                }


                if (!dataGrid.Columns.Contains(StringPool.DecodeString(17003)))
                {
                    dataGrid.Columns.Add(StringPool.DecodeString(17003), StringPool.DecodeString(17003));

                }

                // Width 120 goes to the first column in the grid, which is this view's first name
                // only if the grid held no earlier columns.
                dataGrid.Columns[0].Width = 120;
                dataGrid.Columns[1].Width = 85;
                dataGrid.Columns[2].Width = 1000;
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// Same add-if-missing pattern as the other views, sharing the first and last pooled names
        /// with the calendar view.
        /// </summary>
        public void ShowTasks()
        {
            try
            {
                if (!dataGrid.Columns.Contains(StringPool.DecodeString(24721)))
                {
                    dataGrid.Columns.Add(StringPool.DecodeString(24721), StringPool.DecodeString(24721));
                }

                if (!dataGrid.Columns.Contains(StringPool.DecodeString(25059)))
                {

                    dataGrid.Columns.Add(StringPool.DecodeString(25059), StringPool.DecodeString(25059));
                }

                if (!dataGrid.Columns.Contains(StringPool.DecodeString(17003)))
                {
                    dataGrid.Columns.Add(StringPool.DecodeString(17003), StringPool.DecodeString(17003));


                }
                // As in the other views, an out-of-range index throws and the catch returns
                // quietly.
                dataGrid.Columns[0].Width = 50;
                dataGrid.Columns[1].Width = 200;
                dataGrid.Columns[2].Width = 1400;
            }
            catch
            {
                return;
            }
        }
        #endregion
       
    
        /// <summary>
        /// savedFormWidth acts as the baseline form width. When the width differs from it, each control
        /// takes its saved width plus the difference. For example, a baseline of 800 and a width of
        /// 1000 give a gap of 200. countTextBox is placed at savedTextBoxX plus the gap likewise.
        /// At the baseline width, all controls return to their saved sizes.
        /// </summary>
        private void ResizeControls(object sender, EventArgs e)
        {
            Point location;
            int iNewWidth = Width;
            if (iNewWidth != savedFormWidth)
            {
                // A negative gap shrinks the controls: a baseline of 800 and a width of 700 give
                // -100, so each control is 100 narrower than its saved width.
                int iGap = (iNewWidth - savedFormWidth);
                dataGrid.Width = savedGridWidth + iGap;
                previewHeaderPanel.Width = savedPanelWidth + iGap;
                previewBrowser.Width = savedBrowserWidth + iGap;
                attachmentsListBox.Width = savedListBoxWidth + iGap;
                mainTabControl.Width = savedTabControlWidth + iGap;

                // Only the X position moves; the current Y of countTextBox is kept.
                location = countTextBox.Location;
                countTextBox.Location = new Point(savedTextBoxX + iGap, location.Y);
            }
            else
            {
                // A gap of zero would give these same values, so both branches agree at the
                // baseline.
                dataGrid.Width = savedGridWidth;
                previewHeaderPanel.Width = savedPanelWidth;
                previewBrowser.Width = savedBrowserWidth;
                attachmentsListBox.Width = savedListBoxWidth;
                mainTabControl.Width = savedTabControlWidth;
                location = countTextBox.Location;
                countTextBox.Location = new Point(savedTextBoxX, location.Y);
            }
        }


#region Get Checked Nodes - Form 

        /// <summary>
        /// Walks the tree depth first, parent before its descendants. Each checked node adds its
        /// FullPath to the result and its Tag text to ltags, so the two lists stay index-aligned. A
        /// null collection yields an empty list.
        /// </summary>
        private List<string> CollectCheckedPaths(TreeNodeCollection Nodes, ref List<string> ltags)
        {

            List<string> found = new List<string>();

            if (Nodes != null)
            {
                foreach (TreeNode node in Nodes)
                {
                    //Check if the node is Checked.
                    if (node.Checked)
                    {

                        found.Add(node.FullPath);
                        // Every checked node must carry a non-null Tag, since ToString is called
                        // on it.
                        ltags.Add(node.Tag.ToString());
                   }
                    // Children are searched whether or not their parent is checked, so a checked
                    // node under an unchecked one is still found.
                    found.AddRange(CollectCheckedPaths(node.Nodes, ref ltags));
                }
            }

            return found;
        }

        /// <summary>
        /// Leaf nodes are ignored. For a node with children, both branches copy its new state to
        /// its direct children, so checking checks them and unchecking clears them.
        /// </summary>
        private void TreeViewAfterCheck(object sender, TreeViewEventArgs e)
        {


            if (e.Node.Nodes.Count != 0)
            {
                if (e.Node.Checked == true)
                {
                    CheckChildNodes(e.Node);
                }
                else
                {
                    ReapplyChildNodesChecked(e.Node);
                }
            }
        }
        /// <summary>
        /// Sets each direct child to the parent's current state; grandchildren are not touched
        /// here.
        /// </summary>
        private void CheckChildNodes(TreeNode parent)
        {

            foreach (TreeNode child in parent.Nodes)
           {

                child.Checked = parent.Checked;
           }
        }
        /// <summary>
        /// Copies the parent's current state to each direct child, the same assignment as
        /// CheckChildNodes.
        /// </summary>
        private void ReapplyChildNodesChecked(TreeNode parent)
        {
      
            foreach (TreeNode child in parent.Nodes)
            {
                child.Checked = parent.Checked;
            }

        }

      
        #endregion

        /// <summary>
        /// Calls UpdateTasksView with null and -2, empties the item lists, aborts the background
        /// thread, waits, then reopens the selected database.
        /// </summary>
        private void CancelScan(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The inner catch lets OpenSelectedDatabase run even when a step fails, such as a
                // null backgroundThread. A throw skips the rest of these steps.
                try
                {
                    UpdateTasksView(null, -2);
                    itemFilePaths.Clear();
                    itemSerials.Clear();
                    backgroundThread.Abort();
                    // Abort does not wait for the thread to end, so this puts a fixed one-second
                    // pause between the abort and reopening the database.
                    System.Threading.Thread.Sleep(1000);
                }
                catch
                {
                }
                OpenSelectedDatabase();
            }
            catch
            {
            }
        }

        private void OnIdle(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pauses the background thread while a Yes/No question is open, then resumes it. Suspend
        /// or Resume failures, such as on a thread that is not running, are swallowed so the
        /// question is still asked.
        /// </summary>
        private void AskUserConfirmation(object sender, EventArgs e)
        {
            try
            {
                if (backgroundThread != null)
                    backgroundThread.Suspend();
            }
            catch
            {
            }

            DialogResult result = MessageBox.Show(StringPool.DecodeString(24253), messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Overwritten on each call, so a No answer clears an earlier Yes.
            cancelRequested = (result == DialogResult.Yes);

            try
            {
                if (backgroundThread != null)
                    backgroundThread.Resume();
            }
            catch
            {
            }
        }

        private void OnPanelPaint(object sender, PaintEventArgs e)
        {
        }

        private void OpenMainControl(object sender, EventArgs e)
        {
            // An empty tree shows a warning and opens nothing.
            if (treeViewLeftMenu.Nodes.Count == 0)
            {
                MessageBox.Show(StringPool.DecodeString(28791), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // While the thread is alive, it is paused only for the message box and resumed, and no
            // dialog opens.
            if (backgroundThread != null && backgroundThread.IsAlive)
            {
                backgroundThread.Suspend();
                MessageBox.Show(StringPool.DecodeString(28828), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                backgroundThread.Resume();
                return;
            }

            List<string> selectedTags = new List<string>();
            // selectedTags is filled in the same order as the paths, so index i of one matches
            // index i of the other.
            List<string> selectedPaths = CollectCheckedPaths(treeViewLeftMenu.Nodes, ref selectedTags);
            if (selectedPaths.Count == 0)
            {
                MessageBox.Show(StringPool.DecodeString(29012), messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // The dialog gets the checked paths, their tags, the flags and the captions before any
            // file is resolved.
            frmMainControl mainControl = new frmMainControl();
            mainControl.ListSelectedPath = selectedPaths;
            mainControl.ListSelectedTags = selectedTags;
            mainControl.blProfessionalEd = isCancelled;
            mainControl.blDemo = isDemo;
            mainControl.strApplicationTitle = applicationTitle;
            mainControl.strMessageBoxCaption = messageCaption;

            // Each FullPath is trimmed at its last backslash until File.Exists is true. For
            // "A\B\C", if no file exists there, "A\B" is tried, then "A". With no backslash left
            // the loop stops and the path adds nothing.
            for (int pathIndex = 0; pathIndex < mainControl.ListSelectedPath.Count; pathIndex++)
            {
                string filePath = mainControl.ListSelectedPath[pathIndex];
                bool fileFound = false;
                while (true)
                {
                    // File.Exists is false for folders, so a folder-only path is trimmed all the
                    // way and then skipped.
                    if (File.Exists(filePath))
                    {
                        fileFound = true;
                        break;
                    }
                    int lastSlash = filePath.LastIndexOf('\\');
                    if (lastSlash == -1)
                        break;
                    filePath = filePath.Substring(0, lastSlash);
                }

                if (fileFound)
                {
                    bool alreadyListed = false;
                    // Exact, case-sensitive compare, so several checked nodes under one file add
                    // that file once.
                    for (int fileIndex = 0; fileIndex < mainControl.srcDatabaseFiles.Count; fileIndex++)
                    {
                        if (filePath == mainControl.srcDatabaseFiles[fileIndex])
                        {
                            alreadyListed = true;
                            break;
                        }
                    }
                    if (!alreadyListed)
                        mainControl.srcDatabaseFiles.Add(filePath);
                }
            }

            // Each temp file is copied to a backup name before the dialog, overwriting an earlier
            // backup; a missing file or failed copy is ignored.
            try
            {
                string firstFile = Path.GetTempPath() + StringPool.DecodeString(29250) + StringPool.DecodeString(10459);
                string firstBackup = Path.GetTempPath() + StringPool.DecodeString(29265) + StringPool.DecodeString(10459);
                if (File.Exists(firstFile))
                    File.Copy(firstFile, firstBackup, true);
            }
            catch
            {
            }

            try
            {
                string secondFile = Path.GetTempPath() + StringPool.DecodeString(29292) + StringPool.DecodeString(16994);
                string secondBackup = Path.GetTempPath() + StringPool.DecodeString(29323) + StringPool.DecodeString(16994);
                if (File.Exists(secondFile))
                    File.Copy(secondFile, secondBackup, true);
            }
            catch
            {
            }

            // The work folder is moved aside, replacing any older backup, so the dialog starts
            // without it.
            string workFolder = Path.GetTempPath() + StringPool.DecodeString(10092);
            string workFolderBackup = Path.GetTempPath() + StringPool.DecodeString(29366);
            try
            {
                if (Directory.Exists(workFolder))
                {
                    if (Directory.Exists(workFolderBackup))
                        Directory.Delete(workFolderBackup, true);
                    Directory.Move(workFolder, workFolderBackup);
                }
            }
            catch
            {
            }

            // ShowDialog blocks until the dialog closes, so the restores below run only after it.
            mainControl.ShowDialog();

            // The backup copies are written back over the originals, and the backup files stay in
            // the temp folder.
            try
            {
                string firstFile = Path.GetTempPath() + StringPool.DecodeString(29250) + StringPool.DecodeString(10459);
                string firstBackup = Path.GetTempPath() + StringPool.DecodeString(29265) + StringPool.DecodeString(10459);
                if (File.Exists(firstBackup))
                    File.Copy(firstBackup, firstFile, true);
            }
            catch
            {
            }

            try
            {
                string secondFile = Path.GetTempPath() + StringPool.DecodeString(29292) + StringPool.DecodeString(16994);
                string secondBackup = Path.GetTempPath() + StringPool.DecodeString(29323) + StringPool.DecodeString(16994);
                if (File.Exists(secondBackup))
                    File.Copy(secondBackup, secondFile, true);
            }
            catch
            {
            }

            // If the move throws, as when the dialog made a new work folder, the catch copies only
            // the top-level files of the backup into the work folder, overwriting same-named
            // files. Subfolders of the backup are not copied, and a failed copy is ignored.
            try
            {
                // A backup folder left from an earlier call is moved back here as well, even when
                // this call moved nothing aside.
                if (Directory.Exists(workFolderBackup))
                    Directory.Move(workFolderBackup, workFolder);
            }
            catch
            {
                try
                {
                    if (Directory.Exists(workFolderBackup))
                    {
                        foreach (string backupFile in Directory.GetFiles(workFolderBackup))
                        {
                            string targetFile = Path.Combine(workFolder, Path.GetFileName(backupFile));
                            File.Copy(backupFile, targetFile, true);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void HandleEmptyClick(object sender, EventArgs e)
        {
        }

        #region Left menu Add Source btn code

        /// <summary>
        /// Runs on the UI thread and only starts the worker; the tree is filled later.
        /// </summary>
        private void SelectFolder(object sender, EventArgs e)
        {
            try
            {
                // folderInfos is cleared even when the user cancels the folder dialog, while the
                // tree is cleared only after OK.
                folderInfos.Clear();
                loadingPicture.Visible = false;
                // RunWorkerAsync throws InvalidOperationException while the worker is still busy.
                // The catch then hides the loading group and tells the user; the tree stays cleared.
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {

                    loadingGroup.Visible = true;
                    countTextBox.Text = StringPool.DecodeString(25130);

                    addingFiles = false;
                    loadingPicture.Visible = false;
                    treeViewLeftMenu.Nodes.Clear();
                    // Stored in a field before the worker starts.
                    selectedFolderPath = folderBrowserDialog.SelectedPath;
                    stopButton.Visible = true;
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                loadingGroup.Visible = false;
                TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
            }
            return;
        }

#endregion
        #region Add 
        /// <summary>
        /// Takes the first backslash segment of strAddPath and reuses a child of toNode whose name
        /// matches it, or adds one. It then recurses with the rest of the path under that node,
        /// building one tree level per call.
        /// </summary>
        void BuildTreeNodes(String strAddPath,TreeNode toNode,string strLastPath,bool isSpecialSubNotesFolder,string strFileofFolder)
        {
            try
            {
                #region Get Name 
                string strName = string.Empty;
                bool checkBackslash=true;

                try
                {
                    // segmentCount is reset only when the path starts with this prefix. Otherwise it
                    // keeps counting segments across calls. It goes up by one for every segment
                    // processed.
                    if (strAddPath.IndexOf(StringPool.DecodeString(29399),0)==0)
                    segmentCount = 0;
                }
                catch
                {
                }

                // The body runs once per call: it either recurses and returns, or ends with
                // checkBackslash false. "X\Y" handles "X" here and passes "Y" on; "X\" handles "X"
                // and stops.
                while (checkBackslash== true)
                {

                    int iIndexOfFirstBackslash = strAddPath.IndexOf('\\', 0);
                    if (iIndexOfFirstBackslash != -1)
                    {
                        segmentCount++;
                        checkBackslash = true;
                        strName = strAddPath.Substring(0, iIndexOfFirstBackslash);
                    }
                    else
                    {
                        segmentCount++;
                        checkBackslash = false;
                        strName = strAddPath;
                    }

                    // A segment equal to this pooled string ends the walk, keeping the nodes
                    // already added for earlier segments.
                    if (strName == StringPool.DecodeString(29416))
                    {
                        return;
                    }
                    #endregion

                    #region Get Image
                    string path = strName;

                    // Default image index 6. The tests run in order on the lowercased, trimmed
                    // segment, some also on strLastPath, and the first match wins. The chosen
                    // index is used for both the image and the selected image.
                    int ImageNo = 6;
                    if (path.ToLower().Trim().Contains(StringPool.DecodeString(10150)) ||
                        path.ToLower().Trim().Contains(StringPool.DecodeString(10175)) ||
                        path.ToLower().Trim().Contains(StringPool.DecodeString(10194)) ||
                        path.ToLower().Trim().Contains(StringPool.DecodeString(291)) ||
                        strLastPath == StringPool.DecodeString(10213))
                        ImageNo = 3;
                    else

                        if (path.ToLower().Trim().Contains(StringPool.DecodeString(339)) || strLastPath == StringPool.DecodeString(10226))
                            ImageNo = 2;
                        else

                            if (path.ToLower().Trim().Contains(StringPool.DecodeString(68)))
                                ImageNo = 4;
                            else

                                if (path.ToLower().Trim().Contains(StringPool.DecodeString(198)))
                                    ImageNo = 5;
                                else

                                    if (path.ToLower().Trim().Contains(StringPool.DecodeString(130)))
                                        ImageNo = 8;
                                    else

                                        if (path.ToLower().Trim().Contains(StringPool.DecodeString(230)) ||
                                            path.ToLower().Trim().Contains(StringPool.DecodeString(251)))
                                            ImageNo = 17;
                                        else

                                            if (path.ToLower().Trim().Contains(StringPool.DecodeString(391)))
                                                ImageNo = 13;
                                            else

                                                if (path.ToLower().Trim().Contains(StringPool.DecodeString(369)) ||
                                                    strLastPath == StringPool.DecodeString(10249))
                                                    ImageNo = 18;
                    #endregion

                    #region Actual add tree node to treeview

                    TreeNode NodeObj = null;
                string nodeText = string.Empty;
                bool nodeExists = false;
                       
                    // Names are compared case-insensitively after dropping the text from the last
                    // occurrence of a pooled marker. When the marker is absent, LastIndexOf gives
                    // -1, Substring throws, and the catch compares the whole text.
                    for (int i = 0; i < toNode.Nodes.Count; i++)
                    {
                        nodeText = toNode.Nodes[i].Text;

                        
                            string nodeName;
                            try
                            {
                                nodeName = nodeText.Substring(0, nodeText.LastIndexOf(StringPool.DecodeString(10136)));
                            }
                            catch
                            {
                            nodeName = nodeText;
                            }
                            string segmentName;
                            try
                            {
                                segmentName = strName.Substring(0, strName.LastIndexOf(StringPool.DecodeString(10136)));
                            }
                            catch
                            {
                                segmentName = strName;
                            }
                            // On a match, nodeText keeps that child's text for the lookup below.
                            if (string.Compare(nodeName, segmentName, true) == 0)
                            {
                                nodeExists = true;
                                break;
                            }
                    }
                    if (nodeExists == false)
                    {

                        // This method runs on the background worker, so the node is created
                        // through Invoke on the UI thread. Invoke waits for AddTreeNode to finish, so
                        // addedNode holds the new node when it is read.
                        treeViewLeftMenu.Invoke(new AddTreeNodeHandler(AddTreeNode), toNode, strName, ImageNo, ImageNo);
                        NodeObj = addedNode;

                        if (isSpecialSubNotesFolder == true)
                        {
                            // With isSpecialSubNotesFolder set, the node for the first segment counted gets
                            // an empty Tag and deeper nodes get strFileofFolder.
                            if (segmentCount == 1)
                            {
                                // An empty Tag still passes CollectCheckedPaths, adding an empty
                                // string to the tag list.
                                NodeObj.Tag = string.Empty;
                            }
                            else { NodeObj.Tag = strFileofFolder; }
                        }
                        else
                        {

                            NodeObj.Tag = strFileofFolder;
                        }

                    }
                    else
                    {
                        // The existing child is fetched with its text used as the key of the
                        // collection.
                        NodeObj = toNode.Nodes[nodeText];
                    }
                    #endregion
                    if (checkBackslash == true)
                    {
                        // Drops the segment and its backslash, so "X\Y\Z" becomes "Y\Z".
                        strAddPath = strAddPath.Remove(0, (iIndexOfFirstBackslash) + 1);

                        if (strAddPath.Length > 0)
                        {
                            BuildTreeNodes(strAddPath, NodeObj, strLastPath, isSpecialSubNotesFolder, strFileofFolder);
                            return;
                        }
                        else
                        {
                            // A trailing backslash leaves nothing to add, so the walk ends here.
                            checkBackslash = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the walk shows its message in a topmost box and stops this
                // path. Nodes added before the failure stay in the tree.
                TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
            }
        }
        #endregion


    }


}
