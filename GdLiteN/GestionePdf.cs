/*
 * Builds one PDF from the image files in nomiFile, with an optional summary page first. Callers
 * fill the public static fields (metadata, output path, file list, note fields) and then call
 * makePdfMultiPage, which reads that shared state through every page builder. Each image becomes a
 * page whose size in points comes from its pixels and resolution through Punti. Under Unix (Mono),
 * DatiImmagine re-encodes palette images and ImpostaFont installs a DejaVu font resolver. Any
 * exception is swallowed and reported only as a false result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace GdLiteN
{
    /// <summary>
    /// All inputs are static fields that keep their values between calls, so every call uses
    /// whatever was last assigned.
    /// </summary>
    public static class GestionePdf
    {

        #region "Variabili Pubbliche"
        public static string titoloPdf = string.Empty;
        public static string soggettoPdf = string.Empty;
        public static string autorePdf = string.Empty;
        public static string pathPdf = string.Empty;
        public static string descrCod = string.Empty;
        public static string descrLibera = string.Empty;
        /// <summary>
        /// Image paths, one page each and in this order; the notes page also lists them by number.
        /// </summary>
        public static List<string> nomiFile = new List<string>();
        /// <summary>
        /// Output path; an existing file there is overwritten.
        /// </summary>
        public static string nomePdf = string.Empty;
        public static string codFisc = string.Empty;
        public static string cognome = string.Empty;
        /// <summary>
        /// Shown in the footer of the notes page.
        /// </summary>
        public static string versione = string.Empty;

        #endregion

        #region "Parametri Pagina Note"
        /// <summary>
        /// Family requested for the notes page; under Unix FontDejaVu answers any family with
        /// DejaVu Sans, so the name only matters on other platforms.
        /// </summary>
        private const string nomeFont = "Arial";
        /// <summary>
        /// Must end with a slash, because GetFont appends the face name directly.
        /// </summary>
        private const string dirFontLinux = "/usr/share/fonts/truetype/dejavu/";
        /// <summary>
        /// Page margin in points, used on every side of the notes page.
        /// </summary>
        private const double margine = 50;
        /// <summary>
        /// Line height in points.
        /// </summary>
        private const double interlinea = 16;

        #endregion

        #region "Creazione Pdf"

        public static bool makePdfMultiPage(bool notes)
        {
            // One page per image of nomiFile, in list order, sized to the image; with notes a
            // summary page comes first. The file is written only once every page is built.
            try
            {
                var docPdf = new PdfDocument();
                docPdf.Info.Title = titoloPdf;
                docPdf.Info.Subject = soggettoPdf;
                docPdf.Info.Author = autorePdf;
                if (notes == true)
                {
                    // Runs before PaginaNote creates its XFont objects, which need the resolver in
                    // place; image pages draw no text and need no font.
                    ImpostaFont();
                    PaginaNote(docPdf);
                }
                foreach (string nomeFile in nomiFile)
                {
                    PaginaImmagine(docPdf, nomeFile);
                }
                using (var fsPdf = new FileStream(nomePdf, FileMode.Create, FileAccess.Write))
                {
                    // The false argument leaves the stream open, and the using block closes it.
                    docPdf.Save(fsPdf, false);
                }
                return true;
            }
            catch
            {
                // Any failure lands here, such as an unreadable image or a missing font file, and
                // gives only false with no detail.
                return false;
            }
        }

        /// <summary>
        /// The page takes the physical size of the image, and the image fills it with no margin:
        /// 2480 px at 300 dpi gives 2480 × 72 / 300 = 595.2 pt.
        /// </summary>
        private static void PaginaImmagine(PdfDocument docPdf, string nomeFile)
        {
            using (var msImg = new MemoryStream(DatiImmagine(nomeFile)))
            using (XImage imgPdf = XImage.FromStream(msImg))
            {
                PdfPage pagina = docPdf.AddPage();
                pagina.Width = Punti(imgPdf.PixelWidth, imgPdf.HorizontalResolution);
                pagina.Height = Punti(imgPdf.PixelHeight, imgPdf.VerticalResolution);
                using (XGraphics gfx = XGraphics.FromPdfPage(pagina))
                {
                    gfx.DrawImage(imgPdf, 0, 0, pagina.Width.Point, pagina.Height.Point);
                }
            }
        }

        private static byte[] DatiImmagine(string nomeFile)
        {
            // Read into memory, as under Mono GDI+ does not map backslash paths. There PDFsharp
            // also fails on palette images (GIF, 1-bit PNG or BMP): they are redrawn as RGB PNG.
            byte[] datiImg = File.ReadAllBytes(nomeFile);
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                return datiImg;
            }
            using (var imgOrig = new Bitmap(new MemoryStream(datiImg)))
            {
                // Non-indexed formats are returned byte for byte, so only palette images are
                // re-encoded.
                if ((imgOrig.PixelFormat & PixelFormat.Indexed) == 0)
                {
                    return datiImg;
                }
                using (var imgRgb = new Bitmap(imgOrig.Width, imgOrig.Height, PixelFormat.Format24bppRgb))
                using (var msRgb = new MemoryStream())
                {
                    // Copying the resolution keeps the page size computed by Punti the same as for
                    // the original.
                    if (imgOrig.HorizontalResolution > 0)
                    {
                        imgRgb.SetResolution(imgOrig.HorizontalResolution, imgOrig.VerticalResolution);
                    }
                    using (Graphics gImg = Graphics.FromImage(imgRgb))
                    {
                        // The 24-bit target has no alpha, so transparent palette entries end up
                        // white.
                        gImg.Clear(Color.White);
                        gImg.DrawImage(imgOrig, 0, 0, imgOrig.Width, imgOrig.Height);
                    }
                    imgRgb.Save(msRgb, ImageFormat.Png);
                    return msRgb.ToArray();
                }
            }
        }

        /// <summary>
        /// Single A4 page (595 × 842 pt): text width is 595 − 100 = 495 and fondo is 842 − 50 − 32
        /// = 760, which leaves two lines of room above the footer at 792.
        /// </summary>
        private static void PaginaNote(PdfDocument docPdf)
        {
            PdfPage pagina = docPdf.AddPage();
            pagina.Size = PageSize.A4;
            double larghezza = pagina.Width.Point - 2 * margine;
            double fondo = pagina.Height.Point - margine - 2 * interlinea;
            var opzFont = new XPdfFontOptions(PdfFontEncoding.WinAnsi);
            var fontTitolo = new XFont(nomeFont, 14, XFontStyle.Bold, opzFont);
            var fontTesto = new XFont(nomeFont, 10, XFontStyle.Regular, opzFont);
            using (XGraphics gfx = XGraphics.FromPdfPage(pagina))
            {
                double y = margine;
                // Appending "" turns a null title into an empty string.
                gfx.DrawString(titoloPdf + "", fontTitolo, XBrushes.Black, margine, y);
                y += 2 * interlinea;
                // Tax code and surname are not wrapped, unlike the two descriptions.
                var righe = new List<string> { "Codice Fiscale: " + codFisc, "Cognome: " + cognome };
                righe.AddRange(DividiRiga(gfx, fontTesto, "Descrizione Codificata: " + descrCod, larghezza));
                righe.AddRange(DividiRiga(gfx, fontTesto, "Descrizione Libera: " + descrLibera, larghezza));
                righe.AddRange(new string[] { "", "File: " + nomiFile.Count });
                for (int i = 0; i < nomiFile.Count; i++)
                {
                    // Numbered from 1, showing only the file name without its folder.
                    righe.Add("   " + (i + 1) + ". " + NomeSoloFile(nomiFile[i]));
                }
                for (int i = 0; i < righe.Count; i++)
                {
                    if (y > fondo && i < righe.Count - 1)
                    {
                        // The summary stays on one page: the rest is only counted.
                        gfx.DrawString("   ... altre " + (righe.Count - i) + " righe", fontTesto, XBrushes.Black, margine, y);
                        break;
                    }
                    gfx.DrawString(righe[i], fontTesto, XBrushes.Black, margine, y);
                    y += interlinea;
                }
                // Uses the time the PDF is built, not the time of the scans.
                string piede = "GdLiteN versione " + versione + " - " + DateTime.Now.ToString("dd/MM/yyyy HH:mm");
                gfx.DrawString(piede, fontTesto, XBrushes.Gray, margine, pagina.Height.Point - margine);
            }
        }

        #endregion

        #region "Routines usate"

        /// <summary>
        /// Greedy wrap: words are added while the measured width fits. A single word wider than
        /// larghezza stays alone on its line, unbroken. The three-space indent counts toward the
        /// width.
        /// </summary>
        private static List<string> DividiRiga(XGraphics gfx, XFont font, string testo, double larghezza)
        {
            // Word wrap on spaces; the following lines are indented.
            var righe = new List<string>();
            string riga = string.Empty;
            foreach (string parola in testo.Split(' '))
            {
                string prova = riga.Length == 0 ? parola : riga + " " + parola;
                if (riga.Length > 0 && gfx.MeasureString(prova, font).Width > larghezza)
                {
                    righe.Add(riga);
                    riga = "   " + parola;
                }
                else
                {
                    riga = prova;
                }
            }
            // The last line is always added, so the result is never empty.
            righe.Add(riga);
            return righe;
        }

        /// <summary>
        /// Sets the resolver only if none is set yet, so a resolver installed earlier is kept and
        /// repeated calls do nothing.
        /// </summary>
        private static void ImpostaFont()
        {
            // PDFsharp reads fonts through Windows GDI calls, missing under Mono: there the
            // text uses DejaVu Sans from fonts-dejavu-core.
            if (GlobalFontSettings.FontResolver == null && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                GlobalFontSettings.FontResolver = new FontDejaVu();
            }
        }

        /// <summary>
        /// 72 points per inch, e.g. 1700 px at 200 dpi gives 612 pt, and 800 px with no dpi gives
        /// 800 × 72 / 96 = 600 pt.
        /// </summary>
        internal static double Punti(int pixel, double dpi)
        {
            // Images without a resolution (dpi 0) count as 96 dpi.
            return pixel * 72.0 / (dpi > 0 ? dpi : 96);
        }

        /// <summary>
        /// Takes the text after the last backslash or slash, so "C:\scan\p1.tif" gives "p1.tif";
        /// with no separator the index is −1 and the whole string is kept.
        /// </summary>
        private static string NomeSoloFile(string nomeFile)
        {
            // Path.GetFileName does not split backslash paths under Mono.
            return nomeFile.Substring(nomeFile.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        private class FontDejaVu : IFontResolver
        {
            // Any family maps to DejaVu Sans, regular or bold; italic is simulated.
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                // Bold uses its own font file, while italic is set to be simulated (the last
                // argument).
                return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans", false, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                // Expects DejaVuSans.ttf and DejaVuSans-Bold.ttf in dirFontLinux; a missing file
                // throws, and makePdfMultiPage then returns false.
                return File.ReadAllBytes(dirFontLinux + faceName + ".ttf");
            }
        }

        #endregion

    }
}
