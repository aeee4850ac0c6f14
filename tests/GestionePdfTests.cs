/*
 * Builds PDFs from three images through the static settings of GestionePdf and reads them back
 * with PdfSharp to check the page count, page widths, metadata and the notes page. Each test gets
 * its own temporary folder from the constructor. The folder holds a CCITT G4 TIFF written from
 * embedded bytes, plus a JPEG and a PNG drawn at run time, and Dispose removes it. GestionePdf
 * keeps its inputs in static fields, so the constructor resets all of them before every test;
 * otherwise a file one test appends to nomiFile would leak into the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace GdLiteN.Tests
{
    public class GestionePdfTests : IDisposable
    {

        #region "Dati di prova"
        // TIFF 28x24 px, 200 dpi, 1 bit, CCITT Group 4: GDI+ under Mono cannot write one.
        private const string tiffG4 =
            "SUkqACIAAAD8p1NJaBGEgiOv/xS+X0vvF/OK0nEf+ACACBAAAAEDAAEAAAAcAAAAAQEDAAEAAAAYAAAAAgEDAAEAAAABAAAAAwEDAAEAAAAE" +
            "AAAABgEDAAEAAAAAAAAACgEDAAEAAAABAAAADQECAA8AAAD4AAAADgECABMAAAAIAQAAEQEEAAEAAAAIAAAAFQEDAAEAAAABAAAAFgEDAAEA" +
            "AAAACAAAFwEEAAEAAAAaAAAAGgEFAAEAAADoAAAAGwEFAAEAAADwAAAAHAEDAAEAAAABAAAAKAEDAAEAAAACAAAAAAAAAMgAAAABAAAAyAAA" +
            "AAEAAABTdGFuZGFyZCBJbnB1dAAAY29udmVydGVkIFBOTSBmaWxlAA==";
        /// <summary>
        /// Per-test folder made unique with a GUID, so separate runs do not share files.
        /// </summary>
        private readonly string dirProva;

        #endregion

        public GestionePdfTests()
        {
            dirProva = Path.Combine(Path.GetTempPath(), "GestionePdfTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dirProva);
            File.WriteAllBytes(Path.Combine(dirProva, "c.tif"), Convert.FromBase64String(tiffG4));
            CreaImmagine("a.jpg", 120, 80, ImageFormat.Jpeg);
            CreaImmagine("b.png", 80, 120, ImageFormat.Png);
            GestionePdf.titoloPdf = "Titolo";
            GestionePdf.soggettoPdf = "Soggetto";
            GestionePdf.autorePdf = "Autore";
            GestionePdf.codFisc = "RSSMRA80A01H501U";
            GestionePdf.cognome = "Rossi";
            GestionePdf.descrCod = "001 Documento";
            GestionePdf.descrLibera = "Nota libera";
            GestionePdf.versione = "1.0.0.0";
            // The order here is the page order the tests assert: the TIFF first, then the JPEG,
            // then the PNG.
            GestionePdf.nomiFile = new List<string>
            {
                Path.Combine(dirProva, "c.tif"), Path.Combine(dirProva, "a.jpg"), Path.Combine(dirProva, "b.png")
            };
            GestionePdf.nomePdf = Path.Combine(dirProva, "prova.pdf");
        }

        public void Dispose()
        {
            try
            {
                // Errors during cleanup are swallowed, so a file still held open cannot fail a
                // test that has already passed.
                Directory.Delete(dirProva, true);
            }
            catch
            {
            }
        }

        [Fact]
        public void SenzaNote_UnaPaginaPerImmagineInOrdine()
        {
            Assert.True(GestionePdf.makePdfMultiPage(false));
            using (PdfDocument docPdf = PdfReader.Open(GestionePdf.nomePdf, PdfDocumentOpenMode.ReadOnly))
            {
                Assert.Equal(3, docPdf.PageCount);
                Assert.Equal("Titolo", docPdf.Info.Title);
                // Pages sized to the images: 28 px at 200 dpi, then 120 and 80 px at 96 dpi.
                Assert.Equal(10.08, docPdf.Pages[0].Width.Point, 1);
                Assert.Equal(90, docPdf.Pages[1].Width.Point, 1);
                Assert.Equal(60, docPdf.Pages[2].Width.Point, 1);
            }
        }

        [Fact]
        public void ConNote_PaginaInPiuConCodiceFiscale()
        {
            Assert.True(GestionePdf.makePdfMultiPage(true));
            using (PdfDocument docPdf = PdfReader.Open(GestionePdf.nomePdf, PdfDocumentOpenMode.ReadOnly))
            {
                // With notes, the notes page comes first, so the three image pages shift by one
                // and the TIFF becomes page 1.
                Assert.Equal(4, docPdf.PageCount);
                Assert.Equal(10.08, docPdf.Pages[1].Width.Point, 1);
                // The notes text is WinAnsi, so it reads as plain text once the stream is unpacked.
                byte[] contenuto = docPdf.Pages[0].Contents.Elements.GetDictionary(0).Stream.UnfilteredValue;
                string testo = Encoding.ASCII.GetString(contenuto);
                Assert.Contains("Codice Fiscale: RSSMRA80A01H501U", testo);
                Assert.Contains("Cognome: Rossi", testo);
            }
        }

        [Fact]
        public void FileMancante_RestituisceFalse()
        {
            // A path that does not exist is appended after three valid images; the whole call must
            // fail and leave no partial PDF behind.
            GestionePdf.nomiFile.Add(Path.Combine(dirProva, "manca.jpg"));
            Assert.False(GestionePdf.makePdfMultiPage(false));
            Assert.False(File.Exists(GestionePdf.nomePdf));
        }

        private void CreaImmagine(string nome, int larghezza, int altezza, ImageFormat formato)
        {
            using (var img = new Bitmap(larghezza, altezza, PixelFormat.Format24bppRgb))
            {
                // The resolution is set explicitly so the 90 and 60 point widths expected above do
                // not depend on the machine's default.
                img.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.Clear(Color.LightBlue);
                    g.FillEllipse(Brushes.Red, 5, 5, larghezza / 2, altezza / 2);
                }
                img.Save(Path.Combine(dirProva, nome), formato);
            }
        }

    }
}
