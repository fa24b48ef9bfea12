// Stand-in for AForge.NET's AForge.Imaging.Image: only the call that motionDetect makes.
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Imaging {
    public static class Image {
        /// <summary>A copy of the source in the given pixel format.</summary>
        public static Bitmap Clone(Bitmap source, PixelFormat format) {
            Bitmap copy = new Bitmap(source.Width, source.Height, format);
            using (Graphics g = Graphics.FromImage(copy)) {
                g.DrawImage(source, 0, 0, source.Width, source.Height);
            }
            return copy;
        }
    }
}
