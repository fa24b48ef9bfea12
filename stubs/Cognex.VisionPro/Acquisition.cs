// Stand-in for the Cognex VisionPro SDK's acquisition from a camera, which is not here. The camera is
// the XIMEA stand-in (frames from the folder that XIMEA_FRAMES names); one object serves as the FIFO,
// its frame grabber, the grabber's feature access and the exposure, ROI and trigger parameters.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using AForge.Video.Ximea;

namespace Cognex.VisionPro {
    public class CogAcqFifo {
        readonly XimeaCamera camera = new XimeaCamera();
        readonly Dictionary<string, string> features = new Dictionary<string, string>();
        Rectangle roi;

        internal CogAcqFifo() {
            camera.Open(0);
            camera.SetParam("imgdataformat", 0);
            features["gain"] = "0";
            roi = new Rectangle(0, 0, camera.GetParamInt("width"), camera.GetParamInt("height"));
        }

        public CogAcqFifo FrameGrabber { get { return this; } }
        public CogAcqFifo OwnedImagingDeviceAccess { get { return this; } }
        public CogAcqFifo OwnedExposureParams { get { return this; } }
        public CogAcqFifo OwnedROIParams { get { return this; } }
        public CogAcqFifo OwnedTriggerParams { get { return this; } }

        public string Name { get { return camera.GetParamString("device_name:info"); } }
        public string SerialNumber { get { return camera.GetParamString("device_sn:info"); } }

        /// <summary>Exposure in milliseconds.</summary>
        public double Exposure {
            get { return camera.GetParamFloat("exposure") / 1000.0; }
            set { camera.SetParam("exposure", (float)(value * 1000.0)); }
        }

        public bool TriggerEnabled { get; set; }
        public bool TriggerLowToHigh { get; set; }
        public CogAcqTriggerModelConstants TriggerModel { get; set; }

        public string GetFeature(string name) {
            if (name == "width:max" || name == "height:max") {
                return camera.GetParamInt(name.Substring(0, name.Length - 4)).ToString();
            }
            string value;
            if (!features.TryGetValue(name, out value)) {
                throw new COMException("Unknown feature " + name);
            }
            return value;
        }

        public void SetFeature(string name, string value) {
            if (name == "downsampling") {
                if (value != "1" && value != "2" && value != "4") {
                    throw new COMException("Downsampling " + value + " is not supported");
                }
                camera.SetParam(name, int.Parse(value));
            }
            features[name] = value;
        }

        public void SetROIXYWidthHeight(int x, int y, int width, int height) {
            roi = new Rectangle(x, y, width, height);
        }

        public void GetROIXYWidthHeight(out int x, out int y, out int width, out int height) {
            x = roi.X;
            y = roi.Y;
            width = roi.Width;
            height = roi.Height;
        }

        internal void Start() {
            camera.StartAcquisition();
        }

        internal void Stop() {
            camera.StopAcquisition();
        }

        internal void Close() {
            camera.Close();
        }

        /// <summary>
        /// The next frame cropped to the ROI, or null when none came: while the hardware trigger is
        /// enabled (there is no trigger line here) or when the capture timeout passed.
        /// </summary>
        internal CogImage8Grey Acquire() {
            if (TriggerEnabled) {
                Thread.Sleep(100);
                return null;
            }
            string text;
            int timeout;
            if (!features.TryGetValue("capture_timeout", out text) || !int.TryParse(text, out timeout)) {
                timeout = 2000;
            }
            Bitmap frame;
            try {
                frame = camera.GetImage(timeout);
            } catch (ApplicationException) {
                return null;
            }
            using (frame) {
                Rectangle area = Rectangle.Intersect(roi, new Rectangle(0, 0, frame.Width, frame.Height));
                byte[] pixels = new byte[area.Width * area.Height];
                BitmapData data = frame.LockBits(new Rectangle(0, 0, frame.Width, frame.Height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
                for (int y = 0; y < area.Height; y++) {
                    Marshal.Copy(data.Scan0 + (area.Y + y) * data.Stride + area.X, pixels, y * area.Width, area.Width);
                }
                frame.UnlockBits(data);
                return new CogImage8Grey(pixels, area.Width, area.Height);
            }
        }
    }
}
