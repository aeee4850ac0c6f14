// Sostituto della libreria TWAIN Garnetia.Twain e dello scanner: le sorgenti virtuali. Le pagine sono le
// immagini della cartella GARNETIA_TWAIN_PAGES (in ordine di nome), o un foglio bianco A4.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Garnetia.Twain.Enum;
using Garnetia.Twain.Enum.Cap;
using Garnetia.Twain.Structure;

namespace Garnetia.Twain
{
    internal sealed class ScannerVirtuale
    {
        #region "Sorgenti disponibili"

        /// <summary>La prima è la sorgente di default; l'alimentatore porta con sé il fronte/retro.</summary>
        internal static readonly ScannerVirtuale[] Elenco = { new ScannerVirtuale("ADF Fronte/Retro", true), new ScannerVirtuale("Piano", false) };

        internal TWIdentity Id { get; }
        internal bool Feeder { get; }
        private int _cursore;   // prossima pagina senza alimentatore: resta da una sessione all'altra

        private ScannerVirtuale(string nome, bool adf)
        {
            Id = TWIdentity.Create(DataGroups.Image, new Version(1, 0), "Scanner Virtuale", "GdLite", nome, "");
            Feeder = adf;
        }

        /// <summary>Dialogo di scelta della sorgente; null se annullato.</summary>
        internal static ScannerVirtuale Seleziona(IWin32Window finestra)
        {
            using (var f = new Form { Text = "Seleziona sorgente", ClientSize = new Size(320, 170), StartPosition = FormStartPosition.CenterParent })
            {
                var lista = new ListBox { Bounds = new Rectangle(10, 10, 300, 110), DataSource = Elenco.Select(s => s.Id).ToList() };
                lista.DoubleClick += (o, e) => f.DialogResult = DialogResult.OK;
                f.Controls.Add(lista);
                f.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(150, 132, 75, 28) });
                f.Controls.Add(new Button { Text = "Annulla", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(235, 132, 75, 28) });
                f.AcceptButton = (IButtonControl)f.Controls[1];
                f.CancelButton = (IButtonControl)f.Controls[2];
                return f.ShowDialog(finestra) == DialogResult.OK ? Elenco[Math.Max(0, lista.SelectedIndex)] : null;
            }
        }

        #endregion

        #region "Pagine"

        /// <summary>Con alimentatore tutte le immagini, altrimenti la successiva (a giro); null = foglio bianco.</summary>
        internal IList<string> PagineDaAcquisire(bool alimentatore)
        {
            var dir = Environment.GetEnvironmentVariable("GARNETIA_TWAIN_PAGES");
            var files = string.IsNullOrEmpty(dir) || !Directory.Exists(dir) ? new string[0] : Directory.GetFiles(dir)
                .Where(f => new[] { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" }.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase).ToArray();
            if (files.Length == 0) return new string[] { null };
            if (alimentatore) return files;
            _cursore %= files.Length;
            return new[] { files[_cursore++] };
        }

        /// <summary>
        /// DIB impacchettato in memoria AllocHGlobal: BITMAPINFOHEADER, tavolozza, righe dal basso.
        /// BW 1 bit a soglia, Gray 8 bit con tavolozza di grigi, RGB 24 bit.
        /// </summary>
        internal static IntPtr CreaDib(string file, int dpi, PixelType tipo)
        {
            using (var tela = Disegna(file, dpi))
            {
                int w = tela.Width, h = tela.Height;
                int bpp = tipo == PixelType.BW ? 1 : tipo == PixelType.Gray ? 8 : 24;
                int colori = bpp == 24 ? 0 : 1 << bpp, stride = (w * bpp + 31) / 32 * 4, inizio = 40 + colori * 4;
                int ppm = (int)Math.Round(dpi / 0.0254);
                var testa = new List<int> { 40, w, h, 1 | bpp << 16, 0, stride * h, ppm, ppm, colori, 0 };
                for (int i = 0; i < colori; i++) testa.Add((colori == 2 ? i * 255 : i) * 0x10101);   // grigi
                var dib = Marshal.AllocHGlobal(inizio + stride * h);
                Marshal.Copy(testa.ToArray(), 0, dib, testa.Count);
                var dati = tela.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                var sorg = new byte[w * 3];
                var riga = new byte[stride];
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(dati.Scan0 + y * dati.Stride, sorg, 0, sorg.Length);
                    if (bpp == 24) Buffer.BlockCopy(sorg, 0, riga, 0, sorg.Length);
                    else Array.Clear(riga, 0, stride);
                    for (int x = 0; bpp < 24 && x < w; x++)
                    {
                        // For BW the threshold is fixed at a luminance of 128 and nothing can
                        // change it; under TWAIN the ICAP_THRESHOLD capability sets this level.
                        int l = (sorg[3 * x + 2] * 299 + sorg[3 * x + 1] * 587 + sorg[3 * x] * 114) / 1000;
                        if (bpp == 8) riga[x] = (byte)l;
                        else if (l >= 128) riga[x >> 3] |= (byte)(0x80 >> (x & 7));
                    }
                    Marshal.Copy(riga, 0, dib + inizio + (h - 1 - y) * stride, stride);
                }
                tela.UnlockBits(dati);
                return dib;
            }
        }

        /// <summary>Pagina a 24 bit su fondo bianco, scalata dalla risoluzione dell'immagine a quella impostata.</summary>
        private static Bitmap Disegna(string file, int dpi)
        {
            Bitmap img = null;
            try { if (file != null) img = new Bitmap(new MemoryStream(File.ReadAllBytes(file))); }
            catch (Exception ex) { TW_Log.Scrivi("Immagine non leggibile " + file + ": " + ex.Message); }
            using (img)
            {
                float rx = img?.HorizontalResolution > 1 ? img.HorizontalResolution : 96, ry = img?.VerticalResolution > 1 ? img.VerticalResolution : 96;
                var tela = new Bitmap(Math.Max(1, (int)Math.Round(img == null ? 8.27 * dpi : img.Width * dpi / rx)),
                                      Math.Max(1, (int)Math.Round(img == null ? 11.69 * dpi : img.Height * dpi / ry)), PixelFormat.Format24bppRgb);
                tela.SetResolution(dpi, dpi);
                using (var g = Graphics.FromImage(tela))
                {
                    g.Clear(Color.White);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    if (img != null) g.DrawImage(img, new Rectangle(0, 0, tela.Width, tela.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                }
                return tela;
            }
        }

        #endregion
    }
}
