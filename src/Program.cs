using System;
using System.Windows.Forms;

namespace SolneNo
{
    /// <summary>
    /// Entry point that starts the window on a single-threaded apartment thread, as Windows Forms
    /// requires.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SolneNo());
        }
    }
}
