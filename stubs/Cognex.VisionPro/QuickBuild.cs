// Stand-in for the Cognex VisionPro SDK's job manager (Cognex.VisionPro.QuickBuild): each job acquires
// from its camera stand-in on a thread of its own into an image queue.
using System;
using System.Collections.Generic;
using System.Threading;
using AForge.Video.Ximea;

namespace Cognex.VisionPro.QuickBuild {
    public enum CogJobStartModeConstants {
        AtStart
    }

    public enum CogJobRunModeConstants {
        ModeContinuous
    }

    /// <summary>A full image queue is emptied before the next image goes in.</summary>
    public enum CogImageQueueOverflowActionConstants {
        FlushImageQueue
    }

    public class CogJobActionEventArgs : EventArgs {
    }

    public class CogJobManager {
        readonly List<CogJob> jobs = new List<CogJob>();

        internal CogJobManager(IEnumerable<string> jobNames) {
            foreach (string name in jobNames) {
                jobs.Add(new CogJob(name));
            }
        }

        public CogImageQueueOverflowActionConstants ImageQueueOverflowAction { get; set; }

        public CogJob Job(int index) {
            return index < jobs.Count ? jobs[index] : null;
        }

        public void RunContinuous() {
            foreach (CogJob job in jobs) {
                job.Start();
            }
        }

        public void Stop() {
            foreach (CogJob job in jobs) {
                job.Stop();
            }
        }

        public void Shutdown() {
            Stop();
            foreach (CogJob job in jobs) {
                if (job.AcqFifo != null) {
                    job.AcqFifo.Close();
                }
            }
        }
    }

    public class CogJob {
        const int ImageQueueSize = 16;
        readonly Queue<ICogImage> images = new Queue<ICogImage>();
        volatile Thread worker;

        public delegate void CogImageAvailableEventHandler(object sender, CogJobActionEventArgs e);

        public event CogImageAvailableEventHandler ImageAvailable;

        internal CogJob(string name) {
            Name = name;
            // no camera, no acquisition FIFO
            if (XimeaCamera.CamerasCount > 0) {
                AcqFifo = new CogAcqFifo();
            }
        }

        public string Name { get; private set; }
        public CogAcqFifo AcqFifo { get; private set; }
        public CogJobStartModeConstants StartMode { get; set; }
        public CogJobRunModeConstants RunMode { get; set; }

        public int ImageQueueCount {
            get { lock (images) { return images.Count; } }
        }

        /// <summary>The oldest queued image, or null when the queue is empty.</summary>
        public ICogImage Image() {
            lock (images) {
                return images.Count > 0 ? images.Dequeue() : null;
            }
        }

        internal void Start() {
            if (AcqFifo == null || worker != null) {
                return;
            }
            AcqFifo.Start();
            worker = new Thread(Acquire);
            worker.IsBackground = true;
            worker.Start();
        }

        /// <summary>Returns at once; the acquisition thread ends after the image it is on.</summary>
        internal void Stop() {
            if (worker == null) {
                return;
            }
            worker = null;
            AcqFifo.Stop();
        }

        /// <summary>ImageAvailable is raised on this acquisition thread.</summary>
        void Acquire() {
            while (worker == Thread.CurrentThread) {
                ICogImage image = AcqFifo.Acquire();
                if (image == null) {
                    continue;
                }
                lock (images) {
                    if (images.Count >= ImageQueueSize) {
                        images.Clear();
                    }
                    images.Enqueue(image);
                }
                CogImageAvailableEventHandler handler = ImageAvailable;
                if (handler != null && ImageQueueCount > 0) {
                    handler(this, new CogJobActionEventArgs());
                }
            }
        }
    }
}
