using System;
using System.Windows.Forms;

namespace motionDetect {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes; its constructor starts polling for a camera.
            Application.Run( new MainForm( ) );
        }
    }
}
