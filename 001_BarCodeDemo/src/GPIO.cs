using System;
using System.Windows.Forms;

namespace BarCodeDemo
{
    /// <summary>
    /// The camera's digital lines: the input line's mode is sent as "gpi_mode" and the output line's
    /// as "gpo_mode", each as its selected index. Closing the window only hides it.
    /// </summary>
    public class GPIO : Form
    {
        private Label label1;
        private Label label2;
        private ComboBox gpiCB;
        private ComboBox gpoCB;

        public GPIO()
        {
            InitializeComponent();

            gpiCB.Items.Add("Off"); gpiCB.Items.Add("Trigger");
            gpiCB.SelectedIndex = 0;
            gpoCB.Items.Add("Off"); gpoCB.Items.Add("On"); gpoCB.Items.Add("Frame active");
            gpoCB.SelectedIndex = 0;
            // Handlers are attached after the initial selection, as App does, so nothing is sent
            // before a camera is open.
            gpiCB.SelectedIndexChanged += new EventHandler(gpiCB_Changed);
            gpoCB.SelectedIndexChanged += new EventHandler(gpoCB_Changed);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gpiCB = new System.Windows.Forms.ComboBox();
            this.gpoCB = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Input:";
            // 
            // gpiCB
            // 
            this.gpiCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gpiCB.Location = new System.Drawing.Point(60, 8);
            this.gpiCB.Name = "gpiCB";
            this.gpiCB.Size = new System.Drawing.Size(121, 21);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 39);
            this.label2.Name = "label2";
            this.label2.Text = "Output:";
            // 
            // gpoCB
            // 
            this.gpoCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gpoCB.Location = new System.Drawing.Point(60, 35);
            this.gpoCB.Name = "gpoCB";
            this.gpoCB.Size = new System.Drawing.Size(121, 21);
            // 
            // GPIO
            // 
            this.ClientSize = new System.Drawing.Size(190, 66);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gpiCB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gpoCB);
            this.Name = "GPIO";
            this.Text = "GPIO";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GPIO_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void GPIO_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        void gpiCB_Changed(object sender, EventArgs e)
        {
            App.mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("gpi_mode", gpiCB.SelectedIndex.ToString());
        }

        void gpoCB_Changed(object sender, EventArgs e)
        {
            App.mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("gpo_mode", gpoCB.SelectedIndex.ToString());
        }
    }
}
