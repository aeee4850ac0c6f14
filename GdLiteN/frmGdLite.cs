/*
 * Runs one form that gets page images from a TWAIN scanner or from existing files, lets the user
 * order and describe them in a grid, and archives them according to Program.gServerFarm: "N"
 * starts a local program with a guide file, "S" uploads to an FTP server, "E" does both. Load runs
 * in a fixed order: it reads the guide file, fills the screen from saved settings, builds the
 * thumbnail strip, checks for the local program, updates and descriptions, and opens the scanner
 * last. During a capture, ScannerTransferReady picks the next file name in a numbered session
 * folder, ScannerTransferred saves the page there, and ScannerSourceDisabled reloads the
 * thumbnails from that folder. Selected thumbnails and chosen files become grid rows; in
 * single-PDF mode a yellow row with sequence "0000" stands for the merged PDF and is kept at index
 * 0. cmdElabora copies or moves the listed files into FileDaElaborare, writes one guide record per
 * archived file and sends them on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using CommonWin32;
using Garnetia.Twain;
using Garnetia.Twain.Enum;
using Garnetia.Twain.Enum.Cap;
using Garnetia.Twain.Structure;
using Garnetia.UtFtp;
using Garnetia.Utility;

namespace GdLiteN
{
    public partial class frmGdLite : Form
    {

        #region "Parametri Pannello"
        private const int panelXstart = 15;
        private const int panelYstart = 10;
        private const int panelXsize = 115;
        private const int panelYsize = 100;
        private const int panelDistance = 10;
        private const int labelXinc = 10;
        private const int labelYinc = 10;

        #endregion

        #region "Variabili Private"

        /// <summary>
        /// Base caption of the first ribbon group. cmdCapture appends the session code to it, for
        /// example " (Sessione = S0007)", and cmdAnnulla puts this text back.
        /// </summary>
        private const string labelT1 = "Cartella deposito immagini da Scanner";
        /// <summary>
        /// Thumbnail strip built in code by CreaPannello rather than by the designer.
        /// LoadImgInPanel fills it with ImageViewer controls, and cmdSeleziona casts every child to
        /// ImageViewer, so only ImageViewer controls may be added to it.
        /// </summary>
        private readonly ImgPanel panelImages = new ImgPanel();
        /// <summary>
        /// Tick count taken at the start of each cmdElabora run. It is the shared suffix of that
        /// run's guide file, working copies and PDF copy, so all files of one run can be matched by
        /// it.
        /// </summary>
        private string nomeFileTicks = string.Empty;
        /// <summary>
        /// Set to nomeFileTicks only when a cmdElabora run reaches its end. Uscita uploads the log
        /// only while this is non-empty, so no log is sent if no run has completed.
        /// </summary>
        private string nomeFileTicksLog = string.Empty;
        /// <summary>
        /// TIFF encoder found by MIME type in PreparaVideata. ScannerTransferred and cmdSalva pass
        /// it to Image.Save, and it stays null if the system lists no TIFF encoder.
        /// </summary>
        private ImageCodecInfo _tiffCodecInfo;
        private ImageCodecInfo _jpegCodecInfo;
        private TWIdentity appId;
        private TW_Session _scannerSession;
        /// <summary>
        /// Reader for the update descriptor that TestArchiviazione downloads and then deletes.
        /// </summary>
        private static UtIni fileIni = new UtIni();
        private static UtCrypt fileCrypt = new UtCrypt();
        private GestioneFile gestFile = new GestioneFile();
        private UtFtp ftpCl = new UtFtp();
        private FileInfo fiLocale;
        /// <summary>
        /// Length of the file being uploaded, set by SpedisciFtp before UploadFile. The
        /// upload-completed handler sets it to 0 when the reported byte count differs, and
        /// SpedisciFtp then reports the send as failed.
        /// </summary>
        private long fileLen;
        /// <summary>
        /// Values read from the downloaded update descriptor. VerLog equal to "VERO" also makes
        /// Uscita upload the day's log file.
        /// </summary>
        private string VerNew = string.Empty;
        private string VerMsg = string.Empty;
        private string VerObbligatoria = string.Empty;
        private string VerLog = string.Empty;
        private string VerSoloExe = string.Empty;

        /// <summary>
        /// Lines of the coded-descriptions file, in file order. The same lines are loaded into
        /// cbDescr.
        /// </summary>
        private List<string> descrCod = new List<string>();
        /// <summary>
        /// Page files for the merged PDF. CreaFilePdf rebuilds this list on each call from the
        /// non-yellow grid rows.
        /// </summary>
        private List<string> fileMpPdf = new List<string>();
        private List<string> imgSelected = new List<string>();
        private ImageViewer thImage;
        /// <summary>
        /// Page counter of the capture in progress, kept in step with nomiFile (see ResetImg).
        /// LoadImgInPanel sets it to 0, and cmdNewImg reloads it from gestFile.NumPagina before the
        /// next page is scanned.
        /// </summary>
        private int progFile = 1;
        private int coX;
        private int coY;
        /// <summary>
        /// Thumbnail side in pixels, taken from the imgSize track bar, whose designer range is 0 to
        /// 2. Value 0 gives 64 * 1 = 64, the default 1 gives 64 * 2 = 128, and 2 gives 192.
        /// </summary>
        private int ImageSize { get { return 64 * (imgSize.Value + 1); } }
        private ReturnCode rc;
        /// <summary>
        /// True while the scanner combos are being filled or cleared. While it is set, comboDpi and
        /// comboScan do not send their selection back to the device.
        /// </summary>
        private bool _loadingCaps;
        private string fileImgMenu = string.Empty;
        /// <summary>
        /// Set when a source is enabled for acquisition and cleared when enabling fails.
        /// </summary>
        private bool _scannerExecution;
        private IntPtr hWnd;
        /// <summary>
        /// Copy of the session's TWAIN state, refreshed after a source is opened or the manager and
        /// source are closed.
        /// </summary>
        private int _scannerState;
        /// <summary>
        /// Chooses the source in InitializeScanner: false opens the default source, true shows the
        /// selection dialog.
        /// </summary>
        private bool _scannerPanel;
        /// <summary>
        /// Extension of the next page file, ".Tiff" or ".Jpeg". ScannerTransferReady sets it for
        /// each transfer and ScannerTransferred reads it. LoadFileTransfert also writes it when a
        /// source opens, but the next transfer sets it again.
        /// </summary>
        private string formatFile = string.Empty;
        private string compression = string.Empty;
        private int fileSpediti;
        private bool fileTransfert;
        /// <summary>
        /// First record of the input guide file. CreaFileGdLite starts every output record from
        /// this text.
        /// </summary>
        private string recordGd = string.Empty;
        /// <summary>
        /// Field 18 of the input record. CreaFileGdLite appends ticks to it to make each record's
        /// key.
        /// </summary>
        private string chiaveGd = string.Empty;
        /// <summary>
        /// Field 22 of the input record, trimmed. It is part of the name of every file a cmdElabora
        /// run produces and of the uploaded log.
        /// </summary>
        private string loginGd = string.Empty;
        /// <summary>
        /// Fields 4 and 6 of the input record. They appear in the window title and are passed to
        /// the PDF builder.
        /// </summary>
        private string codFiscPdf = string.Empty;
        private string cognomePdf = string.Empty;
        /// <summary>
        /// First four characters of field 2. "DDDE" switches off both PDF options in
        /// PreparaVideata, and the code replaces "XXXX" in the coded-descriptions file name.
        /// </summary>
        private string codiceLite = string.Empty;
        /// <summary>
        /// Name of the merged PDF inside Program.gDirPdf, in the form "MP_GDL_&lt;ticks&gt;.Pdf".
        /// It is set when single-PDF mode is switched on and emptied when it is switched off.
        /// </summary>
        private String nomeFileMP = string.Empty;
        private string descrizioneCodificata = string.Empty;
        private string descrizioneLibera = string.Empty;
        /// <summary>
        /// All records of the input guide file; only record 0 is used.
        /// </summary>
        private List<string> recordGdList;
        /// <summary>
        /// Page file names of the current capture, with a placeholder at index 0 (see ResetImg).
        /// </summary>
        private List<string> nomiFile = new List<string>();
        private RegistryKey key;
        /// <summary>
        /// FileDaElaborare under the program folder, created at load. cmdElabora puts copies or
        /// moved files and the guide file here, and only mode "S" empties it after a run.
        /// </summary>
        private string cartellaElabora = string.Empty;
        /// <summary>
        /// Folder of the local archive program, read from the registry. LancioGdHAt appends
        /// "GdHAt.exe" with no separator, so this value must end with a backslash.
        /// </summary>
        private string pathGdAt = string.Empty;
        /// <summary>
        /// Set to false when mode "E" cannot find the local program and the user chooses to go on
        /// with the server only. cmdElabora then skips the local launch.
        /// </summary>
        private bool StatoLocale = true;
        private string loginName = string.Empty;
        private string pcName = string.Empty;
        /// <summary>
        /// Number of the current session folder, written as "S" plus four digits (7 becomes
        /// "S0007"). It is 0 after cmdAnnulla.
        /// </summary>
        private int captureSession = 0;
        /// <summary>
        /// Set in cmdElabora when the user refuses to delete the local files. The copy branches
        /// treat it like a ticked ckLocale, so the files are copied instead of moved.
        /// </summary>
        private bool fintoCkLocale = false;
        private ArrayList panelContainer = new ArrayList();

        // parametri per drag & drop di file in griglia
        private Rectangle mouseBox = new Rectangle();
        /// <summary>
        /// Grid row under the mouse at MouseDown, or -1. dgFile_DragDrop removes this row and
        /// inserts it again at rowIndexTo.
        /// </summary>
        private int rowIndexFrom = -1;
        private int rowIndexTo = -1;

        // context menu
        private ContextMenu mnuGrid = new ContextMenu();
        /// <summary>
        /// Both context menus are built once by PreparaVideata. mnuImg acts on fileImgMenu and
        /// mnuGrid acts on the row in menuIndex, and each is set by the right click that opens its
        /// menu.
        /// </summary>
        private ContextMenu mnuImg = new ContextMenu();
        private int menuIndex = 0;
        /// <summary>
        /// Semicolon-separated text built by VisualizzaProprieta and passed to frmPopUpProp.
        /// </summary>
        private string proprieta = string.Empty;

        #endregion

        #region "Form procedure"

        public frmGdLite()
        {
            InitializeComponent();

        }

        /// <summary>
        /// The startup order matters. LeggiFileAGD sets codiceLite and the descriptions file name,
        /// which PreparaVideata and TestArchiviazione then use. The scanner is opened only after
        /// every update or exit decision has been made.
        /// </summary>
        private void frmGdLite_Load(object sender, EventArgs e)
        {
            // Shows the window and pumps messages so the form is painted before the slow checks
            // that follow.
            Show();
            Application.DoEvents();

            // definizione eventi upload ftp per progress bar
            ftpCl.uploadFileCompleted += new UtFtp.UploadFileCompletedDelegate(ftpCl_uploadFileCompleted);
            ftpCl.uploadFileProgress += new UtFtp.UploadFileProgressDelegate(ftpCl_uploadFileProgress);
            ftpCl.uploadFileStarted += new UtFtp.UploadFileStartedDelegate(ftpCl_uploadFileStarted);

            // Deletes every .Log file in the program folder before the log path is set, so each
            // run starts a fresh log. The previous run's log can only have reached the server
            // through Uscita.
            gestFile.CancellaFile(Application.StartupPath, "*.Log");

            UtLog.PathLog = Application.StartupPath;
            UtLog.FileLog = "GdLiteN";

            try
            {
                // If this folder cannot be created, Uscita ends the process, so the steps below
                // never run without it.
                cartellaElabora = Application.StartupPath + @"\FileDaElaborare";
                if (Directory.Exists(cartellaElabora) == false)
                {
                    Directory.CreateDirectory(cartellaElabora);
                    Messaggio("Creata cartella elaborazione", "M", 1);
                }
            }
            catch
            {
                Messaggio("Impossibile Creare cartella elaborazione", "E", 1);
                MessageBox.Show("Impossibile continuare: creazione cartella elaborazione", "Errore Cartella", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Uscita();
            }

            Cursor = Cursors.WaitCursor;
            Application.DoEvents();


            LeggiFileAGD();


            PreparaVideata();

            CreaPannello();


            Application.DoEvents();
            c1Ribbon.Update();
            this.Update();
            Application.DoEvents();

            Messaggio("Attendere controlli iniziali", "M", 1);
            Application.DoEvents();
            TestArchiviazione();
            Application.DoEvents();


            Cursor = Cursors.Default;
            Application.DoEvents();

            ResetBottoni(false);



            // Opens the default source (panel false). On failure cmdCapture stays disabled and the
            // user can try cmdPanel or cmdReset.
            NewScanner(false);



            Application.DoEvents();

            // Only a warning: loading finishes even without a PDF folder, and cmdElabora checks
            // the folder again.
            if ((ckMultiPdf.Checked) && (txtFilePdf.Text.Trim() == ""))
            {
                MessageBox.Show("Scegliere la Cratella per il File unico Pdf");
            }
        }

        /// <summary>
        /// Every close of the window goes through Uscita, which saves the settings, releases the
        /// scanner and ends the process.
        /// </summary>
        private void frmGdLite_FormClosing(object sender, FormClosingEventArgs e)
        {
            Uscita();
        }

        void ftpCl_uploadFileStarted(long totalBytes)
        {
            // Log only (level 2); the status bar is not changed.
            Messaggio("Start Upload", "M", 2);
        }

        void ftpCl_uploadFileProgress(long totalBytes, long sendBytes)
        {
        }

        /// <summary>
        /// Compares the byte count reported by the FTP client with fileLen. A mismatch sets fileLen
        /// to 0, which SpedisciFtp reads right after UploadFile as a failed transfer.
        /// </summary>
        void ftpCl_uploadFileCompleted(long totalBytes)
        {
            Messaggio("End Upload - Byte trasferiti=" + totalBytes.ToString(), "M", 2);
            if (totalBytes != fileLen)
            {
                fileLen = 0;
            }
        }

        /// <summary>
        /// Builds both context menus and copies the values kept in Program into the ribbon
        /// controls. It also finds the TIFF and JPEG encoders that the save code needs.
        /// </summary>
        private void PreparaVideata()
        {
            MakeMenuImg();
            MakeMenuGrid();

            imgApp.Image = null;

            // The user and machine names are read here.
            loginName = System.Environment.UserName;
            pcName = System.Environment.MachineName;


            txtDirImmagini.Text = Program.gDirImmagini;
            ckLocale.Checked = Program.gFileLocale;
            ckMultiPdf.Checked = Program.gFileUnicoPdf;
            ckPagina.Checked = Program.gPaginaPdf;

            // The "DDDE" code turns off both PDF options and replaces the description list with
            // two fixed entries. TestArchiviazione clears cbDescr again if it downloads a
            // descriptions file.
            if (codiceLite.ToUpper() == "DDDE")
            {
                ckMultiPdf.Checked = false;
                ckPagina.Checked = false;
                cbDescr.Items.Clear();
                cbDescr.Items.Add("Delega");
                cbDescr.Items.Add("Documento Identità");
            }
          



            txtDirDaFile.Text = Program.gDirDaFile;
            txtTitolo.Text = Program.gTitolo;
            txtAutore.Text = Program.gAutore;
            txtSoggetto.Text = Program.gSoggetto;
            txtFilePdf.Text = Program.gDirPdf;

            // Program.gServerFarm is "N" for local only, "S" for server only or "E" for both. Any
            // other value leaves lbTipo empty, and the status message is then empty too.
            if (Program.gServerFarm == "N")
            {
                lbTipo.Text = "Archiviazione in Locale";
            }
            if (Program.gServerFarm == "S")
            {
                lbTipo.Text = "Archiviazione in Server Farm";
            }
            if (Program.gServerFarm == "E")
            {
                lbTipo.Text = "Archiviazione Server Farm + Locale";
            }
            Messaggio(lbTipo.Text, "M", 1);



            // Goes through the installed encoders once. If several share a MIME type, the last one
            // listed is kept.
            foreach (var e in ImageCodecInfo.GetImageEncoders())
            {
                if (e.MimeType == "image/tiff")
                {
                    _tiffCodecInfo = e;
                }
                if (e.MimeType == "image/jpeg")
                {
                    _jpegCodecInfo = e;
                }
            }
        }

        /// <summary>
        /// Runs two checks chosen by mode. "N" and "E" look for the local archive program in the
        /// registry. "S" and "E" log in to the FTP server, offer a newer version and download the
        /// coded descriptions. Any exit decision here goes through Uscita, which ends the process.
        /// </summary>
        private void TestArchiviazione()
        {
            Version versioneOld;
            Version versioneNew;
            DialogResult rep = DialogResult.No;
            if (Program.gServerFarm == "N" || Program.gServerFarm == "E")
            {
                // Looks for the local program under App Paths in HKLM. The using block disposes
                // key, but the variable still holds the reference, so the null test below still
                // tells whether the subkey exists.
                using (key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\GDLite"))
                {
                    pathGdAt = "";
                    if (key != null)
                    {
                        pathGdAt = Convert.ToString(key.GetValue("Path"));
                    }
                }

                // In mode "N" a missing local program ends the run. In "E" the user may continue
                // with the server only, which sets StatoLocale to false.
                if (pathGdAt == null || pathGdAt.Trim() == "" || key == null)
                {
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    Messaggio("Errore accesso a Gest.Documentale Locale", "E", 2);
                    if (Program.gServerFarm == "N")
                    {
                        MessageBox.Show("Impossibile continuare: accesso a Gest.Documentale", "Errore GdHAt", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Uscita();
                    }
                    else
                    {
                        rep = MessageBox.Show("Errore accesso a Gest.Documentale Locale " + Environment.NewLine + "Si desidera continuare per l'archiviazione in Server Farm?", "Conferma Dati", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                        if (rep == DialogResult.No)
                        {
                            Uscita();
                        }
                        else
                        {
                            Messaggio("Continuare per Server Farm", "M", 2);
                            StatoLocale = false;
                            this.Update();
                            Application.DoEvents();
                            Application.DoEvents();
                        }
                    }
                }
            }

            if (Program.gServerFarm == "S" || Program.gServerFarm == "E")
            {
                ftpCl._AddEventDownFile = false;
                // A failed login ends the program in both "S" and "E", before any update or
                // description is fetched.
                if (LoginFtp() == false)
                {
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    Messaggio("Errore Connessione Server", "E", 1);
                    MessageBox.Show("Impossibile continuare", "Errore Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Uscita();
                    return;
                }

                // The FENVOBEX client uses its own server, credentials and root folder "AD" (see
                // LoginFtp). Others start in "GdLiteN" and change into their client folder, so the
                // update file is read from Prg under that folder.
                if (Program.gCliente != "FENVOBEX")
                {
                    ftpCl.ChangeDir(Program.gCliente);
                }
                ftpCl.ChangeDir("Prg");

                Messaggio("Controllo nuove Versioni in Corso....", "M", 1);
                Application.DoEvents();
                // The update descriptor is downloaded to the program folder, read as section
                // GdLite, and deleted again after the version check.
                if (ftpCl.FileExist(Program.gNomeFileAgg))
                {
                    //Cancella File Locale
                    if (File.Exists(Application.StartupPath + "\\" + Program.gNomeFileAgg))
                    {
                        File.Delete(Application.StartupPath + "\\" + Program.gNomeFileAgg);
                    }
                    Application.DoEvents();
                    ftpCl.Download(Program.gNomeFileAgg, Application.StartupPath + "\\", Program.gNomeFileAgg, true);
                    fileIni.FileIni(Application.StartupPath + "\\" + Program.gNomeFileAgg);
                    VerNew = fileIni.Read("Versione", "GdLite");
                    VerMsg = fileIni.Read("Testo", "GdLite");
                    VerObbligatoria = fileIni.Read("Obbligo", "Gdlite");
                    VerLog = fileIni.Read("Log", "Gdlite").ToUpper();
                    VerSoloExe = fileIni.Read("SoloExe", "GdLite").ToUpper();

                    versioneNew = new Version(VerNew);
                    versioneOld = new Version(Application.ProductVersion);
                    if (versioneNew > versioneOld)
                    {
                        Cursor = Cursors.Default;
                        Application.DoEvents();
                        if (VerObbligatoria.ToUpper() == "VERO")
                        {
                            Messaggio("Non è possibilie continuare: aggiormane il programma", "E", 1);
                            rep = MessageBox.Show("E' disponibile una nuova versione" + Environment.NewLine + "Aggiornamento Obbligatorio" + Environment.NewLine + Environment.NewLine + "Impossibile continuare. Aggiornare ora il Programma?", "Aggiornamento", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                            if (rep == DialogResult.No)
                            {
                                Uscita();
                            }
                            else
                            {
                                AggiornaProgramma(VerNew);
                            }
                        }
                        else
                        {
                            Messaggio("E' disponibile una nuova versione", "M", 1);
                            rep = MessageBox.Show("E' disponibile una nuova versione" + Environment.NewLine + "Aggiornamento Facoltativo" + Environment.NewLine + Environment.NewLine + "Si desidera aggiornare ora il Programma" + Environment.NewLine + VerMsg, "Aggiornamento", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                            if (rep == DialogResult.Yes)
                            {
                                AggiornaProgramma(VerNew);
                            }
                        }
                    }
                    else
                    {
                        Messaggio("Programma Aggiornato all'ultima Versione", "M", 1);
                    }
                    if (File.Exists(Application.StartupPath + "\\" + Program.gNomeFileAgg))
                    {
                        File.Delete(Application.StartupPath + "\\" + Program.gNomeFileAgg);
                    }
                    Application.DoEvents();
                }

                Messaggio("Aggiornamento Descrizioni Codificate....", "M", 1);
                Application.DoEvents();
                // Fixed pause made of repeated message pumps before the second download (see
                // Aspetta).
                Aspetta();

                // Each line of the downloaded file becomes one entry of descrCod and one of
                // cbDescr. The combo's previous items, the designer's empty entry or the DDDE
                // pair, are cleared first, so an empty file leaves the combo empty. A read error
                // only makes the list unavailable.
                if (ftpCl.FileExist(Program.gNomeFileCodificate))
                {
                    //Cancella File Locale
                    if (File.Exists(Application.StartupPath + "\\" + Program.gNomeFileCodificate))
                    {
                        File.Delete(Application.StartupPath + "\\" + Program.gNomeFileCodificate);
                    }
                    Application.DoEvents();
                    try
                    {
                        ftpCl.Download(Program.gNomeFileCodificate, Application.StartupPath + "\\", Program.gNomeFileCodificate, true);
                        StreamReader streamR = new StreamReader(Application.StartupPath + "\\" + Program.gNomeFileCodificate);
                        string recordDescr;
                        cbDescr.Items.Clear();
                        while ((recordDescr = streamR.ReadLine()) != null)
                        {
                            descrCod.Add(recordDescr);
                            cbDescr.Items.Add(recordDescr);
                        }
                        streamR.Close();
                        Messaggio("Num. Descrizioni Codificate (" + descrCod.Count.ToString() + ")", "M", 1);
                        Application.DoEvents();
                    }
                    catch
                    {
                        Cursor = Cursors.Default;
                        Application.DoEvents();
                        Messaggio("Errore caricamento Descrizioni Codificate", "E", 1);
                        MessageBox.Show("Errore caricamento Descrizioni Codificate" + Environment.NewLine + "Non saranno disponibili le Descrizioni Codificate " + Environment.NewLine + VerMsg, "Aggiornamento", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                // Ends this session. SpedisciFtp logs in again for every later upload.
                LogoutFtp();

            }
        }

        /// <summary>
        /// Reads the guide file named by Program.gFileAGD and takes fields 2, 4, 6, 18 and 22 of
        /// record 0. Any failure lands in a branch that calls Uscita, including a field 2 shorter
        /// than four characters, which makes Substring throw.
        /// </summary>
        private void LeggiFileAGD()
        {
            try
            {
                FileGdLite.nomeIn = Program.gFileAGD;

                if (FileGdLite.LeggiFile())
                {
                    // Only record 0 drives this session; the rest of the list is kept but not
                    // read.
                    recordGdList = FileGdLite.recordGdLiteIN;
                    recordGd = recordGdList[0];
                    codiceLite = FileGdLite.LeggiCampo(0, 2).Substring(0, 4);
                    codFiscPdf = FileGdLite.LeggiCampo(0, 4);
                    cognomePdf = FileGdLite.LeggiCampo(0, 6);
                    chiaveGd = FileGdLite.LeggiCampo(0, 18);
                    loginGd = FileGdLite.LeggiCampo(0, 22).Trim();

                    // File Txt con Descrizioni Codificate
                    Program.gNomeFileCodificate = Program.gNomeFileCodificate.Replace("XXXX", codiceLite);

                    this.Text = this.Text + "(" + Application.ProductVersion + ") - Documenti di: " + codFiscPdf + " - " + cognomePdf;
                }
                else
                {
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    Messaggio("Errore caricamento File Guida", "E", 1);
                    MessageBox.Show("Errore caricamento File Guida" + Environment.NewLine + "Non è possibile continuare ", "File Guida", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Uscita();
                }
            }
            catch
            {
                Cursor = Cursors.Default;
                Application.DoEvents();
                Messaggio("Errore caricamento File Guida", "E", 1);
                MessageBox.Show("Errore caricamento File Guida" + Environment.NewLine + "Non è possibile continuare ", "File Guida", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Uscita();
            }
        }

        /// <summary>
        /// Places the thumbnail strip at the left edge, top-aligned with pnImg, 220 pixels wide and
        /// 240 pixels shorter than the form. It is added to the form's controls after the
        /// designer's own controls.
        /// </summary>
        private void CreaPannello()
        {
            //panelImages
            panelImages.Left = 2;
            panelImages.Top = pnImg.Top;
            panelImages.Height = this.Height - 240;
            panelImages.Width = 220;
            panelImages.BackColor = Color.White;
            panelImages.AutoScroll = true;
            panelImages.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(panelImages);
            panelImages.Show();
            Application.DoEvents();

        }

        #endregion

        #region "Gestione funzioni scanner e immagini"

        /// <summary>
        /// Shows the update dialog modally with the new version number; control returns here once
        /// the dialog is closed.
        /// </summary>
        private void AggiornaProgramma(string versioneNew)
        {
            Cursor = Cursors.Default;
            var frmAggBox = new frmAggBox();
            frmAggBox._Versione = versioneNew;
            frmAggBox.ShowDialog();
            Application.DoEvents();
        }

        /// <summary>
        /// Gets the window handle, builds a new session with SetupScanner and opens a source with
        /// OpenScanner. If SetupScanner fails, the buttons are left unchanged. After a successful
        /// open, only cmdCapture is enabled, because adding a page needs an existing session
        /// folder.
        /// </summary>
        private void NewScanner(bool panel)
        {
            hWnd = this.Handle;
            if (hWnd != IntPtr.Zero)
            {
                Messaggio("Attendere inizializzazione Scanner", "M", 1);
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
                if (SetupScanner()) //inizializza a vuoto la TW_SESSION
                {
                    _scannerPanel = panel;
                    if (OpenScanner())
                    {
                        //carica la sorgente di default o dal pannello
                        Messaggio("Creata Sessione Scanner", "M", 1);
                        cmdCapture.Enabled = true;
                        cmdNewImg.Enabled = false;
                    }
                    else
                    {
                        Messaggio("Sessione Scanner non Creata", "E", 1);
                        cmdCapture.Enabled = false;
                        cmdNewImg.Enabled = false;
                    }
                }

            }
            else
            {
                MessageBox.Show("Errore interno Sistema", "Errore Handle Sistema");
                Messaggio("Errore interno Sistema: Scanner", "E", 2);
                cmdCapture.Enabled = false;
                cmdNewImg.Enabled = false;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Creates the application identity and a new TW_Session. Any earlier session is detached
        /// first, so events and window messages reach only the new session. It returns false only
        /// on a TWAIN exception; other exceptions reach the caller.
        /// </summary>
        private bool SetupScanner()
        {
            var r = false;
            try
            {
                //config del gestore di log
                TW_Log.PathLog = Application.StartupPath;
                TW_Log.FileLog = "";
                TW_Log.LogFiller = new string('-', 30);


                //definisce l'appId
                appId = TWIdentity.Create(
                           Garnetia.Twain.Enum.DataGroups.Image, //data group
                             new Version(1, 0),                // version no
                           "Demo Software", 		                      //eventuale Manufacturer
                           "730Net",                                   //product Family
                             "730GD",   //product Name
                           "Gest.Doc.Lite");

                //la sessione precedente (Pannello o Default) non riceve più messaggi ed eventi
                if (_scannerSession != null)
                {
                    Application.RemoveMessageFilter(_scannerSession);
                    _scannerSession.DataTransferred -= ScannerTransferred;
                    _scannerSession.TransferReady -= ScannerTransferReady;
                    _scannerSession.SourceDisabled -= ScannerSourceDisabled;
                }

                //creazione sessione
                _scannerSession = new TW_Session(appId);

                #region event

                _scannerSession.DataTransferred += ScannerTransferred;
                _scannerSession.TransferReady += ScannerTransferReady;
                _scannerSession.SourceDisabled += ScannerSourceDisabled;
                #endregion

                r = true;

                // State right after the session is created, before OpenManager has run.
                _scannerState = _scannerSession.State;

                // Aggiunto messaggi da Scanner
                Application.AddMessageFilter(_scannerSession);

            }
            catch (TW_ExceptionBase ex)
            {
                // appId is cleared and false is returned; NewScanner then leaves the buttons as
                // they were.
                appId = null;
                MessageBox.Show("Errore: " + ex.Message, "Errore Driver/Device Scanner");
                Messaggio("ErroreDriver/Device Scanner: " + ex.Message, "M", 2);
                r = false;
            }
            return r;
        }

        /// <summary>
        /// Wraps InitializeScanner and adds an error message. The message asks the user to try the
        /// selection dialog only when the default source was the one that failed.
        /// </summary>
        private bool OpenScanner()
        {
            if (InitializeScanner() == false)
            {
                Messaggio("Errore Scanner", "E", 1);
                if (_scannerPanel)
                {
                    MessageBox.Show("Errore: impossibile attivare lo Scanner scelto da Pannello", "Errore Driver/Device Scanner");
                }
                else
                {
                    MessageBox.Show("Errore: impossibile attivare lo Scanner di Default" + Environment.NewLine + "Provare ad aprire il pannello di scelta Scanner", "Errore Driver/Device Scanner");
                }
                return false;
            }
            return true;


        }

        /// <summary>
        /// Clears the scanner controls, closes whatever is open, then opens the source manager and
        /// a source. With the source in state 4 it reads the capabilities into the ribbon. It
        /// returns false on any non-success code and on TW_ExceptionState.
        /// </summary>
        private bool InitializeScanner()
        {
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();

            // Clearing the combos inside the _loadingCaps window keeps their change handlers from
            // writing to the device.
            _loadingCaps = true;
            comboScan.Items.Clear();
            comboDpi.Items.Clear();
            ckADF.Checked = false;
            ckDuplex.Checked = false;

            lbScannerName.Text = "";
            _loadingCaps = false;

            // Closes the current source and manager first, so OpenManager below starts again from
            // state 2 or lower on the same session.
            CloseScanner();

            try
            {
                TWIdentity id;

                //open the Scanner Manager
                var hWin = new HandleRef(this, this.Handle);
                rc = _scannerSession.OpenManager(hWin);

                //open the data source
                if (rc == (ReturnCode.Success))
                {
                    // Default source, or the selection dialog when _scannerPanel is set. A
                    // cancelled dialog returns a non-success code and ends here with cmdCapture
                    // disabled.
                    if (_scannerPanel == false)
                    {
                        rc = _scannerSession.DGControl.Identity.GetDefault(out id);
                    }
                    else
                    {
                        rc = _scannerSession.DGControl.Identity.UserSelect(out id);
                    }

                    if (rc == (ReturnCode.Success))
                    {
                        rc = _scannerSession.OpenSource(id);
                        _scannerState = _scannerSession.State;
                        if (rc == (ReturnCode.Success))
                        {
                            //States 3-7 are valid for capability negotiations
                            lbScannerName.Text =
                                id.Manufacturer + " - " + id.ProductName;
                            // With the source open, the DPI, pixel type, feeder, duplex, transfer
                            // and compression settings are read into the controls.
                            LoadSourceCaps();
                            return true;
                        }
                        cmdCapture.Enabled = false;
                        return false;

                    }
                    cmdCapture.Enabled = false;
                    return false;
                }

                // A failed OpenManager returns false without changing cmdCapture.
                return false;

            }
            catch (TW_ExceptionState ex)
            {
                MessageBox.Show("Errore Garnetia.Twain: " + ex.Message, "Errore Scanner");
                Messaggio("Errore Garnetia.Twain: " + ex.Message, "E", 2);
                return false;
            }
        }

        /// <summary>
        /// Does nothing when there is no session or the session is in state 2 or lower. The session
        /// object itself is kept, so it can be opened again.
        /// </summary>
        private void CloseScanner()
        {
            if (_scannerSession != null)
            {
                if (_scannerSession.State > 2)
                {
                    // Closes in reverse order of opening: the source (state above 3) before the
                    // manager (state above 2), also left open when no source was chosen.
                    if (_scannerSession.State > 3)
                    {
                        rc = _scannerSession.CloseSource();
                    }
                    if (_scannerSession.State > 2)
                    {
                        rc = _scannerSession.CloseManager();
                    }
                    _scannerState = _scannerSession.State;
                }
            }

        }

        /// <summary>
        /// Starts an acquisition on the open source. Saving happens later in the transfer events,
        /// and ScannerSourceDisabled runs when the source hands control back.
        /// </summary>
        private void CaptureImage()
        {
            try
            {
                // Acquisition needs state 4, a source that is open but not enabled. After
                // EnableSource the state is higher until the source is disabled, so a second start
                // in that time is refused and the state number is shown.
                if (_scannerSession.State == 4)
                {
                    var hWin = new HandleRef(this, this.Handle);

                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    // With the ADF box ticked, the feeder is switched on just before the source is
                    // enabled.
                    if (ckADF.Checked)
                    {
                        // per Imposters Twain
                        _scannerSession.CapSetFeeder(true);
                    }
                    // Sources that report CapUIControllable run without their own dialog; the
                    // others are enabled with their user interface shown. On success both capture
                    // buttons stay disabled until ScannerSourceDisabled and LoadImgInPanel enable
                    // cmdNewImg and cmdAnnulla again.
                    if (_scannerSession.SupportedCaps.Contains(CapabilityId.CapUIControllable)) //se non è Imposters Twain
                    {
                        rc = _scannerSession.EnableSource(SourceEnableMode.NoUI, false, hWin);
                        if (rc == (ReturnCode.Success))
                        {
                            _scannerExecution = true;
                            cmdNewImg.Enabled = false;
                            cmdCapture.Enabled = false;
                        }
                        else
                        {
                            _scannerExecution = false;
                        }

                    }
                    else
                    {
                        rc = _scannerSession.EnableSource(SourceEnableMode.ShowUI, false, hWin);
                        if (rc == (ReturnCode.Success))
                        {
                            _scannerExecution = true;
                            cmdNewImg.Enabled = false;
                            cmdCapture.Enabled = false;
                        }
                        else
                        {
                            _scannerExecution = false;
                        }

                    }
                }
                else
                {
                    MessageBox.Show("Errore: scanner non pronto all'acquisizione. Stato=" + _scannerSession.State.ToString(), "Errore Scanner");
                    Messaggio("Errore: scanner non pronto all'acquisizione. Stato=" + _scannerSession.State.ToString(), "E", 2);
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // Any other exception only shows a message. The buttons and the cursor are left as
                // they were.
                MessageBox.Show("Errore: scanner non pronto all'acquisizione." + ex.Message, "Errore Scanner");
            }
        }

        #endregion

        #region "Gestione Eventi procedure"

        /// <summary>
        /// Selezione file tramite Explorer
        /// </summary>
        private void ffImmagini_FileOk(object sender, CancelEventArgs e)
        {
            // Each chosen file becomes a grid row unless it is already listed or its name starts
            // with "MP_". txtDirDaFile ends up holding the folder of the last file.
            foreach (string NomeFile in ffImmagini.FileNames)
            {
                txtDirDaFile.Text = Path.GetDirectoryName(NomeFile);
                CaricaGrigliaFile(NomeFile);
            }
            // Adds the PDF row once, after all files are in, when single-PDF mode is on and row 0
            // is not already the yellow row.
            if ((dgFile.Rows[0].DefaultCellStyle.BackColor != Color.Yellow) && ckMultiPdf.Checked == true)
            {
                CreaRigaPdf("Insert", "N");
            }
            Program.gDirDaFile = txtDirDaFile.Text;
        }

        /// <summary>
        /// Turns cmdAnnulla and cmdNewImg on or off together. cmdCapture is handled separately.
        /// </summary>
        private void ResetBottoni(bool attiva)
        {
            cmdAnnulla.Enabled = attiva;
            cmdNewImg.Enabled = attiva;
        }

        /// <summary>
        /// Turned off for the length of cmdElabora. The scanner session's message filter is removed
        /// so scanner messages are not handled during the run, and it is added back when the
        /// buttons are turned on again.
        /// </summary>
        private void AbilitaBottoni(bool stato)
        {
            cmdElabora.Enabled = stato;
            cmdElimina.Enabled = stato;
            cmdSeleziona.Enabled = stato;
            if (stato == false)
            {
                Application.RemoveMessageFilter(_scannerSession);
                this.Cursor = Cursors.WaitCursor;
            }
            else
            {
                Application.AddMessageFilter(_scannerSession);
                this.Cursor = Cursors.Default;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Clears the preview, disposes the thumbnails and restarts page numbering. Files on disk
        /// are not touched.
        /// </summary>
        private void ResetImg()
        {
            progFile = 1;
            imgApp.Image = null;
            foreach (Control c in panelImages.Controls.Cast<Control>().ToArray()) c.Dispose(); //miniature rilasciate
            panelImages.Controls.Clear();
            nomiFile.Clear();
            // Index 0 is a placeholder. ScannerTransferReady adds a name and then increments
            // progFile, so nomiFile[progFile - 1] in ScannerTransferred points at that same name.
            // Example: progFile 1, the name goes to index 1, progFile becomes 2, and the save uses
            // nomiFile[1].
            nomiFile.Add("GDL");
        }

        /// <summary>
        /// Rebuilds the thumbnail strip from the current session folder. The scanner message filter
        /// is off during the rebuild and back on at the end. It also enables cmdNewImg and sets
        /// progFile to 0.
        /// </summary>
        void LoadImgInPanel()
        {
            Application.RemoveMessageFilter(_scannerSession);
            imgApp.Image = null;
            Cursor.Current = Cursors.WaitCursor;
            Messaggio("Attendere caricamento immagini scannerizzate", "M", 1);
            Messaggio("Cartella Immagini: " + Program.gDirImmagini + "\\S" + captureSession.ToString("0000"), "M", 2);
            Application.DoEvents();



            // Example: gDirImmagini "D:\Scan" and session 7 give "D:\Scan\S0007". A missing folder
            // leaves the strip empty.
            var dir = Program.gDirImmagini + "\\S" + captureSession.ToString("0000");
            foreach (Control c in panelImages.Controls.Cast<Control>().ToArray()) c.Dispose(); //miniature rilasciate
            panelImages.Controls.Clear();

            if (Directory.Exists(dir))
            {

                var nfil = Directory.GetFiles(dir);
                Array.Sort(nfil, StringComparer.OrdinalIgnoreCase); //in ordine di nome, come su Windows

                foreach (string s in nfil)
                {

                    ImageViewer image = new ImageViewer();
                    image.Dock = DockStyle.Bottom;
                    image.LoadImage(s, 256, 256); //Dim da griglia
                    // The thumbnail size follows the track bar through ImageSize, which is why
                    // imgSize_ValueChanged reloads the whole strip.
                    image.Width = ImageSize;
                    image.Height = ImageSize;
                    image.IsThumbnail = true;
                    image.MouseClick += imageViewer_MouseClick;
                    panelImages.Controls.Add(image);

                }
            }
            imgApp.Image = null; //alla fine torno visualizzando l'area vuota
            Cursor.Current = Cursors.WaitCursor;
            Messaggio("Pronto.......", "M", 0);
            cmdNewImg.Enabled = true;
            Application.DoEvents();
            // progFile is 0 after a reload; cmdNewImg sets it again from the page count before the
            // next capture.
            progFile = 0;

            Application.AddMessageFilter(_scannerSession);
        }

        /// <summary>
        /// Marks the clicked thumbnail as active and the previous one as inactive. The left button
        /// shows the image in the preview, and Shift with the left button also toggles the
        /// thumbnail's selection. The right button shows the image and opens mnuImg.
        /// </summary>
        void imageViewer_MouseClick(object sender, MouseEventArgs e)
        {

            if (thImage != null)
            {
                thImage.IsActive = false;
            }
            thImage = (ImageViewer)sender;
            thImage.IsActive = true;

            if (e.Button == MouseButtons.Left)
            {
                //"S" seleziono thumbnail immagine cliccata, immagine su pannello destro
                //shift lascio seelzione e imposto in Griglia il file scelto
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // The Coral colour marks a selected thumbnail. Toggling it adds or removes the
                    // matching grid row, so colour and grid stay in step.
                    if (thImage.BackColor == System.Drawing.Color.Coral)
                    {
                        thImage.BackColor = System.Drawing.Color.White;
                        RimuoveGrigliaFile(thImage.ImageLocation);
                    }
                    else
                    {
                        thImage.BackColor = System.Drawing.Color.Coral;
                        CaricaGrigliaFile(thImage.ImageLocation);
                        // Adds the PDF row after the first selection when single-PDF mode is on
                        // and it is not yet at index 0.
                        if ((dgFile.Rows[0].DefaultCellStyle.BackColor != Color.Yellow) && ckMultiPdf.Checked == true)
                        {
                            CreaRigaPdf("Insert", "N");
                        }
                    }
                }
                LoadImgInPicture(thImage.ImageLocation);

            }
            if (e.Button == MouseButtons.Right)
            {
                //proprieta
                LoadImgInPicture(thImage.ImageLocation);
                Application.DoEvents();
                // Keeps the file and click point for the mnuImg handlers, which run after this
                // method has returned.
                fileImgMenu = thImage.ImageLocation;
                coX = e.Location.X;
                coY = e.Location.Y;
                mnuImg.Show(thImage, e.Location);

            }
        }

        /// <summary>
        /// Keeps the single yellow PDF row. "Insert" adds it once, if the grid has rows and no
        /// row's file starts with "MP", then sorts. "Delete" removes it. forza "S" removes it
        /// unconditionally; otherwise it is removed only when it is the last row left.
        /// </summary>
        private void CreaRigaPdf(string operazione, string forza)
        {
            Int32 indice;
            if (operazione == "Insert")
            {
                indice = -1;
                if (dgFile.Rows.Count > 0)
                {
                    foreach (DataGridViewRow dr in dgFile.Rows)
                    {
                        // The PDF row is recognised by its file name prefix. CaricaGrigliaFile
                        // never lists names starting with "MP_", so selected images do not take
                        // this place.
                        if (dr.Cells["cFile"].Value.ToString().Substring(0, 2) == "MP")
                        {
                            indice = dr.Index;
                            break;
                        }
                    }
                    if (indice == -1)
                    {
                        if (nomeFileMP.Trim() == "")
                        {
                            // A name is made here only if none exists yet, for example
                            // "MP_GDL_638000000000000000.Pdf".
                            nomeFileMP = "MP_GDL_" + DateTime.Now.Ticks.ToString() + ".Pdf";
                        }
                        // Row values: cFarm "False", cSeq "0000", both descriptions empty, folder
                        // Program.gDirPdf, nomeFileMP, type ".Pdf".
                        string[] riga = new string[] { "False", "0000", "", "", Program.gDirPdf, nomeFileMP, ".Pdf" };
                        dgFile.Rows.Add(riga);
                        dgFile.Rows[dgFile.Rows.Count - 1].DefaultCellStyle.BackColor = Color.Yellow;
                    }
                    // cSeq holds text, and "0000" sorts before "0001", so the PDF row ends at
                    // index 0. cmdAssegna, cmdElabora and CreaFileGdLite(0, ...) rely on that
                    // position.
                    dgFile.Sort(dgFile.Columns["cSeq"], ListSortDirection.Ascending);
                }
            }
            else
            {
                indice = -1;
                if (dgFile.Rows.Count > 0)
                {
                    foreach (DataGridViewRow dr in dgFile.Rows)
                    {
                        if (dr.Cells["cFile"].Value.ToString().Substring(0, 2) == "MP")
                        {
                            indice = dr.Index;
                            break;
                        }
                    }
                    if (indice != -1)
                    {
                        if (forza == "S")
                        {
                            dgFile.Rows.RemoveAt(indice);
                        }
                        else
                        {
                            // Without forza, the row goes only when nothing else is listed.
                            // Example: cmdSeleziona removes all image rows, leaving just the PDF
                            // row, which this branch then removes.
                            if (dgFile.Rows.Count == 1)
                            {
                                dgFile.Rows.RemoveAt(indice);
                            }
                        }
                    }
                }

            }
        }
        #endregion
        #region "Events" handlers for actions on the form

        //Change the size of the images in the thumbnail panel
        //called when selection of the change trackbar is made :
        //the parameter is the trackbar itself
        private void imgSize_ValueChanged(object sender, EventArgs e)
        {
            // Reloads every thumbnail so the new ImageSize takes effect.
            LoadImgInPanel();
        }

        /// <summary>
        /// Shows a file in the preview and stores its path in imgApp.Tag, which cmdSalva uses to
        /// know where to write.
        /// </summary>
        private void LoadImgInPicture(string fileInPicture)
        {
            // The file is read into memory and the bitmap is built from a MemoryStream, so no
            // handle on the file stays open. cmdSalva writes back to the same path and EliminaFile
            // deletes it. The MemoryStream stays open as long as the bitmap: GDI+ reads it again
            // when the image is saved.
            var len = new FileInfo(fileInPicture).Length;
            var fsImg = new FileStream(fileInPicture, FileMode.Open, FileAccess.Read);
            var imByte = new byte[len];
            try
            {
                fsImg.Read(imByte, 0, (int)len);
            }
            finally
            {
                fsImg.Close();
                fsImg.Dispose();
            }
            var mSt = new MemoryStream();
            mSt.Write(imByte, 0, (int)len);
            imgApp.Image = new Bitmap(mSt);
            imgApp.Tag = fileInPicture;

        }

        /// <summary>
        /// Passes the PDF metadata, the page list, the output name and the person fields to
        /// GestionePdf, then builds the merged file. It returns true only when makePdfMultiPage
        /// succeeds; an empty grid shows a message and returns false.
        /// </summary>
        private bool CreaFilePdf()
        {
            Messaggio("Attendere creazione File Pdf", "M", 1);
            this.Cursor = Cursors.WaitCursor;
            Application.DoEvents();

            GestionePdf.titoloPdf = Program.gTitolo;
            GestionePdf.soggettoPdf = Program.gSoggetto;
            GestionePdf.autorePdf = Program.gAutore;
            GestionePdf.pathPdf = txtFilePdf.Text;
            fileMpPdf.Clear();
            if (dgFile.Rows.Count > 0)
            {
                // Non-yellow rows give the pages in grid order, which is the cSeq order after
                // sorting or dragging. The yellow row only supplies the coded and free
                // descriptions.
                foreach (DataGridViewRow dr in dgFile.Rows)
                {
                    if (dr.DefaultCellStyle.BackColor != Color.Yellow)
                    {
                        fileMpPdf.Add(dr.Cells["cCartella"].Value.ToString() + "\\" + dr.Cells["cFile"].Value.ToString());
                    }
                    else
                    {
                        GestionePdf.descrCod = dr.Cells["cCod"].Value.ToString();
                        GestionePdf.descrLibera = dr.Cells["cLibera"].Value.ToString();
                    }
                }
                GestionePdf.nomiFile = fileMpPdf;
                GestionePdf.nomePdf = Program.gDirPdf + "\\" + nomeFileMP;
                GestionePdf.codFisc = codFiscPdf;
                GestionePdf.cognome = cognomePdf;
                GestionePdf.versione = Application.ProductVersion;
                // ckPagina asks the builder for the summary first page.
                if (GestionePdf.makePdfMultiPage(ckPagina.Checked) == true)
                {
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    Messaggio("File Pdf Creato correttamente", "M", 1);
                    Messaggio("File Pdf: " + Program.gDirPdf + "\\" + nomeFileMP, "M", 2);
                    return true;
                }
                else
                {
                    Cursor = Cursors.Default;
                    Application.DoEvents();
                    Messaggio("Errore in Creazione File Pdf", "E", 1);
                    MessageBox.Show("Errore in Creazione File Pdf", "Errore", MessageBoxButtons.OK);
                    return false;
                }

            }
            else
            {
                Cursor = Cursors.Default;
                Application.DoEvents();
                Messaggio("Non ci sono file da elaborare per la creazione del file Pdf", "M", 1);
                MessageBox.Show("Non ci sono file da elaborare per la creazione del file Pdf", "Segnalazione", MessageBoxButtons.OK);
                return false;
            }
        }

        /// <summary>
        /// Turns one grid row into one output guide record. It starts from recordGd and edits
        /// fields 17 (file name), 23 ("N"), 16 (description), 20 ("A") and 18 (key). The record is
        /// appended to recordGdLiteOUT only if every edit succeeds.
        /// </summary>
        private bool CreaFileGdLite(int rigaG, string fileAgd)
        {
            Application.DoEvents();
            FileGdLite.recordOriginale = recordGd;
            bool ret = true;

            ret = FileGdLite.ModificaValore(17, fileAgd);
            ret &= FileGdLite.ModificaValore(23, "N"); // N = allegato non firmato

            //20121120: filter per descrizione codificata
            byte[] bytes = System.Text.Encoding.GetEncoding(1251).GetBytes(dgFile.Rows[rigaG].Cells["cCod"].Value.ToString().Trim());
            byte[] bytesL = System.Text.Encoding.GetEncoding(1251).GetBytes(dgFile.Rows[rigaG].Cells["cLibera"].Value.ToString().Trim());
            // With no coded description, field 16 is the free text alone; otherwise it is coded +
            // " " + free, for example "Delega" and "firmata" give "Delega firmata". Encoding to
            // code page 1251 and decoding as ASCII turns every non-ASCII character into '?'.
            if (dgFile.Rows[rigaG].Cells["cCod"].Value.ToString().Trim() == "")
            {
                ret &= FileGdLite.ModificaValore(16, System.Text.Encoding.ASCII.GetString(bytesL)); //utf7 utf8 non converte correttamente i caratteri
            }
            else
            {
                ret &= FileGdLite.ModificaValore(16, System.Text.Encoding.ASCII.GetString(bytes) + " " + System.Text.Encoding.ASCII.GetString(bytesL));
            }

            // fine 20121120

            ret &= FileGdLite.ModificaValore(20, "A"); // A = MP-Multipage - P = Principale - S = Suppostario - A = Allegati

            // per named attach
            string chiaveGdx = chiaveGd.Trim() + System.DateTime.Now.Ticks.ToString();
            // The key plus 18 tick digits may exceed 50 characters; only the last 50 are kept.
            // Example: a 40-character key gives 58 characters, so the first 8 are dropped and the
            // ticks survive whole.
            if (chiaveGdx.Length > 50)
            {
                chiaveGdx = chiaveGdx.Substring(chiaveGdx.Length - 50);
            }
            ret &= FileGdLite.ModificaValore(18, chiaveGdx);

            // The caller stops at the first false, so a failed record is never written.
            if (ret == true)
            {
                FileGdLite.recordGdLiteOUT.Add(FileGdLite.recordOriginale);
            }

            return ret;
        }

        /// <summary>
        /// Logs in with one of two sets of server settings and credentials. For the one client
        /// value tested here, the remote folder is then "AD". For every other client it is
        /// "GdLiteN", and the client's subfolder is created if missing. Any exception shows a
        /// message and returns false.
        /// </summary>
        private bool LoginFtp()
        {
            try
            {
                // FTP logging is off, and _ProcName names the log the client creates.
                ftpCl._LogFtp = false;
                ftpCl._ProcName = "GdLiteN"; //nome log creato da programma
                if (Program.gCliente == "FENVOBEX")
                {
                    ftpCl._Server = Properties.Settings.Default.ServerFtpFenvobex;
                    ftpCl._Username = Program.gLoginFenvobex;
                    ftpCl._Password = Program.gftpPwdFenvobex;
                    ftpCl.Login();
                    ftpCl.ChangeDir("AD");
                }
                else
                {
                    ftpCl._Server = Properties.Settings.Default.ServerFtpGarnetia;
                    ftpCl._Username = Program.gLoginGarnetia;
                    ftpCl._Password = Program.gftpPwdGarnetia;
                    ftpCl.Login();
                    ftpCl.ChangeDir("GdLiteN");
                    if (ftpCl.DirExist(Program.gCliente) == false)
                    {
                        ftpCl.MakeDir(Program.gCliente);
                    }
                }
                Messaggio("Login a Server Ftp", "M", 2);
                return true;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show(ex.Message.ToString(), "Errore Ftp", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Closes the connection; errors are shown and reported as false.
        /// </summary>
        private bool LogoutFtp()
        {
            try
            {
                ftpCl.Close();
                Messaggio("Logout da Server Ftp", "M", 2);
                return true;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show(ex.Message.ToString(), "Errore Ftp", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Uploads one file in its own login session and logs out on every path. It returns false
        /// on login failure, on a size mismatch or an empty file, and on any exception.
        /// </summary>
        private bool SpedisciFtp(string fileDaSpedire)
        {
            ftpCl._AddEventUpFile = true;

            if (LoginFtp() == false)
            {
                Cursor = Cursors.Default;
                Application.DoEvents();
                Messaggio("Errore Login Server", "E", 1);
                MessageBox.Show("Errore Login Server", "Errore Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            Cursor = Cursors.WaitCursor;
            Messaggio("Trasferimento File in Gestione Documentale", "M", 1);
            Application.DoEvents();
            try
            {
                if (Program.gCliente == "FENVOBEX")
                {
                    // FENVOBEX uses an absolute path; other clients use a path relative to the
                    // "GdLiteN" folder entered by LoginFtp.
                    ftpCl.ChangeDir("/AD/GdLiteN");
                }
                else
                {
                    ftpCl.ChangeDir(Program.gCliente);
                }

                fiLocale = new FileInfo(fileDaSpedire);
                fileLen = fiLocale.Length;

                ftpCl.UploadFile(Path.GetDirectoryName(fileDaSpedire), Path.GetFileName(fileDaSpedire), "", true, true);

                // fileLen is 0 either when the local file is empty or when the completed handler
                // saw a different byte count.
                if (fileLen == 0)
                {
                    Messaggio("Il File:" + Path.GetFileName(fileDaSpedire) + " ha dimensioni errate", "E", 2);
                    LogoutFtp();
                    return false;
                }

                // Only guide files start with "AGD_". The rename uses the name without extension
                // plus ".Tmp", which matches the nomeOut that cmdElabora builds. A file name
                // shorter than four characters makes Substring throw, which the catch below
                // reports as a failed send.
                if (Path.GetFileName(fileDaSpedire).Substring(0, 4) == "AGD_")
                {
                    //rename del file con estensione .Dat
                    string nomeTmp = Path.GetFileNameWithoutExtension(fileDaSpedire);
                    ftpCl.RenameFile(nomeTmp + ".Tmp", nomeTmp + ".Dat", true);
                    Messaggio("Rename file: " + Path.GetFileName(fileDaSpedire) + " in .Dat", "M", 2);
                }

            }
            catch
            {
                Cursor = Cursors.Default;
                Application.DoEvents();
                Messaggio("Errore Server in Spedizione", "E", 1);
                MessageBox.Show("Errore Server in Spedizione", "Errore Server", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogoutFtp();
                return false;
            }
            Cursor = Cursors.Default;
            Application.DoEvents();

            LogoutFtp();

            return true;
        }

        /// <summary>
        /// Starts the local archive program with the guide file path and returns true as soon as it
        /// starts. It does not wait for the program to finish, and any start error shows a message
        /// and returns false.
        /// </summary>
        private bool LancioGdHAt(string fileAgd)
        {
            try
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.FileName = pathGdAt + "GdHAt.exe";
                // Arguments: the guide file path in quotes, a space, then gSep[0] before each of the three
                // gParametri values and before the fixed word "BTCH".
                processInfo.Arguments = "\"" + fileAgd + "\" " + Program.gSep[0] + Program.gParametri[0] + Program.gSep[0] + Program.gParametri[1] + Program.gSep[0] +
                                         Program.gParametri[2] + Program.gSep[0] + "BTCH";
                Messaggio("Lancio programma Gest.Documentale", "M", 1);
                Messaggio("Parametri:" + processInfo.Arguments, "M", 2);
                // Process.Start returns right away; whether the archiving itself succeeds is not
                // checked here.
                Process.Start(processInfo);
                Application.DoEvents();
                return true;
            }
            catch
            {
                MessageBox.Show("Errore in lancio di Gest. Documentale.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
        }
        #endregion

        #region "Routines usate"


        /// <summary>
        /// Level 0 writes only the status bar, 1 writes the status bar and the log, 2 writes the
        /// log only. Type "E" shows the text in red and every other type in black.
        /// </summary>
        void Messaggio(string msg, string tipo, int log = 0)
        {
            if (log != 2)
            {
                lbStato.Text = msg;
                if (tipo == "E")
                {
                    lbStato.ForeColor = Color.Red;
                }
                else
                {
                    lbStato.ForeColor = Color.Black;
                }
            }
            if (log == 1 || log == 2)
            {
                UtLog.WriteLog(msg);
            }
            Application.DoEvents();

        }

        /// <summary>
        /// Pumps messages 1,234,568 times as a pause, so how long it lasts depends on the machine.
        /// </summary>
        void Aspetta()
        {
            long a = 0;
            for (a = 0; a <= 1234567; a++)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Saves every setting kept in Program, releases the scanner, uploads the day's log when
        /// the descriptor asked for it, and ends the process. Callers never run code after it.
        /// </summary>
        void Uscita()
        {
            Properties.Settings.Default.DirImmagini = Program.gDirImmagini;
            Properties.Settings.Default.DirDaFile = Program.gDirDaFile;
            Properties.Settings.Default.DirPdf = Program.gDirPdf;
            Properties.Settings.Default.FileLocale = Program.gFileLocale;
            Properties.Settings.Default.FileUnicoPdf = Program.gFileUnicoPdf;
            Properties.Settings.Default.PaginaPdf = Program.gPaginaPdf;
            Properties.Settings.Default.Titolo = Program.gTitolo;
            Properties.Settings.Default.Soggetto = Program.gSoggetto;
            Properties.Settings.Default.Autore = Program.gAutore;
            Properties.Settings.Default.Save();
            // Scanner release errors are swallowed so the exit always goes on.
            try
            {
                CloseScanner();
                Application.RemoveMessageFilter(_scannerSession);
                _scannerSession = null;
                appId = null;
                Application.DoEvents();
                CloseScanner();
            }
            catch
            {
            }
            Messaggio("Uscita", "M", 2);
            // The log is sent only when VerLog is "VERO", today's log file exists and a cmdElabora
            // run has completed. It is uploaded under the name "AGD_<login>_<ticks>.Log", which
            // ties it to that run's files.
            if (VerLog == "VERO")
            {
                ftpCl._AddEventUpFile = false;
                LoginFtp();
                if (File.Exists(Application.StartupPath + "\\GdLiteN" + System.DateTime.Now.ToString("yyyyMMdd") + ".Log") && nomeFileTicksLog.Trim() != "")
                {
                    try
                    {
                        ftpCl.ChangeDir(Program.gCliente);
                        ftpCl.UploadFile(Application.StartupPath, "GdLiteN" + System.DateTime.Now.ToString("yyyyMMdd") + ".Log", "AGD_" + loginGd + "_" + nomeFileTicksLog + ".Log", true, false);
                    }
                    catch
                    {
                    }
                }
                LogoutFtp();
            }
            // Application.Exit chiude il form: senza il gestore la chiusura non rientra in Uscita
            FormClosing -= frmGdLite_FormClosing;
            // Environment.Exit ends the process even if Application.Exit returns, so the form is
            // never left open.
            Application.Exit();
            Environment.Exit(0);
        }

        /// <summary>
        /// The three PDF metadata fields reach Program only when they lose focus; CreaFilePdf reads
        /// them from Program.
        /// </summary>
        private void txtTitolo_LostFocus(object sender, EventArgs e)
        {
            Program.gTitolo = txtTitolo.Text;
        }

        private void txtSoggetto_LostFocus(object sender, EventArgs e)
        {
            Program.gSoggetto = txtSoggetto.Text;
        }

        private void txtAutore_LostFocus(object sender, EventArgs e)
        {
            Program.gAutore = txtAutore.Text;
        }

        #endregion

        #region "DataTransfert Event Handlers"
        /// <summary>
        /// Handles the "SourceDisabled" event triggered by a TW_Session instance
        /// </summary>
        private void ScannerSourceDisabled(object sender, EventArgs e)
        {
            // Runs when the source hands control back after scanning. It rebuilds the thumbnails
            // from the session folder and enables adding a page or cancelling the session.
            LoadImgInPanel();
            ResetBottoni(true);
        }

        /// <summary>
        /// Handles the "TransferReady" event triggered by a TW_Session instance
        /// </summary>
        private void ScannerTransferReady(object sender, TW_EventTransferReady e)
        {
            try
            {
                // Reads the pending image's info. Black-and-white images are saved as TIFF so
                // CCITT Group 4 compression, which is for bilevel images, can be used; every other
                // pixel type goes to JPEG.
                var info = new TWImageInfo();
                rc = _scannerSession.DGImage.ImageInfo.Get(ref info);
                if (info.PixelType == PixelType.BW)
                {
                    formatFile = ".Tiff";
                }
                else
                {
                    formatFile = ".Jpeg";
                }

                // Example: session 3 and progFile 2 give
                // "<gDirImmagini>\S0003\GDL_S0003_0002_<ticks>.Jpeg". The ticks keep names unique
                // even if the counter repeats.
                string dirSessione = Program.gDirImmagini + "\\S" + captureSession.ToString("0000");
                nomiFile.Add(Path.Combine(dirSessione, "GDL_" + "S" +
                                                            captureSession.ToString("0000") +
                                                            "_" +
                                                            progFile.ToString("0000") +
                                                            "_" +
                                                            System.DateTime.Now.Ticks.ToString() + formatFile));
                Application.DoEvents();
                progFile++;
            }
            catch (TW_ExceptionBase ex) //qui cattura le eccezioni di Twain, visualizzate in un MessageBox
            {
                // On a TWAIN error no name is added and progFile is not advanced.
                MessageBox.Show(ex.Message, "Errore in Acquisizione");
            }

        }

        /// <summary>
        /// Gets the scanned page, either from a native image handle or from a file the source
        /// wrote. It shows the page in the preview and then saves it to the name
        /// ScannerTransferReady added.
        /// </summary>
        private void ScannerTransferred(object sender, TW_EventTransferred e)
        {
            // The previous page is disposed before the new one replaces it.
            if (imgApp.Image != null)
            {
                imgApp.Image.Dispose();
                imgApp.Image = null;
            }
            if (e.Data != IntPtr.Zero)
            {
                Bitmap bmp = e.Data.GetDrawingBitmap();
                if (bmp != null)
                {
                    imgApp.Image = bmp;
                }
                Application.DoEvents();
            }
            else if (!string.IsNullOrEmpty(e.FilePath))
            {

                Bitmap bmp = new Bitmap(e.FilePath);
                imgApp.Image = bmp;

            }

            Application.DoEvents();
            try
            {
                var img = imgApp.Image;
                if (img != null)
                {
                    // TIFF pages use CCITT Group 4 compression.
                    if (formatFile == ".Tiff")
                    {
                        EncoderParameters encoderParams = new EncoderParameters(1);
                        encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                        using (var fsImg = File.Create(nomiFile[progFile - 1])) { imgApp.Image.Save(fsImg, _tiffCodecInfo, encoderParams); gestFile.ScriviRisoluzione(fsImg, imgApp.Image); } //progFile parte da 1: il primo elemento della lista è "GDL"
                    }
                    else
                    {

                        System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                        EncoderParameters myEncoderParameters = new EncoderParameters(1);
                        // JPEG pages are saved at quality 50.
                        EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 50L);
                        myEncoderParameters.Param[0] = myEncoderParameter;
                        using (var fsImg = File.Create(nomiFile[progFile - 1])) { imgApp.Image.Save(fsImg, _jpegCodecInfo, myEncoderParameters); gestFile.ScriviRisoluzione(fsImg, imgApp.Image); }
                    }
                }
            }
            catch (Exception ex)
            {
                // Save errors only show a message; the page stays in the preview and no file entry
                // is removed.
                MessageBox.Show("Errore " + ex.Message);
            }
        }
        #endregion

        #region "Interazione con Scanner Twain"
        /// <summary>
        /// Load all available capabilities in the UI
        /// </summary>
        private void LoadSourceCaps()
        {
            // Fills the ribbon from the open source's capabilities. It sets _loadingCaps for the
            // whole method so the combo handlers do not write back while it runs.
            var sessionCaps = _scannerSession.SupportedCaps;
            _loadingCaps = true;
            // The assignment inside the condition sets Enabled to whether the capability exists
            // and tests that same value, so a combo is disabled and left empty when the source
            // lacks the capability.
            if (comboScan.Enabled = sessionCaps.Contains(CapabilityId.ICapPixelType))
            {
                LoadDepth();
            }
            if (comboDpi.Enabled = sessionCaps.Contains(CapabilityId.ICapXResolution)
                                            && sessionCaps.Contains(CapabilityId.ICapYResolution))
            {
                LoadDPI();
            }

            if (sessionCaps.Contains(CapabilityId.CapFeederEnabled))  //14/09/2015: Aggiunto controllo presenza ADF per evitare red screen su scanner senza ADF
            {

                LoadADF();
            }
            else
            {
                ckADF.Checked = false;
            }



            // The transfer and compression settings are set only when the source supports them.
            if (sessionCaps.Contains(CapabilityId.ICapXferMech))
            {
                LoadFileTransfert();
            }
            if (sessionCaps.Contains(CapabilityId.ICapCompression))
            {
                LoadCompression();
            }


            if (sessionCaps.Contains(CapabilityId.CapDuplex))
            {
                LoadDuplex();
                // Duplex starts off every time a source is opened; the user turns it on with
                // cmdDuplex, whose text holds the state.
                _scannerSession.CapSetDuplex(false);
                cmdDuplex.Text = "Abilita Fronte Retro";
            }
            else
            {
                cmdDuplex.Enabled = false;
                ckDuplex.Checked = false;
            }

            _loadingCaps = false;
        }

        private void LoadDPI()
        {
            // Only multiples of 50 are offered. Example: [75, 100, 150, 200, 300, 600] gives 100,
            // 150, 200, 300, 600.
            var dpis = _scannerSession.CapGetDPIs().Where(dpi => dpi % 50 == 0).ToList();
            foreach (int dpi in dpis)
            {
                comboDpi.Items.Add(dpi.ToString());

            }
            // The source's current X resolution is preselected only if it is one of those values;
            // otherwise nothing is selected.
            var cdpi = _scannerSession.GetCurrentCap<int>(CapabilityId.ICapXResolution);
            if (dpis.Contains(cdpi))
            {
                var index = comboDpi.Items.IndexOf(cdpi.ToString());
                comboDpi.SelectedIndex = index;
                comboDpi.Text = comboDpi.SelectedItem.Text;
            }
        }

        private void LoadDepth()
        {
            // Pixel types are listed by their enum names. comboScan_SelectedIndexChanged parses
            // these same names back with Enum.Parse.
            var depths = _scannerSession.CapGetPixelTypes();
            foreach (var depth in depths)
            {
                comboScan.Items.Add(depth.ToString());
            }
            var cdepth = _scannerSession.GetCurrentCap<PixelType>(CapabilityId.ICapPixelType);
            if (depths.Contains(cdepth))
            {
                var index = comboScan.Items.IndexOf(cdepth.ToString());
                comboScan.SelectedIndex = index;
                comboScan.Text = comboScan.SelectedItem.Text;
            }
        }

        private void LoadADF()
        {
            // The ADF box shows whether the feeder is enabled now. CaptureImage reads the box
            // again to switch the feeder on.
            var feeder = _scannerSession.GetCurrentCap<bool>(CapabilityId.CapFeederEnabled);
            ckADF.Checked = feeder;
        }

        private void LoadDuplex()
        {
            // The current CapDuplex value, read as a bool, both enables cmdDuplex and ticks
            // ckDuplex.
            cmdDuplex.Enabled = _scannerSession.GetCurrentCap<bool>(CapabilityId.CapDuplex);
            ckDuplex.Checked = cmdDuplex.Enabled;
        }

        private void LoadFileTransfert()
        {
            // fileTransfert is true only when the source offers file transfer and the BMP file
            // format; otherwise formatFile is emptied.
            fileTransfert = _scannerSession.CapGetImageXferMech().Contains(XferMech.File);
            if (fileTransfert)
            {
                var formats = _scannerSession.CapGetImageFileFormat();
                if (formats.Contains(ImageFileFormat.Bmp))
                {
                    formatFile = ImageFileFormat.Bmp.ToString();
                }
                else
                {
                    formatFile = "";
                    fileTransfert = false;
                }
            }
            else
            {
                formatFile = "";
            }
        }

        /// <summary>
        /// LZW compression is chosen when the source offers it, otherwise none. The choice is kept
        /// in compression.
        /// </summary>
        private void LoadCompression()
        {
            var compressions = _scannerSession.CapGetCompression();
            if (compressions.Contains(Compression.Lzw))
            {
                rc = _scannerSession.CapSetImageCompression(Compression.Lzw);
                compression = "Lzw";
            }
            else
            {
                rc = _scannerSession.CapSetImageCompression(Compression.None);
                compression = "None";
            }
        }
        #endregion

        #region "ComboBoxChange"
        /// <summary>
        /// Mette un formato di acquisizione da combobox
        /// </summary>
        private void comboDpi_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the chosen DPI to the device only outside capability loading and only in
            // state 4.
            if (!this._loadingCaps && (_scannerSession.State == 4))
            {
                _scannerSession.CapSetDPI(Convert.ToInt16(comboDpi.Text));
            }
        }

        /// <summary>
        /// Mette un formato di acquisizione da combobox
        /// </summary>
        private void comboScan_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this._loadingCaps && (_scannerSession.State == 4))
            {
                // Writes the chosen pixel type to the device under the same conditions as
                // comboDpi.
                var selItem = Enum.Parse(typeof(PixelType), comboScan.Text);
                rc = _scannerSession.CapSetPixelType((PixelType)selItem);
            }
        }
        #endregion

        #region "Button handlers"

        private void cmdCapture_Click(object sender, EventArgs e)
        {
            // ResetImg runs before the folder checks, so even an aborted start clears the preview,
            // the thumbnails and nomiFile.
            ResetImg(); //reset delle variabili - cancellazione di tutto il vecchio ma non cancella files
            ResetBottoni(false);

            if (txtDirImmagini.Text.Trim() == "")
            {
                MessageBox.Show("Scegliere la cartella per i File Immagine", "Impostazioni");
                return;
            }

            if (gestFile.TestDirAccess(txtDirImmagini.Text) == false)
            {
                MessageBox.Show("Impossibile scrivere nella Cartella Immagini-verificare diritti", "Impostazioni");
                Messaggio("Impossibile scrivere nella Cartella Immagini", "M", 2);
                return;
            }

            gestFile.CancellaDirVuote(Program.gDirImmagini);

            if (gestFile.CreaSessione(Program.gDirImmagini, out captureSession) == false)     //Cartella unica per ogni acquisizione
            {
                MessageBox.Show("Impossibile creare la Cartella Sessione", "Impostazioni");
                Messaggio("Impossibile creare la Cartella Sessione", "M", 2);
                return;
            }
            // Shows the new session code next to the group caption.
            c1Tab1G1.Text = labelT1 + " (Sessione = S" + captureSession.ToString("0000") + ")";
            Messaggio("Creata Sessione: S" + captureSession.ToString("0000"), "M", 2);
            Application.DoEvents();
            CaptureImage();    //questo mi fa partire lo scanner leggendomi i parametri precedentemente assegnati
        }

        /// <summary>
        /// Uses the folder dialog shared with cmdFilePdf and cmdCartella. With no folder selected,
        /// the current text is checked and kept if it is writable. A new folder is stored in
        /// Program only when TestDirAccess accepts it, although the text box shows the new path
        /// either way.
        /// </summary>
        private void cmdDirImmagini_Click(object sender, EventArgs e)
        {
            fdImmagini.RootFolder = Environment.SpecialFolder.MyComputer;
            fdImmagini.Description = "Cartella Deposito per i File Immagine";
            fdImmagini.ShowDialog();

            if (fdImmagini.SelectedPath.Trim() == "")
            {
                if (txtDirImmagini.Text.Trim() != "")
                {
                    if (gestFile.TestDirAccess(txtDirImmagini.Text) == false)
                    {
                        MessageBox.Show("Errore accesso Cartella File Immagini", "Errore");
                        Messaggio("Errore accesso Cartella File Immagini", "M", 2);
                        return;
                    }
                    Program.gDirImmagini = txtDirImmagini.Text;
                }
            }
            else
            {
                txtDirImmagini.Text = fdImmagini.SelectedPath;
                if (gestFile.TestDirAccess(txtDirImmagini.Text) == false)
                {
                    MessageBox.Show("Errore accesso Cartella File Immagini", "Errore");
                    Messaggio("Errore accesso Cartella File Immagini", "M", 2);
                    return;
                }
                Program.gDirImmagini = txtDirImmagini.Text;
            }
        }

        /// <summary>
        /// Same flow as cmdDirImmagini for the merged PDF's folder, stored in Program.gDirPdf.
        /// </summary>
        private void cmdFilePdf_Click(object sender, EventArgs e)
        {
            fdImmagini.RootFolder = Environment.SpecialFolder.MyComputer;
            fdImmagini.Description = "Cartella Deposito per il File PDF Unico";
            fdImmagini.ShowDialog();

            if (fdImmagini.SelectedPath.Trim() == "")
            {
                if (txtFilePdf.Text.Trim() != "")
                {
                    if (gestFile.TestDirAccess(txtFilePdf.Text) == false)
                    {
                        MessageBox.Show("Errore accesso Cartella per il File PDF", "Errore");
                        Messaggio("Errore accesso Cartella per il File PDF", "M", 2);
                        return;
                    }
                    Program.gDirPdf = txtFilePdf.Text;
                }
            }
            else
            {
                txtFilePdf.Text = fdImmagini.SelectedPath;
                if (gestFile.TestDirAccess(txtFilePdf.Text) == false)
                {
                    MessageBox.Show("Errore accesso Cartella per il File PDF", "Errore");
                    Messaggio("Errore accesso Cartella per il File PDF", "M", 2);
                    return;
                }
                Program.gDirPdf = txtFilePdf.Text;
            }
        }

        /// <summary>
        /// Asks for a folder only when none is set, then opens the multi-file dialog in that
        /// folder. The chosen files are added to the grid by ffImmagini_FileOk.
        /// </summary>
        private void cmdCartella_Click(object sender, EventArgs e)
        {
            if (txtDirDaFile.Text.Trim() == "")
            {
                fdImmagini.RootFolder = Environment.SpecialFolder.MyComputer;
                fdImmagini.Description = "Cartella scelta File";
                fdImmagini.ShowDialog();

                if (fdImmagini.SelectedPath.Trim() != "")
                {
                    txtDirDaFile.Text = fdImmagini.SelectedPath;
                    Program.gDirDaFile = txtDirDaFile.Text;

                }
            }
            ffImmagini.InitialDirectory = txtDirDaFile.Text;
            ffImmagini.Multiselect = true;
            ffImmagini.RestoreDirectory = true;
            ffImmagini.ShowDialog();
        }

        private void cmdUscita_Click(object sender, EventArgs e)
        {
            Uscita();
        }

        /// <summary>
        /// The setting is stored in Program and saved by Uscita.
        /// </summary>
        private void ckLocale_CheckedChanged(object sender, EventArgs e)
        {
            Program.gFileLocale = ckLocale.Checked;
        }

        /// <summary>
        /// Archives the listed files in one run. The files are copied, or moved, into
        /// FileDaElaborare under names that share nomeFileTicks. The guide file is written, then
        /// sent by FTP, given to the local program, or both, as the mode says.
        /// </summary>
        private void cmdElabora_Click(object sender, EventArgs e)
        {
            fintoCkLocale = false;
            nomeFileTicksLog = "";
            nomeFileTicks = System.DateTime.Now.Ticks.ToString();


            // Guide file name, for example "FileDaElaborare\AGD_U01_638000000000000000.Tmp". The
            // ".Tmp" extension becomes ".Dat" on the server once SpedisciFtp has uploaded it.
            FileGdLite.nomeOut = cartellaElabora + "\\" + "AGD_" + loginGd + "_" + nomeFileTicks  + ".Tmp";
            fileSpediti = 0;
            int ret = 0;
            FileGdLite.recordGdLiteOUT.Clear();
            if (dgFile.Rows.Count == 0)
            {
                MessageBox.Show("Non esistono documenti da Elaborare", "Segnalazione", MessageBoxButtons.OK);
                return;
            }

            bool daElaborare = false;
            // Any row with cFarm ticked blocks a new run. The grid must be cleared with cmdElimina
            // before the same files can be sent again.
            foreach (DataGridViewRow dr in dgFile.Rows)
            {
                if (Convert.ToBoolean(dr.Cells["cFarm"].Value) == true)
                {
                    daElaborare = true;
                    break;
                }
            }
            if (daElaborare == true)
            {
                MessageBox.Show("Documenti già Elaborati", "Segnalazione", MessageBoxButtons.OK);
                return;
            }




            // When the local files are to be removed, declining the confirmation keeps them:
            // fintoCkLocale makes the later steps copy instead of move.
            if (ckLocale.Checked == false)            //conferma cancellazione file
            {
                Messaggio("Richiesta Cancellazione File Locali", "M", 1);
                var repPdf = DialogResult.No;
                repPdf = MessageBox.Show("Si conferma la Cancellazione dei File dal Disco? ", "Conferma Dati", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (repPdf == DialogResult.No)
                {
                    fintoCkLocale = true;
                }
            }
         


            // In single-PDF mode the PDF folder must be set, and only row 0, the PDF row, is
            // checked for a coded description. Otherwise any row without one asks for
            // confirmation.
            if (ckMultiPdf.Checked)
            {
                if (txtFilePdf.Text.Trim() == "")
                {
                    MessageBox.Show("Scegliere la cartella per il file Pdf", "Segnalazione", MessageBoxButtons.OK);
                    return;
                }
                if (dgFile.Rows[0].Cells["cCod"].Value.ToString().Trim() == "")
                {
                    var repPdf = DialogResult.No;
                    repPdf = MessageBox.Show("Manca Descrizione Codificata: procedere? ", "Conferma Dati", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (repPdf == DialogResult.No)
                    {
                        return;
                    }
                }
            }
            else
            {
                int contaZeri = 0;
                foreach (DataGridViewRow dr in dgFile.Rows)
                {
                    if (dr.Cells["cCod"].Value.ToString().Trim() == "")
                    {
                        contaZeri = contaZeri + 1;
                    }
                }
                if (contaZeri != 0)
                {
                    var repPdf = DialogResult.No;
                    repPdf = MessageBox.Show("Manca Descrizione Codificata: procedere? ", "Conferma Dati", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                    if (repPdf == DialogResult.No)
                    {
                        return;
                    }
                }
            }
            // From here on every exit path turns the buttons back on.
            AbilitaBottoni(false);

            //CREAZIONE FILE PDF UNICO
            if (ckMultiPdf.Checked == true)
            {
                var rootFilePdf = string.Empty;
                if (CreaFilePdf() == false)  //crea file pdf e prepara struttura di collegamneto al file, sia per lo scarico in Gd sia per il collegamento locale
                {
                    AbilitaBottoni(true);
                    return;
                }
                try
                {
                    // The working copy gets a name tied to this run, for example
                    // "MP_GDL_U01_638000000000000000.Pdf", no matter what the user-side name is.
                    rootFilePdf = "MP_GDL_" + loginGd + "_" + nomeFileTicks + ".Pdf";
                    if (ckLocale.Checked == true || fintoCkLocale == true)
                    {
                        File.Copy(Program.gDirPdf + "\\" + nomeFileMP, cartellaElabora + "\\" + rootFilePdf, true);   //copio file da cartella utente a cartella di lavoro
                    }
                    else
                    {
                        if (File.Exists(cartellaElabora + "\\" + rootFilePdf) == true)
                        {
                            File.Delete(cartellaElabora + "\\" + rootFilePdf);
                        }
                        File.Move(Program.gDirPdf + "\\" + nomeFileMP, cartellaElabora + "\\" + rootFilePdf);   //sposto file da cartella utente a cartella di lavoro
                    }
                }
                catch
                {
                    Messaggio("Errore in Copia File", "M", 1);
                    AbilitaBottoni(true);
                    return;
                }

                Messaggio("Creazione File Guida", "M", 1);

                
                ret = 0;
                // A single guide record, built from row 0, describes the whole PDF.
                if (CreaFileGdLite(0, rootFilePdf) == false)
                {
                    ret = 1;
                }
                else
                {

                    if (FileGdLite.ScriviFile() == false)
                    {
                        ret = 2;
                    }
                }

                if (ret == 1)
                {
                    Messaggio("Errore in CreaFileGuida", "E", 1);
                }
                if (ret == 2)
                {
                    Messaggio("Errore in ScritturaFileGuida", "E", 1);
                }
                if (ret != 0)
                {
                    AbilitaBottoni(true);
                    return;
                }
                

                // The PDF is uploaded before the guide, so the guide's .Dat name appears on the
                // server only after its file is there. Row 0 is marked as sent only when both
                // uploads succeed.
                if (Program.gServerFarm == "S" || Program.gServerFarm == "E")
                {
                    if (SpedisciFtp(cartellaElabora + "\\" + rootFilePdf) == true)
                    {
                        if (SpedisciFtp(FileGdLite.nomeOut) == true)
                        {
                            fileSpediti = fileSpediti + 1;
                            dgFile.Rows[0].Cells["cFarm"].Value = true;
                            Messaggio("Caricato File Pdf Unico e File AGD", "M", 2);
                        }
                        else
                        {
                            Messaggio("Errore Caricamento File AGD", "M", 2);
                            AbilitaBottoni(true);
                            return;
                        }
                    }
                    else
                    {
                        Messaggio("Errore Caricamento File Pdf Unico", "M", 2);
                        AbilitaBottoni(true);
                        return;
                    }
                }
                // In mode "E" with the local program available, fileSpediti is raised here as
                // well, so one PDF is counted twice.
                if ((Program.gServerFarm == "N" || Program.gServerFarm == "E") && StatoLocale == true)
                {
                    fileSpediti = fileSpediti + 1;
                    dgFile.Rows[0].Cells["cFarm"].Value = true;
                    LancioGdHAt(FileGdLite.nomeOut);    //invio file a GdB per archiviazione
                    Messaggio("Lancio programma Locale-Pdf Unico", "M", 2);
                }
            }
            else
            {
               
                Messaggio("File da elaborare=" + dgFile.Rows.Count.ToString(), "M", 2);
                foreach (DataGridViewRow dr in dgFile.Rows)
                {
                    // Example: row 2, login "U01", ticks T and type ".Jpeg" give
                    // "DGL_S0000_0002_U01_T.Jpeg".
                    string workFile = "DGL_" + "S0000" + "_" + dr.Index.ToString("0000") + "_" + loginGd + "_" + nomeFileTicks + dr.Cells["cTipo"].Value.ToString();
                    try
                    {
                        if (ckLocale.Checked == true || fintoCkLocale)  
                        {
                            File.Copy(dr.Cells["cCartella"].Value.ToString() + "\\" + dr.Cells["cFile"].Value.ToString(), cartellaElabora + "\\" + workFile, true);   //copio file da cartella utente a cartella di lavoro
                        }
                        else
                        {
                            if (File.Exists(cartellaElabora + "\\" + workFile) == true)
                            {
                                File.Delete(cartellaElabora + "\\" + workFile);
                            }
                            File.Move(dr.Cells["cCartella"].Value.ToString() + "\\" + dr.Cells["cFile"].Value.ToString(), cartellaElabora + "\\" + workFile);   //sposto file da cartella utente a cartella di lavoro
                        }
                    }
                    catch
                    {
                        Messaggio("Errore in Copia File", "M", 1);
                        AbilitaBottoni(true);
                        return;
                    }
                    Messaggio("Copiato File " + dr.Index.ToString() + " - " + workFile, "M", 2);
                    // One guide record per row, added in row order.
                    if (CreaFileGdLite(dr.Index, workFile) != true)
                    {
                        Messaggio("Errore in CreaFileGuida", "E", 1);
                        AbilitaBottoni(true);
                        return;
                    }
                }
                if (FileGdLite.ScriviFile() != true)
                {
                    Messaggio("Errore in ScritturaFileGuida", "E", 1);
                    AbilitaBottoni(true);
                    return;
                }

                if (Program.gServerFarm == "S" || Program.gServerFarm == "E")
                {
                    // Records were appended in row order, so record i belongs to grid row i. Field
                    // 17 holds that row's working file name.
                    for (int i = 0; i < FileGdLite.recordGdLiteOUT.Count; i++)
                    {
                        string workFile = FileGdLite.LeggiCampoOUT(i, 17);
                        if (SpedisciFtp(cartellaElabora + "\\" + workFile) == false)
                        {
                            AbilitaBottoni(true);
                            return;
                        }

                        fileSpediti = fileSpediti + 1;
                        Messaggio("File: " + workFile + " spedito", "M", 2);
                        dgFile.Rows[i].Cells["cFarm"].Value = true;
                    }
                    // The guide goes up last, after every file it lists.
                    if (SpedisciFtp(FileGdLite.nomeOut) == true)
                    {
                        Messaggio("Caricato File AGD", "M", 2);
                    }
                    else
                    {
                        Messaggio("Errore Caricamento File AGD", "M", 2);
                        AbilitaBottoni(true);
                        return;
                    }
                }
                if (Program.gServerFarm == "N" || Program.gServerFarm == "E")
                {
                    if (StatoLocale == true)
                    {
                        LancioGdHAt(FileGdLite.nomeOut);    //invio file a GdB per archiviazione
                    }
                }
            }

            AbilitaBottoni(true);
            lbFileSpediti.Text = fileSpediti.ToString();

            Messaggio("Trasmissione file terminata", "M", 1);
            Messaggio("Trasmessi " + fileSpediti.ToString() + " file", "M", 1);
            MessageBox.Show("Trasmissione file terminata", "Segnalazione", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Marks this run's ticks so Uscita can upload the log under the same name.
            nomeFileTicksLog = nomeFileTicks;
            // Only mode "S" empties the working folder. In "N" and "E" the files stay there for
            // the local program, which gets the guide's path.
            if (Program.gServerFarm == "S")
            {
                gestFile.CancellaFile(cartellaElabora, "*.*");
                Messaggio("File in Cartella di Elaborazione eliminati", "M", 2);
            }
        }


        /// <summary>
        /// Switching on adds the PDF row if the grid has rows, then sets a fresh PDF name.
        /// Switching off clears ckPagina, removes the PDF row unconditionally and empties the name.
        /// </summary>
        private void ckMultiPdf_CheckedChanged(object sender, EventArgs e)
        {
            Program.gFileUnicoPdf = ckMultiPdf.Checked;
            if (ckMultiPdf.Checked)
            {
                CreaRigaPdf("Insert", "N");
                nomeFileMP = "MP_GDL_" + DateTime.Now.Ticks.ToString() + ".Pdf";
            }
            else
            {
                ckPagina.Checked = false;
                CreaRigaPdf("Delete", "S");
                nomeFileMP = "";
            }
        }

        private void ckPagina_CheckedChanged(object sender, EventArgs e)
        {
            Program.gPaginaPdf = ckPagina.Checked;
        }

        /// <summary>
        /// In single-PDF mode the chosen description goes to row 0, the PDF row, and both
        /// descriptions of every other row are cleared, since only row 0 is archived. Otherwise it
        /// goes to the selected row; the grid allows one selection at a time.
        /// </summary>
        private void cmdAssegna_Click(object sender, EventArgs e)
        {
            if (ckMultiPdf.Checked == true)
            {
                // Solo per il file unico PDF
                dgFile.Rows[0].Cells["cCod"].Value = cbDescr.Text.ToString();
                foreach (DataGridViewRow dr in dgFile.Rows)
                {
                    if (dr.Index > 0)
                    {
                        dr.Cells["cCod"].Value = "";
                        dr.Cells["cLibera"].Value = "";
                    }
                }
            }
            else
            {
                // Per file Singoli
                if (dgFile.SelectedRows.Count == 0)
                {
                    return;
                }
                else
                {
                    dgFile.SelectedRows[0].Cells["cCod"].Value = cbDescr.Text.ToString();
                }
            }
        }

        /// <summary>
        /// Rebuilds the session and shows the source selection dialog.
        /// </summary>
        private void cmdPanel_Click(object sender, EventArgs e)
        {
            _scannerPanel = true;
            CloseScanner();
            NewScanner(_scannerPanel);
        }

        /// <summary>
        /// NewScanner already opens the default source. The following OpenScanner call goes through
        /// InitializeScanner, which closes that source and opens the default one again.
        /// </summary>
        private void cmdDefault_Click(object sender, EventArgs e)
        {
            _scannerPanel = false;
            CloseScanner();
            NewScanner(_scannerPanel);
            if (OpenScanner() == false)     //carica la sorgente di default o dal pannello
            {
                cmdCapture.Enabled = false;
            }
        }

        /// <summary>
        /// The button's text is the only record of the duplex state: "Abilita Fronte Retro" means
        /// off, and each click sends the opposite value to the device.
        /// </summary>
        private void cmdDuplex_Click(object sender, EventArgs e)
        {
            if (cmdDuplex.Text == "Abilita Fronte Retro")
            {
                _scannerSession.CapSetDuplex(true);
                cmdDuplex.Text = "Fronte Retro Attivata";
            }
            else
            {
                _scannerSession.CapSetDuplex(false);
                cmdDuplex.Text = "Abilita Fronte Retro";
            }
        }

        /// <summary>
        /// Deletes every file in the current session folder and then the folder itself, after
        /// confirmation showing the file count. It then resets the session to 0 in both this form
        /// and Program, so the next capture starts a new folder.
        /// </summary>
        private void cmdAnnulla_Click(object sender, EventArgs e)
        {
            var dir = Program.gDirImmagini + "\\S" + captureSession.ToString("0000");
            var nfil = Directory.GetFiles(dir);
            DialogResult rep = DialogResult.No;
            rep = MessageBox.Show("Annullando la Sessione Scannerizzata si eliminano anche i File Immagine" + Environment.NewLine +
                                  "Files Eliminati: " + nfil.Count().ToString() + Environment.NewLine + "Procedere ? ", "Conferma Cancellazione", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (rep == DialogResult.No)
            {
                return;
            }
            ResetImg();
            try
            {
                foreach (string s in nfil)
                {
                    File.Delete(s);
                }
                Directory.Delete(Program.gDirImmagini + "\\S" + captureSession.ToString("0000"));
            }
            catch
            {
                MessageBox.Show("Si sono verificati erori nella cancellazione dei file e/o della cartella" + Environment.NewLine + "Controllare il file system", "Errori in File System", MessageBoxButtons.OK);
            }
            progFile = 1;
            cmdCapture.Enabled = true;
            cmdNewImg.Enabled = false;
            cmdAnnulla.Enabled = false;
            captureSession = 0;
            Program.gSessione = 0;
            c1Tab1G1.Text = labelT1;
        }

        /// <summary>
        /// The button text holds the mode. Original size uses AutoSize inside the scrolling panel;
        /// frame size stretches the image to the picture box.
        /// </summary>
        private void cmdZoom_Click(object sender, EventArgs e)
        {
            if (cmdZoom.Text == "Dimensioni Originali")
            {
                pnImg.AutoScroll = true;
                imgApp.SizeMode = PictureBoxSizeMode.AutoSize;
                cmdZoom.Text = "Dimensioni Frame";
            }
            else
            {
                pnImg.AutoScroll = false;
                imgApp.SizeMode = PictureBoxSizeMode.StretchImage;
                cmdZoom.Text = "Dimensioni Originali";
            }

        }

        /// <summary>
        /// Continues the current session: progFile comes from the pages already in its folder, then
        /// a new acquisition starts.
        /// </summary>
        private void cmdNewImg_Click(object sender, EventArgs e)
        {
            progFile = gestFile.NumPagina(Program.gDirImmagini, captureSession);
            CaptureImage();
        }

        /// <summary>
        /// Detaches and drops the current session completely, clears the scanner controls, and
        /// builds a new session on the default source.
        /// </summary>
        private void cmdReset_Click(object sender, EventArgs e)
        {
            ResetImg();
            Application.RemoveMessageFilter(_scannerSession);
            CloseScanner();
            _scannerSession.DataTransferred -= ScannerTransferred;
            _scannerSession.TransferReady -= ScannerTransferReady;
            _scannerSession.SourceDisabled -= ScannerSourceDisabled;
            comboScan.Items.Clear();
            comboDpi.Items.Clear();
            ckADF.Checked = false;
            ckDuplex.Checked = false;
            cmdDuplex.Enabled = false;

            lbScannerName.Text = "";

            _scannerSession = null;
            appId = null;
            NewScanner(false);
        }

        /// <summary>
        /// Empties the grid and the counters and clears the selection colour of every thumbnail.
        /// The files themselves are not touched.
        /// </summary>
        private void cmdElimina_Click(object sender, EventArgs e)
        {
            dgFile.Rows.Clear();
            lbFileDaElaborare.Text = "0";
            lbFileDaSpedire.Text = "0";
            lbFileSpediti.Text = "0";
            foreach (Control c in panelImages.Controls)
            {
                if (c.BackColor == System.Drawing.Color.Coral)
                {
                    c.BackColor = System.Drawing.Color.White;
                }

            }
            cmdSeleziona.Text = "Seleziona tutte le Immagini";
            Messaggio("Elenco File Annullato", "M", 1);
        }

        /// <summary>
        /// The button text holds the mode. Selecting adds a row for every thumbnail and then the
        /// PDF row if needed; deselecting removes those rows, and the PDF row goes once it is the
        /// only one left.
        /// </summary>
        private void cmdSeleziona_Click(object sender, EventArgs e)
        {
            imgApp.Image = null;
            if (cmdSeleziona.Text == "Seleziona tutte le Immagini")
            {
                foreach (ImageViewer c in panelImages.Controls)
                {
                    c.BackColor = System.Drawing.Color.Coral;
                    CaricaGrigliaFile(c.ImageLocation);
                }
                cmdSeleziona.Text = "Annulla Selezione";
                if (ckMultiPdf.Checked == true)
                {
                    CreaRigaPdf("Insert", "N");
                }
            }
            else
            {
                foreach (ImageViewer c in panelImages.Controls)
                {
                    c.BackColor = System.Drawing.Color.White;
                    RimuoveGrigliaFile(c.ImageLocation);
                }
                CreaRigaPdf("Delete", "N");
                cmdSeleziona.Text = "Seleziona tutte le Immagini";
                lbFileDaElaborare.Text = "0";
                lbFileDaSpedire.Text = "0";
                lbFileSpediti.Text = "0";
            }
        }

        private void cmdSalva_Click(object sender, EventArgs e)
        {
            if (imgApp.Image != null)
            {
                // The encoder is chosen from the extension of the file on screen; the image is
                // written over the path that LoadImgInPicture stored in imgApp.Tag.
                if (Path.GetExtension(imgApp.Tag.ToString()) == ".Tiff")
                {
                    EncoderParameters encoderParams = new EncoderParameters(1);
                    encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                    using (var fsImg = File.Create(imgApp.Tag.ToString())) { imgApp.Image.Save(fsImg, _tiffCodecInfo, encoderParams); gestFile.ScriviRisoluzione(fsImg, imgApp.Image); }
                }
                else
                {
                    System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
                    EncoderParameters myEncoderParameters = new EncoderParameters(1);
                    EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 50L);
                    myEncoderParameters.Param[0] = myEncoderParameter;
                    using (var fsImg = File.Create(imgApp.Tag.ToString())) { imgApp.Image.Save(fsImg, _jpegCodecInfo, myEncoderParameters); gestFile.ScriviRisoluzione(fsImg, imgApp.Image); }
                }
                // Reloads the thumbnails so the strip shows the saved page; the reload also clears
                // the preview.
                LoadImgInPanel();
            }
        }

        private void cmdRuota_Click(object sender, EventArgs e)
        {
            if (imgApp.Image != null)
            {
                // Rotation changes only the image in memory; cmdSalva writes it to disk. A copy is
                // rotated and shown: libgdiplus aborts when the bitmap already drawn is rotated in place.
                Image ruotata = (Image)imgApp.Image.Clone();
                ruotata.RotateFlip(RotateFlipType.Rotate180FlipNone);
                // The unsaved rotation is lost if another image is loaded into the preview first.
                imgApp.Image = ruotata;
            }
        }
        #endregion

        /// <summary>
        /// Opens the log viewer on the program folder path joined with UtLog.FileLog.
        /// </summary>
        private void cmdLog_Click(object sender, EventArgs e)
        {
            new frmLog(Application.StartupPath + "\\" + UtLog.FileLog).ShowDialog();
        }

        private void cmdHelp1_Click(object sender, EventArgs e)
        {
            // Each help button opens frmHelp with its own page number, 1 to 7.
            var frmMan = new frmHelp(1);
            frmMan.ShowDialog();
        }

        private void cmdHelp2_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(2);
            frmMan.ShowDialog();
        }

        private void cmdHelp3_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(3);
            frmMan.ShowDialog();
        }

        private void cmdHelp4_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(4);
            frmMan.ShowDialog();
        }

        private void cmdHelp5_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(5);
            frmMan.ShowDialog();
        }

        private void cmdHelp6_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(6);
            frmMan.ShowDialog();
        }

        private void cmdHelp7_Click(object sender, EventArgs e)
        {
            var frmMan = new frmHelp(7);
            frmMan.ShowDialog();
        }


        #region "Context Menu"
        /// <summary>
        /// Builds the thumbnail menu. Its three handlers act on fileImgMenu, which the right click
        /// in imageViewer_MouseClick sets.
        /// </summary>
        private void MakeMenuImg()
        {
            MenuItem mnuPrt = new MenuItem("Proprietà");
            MenuItem mnuEli = new MenuItem("Cancella Immagine");
            MenuItem mnuSpo = new MenuItem("Stampa Immagine");
            mnuImg.MenuItems.Add(mnuPrt);
            mnuImg.MenuItems.Add(mnuEli);
            mnuImg.MenuItems.Add(mnuSpo);
            mnuPrt.Click += mnuProprieta_Click;
            mnuEli.Click += mnuCancella_Click;
            mnuSpo.Click += mnuStampa_Click;
        }

        private void mnuProprieta_Click(object sender, EventArgs e)
        {
            // The image is loaded first because VisualizzaProprieta with "I" reads its sizes and
            // resolution from imgApp.Image.
            LoadImgInPicture(fileImgMenu);
            VisualizzaProprieta(fileImgMenu, "I");
            var frmProp = new frmPopUpProp(proprieta);
            frmProp.StartPosition = FormStartPosition.Manual;
            frmProp.Location = new Point(coX, coY);
            frmProp.ShowDialog(this);
            Application.DoEvents();
        }

        /// <summary>
        /// Clears the preview before EliminaFile asks for confirmation, so the preview stays empty
        /// even if the user declines.
        /// </summary>
        private void mnuCancella_Click(object sender, EventArgs e)
        {
            imgApp.Image = null;
            EliminaFile(fileImgMenu, "Imm");
        }

        private void mnuStampa_Click(object sender, EventArgs e)
        {
            LoadImgInPicture(fileImgMenu);
            Application.DoEvents();

            PrintDialog printDlg = new PrintDialog();
            PrintDocument printDoc = new PrintDocument();
            printDoc.DefaultPageSettings.Color = false;
            printDoc.PrintPage += new PrintPageEventHandler(printImg_PrintPage);
            printDlg.Document = printDoc;

            // HasMorePages is never set, so printing stops after one page. The page is printed in
            // grayscale, since colour is switched off in the page settings.
            if (printDlg.ShowDialog() == DialogResult.OK)
            {
                printDoc.Print();
            }
            else
            {
                lbStato.Text = "Stampa Annullata";
            }

        }

        /// <summary>
        /// Builds the grid menu. Its handlers act on the row in menuIndex, which dgFile_MouseClick
        /// sets and which is never the yellow PDF row.
        /// </summary>
        private void MakeMenuGrid()
        {
            MenuItem mnuPrt = new MenuItem("Proprietà");
            MenuItem mnuEsc = new MenuItem("Escludi da Lista");
            MenuItem mnuEli = new MenuItem("Cancella File");
            MenuItem mnuVis = new MenuItem("Visualizza File");
            mnuGrid.MenuItems.Add(mnuPrt);
            mnuGrid.MenuItems.Add(mnuEsc);
            mnuGrid.MenuItems.Add(mnuEli);
            mnuGrid.MenuItems.Add(mnuVis);
            mnuPrt.Click += mnuProprietaG_Click;
            mnuEsc.Click += mnuEscludiG_Click;
            mnuEli.Click += mnuCancellaG_Click;
            mnuVis.Click += mnuVisualizza_Click;
        }

        /// <summary>
        /// Takes the row out of the list and renumbers the rest; the file stays on disk.
        /// </summary>
        private void mnuEscludiG_Click(object sender, EventArgs e)
        {
            dgFile.Rows.RemoveAt(menuIndex);
            NumeraGrigliaFile();
        }

        /// <summary>
        /// Opens the file with the program associated with its type.
        /// </summary>
        private void mnuVisualizza_Click(object sender, EventArgs e)
        {
            var r = dgFile.Rows[menuIndex];
            var f = r.Cells["cCartella"].Value + @"\" + r.Cells["cFile"].Value;
            if (File.Exists(f))
            {
                Process.Start(f);
            }
            else
            {
                MessageBox.Show("File non trovato", "Segnalazione");
            }
        }

        /// <summary>
        /// Deletes the row's file after confirmation and then removes the row (see EliminaFile).
        /// </summary>
        private void mnuCancellaG_Click(object sender, EventArgs e)
        {
            var r = dgFile.Rows[menuIndex];
            EliminaFile(Convert.ToString(r.Cells["cCartella"].Value) + @"\" + r.Cells["cFile"].Value, "Griglia");
        }

        private void mnuProprietaG_Click(object sender, EventArgs e)
        {
            var r = dgFile.Rows[menuIndex];
            VisualizzaProprieta(Convert.ToString(r.Cells["cCartella"].Value) + @"\" + r.Cells["cFile"].Value, "F");
            var frmProp = new frmPopUpProp(proprieta);
            frmProp.StartPosition = FormStartPosition.Manual;
            frmProp.Location = new Point(coX, coY);
            frmProp.ShowDialog(this);
            Application.DoEvents();
        }

        private void printImg_PrintPage(object sender, PrintPageEventArgs e)
        {
            // alle dimensioni fisiche dell'immagine, come DrawImageUnscaled con GDI+ su Windows (libgdiplus
            // ignora i dpi dell'immagine); in punti, con la stessa regola delle pagine del Pdf
            Image img = imgApp.Image;
            e.Graphics.PageUnit = GraphicsUnit.Point;
            e.Graphics.DrawImage(img, 0, 0, (float)GestionePdf.Punti(img.Width, img.HorizontalResolution), (float)GestionePdf.Punti(img.Height, img.VerticalResolution));
        }

        /// <summary>
        /// Asks for confirmation, then deletes the file. For "Griglia" it removes row menuIndex and
        /// renumbers; for any other routine it rebuilds the thumbnail strip.
        /// </summary>
        private void EliminaFile(string nfCancella, string routine)
        {
            DialogResult rep = DialogResult.No;
            rep = MessageBox.Show("Si conferma la Cancellazione del File dal Disco? " + Environment.NewLine + "File: " + nfCancella, "Conferma Dati", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (rep == DialogResult.No)
            {
                return;
            }
            File.Delete(nfCancella);
            if (routine == "Griglia")
            {
                dgFile.Rows.RemoveAt(menuIndex);
                NumeraGrigliaFile();
            }
            else
            {
                panelImages.Controls.Clear();
                LoadImgInPanel();
            }
        }

        /// <summary>
        /// Builds creation date ("dd MMMM , yyyy"), size in KB with one decimal, extension, four
        /// image numbers and the full path, separated by ";". Example: 153600 bytes gives "150.0 KB
        /// ". For "F" the four numbers are zeros; for "I" they are the preview image's height,
        /// width and resolutions.
        /// </summary>
        private void VisualizzaProprieta(string nfProp, string tipo)
        {
            var fiL = new System.IO.FileInfo(nfProp);
            proprieta = fiL.CreationTime.ToString("dd MMMM , yyyy") + ";" + (fiL.Length / 1024d).ToString("0.0") + " KB ;" + fiL.Extension + ";";
            if (tipo == "I")
            {
                proprieta = proprieta + imgApp.Image.PhysicalDimension.Height.ToString() + " ;" + imgApp.Image.PhysicalDimension.Width.ToString() + " ;" + imgApp.Image.HorizontalResolution.ToString() + " ;" + imgApp.Image.VerticalResolution.ToString() + " ";
            }
            else
            {
                proprieta = proprieta + "0 ;0 ;0 ;0 ";
            }
            proprieta = proprieta + ";" + fiL.FullName;
        }
        #endregion

        #region "Gestione griglia file"

        /// <summary>
        /// Caricamento griglia file da trasmettere
        /// </summary>
        private void CaricaGrigliaFile(string fileDaCaricare)
        {
            // Adds one row per new file: cFarm "false", cSeq "0", empty descriptions, folder, name
            // and extension. A file already listed by folder and name is skipped, and so is any
            // name starting with "MP_", which would look like the PDF row.
            var fiL = new System.IO.FileInfo(fileDaCaricare);
            bool trovato = false;
            if (dgFile.Rows.Count > 0)
            {
                foreach (DataGridViewRow drow in dgFile.Rows)
                {
                    if (Convert.ToString(drow.Cells["cCartella"].Value) == fiL.Directory.ToString() && Convert.ToString(drow.Cells["cFile"].Value) == fiL.Name)
                    {
                        trovato = true; break;
                    }
                }
            }
            if (trovato == false && fiL.Name.Substring(0, 3) != "MP_")
            {
                string[] riga = new string[] { "false", "0",  "", "", fiL.Directory.ToString(), fiL.Name, fiL.Extension };
                dgFile.Rows.Add(riga);
                System.Windows.Forms.Application.DoEvents();
                // Turns the new "0" into the next number in sequence.
                NumeraGrigliaFile();
            }
        }

        /// <summary>
        /// Eliminazione file da griglia
        /// </summary>
        private void RimuoveGrigliaFile(string fileDaRimuovere)
        {
            // Matches folder + "\" + name against the given path and removes the first match, then
            // renumbers.
            foreach (DataGridViewRow drow in dgFile.Rows)
            {
                if (Convert.ToString(drow.Cells["cCartella"].Value) + "\\" + Convert.ToString(drow.Cells["cFile"].Value) == fileDaRimuovere)
                {
                    dgFile.Rows.RemoveAt(drow.Index);
                    break;
                }
            }
            NumeraGrigliaFile();
        }

        /// <summary>
        /// Numbers every row except the PDF row from 0001 in grid order. Example: "0000", "0",
        /// "0003" become "0000", "0001", "0002".
        /// </summary>
        private void NumeraGrigliaFile()
        {
            int iLib = 1;
            foreach (DataGridViewRow drow in dgFile.Rows)
            {
                if (drow.Cells["cSeq"].Value.ToString() != "0000")
                {
                    drow.Cells["cSeq"].Value = iLib.ToString("0000");
                    iLib++;
                }
            }
        }
        #endregion

        #region "Gestione Grid"
        /// <summary>
        /// In single-PDF mode one file, the PDF, is sent, and the count to process leaves out the
        /// PDF row: 4 rows give 3 and 1. Otherwise both labels show the row count.
        /// </summary>
        private void dgFile_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (ckMultiPdf.Checked)
            {
                lbFileDaSpedire.Text = "1";
                lbFileDaElaborare.Text = (dgFile.Rows.Count - 1).ToString();
            }
            else
            {
                lbFileDaElaborare.Text = dgFile.Rows.Count.ToString();
                lbFileDaSpedire.Text = lbFileDaElaborare.Text;
            }
        }

        /// <summary>
        /// Same counts as dgFile_RowsAdded, taken after the removal.
        /// </summary>
        private void dgFile_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (ckMultiPdf.Checked)
            {
                lbFileDaElaborare.Text = (dgFile.Rows.Count - 1).ToString();
                lbFileDaSpedire.Text = "1";
            }
            else
            {
                lbFileDaElaborare.Text = dgFile.Rows.Count.ToString();
                lbFileDaSpedire.Text = lbFileDaElaborare.Text;
            }
        }

        private void dgFile_MouseDown(object sender, MouseEventArgs e)
        {
            // Get the index of the item the mouse is below.
            rowIndexFrom = dgFile.HitTest(e.X, e.Y).RowIndex;
            if (rowIndexFrom != -1)
            {
                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                mouseBox = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                               e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
                // Reset the rectangle if the mouse is not over an item in the grid.
                mouseBox = Rectangle.Empty;
        }

        private void dgFile_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // If the mouse moves outside the rectangle, start the drag.
                if (mouseBox != Rectangle.Empty && !mouseBox.Contains(e.X, e.Y))
                {
                    // Proceed with the drag and drop, passing in the grid row.                    
                    dgFile.DoDragDrop(dgFile.Rows[rowIndexFrom], DragDropEffects.Move);
                }
            }
        }

        void dgFile_DragDrop(object sender, DragEventArgs e)
        {
            // The mouse locations are relative to the screen, so they must be 
            // converted to client coordinates.
            Point clientPoint = dgFile.PointToClient(new Point(e.X, e.Y));

            // Get the row index of the item the mouse is below.             
            rowIndexTo = dgFile.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
            // A drop onto the PDF row, or of the PDF row, is refused, so that row keeps index 0.
            if (rowIndexTo != -1 && Convert.ToString(dgFile.Rows[rowIndexTo].Cells["cSeq"].Value)  != "0000" && Convert.ToString(dgFile.Rows[rowIndexFrom].Cells["cSeq"].Value) != "0000")
            {
                int iLib;

                // If the drag operation was a move then remove and insert the row.
                if (e.Effect == DragDropEffects.Move)
                {
                    DataGridViewRow rowToMove = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                    dgFile.Rows.RemoveAt(rowIndexFrom);
                    dgFile.Rows.Insert(rowIndexTo, rowToMove);
                }

                // Renumbering after the move keeps cSeq in the new row order, and CreaFilePdf uses
                // that order for the pages.
                iLib = 1;
                foreach (DataGridViewRow drow in dgFile.Rows)
                {
                    if (Convert.ToString(drow.Cells["cSeq"].Value) != "0000")
                    {
                        drow.Cells["cSeq"].Value = iLib.ToString("0000");
                        iLib++;
                    }
                }
            }
        }

        private void dgFile_DragOver(object sender, DragEventArgs e)
        {
            // Every drag over the grid is accepted as a move, so the Move branch of
            // dgFile_DragDrop runs for every accepted drop.
            e.Effect = DragDropEffects.Move;
        }

        private void dgFile_SelectionChanged(object sender, EventArgs e)
        {

        }

        private void dgFile_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// The context menu opens only on a row other than the yellow PDF row. The row index and
        /// the click point are kept for the menu handlers.
        /// </summary>
        private void dgFile_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.dgFile.HitTest(e.X, e.Y).RowIndex >= 0)
                {
                    if (dgFile.Rows[this.dgFile.HitTest(e.X, e.Y).RowIndex].DefaultCellStyle.BackColor != Color.Yellow)
                    {
                        menuIndex = this.dgFile.HitTest(e.X, e.Y).RowIndex;
                        dgFile.Rows[menuIndex].Selected = true;
                        coX = e.X;
                        coY = e.Y;
                        mnuGrid.Show(dgFile, new Point(e.X, e.Y));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// In single-PDF mode only the yellow PDF row can be edited, which leaves its free
        /// description (at most 39 characters) as the only editable cell. In the other mode every
        /// editable cell stays open.
        /// </summary>
        private void dgFile_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (ckMultiPdf.Checked == true)
            {
                if (dgFile.Rows[e.RowIndex].DefaultCellStyle.BackColor != Color.Yellow)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// FlowLayoutPanel that keeps its scroll position when a child gets focus: returning the
        /// current AutoScrollPosition stops the strip from jumping to the clicked thumbnail.
        /// </summary>
        public class ImgPanel : FlowLayoutPanel
        {
            protected override Point ScrollToControl(Control activeControl)
            {
                return AutoScrollPosition;
            }
        }
    }
}
