// Test dei lavori della finestra principale frmGdLite, attraverso i suoi gestori di evento.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

namespace GdLiteN.Tests
{
    /// <summary>
    /// The window tests share the "Programma" collection with the class tests, so none of them run
    /// in parallel on the same static program state; xUnit injects the shared Programma instance
    /// through the constructor.
    /// </summary>
    [Collection("Programma")]
    public class FinestraTests
    {
        private readonly Programma p;

        public FinestraTests(Programma programma) { p = programma; }

        /// <summary>
        /// The session folder is gDirImmagini plus "S" and captureSession padded to four digits;
        /// for example, session 1 gives S0001.
        /// </summary>
        private string Sessione(Finestra f) => Path.Combine(Program.gDirImmagini, "S" + f.Campo<int>("captureSession").ToString("0000"));

        /// <summary>
        /// With no session folder yet, or after one has been annulled, this counts zero pages
        /// instead of throwing.
        /// </summary>
        private string[] Pagine(Finestra f) => Directory.Exists(Sessione(f)) ? Directory.GetFiles(Sessione(f)) : new string[0];

        /// <summary> Nuova sessione di scansione, attesa fino alla fine del trasferimento </summary>
        private void Scansione(Finestra f, string comando = "cmdCapture_Click")
        {
            // Counting first lets the wait detect new pages even in a session that already holds
            // some; the wait needs both a new file and the cancel button to be enabled again, for
            // at most 15 seconds.
            int prima = Pagine(f).Length;
            f.Esegui(comando);
            Assert.True(f.Attendi(() => Pagine(f).Length > prima && f.Campo<RibbonButton>("cmdAnnulla").Enabled, 15000));
        }

        #region "Avvio"
        [Fact]
        public void Avvio_TitoloConCodiceFiscaleECognome()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Assert.Contains("Documenti di: RSSMRA80A01H501U - ROSSI", f.Form.Text);
                Assert.Equal(p.CartellaGdHAt, f.Campo<string>("pathGdAt"));
            }
        }

        [Fact]
        public void Avvio_ServerFarm_ScaricaDescrizioniCodificate()
        {
            // With mode "E" the description combo must list exactly the lines of DescrANAG.Txt
            // from the FTP seed, in order.
            p.Imposta("E");
            using (var f = new Finestra())
            {
                var descrizioni = f.Campo<ComboBox>("cbDescr").Items.Cast<string>().ToArray();
                Assert.Equal(File.ReadAllLines(Path.Combine(p.Repo, "stubs", "ftp", "seme", "GdLiteN", "DEMO", "Prg", "DescrANAG.Txt")), descrizioni);
                Assert.Equal(p.CartellaGdHAt, f.Campo<string>("pathGdAt"));
                // No copy of the update file may remain in the startup folder, and start-up must
                // show no dialog.
                Assert.False(File.Exists(Path.Combine(Application.StartupPath, Program.gNomeFileAgg)));
                Assert.Empty(f.Dialoghi);
            }
        }

        [Theory]
        [InlineData("FALSO", "Aggiornamento Facoltativo", "1.0.1")]         // versione in tre parti
        [InlineData("VERO", "Aggiornamento Obbligatorio", "1.0.0.40000")]  // ultima parte lunga
        public void Avvio_VersioneNuova_OffreAggiornamento(string obbligo, string avviso, string versione)
        {
            p.Imposta("S");
            // The update file on the shared FTP folder is overwritten with a newer version, and
            // the finally block restores it so that later tests see the original.
            string agg = Path.Combine(p.Ftp.Root, "GdLiteN", "DEMO", "Prg", Program.gNomeFileAgg);
            string originale = File.ReadAllText(agg);
            File.WriteAllText(agg, "[GdLite]\r\nVersione=" + versione + "\r\nTesto=Novita\r\nObbligo=" + obbligo + "\r\nLog=FALSO\r\n");
            try
            {
                using (var f = new Finestra())
                {
                    // The Obbligo value chooses between the mandatory and the optional wording;
                    // here the part before the bar is the caption.
                    Assert.True(f.Dialogo("Aggiornamento|E' disponibile una nuova versione\n" + avviso));
                    Assert.True(f.Dialogo("E' disponibile la versione " + versione + " del programma."));
                    // The Log value from the update file ends up in VerLog.
                    Assert.Equal("FALSO", f.Campo<string>("VerLog"));
                }
            }
            finally { File.WriteAllText(agg, originale); }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]  // chiave presente senza il valore Path
        public void Avvio_SenzaArchivioLocale_ProsegueSoloServerFarm(bool chiaveSenzaPath)
        {
            p.Imposta("E");
            // Deleting the key, or recreating it with no Path value, makes the lookup of the local
            // archive fail in both cases.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKey(Programma.ChiaveGdHAt);
            if (chiaveSenzaPath) Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Programma.ChiaveGdHAt).Close();
            try
            {
                // The queued Yes answers the confirmation to go on without the local archive,
                // after which StatoLocale must stay false.
                using (var f = new Finestra(DialogResult.Yes))
                {
                    Assert.True(f.Dialogo("Conferma Dati|Errore accesso a Gest.Documentale Locale"));
                    Assert.False(f.Campo<bool>("StatoLocale"));
                }
            }
            finally { Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Programma.ChiaveGdHAt).SetValue("Path", p.CartellaGdHAt); }
        }

        [Fact]
        public void Avvio_CartellaClienteCreataSeManca()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                // A new random client code means the client folder does not exist, so LoginFtp
                // must create it on the server; Esegui returns the handler's result, which is cast
                // to bool here.
                Program.gCliente = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
                Assert.True((bool)f.Esegui("LoginFtp"));
                Assert.True(Directory.Exists(Path.Combine(p.Ftp.Root, "GdLiteN", Program.gCliente)));
                Assert.True((bool)f.Esegui("LogoutFtp"));
            }
        }
        #endregion

        #region "Scanner"
        [Fact]
        public void Scanner_DiDefaultConCapacita()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Assert.Contains("Scanner Virtuale", f.Campo<RibbonTextBox>("lbScannerName").Text);
                var dpi = f.Campo<RibbonComboBox>("comboDpi");
                Assert.True(dpi.Enabled);
                Assert.Equal("200", dpi.Text);
                // The index -1 means that 75 dpi is not offered among the resolutions.
                Assert.Equal(-1, dpi.Items.IndexOf("75"));
                Assert.All(new[] { "BW", "Gray", "RGB" }, t => Assert.True(f.Campo<RibbonComboBox>("comboScan").Items.IndexOf(t) >= 0));
                Assert.True(f.Campo<RibbonCheckBox>("ckDuplex").Checked);
                Assert.True(f.Campo<RibbonButton>("cmdCapture").Enabled);

                f.Esegui("cmdReset_Click");
                Assert.Equal(4, f.StatoScanner);
                // Cancelling the scanner panel leaves no usable source, so capture stays disabled
                // until cmdDefault_Click selects the default scanner again.
                f.Risposte.Enqueue(DialogResult.Cancel);
                f.Esegui("cmdPanel_Click");
                Assert.True(f.Dialogo("Errore: impossibile attivare lo Scanner scelto da Pannello"));
                Assert.False(f.Campo<RibbonButton>("cmdCapture").Enabled);
                f.Esegui("cmdDefault_Click");
                Assert.True(f.Campo<RibbonButton>("cmdCapture").Enabled);
            }
        }

        [Fact]
        public void Scanner_BiancoNeroInTiffColoreInJpeg()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Scansione(f);
                // The default colour type saves its pages as .Jpeg.
                Assert.Equal(".Jpeg", Path.GetExtension(Pagine(f)[0]));
                // la pagina salvata porta la risoluzione di scansione, come con GDI+ su Windows
                using (var jpeg = Image.FromStream(new MemoryStream(File.ReadAllBytes(Pagine(f)[0])))) Assert.Equal(200, jpeg.HorizontalResolution);
                var tipo = f.Campo<RibbonComboBox>("comboScan");
                tipo.SelectedIndex = tipo.Items.IndexOf("BW");
                var dpi = f.Campo<RibbonComboBox>("comboDpi");
                // A BW scan at 100 dpi must produce a .Tiff page.
                dpi.SelectedIndex = dpi.Items.IndexOf("100");
                Scansione(f, "cmdNewImg_Click");
                string tiff = Pagine(f).Single(n => n.EndsWith(".Tiff"));
                using (var img = Image.FromStream(new MemoryStream(File.ReadAllBytes(tiff))))
                using (var originale = Image.FromFile(Path.Combine(p.Repo, "stubs", "esempio", "pagine", "Pagina2.png")))
                {
                    // le pagine di prova sono a 100 dpi: a 100 dpi escono della stessa larghezza
                    Assert.Equal(originale.Width, img.Width);
                    Assert.Equal(100, img.VerticalResolution);
                }
                // dopo una scansione a colori la pagina .Tiff ruotata e salvata resta un TIFF
                tipo.SelectedIndex = tipo.Items.IndexOf("RGB");
                // A colour scan adds a .Jpeg page; the older Tiff is then reloaded, rotated and
                // saved, and its "II*" header shows that saving kept the file's own format.
                Scansione(f, "cmdNewImg_Click");
                f.Esegui("LoadImgInPicture", tiff);
                f.Esegui("cmdRuota_Click");
                f.Esegui("cmdSalva_Click");
                Assert.Equal("II*", Encoding.ASCII.GetString(File.ReadAllBytes(tiff), 0, 3));

                // Toggling duplex changes the button caption, and cmdReset_Click must bring the
                // caption back in line with the reopened source.
                f.Esegui("cmdDuplex_Click");
                Assert.Equal("Fronte Retro Attivata", f.Campo<RibbonButton>("cmdDuplex").Text);
                // la sorgente riaperta parte senza fronte retro, e il pulsante lo dice
                f.Esegui("cmdReset_Click");
                Assert.Equal("Abilita Fronte Retro", f.Campo<RibbonButton>("cmdDuplex").Text);
            }
        }
        #endregion

        #region "Sessione"
        [Fact]
        public void Sessione_NuovaAggiungeEAnnulla()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Scansione(f);
                // The fixture's image folder starts with no sessions, so the first one is S0001
                // and its first page is numbered 0001.
                Assert.Equal("S0001", Path.GetFileName(Sessione(f)));
                Assert.Matches(@"GDL_S0001_0001_\d+\.Jpeg$", Pagine(f)[0]);
                Assert.Contains("Sessione = S0001", f.Campo<RibbonGroup>("c1Tab1G1").Text);
                Assert.Single(f.Campo<Control>("panelImages").Controls.Cast<Control>());

                // A new image stays in the same session and takes the next page number, 0002, with
                // a second thumbnail.
                Scansione(f, "cmdNewImg_Click");
                Assert.Equal(2, Pagine(f).Length);
                Assert.Single(Pagine(f), n => n.Contains("_0002_"));
                Assert.Equal(2, f.Campo<Control>("panelImages").Controls.Count);

                string dir = Sessione(f);
                // Annulling deletes both pages and the session folder, reports the count and sets
                // captureSession back to 0.
                f.Esegui("cmdAnnulla_Click");
                Assert.True(f.Dialogo("Files Eliminati: 2"));
                Assert.False(Directory.Exists(dir));
                Assert.Equal(0, f.Campo<int>("captureSession"));

                // senza sessione il pulsante è spento: premerlo di nuovo non fa nulla
                var annulla = f.Campo<RibbonButton>("cmdAnnulla");
                Assert.False(annulla.Enabled);
                ((Button)typeof(RibbonItem).GetProperty("Control", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(annulla)).PerformClick();
                Assert.Equal(1, f.Dialoghi.Count(d => d.Contains("Files Eliminati")));
            }
        }
        #endregion

        #region "Cartelle e immagini"
        [Fact]
        public void Cartelle_NonScrivibileRifiutata()
        {
            p.Imposta("N");
            // The answers are queued for the window's dialogs and taken in the order the dialogs
            // appear.
            using (var f = new Finestra(DialogResult.Cancel, DialogResult.OK, DialogResult.Cancel))
            {
                string prima = Program.gDirImmagini;
                // With the picker path cleared, the text box names a folder that does not exist,
                // so the handler must show an access error and leave gDirImmagini unchanged.
                f.Campo<FolderBrowserDialog>("fdImmagini").SelectedPath = "";
                f.Campo<RibbonTextBox>("txtDirImmagini").Text = Path.Combine(p.Lavoro, "manca");
                f.Esegui("cmdDirImmagini_Click");
                Assert.True(f.Dialogo("Errore accesso Cartella File Immagini"));
                Assert.Equal(prima, Program.gDirImmagini);

                // An existing folder typed for the PDFs is accepted into gDirPdf.
                string pdf = p.Cartella("sceltaPdf");
                f.Campo<FolderBrowserDialog>("fdImmagini").SelectedPath = "";
                f.Campo<RibbonTextBox>("txtFilePdf").Text = pdf;
                f.Esegui("cmdFilePdf_Click");
                Assert.Equal(pdf, Program.gDirPdf);
            }
        }

        [Fact]
        public void Miniature_AnteprimaSelezioneEDimensione()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Scansione(f);
                var pannello = f.Campo<Control>("panelImages");
                var mini = (ImageViewer)pannello.Controls[0];
                // A plain left click makes the thumbnail active and shows its page in the preview,
                // without adding anything to the grid.
                f.Esegui("imageViewer_MouseClick", mini, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.True(mini.IsActive);
                Assert.NotNull(f.Campo<PictureBox>("imgApp").Image);
                Assert.Equal(0, f.Campo<DataGridView>("dgFile").Rows.Count);

                // Maiusc+clic: il file entra nella griglia, un altro Maiusc+clic lo toglie
                f.Maiuscolo(true);
                f.Esegui("imageViewer_MouseClick", mini, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal(1, f.Campo<DataGridView>("dgFile").Rows.Count);
                Assert.Equal(Color.Coral, mini.BackColor);
                f.Esegui("imageViewer_MouseClick", mini, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                f.Maiuscolo(false);
                Assert.Equal(0, f.Campo<DataGridView>("dgFile").Rows.Count);

                // Changing the size slider must resize the existing thumbnails at once, to 192 px
                // wide at step 2.
                f.Campo<TrackBar>("imgSize").Value = 2;
                Assert.Equal(192, pannello.Controls[0].Width);

                // cmdSeleziona_Click toggles: the first call adds every page and colours every
                // thumbnail Coral, and the second clears the grid and restores the caption.
                f.Esegui("cmdSeleziona_Click");
                Assert.Equal(Pagine(f).Length, f.Campo<DataGridView>("dgFile").Rows.Count);
                Assert.All(pannello.Controls.Cast<Control>(), c => Assert.Equal(Color.Coral, c.BackColor));
                f.Esegui("cmdSeleziona_Click");
                Assert.Equal(0, f.Campo<DataGridView>("dgFile").Rows.Count);
                Assert.Equal("Seleziona tutte le Immagini", f.Campo<Button>("cmdSeleziona").Text);
            }
        }

        [Fact]
        public void Miniature_EPdfUnicoInOrdineDiNome()
        {
            p.Imposta("N");
            // With gFileUnicoPdf on, the selected pages are merged into a single PDF.
            Program.gFileUnicoPdf = true;
            using (var f = new Finestra())
            {
                Scansione(f);
                // pagine scritte fuori ordine, ognuna larga 10 px più della precedente
                foreach (int n in new[] { 4, 2, 6, 3, 5 })
                    using (var b = new Bitmap(100 + 10 * n, 100)) b.Save(Path.Combine(Sessione(f), "GDL_S0001_000" + n + "_1.Jpeg"), System.Drawing.Imaging.ImageFormat.Jpeg);
                // Reloading the panel must place the thumbnails in ordinal name order, not in the
                // order the files were written.
                f.Esegui("LoadImgInPanel");
                var nomi = f.Campo<Control>("panelImages").Controls.Cast<ImageViewer>().Select(c => Path.GetFileName(c.ImageLocation)).ToArray();
                Assert.Equal(Pagine(f).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal), nomi);

                f.Esegui("cmdSeleziona_Click");
                Assert.True((bool)f.Esegui("CreaFilePdf"));
                var pdf = PdfSharp.Pdf.IO.PdfReader.Open(GestionePdf.nomePdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import);
                // The scanned page is named _0001_ and sorts first, so it is skipped; the
                // remaining five widths must be ascending, and the count of 6 means every page is
                // included.
                var larghezze = pdf.Pages.Cast<PdfSharp.Pdf.PdfPage>().Skip(1).Select(pg => pg.Width.Point).ToArray();
                Assert.Equal(larghezze.OrderBy(l => l), larghezze);
                Assert.Equal(6, pdf.PageCount);
            }
        }

        [Fact]
        public void MenuImmagine_ProprietaCancellaStampa()
        {
            p.Imposta("N");
            using (var f = new Finestra(DialogResult.OK, DialogResult.Yes, DialogResult.Cancel))
            {
                Scansione(f);
                Scansione(f, "cmdNewImg_Click");
                string pagina = Pagine(f)[0];
                // fileImgMenu is set directly, as the context menu would set it for the clicked
                // page.
                f.Imposta("fileImgMenu", pagina);
                f.Esegui("mnuProprieta_Click");
                Assert.True(f.Dialogo("frmPopUpProp"));
                // The properties text must contain the file's extension followed by a semicolon.
                Assert.Contains(".Jpeg;", f.Campo<string>("proprieta"));

                f.Esegui("mnuStampa_Click");
                Assert.Equal("Stampa Annullata", f.Campo<ToolStripStatusLabel>("lbStato").Text);
                // la pagina si stampa alle sue dimensioni fisiche: 1654 px a 200 dpi su un foglio a 20 dpi sono 165 px
                using (var foglio = new Bitmap(300, 300))
                {
                    // The red background makes uncovered pixels detectable: column 160 must be
                    // painted by the page, and column 170, beyond the 165-px edge, must stay red.
                    foglio.SetResolution(20, 20);
                    using (var g = Graphics.FromImage(foglio))
                    {
                        g.Clear(Color.Red);
                        f.Esegui("printImg_PrintPage", null, new System.Drawing.Printing.PrintPageEventArgs(g, Rectangle.Empty, Rectangle.Empty, null));
                    }
                    Assert.NotEqual(Color.Red.ToArgb(), foglio.GetPixel(160, 200).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), foglio.GetPixel(170, 200).ToArgb());
                }

                // Deleting removes the file and its thumbnail, leaving the thumbnail of the second
                // page.
                f.Esegui("mnuCancella_Click");
                Assert.False(File.Exists(pagina));
                Assert.Single(f.Campo<Control>("panelImages").Controls.Cast<Control>());
            }
        }

        [Fact]
        public void Anteprima_ZoomRuotaESalva()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                Scansione(f);
                string pagina = Pagine(f)[0];
                f.Esegui("LoadImgInPicture", pagina);
                var img = f.Campo<PictureBox>("imgApp");
                // cmdZoom_Click alternates between AutoSize and StretchImage.
                f.Esegui("cmdZoom_Click");
                Assert.Equal(PictureBoxSizeMode.AutoSize, img.SizeMode);
                f.Esegui("cmdZoom_Click");
                Assert.Equal(PictureBoxSizeMode.StretchImage, img.SizeMode);

                // la riga orizzontale della pagina di prova (y 302 su 1169) passa in basso
                img.Refresh();  // la pagina è già disegnata, come nella finestra
                var bmp = (Bitmap)img.Image;
                // The line's position on the test page is scaled to the bitmap's size; for
                // example, at a height of 1169 px y stays 302.
                int x = bmp.Width / 2, y = bmp.Height * 302 / 1169;
                Assert.True(bmp.GetPixel(x, y).GetBrightness() < 0.5f);
                // A 180° turn moves the dark pixel to the mirrored point (W−1−x, H−1−y) and leaves
                // the original point light.
                f.Esegui("cmdRuota_Click");
                bmp = (Bitmap)img.Image;
                Assert.True(bmp.GetPixel(bmp.Width - 1 - x, bmp.Height - 1 - y).GetBrightness() < 0.5f);
                Assert.True(bmp.GetPixel(x, y).GetBrightness() > 0.5f);
                byte[] prima = File.ReadAllBytes(pagina);
                f.Esegui("cmdSalva_Click");
                // Saving must rewrite the file with the rotated image.
                Assert.NotEqual(prima, File.ReadAllBytes(pagina));
            }
        }
        #endregion

        #region "Griglia"
        private void CaricaDaDisco(Finestra f, params string[] nomi)
        {
            var dialogo = f.Campo<OpenFileDialog>("ffImmagini");
            foreach (string n in nomi)
            {
                // Each file goes through its own FileOk event, as if it had been picked in the
                // open-file dialog.
                dialogo.FileName = Path.Combine(Program.gDirDaFile, n);
                f.Esegui("ffImmagini_FileOk", null, new System.ComponentModel.CancelEventArgs());
            }
        }

        private static void Trascina(Finestra f, DataGridView g, int da, int su)
        {
            // rowIndexFrom is set as the start of a drag would set it; the drop point lies a few
            // pixels inside column 1 of the target row, in screen coordinates as DragEventArgs
            // expects.
            f.Imposta("rowIndexFrom", da);
            Rectangle cella = g.GetCellDisplayRectangle(1, su, false);
            Point punto = g.PointToScreen(new Point(cella.X + 5, cella.Y + 5));
            f.Esegui("dgFile_DragDrop", g, new DragEventArgs(new DataObject(g.Rows[da]), 0, punto.X, punto.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        /// <summary>
        /// Convert.ToString turns empty cells into "" so that the comparisons with string arrays
        /// work.
        /// </summary>
        private static string[] Colonna(DataGridView g, string colonna) => g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[colonna].Value)).ToArray();

        [Fact]
        public void Griglia_FileDaDiscoConRigaPdfUnico()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                CaricaDaDisco(f, "Pagina1.png", "Pagina2.png");
                var g = f.Campo<DataGridView>("dgFile");
                Assert.Equal(new[] { "0001", "0002" }, Colonna(g, "cSeq"));
                // Loading a file that is already in the grid must not add a second row.
                CaricaDaDisco(f, "Pagina1.png");
                Assert.Equal(2, g.Rows.Count);

                // Checking ckMultiPdf inserts a yellow row 0000 at the top for the single PDF; two
                // files remain to process, and only one file, the PDF, is to be sent.
                f.Campo<RibbonCheckBox>("ckMultiPdf").Checked = true;
                Assert.Equal(new[] { "0000", "0001", "0002" }, Colonna(g, "cSeq"));
                Assert.Equal(Color.Yellow, g.Rows[0].DefaultCellStyle.BackColor);
                Assert.Equal("2", f.Campo<Label>("lbFileDaElaborare").Text);
                Assert.Equal("1", f.Campo<Label>("lbFileDaSpedire").Text);
                // la riga del Pdf unico trascinata su un file resta la prima
                Trascina(f, g, 0, 2);
                Assert.Equal(new[] { "0000", "0001", "0002" }, Colonna(g, "cSeq"));
                Assert.Equal(Color.Yellow, g.Rows[0].DefaultCellStyle.BackColor);
                f.Campo<RibbonCheckBox>("ckMultiPdf").Checked = false;
                Assert.Equal(new[] { "0001", "0002" }, Colonna(g, "cSeq"));

                // l'elenco annullato con il Pdf unico scelto azzera i contatori
                f.Campo<RibbonCheckBox>("ckMultiPdf").Checked = true;
                f.Esegui("cmdElimina_Click");
                Assert.Equal("0", f.Campo<Label>("lbFileDaElaborare").Text);
                Assert.Equal("0", f.Campo<Label>("lbFileDaSpedire").Text);
            }
        }

        [Fact]
        public void Griglia_DescrizioniTrascinamentoEMenu()
        {
            p.Imposta("N");
            // The files are copied to a private folder because the grid menu deletes files from
            // disk.
            string copia = p.Cartella("dadisco");
            Programma.CopiaCartella(Program.gDirDaFile, copia);
            Program.gDirDaFile = copia;
            using (var f = new Finestra())
            {
                CaricaDaDisco(f, "Pagina1.png", "Pagina2.png", "Pagina3.png");
                var g = f.Campo<DataGridView>("dgFile");
                var descr = f.Campo<ComboBox>("cbDescr");
                descr.Items.Add("Modello 730");
                descr.SelectedItem = "Modello 730";
                g.Rows[1].Selected = true;
                // Only the selected row 1 receives the description; the other rows stay empty.
                f.Esegui("cmdAssegna_Click");
                Assert.Equal(new[] { "", "Modello 730", "" }, Colonna(g, "cCod"));

                // trascina la terza riga sulla prima
                Trascina(f, g, 2, 0);
                Assert.Equal(new[] { "Pagina3.png", "Pagina1.png", "Pagina2.png" }, Colonna(g, "cFile"));
                Assert.Equal(new[] { "0001", "0002", "0003" }, Colonna(g, "cSeq"));

                // menuIndex simulates the context menu on row 1: the exclusion removes only the
                // row and keeps the file, and the later delete acts on the row now at that index
                // (Pagina2), removing its file and renumbering what is left.
                f.Imposta("menuIndex", 1);
                f.Esegui("mnuEscludiG_Click");
                Assert.Equal(new[] { "Pagina3.png", "Pagina2.png" }, Colonna(g, "cFile"));
                Assert.True(File.Exists(Path.Combine(copia, "Pagina1.png")));
                f.Esegui("mnuCancellaG_Click");
                Assert.False(File.Exists(Path.Combine(copia, "Pagina2.png")));
                Assert.Equal(new[] { "0001" }, Colonna(g, "cSeq"));

                f.Esegui("cmdElimina_Click");
                Assert.Equal(0, g.Rows.Count);
                Assert.Equal("0", f.Campo<Label>("lbFileDaElaborare").Text);
            }
        }
        #endregion

        #region "Log e Help"
        [Fact]
        public void LogEHelp_SiAprono()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                f.Esegui("cmdLog_Click");
                Assert.True(f.Dialogo("Creata Sessione Scanner"));
                // The log shows one dialog and each of the seven help buttons opens a frmHelp,
                // giving 8 dialogs in all.
                for (int i = 1; i <= 7; i++) f.Esegui("cmdHelp" + i + "_Click");
                Assert.True(f.Dialogo("frmHelp|Help - Importazione da Scanner|"));
                Assert.True(f.Dialogo("frmHelp|Help - Avanzate|"));
                Assert.Equal(8, f.Dialoghi.Count);
            }
        }
        #endregion

        #region "Elaborazione"
        private string CartellaCliente => Path.Combine(p.Ftp.Root, "GdLiteN", Program.gCliente);

        /// <summary>
        /// Results are sorted by name so that Except and Last pick files predictably.
        /// </summary>
        private string[] SulServer(string maschera) => Directory.GetFiles(CartellaCliente, maschera).Select(Path.GetFileName).OrderBy(n => n).ToArray();

        private string LogGdHAt => Path.Combine(p.CartellaGdHAt, "GdHAt.Log");

        [Fact]
        public void Elabora_FileUnoPerUnoSulServer()
        {
            p.Imposta("S");
            // File Guida ANSI del programma chiamante, con un nome accentato
            Program.gFileAGD = Path.Combine(p.Cartella("guida"), "Guida.agd");
            File.WriteAllText(Program.gFileAGD, File.ReadAllText(p.Guida).Replace("ROSSI", "ROSSÌ"), Encoding.GetEncoding(1252));
            using (var f = new Finestra())
            {
                Assert.Contains("ROSSÌ", f.Form.Text);
                Scansione(f);
                Scansione(f, "cmdNewImg_Click");
                f.Esegui("cmdSeleziona_Click");
                // Taking a snapshot of the existing .Dat files lets the test identify the guide
                // written by this run.
                string[] dat = SulServer("AGD_*.Dat");
                f.Esegui("cmdElabora_Click");
                // With no description assigned the warning appears, but the transmission still
                // completes.
                Assert.True(f.Dialogo("Manca Descrizione Codificata"));
                Assert.True(f.Dialogo("Trasmissione file terminata"));

                string guida = SulServer("AGD_*.Dat").Except(dat).Single();
                // Splitting on '_' and '.' puts the number at index 2; for example,
                // AGD_operatore_123.Dat gives AGD, operatore, 123, Dat.
                string ticks = guida.Split('_', '.')[2];
                // No .Tmp name may remain on the server once the transfer has finished.
                Assert.Empty(SulServer("*.Tmp"));
                string[] record = File.ReadAllLines(Path.Combine(CartellaCliente, guida));
                // Field 17 of each record names its uploaded page: session S0000, progressive 0000
                // and 0001, the operator and the same number as the guide.
                Assert.Equal(new[] { "DGL_S0000_0000_operatore_" + ticks + ".Jpeg", "DGL_S0000_0001_operatore_" + ticks + ".Jpeg" }, record.Select(r => r.Split(';')[17]));
                Assert.All(record, r => Assert.Equal("A", r.Split(';')[20]));
                byte[] datiGuida = File.ReadAllBytes(Path.Combine(CartellaCliente, guida));
                Assert.Equal("AGD;", Encoding.ASCII.GetString(datiGuida, 0, 4));  // senza BOM
                // due record in code page 1252, ognuno chiuso da CR LF
                string[] righe = Encoding.GetEncoding(1252).GetString(datiGuida).Split(new[] { "\r\n" }, StringSplitOptions.None);
                // Splitting on the final CR LF leaves an empty last element, and both records keep
                // the accented letter.
                Assert.Equal(new[] { "ROSSÌ", "ROSSÌ", "" }, righe.Select(r => r == "" ? "" : r.Split(';')[6]));
                Assert.All(record.Select(r => r.Split(';')[17]), n => Assert.NotEmpty(File.ReadAllBytes(Path.Combine(CartellaCliente, n))));
                Assert.Equal("2", f.Campo<Label>("lbFileSpediti").Text);
                // The local pages stay, and the working folder cartellaElabora is emptied after
                // sending.
                Assert.Equal(2, Pagine(f).Length);
                Assert.Empty(Directory.GetFiles(f.Campo<string>("cartellaElabora")));

                f.Esegui("cmdElabora_Click");
                // A second run on the same pages is refused as already processed.
                Assert.True(f.Dialogo("Segnalazione|Documenti già Elaborati"));
            }
        }

        [Fact]
        public void Elabora_PdfUnicoSulServerEInLocale()
        {
            p.Imposta("E");
            Program.gFileUnicoPdf = true;
            Program.gPaginaPdf = true;
            // The old log is deleted so that the wait below can only be satisfied by a log written
            // during this run.
            File.Delete(LogGdHAt);
            using (var f = new Finestra())
            {
                CaricaDaDisco(f, "Pagina1.png", "Pagina2.png");
                var g = f.Campo<DataGridView>("dgFile");
                g.Rows[0].Cells["cLibera"].Value = "Pratica Rossi";
                f.Esegui("cmdElabora_Click");
                Assert.True(f.Dialogo("Trasmissione file terminata"));
                Assert.True(Convert.ToBoolean(g.Rows[0].Cells["cFarm"].Value));
                Assert.Equal("2", f.Campo<Label>("lbFileSpediti").Text);

                string pdf = SulServer("MP_GDL_operatore_*.Pdf").Last();
                // The number at index 3 of the PDF name, for example 42 in
                // MP_GDL_operatore_42.Pdf, is the same one used in the guide name
                // AGD_operatore_42.Dat.
                string guida = "AGD_operatore_" + pdf.Split('_', '.')[3] + ".Dat";
                string record = File.ReadAllLines(Path.Combine(CartellaCliente, guida)).Single();
                Assert.Equal(pdf, record.Split(';')[17]);
                // The free text from the cLibera cell goes into field 16, and field 17 carries the
                // PDF name.
                Assert.Equal("Pratica Rossi", record.Split(';')[16]);
                Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(CartellaCliente, pdf)));

                // The log is written after the transfer dialog, so the test waits up to 10 seconds
                // for it to appear.
                Assert.True(f.Attendi(() => File.Exists(LogGdHAt), 10000));
                string log = File.ReadAllText(LogGdHAt);
                // Backslashes are normalised so that the expected path matches on any platform.
                Assert.Contains(Path.GetFileNameWithoutExtension(guida) + ".Tmp /a/b/c/BTCH", log.Replace("\\", "/"));
                Assert.Contains("File|" + pdf + "|Descrizione|Pratica Rossi", log);
            }
        }

        [Theory]
        [InlineData(DialogResult.No, true)]
        [InlineData(DialogResult.Yes, false)]
        public void Elabora_CancellazioneDalDiscoSoloConConferma(DialogResult risposta, bool restano)
        {
            p.Imposta("N");
            // With gFileLocale off, the No answer keeps the source file on disk and the Yes answer
            // deletes it.
            Program.gFileLocale = false;
            string copia = p.Cartella("dadisco");
            Programma.CopiaCartella(Program.gDirDaFile, copia);
            Program.gDirDaFile = copia;
            using (var f = new Finestra(risposta))
            {
                CaricaDaDisco(f, "Pagina1.png");
                // Counting the copies already in the working folder lets the test check that
                // exactly one more copy was added.
                int lavoro = Directory.GetFiles(f.Campo<string>("cartellaElabora"), "DGL_S0000_0000_operatore_*.png").Length;
                f.Esegui("cmdElabora_Click");
                Assert.True(f.Dialogo("Si conferma la Cancellazione dei File dal Disco?"));
                Assert.Equal(restano, File.Exists(Path.Combine(copia, "Pagina1.png")));
                Assert.Equal(lavoro + 1, Directory.GetFiles(f.Campo<string>("cartellaElabora"), "DGL_S0000_0000_operatore_*.png").Length);
            }
        }

        [Fact]
        public void Elabora_TrasferimentoCortoRifiutato()
        {
            p.Imposta("N");
            using (var f = new Finestra())
            {
                // The completion handler compares the bytes reported with fileLen: an equal count
                // keeps 1000, while 999 is one byte short and resets fileLen to 0.
                f.Imposta("fileLen", 1000L);
                f.Esegui("ftpCl_uploadFileCompleted", 1000L);
                Assert.Equal(1000L, f.Campo<long>("fileLen"));
                f.Esegui("ftpCl_uploadFileCompleted", 999L);
                Assert.Equal(0L, f.Campo<long>("fileLen"));
            }
        }
        #endregion
    }
}
