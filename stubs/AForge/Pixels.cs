// Part of the stand-in for AForge.NET: pixel access shared by the camera and motion stand-ins.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The Cognex VisionPro stand-in shows its grey images through this helper too.
[assembly: InternalsVisibleTo("Cognex.VisionPro")]

namespace AForge.Imaging {
    internal static class Pixels {
        /// <summary>One grey byte a pixel, row after row, of a 24 bpp image.</summary>
        public static byte[] Grey(Bitmap image) {
            int width = image.Width, height = image.Height, stride;
            byte[] bgr = Read(image, out stride);
            byte[] grey = new byte[width * height];
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    int p = y * stride + x * 3;
                    grey[y * width + x] = (byte)((bgr[p] * 29 + bgr[p + 1] * 150 + bgr[p + 2] * 77) >> 8);
                }
            }
            return grey;
        }

        /// <summary>An 8 bpp grey image of grey bytes, row after row.</summary>
        public static Bitmap Grey8(byte[] grey, int width, int height) {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = result.Palette;
            for (int i = 0; i < 256; i++) {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            result.Palette = palette;
            BitmapData data = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            for (int y = 0; y < height; y++) {
                Marshal.Copy(grey, y * width, data.Scan0 + y * data.Stride, width);
            }
            result.UnlockBits(data);
            return result;
        }

        /// <summary>Paints the pixels of a 24 bpp image whose mask byte is not 0.</summary>
        public static void Paint(Bitmap image, byte[] mask, Color color) {
            int width = image.Width, stride;
            byte[] bgr = Read(image, out stride);
            for (int i = 0; i < mask.Length; i++) {
                if (mask[i] != 0) {
                    int p = (i / width) * stride + (i % width) * 3;
                    bgr[p] = color.B;
                    bgr[p + 1] = color.G;
                    bgr[p + 2] = color.R;
                }
            }
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            Marshal.Copy(bgr, 0, data.Scan0, bgr.Length);
            image.UnlockBits(data);
        }

        static byte[] Read(Bitmap image, out int stride) {
            BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            stride = data.Stride;
            byte[] bgr = new byte[stride * image.Height];
            Marshal.Copy(data.Scan0, bgr, 0, bgr.Length);
            image.UnlockBits(data);
            return bgr;
        }
    }
}
