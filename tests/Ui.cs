using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// XIMEA_FRAMES and the current directory are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    static class Ui {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object form, string name) {
            return (T)form.GetType().GetField(name, Any).GetValue(form);
        }

        /// <summary>Raises a control's event as a user's action would, through its On... method.</summary>
        public static void Raise(Control control, string onEvent) {
            typeof(Control).Assembly.GetType("System.Windows.Forms." + control.GetType().Name)
                .GetMethod(onEvent, Any).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(int milliseconds, Func<bool> until) {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds) {
                Application.DoEvents();
                if (until()) {
                    return true;
                }
                Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>A started timer that closes each message box as it opens and hands on its text.</summary>
        public static System.Windows.Forms.Timer MessageCloser(Action<string> read) {
            System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };
            // A MessageBox is modal: the timer ticks inside its loop and closes it.
            closer.Tick += (sender, e) => {
                foreach (Form open in Application.OpenForms) {
                    if (open.GetType().Name == "MessageBoxForm") {
                        read(Get<string>(open, "msgbox_text"));
                        open.Close();
                        return;
                    }
                }
            };
            closer.Start();
            return closer;
        }

        /// <summary>Saves the frames into a new folder and points the camera stand-ins at it.</summary>
        public static void Frames(params Bitmap[] frames) {
            string folder = Path.Combine(Path.GetTempPath(), "frames-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < frames.Length; i++) {
                frames[i].Save(Path.Combine(folder, "frame" + i + ".png"), ImageFormat.Png);
                frames[i].Dispose();
            }
            Environment.SetEnvironmentVariable("XIMEA_FRAMES", folder);
        }

        /// <summary>A light frame with a dark square at (x, y).</summary>
        public static Bitmap Square(int width, int height, int x, int y, int size) {
            Bitmap frame = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(frame)) {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, x, y, size, size);
            }
            return frame;
        }
    }
}
