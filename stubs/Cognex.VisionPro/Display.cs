// Stand-in for the Cognex VisionPro SDK's display control (Cognex.VisionPro.Display): shows an image
// fitted to the control with the graphics added over it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cognex.VisionPro.Display {
    public class CogDisplay : Control {
        ICogImage image;

        public CogDisplay() {
            DoubleBuffered = true;
            BackColor = Color.Black;
            DrawingEnabled = true;
            InteractiveGraphics = new CogInteractiveGraphicsContainer(this);
        }

        public ICogImage Image {
            get { return image; }
            set {
                image = value;
                Invalidate();
            }
        }

        public bool DrawingEnabled { get; set; }

        public CogInteractiveGraphicsContainer InteractiveGraphics { get; private set; }

        /// <summary>The stand-in always fits the image to the control.</summary>
        public void Fit(bool includeGraphics) {
            // The includeGraphics argument is ignored and only a repaint is asked for; VisionPro's
            // display changes its zoom and pan here, while this stub fits the image on every
            // paint.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            CogImage8Grey grey = image as CogImage8Grey;
            if (!DrawingEnabled || grey == null) {
                return;
            }
            float scale = Math.Min((float)ClientSize.Width / grey.Width, (float)ClientSize.Height / grey.Height);
            e.Graphics.TranslateTransform((ClientSize.Width - grey.Width * scale) / 2, (ClientSize.Height - grey.Height * scale) / 2);
            e.Graphics.ScaleTransform(scale, scale);
            using (Bitmap bitmap = grey.ToBitmap()) {
                e.Graphics.DrawImage(bitmap, 0, 0, grey.Width, grey.Height);
            }
            foreach (ICogGraphic graphic in InteractiveGraphics.Graphics()) {
                graphic.Draw(e.Graphics);
            }
        }
    }

    public class CogInteractiveGraphicsContainer {
        readonly CogDisplay display;
        readonly List<ICogGraphicInteractive> graphics = new List<ICogGraphicInteractive>();

        internal CogInteractiveGraphicsContainer(CogDisplay display) {
            this.display = display;
        }

        /// <summary>
        /// groupName is ignored in this stub, unlike VisionPro, which keeps graphics by group name.
        /// </summary>
        public void Add(ICogGraphicInteractive graphic, string groupName, bool checkForDuplicates) {
            lock (graphics) {
                if (graphic != null && !(checkForDuplicates && graphics.Contains(graphic))) {
                    graphics.Add(graphic);
                }
            }
            display.Invalidate();
        }

        public void AddList(CogGraphicInteractiveCollection list, string groupName, bool checkForDuplicates) {
            foreach (ICogGraphicInteractive graphic in list) {
                Add(graphic, groupName, checkForDuplicates);
            }
        }

        public void Clear() {
            lock (graphics) {
                graphics.Clear();
            }
            display.Invalidate();
        }

        internal ICogGraphicInteractive[] Graphics() {
            lock (graphics) {
                return graphics.ToArray();
            }
        }
    }
}
