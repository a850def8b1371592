using System.IO;
using System.Windows.Forms;
using Aspose.Email.Mapi;

namespace QuadeRio
{
    public partial class Wizard : Form
    {
        /// <summary>
        /// Previews grid row Index. The listing thread calls it once its first row is listed and
        /// reaches the UI thread through GridRowHandler.
        /// </summary>
        private void PreviewGridRow(int Index, int No, int iGridRow)
        {
            if (dataGrid.InvokeRequired)
                Invoke(new GridRowHandler(PreviewGridRow), Index, No, iGridRow);
            else
                DisplayItemPreview(Index, No, iGridRow);
        }

        /// <summary>Clicking a grid row previews it (a header click, row -1, would empty the attachment list).</summary>
        private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                DisplayItemPreview(e.RowIndex, 0, 0);
        }

        /// <summary>Moving to another row with the keys previews that row as a click does.</summary>
        private void OnGridKeyUp(object sender, KeyEventArgs e)
        {
            if (dataGrid.CurrentRow != null && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown || e.KeyCode == Keys.Home || e.KeyCode == Keys.End))
                DisplayItemPreview(dataGrid.CurrentRow.Index, 0, 0);
        }

        /// <summary>
        /// Lists what the import tool left: ReadVersionAndPath reads the folder of its entries from
        /// the file named by executableArguments, and every entry that ImportTasksFromFile reads
        /// as a task (15) joins tasks and gets a row. Index 18 makes the rows preview from tasks,
        /// as for the task listing. False when nothing was listed.
        /// </summary>
        private bool loadImportTable()
        {
            string entryFolder = string.Empty;
            ReadVersionAndPath(executableArguments, ref entryFolder);
            if (!Directory.Exists(entryFolder))
                return false;
            tasks.Clear();
            dataGrid.Columns.Clear();
            ShowTasks();
            selectedImageIndex = 18;
            foreach (string entryFile in Directory.GetFiles(entryFolder))
            {
                string title = string.Empty, start = string.Empty, end = string.Empty;
                if (ImportTasksFromFile(entryFile, ref title, ref start, ref end) != 15)
                    continue;
                MapiTask task = tasks[tasks.Count - 1];
                UpdateTasksView(new TasksClass { Serial = tasks.Count.ToString(), SenderName = task.Subject, Subject = task.Subject }, tasks.Count);
            }
            UpdateTasksView(null, -1);
            if (tasks.Count > 0)
                PreviewGridRow(0, 0, 0);
            return tasks.Count > 0;
        }
    }
}
