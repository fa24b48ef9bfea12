/*
 * xUnit tests for the motionDetect MainForm, which polls for a camera on a timer, then fills its
 * controls and runs AForge motion detection on a worker thread. Started constructs and shows the
 * form and pumps messages until button_run becomes enabled, the point at which the camera has been
 * set up. Tests then move sliders and combos and read the values back through form.myCam,
 * form.camInfo and the form's MotionDetector. The error tests overwrite frame0.png in the folder
 * named by XIMEA_FRAMES with an empty file to make the camera fail.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AForge.Vision.Motion;
using motionDetect;
using Xunit;

namespace Tests {
    public class MotionDetectTests {
        /// <summary>MainForm started with a camera on these frames.</summary>
        static MainForm Started(params Bitmap[] frames) {
            Ui.Frames(frames);
            MainForm form = new MainForm();
            form.Show();
            // the 500 ms poll, as the form's timer runs it
            Assert.True(Ui.Pump(3000, () => Ui.Get<Button>(form, "button_run").Enabled));
            return form;
        }

        [Fact]
        public void CameraFoundFillsTheFormAndEnablesTheControls() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                // The serial is expected to be the last element of the XIMEA_FRAMES path. A
                // trailing separator in that path would make GetFileName return an empty string.
                Assert.Equal(Path.GetFileName(Environment.GetEnvironmentVariable("XIMEA_FRAMES")), Ui.Get<TextBox>(form, "text_Serial").Text);
                Assert.Equal("64", Ui.Get<TextBox>(form, "text_Width").Text);
                Assert.Equal("48", Ui.Get<TextBox>(form, "text_Height").Text);
                Assert.Equal("10 ms", Ui.Get<TextBox>(form, "text_exp").Text);
                Assert.Equal(new object[] { "1", "2", "4" }, Ui.Get<ComboBox>(form, "combo_dwnsmpl").Items.Cast<object>());
                Assert.Equal(4, Ui.Get<ComboBox>(form, "combo_detect").Items.Count);
                Assert.Equal(5, Ui.Get<ComboBox>(form, "combo_process").Items.Count);
                // Polling is expected to stop once a camera is found; the no-camera test expects
                // the timer to still be running.
                Assert.False(form.initTimer.Enabled);
            }
        }

        [Fact]
        public void NoCameraKeepsTheControlsDisabled() {
            Ui.Frames();
            using (MainForm form = new MainForm()) {
                form.Show();
                // A condition that is never true turns this into a plain 1200 ms pump, long enough
                // for two 500 ms polls to find no camera.
                Ui.Pump(1200, () => false);
                Assert.False(Ui.Get<Button>(form, "button_run").Enabled);
                Assert.False(Ui.Get<TrackBar>(form, "trackBar_exp").Enabled);
                Assert.Empty(Ui.Get<ComboBox>(form, "combo_detect").Items);
                Assert.True(form.initTimer.Enabled);
            }
        }

        [Fact]
        public void CameraThatFailsToOpenShowsTheErrorAndIsOpenedOnceItWorks() {
            Ui.Frames(Ui.Square(64, 48, 0, 0, 8));
            string frame = Path.Combine(Environment.GetEnvironmentVariable("XIMEA_FRAMES"), "frame0.png");
            byte[] readable = File.ReadAllBytes(frame);
            File.WriteAllText(frame, "");
            string message = null;
            // the camera works again once its error has been shown
            using (Ui.MessageCloser(text => { message = text; File.WriteAllBytes(frame, readable); }))
            using (MainForm form = new MainForm()) {
                form.Show();
                Assert.True(Ui.Pump(3000, () => Ui.Get<Button>(form, "button_run").Enabled));
                Assert.Contains("Frame unreadable", message);
                Assert.Equal(4, Ui.Get<ComboBox>(form, "combo_detect").Items.Count);
            }
        }

        [Fact]
        public void ExposureSliderSendsMicrosecondsAndNoLessThanTheCameraMinimum() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                TrackBar exposure = Ui.Get<TrackBar>(form, "trackBar_exp");
                // No Scroll is raised here, so the form has to react to ValueChanged, which
                // setting Value from code does raise.
                exposure.Value = 25;
                Assert.Equal("25 ms", Ui.Get<TextBox>(form, "text_exp").Text);
                Assert.Equal(25000, form.myCam.GetParamInt("exposure"));
                // Position 0 would mean 0 us, below the camera's minimum, so the value sent is
                // expected to be raised to exposure:min.
                exposure.Value = 0;
                Assert.Equal(form.myCam.GetParamInt("exposure:min"), form.myCam.GetParamInt("exposure"));
            }
        }

        [Fact]
        public void GainSliderMapsOntoTheCameraRange() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                TrackBar gain = Ui.Get<TrackBar>(form, "trackBar_gain");
                float min = form.myCam.GetParamFloat("gain:min"), max = form.myCam.GetParamFloat("gain:max");
                // the start position maps back to 0 dB
                Assert.Equal((int)(-min * 2048 / (max - min)), gain.Value);
                gain.Value = 2048;
                Assert.Equal(string.Format("{0:F2} dB", max), Ui.Get<TextBox>(form, "text_gain").Text);
                Assert.Equal(max, form.myCam.GetParamFloat("gain"));
                gain.Value = 1024;
                // Position 1024 is the midpoint; the check is to 3 decimals because float
                // arithmetic need not land exactly.
                Assert.Equal((min + max) / 2, form.myCam.GetParamFloat("gain"), 3);
            }
        }

        [Fact]
        public void DownsamplingReadsTheNewSizeBack() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                Ui.Get<ComboBox>(form, "combo_dwnsmpl").SelectedIndex = 2;
                // Index 2 is the factor 4, and 64x48 divided by 4 gives the 16x12 read back.
                Assert.Equal("16", Ui.Get<TextBox>(form, "text_Width").Text);
                Assert.Equal("12", Ui.Get<TextBox>(form, "text_Height").Text);
                Assert.Equal(4, form.camInfo.downsampling);
            }
        }

        [Fact]
        public void RunCountsTheMovingObjectAndStopEndsTheWorker() {
            // a square moving diagonally by less than its size: one connected region of difference
            Bitmap[] frames = new Bitmap[6];
            for (int i = 0; i < frames.Length; i++) {
                // The offsets step by 8 from 10 to 50 while the size argument is 30, so
                // consecutive squares overlap by 22 pixels on each axis.
                frames[i] = Ui.Square(120, 90, 10 + i * 8, 10 + i * 8, 30);
            }
            using (MainForm form = Started(frames)) {
                // a camera that gives 8-bit frames
                form.myCam.SetParam("imgdataformat", 0);
                Ui.Get<ComboBox>(form, "combo_detect").SelectedIndex = 1;
                // Processing is chosen after detection. The last test shows that choosing
                // detection 1 afterwards would replace index 3, and the cast below would then
                // fail.
                Ui.Get<ComboBox>(form, "combo_process").SelectedIndex = 3;
                MotionDetector detector = Ui.Get<MotionDetector>(form, "detector");
                BlobCountingObjectsProcessing blobs = (BlobCountingObjectsProcessing)detector.MotionProcessingAlgorithm;
                Button run = Ui.Get<Button>(form, "button_run");
                run.PerformClick();
                Assert.Equal("Stop", run.Text);
                Assert.True(Ui.Pump(3000, () => blobs.ObjectsCount == 1));
                run.PerformClick();
                Assert.Equal("Run", run.Text);
                Assert.True(form.camInfo.isStopped);
                // Join returning false within 1 s would mean the worker is still running after
                // Stop.
                Assert.True(form.camInfo.workerThread.Join(1000));
                // the last frame was released
                Assert.Throws<ArgumentException>(() => form.camInfo.image.Width);
            }
        }

        [Fact]
        public void CameraErrorDuringRunEndsTheRun() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                // Emptying the frame after start makes the read fail during the run. The form is
                // expected to end the run by itself, with the worker exiting.
                File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("XIMEA_FRAMES"), "frame0.png"), "");
                Button run = Ui.Get<Button>(form, "button_run");
                run.PerformClick();
                Assert.True(Ui.Pump(3000, () => run.Text == "Run"));
                Assert.True(form.camInfo.workerThread.Join(1000));
            }
        }

        [Fact]
        public void TwoFramesDifferenceReplacesBorderAndBlobProcessingWithAreaHighlighting() {
            using (MainForm form = Started(Ui.Square(64, 48, 0, 0, 8))) {
                ComboBox detect = Ui.Get<ComboBox>(form, "combo_detect"), process = Ui.Get<ComboBox>(form, "combo_process");
                MotionDetector detector = Ui.Get<MotionDetector>(form, "detector");
                foreach (int replaced in new[] { 2, 3 }) {
                    // Detection goes back to 0 on each pass because SelectedIndexChanged only
                    // fires when the index actually changes.
                    detect.SelectedIndex = 0;
                    process.SelectedIndex = replaced;
                    detect.SelectedIndex = 1;
                    Assert.IsType<MotionAreaHighlighting>(detector.MotionProcessingAlgorithm);
                    Assert.Equal(1, form.motionProcessingType);
                }
                // grid processing stays
                detect.SelectedIndex = 0;
                process.SelectedIndex = 4;
                detect.SelectedIndex = 1;
                Assert.IsType<GridMotionAreaProcessing>(detector.MotionProcessingAlgorithm);
            }
        }
    }
}
