// Stand-in for the Cognex VisionPro SDK's barcode tool (Cognex.VisionPro.Barcode): the decoding is
// handed on to ZXing.Net, with only the symbologies that are enabled. ZXing.Net reads no Postnet or
// Planet code, so those find nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using Cognex.VisionPro.Implementation;
using ZXing;

namespace Cognex.VisionPro.Barcode {
    [Flags]
    public enum CogBarcodeCurrentRecordConstants {
        Image = 1,
        Results = 2,
        InputImage = 4
    }

    [Flags]
    public enum CogBarcodeLastRunRecordConstants {
        Image = 1,
        Results = 2,
        InputImage = 4
    }

    [Flags]
    public enum CogBarcodeLastRunRecordDiagConstants {
        InspectedRegions = 1,
        PassFail = 2
    }

    public enum CogBarcodeMirroredConstants {
        Both
    }

    public enum CogBarcodePolarityConstants {
        DarkOnLight
    }

    public enum CogBarcodeGradingModeConstants {
        Both
    }

    public class CogBarcodeSymbology {
        internal readonly BarcodeFormat[] Formats;

        internal CogBarcodeSymbology(params BarcodeFormat[] formats) {
            Formats = formats;
        }

        public bool Enabled { get; set; }
    }

    public class CogBarcodeRunParams {
        public CogBarcodeRunParams() {
            Code39 = new CogBarcodeSymbology(BarcodeFormat.CODE_39);
            Code93 = new CogBarcodeSymbology(BarcodeFormat.CODE_93);
            Code128 = new CogBarcodeSymbology(BarcodeFormat.CODE_128);
            I2Of5 = new CogBarcodeSymbology(BarcodeFormat.ITF);
            UpcEan = new CogBarcodeSymbology(BarcodeFormat.EAN_8, BarcodeFormat.EAN_13, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E);
            FourState = new CogBarcodeSymbology(BarcodeFormat.IMB);
            Postnet = new CogBarcodeSymbology();
            Planet = new CogBarcodeSymbology();
            NumToFind = 1;
        }

        public CogBarcodeSymbology Code39 { get; private set; }
        public CogBarcodeSymbology Code93 { get; private set; }
        public CogBarcodeSymbology Code128 { get; private set; }
        public CogBarcodeSymbology I2Of5 { get; private set; }
        public CogBarcodeSymbology UpcEan { get; private set; }
        public CogBarcodeSymbology FourState { get; private set; }
        public CogBarcodeSymbology Postnet { get; private set; }
        public CogBarcodeSymbology Planet { get; private set; }
        public CogBarcodeMirroredConstants Mirrored { get; set; }
        public CogBarcodePolarityConstants Polarity { get; set; }
        public CogBarcodeGradingModeConstants GradingMode { get; set; }
        public int NumToFind { get; set; }
        public CogRegionModeConstants RegionMode { get; set; }

        internal List<BarcodeFormat> EnabledFormats() {
            List<BarcodeFormat> formats = new List<BarcodeFormat>();
            foreach (CogBarcodeSymbology symbology in new[] { Code39, Code93, Code128, I2Of5, UpcEan, FourState, Postnet, Planet }) {
                if (symbology.Enabled) {
                    formats.AddRange(symbology.Formats);
                }
            }
            return formats;
        }
    }

    public class CogBarcodeDecoded {
        public bool Valid { get; internal set; }
        public string String { get; internal set; }
    }

    public class CogBarcodeResult {
        internal CogRectangle Frame = new CogRectangle();

        public CogBarcodeResult() {
            OwnedDecoded = new CogBarcodeDecoded();
        }

        public CogBarcodeDecoded OwnedDecoded { get; private set; }
    }

    public class CogBarcodeTool {
        public CogBarcodeTool() {
            RunParams = new CogBarcodeRunParams();
            RunStatus = new CogRunStatus();
        }

        public CogBarcodeRunParams RunParams { get; private set; }
        /// <summary>The stand-in always searches the whole input image.</summary>
        public object Region { get; set; }
        public CogBarcodeCurrentRecordConstants CurrentRecordEnable { get; set; }
        public CogBarcodeLastRunRecordConstants LastRunRecordEnable { get; set; }
        public CogBarcodeLastRunRecordDiagConstants LastRunRecordDiagEnable { get; set; }
        public ICogImage InputImage { get; set; }
        public CogRunStatus RunStatus { get; private set; }
        /// <summary>Null before a run and after a failed one; empty when the run decoded nothing.</summary>
        public List<CogBarcodeResult> Results { get; private set; }

        public void Run() {
            Results = null;
            try {
                CogImage8Grey image = (CogImage8Grey)InputImage;
                List<BarcodeFormat> formats = RunParams.EnabledFormats();
                Result[] found = null;
                if (formats.Count > 0) {
                    BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
                    reader.Options.PossibleFormats = formats;
                    reader.Options.TryHarder = true;
                    found = reader.DecodeMultiple(image.Pixels, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.Gray8);
                }
                List<CogBarcodeResult> results = new List<CogBarcodeResult>();
                for (int i = 0; found != null && i < found.Length && i < RunParams.NumToFind; i++) {
                    results.Add(ToResult(found[i]));
                }
                Results = results;
                RunStatus.Result = results.Count > 0 ? CogToolResultConstants.Accept : CogToolResultConstants.Reject;
            } catch (Exception) {
                RunStatus.Result = CogToolResultConstants.Error;
            }
        }

        static CogBarcodeResult ToResult(Result found) {
            CogBarcodeResult result = new CogBarcodeResult();
            result.OwnedDecoded.Valid = true;
            result.OwnedDecoded.String = found.Text;
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (ResultPoint point in found.ResultPoints) {
                left = Math.Min(left, point.X);
                top = Math.Min(top, point.Y);
                right = Math.Max(right, point.X);
                bottom = Math.Max(bottom, point.Y);
            }
            // a linear code is found along one row: the frame reaches 10 pixels above and below it
            result.Frame.Bounds = Rectangle.Round(RectangleF.FromLTRB(left, top - 10, right, bottom + 10));
            return result;
        }

        /// <summary>The input image, then a frame graphic for each result.</summary>
        public ICogRecord CreateLastRunRecord() {
            CogRecord record = new CogRecord(typeof(ICogRecord), null);
            record.SubRecords.Add(new CogRecord(typeof(ICogImage), InputImage));
            if (Results != null) {
                foreach (CogBarcodeResult result in Results) {
                    record.SubRecords.Add(new CogRecord(typeof(CogRectangle), result.Frame));
                }
            }
            return record;
        }
    }
}
