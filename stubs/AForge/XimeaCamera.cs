// Stand-in for AForge.NET's XIMEA camera (AForge.Video.Ximea), a device that is not here: its frames
// are the image files of the folder that the environment variable XIMEA_FRAMES names, in name order,
// looping. Only the members that the programs call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;

namespace AForge.Video.Ximea {
    public class XimeaCamera {
        static readonly string[] FrameExtensions = { ".png", ".bmp", ".jpg", ".jpeg" };

        // value, minimum and maximum of each parameter that can be set
        readonly Dictionary<string, float[]> parameters = new Dictionary<string, float[]>();
        string[] frames;
        Size fullSize;
        int nextFrame;
        bool acquiring;
        DateTime nextFrameTime;

        /// <summary>1 while the frame folder holds an image, else 0.</summary>
        public static int CamerasCount {
            get { return FrameFiles().Length > 0 ? 1 : 0; }
        }

        static string[] FrameFiles() {
            string folder = Environment.GetEnvironmentVariable("XIMEA_FRAMES");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) {
                return new string[0];
            }
            return Directory.GetFiles(folder)
                .Where(f => FrameExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        public void Open(int deviceID) {
            string[] files = FrameFiles();
            if (deviceID != 0 || files.Length == 0) {
                throw new ApplicationException("Error 57: No device found");
            }
            using (Bitmap first = Load(files[0])) {
                fullSize = first.Size;
            }
            frames = files;
            nextFrame = 0;
            parameters.Clear();
            // exposure in microseconds, gain in dB
            parameters["exposure"] = new float[] { 10000, 50, 1000000 };
            parameters["gain"] = new float[] { 0, -4, 12 };
            parameters["downsampling"] = new float[] { 1, 1, 4 };
            // 0 is 8-bit grey, 2 is 24-bit RGB
            parameters["imgdataformat"] = new float[] { 0, 0, 2 };
        }

        public void Close() {
            acquiring = false;
            frames = null;
        }

        public void StartAcquisition() {
            Device();
            acquiring = true;
            nextFrameTime = DateTime.UtcNow;
        }

        public void StopAcquisition() {
            acquiring = false;
        }

        public string GetParamString(string name) {
            switch (name) {
            case "device_sn:info": return Path.GetFileName(Path.GetDirectoryName(Device()[0]));
            case "device_name:info": return "Frame folder camera";
            case "device_type:info": return "File";
            }
            return GetParamFloat(name).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public int GetParamInt(string name) {
            return (int)GetParamFloat(name);
        }

        public float GetParamFloat(string name) {
            string[] parts = name.Split(':');
            int downsampling = (int)Parameter("downsampling")[0];
            if (name == "width") {
                return fullSize.Width / downsampling;
            }
            if (name == "height") {
                return fullSize.Height / downsampling;
            }
            float[] parameter = Parameter(parts[0]);
            if (parts.Length == 1) {
                return parameter[0];
            }
            if (parts.Length == 2 && parts[1] == "min") {
                return parameter[1];
            }
            if (parts.Length == 2 && parts[1] == "max") {
                return parameter[2];
            }
            throw new ApplicationException("Error 100: Unknown parameter " + name);
        }

        public void SetParam(string name, int value) {
            SetParam(name, (float)value);
        }

        public void SetParam(string name, float value) {
            float[] parameter = Parameter(name);
            parameter[0] = Math.Max(parameter[1], Math.Min(parameter[2], value));
            if (name != "gain") {
                parameter[0] = (float)Math.Round(parameter[0]);
            }
        }

        /// <summary>
        /// The next frame, scaled to width x height in the chosen format, no sooner than one exposure
        /// after the one before.
        /// </summary>
        public Bitmap GetImage(int timeout) {
            string[] files = Device();
            if (!acquiring) {
                throw new ApplicationException("Error 45: Acquisition not started");
            }
            DateTime now = DateTime.UtcNow;
            DateTime due = nextFrameTime > now ? nextFrameTime : now;
            double waitMS = (due - now).TotalMilliseconds;
            if (waitMS > timeout) {
                Thread.Sleep(timeout);
                throw new ApplicationException("Error 10: Timeout");
            }
            Thread.Sleep((int)waitMS);
            nextFrameTime = due.AddMilliseconds(Parameter("exposure")[0] / 1000.0);

            string file = files[nextFrame];
            nextFrame = (nextFrame + 1) % files.Length;
            Bitmap frame = new Bitmap(GetParamInt("width"), GetParamInt("height"), PixelFormat.Format24bppRgb);
            using (Bitmap source = Load(file))
            using (Graphics g = Graphics.FromImage(frame)) {
                g.DrawImage(source, 0, 0, frame.Width, frame.Height);
            }
            if (GetParamInt("imgdataformat") == 2) {
                return frame;
            }
            using (frame) {
                return AForge.Imaging.Pixels.Grey8(AForge.Imaging.Pixels.Grey(frame), frame.Width, frame.Height);
            }
        }

        /// <summary>An unreadable frame file is a camera error.</summary>
        static Bitmap Load(string file) {
            try {
                return new Bitmap(file);
            } catch (ArgumentException) {
                throw new ApplicationException("Error 13: Frame unreadable " + Path.GetFileName(file));
            }
        }

        string[] Device() {
            if (frames == null) {
                throw new ApplicationException("Error 1: Device not opened");
            }
            return frames;
        }

        float[] Parameter(string name) {
            Device();
            float[] parameter;
            if (!parameters.TryGetValue(name, out parameter)) {
                throw new ApplicationException("Error 100: Unknown parameter " + name);
            }
            return parameter;
        }
    }
}
