// Sostituto della libreria TWAIN Garnetia.Twain e dello scanner: conversione del DIB impacchettato
// consegnato dal trasferimento nativo in un System.Drawing.Bitmap.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CommonWin32
{
    public static class DibExtensions
    {
        #region "DIB -> Bitmap"

        /// <summary>
        /// Legge BITMAPINFOHEADER, tavolozza e righe dal basso (1 e 8 bit con tavolozza, 24 bit; non
        /// compresso) e ne fa una Bitmap che non dipende più dalla memoria del DIB; null se il formato è
        /// un altro. Sotto Mono il bianco/nero è restituito a 24 bit: libgdiplus non salva in TIFF le
        /// immagini a 1 bit.
        /// </summary>
        public static Bitmap GetDrawingBitmap(this IntPtr dib)
        {
            if (dib == IntPtr.Zero) return null;
            int testa = Marshal.ReadInt32(dib), w = Marshal.ReadInt32(dib, 4), h = Marshal.ReadInt32(dib, 8);
            int bpp = Marshal.ReadInt16(dib, 14), colori = Marshal.ReadInt32(dib, 32);
            float dpiX = (float)Math.Round(Marshal.ReadInt32(dib, 24) * 0.0254), dpiY = (float)Math.Round(Marshal.ReadInt32(dib, 28) * 0.0254);
            if (testa < 40 || w <= 0 || h <= 0 || Marshal.ReadInt32(dib, 16) != 0 || (bpp != 1 && bpp != 8 && bpp != 24)) return null;
            if (bpp == 24) colori = 0;
            else if (colori == 0) colori = 1 << bpp;
            var tavolozza = new Color[colori];
            for (int i = 0; i < colori; i++) tavolozza[i] = Color.FromArgb(255, Color.FromArgb(Marshal.ReadInt32(dib, testa + 4 * i)));
            bool espandi = bpp == 1 && Type.GetType("Mono.Runtime") != null;

            var bmp = new Bitmap(w, h, espandi || bpp == 24 ? PixelFormat.Format24bppRgb : bpp == 1 ? PixelFormat.Format1bppIndexed : PixelFormat.Format8bppIndexed);
            if (colori > 0 && !espandi)
            {
                var pal = bmp.Palette;
                for (int i = 0; i < colori && i < pal.Entries.Length; i++) pal.Entries[i] = tavolozza[i];
                bmp.Palette = pal;
            }
            int stride = (w * bpp + 31) / 32 * 4;
            var riga = new byte[stride];
            var uscita = espandi ? new byte[w * 3] : riga;
            var dati = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, bmp.PixelFormat);
            for (int y = 0; y < h; y++)
            {
                Marshal.Copy(dib + testa + 4 * colori + (h - 1 - y) * stride, riga, 0, stride);
                for (int x = 0; espandi && x < w; x++)
                {
                    var c = tavolozza[(riga[x >> 3] >> (7 - (x & 7))) & 1];
                    uscita[3 * x] = c.B; uscita[3 * x + 1] = c.G; uscita[3 * x + 2] = c.R;
                }
                Marshal.Copy(uscita, 0, dati.Scan0 + y * dati.Stride, Math.Min(uscita.Length, dati.Stride));
            }
            bmp.UnlockBits(dati);
            if (dpiX > 0 && dpiY > 0) bmp.SetResolution(dpiX, dpiY);
            return bmp;
        }

        #endregion
    }
}
