/*
 * Runs a Windows Forms control panel for a VisionPro camera job. On construction it loads a
 * serialized job manager from BarCodeVpp.vpp, takes its first job, and fills the exposure, gain,
 * downsampling, symbology, display and trigger controls from the device's current settings. The
 * Live and Barcode buttons each start the job in continuous mode and subscribe ImageAvailable,
 * which drains the image queue, counts frames and, depending on draw_image and bc, shows the
 * newest image and runs a CogBarcodeTool on it. A one-second timer reads the shared counters and
 * bc_text to show frame rate, region size and the last decode. Closing the form stops and shuts
 * down the job manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Cognex.VisionPro;
using Cognex.VisionPro.QuickBuild;
using Cognex.VisionPro.Display;
using Cognex.VisionPro.Exceptions;
using System.Runtime.InteropServices;
using Cognex.VisionPro.Barcode;
using Cognex.VisionPro.Implementation;



namespace BarCodeDemo
{
    public class App : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Drives OnTimerEvent. Its interval is set in InitializeDevice, and its Tick handler is
        /// attached when Live or Barcode starts and detached when either stops.
        /// </summary>
        Timer time = new Timer();

        /// <summary>
        /// Disposes components only on an explicit Dispose, not on the finalizer path, then lets
        /// the base form release its controls and handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

		private Button Live;
		private TextBox infobox;
		private GroupBox groupBox1;
		private Label label1;
		private TextBox devicesbox;
		private Label label2;
		private Label label3;
		private ComboBox modescombo;
		private TrackBar gainBar;
		private Label label4;
		private TrackBar expBar;
		private TextBox gainBox;
		private TextBox expBox;
		private Button barcodeButton;
        private ComboBox comboBC;
        private TextBox bcBox;
        private Label label5;
        private ComboBox comboBox1;
        private ComboBox DisplayOnCB;
        private Label label6;
        private Label label7;
        private ComboBox triggerCB;
        private Button GPIO;
        private Label label8;
        private TextBox timeoutbox;
        /// <summary>
        /// Exposure table in microseconds, indexed by expBar.Value and built in InitializeDevice.
        /// </summary>
        public  int[] ExposureLUT = new int[256];
        /// <summary>
        /// Maps each modescombo index to the downsampling factor the device accepted at that
        /// position, since rejected factors leave gaps. The ten slots match the 0 to 9 probe.
        /// </summary>
        public  string[] dwnList = new string[10];
        /// <summary>
        /// Decoder fed by ImageAvailable. Its symbology switches are set by BCtrue, BCfalse and
        /// comboBC_Changed.
        /// </summary>
        private CogBarcodeTool mBarcodeTool;

        /// <summary>
        /// First job of the loaded job manager; every device and acquisition setting below goes
        /// through its AcqFifo.
        /// </summary>
        public static CogJob mcj;
        CogJobManager mJM;
        Screen screen;
        GPIO gpio;
        /// <summary>
        /// bRun is true while either button has acquisition running. bc is true only during a
        /// Barcode run, and it makes ImageAvailable decode and the timer show bc_text.
        /// </summary>
        bool bRun, bc;
        string Txt;

        /// <summary>
        /// i and j are counters reused by InitializeDevice. draw_image holds DisplayOnCB's index: 0
        /// shows an image at most once a second, 1 shows every handled image, and 2 shows none. It
        /// starts at 0, matching the initial selection, because the change handler is attached only
        /// after that selection is made.
        /// </summary>
        int i, j, draw_image;

        /// <summary>
        /// timeGetTime value at the last once-a-second display update.
        /// </summary>
        uint ltime = 0;

        /// <summary>
        /// Windows multimedia timer: milliseconds since system start as an unsigned 32-bit count.
        /// It is used for the frame rate and for the one-second display throttle.
        /// </summary>
        [DllImport("winmm.dll")]
        static public extern uint timeGetTime();

        /// <summary>
        /// pcn0 is the start of the current timing interval, set by setT0; pcn is the latest
        /// reading taken in getT.
        /// </summary>
        uint pcn = 0;
        uint pcn0 = 0;
        /// <summary>
        /// dwNframes counts images taken from the queue since the run started. dwPframes is its
        /// value at the previous timer tick, so their difference is the number of frames in the
        /// last interval.
        /// </summary>
        uint dwNframes = 0;
        uint dwPframes = 0;
        /// <summary>
        /// Smoothed frames per second shown in infobox.
        /// </summary>
        double fFPS_sum = 0.0;
        /// <summary>
        /// Latest decode text, written by ImageAvailable and copied to bcBox by OnTimerEvent.
        /// </summary>
        string bc_text; 

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(App));

            this.Live = new System.Windows.Forms.Button();
            this.infobox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.gainBox = new System.Windows.Forms.TextBox();
            this.expBox = new System.Windows.Forms.TextBox();
            this.gainBar = new System.Windows.Forms.TrackBar();
            this.label4 = new System.Windows.Forms.Label();
            this.expBar = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.modescombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.devicesbox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.barcodeButton = new System.Windows.Forms.Button();
            this.comboBC = new System.Windows.Forms.ComboBox();
            this.bcBox = new System.Windows.Forms.TextBox();
            this.DisplayOnCB = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.triggerCB = new System.Windows.Forms.ComboBox();
            this.GPIO = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.timeoutbox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gainBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.expBar)).BeginInit();
            this.SuspendLayout();
            // 
            // Live
            // 
            this.Live.Location = new System.Drawing.Point(4, 256);
            this.Live.Name = "Live";
            this.Live.Size = new System.Drawing.Size(141, 23);
            this.Live.TabIndex = 0;
            this.Live.Text = "Live";
            this.Live.UseVisualStyleBackColor = true;
            this.Live.Click += new System.EventHandler(this.Live_Click);
            // 
            // infobox
            // 
            this.infobox.Enabled = false;
            this.infobox.Location = new System.Drawing.Point(4, 31);
            this.infobox.Name = "infobox";
            this.infobox.Size = new System.Drawing.Size(268, 20);
            this.infobox.TabIndex = 1;
            this.infobox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.comboBox1);
            this.groupBox1.Controls.Add(this.gainBox);
            this.groupBox1.Controls.Add(this.expBox);
            this.groupBox1.Controls.Add(this.gainBar);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.expBar);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.modescombo);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.devicesbox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(5, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(267, 143);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Camera control";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(-4, 153);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Image display:";
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(60, 147);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(199, 21);
            this.comboBox1.TabIndex = 10;
            // 
            // gainBox
            // 
            this.gainBox.Enabled = false;
            this.gainBox.Location = new System.Drawing.Point(190, 93);
            this.gainBox.Name = "gainBox";
            this.gainBox.Size = new System.Drawing.Size(66, 20);
            this.gainBox.TabIndex = 9;
            this.gainBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // expBox
            // 
            this.expBox.Enabled = false;
            this.expBox.Location = new System.Drawing.Point(190, 64);
            this.expBox.Name = "expBox";
            this.expBox.Size = new System.Drawing.Size(66, 20);
            this.expBox.TabIndex = 8;
            this.expBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // gainBar
            // 
            this.gainBar.Location = new System.Drawing.Point(49, 92);
            this.gainBar.Maximum = 200;
            this.gainBar.Name = "gainBar";
            this.gainBar.Size = new System.Drawing.Size(146, 45);
            this.gainBar.TabIndex = 7;
            this.gainBar.TickFrequency = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Gain:";
            // 
            // expBar
            // 
            this.expBar.LargeChange = 1;
            this.expBar.Location = new System.Drawing.Point(49, 61);
            this.expBar.Maximum = 124;
            this.expBar.Name = "expBar";
            this.expBar.Size = new System.Drawing.Size(146, 45);
            this.expBar.TabIndex = 5;
            this.expBar.TickFrequency = 10;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Exp.:";
            // 
            // modescombo
            // 
            this.modescombo.FormattingEnabled = true;
            this.modescombo.Location = new System.Drawing.Point(87, 38);
            this.modescombo.Name = "modescombo";
            this.modescombo.Size = new System.Drawing.Size(169, 21);
            this.modescombo.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(79, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Downsampling:";
            // 
            // devicesbox
            // 
            this.devicesbox.Enabled = false;
            this.devicesbox.Location = new System.Drawing.Point(57, 15);
            this.devicesbox.Name = "devicesbox";
            this.devicesbox.Size = new System.Drawing.Size(199, 20);
            this.devicesbox.TabIndex = 1;
            this.devicesbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Devices:";
            // 
            // barcodeButton
            // 
            this.barcodeButton.Location = new System.Drawing.Point(4, 284);
            this.barcodeButton.Name = "barcodeButton";
            this.barcodeButton.Size = new System.Drawing.Size(141, 23);
            this.barcodeButton.TabIndex = 3;
            this.barcodeButton.Text = "Barcode";
            this.barcodeButton.UseVisualStyleBackColor = true;
            this.barcodeButton.Click += new System.EventHandler(this.barcodeButton_Click);
            // 
            // comboBC
            // 
            this.comboBC.FormattingEnabled = true;
            this.comboBC.Location = new System.Drawing.Point(151, 284);
            this.comboBC.Name = "comboBC";
            this.comboBC.Size = new System.Drawing.Size(121, 21);
            this.comboBC.TabIndex = 10;
            // 
            // bcBox
            // 
            this.bcBox.Enabled = false;
            this.bcBox.Location = new System.Drawing.Point(4, 5);
            this.bcBox.Name = "bcBox";
            this.bcBox.Size = new System.Drawing.Size(268, 20);
            this.bcBox.TabIndex = 11;
            this.bcBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // DisplayOnCB
            // 
            this.DisplayOnCB.FormattingEnabled = true;
            this.DisplayOnCB.Location = new System.Drawing.Point(149, 205);
            this.DisplayOnCB.Name = "DisplayOnCB";
            this.DisplayOnCB.Size = new System.Drawing.Size(121, 21);
            this.DisplayOnCB.TabIndex = 12;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 210);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(74, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Image display:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 233);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Trigger:";
            // 
            // triggerCB
            // 
            this.triggerCB.FormattingEnabled = true;
            this.triggerCB.Location = new System.Drawing.Point(53, 231);
            this.triggerCB.Name = "triggerCB";
            this.triggerCB.Size = new System.Drawing.Size(92, 21);
            this.triggerCB.TabIndex = 15;
            // 
            // GPIO
            // 
            this.GPIO.Location = new System.Drawing.Point(151, 230);
            this.GPIO.Name = "GPIO";
            this.GPIO.Size = new System.Drawing.Size(62, 23);
            this.GPIO.TabIndex = 16;
            this.GPIO.Text = "GPIO";
            this.GPIO.UseVisualStyleBackColor = true;
            this.GPIO.Click += new System.EventHandler(this.GPIO_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(151, 261);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Timeout:";
            // 
            // timeoutbox
            // 
            this.timeoutbox.Location = new System.Drawing.Point(204, 258);
            this.timeoutbox.Name = "timeoutbox";
            this.timeoutbox.Size = new System.Drawing.Size(66, 20);
            this.timeoutbox.TabIndex = 12;
            this.timeoutbox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.timeoutbox.TextChanged += new System.EventHandler(this.timeoutbox_TextChanged);
            // 
            // App
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 310);
            this.Controls.Add(this.timeoutbox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.GPIO);
            this.Controls.Add(this.triggerCB);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.DisplayOnCB);
            this.Controls.Add(this.bcBox);
            this.Controls.Add(this.comboBC);
            this.Controls.Add(this.barcodeButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.infobox);
            this.Controls.Add(this.Live);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "App";
            this.Text = "COGNEX demo";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gainBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.expBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Builds the controls, then creates the display and GPIO windows before InitializeDevice,
        /// so the handlers it wires have them to use. The buttons show the windows later.
        /// </summary>
        public App()
        {
            InitializeComponent();

            screen = new Screen();
            gpio = new GPIO();

            InitializeDevice();
        }

        /// <summary>
        /// Only a running job has the handler subscribed, so it is detached and stopped first.
        /// Shutdown runs whenever a job manager was loaded, including when setup failed after
        /// loading it. Removing with a new delegate works because delegates compare equal by target
        /// and method.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.bRun)
            {
                mcj.ImageAvailable -= new CogJob.CogImageAvailableEventHandler(ImageAvailable);
                mJM.Stop();
            }
            if (mJM != null)
                mJM.Shutdown();
            base.OnClosing(e);
        }

        /// <summary>
        /// Each step needs the one before: the file must yield a job manager, that manager must
        /// have a job, and the job must have an acquisition FIFO before any device feature is read.
        /// Any CogException raised while setting up lands in the handler at the end, which leaves
        /// the form open with acquisition disabled.
        /// </summary>
        public void InitializeDevice()
        {
            try {
                // The path is relative, so the file is looked up in the process's current
                // directory.
                mJM = (CogJobManager)CogSerializer.LoadObjectFromFile("BarCodeVpp.vpp");
                if (mJM == null) {
                    throw new CogAcqNoFrameGrabberException("\nNo BarCodeVpp.vpp file found!");
                }
                mcj = mJM.Job(0);
                if (mcj == null ) {
                    throw new CogAcqNoFrameGrabberException("\nNo BarCodeVpp.vpp file found!");
                }
                if (mcj.AcqFifo == null ) {
                    throw new CogAcqNoFrameGrabberException("\nNo device found or No HASP key found!");
                }
                // The title shows the frame grabber's name, and the device box shows its serial
                // number.
                this.Text = "COGNEX demo," + mcj.AcqFifo.FrameGrabber.Name;
                devicesbox.Text = mcj.AcqFifo.FrameGrabber.SerialNumber;
                
                ExposureLUT[0] = 0;
                ExposureLUT[1] = 10;
                double tmp = 9.99999643; //us.
                // Entries are microseconds, growing by about 9.85% per step after the fixed 0 and
                // 10. For example, entry 2 is (int)(9.99999643 × 1.09854115) + 1 = 11, and entry 3
                // is (int)12.068 + 1 = 13. expBar stops at 124, so scrolling uses entries 0 to
                // 124, which run from 0 to roughly 1 s.
                for (i = 2; i < 256; i++)
                {
                    tmp = tmp * 1.09854115; //us.
                    ExposureLUT[i] = (int)tmp+1;
                }

                // Example: an exposure of 0.012 ms fails against entry 2 (11 µs, that is 0.011 ms)
                // and stops at entry 3 (13 µs), so the bar starts at 3.
                i = 0;
                while (i < expBar.Maximum)
                {
                    // Exposure is in milliseconds and the table is in microseconds, hence the
                    // division by 1000. The search takes the first entry at or above the current
                    // exposure, or the bar's last entry for a longer one.
                    if (mcj.AcqFifo.OwnedExposureParams.Exposure <= ExposureLUT[i]/1000.0)
                        break;
                    i++; 
                }
                expBar.Value = i;
                SetExp();
                // The Scroll handler is attached only after the bar and box are set, so placing
                // the starting value sends nothing to the device.
                expBar.Scroll += new EventHandler(expBar_Scroll);

                // The box shows the gain the device reports, while the bar starts at 0 whatever
                // that gain is. The first scroll replaces the device value with the bar's value.
                gainBar.Value = 0;
                gainBox.Text = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("gain") + " dB";
                gainBar.Scroll += new EventHandler(gainBar_Scroll);

                // Probes downsampling factors 0 to 9 by setting each one, and a COMException marks
                // a factor as unsupported. Each accepted factor is appended to modescombo together
                // with the maximum image size the device reports at that factor. dwnList records
                // which factor each combo index stands for.
                string dwn, width, height;
                i = 0; j = 0;
                while (i < 10)
                {
                    bool succeed = true;
                    try
                    {
                        mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("downsampling", i.ToString());
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                        succeed = false;
                    }
                    if (succeed == true)
                    {
                        dwnList[j] = i.ToString(); j++;
                        width = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("width:max");
                        height = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("height:max"); 
                        dwn = String.Format("{0}x{1} ({2}x{3})", i, i, width, height);
                        modescombo.Items.Add(dwn);
                    }
                    i++;
                }
                // The index is set before the change handler is attached, so this selection sends
                // nothing to the device.
                modescombo.SelectedIndex = 0;
                // Probing leaves the device at the last factor it accepted, so factor 1 is set
                // again and the region of interest is widened to the full size at that factor.
                mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("downsampling", "1");
                width = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("width:max");
                height = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("height:max");
                mcj.AcqFifo.OwnedROIParams.SetROIXYWidthHeight(0, 0, int.Parse(width), int.Parse(height));
                modescombo.TextChanged += new EventHandler(modescombo_Changed);

                // Item order must match the case numbers in comboBC_Changed: index 0 enables every
                // symbology, and each later index enables exactly one.
                comboBC.Items.Add("Auto");  comboBC.Items.Add("Code39"); comboBC.Items.Add("Code93"); 
                comboBC.Items.Add("Code128");  comboBC.Items.Add("I2Of5"); 
                comboBC.Items.Add("UpcEan");  comboBC.Items.Add("FourState"); 
                comboBC.Items.Add("Postnet"); comboBC.Items.Add("Planet");
                comboBC.SelectedIndex = 0;
                comboBC.TextChanged += new EventHandler(comboBC_Changed);

                // Indexes 0, 1 and 2 become the draw_image values read in ImageAvailable.
                DisplayOnCB.Items.Add("Display ON 1s. upd."); DisplayOnCB.Items.Add("Display ON"); DisplayOnCB.Items.Add("Display OFF");
                DisplayOnCB.SelectedIndex = 0;
                DisplayOnCB.TextChanged += new EventHandler(DisplayOnCB_Changed);

                
                // In triggerCB_Changed, index 1 turns on hardware triggering and index 0 returns
                // to free run.
                triggerCB.Items.Add("OFF"); triggerCB.Items.Add("HW");
                triggerCB.SelectedIndex = 0;
                triggerCB.TextChanged += new EventHandler(triggerCB_Changed);

                timeoutbox.Text = "2000";
                // Assigning timeoutbox.Text already ran timeoutbox_TextChanged, which sends the same value.
                mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("capture_timeout", timeoutbox.Text);
                
                // The tool starts with all eight symbologies on, matching the Auto item. It reads
                // both mirror orientations, looks for dark bars on a light background and asks for
                // one code. With no region set, it searches the whole image.
                mBarcodeTool = new CogBarcodeTool();
                BCtrue();
                mBarcodeTool.RunParams.Mirrored = CogBarcodeMirroredConstants.Both;
                mBarcodeTool.RunParams.Polarity = CogBarcodePolarityConstants.DarkOnLight;
                mBarcodeTool.RunParams.GradingMode = CogBarcodeGradingModeConstants.Both;
                mBarcodeTool.RunParams.NumToFind = 1;
                mBarcodeTool.RunParams.RegionMode = CogRegionModeConstants.PixelAlignedBoundingBoxAdjustMask;
                mBarcodeTool.Region = null;
                // Keeping the images, results and inspected regions in the last-run record lets
                // AddGraphicsContent draw them after each run.
                mBarcodeTool.CurrentRecordEnable = CogBarcodeCurrentRecordConstants.Image |
                                                   CogBarcodeCurrentRecordConstants.Results |
                                                   CogBarcodeCurrentRecordConstants.InputImage;
                mBarcodeTool.LastRunRecordEnable = CogBarcodeLastRunRecordConstants.Image |
                                                   CogBarcodeLastRunRecordConstants.Results|
                                                   CogBarcodeLastRunRecordConstants.InputImage;
                mBarcodeTool.LastRunRecordDiagEnable = CogBarcodeLastRunRecordDiagConstants.InspectedRegions |
                                                       CogBarcodeLastRunRecordDiagConstants.PassFail;
                // Tick period for OnTimerEvent; the frame-rate math treats each tick as about one
                // second.
                time.Interval = 1000;
                // When the image queue overflows it is flushed. Together with the drain loop in
                // ImageAvailable, this keeps the display on recent frames.
                mJM.ImageQueueOverflowAction = CogImageQueueOverflowActionConstants.FlushImageQueue;
            }

            catch (Cognex.VisionPro.Exceptions.CogException ce)
            {
                // The buttons that start acquisition, the GPIO window button and the timeout box
                // are disabled, since mcj or its FIFO may be missing.
                MessageBox.Show("The following error has occured:\n" + ce.Message);
                Live.Enabled = false;
                barcodeButton.Enabled = false;
                GPIO.Enabled = false;
                timeoutbox.Enabled = false;
            }

        }

        /// <summary>
        /// Formats the exposure, which is in milliseconds, with a unit chosen by its size. Below 1
        /// ms it is shown as microseconds (0.5 becomes 500us). From 1 up to 1000 it is shown as
        /// whole milliseconds (12.7 becomes 12ms). At 1000 or more it is shown as whole seconds
        /// (1500 becomes 1s).
        /// </summary>
        void SetExp()
        {
            if(mcj.AcqFifo.OwnedExposureParams.Exposure < 1.0)
                expBox.Text = (mcj.AcqFifo.OwnedExposureParams.Exposure*1000.0) + "us";
            if(mcj.AcqFifo.OwnedExposureParams.Exposure >= 1.0 && mcj.AcqFifo.OwnedExposureParams.Exposure < 1000.0)
                expBox.Text = ((int)mcj.AcqFifo.OwnedExposureParams.Exposure) + "ms";
            if (mcj.AcqFifo.OwnedExposureParams.Exposure >= 1000.0)
                expBox.Text = ((int)(mcj.AcqFifo.OwnedExposureParams.Exposure / 1000.0)) + "s";
        }

        /// <summary>
        /// Looks the bar position up in the table and converts microseconds to milliseconds.
        /// Position 3, for example, gives 13 µs, written to the device as 0.013.
        /// </summary>
        void expBar_Scroll(object sender, EventArgs e)
        {
            mcj.AcqFifo.OwnedExposureParams.Exposure = ExposureLUT[expBar.Value]/ 1000.0;
            SetExp();
        }

        void gainBar_Scroll(object sender, EventArgs e)
        {
            // The bar runs 0 to 200, giving 0.0 to 20.0 dB in 0.1 dB steps; for example, 125
            // becomes "12.5 dB". The device gets the number alone.
            gainBox.Text = (gainBar.Value/10.0) + " dB";
            mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("gain", (gainBar.Value/10.0).ToString());
        }

        void modescombo_Changed(object sender, EventArgs e)
        {
            // Text typed into the box selects no mode.
            if (modescombo.SelectedIndex < 0)
                return;
            // dwnList turns the combo position back into the factor that produced it. The region
            // of interest is then reset to the new full width and height, because the maximum size
            // changes with the factor.
            mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("downsampling", dwnList[modescombo.SelectedIndex]);
            String width = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("width:max");
            String height = mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("height:max");
            mcj.AcqFifo.OwnedROIParams.SetROIXYWidthHeight(0, 0, int.Parse(width), int.Parse(height));
        }

        /// <summary>
        /// Enables all eight symbologies; used at setup and for the Auto choice.
        /// </summary>
        public void BCtrue()
        {
            mBarcodeTool.RunParams.Code39.Enabled = true;
            mBarcodeTool.RunParams.Code93.Enabled = true;
            mBarcodeTool.RunParams.Code128.Enabled = true;
            mBarcodeTool.RunParams.I2Of5.Enabled = true;
            mBarcodeTool.RunParams.UpcEan.Enabled = true;
            mBarcodeTool.RunParams.FourState.Enabled = true;
            mBarcodeTool.RunParams.Postnet.Enabled = true;
            mBarcodeTool.RunParams.Planet.Enabled = true;
        }

        /// <summary>
        /// Disables the same eight symbologies so comboBC_Changed can turn one back on.
        /// </summary>
        public void BCfalse()
        {
            mBarcodeTool.RunParams.Code39.Enabled = false;
            mBarcodeTool.RunParams.Code93.Enabled = false;
            mBarcodeTool.RunParams.Code128.Enabled = false;
            mBarcodeTool.RunParams.I2Of5.Enabled = false;
            mBarcodeTool.RunParams.UpcEan.Enabled = false;
            mBarcodeTool.RunParams.FourState.Enabled = false;
            mBarcodeTool.RunParams.Postnet.Enabled = false;
            mBarcodeTool.RunParams.Planet.Enabled = false;
        }

        /// <summary>
        /// Index 1 arms a rising-edge hardware trigger with the Semi model; any other index
        /// disables triggering and returns to free run. The combo is disabled while a run is
        /// active, so this takes effect only between runs.
        /// </summary>
        void triggerCB_Changed(object sender, EventArgs e)
        {
            if (triggerCB.SelectedIndex == 1)
            {
                mcj.AcqFifo.OwnedTriggerParams.TriggerEnabled = true;
                mcj.AcqFifo.OwnedTriggerParams.TriggerLowToHigh = true;
                mcj.AcqFifo.OwnedTriggerParams.TriggerModel = CogAcqTriggerModelConstants.Semi;
            }
            else
            {
                mcj.AcqFifo.OwnedTriggerParams.TriggerEnabled = false;
                mcj.AcqFifo.OwnedTriggerParams.TriggerLowToHigh = false;
                mcj.AcqFifo.OwnedTriggerParams.TriggerModel = CogAcqTriggerModelConstants.FreeRun;
            }
        }

        /// <summary>
        /// ImageAvailable reads this on each image, and it can change mid-run because DisplayOnCB
        /// stays enabled.
        /// </summary>
        void DisplayOnCB_Changed(object sender, EventArgs e)
        {
            draw_image=DisplayOnCB.SelectedIndex;
        }

        /// <summary>
        /// Choosing a single code type first clears all eight switches, so only that one stays
        /// enabled. A negative index from typed text matches no case and leaves the switches
        /// unchanged.
        /// </summary>
        void comboBC_Changed(object sender, EventArgs e)
        { 
           switch(comboBC.SelectedIndex)
            {
                case 0:
                    BCtrue(); break;
                case 1:
                    BCfalse(); mBarcodeTool.RunParams.Code39.Enabled = true; break;
                case 2:
                    BCfalse(); mBarcodeTool.RunParams.Code93.Enabled = true; break;
                case 3:
                    BCfalse(); mBarcodeTool.RunParams.Code128.Enabled = true; break;
                case 4:
                    BCfalse(); mBarcodeTool.RunParams.I2Of5.Enabled = true; break;
                case 5:
                    BCfalse(); mBarcodeTool.RunParams.UpcEan.Enabled = true; break;
                case 6:
                    BCfalse(); mBarcodeTool.RunParams.FourState.Enabled = true; break;
                case 7:
                    BCfalse(); mBarcodeTool.RunParams.Postnet.Enabled = true; break;
                case 8:
                    BCfalse(); mBarcodeTool.RunParams.Planet.Enabled = true; break;
           }
                
       }

        /// <summary>
        /// Walks the record tree depth first and adds graphic content from every sub-record to the
        /// display. Single graphics and interactive collections go into group BarcodeResult, and
        /// the items of a plain graphic collection go into group Result. Records with null content
        /// add nothing, but the recursive call still visits their children.
        /// </summary>
        private void AddGraphicsContent(CogDisplay display, ICogRecord parent)
        {
            foreach (CogRecord record in parent.SubRecords)
            {
                if (typeof(ICogGraphic).IsAssignableFrom(record.ContentType))
                {
                    if ((record.Content) != null)
                    {
                        display.InteractiveGraphics.Add(record.Content as ICogGraphicInteractive, "BarcodeResult", false);
                    }
                }
                else if (typeof(CogGraphicCollection).IsAssignableFrom(record.ContentType))
                {
                    if ((record.Content) != null)
                    {
                        CogGraphicCollection ListGraphics = record.Content as CogGraphicCollection;
                        foreach (ICogGraphic stringGraph in ListGraphics)
                        {
                            display.InteractiveGraphics.Add(
                                stringGraph as ICogGraphicInteractive,
                                "Result", false);
                        }
                    }
                }
                else if (typeof(CogGraphicInteractiveCollection).IsAssignableFrom(record.ContentType))
                {
                    if ((record.Content) != null)
                    {
                        display.InteractiveGraphics.AddList(record.Content as CogGraphicInteractiveCollection, "BarcodeResult", false);
                    }
                }
                AddGraphicsContent(display, record);
            }
        }

        /// <summary>
        /// Starts a timing interval.
        /// </summary>
        void setT0()
        {
            pcn0 = timeGetTime();
        }

        /// <summary>
        /// Seconds since the last setT0, taken from the millisecond counter; for example, 1250 ms
        /// gives 1.25.
        /// </summary>
        double getT()
        {
            pcn = timeGetTime();
            return ((pcn - pcn0) / 1000.0);
        }

        /// <summary>
        /// Runs once a second while acquisition is active.
        /// </summary>
        void OnTimerEvent(object sender, EventArgs e)
        {
            if (mcj.AcqFifo == null)  {
                return; 
            }
            int Left, Top, Width, Height;
            mcj.AcqFifo.OwnedROIParams.GetROIXYWidthHeight(out Left, out Top, out Width, out Height);

            if (bc)
            {
                bcBox.Text = bc_text;
            }

            // Divides the interval by the frames handled in it to get seconds per frame, then
            // blends that rate evenly with the previous one. Example: 1.0 s with 25 new frames
            // gives T = 0.04 and 25 fps; a previous 20 makes 22.5, shown as 22. With no new
            // frames, T stays the whole interval and the new rate is about 1 fps. Before any frame
            // arrives, the new rate replaces the blend outright.
            double kFPS = 0.5;
            // Reading and restarting the interval together makes consecutive ticks cover
            // back-to-back intervals.
            double T = getT(); setT0();
            if (dwNframes != dwPframes && dwNframes>0)
                T = T / (dwNframes - dwPframes);
            dwPframes = dwNframes;
            double FPS = 1.0 / T;
            if (dwNframes > 0)
                fFPS_sum = fFPS_sum * kFPS + FPS * (1.0-kFPS);
            else
                fFPS_sum = FPS;

            infobox.Text = "Live: " + Width +" x "+ Height+", fps: "+(int)fFPS_sum;
        }

        void ImageAvailable(Object sender, CogJobActionEventArgs e)
        {
            // The job raises this on its acquisition thread; the display and the frame counters
            // belong to the UI thread, so the call is passed there.
            if (InvokeRequired)
            {
                Invoke(new CogJob.CogImageAvailableEventHandler(ImageAvailable), new object[] { sender, e });
                return;
            }
            // Images that arrive after a stop has begun are ignored.
            if (bRun == false)
                return;

            try
            {
                CogImage8Grey img;

                // Takes every queued image so that only the newest is processed, while each one
                // still counts toward the frame rate. The cast expects the job to deliver 8-bit
                // grey images.
                do
                {
                    img = (CogImage8Grey)mcj.Image();
                    dwNframes = dwNframes + 1;
                }
                while (mcj.ImageQueueCount > 0);


                // Mode 1 decodes and shows every handled image. Mode 0 does the same at most once
                // a second, throttled by ltime. Mode 2 only counts frames.
                if (draw_image == 1)
                {
                    if (bc)
                    {
                        // Old result graphics are cleared before the new run's graphics are drawn
                        // over the image.
                        screen.cogDisplay.InteractiveGraphics.Clear();
                        mBarcodeTool.InputImage = img;
                        mBarcodeTool.Run();
                        AddGraphicsContent(screen.cogDisplay, mBarcodeTool.CreateLastRunRecord());
                        if ((mBarcodeTool.RunStatus.Result == CogToolResultConstants.Error) || (mBarcodeTool.Results == null) || (mBarcodeTool.Results.Count == 0))
                        {
                            bc_text = "Found 0 barcodes";
                        }
                        else
                        {
                            // Each result overwrites bc_text, so the text shown comes from the
                            // last result in the collection.
                            foreach (CogBarcodeResult barcode in mBarcodeTool.Results)
                            {
                                if (barcode.OwnedDecoded.Valid && barcode.OwnedDecoded.String != null)
                                {
                                    bc_text = barcode.OwnedDecoded.String;
                                }
                                else
                                {
                                    bc_text = "Found 0 barcodes";
                                }
                            }
                        }
                    }

                    screen.cogDisplay.Image = img;
                }
                else if (draw_image == 0)
                {
                    // Unsigned subtraction of the millisecond readings gives the elapsed time even
                    // when the counter wraps.
                    if (timeGetTime() - ltime > 1000)
                    {
                        ltime = timeGetTime();
                        if (bc)
                        {
                            screen.cogDisplay.InteractiveGraphics.Clear();
                            mBarcodeTool.InputImage = img;
                            mBarcodeTool.Run();
                            AddGraphicsContent(screen.cogDisplay, mBarcodeTool.CreateLastRunRecord());

                            if ((mBarcodeTool.RunStatus.Result == CogToolResultConstants.Error) || (mBarcodeTool.Results == null) || (mBarcodeTool.Results.Count == 0))
                            {
                                bc_text = "Found 0 barcodes";
                            }
                            else
                            {
                                foreach (CogBarcodeResult barcode in mBarcodeTool.Results)
                                {
                                    if (barcode.OwnedDecoded.Valid && barcode.OwnedDecoded.String != null)
                                    {
                                        bc_text = barcode.OwnedDecoded.String;
                                    }
                                    else
                                    {
                                        bc_text = "Found 0 barcodes";
                                    }
                                }
                            }
                        }
                        screen.cogDisplay.Image = img;
                    }
                }
            }
            catch (Cognex.VisionPro.Exceptions.CogException ce)
            {
                // Errors from acquisition or decoding are reported in a message box and this image
                // is dropped, while the job keeps running.
                MessageBox.Show("The following error has occured:\n" + ce.Message);
            }

        }

        /// <summary>
        /// Toggles plain live view. Starting shows the display window, sets the job to start at
        /// once and run continuously, and subscribes ImageAvailable before RunContinuous so the
        /// first images reach the handler. It then starts the timer and locks the settings combos
        /// and the Barcode button until Stop, which reverses each step and stops the job manager.
        /// The frame counters are reset both ways.
        /// </summary>
        private void Live_Click(object sender, EventArgs e)
        {
            if (!bRun)
            {
                screen.Show(this);
                screen.cogDisplay.DrawingEnabled = true;
                screen.cogDisplay.Fit(true);
                bRun = true;
                Live.Text = "Stop";
                mcj.StartMode = CogJobStartModeConstants.AtStart;
                mcj.RunMode = CogJobRunModeConstants.ModeContinuous;
                ltime = timeGetTime();
                mcj.ImageAvailable += new CogJob.CogImageAvailableEventHandler(ImageAvailable);
                setT0();
                mJM.RunContinuous();
                time.Enabled = true;
                time.Tick += new EventHandler(OnTimerEvent);
                modescombo.Enabled = false;
                barcodeButton.Enabled = false;
                comboBC.Enabled = false;
                triggerCB.Enabled = false;
                dwNframes = 0;
                dwPframes = 0;
            }
            else
            {
                screen.Hide();
                bRun = false;
                Live.Text = "Live";
                time.Tick -= new EventHandler(OnTimerEvent);
                mcj.ImageAvailable -= new CogJob.CogImageAvailableEventHandler(ImageAvailable);
                screen.cogDisplay.InteractiveGraphics.Clear();
                mJM.Stop();
                modescombo.Enabled = true;
                barcodeButton.Enabled = true;
                comboBC.Enabled = true;
                triggerCB.Enabled = true;
                dwNframes = 0;
                dwPframes = 0;
            }
        }

        /// <summary>
        /// Uses the same start and stop sequence as Live_Click, but sets bc so each handled image
        /// is decoded, and locks the Live button instead of the symbology combo. It leaves ltime
        /// unchanged, so the first once-a-second update can come at once.
        /// </summary>
        private void barcodeButton_Click(object sender, EventArgs e)
        {
            if (!bRun)
            {
                screen.Show(this);
                bRun = true;
                screen.cogDisplay.DrawingEnabled = true;
                screen.cogDisplay.Fit(true);
                barcodeButton.Text = "Stop";
                mcj.StartMode = CogJobStartModeConstants.AtStart;
                mcj.RunMode = CogJobRunModeConstants.ModeContinuous;
                mcj.ImageAvailable += new CogJob.CogImageAvailableEventHandler(ImageAvailable);
                setT0();
                mJM.RunContinuous();
                time.Enabled = true;
                time.Tick += new EventHandler(OnTimerEvent);
                modescombo.Enabled = false;
                Live.Enabled = false;
                bc = true;
                triggerCB.Enabled = false;
                dwNframes = 0;
                dwPframes = 0;
            }
            else
            {
                screen.Hide();
                bRun = false;
                barcodeButton.Text = "Barcode";
                time.Tick -= new EventHandler(OnTimerEvent);
                mcj.ImageAvailable -= new CogJob.CogImageAvailableEventHandler(ImageAvailable);
                screen.cogDisplay.InteractiveGraphics.Clear();
                mJM.Stop();
                modescombo.Enabled = true;
                Live.Enabled = true;
                bc = false;
                triggerCB.Enabled = true;
                dwNframes = 0;
                dwPframes = 0;
            }
        }

        /// <summary>
        /// Hiding before showing lets the same GPIO window be reopened with this form as its owner.
        /// </summary>
        private void GPIO_Click(object sender, EventArgs e)
        {
            gpio.Hide();
            gpio.Show(this);
        }

        /// <summary>
        /// Text that is not a whole number is ignored, so partial typing sends nothing. A parsed
        /// value is re-formatted before sending; for example, 0500 is sent as 500.
        /// </summary>
        private void timeoutbox_TextChanged(object sender, EventArgs e)
        {
          int val;
          if (!int.TryParse(timeoutbox.Text, out val))
              return;
          mcj.AcqFifo.FrameGrabber.OwnedImagingDeviceAccess.SetFeature("capture_timeout", val.ToString());
        }

    }
}
