/*
 * Handles the import side of the wizard form. The browse handler resets the tree and starts a
 * background worker. HideLoadingIndicators and FinishTreeLoad are reached from any thread, move
 * themselves onto the UI thread and then reset the loading controls; FinishTreeLoad also picks the
 * first tree node as the selected database. ReadVersionAndPath and ImportTasksFromFile read a
 * whole text file and pull values out of it by chains of regex splits on pooled marker texts.
 * ImportTasksFromFile turns one layout into a MapiTask added to the shared tasks list. The
 * form-closing handler asks for confirmation and, on Yes, ends matching processes.
 */
using Aspose.Email.Mapi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using StringPool = EmbeddedResources.StringPool;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        /// <summary>
        /// Prepares the form for a new load and hands the work to backgroundWorker. The worker's
        /// own handlers are not in this file; FinishTreeLoad and HideLoadingIndicators are the
        /// routines that hide the loading group again.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            try
            {
                // The list is emptied before the dialog opens, so a cancelled dialog still leaves
                // folderInfos empty while the tree keeps its old nodes.
                folderInfos.Clear();
                loadingPicture.Visible = false;
                DialogResult dlgRes = openFileDialog.ShowDialog();
                // Only Cancel stops here; any other dialog result goes on to start the load.
                if (dlgRes == DialogResult.Cancel) return;
                loadingGroup.Visible = true;
                // Resets the count box to a pooled starting text before the worker reports
                // anything.
                countTextBox.Text = StringPool.DecodeString(25130);
                addingFiles = true;
                loadingPicture.Visible = false;
                // The tree is emptied before the worker starts, so any nodes seen afterwards come
                // from this load.
                treeViewLeftMenu.Nodes.Clear();
                stopButton.Visible = true;
                // RunWorkerAsync throws InvalidOperationException while the worker is still busy.
                // The catch then hides the loading group and tells the user, and the controls
                // changed above stay as they are.
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Any failure before or in RunWorkerAsync ends up here. The loading group is
                // hidden, but addingFiles and the stop button keep the values set above.
                loadingGroup.Visible = false;
                TopMostMessageBox.Show(ex.Message, messageCaption, MessageBoxButtons.OK);
            }

        }
        /// <summary>
        /// Asks the user to confirm closing. On Yes, every running process whose lowercased name
        /// contains the pooled text is killed and the form closes. On No, e.Cancel keeps the form
        /// open.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            string strMsgTxt = StringPool.DecodeString(25191);
            MessageBoxButtons btnMsg = MessageBoxButtons.YesNo;
            DialogResult result = MessageBox.Show(strMsgTxt, messageCaption, btnMsg, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                foreach (Process proc in Process.GetProcesses())
                {
                    // The name is lowercased but Contains compares ordinally, so a pooled text
                    // with any uppercase letter never matches.
                    string processName = proc.ProcessName.ToLower();
                    if (processName.Contains(StringPool.DecodeString(25232)))
                        proc.Kill();
                }
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void OpenHelpLink(object sender, EventArgs e)
        {
            // Starts the pooled target through Process.Start with no arguments. This handler has
            // no error handling.
            Process.Start(StringPool.DecodeString(25265));
        }

        /// <summary>
        /// Runs the pooled executable with executableArguments only when that file exists;
        /// otherwise the click does nothing. The import table is reloaded only after the tool ends.
        /// </summary>
        private void RunExternalTool(object sender, EventArgs e)
        {
            if (File.Exists(StringPool.DecodeString(25308)))
            {
                Process p = Process.Start(StringPool.DecodeString(25308), executableArguments);
                // WaitForExit blocks the UI thread until the tool exits, so the form does not
                // respond meanwhile. This is what makes loadImportTable run after the tool is
                // done.
                p.WaitForExit();
                p.Dispose();
                loadImportTable();
            }
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {

        }
        #region DGSet

        /// <summary>
        /// Safe to call from the worker thread. The grid's InvokeRequired is the only thread test
        /// for every control touched here. Off the UI thread, the method wraps itself in a delegate
        /// and calls Invoke, which runs it again synchronously on the UI thread, where the first
        /// branch applies. Exceptions are swallowed.
        /// </summary>
        private void HideLoadingIndicators()
        {
            try
            {
                if (!dataGrid.InvokeRequired)
                {
                    stopButton.Visible = false;
                    // Clears the cancel flag so the next load does not start already cancelled.
                    cancelRequested = false;
                    loadingGroup.Visible = false;
                }
                else
                {
                    HideIndicatorsHandler doit = new HideIndicatorsHandler(HideLoadingIndicators);
                    this.Invoke(doit);
                }
            }
            catch (Exception exsd)
            {
            }
        }
        #endregion

        #region MultAfterData 
        /// <summary>
        /// Completion routine for a tree load, with the same self-marshalling as
        /// HideLoadingIndicators. It resets the loading controls and sorts the tree. It then sets
        /// selectedDatabasePath to the first root node, or to selectedFolderPath when the tree is
        /// empty. Both branches set fileSelected to true. Exceptions are swallowed.
        /// </summary>
        private void FinishTreeLoad()
        {
            try
            {
                if (!dataGrid.InvokeRequired)
                {
                    stopButton.Visible = false;
                    cancelRequested = false;
                    loadingGroup.Visible = false;
                    // Sorting happens before Nodes[0] is read, so the chosen root is the first in
                    // sorted order. For example, roots "b" and "a" end with "a" selected.
                    treeViewLeftMenu.Sort();
                    if (treeViewLeftMenu.Nodes.Count > 0)
                    {
                        // For a root node, FullPath is just the node's Text, since it has no
                        // parent to prefix.
                        selectedDatabasePath = treeViewLeftMenu.Nodes[0].FullPath;
                        treeViewLeftMenu.ExpandAll();
                        treeViewLeftMenu.SelectedNode = treeViewLeftMenu.Nodes[0];
                        treeViewLeftMenu.Focus();
                        fileSelected = true;
                    }
                    else
                    {
                        // With no nodes, the folder path stands in as the database path, and
                        // fileSelected is still set.
                        selectedDatabasePath = selectedFolderPath;
                        treeViewLeftMenu.ExpandAll();
                        treeViewLeftMenu.Focus();
                        fileSelected = true;
                    }
                }
                else
                {
                    CompletionHandler doit = new CompletionHandler(FinishTreeLoad);
                    this.Invoke(doit);
                }
            }
            catch (Exception exsd)
            {

            }
        }
        #endregion
        #region NsfimportLogic
        /// <summary>
        /// Returns the major version read from the file, or 0 when the file is missing, the marker
        /// is absent or the number does not parse. On success it also writes the path it read into
        /// path and leaves it untouched otherwise.
        /// </summary>
        int ReadVersionAndPath(string fileName, ref string path)
        {
            // Stays 0 unless every step of the version split chain succeeds.
            int majorVersion = 0;

            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    // The whole file is read and decoded as UTF-8, so its size bounds the memory
                    // used.
                    byte[] bytes = System.IO.File.ReadAllBytes(fileName);
                    string fileTxt = Encoding.UTF8.GetString(bytes);
                    // Version and path are parsed in separate try blocks, so a failure in the
                    // version chain does not skip the path chain.
                    try
                    {
                        // Regex.Split treats the pooled text as a regex pattern. Piece 1 is the
                        // text after the first match. When the marker is absent, Split returns a
                        // single piece, reading index 1 throws, and the catch leaves majorVersion
                        // at 0.
                        string[] arrRes = System.Text.RegularExpressions.Regex.Split(fileTxt, StringPool.DecodeString(9696));
                        if (arrRes.Length > 0)
                        {
                            string valTxt = arrRes[1];
                            // Piece 1 is the text between the first and second matches of the
                            // separator pattern. For text "A|B|C" with separator "|", that is "B".
                            arrRes = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                            if (arrRes.Length > 1)
                            {
                                string majorVers = arrRes[1];
                                // Piece 0 is the text up to the terminator pattern.
                                // Convert.ToInt32 throws on anything but an optionally signed
                                // integer with surrounding whitespace, and the catch keeps 0.
                                arrRes = System.Text.RegularExpressions.Regex.Split(majorVers, StringPool.DecodeString(9708));
                                if (arrRes.Length > 0)
                                    majorVersion = Convert.ToInt32(arrRes[0]);
                            }
                        }
                    }
                    catch { }
                    try
                    {
                        // The path uses the same three-step chain as the version, only with a
                        // different starting marker.
                        string[] pathPieces = System.Text.RegularExpressions.Regex.Split(fileTxt, StringPool.DecodeString(9729));
                        if (pathPieces.Length > 0)
                        {
                            string valTxt = pathPieces[1];
                            pathPieces = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                            if (pathPieces.Length > 1)
                            {
                                string val1 = pathPieces[1];
                                pathPieces = System.Text.RegularExpressions.Regex.Split(val1, StringPool.DecodeString(9708));
                                if (pathPieces.Length > 0)
                                {
                                    string lastPiece = string.Empty;
                                    string value = pathPieces[0];
                                    // With more than two pieces after the terminator split, the
                                    // last piece is checked for the closing quote; otherwise the
                                    // first piece is.
                                    int lastIndex = pathPieces.Length - 1;
                                    if (lastIndex > 1)
                                        lastPiece = pathPieces[lastIndex];
                                    else
                                        lastPiece = pathPieces[0];
                                    // An empty first piece throws here, and the catch leaves
                                    // path unchanged.
                                    if (value[0] == '"')
                                        if (lastPiece[lastPiece.Length - 1] == '"')
                                            if (lastIndex == 1)
                                            {
                                                // With exactly two pieces, both quote checks were
                                                // made on piece 0, and the first and last characters
                                                // of that piece are stripped. A value that is a lone
                                                // quote becomes empty, the second Remove throws, and
                                                // path is left unchanged.
                                                value = value.Remove(0, 1);
                                                value = value.Remove(value.Length - 1, 1);
                                            }
                                            else
                                            {
                                                // The quoted path runs through every piece to the
                                                // last, so it is the split text itself, separators
                                                // kept, without its two quotes.
                                                value = val1.Substring(1, val1.Length - 2);
                                            }
                                    // An empty value never reaches path. At most one leading and
                                    // one trailing slash are removed: "/a/b/" becomes "a/b". A
                                    // value of just "/" becomes empty after the first trim, the
                                    // next index throws, and path is left unchanged.
                                    if (value.Length > 0)
                                    {

                                        if (value[0] == '/')
                                            value = value.Remove(0, 1);
                                        if (value[value.Length - 1] == '/')
                                            value = value.Remove(value.Length - 1, 1);
                                        path = value;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            catch { }
            // The version is returned even when the path chain failed, and the reverse also holds.
            return majorVersion;
        }
        /// <summary>
        /// Uses the same split chain as ReadVersionAndPath, and compares the token after the
        /// version marker with two pooled texts to choose a layout. The first layout fills the
        /// three ref strings and returns 8 without adding a task. The second builds one MapiTask,
        /// appends it to tasks and returns 15. Any other token, a missing file or any throw returns
        /// 0. Ref strings already written before a throw keep their new values.
        /// </summary>
        int ImportTasksFromFile(string fileName, ref string calTitle, ref string calStart, ref string calEnd)
        {
            try
            {
                if (System.IO.File.Exists(fileName))
                {
                    byte[] bytes = System.IO.File.ReadAllBytes(fileName);
                    string fileTxt = Encoding.UTF8.GetString(bytes);
                    // There is no inner catch here, so an absent marker throws on index 1 and the
                    // outer catch returns 0.
                    string[] arrRes = System.Text.RegularExpressions.Regex.Split(fileTxt, StringPool.DecodeString(9696));
                    if (arrRes.Length > 0)
                    {
                        string valTxt = arrRes[1];
                        arrRes = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                        if (arrRes.Length > 1)
                        {
                            string val1 = arrRes[1];
                            arrRes = System.Text.RegularExpressions.Regex.Split(val1, StringPool.DecodeString(9708));
                            if (arrRes.Length > 0)
                            {
                                // Exact ordinal equality: a token with extra whitespace matches
                                // neither layout and the method falls through to return 0.
                                if (arrRes[0] == StringPool.DecodeString(9711))
                                {
                                    string marker = string.Empty;
                                    // Index 0 fills the title, 1 the start and 2 the end. Index 1
                                    // reuses the marker that ReadVersionAndPath reads the path from.
                                    for (int i = 0; i < 3; i++)
                                    {
                                        if (i == 0)
                                            marker = StringPool.DecodeString(9714);
                                        else if (i == 1)
                                            marker = StringPool.DecodeString(9729);
                                        else if (i == 2)
                                            marker = StringPool.DecodeString(9738);
                                        // Each marker is searched from the start of the whole
                                        // text, and only its first occurrence counts. A missing
                                        // marker throws on index 1, which aborts the loop and
                                        // returns 0 after earlier fields were already written.
                                        arrRes = System.Text.RegularExpressions.Regex.Split(fileTxt, marker);
                                        if (arrRes.Length > 0)
                                        {
                                            valTxt = arrRes[1];
                                            arrRes = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                                            if (arrRes.Length > 1)
                                            {
                                                val1 = arrRes[1];
                                                arrRes = System.Text.RegularExpressions.Regex.Split(val1, StringPool.DecodeString(9708));
                                                if (arrRes.Length > 0)
                                                {
                                                    string value = arrRes[0];
                                                    // Only piece 0 is checked, and quotes are removed
                                                    // only when it both starts and ends with one:
                                                    // "\"Meeting\"" becomes "Meeting". An empty piece
                                                    // throws on value[0] and the method returns 0.
                                                    if (value[0] == '"')
                                                        if (value[value.Length - 1] == '"')
                                                        {
                                                            value = value.Remove(0, 1);
                                                            value = value.Remove(value.Length - 1, 1);
                                                        }
                                                    if (i == 0)
                                                        calTitle = value;
                                                    else if (i == 1)
                                                        calStart = value;
                                                    else if (i == 2)
                                                        calEnd = value;
                                                }
                                            }
                                        }
                                    }
                                    // This layout only reports values through the ref strings; no
                                    // task is created or added.
                                    return
                                        8;
                                }
                                if (arrRes[0] == StringPool.DecodeString(9751))
                                {
                                    string marker = string.Empty;
                                    // Only the title is read through the marker chain; start and
                                    // end come from fixed offsets below.
                                    for (int i = 0; i < 1; i++)
                                    {
                                        if (i == 0)
                                            marker = StringPool.DecodeString(9714);
                                        arrRes = System.Text.RegularExpressions.Regex.Split(fileTxt, marker);
                                        if (arrRes.Length > 0)
                                        {
                                            valTxt = arrRes[1];
                                            arrRes = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                                            if (arrRes.Length > 1)
                                            {
                                                val1 = arrRes[1];
                                                arrRes = System.Text.RegularExpressions.Regex.Split(val1, StringPool.DecodeString(9708));
                                                if (arrRes.Length > 0)
                                                {
                                                    string value = arrRes[0];
                                                    if (value[0] == '"')
                                                        if (value[value.Length - 1] == '"')
                                                        {

                                                            value = value.Remove(0, 1);
                                                            value = value.Remove(value.Length - 1, 1);
                                                        }
                                                    if (i == 0)
                                                        calTitle = value;
                                                }
                                            }
                                        }
                                    }
                                    // IndexOf with a string uses a culture-sensitive comparison.
                                    // The eight characters start 16 characters after the start of
                                    // the match: a match at index 100 yields characters 116 to
                                    // 123. A file ending before that throws, and the method
                                    // returns 0.
                                    int markerIndex = fileTxt.IndexOf(StringPool.DecodeString(9779), 0);
                                    if (markerIndex != -1)
                                        calStart = fileTxt.Substring(markerIndex + 16, 8);
                                    markerIndex = fileTxt.IndexOf(StringPool.DecodeString(9812), 0);
                                    if (markerIndex != -1)
                                        calEnd = fileTxt.Substring(markerIndex + 16, 8);
                                    // Piece 1 is everything after the first entry marker, cut into
                                    // tokens by the same separator as the header chain. An absent
                                    // entry marker throws on index 1, and the method returns 0.
                                    arrRes = System.Text.RegularExpressions.Regex.Split(fileTxt, StringPool.DecodeString(9845));
                                    if (arrRes.Length > 0)
                                    {
                                        bool bodyAdded = false;
                                        bool titleAdded = false;
                                        bool startAdded = false;
                                        bool endAdded = false;
                                        bool durationAdded = false;
                                        bool statusAdded = false;

                                        string bodyText = string.Empty;
                                        string tokenTitle = string.Empty;
                                        string tokenStart = string.Empty;
                                        string tokenEnd = string.Empty;
                                        string tokenStatus = string.Empty;

                                        valTxt = arrRes[1];
                                        arrRes = System.Text.RegularExpressions.Regex.Split(valTxt, StringPool.DecodeString(9705));
                                        // Walks the tokens after the entry marker. A marker token
                                        // carries a declared length after the marker text, and the
                                        // token after it holds the value, cut to that length. Each
                                        // field is taken only from its first usable marker; the
                                        // *Added flags ignore later repeats. On the last token,
                                        // reading i + 1 throws, and the per-token catch skips that
                                        // token.
                                        for (int i = 1; i < arrRes.Length; i++)
                                        {
                                            try
                                            {
                                                // The gates test whether characters 1, 2 and 6 of
                                                // the token are digits. For token "a1b", titleGate
                                                // is true and timeGate is false. A token shorter
                                                // than two characters throws on the first Substring,
                                                // and the per-token catch skips it. A whitespace
                                                // character trims to empty and fails TryParse.
                                                bool titleGate = false;
                                                bool timeGate = false;
                                                bool statusGate = false;
                                                string gateChar = arrRes[i].Substring(1, 1);
                                                int outKey;
                                                if (int.TryParse(gateChar.Trim(), out outKey))
                                                    titleGate = true;
                                                try
                                                {
                                                    // For a token of length 2 or 6, the Substring after
                                                    // the length test throws, and the inner catch leaves
                                                    // that gate false.
                                                    if (arrRes[i].Length >= 2)
                                                    {
                                                        gateChar = arrRes[i].Substring(2, 1);
                                                        if (int.TryParse(gateChar.Trim(), out outKey))
                                                            timeGate = true;
                                                    }
                                                }
                                                catch { }
                                                try
                                                {
                                                    if (arrRes[i].Length >= 6)
                                                    {
                                                        gateChar = arrRes[i].Substring(6, 1);
                                                        if (int.TryParse(gateChar.Trim(), out outKey))
                                                            statusGate = true;
                                                    }
                                                }
                                                catch { }
                                                // A token that starts with the body marker and also
                                                // with the pooled 9869 text is not taken as a body.
                                                // It falls through to the later marker checks
                                                // instead.
                                                if ((arrRes[i].IndexOf(StringPool.DecodeString(9860), 0) == 0))
                                                    if (((arrRes[i].IndexOf(StringPool.DecodeString(9869), 0) != 0)))
                                                        if (bodyAdded == false)
                                                        {
                                                            // Every occurrence of the marker text is removed,
                                                            // and the rest is parsed as the length. For
                                                            // "<marker>12" with a 20-character next token, the
                                                            // body is the first 12 characters. An unparsable
                                                            // length stays 0, which gives an empty body and
                                                            // still sets bodyAdded, so no later body marker is
                                                            // read.
                                                            string lengthText = arrRes[i].Replace(StringPool.DecodeString(9860), "");
                                                            int declaredLength = 0;
                                                            int.TryParse(lengthText, out declaredLength);
                                                            // The value is used only when the declared length is
                                                            // strictly less than the next token's length.
                                                            // Otherwise bodyAdded stays false, so a later body
                                                            // marker can still supply the body.
                                                            if (declaredLength < arrRes[i + 1].Length)
                                                            {
                                                                bodyText = arrRes[i + 1].Substring(0, declaredLength);
                                                                bodyAdded = true;
                                                            }
                                                            // The pooled escape texts become a newline and a
                                                            // double quote. This runs on every body-marker token
                                                            // while bodyAdded is false, even when nothing new
                                                            // was taken. The continue then skips the other
                                                            // marker checks for this token.
                                                            bodyText = bodyText.Replace(StringPool.DecodeString(9880), Environment.NewLine);
                                                            bodyText = bodyText.Replace(StringPool.DecodeString(9885), '"'.ToString());
                                                            continue;
                                                        }
                                                // The title marker needs titleGate and is taken
                                                // once, cut to its declared length by the same rule
                                                // as the body.
                                                if ((arrRes[i].IndexOf(StringPool.DecodeString(9907), 0) == 0) && titleGate != false && titleAdded == false)
                                                {
                                                    string lengthText = arrRes[i].Replace(StringPool.DecodeString(9907), "");
                                                    int declaredLength = 0;
                                                    int.TryParse(lengthText, out declaredLength);
                                                    if (declaredLength < arrRes[i + 1].Length)
                                                    {
                                                        tokenTitle = arrRes[i + 1].Substring(0, declaredLength);
                                                        titleAdded = true;
                                                    }
                                                }
                                                else if ((arrRes[i].IndexOf(StringPool.DecodeString(9910), 0) == 0) && timeGate != false && startAdded == false)
                                                {
                                                    // For start, the declared length only chooses the
                                                    // token: i + 1 when the length is smaller than that
                                                    // token, else i + 2. Eight characters are always
                                                    // taken. A declared 10 against a 5-character next
                                                    // token reads from i + 2. A chosen token shorter
                                                    // than 8 throws, and startAdded stays false.
                                                    string lengthText = arrRes[i].Replace(StringPool.DecodeString(9910), "");
                                                    int declaredLength = 0;
                                                    int.TryParse(lengthText, out declaredLength);
                                                    if (declaredLength < arrRes[i + 1].Length)
                                                    {
                                                        tokenStart = arrRes[i + 1].Substring(0, 8);
                                                        startAdded = true;
                                                    }
                                                    else
                                                    {

                                                        tokenStart = arrRes[i + 2].Substring(0, 8);
                                                        startAdded = true;
                                                    }
                                                }
                                                else if ((arrRes[i].IndexOf(StringPool.DecodeString(9915), 0) == 0) && timeGate != false && endAdded == false)
                                                {
                                                    // End follows the start rules exactly, including the
                                                    // fallback to token i + 2 and the fixed 8
                                                    // characters.
                                                    string lengthText = arrRes[i].Replace(StringPool.DecodeString(9915), "");
                                                    int declaredLength = 0;
                                                    int.TryParse(lengthText, out declaredLength);
                                                    if (declaredLength < arrRes[i + 1].Length)
                                                    {
                                                        tokenEnd = arrRes[i + 1].Substring(0, 8);
                                                        endAdded = true;
                                                    }
                                                    else
                                                    {
                                                        tokenEnd = arrRes[i + 2].Substring(0, 8);
                                                        endAdded = true;
                                                    }
                                                }
                                                else if ((arrRes[i].IndexOf(StringPool.DecodeString(9933), 0) == 0) && titleGate != false && durationAdded == false)
                                                {
                                                    string lengthText = arrRes[i].Replace(StringPool.DecodeString(9936), "");
                                                    int declaredLength = 0;
                                                    int.TryParse(lengthText, out declaredLength);
                                                    // This value is captured only to set durationAdded, so
                                                    // later duration markers are ignored.
                                                    if (declaredLength < arrRes[i + 1].Length)
                                                    {
                                                        string durationText = arrRes[i + 1].Substring(0, declaredLength);
                                                        durationAdded = true;
                                                    }
                                                }
                                                else if ((arrRes[i].IndexOf(StringPool.DecodeString(9939), 0) == 0))
                                                {
                                                    // Status is read only when character 6 of the token
                                                    // is a digit. Tokens without that digit are skipped,
                                                    // and a later status marker may still supply the
                                                    // status.
                                                    if ((statusGate != false && statusAdded == false))
                                                    {
                                                        string lengthText = arrRes[i].Replace(StringPool.DecodeString(9939), "");
                                                        int declaredLength = 0;
                                                        int.TryParse(lengthText, out declaredLength);
                                                        if (declaredLength < arrRes[i + 1].Length)
                                                        {
                                                            tokenStatus = arrRes[i + 1].Substring(0, declaredLength);
                                                            statusAdded = true;
                                                        }
                                                    }
                                                }
                                            }

                                            catch
                                            {
                                            }
                                        }
                                        // The values read before the token loop take priority.
                                        // Token values only fill the ones that are empty: with
                                        // calTitle "" and tokenTitle "Review", the title is
                                        // "Review".
                                        string taskTitle = calTitle;
                                        if (taskTitle.Length == 0)
                                            if (tokenTitle.Length > 0)
                                                taskTitle = tokenTitle;
                                        string starttime = calStart;
                                        string endtime = calEnd;
                                        if (calStart.Length == 0 && tokenStart.Length > 0)
                                            starttime = tokenStart;
                                        if (calEnd.Length == 0)
                                            if (tokenEnd.Length > 0)
                                                endtime = tokenEnd;
                                        // starttime must have at least 8 characters, or Substring
                                        // throws and the method returns 0 without adding a task.
                                        // Characters 0-3, 4-5 and 6-7 are joined with pooled
                                        // separators and a pooled suffix: "abcdefgh" becomes
                                        // "abcd", separator, "ef", separator, "gh", suffix.
                                        string startFinalTime = starttime.Substring(0, 4);
                                        startFinalTime = startFinalTime + StringPool.DecodeString(65);
                                        startFinalTime = startFinalTime + starttime.Substring(4, 2);
                                        startFinalTime = startFinalTime + StringPool.DecodeString(65);
                                        startFinalTime = startFinalTime + starttime.Substring(6, 2);
                                        startFinalTime = startFinalTime + StringPool.DecodeString(9952);
                                        string endFinalTime = endtime.Substring(0, 4);
                                        endFinalTime = endFinalTime + StringPool.DecodeString(65);
                                        endFinalTime = endFinalTime + endtime.Substring(4, 2);
                                        endFinalTime = endFinalTime + StringPool.DecodeString(65);
                                        endFinalTime = endFinalTime + endtime.Substring(6, 2);
                                        endFinalTime = endFinalTime + StringPool.DecodeString(9952);
                                        // Convert.ToDateTime parses with the current culture, so
                                        // whether these strings parse depends on the machine's
                                        // culture settings. A parse failure returns 0 and adds no
                                        // task.
                                        DateTime startTime = Convert.ToDateTime(startFinalTime);
                                        DateTime endTime = Convert.ToDateTime(endFinalTime);
                                        // The task gets the title, an empty body, and the parsed
                                        // start and end. The body is replaced below only when one
                                        // was found.
                                        MapiTask task = new MapiTask(taskTitle, string.Empty, startTime, endTime);

                                        if (bodyText.Length > 0)
                                            task.Body = bodyText;
                                        // Only an exact match with one of the five pooled texts
                                        // sets a status. Any other text leaves the status the
                                        // constructor gave.
                                        if (tokenStatus.Length > 0)
                                            if (tokenStatus == StringPool.DecodeString(9971))
                                                task.Status = MapiTaskStatus.InProgress;
                                            else if (tokenStatus == StringPool.DecodeString(9980))
                                                task.Status = MapiTaskStatus.Complete;
                                            else if (tokenStatus == StringPool.DecodeString(9989))
                                                task.Status = MapiTaskStatus.Waiting;
                                            else if (tokenStatus == StringPool.DecodeString(10004))
                                                task.Status = MapiTaskStatus.NotStarted;
                                            else if (tokenStatus == StringPool.DecodeString(10013))
                                                task.Status = MapiTaskStatus.Deferred;
                                        // tasks is shared form state and is not cleared here, so
                                        // each successful call adds one more task to what earlier
                                        // calls left.
                                        tasks.Add(task);
                                    }
                                    else
                                    {
                                        DateTime startTime = Convert.ToDateTime(calStart);
                                        DateTime endTime = Convert.ToDateTime(calEnd);
                                        MapiTask task = new MapiTask(calTitle, string.Empty, startTime, endTime);
                                        tasks.Add(task);
                                    }
                                    // 15 is returned only after the task was added; every failure
                                    // before this point returns 0 instead.
                                    return 15;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached for a missing file, an unmatched layout token or any exception in the
            // parsing above.
            return 0;
        }
        #endregion
    }
}
