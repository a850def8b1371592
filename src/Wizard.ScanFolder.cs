/*
 * Fills a tree view with database files found under a folder, recursing into subfolders, and for
 * each database it adds child nodes for a selected set of its views and folders.
 * ScanFolderForDatabases runs off the UI thread and adds nodes through treeViewLeftMenu.Invoke,
 * reading each new node back from the shared addedNode field. Each matching file gets its own
 * Notes session and database handle; the handle sits in dbLOTUS and its path in
 * currentDatabasePath while its views are listed. A failed session sets cancelRequested, which
 * halts the file loop at every level of the recursion.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        /// <summary>
        /// Lists the matching files directly in folder under foldernode, then adds a node for each
        /// subfolder whose subtree holds at least one matching file and recurses into it. Nodes
        /// under foldernode appear in that order: files first, then subfolders.
        /// </summary>
        private void ScanFolderForDatabases(string folder, TreeNode foldernode)
        {
            // Any exception not caught further in, such as from listing this folder's files or
            // subfolders, ends this level without a message. A recursive call also catches its own
            // exceptions, so the parent moves on to its next subfolder.
            try
            {
                var filename = string.Empty;
                // Only the top directory is listed here; deeper levels are reached by the
                // recursion further down.
                var files = Directory.GetFiles(folder, (EmbeddedResources.StringPool.DecodeString(29419)), SearchOption.TopDirectoryOnly);
                for (var i = 0; i < files.Length; i++)
                {
                    // Checked before each file, so a cancellation set during one database stops
                    // the loop before the next file is opened.
                    if (cancelRequested)
                    {
                        break;
                    }
                    {
                        filename = files[i];

                        // The path is lowercased before the suffix test, so the test ignores the
                        // case of the file name.
                        if (filename.ToLower().EndsWith(EmbeddedResources.StringPool.DecodeString(29426)))
                        {
                            // Counted before the database is opened, so a file that then fails to
                            // open is still included in databaseCount.
                            databaseCount++;

                            var myFilename = string.Empty;
                            // The name is what follows the last separator; a path without one
                            // gives an empty label.
                            var lastSeparator = filename.LastIndexOf(Path.DirectorySeparatorChar);
                            if (lastSeparator != -1) myFilename = filename.Substring(lastSeparator + 1);

                            // Control.Invoke runs AddTreeNode on the UI thread and returns only after it
                            // completes, so addedNode is read after AddTreeNode has finished.
                            treeViewLeftMenu.Invoke(new AddTreeNodeHandler(AddTreeNode),
                            new object[] { foldernode, myFilename, 19, 20 });

                            // Copied to a local because the next file's AddTreeNode call
                            // overwrites addedNode; every view node for this database hangs under
                            // this one node.
                            var node = addedNode;
                            try
                            {
                                Domino.NotesSession session = null;
                                try
                                {
                                    // A new session is created and initialized for every database
                                    // file, not shared across files or levels.
                                    session = new Domino.NotesSession();
                                    session.Initialize("");
                                }
                                catch (Exception ex)
                                {
                                    var msg = EmbeddedResources.StringPool.DecodeString(29433);

                                    TopMostMessageBox.Show(msg, messageCaption, MessageBoxButtons.OK);

                                    Process.Start(EmbeddedResources.StringPool.DecodeString(29581)
                                    );

                                    // The loading indicators are hidden here because the return
                                    // below leaves this level with no further database work.
                                    HideLoadingIndicators();
                                    // The scan is cancelled, so the parent levels open no further
                                    // database and this message and process start show once.
                                    cancelRequested = true;
                                    return;
                                }

                                try
                                {
                                    // On failure the message names the file's label and the loop
                                    // moves to the next file. The node already added for this file
                                    // stays in the tree with no children.
                                    dbLOTUS = session.GetDatabase("", filename, false);
                                }
                                catch (Exception ex)
                                {
                                    var msg = EmbeddedResources.StringPool.DecodeString(29636) + myFilename +
                                              (EmbeddedResources.StringPool.DecodeString(29667));
                                    TopMostMessageBox.Show(msg, messageCaption, MessageBoxButtons.OK);
                                    continue;
                                }

                                if (dbLOTUS != null)
                                {
                                    // Pass 0 adds every view or folder matched by name. Pass 1
                                    // runs only when pass 0 added nothing, and then the title test
                                    // in the branch below can also match. For example, a database
                                    // with no view of a listed name but one whose first document's
                                    // item text equals the wanted title gets that view on the
                                    // second pass. A name match that failed in pass 0 fails again
                                    // in pass 1, so pass 1 adds no duplicates.
                                    var matchByTitle = false;

                                    var isFound = false;
                                    for (var j = 0; j < 2; j++)
                                    {
                                        if (isFound) break;
                                        if (j == 1) matchByTitle = true;

                                        // Holds this database's file name while its views are
                                        // listed; the next database overwrites it.
                                        currentDatabasePath = dbLOTUS.FileName;
                                        // Every entry is cast to NotesView with as, and each
                                        // branch below reads its Name, EntryCount and flags.
                                        foreach (object view in dbLOTUS.Views as object[])
                                        {
                                            var notesView = view as Domino.NotesView;

                                            var viewtitle = string.Empty;

                                            // viewtitle comes from one item of the view's first
                                            // document, trimmed. An empty view, a missing item or
                                            // a null text leaves it empty, since both catches
                                            // swallow the exception and the view is still
                                            // considered.
                                            try
                                            {
                                                var doc = notesView.GetFirstDocument();
                                                try
                                                {
                                                    var item = doc.GetFirstItem(EmbeddedResources.StringPool.DecodeString(10141));
                                                    if (item.Text != null) viewtitle = item.Text.Trim();
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }

                                            // Folders are handled apart from views. The default
                                            // view and three fixed names get a plain label. One
                                            // further name also gets a plain label. Every other
                                            // folder gets a prefixed label and is passed to
                                            // BuildTreeNodes with isView true, unless its name
                                            // begins with a fixed prefix, in which case it is
                                            // skipped.
                                            if (notesView.IsFolder)
                                            {
                                                var isView = false;
                                                var shouldAdd = false;
                                                var str = string.Empty;
                                                if (notesView.IsDefaultView || (notesView.Name == EmbeddedResources.StringPool.DecodeString(29718) ||
                                                                              notesView.Name == EmbeddedResources.StringPool.DecodeString(29737) ||
                                                                              notesView.Name == EmbeddedResources.StringPool.DecodeString(29760)))
                                                {
                                                    // Every label has the same shape: the name, a fixed
                                                    // separator, the entry count, and a fixed suffix, so
                                                    // a view with 42 entries shows 42 between the two
                                                    // fixed pieces.
                                                    str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) +
                                                    notesView.EntryCount + EmbeddedResources.StringPool.DecodeString(27797);
                                                    shouldAdd = true;
                                                }
                                                else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29777))
                                                {
                                                    str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) +
                                                    notesView.EntryCount + EmbeddedResources.StringPool.DecodeString(27797);
                                                    shouldAdd = true;
                                                }
                                                else
                                                {
                                                    str = EmbeddedResources.StringPool.DecodeString(29399) + notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) +
                                                    notesView.EntryCount + EmbeddedResources.StringPool.DecodeString(27797);

                                                    // IndexOf returning 0 means the name starts with
                                                    // that text; names containing it further along still
                                                    // get added.
                                                    if (notesView.Name.IndexOf(EmbeddedResources.StringPool.DecodeString(25125), 0) ==
                                                        0)
                                                        shouldAdd = false;
                                                    else
                                                    {
                                                        shouldAdd = true;
                                                        isView = true;
                                                    }
                                                }

                                                if (shouldAdd)
                                                {
                                                    // Setting isFound does not stop the inner loop, so
                                                    // all matching entries in this pass are added before
                                                    // the next pass is considered.
                                                    isFound = true;
                                                    BuildTreeNodes(str, node, viewtitle, isView, notesView.Name);
                                                }
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29794))
                                            {
                                                // The names tested in the branches from here on are
                                                // reached only for entries that are not folders.
                                                // Three of them repeat the fixed names tested for
                                                // folders above, so those names are listed whichever
                                                // kind of entry carries them.
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(10258))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29718))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29737))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29760))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29809) ||
                                                     (matchByTitle &&
                                                      viewtitle == EmbeddedResources.StringPool.DecodeString(10213)))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29832))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                            else if (notesView.Name == EmbeddedResources.StringPool.DecodeString(29855)) if (viewtitle ==
                                                                                                        EmbeddedResources.StringPool
                                                                                                            .DecodeString(
                                                                                                            10249))
                                            {
                                                var str = notesView.Name + EmbeddedResources.StringPool.DecodeString(10136) + notesView.EntryCount +
                                                EmbeddedResources.StringPool.DecodeString(27797);
                                                BuildTreeNodes(str, node, viewtitle, false, notesView.Name);
                                                isFound = true;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other error while opening or listing this database is shown,
                                // and the loop goes on with the next file.
                                TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
                            }
                        }
                    }
                }

                var theFolder = string.Empty;
                // The subfolder loop does not check cancelRequested. After a cancellation, folder
                // nodes can still be added and recursed into, but each deeper file loop stops
                // before opening its first file.
                var folders = Directory.GetDirectories(folder, (EmbeddedResources.StringPool.DecodeString(29419)), SearchOption.TopDirectoryOnly);
                foreach (var subFolder in folders)
                {
                    theFolder = subFolder;
                    var name = string.Empty;
                    // The label is the text after the last separator, as for files above; a path
                    // with no separator gives an empty label.
                    var lastSeparator = theFolder.LastIndexOf(Path.DirectorySeparatorChar);
                    if (lastSeparator != -1) name = theFolder.Substring(lastSeparator + 1);

                    // The whole subtree is searched so that a subfolder appears only when some
                    // database lies somewhere beneath it. Each nested level searches its own
                    // subtree again. An inaccessible folder anywhere below makes this call throw:
                    // the user is told, and the loop goes on with the remaining subfolders.
                    string[] subFolderFiles;
                    try
                    {
                        subFolderFiles = Directory.GetFiles(theFolder, (EmbeddedResources.StringPool.DecodeString(29419)), SearchOption.AllDirectories);
                    }
                    catch (Exception ex)
                    {
                        TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
                        continue;
                    }
                    if (subFolderFiles.Length > 0)
                    {
                        var found = false;

                        for (var i = 0; i < subFolderFiles.Length; i++)
                        {
                            var file = subFolderFiles[i];
                            // The same lowercased suffix test as for files; the first match is
                            // enough to show the subfolder.
                            if (file.ToLower().EndsWith(EmbeddedResources.StringPool.DecodeString(29426)))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (found)
                        {
                            // The subfolder's node is added under foldernode before recursing, and
                            // addedNode is read right after Invoke returns, before the recursion
                            // can overwrite it.
                            treeViewLeftMenu.Invoke(new AddTreeNodeHandler(AddTreeNode),
                            new object[] { foldernode, name, 6, 6 });
                            var subFolderNode = addedNode;

                            // Recursion goes one folder level per call, and each level adds its
                            // own node under subFolderNode.
                            ScanFolderForDatabases(theFolder, subFolderNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
