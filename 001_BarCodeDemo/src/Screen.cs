using System.Windows.Forms;
using Cognex.VisionPro.Display;

namespace BarCodeDemo
{
    /// <summary>
    /// The live image window. App creates it once and shows it again and again, so closing it only
    /// hides it.
    /// </summary>
    public class Screen : Form
    {
        public CogDisplay cogDisplay;

        public Screen()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cogDisplay = new Cognex.VisionPro.Display.CogDisplay();
            this.SuspendLayout();
            // 
            // cogDisplay
            // 
            this.cogDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cogDisplay.Name = "cogDisplay";
            // 
            // Screen
            // 
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.cogDisplay);
            this.Name = "Screen";
            this.Text = "Screen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Screen_FormClosing);
            this.ResumeLayout(false);
        }

        private void Screen_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
