using System;
using System.Windows.Forms;

namespace BarCodeDemo {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes; its constructor loads the job file and opens the camera.
            Application.Run( new App( ) );
        }
    }
}
