/*
 * xUnit tests that start the BarCodeDemo App form, drive its buttons, sliders and combos, and
 * check the result on the form and on the acquisition FIFO of the job it loaded. Most tests go
 * through Started, which sets the working directory before constructing App so the job file is
 * found. The one test that wants no job file switches to an empty temp folder instead. Camera
 * settings are read back through the Camera property, which goes through the static App.mcj. Every
 * test closes the form inside its using block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BarCodeDemo;
using Cognex.VisionPro;
using Cognex.VisionPro.Display;
using Xunit;
using ZXing;
using ZXing.Common;

namespace Tests {
    public class BarCodeDemoTests {
        /// <summary>
        /// Renders the text as a 400 by 150 Code 128 image with a 20 pixel margin using ZXing's
        /// BarcodeWriter. The decoding tests pass this bitmap to Started as the frame.
        /// </summary>
        static Bitmap Barcode(string text) {
            BarcodeWriter writer = new BarcodeWriter {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = 400, Height = 150, Margin = 20 }
            };
            return writer.Write(text);
        }

        /// <summary>App started from the folder that holds the job file, with a camera.</summary>
        static App Started(Bitmap frame) {
            // The job file is looked up in the current directory, so this has to be set before App
            // is constructed. Because the setting is process-wide, it also undoes the empty folder
            // that the no-job test leaves behind.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Ui.Frames(frame);
            App app = new App();
            app.Show();
            return app;
        }

        /// <summary>
        /// This is evaluated on each use, so it reflects whatever App.mcj holds at that moment
        /// rather than when the test began.
        /// </summary>
        static CogAcqFifo Camera {
            get { return App.mcj.AcqFifo; }
        }

        [Fact]
        public void StartFillsTheFormFromTheJobAndCamera() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                Assert.Equal("COGNEX demo," + Camera.FrameGrabber.Name, app.Text);
                Assert.Equal(Camera.FrameGrabber.SerialNumber, Ui.Get<TextBox>(app, "devicesbox").Text);
                // The mode list assumes a 200x100 frame: each factor divides both sides, so 2x2
                // gives 100x50 and 4x4 gives 50x25.
                Assert.Equal(new[] { "1x1 (200x100)", "2x2 (100x50)", "4x4 (50x25)" }, Ui.Get<ComboBox>(app, "modescombo").Items.Cast<string>());
                // Exactly three factors are expected, followed by a null slot, matching the three
                // combo entries.
                Assert.Equal(new[] { "1", "2", "4", null }, app.dwnList.Take(4));
                Assert.Equal("10ms", Ui.Get<TextBox>(app, "expBox").Text);
                Assert.True(Ui.Get<Button>(app, "Live").Enabled);
                app.Close();
            }
        }

        [Fact]
        public void StartWithoutTheJobFileShowsTheMessageAndDisablesWhatUsesTheJob() {
            // A fresh folder named by a GUID cannot hold BarCodeVpp.vpp, so App takes the path
            // where the job file is missing.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            Ui.Frames(Ui.Square(200, 100, 0, 0, 10));
            string message = null;
            // The message is asserted right after new App(), before Show, so it is raised during
            // construction. That is why the callback that records it has to be set up first.
            using (Ui.MessageCloser(text => message = text)) {
                App app = new App();
                Assert.Contains("No BarCodeVpp.vpp file found!", message);
                // nothing that uses the job stays enabled
                foreach (string name in new[] { "Live", "barcodeButton", "GPIO" }) {
                    Assert.False(Ui.Get<Button>(app, name).Enabled, name);
                }
                Assert.False(Ui.Get<TextBox>(app, "timeoutbox").Enabled);
                // A form opened with Show is disposed by Close, so IsDisposed confirms that
                // closing still runs to the end with no job loaded.
                app.Show();
                app.Close();
                Assert.True(app.IsDisposed);
            }
        }

        [Fact]
        public void ExposureAndGainSlidersReachTheCamera() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                TrackBar exposure = Ui.Get<TrackBar>(app, "expBar"), gain = Ui.Get<TrackBar>(app, "gainBar");
                exposure.Value = 100;
                // Setting TrackBar.Value from code does not raise Scroll, which is why OnScroll is
                // invoked by name here.
                Ui.Raise(exposure, "OnScroll");
                Assert.Equal(app.ExposureLUT[100] / 1000.0, Camera.OwnedExposureParams.Exposure, 3);
                // The cast truncates the value. For example, a LUT value of 12345 gives an
                // Exposure of 12.345 and the text 12ms.
                Assert.Equal((int)(app.ExposureLUT[100] / 1000.0) + "ms", Ui.Get<TextBox>(app, "expBox").Text);
                exposure.Value = 40;
                Ui.Raise(exposure, "OnScroll");
                // At position 40 the text is expected in microseconds, Exposure times 1000
                // followed by us, whereas position 100 gave whole milliseconds.
                Assert.Equal(Camera.OwnedExposureParams.Exposure * 1000.0 + "us", Ui.Get<TextBox>(app, "expBox").Text);
                gain.Value = 125;
                Ui.Raise(gain, "OnScroll");
                // Both sides format 12.5 with the current culture, so the comparison still holds
                // where the decimal separator is a comma.
                Assert.Equal(12.5 + " dB", Ui.Get<TextBox>(app, "gainBox").Text);
                Assert.Equal(12.5.ToString(), Camera.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("gain"));
                app.Close();
            }
        }

        [Fact]
        public void DownsamplingChangeResetsTheRoiToTheNewFullSize() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                ComboBox modes = Ui.Get<ComboBox>(app, "modescombo");
                modes.SelectedIndex = 2;
                // as typing into the box leaves it
                modes.SelectedIndex = -1;
                int x, y, width, height;
                // The ROI is still expected to be the 4x4 full frame, 200x100 divided by 4 giving
                // 50x25, even after the selection was cleared.
                Camera.OwnedROIParams.GetROIXYWidthHeight(out x, out y, out width, out height);
                Assert.Equal(new[] { 0, 0, 50, 25 }, new[] { x, y, width, height });
                // The feature receives the factor 4, not the combo index 2.
                Assert.Equal("4", Camera.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("downsampling"));
                app.Close();
            }
        }

        [Fact]
        public void TriggerAndTimeoutReachTheCamera() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                ComboBox trigger = Ui.Get<ComboBox>(app, "triggerCB");
                trigger.SelectedIndex = 1;
                Assert.True(Camera.OwnedTriggerParams.TriggerEnabled && Camera.OwnedTriggerParams.TriggerLowToHigh);
                Assert.Equal(CogAcqTriggerModelConstants.Semi, Camera.OwnedTriggerParams.TriggerModel);
                // Going back to index 0 checks that both trigger flags are cleared, not just left
                // as index 1 set them.
                trigger.SelectedIndex = 0;
                Assert.False(Camera.OwnedTriggerParams.TriggerEnabled || Camera.OwnedTriggerParams.TriggerLowToHigh);
                Assert.Equal(CogAcqTriggerModelConstants.FreeRun, Camera.OwnedTriggerParams.TriggerModel);

                TextBox timeout = Ui.Get<TextBox>(app, "timeoutbox");
                timeout.Text = "500";
                // The unparsable text must leave the previous value in place, so capture_timeout
                // still reads 500.
                timeout.Text = "5x";
                Assert.Equal("500", Camera.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("capture_timeout"));
                app.Close();
            }
        }

        [Fact]
        public void LiveCountsFramesIntoTheInfoBox() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                Button live = Ui.Get<Button>(app, "Live");
                TextBox info = Ui.Get<TextBox>(app, "infobox");
                CogDisplay display = Ui.Get<BarCodeDemo.Screen>(app, "screen").cogDisplay;
                bool offTheUiThread = false;
                // Invalidated is raised on the thread that calls Invalidate. The stub job raises
                // ImageAvailable on its own acquisition thread, so this catches any repaint that
                // was not marshalled to the UI thread.
                display.Invalidated += (sender, e) => offTheUiThread |= display.InvokeRequired;
                live.PerformClick();
                Assert.Equal("Stop", live.Text);
                // The pattern [1-9]\d* requires a positive fps with no leading zero, so at least
                // one frame must be counted within the wait.
                Assert.True(Ui.Pump(5000, () => Regex.IsMatch(info.Text, @"^Live: 200 x 100, fps: [1-9]\d*$")), info.Text);
                Assert.NotNull(display.Image);
                Assert.False(offTheUiThread);
                live.PerformClick();
                Assert.Equal("Live", live.Text);
                app.Close();
            }
        }

        [Fact]
        public void DisplayOffCountsFramesButShowsNone() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                Ui.Get<ComboBox>(app, "DisplayOnCB").SelectedIndex = 2;
                Button live = Ui.Get<Button>(app, "Live");
                live.PerformClick();
                Assert.True(Ui.Pump(5000, () => Ui.Get<TextBox>(app, "infobox").Text.StartsWith("Live: 200 x 100")));
                // With display index 2, frames still reach the info box, but the display's Image
                // is expected to stay null.
                Assert.Null(Ui.Get<BarCodeDemo.Screen>(app, "screen").cogDisplay.Image);
                live.PerformClick();
                app.Close();
            }
        }

        [Fact]
        public void BarcodeShowsTheDecodedStringOrNoneForAnotherSymbology() {
            using (App app = Started(Barcode("CODE-128 TEST"))) {
                Button barcode = Ui.Get<Button>(app, "barcodeButton");
                TextBox text = Ui.Get<TextBox>(app, "bcBox");
                barcode.PerformClick();
                Assert.True(Ui.Pump(5000, () => text.Text == "CODE-128 TEST"), text.Text);
                // The second click stops the run, so the next run can start with different
                // settings.
                barcode.PerformClick();

                // with every frame decoded and shown
                Ui.Get<ComboBox>(app, "DisplayOnCB").SelectedIndex = 1;
                // Index 1 in comboBC selects another symbology, so the same Code 128 frames are
                // expected to yield zero results.
                Ui.Get<ComboBox>(app, "comboBC").SelectedIndex = 1;
                barcode.PerformClick();
                Assert.True(Ui.Pump(5000, () => text.Text == "Found 0 barcodes"), text.Text);
                barcode.PerformClick();
                app.Close();
            }
        }

        [Fact]
        public void BarcodeWithEveryFrameShownDecodesAndStillStops() {
            using (App app = Started(Barcode("CODE-128 TEST"))) {
                Ui.Get<ComboBox>(app, "DisplayOnCB").SelectedIndex = 1;
                Button barcode = Ui.Get<Button>(app, "barcodeButton");
                TextBox text = Ui.Get<TextBox>(app, "bcBox");
                barcode.PerformClick();
                Assert.True(Ui.Pump(5000, () => text.Text == "CODE-128 TEST"), text.Text);
                // The run must still stop even while every frame is being shown, with the button
                // text returning to Barcode.
                barcode.PerformClick();
                Assert.Equal("Barcode", barcode.Text);
                app.Close();
            }
        }

        [Fact]
        public void GpioListsReachTheCamera() {
            using (App app = Started(Ui.Square(200, 100, 0, 0, 10))) {
                Ui.Get<Button>(app, "GPIO").PerformClick();
                GPIO gpio = Ui.Get<GPIO>(app, "gpio");
                Assert.True(gpio.Visible);
                Ui.Get<ComboBox>(gpio, "gpiCB").SelectedIndex = 1;
                Ui.Get<ComboBox>(gpio, "gpoCB").SelectedIndex = 2;
                // The combo indices are expected to reach the camera unchanged, index 1 as
                // gpi_mode 1 and index 2 as gpo_mode 2.
                Assert.Equal("1", Camera.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("gpi_mode"));
                Assert.Equal("2", Camera.FrameGrabber.OwnedImagingDeviceAccess.GetFeature("gpo_mode"));
                app.Close();
            }
        }
    }
}
