/*
 * Runs a single connected camera from a Windows Forms window. A timer polls until exactly one
 * camera is present, opens it, and fills the controls from its parameters. The sliders and combo
 * boxes then write exposure, gain, downsampling and the chosen motion detection and processing
 * algorithms back to the camera and the shared detector. Run starts a worker thread that grabs
 * frames, passes each to the detector and draws it on the right side of the form with a status
 * line. The worker leaves its loop when camInfo.isRunning is cleared and then sets
 * camInfo.isStopped, which Stop and form closing poll for.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;

using AForge.Video.Ximea;
using AForge.Vision.Motion;
using AForge.Imaging;

namespace motionDetect {
        
    public partial class MainForm : Form {
        // current motion detector and motion processing algorithms
        private MotionDetector           detector = new MotionDetector( new TwoFramesDifferenceDetector( ), new MotionAreaHighlighting( ) );
        /// <summary>
        /// Mirrors the combo_detect index (0 none, 1 two frames, 2 background modelling, 3 custom);
        /// the shown code writes it but never reads it.
        /// </summary>
        public int                       motionDetectionType;
        /// <summary>
        /// Mirrors combo_process, except that SetMotionDetectionAlgorithm can force it to 1 without
        /// changing the combo's selection.
        /// </summary>
        public int                       motionProcessingType;

        // camera info
        public XimeaCamera               myCam = new XimeaCamera();
        /// <summary>
        /// camera is a struct, so it is changed in place through this field; a local copy would not
        /// see the isRunning/isStopped handshake between the UI and worker threads.
        /// </summary>
        public camera                    camInfo =  new camera();
        /// <summary>
        /// A Forms timer, so its Tick runs on the UI thread and may touch controls directly.
        /// </summary>
        public System.Windows.Forms.Timer initTimer =  new  System.Windows.Forms.Timer( );

        // ------------------------------------------------------------------------------------------------------------
        // class constructor
        // ------------------------------------------------------------------------------------------------------------
        public MainForm() {
            // Must run first, because disableGui and the handlers touch controls created here.
            InitializeComponent();

            // initialize camera
            initTimer.Interval =  500;
            // Polls every 500 ms until checkNumDevices stops the timer after a successful open.
            initTimer.Tick     +=  new EventHandler(  checkNumDevices  );
            initTimer.Start( );

            motionDetectionType = 0;
            motionProcessingType = 0;

            // Until a camera opens, the text boxes are empty and every input control is disabled,
            // including Run.
            disableGui();
        }

        // ------------------------------------------------------------------------------------------------------------
        // form closing
        // ------------------------------------------------------------------------------------------------------------
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)  {
            // If frames are still being grabbed, signal the worker and block until it has called
            // StopAcquisition, so Close does not run while the worker uses the camera.
            if (camInfo.isRunning == true) {
                camInfo.isRunning = false;
                while (camInfo.isStopped == false) {
                    Thread.Sleep(10);
                }
            }

            // Reached whether or not a camera was ever opened.
            myCam.Close();
        }

        // ------------------------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------------------------------------------
        // Camera initialization functions
        // ------------------------------------------------------------------------------------------------------------

        // ------------------------------------------------------------------------------------------------------------
        // check number of camera initialized
        // ------------------------------------------------------------------------------------------------------------     
        public void checkNumDevices(object source, System.EventArgs e) {
            int numDevices =  XimeaCamera.CamerasCount;
            // Only exactly one camera is opened; with zero or several, the timer keeps polling
            // every 500 ms.
            if (numDevices == 1) {
                try {
                    // The timer is stopped before Open so that no further tick, even while the
                    // modal error dialog pumps messages, starts a second open; on failure the
                    // timer restarts to retry.
                    initTimer.Stop( );
                    myCam.Open(0);
                } catch (System.ApplicationException eCam_1) {
                    showErrDialog(eCam_1.Message);
                    initTimer.Start( );
                    return;
                }
                // Runs only after a successful open, because initializeGui reads camera
                // parameters.
                initializeGui();
            }
        }


        // ------------------------------------------------------------------------------------------------------------
        // initialize the gui
        // ------------------------------------------------------------------------------------------------------------
        public void initializeGui() {
            // device info
            text_Serial.Text =  myCam.GetParamString("device_sn:info");
            text_Model.Text  =  myCam.GetParamString("device_name:info");
            text_devType.Text = myCam.GetParamString("device_type:info");

            // exposure
            camInfo.exp = 10;
            // camInfo.exp is in slider units, and the exposure written to the camera here is
            // replaced further down by the 10000 write.
            text_exp.Text = String.Format("{0} ms", camInfo.exp);
            myCam.SetParam( "exposure",  camInfo.exp );

            // gain
            camInfo.gain = myCam.GetParamFloat("gain");
            // Current gain in dB with two decimals, e.g. 3.5 becomes "3.50 dB".
            text_gain.Text = String.Format("{0:F2} dB", camInfo.gain);

            // width
            camInfo.width = myCam.GetParamInt("width");
            text_Width.Text = camInfo.width.ToString();

            // height
            camInfo.height = myCam.GetParamInt("height");
            text_Height.Text = camInfo.height.ToString();

            // downsampling
            int maxDown = 0;
            maxDown = myCam.GetParamInt("downsampling:max");
            combo_dwnsmpl.Enabled = true;
            // Offers 1, 2, 4 and then the maximum as downsampling choices; a maximum of 8 gives
            // 1,2,4,8 and 6 gives 1,2,4,6, while any unlisted value such as 3 gives only 1.
            switch (maxDown) {
                case 8:
                combo_dwnsmpl.Items.Add("1");
                combo_dwnsmpl.Items.Add("2");
                combo_dwnsmpl.Items.Add("4");
                combo_dwnsmpl.Items.Add("8");
                // Changing SelectedIndex from -1 to 0 raises combo_dwnsmpl_SelectedIndexChanged,
                // which writes downsampling 1 to the camera and rereads width, height and the gain
                // limits.
                combo_dwnsmpl.SelectedIndex = 0;
                break;

                case 6:
                combo_dwnsmpl.Items.Add("1");
                combo_dwnsmpl.Items.Add("2");
                combo_dwnsmpl.Items.Add("4");
                combo_dwnsmpl.Items.Add("6");
                combo_dwnsmpl.SelectedIndex = 0;
                break;

                case 4:
                combo_dwnsmpl.Items.Add("1");
                combo_dwnsmpl.Items.Add("2");
                combo_dwnsmpl.Items.Add("4");
                combo_dwnsmpl.SelectedIndex = 0;
                break;

                case 2:
                combo_dwnsmpl.Items.Add("1");
                combo_dwnsmpl.Items.Add("2");
                combo_dwnsmpl.SelectedIndex = 0;
                break;

                default:
                combo_dwnsmpl.Items.Add("1");
                combo_dwnsmpl.SelectedIndex = 0;
                break;
            }
            
            // image format
            try {
                // If the camera rejects format 2 with an ApplicationException, format 0 is used
                // instead; runAcquisition copies 8bpp indexed frames to 24bpp and draws other
                // formats as they come.
                myCam.SetParam("imgdataformat",  2);
            } catch (System.ApplicationException) {
                myCam.SetParam("imgdataformat",  0);
            }

            // exposure
            trackBar_exp.Enabled = true;
            int minExp = 0;
            int maxExp = 0;
            // Integer division by 1000 turns camera exposure limits into slider steps; e.g. min 50
            // and max 1000000 give a range of 0 to 1000.
            minExp = (myCam.GetParamInt("exposure:min"))  / 1000;
            maxExp = (myCam.GetParamInt("exposure:max"))  / 1000;
            // SetRange must come before Value, because setting Value to 10 throws if 10 lies
            // outside [minExp, maxExp].
            trackBar_exp.SetRange(minExp, maxExp);
            // Written as 10 × 1000, the same scaling trackBar_exp_ValueChanged uses; the Value
            // change below also raises that handler when it moves the slider.
            myCam.SetParam("exposure", 10000);
            trackBar_exp.Value = 10;
            

            // gain
            trackBar_gain.Enabled = true;
            camInfo.gainMin = myCam.GetParamFloat("gain:min");
            camInfo.gainMax = myCam.GetParamFloat("gain:max");
            
            // The gain slider always has 2049 positions, mapped linearly onto [gainMin, gainMax]
            // by trackBar_gain_ValueChanged.
            trackBar_gain.SetRange(0,  2048);
            int currGain;
            // Slider position for 0 dB when gainMin ≤ 0: e.g. min -1.5, max 6 gives 1.5 × 2048 /
            // 7.5 = 409.6, truncated to 409.
            currGain = (int)(Math.Abs(camInfo.gainMin) * (2048.0f/(camInfo.gainMax - camInfo.gainMin)));
            // This raises trackBar_gain_ValueChanged, which maps 409 back to 7.5/2048 × 409 − 1.5
            // ≈ −0.002 dB and writes that gain to the camera.
            trackBar_gain.Value = currGain;

            // motion detection
            combo_detect.Enabled = true;
            combo_detect.Items.Add("No detection");
            combo_detect.Items.Add("Two frames difference");
            combo_detect.Items.Add("Simple bacground modelling");
            combo_detect.Items.Add("Custom frame difference detector");
            // This raises combo_detect_SelectedIndexChanged, which sets no detection algorithm;
            // the field initializer's detector parts are thus replaced by none before Run.
            combo_detect.SelectedIndex = 0;
            SetMotionDetectionAlgorithm(null);

            combo_process.Enabled = true;
            combo_process.Items.Add("No processing");
            combo_process.Items.Add("Motion area highlighting");
            combo_process.Items.Add("Motion border highlighting");
            combo_process.Items.Add("Blob counting objects processing");
            combo_process.Items.Add("Grid motion area processing");
            // As with the detector, this selection clears the processing algorithm through the
            // change event before the explicit call below.
            combo_process.SelectedIndex = 0;
            SetMotionProcessingAlgorithm(null);

            // enable start buttom
            button_run.Enabled = true;
        }
        /// <summary>
        /// Clearing the combo items means initializeGui's Add calls fill them from empty.
        /// </summary>
        public void disableGui() {
            // device info
            text_Serial.Text  =  "";
            text_Model.Text   =  "";
            text_devType.Text =  "";

            // exposure
            text_exp.Text = "";

            // width
            text_Width.Text = "";

            // height
            text_Width.Text = "";
            text_Height.Text = "";

            // enabling
            trackBar_exp.Enabled = false;
            trackBar_gain.Enabled = false;
            combo_dwnsmpl.Items.Clear();
            combo_dwnsmpl.Enabled = false;
            combo_detect.Items.Clear();
            combo_detect.Enabled = false;
            combo_process.Items.Clear();
            combo_process.Enabled = false;
            button_run.Enabled = false;
        }

        /// <summary>
        /// Modal and owned by the form, so the caller's code waits until OK is pressed.
        /// </summary>
        public void showErrDialog(string msg) {
            string caption = "Application error";
            MessageBoxButtons buttons = MessageBoxButtons.OK;
            MessageBox.Show(this, msg, caption, buttons);
        }
        // ------------------------------------------------------------------------------------------------------------



        // ------------------------------------------------------------------------------------------------------------
        // exposure
        // ------------------------------------------------------------------------------------------------------------
        private void trackBar_exp_ValueChanged(object sender, EventArgs e) {
            // Slider units are camera exposure divided by 1000, so the value is scaled back by
            // 1000 before being written.
            camInfo.exp = trackBar_exp.Value;
            text_exp.Text = String.Format("{0} ms", camInfo.exp);
            int expValue = camInfo.exp * 1000;
            int expMin = myCam.GetParamInt("exposure:min");
            // Because the slider minimum was rounded down, the scaled value can fall below the
            // camera minimum; e.g. exposure:min 50 gives minExp 0, and slider 0 gives 0 < 50, so
            // 50 is written.
            if  (  expValue < expMin  ) {
                myCam.SetParam( "exposure",  expMin );
            } else {
                myCam.SetParam( "exposure",  expValue );
            }
        }

        // ------------------------------------------------------------------------------------------------------------
        // gain
        // ------------------------------------------------------------------------------------------------------------
        private void trackBar_gain_ValueChanged(object sender,  EventArgs e) {
            // Inverse of the mapping in initializeGui; slider 0 gives gainMin, slider 2048 gives
            // gainMax, and each step adds (gainMax − gainMin)/2048.
            camInfo.gain = ( (camInfo.gainMax - camInfo.gainMin) / trackBar_gain.Maximum) * trackBar_gain.Value + camInfo.gainMin;
            text_gain.Text = String.Format("{0:F2} dB", camInfo.gain);
            myCam.SetParam( "gain", camInfo.gain );
        }


        // ------------------------------------------------------------------------------------------------------------
        // downsampling
        // ------------------------------------------------------------------------------------------------------------
        private void combo_dwnsmpl_SelectedIndexChanged(object sender,  EventArgs e) {
            // The items hold only digit strings, so the text converts to the downsampling factor,
            // e.g. "4" becomes 4.
            camInfo.downsampling = Convert.ToInt32(combo_dwnsmpl.Items[combo_dwnsmpl.SelectedIndex].ToString());
            myCam.SetParam(  "downsampling", camInfo.downsampling  );

            // Downsampling changes the output image size, so width and height are reread from the
            // camera rather than computed.
            camInfo.width  = myCam.GetParamInt("width");
            text_Width.Text = camInfo.width.ToString() ;

            camInfo.height = myCam.GetParamInt("height");
            text_Height.Text = camInfo.height.ToString( );

            // The gain limits are reread, but the gain slider position and gain text stay as they
            // were.
            camInfo.gainMin = myCam.GetParamFloat("gain:min");
            camInfo.gainMax = myCam.GetParamFloat("gain:max");
            camInfo.gain    = myCam.GetParamFloat("gain");

            // reset detector
            if (  detector  !=  null)  {
                // Frames after this change have a new size, so the detector drops its stored state
                // and starts fresh.
                detector.Reset( );
            }
        }



        // ------------------------------------------------------------------------------------------------------------
        // acquisition
        // ------------------------------------------------------------------------------------------------------------
        private void button_run_Click(object sender, EventArgs e)  {
            // The button caption doubles as the running state: "Run" means idle, "Stop" means the
            // worker is active.
            if (button_run.Text == "Run") {
                // Widening the form reveals the area right of x = 250 where the worker draws
                // frames.
                this.Width= 900;

                camInfo.isRunning = true;
                camInfo.isStopped = false;
                button_run.Text = "Stop";

                // Both flags are set before the thread starts, so the loop condition is true on
                // entry and isStopped is false for any later wait.
                camInfo.workerThread = new Thread(runAcquisition);
                camInfo.workerThread.Start();
            } else {
                // Shrinking and invalidating the form repaints away the last drawn frame and
                // status line.
                this.Width = 260;
                this.Invalidate( );

                camInfo.isRunning = false;
                // Blocks the UI thread until the worker has left its loop and stopped acquisition;
                // with the 5000 ms frame timeout this can take up to about five seconds.
                while (camInfo.isStopped == false) {
                    Thread.Sleep(10);
                }

                button_run.Text = "Run";
            }
        }

        /// <summary>
        /// Runs on the worker thread and draws straight onto the form surface rather than through a
        /// control.
        /// </summary>
        public void runAcquisition() {
            // create graphic
            Graphics g = this.CreateGraphics();
            // Stays empty until the first full second has passed, so the overlay starts blank.
            string  fpsStr = "";
            
            // fps and motion values
            int tickCountMS;
            int frameCountMS = 0;

            float numFrame  = 0;
            float motionValue = 0;

            // start cam acquisition
            myCam.StartAcquisition();

            // image display rectangle
            System.Drawing.Rectangle displayRect  = new System.Drawing.Rectangle(250, 0,  this.Width,  this.Height);

            // start acquisition
            tickCountMS = Environment.TickCount;

            // Read once per frame, which is how Stop and form closing end the loop.
            while (camInfo.isRunning == true) {
                // acquire image
                try {
                    // Waits up to 5000 ms for a frame before throwing.
                    camInfo.image = myCam.GetImage(5000)  ;
                }
                catch (System.ApplicationException e) {
                    // A timeout is recognised by its exact message text; it skips the frame and
                    // rechecks isRunning, so Stop takes effect within one timeout period. Any other
                    // error ends the loop and has the UI thread press Stop, which waits for it.
                    if (e.Message == "Error 10: Timeout") {
                        continue;
                    }
                    BeginInvoke(new EventHandler(button_run_Click), null, EventArgs.Empty);
                    break;
                }
                
                
                
                // A float, so the rate computation below divides in floating point.
                numFrame++;

                // process frames
                if (camInfo.image.PixelFormat ==  PixelFormat.Format8bppIndexed) {
                    // Indexed 8-bit frames are processed and drawn through a 24bpp copy; both are
                    // disposed after drawing.
                    Bitmap tmpImg =  AForge.Imaging.Image.Clone(camInfo.image, PixelFormat.Format24bppRgb)  ;
                    motionValue = detector.ProcessFrame(tmpImg);
                    g.DrawImage(tmpImg, displayRect);
                    tmpImg.Dispose();
                    camInfo.image.Dispose();
                } else {
                    motionValue = detector.ProcessFrame(camInfo.image);
                    g.DrawImage(camInfo.image, displayRect);
                    camInfo.image.Dispose();

                }

                // display fps
                frameCountMS = Environment.TickCount;
                // About once a second the rate is frames × 1000 / elapsed ms; e.g. 45 frames in
                // 1500 ms gives 30.0. The motion level shown is only the latest frame's.
                if (frameCountMS - tickCountMS > 1000) {
                    // The object count exists only when blob counting is the active processing
                    // algorithm.
                    if (detector.MotionProcessingAlgorithm is BlobCountingObjectsProcessing) {
                        BlobCountingObjectsProcessing countObj = (BlobCountingObjectsProcessing)detector.MotionProcessingAlgorithm;
                        fpsStr = String.Format("Motion Detection level : {0:F3}, Objects : {1}, Fps : {2:F1}", motionValue, countObj.ObjectsCount, 1000 * numFrame / (frameCountMS - tickCountMS));
                    } else {
                        fpsStr = String.Format("Motion Detection level : {0:F3}, Fps : {1:F1}", motionValue,  1000 * numFrame / (frameCountMS - tickCountMS));
                    }

                    // Starts a new measuring window from the current tick count.
                    tickCountMS = Environment.TickCount;
                    numFrame    = 0;
                }

                // The status line is redrawn on every frame over the new image; the font is
                // created and disposed each time.
                using (Font font = new Font("Arial",  15))
                    g.DrawString(fpsStr, font, Brushes.White,  new System.Drawing.Point( 250, 10 ) );
                
            }
            g.Dispose();

            // stop acquisition
            myCam.StopAcquisition();
            // Set only after StopAcquisition, so anyone waiting on it may go on to close the
            // camera.
            camInfo.isStopped = true;

            // reset motion detector
            if (  detector  !=  null  ) {
                // Drops the frames held by the detector, so the next Run does not compare against
                // an old scene.
                detector.Reset( );
            }
        }
        // ------------------------------------------------------------------------------------------------------------



        // ------------------------------------------------------------------------------------------------------------
        //  motion detection module
        // ------------------------------------------------------------------------------------------------------------
        private void combo_detect_SelectedIndexChanged (object sender,  EventArgs e)  {

            // Cases must follow the order in which initializeGui adds the items.
            switch (combo_detect.SelectedIndex) {
                // None
            case 0:
                motionDetectionType = 0;
                SetMotionDetectionAlgorithm(null);
            break;
                // Two frames difference
            case 1:
                motionDetectionType = 1;
                SetMotionDetectionAlgorithm(new TwoFramesDifferenceDetector());
            break;
                // simple background modeling
            case 2:
                motionDetectionType = 2;
                SetMotionDetectionAlgorithm( new SimpleBackgroundModelingDetector(true,  true) );
            break;
                // custom frame difference
            case 3:
                motionDetectionType = 3;
                SetMotionDetectionAlgorithm(new CustomFrameDifferenceDetector());
            break;
            }
        }

        private void combo_process_SelectedIndexChanged (object sender,  EventArgs e)  {

            // Cases must follow the order of combo_process's items; index 4 uses a 32 × 32 grid.
            switch (combo_process.SelectedIndex) {
                // None
            case 0:
                motionProcessingType = 0;
                SetMotionProcessingAlgorithm(null);
            break;
                // Motion area highlighting
            case 1:
                motionProcessingType = 1;
                SetMotionProcessingAlgorithm(new MotionAreaHighlighting());
            break;
                // Motion border highlighting
            case 2:
                motionProcessingType = 2;
                SetMotionProcessingAlgorithm( new MotionBorderHighlighting() );
            break;
                // Blob counting with object processing
            case 3:
                motionProcessingType = 3;
                SetMotionProcessingAlgorithm(new BlobCountingObjectsProcessing());
            break;
                // Grid motion area processing
            case 4:
                motionProcessingType = 4;
                SetMotionProcessingAlgorithm(new GridMotionAreaProcessing(32,  32));
            break;
            }
        }


        // ------------------------------------------------------------------------------------------------------------
        // motion detection/processing
        // ------------------------------------------------------------------------------------------------------------
         // Set motion detection algorithm
        private void SetMotionDetectionAlgorithm(IMotionDetector detectionAlgorithm) {

                // lock while updating
                lock(this)    {
                    // The lock is the form object itself; the nested SetMotionProcessingAlgorithm
                    // call takes the same lock again on the same thread, which Monitor allows.
                    detector.MotionDetectionAlgorithm = detectionAlgorithm  ;

                    // for new type of detection algorithm select proper motion processing
                    if (detectionAlgorithm is TwoFramesDifferenceDetector) { 
                        // Two-frames difference combined with border highlighting or blob counting
                        // is switched to area highlighting; the combo_process selection is not
                        // changed to match.
                        if ( (detector.MotionProcessingAlgorithm is MotionBorderHighlighting) || ( detector.MotionProcessingAlgorithm is  BlobCountingObjectsProcessing ) ) {
                            motionProcessingType = 1;
                            SetMotionProcessingAlgorithm(  new MotionAreaHighlighting( )  );
                        }
                    }
                }
            }

        // Set motion processing algorithm
        private void SetMotionProcessingAlgorithm(IMotionProcessing processingAlgorithm) {
            // Takes the same lock as SetMotionDetectionAlgorithm, so the two setters never
            // interleave.
            lock (this) {
                detector.MotionProcessingAlgorithm = processingAlgorithm;
            }
        }

        // ------------------------------------------------------------------------------------------------------------
        // ------------------------------------------------------------------------------------------------------------
    }

    // camera struct
    public struct camera  {
        /// <summary>
        /// Slider units, i.e. camera exposure divided by 1000.
        /// </summary>
        public int exp;
        public float gain;
        /// <summary>
        /// Refreshed from the camera on start-up and after each downsampling change; used for the
        /// linear gain slider mapping.
        /// </summary>
        public float gainMin;
        public float gainMax;
        public int width;
        public int height;
        public int format;
        public int downsampling;
        /// <summary>
        /// Cleared by the UI thread to ask the worker to stop, and read by the worker once per
        /// frame.
        /// </summary>
        public bool isRunning;
        /// <summary>
        /// Set by the worker after StopAcquisition; the UI thread polls it every 10 ms.
        /// </summary>
        public bool isStopped;
        public Thread workerThread;
        /// <summary>
        /// Latest frame; it is disposed after being drawn, so it holds a disposed bitmap between
        /// frames.
        /// </summary>
        public System.Drawing.Bitmap  image;
    }   
}
