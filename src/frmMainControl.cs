/*
 * Converts a list of source mailbox files into Outlook PST storage through Aspose.Email, either
 * into one PST with a subfolder per mailbox or into one PST per mailbox. ExportMailboxes creates
 * or swaps the PersonalStorage held in the shared personalStorage field, hands each mailbox and
 * its target folder to ReadFolderStructure, and gathers per-mailbox errors for the closing
 * message. MapExtension turns a folder name's suffix into the extension string for the current
 * outputFormat. The cancelRequested flag is checked between mailboxes, so a stop takes effect only
 * once the current mailbox has finished.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Domino;

using NReco.PdfGenerator;
using QuadeRio;
using System.Resources;

namespace QuadeRio
{
	public partial class frmMainControl : System.Windows.Forms.Form
	{
        #region PST export
        /// <summary>
        /// Maps a folder name's extension to the extension string for the current outputFormat.
        /// Matching is case-insensitive, ".box2" maps to ".jnt", and in format 3 ".bsm" maps to
        /// ".nsf" and ".box" to ".ost".
        /// </summary>
        private String MapExtension(String folderName)
        {
            String extension = string.Empty;

            // Only outputFormat values 0 to 3 have a table; any other value, or a name matching no
            // suffix, returns the empty string.
            if (outputFormat == 0)
            {
                // The first matching suffix wins, and the name is lowered again on each test, so
                // "Mail.BOX2" matches ".box2" and gives ".jnt".
                if (folderName.ToLower().EndsWith(".nsf"))
                    extension = ".nsf";

                else if (folderName.ToLower().EndsWith(".bsm"))
                    extension = ".bsm";

                else if (folderName.ToLower().EndsWith(".box"))
                    extension = ".box";

                else if (folderName.ToLower().EndsWith(".d01"))
                    extension = ".d01";

                else if (folderName.ToLower().EndsWith(".jnt") || folderName.ToLower().EndsWith(".box2"))
                    extension = ".jnt";

                else if (folderName.ToLower().EndsWith(".ntf"))
                    extension = ".ntf";

                else if (folderName.ToLower().EndsWith(".bsb"))
                    extension = ".bsb";

                else if (folderName.ToLower().EndsWith(".bsc"))
                    extension = ".bsc";

                else if (folderName.ToLower().EndsWith(".bsh"))
                    extension = ".bsh";
            }
            else if (outputFormat == 1)
            {
                // Unlike formats 0 and 2, format 1 also maps ".eml" to ".nsf" and ends with one
                // more suffix pair taken from the string pool.
                if (folderName.ToLower().EndsWith(".nsf") || folderName.ToLower().EndsWith(".eml"))
                    extension = ".nsf";

                else if (folderName.ToLower().EndsWith(".bsm"))
                    extension = ".bsm";

                else if (folderName.ToLower().EndsWith(".box"))
                    extension = ".box";

                else if (folderName.ToLower().EndsWith(".d01"))
                    extension = ".d01";

                else if (folderName.ToLower().EndsWith(".jnt") || folderName.ToLower().EndsWith(".box2"))
                    extension = ".jnt";

                else if (folderName.ToLower().EndsWith(".ntf"))
                    extension = ".ntf";

                else if (folderName.ToLower().EndsWith(".bsb"))
                    extension = ".bsb";

                else if (folderName.ToLower().EndsWith(".bsc"))
                    extension = ".bsc";

                else if (folderName.ToLower().EndsWith(".bsh"))
                    extension = ".bsh";

                else if (folderName.ToLower().EndsWith(EmbeddedResources.StringPool.DecodeString(647)))
                    extension = EmbeddedResources.StringPool.DecodeString(666);
            }
            else if (outputFormat == 2)
            {
                if (folderName.ToLower().EndsWith(".nsf"))
                    extension = ".nsf";

                else if (folderName.ToLower().EndsWith(".bsm"))
                    extension = ".bsm";

                else if (folderName.ToLower().EndsWith(".box"))
                    extension = ".box";

                else if (folderName.ToLower().EndsWith(".d01"))
                    extension = ".d01";

                else if (folderName.ToLower().EndsWith(".jnt") || folderName.ToLower().EndsWith(".box2"))
                    extension = ".jnt";

                else if (folderName.ToLower().EndsWith(".ntf"))
                    extension = ".ntf";

                else if (folderName.ToLower().EndsWith(".bsb"))
                    extension = ".bsb";

                else if (folderName.ToLower().EndsWith(".bsc"))
                    extension = ".bsc";

                else if (folderName.ToLower().EndsWith(".bsh"))
                    extension = ".bsh";
            }
            else if (outputFormat == 3)
            {
                if (folderName.ToLower().EndsWith(".nsf"))
                    extension = ".nsf";

                else if (folderName.ToLower().EndsWith(".bsm"))
                    extension = ".nsf";

                else if (folderName.ToLower().EndsWith(".box"))
                    extension = ".ost";

                else if (folderName.ToLower().EndsWith(".d01"))
                    extension = ".d01";

                else if (folderName.ToLower().EndsWith(".jnt") || folderName.ToLower().EndsWith(".box2"))
                    extension = ".jnt";

                else if (folderName.ToLower().EndsWith(".ntf"))
                    extension = ".ntf";

                else if (folderName.ToLower().EndsWith(".bsb"))
                    extension = ".bsb";

                else if (folderName.ToLower().EndsWith(".bsc"))
                    extension = ".bsc";

                else if (folderName.ToLower().EndsWith(".bsh"))
                    extension = ".bsh";
            }

            // The result is either one of the literal extensions above, a string-pool value in
            // format 1, or empty.
            return extension;
        }

        private void ExportMailboxes()
        {
            try
            {
                string emailsave_filename = string.Empty;
                string subfoldername = string.Empty;
                string failedMailboxes = string.Empty;

                // Clears the field so the later null check disposes only storage created in this
                // run.
                personalStorage = null;
                if (separateFilesCheckBox.Checked == false)
				{
					// In single-file mode one Unicode PST is created at the output path, and each
					// mailbox later becomes a subfolder of its root.
					personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(outputPathBox.Text.Trim(),Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                    personalStorage.Store.ChangeDisplayName(saveFileDialog.FileName);
				}

                int i;
                
                // Mailboxes are handled strictly in list order, so both the file-name suffixes and
                // the index-based folder names depend on that order.
                for(i=0;i<srcDatabaseFiles.Count;i++)
				{
					// A failure for one mailbox is noted for the result message, and the
					// remaining mailboxes are still converted.
					try
					{
						// Checked before each mailbox; breaking here leaves the remaining
						// mailboxes unconverted and switches the final message to "stopped".
						if(cancelRequested==true)
							break;

						subfoldername = string.Empty;
						// With no backslash in the path, the subfolder name stays empty.
						int index = srcDatabaseFiles[i].LastIndexOf('\\');
						if(index!=-1)
						{
							subfoldername = srcDatabaseFiles[i].Substring(index+1);
							// Drops the extension, if any: "C:\mail\Inbox.mbx" gives "Inbox".
							subfoldername = Path.GetFileNameWithoutExtension(subfoldername);
						}
                        Aspose.Email.Storage.Pst.FolderInfo objFolderInfo = null;
                        if (separateFilesCheckBox.Checked == true)
                        {
                            // Each mailbox gets its own file, so the previous mailbox's storage is
                            // disposed before the next one is created.
                            if (personalStorage != null)
                                personalStorage.Dispose();

                            // Cutting four characters assumes the output path ends in a
                            // four-character extension; a shorter path throws, and the exception
                            // is recorded as a failure for this mailbox.
                            emailsave_filename = outputPathBox.Text.Substring(0, outputPathBox.Text.Length - 4);
                            emailsave_filename = emailsave_filename + "_" + subfoldername + ".pst";

                            if (File.Exists(emailsave_filename) == true)
                            {
                                // Suffixes accumulate rather than replace: "Inbox" becomes
                                // "Inbox_0", then "Inbox_0_1", then "Inbox_0_1_2", until a free
                                // file name is found. After the try with j = 99, the last
                                // candidate is used whether or not it exists.
                                for (int j = 0; j < 100; j++)
                                {
                                    emailsave_filename = outputPathBox.Text.Substring(0, outputPathBox.Text.Length - 4);

                                    subfoldername = subfoldername + "_" + j.ToString();

                                    emailsave_filename = emailsave_filename + "_" + subfoldername + ".pst";

                                    if (File.Exists(emailsave_filename) == false)
                                        break;
                                }
                            }

                            // The display name uses the dialog's file name, not the file actually
                            // written, together with the final, possibly suffixed, subfolder name.
                            String pstDisplayFilePath = saveFileDialog.FileName + "_" + subfoldername;
                            personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.Create(emailsave_filename.Trim(), Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
                            personalStorage.Store.ChangeDisplayName( pstDisplayFilePath);

                            // In separate-files mode the messages go straight into the new file's
                            // root folder, with no subfolder.
                            objFolderInfo = personalStorage.RootFolder;
                        }
                        else
                        {
                            
                            try
                            {
                                // If this throws, the mailbox index is appended and one retry is
                                // made, so a second "Inbox" at i = 3 becomes "Inbox_3". A second
                                // failure goes to the per-mailbox catch below.
                                objFolderInfo = personalStorage.RootFolder.AddSubFolder(subfoldername);
                            }
                            catch
                            {
                                subfoldername = subfoldername + "_" + i.ToString();
                                objFolderInfo = personalStorage.RootFolder.AddSubFolder(subfoldername);
                            }
                        }

						ReadFolderStructure(0,objFolderInfo,"",srcDatabaseFiles[i],"");
					}
					catch(Exception ex)
					{
						// Each failure adds a line of the form "path: message", which is later
						// listed under "Not converted:".
						failedMailboxes += "\r\n" + srcDatabaseFiles[i] + ": " + ex.Message;
					}
				}

                // Releases the last storage, whether single or per-mailbox, before the user is
                // told the result and the file is opened.
                if (personalStorage != null)
                    personalStorage.Dispose();
                
				string msg;
				if(cancelRequested==true)
					msg = "Conversion stopped.\r\nPST file: ";
				else
					msg = "Conversion Completed.\r\nPST file: ";

                string pstpath = outputPathBox.Text.Trim();
                if (separateFilesCheckBox.Checked == true)
                {
                    // In separate-files mode the files are named after the mailboxes, so the
                    // message shows their pattern: "D:\out\All.pst" gives "D:\out\All_*.pst".
                    pstpath = pstpath.Substring(0, pstpath.Length - 4);
                    pstpath = pstpath + "_*.pst";
                }
                msg = msg + pstpath;
                if (failedMailboxes.Length > 0)
                    msg = msg + "\r\nNot converted:" + failedMailboxes;
			
				// From "D:\out\All.pst" this gives "D:\out\". With no backslash it stays empty,
				// Directory.Exists returns false, and Explorer is not started.
				string outputFolder = string.Empty;
				int lastBackslash = outputPathBox.Text.LastIndexOf('\\');
				if(lastBackslash!=-1)
				{
					outputFolder = outputPathBox.Text;
					outputFolder = outputFolder.Remove(lastBackslash+1);
				}

                // The buttons are restored before the modal message box blocks this method.
                SetButtonStatusOnCompletion();

                TopMostMessageBox.Show(msg, strMessageBoxCaption);

                // In demo mode a second notice follows the result message.
                if (blDemo == true)
                {
                    msg = "This Demo version allows conversion of only a maximum of 5 Emails and does not allow conversion of attachments and Date Ranges...\r\n" +
                        "Please register to get the full success of conversion.";
                    TopMostMessageBox.Show(msg, strMessageBoxCaption);
                }

                if (Directory.Exists(outputFolder) == true)
                {
                    System.Diagnostics.Process.Start("explorer", outputFolder);
                }

                try
                {
                    // Errors from opening the output file are swallowed. In separate-files mode
                    // the path named in the box may not exist.
                    System.Diagnostics.Process.Start(QuotePath(outputPathBox.Text.Trim()));
                }
                catch
                {
                }
			}
			catch(Exception ex)
			{
				// An error outside the per-mailbox handling, such as a failure creating the single
				// PST, ends the whole export. The buttons are still restored here, as on normal
				// completion.
				MessageBox.Show(ex.Message);
                SetButtonStatusOnCompletion();
			}
		}
		#endregion
    }
}
