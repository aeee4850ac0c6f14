/*
 * A thumbnail control: LoadImage reads the file once into memory and keeps a reduced copy that
 * fits the given box, and OnPaint fits that copy again to the current size minus margins and
 * centres it. Selection is shown through BackColor, which repaints on change, and IsActive adds a
 * blue border.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GdLiteN
{
    /// <summary>
    /// Miniatura di un'immagine del pannello: il colore di fondo attorno all'immagine mostra la
    /// selezione, la miniatura attiva ha un bordo.
    /// </summary>
    public class ImageViewer : Control
    {
        #region "Variabili"
        /// <summary>
        /// Pixels of background left between the control edge and the image, where the selection
        /// colour shows.
        /// </summary>
        private const int margine = 6;
        private Image immagine;
        private bool isActive;
        #endregion

        #region "Proprietà"
        public string ImageLocation { get; private set; } = string.Empty;
        public bool IsThumbnail { get; set; }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; Invalidate(); }
        }
        #endregion

        public ImageViewer()
        {
            // Fully user-drawn and double-buffered, and repainted on every resize so the image
            // stays centred.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            Margin = new Padding(4);
        }

        /// <summary> Carica l'immagine ridotta entro larghezza x altezza senza tenere aperto il file </summary>
        public void LoadImage(string path, int larghezza, int altezza)
        {
            // nella forma cartella\nome con cui il programma compone i percorsi della griglia
            ImageLocation = Path.GetDirectoryName(path) + "\\" + Path.GetFileName(path);
            using (var ms = new MemoryStream(File.ReadAllBytes(path)))
            using (var originale = Image.FromStream(ms))
            {
                // The smaller ratio keeps the aspect ratio: 2000×1000 into 150×150 gives scale
                // 0.075 and a 150×75 copy. Small images are enlarged, e.g. 100×50 becomes 150×75.
                double scala = Math.Min((double)larghezza / originale.Width, (double)altezza / originale.Height);
                // The minimum of 1 avoids a zero-size bitmap for very thin images.
                var ridotta = new Bitmap(Math.Max(1, (int)(originale.Width * scala)), Math.Max(1, (int)(originale.Height * scala)));
                using (var g = Graphics.FromImage(ridotta))
                {
                    g.Clear(Color.White);
                    g.DrawImage(originale, 0, 0, ridotta.Width, ridotta.Height);
                }
                // The old image is released only after the new one is built, so a failed load
                // keeps the previous thumbnail.
                immagine?.Dispose();
                immagine = ridotta;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (immagine != null)
            {
                double scala = Math.Min((double)(Width - 2 * margine) / immagine.Width, (double)(Height - 2 * margine) / immagine.Height);
                int w = (int)(immagine.Width * scala);
                int h = (int)(immagine.Height * scala);
                e.Graphics.DrawImage(immagine, (Width - w) / 2, (Height - h) / 2, w, h);
            }
            if (isActive)
            {
                using (var penna = new Pen(Color.RoyalBlue, 3))
                {
                    // Inset by one pixel so the 3-pixel pen stays inside the control.
                    e.Graphics.DrawRectangle(penna, 1, 1, Width - 3, Height - 3);
                }
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                immagine?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
