using System;
using System.Windows.Forms;

namespace QuadeRio
{
    internal static class Program
    {
        /// <summary>
        /// The program's start: the main window. STA for the dialogs and the web browser.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Wizard());
        }
    }
}
