using System.Drawing;
using System.Windows.Forms;

namespace QuadeRio
{
    /// <summary>
    /// Shows a message box above every other window: the box is owned by a hidden top-most form.
    /// </summary>
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            using (Form owner = new Form())
            {
                owner.TopMost = true;
                owner.ShowInTaskbar = false;
                owner.StartPosition = FormStartPosition.Manual;
                owner.Location = new Point(-32000, -32000);
                owner.Size = new Size(1, 1);
                owner.Show();
                owner.Focus();
                return MessageBox.Show(owner, text, caption, buttons);
            }
        }
    }
}
