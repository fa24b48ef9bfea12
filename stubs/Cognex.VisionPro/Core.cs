// Stand-in for the Cognex VisionPro SDK, which is not here: images, records, graphics, exceptions and
// constants, only those that BarCodeDemo names.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Cognex.VisionPro.QuickBuild;

namespace Cognex.VisionPro {
    public static class CogSerializer {
        /// <summary>
        /// The stand-in's job file is plain text naming one job a line; null when the file is missing.
        /// </summary>
        public static object LoadObjectFromFile(string path) {
            if (!File.Exists(path)) {
                return null;
            }
            List<string> names = new List<string>();
            foreach (string line in File.ReadAllLines(path)) {
                if (line.Trim().Length > 0) {
                    names.Add(line.Trim());
                }
            }
            return new CogJobManager(names);
        }
    }

    public interface ICogImage {
    }

    /// <summary>An 8-bit grey image, one byte a pixel, row after row.</summary>
    public class CogImage8Grey : ICogImage {
        internal readonly byte[] Pixels;
        internal readonly int Width, Height;

        internal CogImage8Grey(byte[] pixels, int width, int height) {
            Pixels = pixels;
            Width = width;
            Height = height;
        }

        internal Bitmap ToBitmap() {
            return AForge.Imaging.Pixels.Grey8(Pixels, Width, Height);
        }
    }

    public interface ICogRecord {
        List<ICogRecord> SubRecords { get; }
        Type ContentType { get; }
        object Content { get; }
    }

    /// <summary>A graphic drawn over an image, in the image's pixels.</summary>
    public interface ICogGraphic {
        void Draw(Graphics g);
    }

    public interface ICogGraphicInteractive : ICogGraphic {
    }

    public class CogGraphicCollection : List<ICogGraphic> {
    }

    public class CogGraphicInteractiveCollection : List<ICogGraphicInteractive> {
    }

    /// <summary>A frame around a found barcode.</summary>
    public class CogRectangle : ICogGraphicInteractive {
        internal Rectangle Bounds;

        public void Draw(Graphics g) {
            using (Pen pen = new Pen(Color.Lime, 2)) {
                g.DrawRectangle(pen, Bounds);
            }
        }
    }

    public enum CogRegionModeConstants {
        PixelAlignedBoundingBoxAdjustMask
    }

    public enum CogAcqTriggerModelConstants {
        FreeRun,
        Semi
    }

    public enum CogToolResultConstants {
        Accept,
        Reject,
        Error
    }

    public class CogRunStatus {
        public CogToolResultConstants Result { get; internal set; }
    }
}

namespace Cognex.VisionPro.Implementation {
    public class CogRecord : ICogRecord {
        public CogRecord(Type contentType, object content) {
            ContentType = contentType;
            Content = content;
            SubRecords = new List<ICogRecord>();
        }

        public List<ICogRecord> SubRecords { get; private set; }
        public Type ContentType { get; private set; }
        public object Content { get; private set; }
    }
}

namespace Cognex.VisionPro.Exceptions {
    public class CogException : Exception {
        public CogException(string message) : base(message) {
        }
    }

    public class CogAcqNoFrameGrabberException : CogException {
        public CogAcqNoFrameGrabberException(string message) : base(message) {
        }
    }
}
