namespace GdLiteN
{
    partial class frmGdLite
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGdLite));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.c1Ribbon = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.c1Tab1 = new C1.Win.C1Ribbon.RibbonTab();
            this.c1Tab1G1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonToolBar2 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.cmdDirImmagini = new C1.Win.C1Ribbon.RibbonButton();
            this.txtDirImmagini = new C1.Win.C1Ribbon.RibbonTextBox();
            this.ribbonToolBar1 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.cmdCapture = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdNewImg = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdAnnulla = new C1.Win.C1Ribbon.RibbonButton();
            this.c1Tab1G2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonToolBar3 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.cmdCartella = new C1.Win.C1Ribbon.RibbonButton();
            this.txtDirDaFile = new C1.Win.C1Ribbon.RibbonTextBox();
            this.ribbonToolBar6 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.ribbonButton1 = new C1.Win.C1Ribbon.RibbonButton();
            this.c1Tab1G3 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ckLocale = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ckMultiPdf = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ckPagina = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ribbonToolBar4 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.cmdFilePdf = new C1.Win.C1Ribbon.RibbonButton();
            this.txtFilePdf = new C1.Win.C1Ribbon.RibbonTextBox();
            this.c1Tab2 = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.txtTitolo = new C1.Win.C1Ribbon.RibbonTextBox();
            this.txtSoggetto = new C1.Win.C1Ribbon.RibbonTextBox();
            this.txtAutore = new C1.Win.C1Ribbon.RibbonTextBox();
            this.ribbonGroup3 = new C1.Win.C1Ribbon.RibbonGroup();
            this.cmdPanel = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdDefault = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdReset = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.lbScannerName = new C1.Win.C1Ribbon.RibbonTextBox();
            this.ribbonToolBar5 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.ckADF = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ckDuplex = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.cmdDuplex = new C1.Win.C1Ribbon.RibbonButton();
            this.comboDpi = new C1.Win.C1Ribbon.RibbonComboBox();
            this.comboScan = new C1.Win.C1Ribbon.RibbonComboBox();
            this.c1Tab3 = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup4 = new C1.Win.C1Ribbon.RibbonGroup();
            this.cmdHelp1 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp2 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp3 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp4 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp5 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp6 = new C1.Win.C1Ribbon.RibbonButton();
            this.cmdHelp7 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup5 = new C1.Win.C1Ribbon.RibbonGroup();
            this.cmdLog = new C1.Win.C1Ribbon.RibbonButton();
            this.pnImg = new System.Windows.Forms.Panel();
            this.imgApp = new System.Windows.Forms.PictureBox();
            this.imgSize = new System.Windows.Forms.TrackBar();
            this.dgFile = new System.Windows.Forms.DataGridView();
            this.cFarm = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cSeq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cCod = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cLibera = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cCartella = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cTipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbFileSpediti = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbFileDaSpedire = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lbFileDaElaborare = new System.Windows.Forms.Label();
            this.lbTipo1 = new System.Windows.Forms.Label();
            this.cmdAssegna = new System.Windows.Forms.Button();
            this.cbDescr = new System.Windows.Forms.ComboBox();
            this.cmdSalva = new System.Windows.Forms.Button();
            this.cmdRuota = new System.Windows.Forms.Button();
            this.cmdZoom = new System.Windows.Forms.Button();
            this.cmdSeleziona = new System.Windows.Forms.Button();
            this.cmdElimina = new System.Windows.Forms.Button();
            this.cmdElabora = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbStato = new System.Windows.Forms.ToolStripStatusLabel();
            this.ffImmagini = new System.Windows.Forms.OpenFileDialog();
            this.fdImmagini = new System.Windows.Forms.FolderBrowserDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmdUscita = new System.Windows.Forms.Button();
            this.lbTipo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon)).BeginInit();
            this.pnImg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgApp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgFile)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1Ribbon
            // 
            this.c1Ribbon.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon.Location = new System.Drawing.Point(0, 0);
            this.c1Ribbon.Name = "c1Ribbon";
            this.c1Ribbon.QatHolder = this.ribbonQat1;
            this.c1Ribbon.Size = new System.Drawing.Size(1085, 129);
            this.c1Ribbon.Tabs.Add(this.c1Tab1);
            this.c1Ribbon.Tabs.Add(this.c1Tab2);
            this.c1Ribbon.Tabs.Add(this.c1Tab3);
            this.c1Ribbon.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2007Silver;
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.Name = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Visible = false;
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            this.ribbonQat1.Visible = false;
            // 
            // c1Tab1
            // 
            this.c1Tab1.Groups.Add(this.c1Tab1G1);
            this.c1Tab1.Groups.Add(this.c1Tab1G2);
            this.c1Tab1.Groups.Add(this.c1Tab1G3);
            this.c1Tab1.Image = ((System.Drawing.Image)(resources.GetObject("c1Tab1.Image")));
            this.c1Tab1.Name = "c1Tab1";
            this.c1Tab1.Text = "Gestione";
            // 
            // c1Tab1G1
            // 
            this.c1Tab1G1.Items.Add(this.ribbonToolBar2);
            this.c1Tab1G1.Items.Add(this.ribbonToolBar1);
            this.c1Tab1G1.Name = "c1Tab1G1";
            this.c1Tab1G1.Text = "Cartella deposito immagini da Scanner";
            // 
            // ribbonToolBar2
            // 
            this.ribbonToolBar2.Items.Add(this.cmdDirImmagini);
            this.ribbonToolBar2.Items.Add(this.txtDirImmagini);
            this.ribbonToolBar2.Name = "ribbonToolBar2";
            // 
            // cmdDirImmagini
            // 
            this.cmdDirImmagini.Name = "cmdDirImmagini";
            this.cmdDirImmagini.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdDirImmagini.SmallImage")));
            this.cmdDirImmagini.Text = "....";
            this.cmdDirImmagini.ToolTip = "Scelta Cartella";
            this.cmdDirImmagini.Click += new System.EventHandler(this.cmdDirImmagini_Click);
            // 
            // txtDirImmagini
            // 
            this.txtDirImmagini.Name = "txtDirImmagini";
            this.txtDirImmagini.TextAreaWidth = 250;
            // 
            // ribbonToolBar1
            // 
            this.ribbonToolBar1.Items.Add(this.cmdCapture);
            this.ribbonToolBar1.Items.Add(this.cmdNewImg);
            this.ribbonToolBar1.Items.Add(this.cmdAnnulla);
            this.ribbonToolBar1.Name = "ribbonToolBar1";
            // 
            // cmdCapture
            // 
            this.cmdCapture.Name = "cmdCapture";
            this.cmdCapture.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdCapture.SmallImage")));
            this.cmdCapture.Text = "Nuova Sessione";
            this.cmdCapture.ToolTip = "Attiva nuova sessione Scanner";
            this.cmdCapture.Click += new System.EventHandler(this.cmdCapture_Click);
            // 
            // cmdNewImg
            // 
            this.cmdNewImg.Name = "cmdNewImg";
            this.cmdNewImg.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdNewImg.SmallImage")));
            this.cmdNewImg.Text = "Aggiunge Pagina";
            this.cmdNewImg.ToolTip = "Aggiunge una pagina alla sessione";
            this.cmdNewImg.Click += new System.EventHandler(this.cmdNewImg_Click);
            // 
            // cmdAnnulla
            // 
            this.cmdAnnulla.Name = "cmdAnnulla";
            this.cmdAnnulla.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdAnnulla.SmallImage")));
            this.cmdAnnulla.Text = "Annulla Sessione";
            this.cmdAnnulla.ToolTip = "Annulla tutti i file della sessione";
            this.cmdAnnulla.Click += new System.EventHandler(this.cmdAnnulla_Click);
            // 
            // c1Tab1G2
            // 
            this.c1Tab1G2.Items.Add(this.ribbonToolBar3);
            this.c1Tab1G2.Items.Add(this.ribbonToolBar6);
            this.c1Tab1G2.Name = "c1Tab1G2";
            this.c1Tab1G2.Text = "Cartella file già scannerizzati";
            // 
            // ribbonToolBar3
            // 
            this.ribbonToolBar3.Items.Add(this.cmdCartella);
            this.ribbonToolBar3.Items.Add(this.txtDirDaFile);
            this.ribbonToolBar3.Name = "ribbonToolBar3";
            // 
            // cmdCartella
            // 
            this.cmdCartella.Name = "cmdCartella";
            this.cmdCartella.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdCartella.SmallImage")));
            this.cmdCartella.Text = "....";
            this.cmdCartella.ToolTip = "Scelta Cartella";
            this.cmdCartella.Click += new System.EventHandler(this.cmdCartella_Click);
            // 
            // txtDirDaFile
            // 
            this.txtDirDaFile.Name = "txtDirDaFile";
            this.txtDirDaFile.TextAreaWidth = 210;
            // 
            // ribbonToolBar6
            // 
            this.ribbonToolBar6.Items.Add(this.ribbonButton1);
            this.ribbonToolBar6.Name = "ribbonToolBar6";
            // 
            // ribbonButton1
            // 
            this.ribbonButton1.Name = "ribbonButton1";
            // 
            // c1Tab1G3
            // 
            this.c1Tab1G3.Items.Add(this.ckLocale);
            this.c1Tab1G3.Items.Add(this.ckMultiPdf);
            this.c1Tab1G3.Items.Add(this.ckPagina);
            this.c1Tab1G3.Items.Add(this.ribbonToolBar4);
            this.c1Tab1G3.Name = "c1Tab1G3";
            this.c1Tab1G3.Text = "Parametri";
            // 
            // ckLocale
            // 
            this.ckLocale.Name = "ckLocale";
            this.ckLocale.SmallImage = ((System.Drawing.Image)(resources.GetObject("ckLocale.SmallImage")));
            this.ckLocale.Text = "Lasciare i file sul Disco Locale";
            this.ckLocale.ToolTip = "I file rimangono sul disco";
            this.ckLocale.CheckedChanged += new System.EventHandler(this.ckLocale_CheckedChanged);
            // 
            // ckMultiPdf
            // 
            this.ckMultiPdf.Name = "ckMultiPdf";
            this.ckMultiPdf.SmallImage = ((System.Drawing.Image)(resources.GetObject("ckMultiPdf.SmallImage")));
            this.ckMultiPdf.Text = "Creare file PDF unico";
            this.ckMultiPdf.ToolTip = "Creazione di un unico File PDF con tutti i file selezionati";
            this.ckMultiPdf.CheckedChanged += new System.EventHandler(this.ckMultiPdf_CheckedChanged);
            // 
            // ckPagina
            // 
            this.ckPagina.Name = "ckPagina";
            this.ckPagina.SmallImage = ((System.Drawing.Image)(resources.GetObject("ckPagina.SmallImage")));
            this.ckPagina.Text = "Note nel File Pdf Unico";
            this.ckPagina.ToolTip = "Crea la prima pagina riepilogativa";
            this.ckPagina.CheckedChanged += new System.EventHandler(this.ckPagina_CheckedChanged);
            // 
            // ribbonToolBar4
            // 
            this.ribbonToolBar4.Items.Add(this.cmdFilePdf);
            this.ribbonToolBar4.Items.Add(this.txtFilePdf);
            this.ribbonToolBar4.Name = "ribbonToolBar4";
            // 
            // cmdFilePdf
            // 
            this.cmdFilePdf.Name = "cmdFilePdf";
            this.cmdFilePdf.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdFilePdf.SmallImage")));
            this.cmdFilePdf.Text = "....";
            this.cmdFilePdf.ToolTip = "Scelta Cartella";
            this.cmdFilePdf.Click += new System.EventHandler(this.cmdFilePdf_Click);
            // 
            // txtFilePdf
            // 
            this.txtFilePdf.Name = "txtFilePdf";
            this.txtFilePdf.TextAreaWidth = 210;
            // 
            // c1Tab2
            // 
            this.c1Tab2.Groups.Add(this.ribbonGroup1);
            this.c1Tab2.Groups.Add(this.ribbonGroup3);
            this.c1Tab2.Groups.Add(this.ribbonGroup2);
            this.c1Tab2.Image = ((System.Drawing.Image)(resources.GetObject("c1Tab2.Image")));
            this.c1Tab2.Name = "c1Tab2";
            this.c1Tab2.Text = "Avanzate";
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.Items.Add(this.txtTitolo);
            this.ribbonGroup1.Items.Add(this.txtSoggetto);
            this.ribbonGroup1.Items.Add(this.txtAutore);
            this.ribbonGroup1.Name = "ribbonGroup1";
            this.ribbonGroup1.Text = "Parametri File PDF unico";
            // 
            // txtTitolo
            // 
            this.txtTitolo.GapBeforeTextArea = 40;
            this.txtTitolo.Label = "Titolo";
            this.txtTitolo.Name = "txtTitolo";
            this.txtTitolo.TextAreaWidth = 180;
            this.txtTitolo.LostFocus += new System.EventHandler(this.txtTitolo_LostFocus);
            // 
            // txtSoggetto
            // 
            this.txtSoggetto.GapBeforeTextArea = 23;
            this.txtSoggetto.Label = "Soggetto";
            this.txtSoggetto.Name = "txtSoggetto";
            this.txtSoggetto.TextAreaWidth = 180;
            this.txtSoggetto.LostFocus += new System.EventHandler(this.txtSoggetto_LostFocus);
            // 
            // txtAutore
            // 
            this.txtAutore.GapBeforeTextArea = 35;
            this.txtAutore.Label = "Autore";
            this.txtAutore.Name = "txtAutore";
            this.txtAutore.TextAreaWidth = 180;
            this.txtAutore.LostFocus += new System.EventHandler(this.txtAutore_LostFocus);
            // 
            // ribbonGroup3
            // 
            this.ribbonGroup3.Items.Add(this.cmdPanel);
            this.ribbonGroup3.Items.Add(this.cmdDefault);
            this.ribbonGroup3.Items.Add(this.cmdReset);
            this.ribbonGroup3.Name = "ribbonGroup3";
            this.ribbonGroup3.Text = "Comandi Scanner";
            // 
            // cmdPanel
            // 
            this.cmdPanel.Name = "cmdPanel";
            this.cmdPanel.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdPanel.SmallImage")));
            this.cmdPanel.Text = "Scelta Scanner";
            this.cmdPanel.Click += new System.EventHandler(this.cmdPanel_Click);
            // 
            // cmdDefault
            // 
            this.cmdDefault.Name = "cmdDefault";
            this.cmdDefault.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdDefault.SmallImage")));
            this.cmdDefault.Text = "Scanner di Default";
            this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // cmdReset
            // 
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdReset.SmallImage")));
            this.cmdReset.Text = "Reset Scanner";
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // ribbonGroup2
            // 
            this.ribbonGroup2.Items.Add(this.lbScannerName);
            this.ribbonGroup2.Items.Add(this.ribbonToolBar5);
            this.ribbonGroup2.Items.Add(this.comboDpi);
            this.ribbonGroup2.Items.Add(this.comboScan);
            this.ribbonGroup2.Name = "ribbonGroup2";
            this.ribbonGroup2.Text = "Opzioni Scanner";
            // 
            // lbScannerName
            // 
            this.lbScannerName.Label = "Scanner";
            this.lbScannerName.Name = "lbScannerName";
            this.lbScannerName.TextAreaWidth = 350;
            // 
            // ribbonToolBar5
            // 
            this.ribbonToolBar5.Items.Add(this.ckADF);
            this.ribbonToolBar5.Items.Add(this.ckDuplex);
            this.ribbonToolBar5.Items.Add(this.cmdDuplex);
            this.ribbonToolBar5.Name = "ribbonToolBar5";
            // 
            // ckADF
            // 
            this.ckADF.Name = "ckADF";
            this.ckADF.Text = "Introduttore Automatico (ADF)";
            this.ckADF.ToolTip = "Supporta l'introduttore automatico per più fogli";
            // 
            // ckDuplex
            // 
            this.ckDuplex.Name = "ckDuplex";
            this.ckDuplex.Text = "Supporta Fronte Retro";
            this.ckDuplex.ToolTip = "Lo scanner è abilitato al Fronte / Retro";
            // 
            // cmdDuplex
            // 
            this.cmdDuplex.Name = "cmdDuplex";
            this.cmdDuplex.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdDuplex.SmallImage")));
            this.cmdDuplex.Text = "Abilita Fronte Retro";
            this.cmdDuplex.ToolTip = "Si attiva lo csanner per Fronte Retro";
            this.cmdDuplex.Click += new System.EventHandler(this.cmdDuplex_Click);
            // 
            // comboDpi
            // 
            this.comboDpi.Label = "Risoluzione";
            this.comboDpi.Name = "comboDpi";
            this.comboDpi.ToolTip = "Setta la risoluzione di scannerizzazione";
            this.comboDpi.SelectedIndexChanged += new System.EventHandler(this.comboDpi_SelectedIndexChanged);
            // 
            // comboScan
            // 
            this.comboScan.Label = "Tipo Colore";
            this.comboScan.Name = "comboScan";
            this.comboScan.ToolTip = "Sceglie se Bianco/Nero, Grigi o Colore";
            this.comboScan.SelectedIndexChanged += new System.EventHandler(this.comboScan_SelectedIndexChanged);
            // 
            // c1Tab3
            // 
            this.c1Tab3.Groups.Add(this.ribbonGroup4);
            this.c1Tab3.Groups.Add(this.ribbonGroup5);
            this.c1Tab3.Image = ((System.Drawing.Image)(resources.GetObject("c1Tab3.Image")));
            this.c1Tab3.Name = "c1Tab3";
            this.c1Tab3.Text = "Aiuto";
            // 
            // ribbonGroup4
            // 
            this.ribbonGroup4.Items.Add(this.cmdHelp1);
            this.ribbonGroup4.Items.Add(this.cmdHelp2);
            this.ribbonGroup4.Items.Add(this.cmdHelp3);
            this.ribbonGroup4.Items.Add(this.cmdHelp4);
            this.ribbonGroup4.Items.Add(this.cmdHelp5);
            this.ribbonGroup4.Items.Add(this.cmdHelp6);
            this.ribbonGroup4.Items.Add(this.cmdHelp7);
            this.ribbonGroup4.Name = "ribbonGroup4";
            this.ribbonGroup4.Text = "Help di Procedura";
            // 
            // cmdHelp1
            // 
            this.cmdHelp1.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp1.LargeImage")));
            this.cmdHelp1.Name = "cmdHelp1";
            this.cmdHelp1.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp1.SmallImage")));
            this.cmdHelp1.Text = "Importazione da Scanner";
            this.cmdHelp1.Click += new System.EventHandler(this.cmdHelp1_Click);
            // 
            // cmdHelp2
            // 
            this.cmdHelp2.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp2.LargeImage")));
            this.cmdHelp2.Name = "cmdHelp2";
            this.cmdHelp2.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp2.SmallImage")));
            this.cmdHelp2.Text = "Gestione File Immagine";
            this.cmdHelp2.Click += new System.EventHandler(this.cmdHelp2_Click);
            // 
            // cmdHelp3
            // 
            this.cmdHelp3.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp3.LargeImage")));
            this.cmdHelp3.Name = "cmdHelp3";
            this.cmdHelp3.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp3.SmallImage")));
            this.cmdHelp3.Text = "Importazione da File";
            this.cmdHelp3.Click += new System.EventHandler(this.cmdHelp3_Click);
            // 
            // cmdHelp4
            // 
            this.cmdHelp4.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp4.LargeImage")));
            this.cmdHelp4.Name = "cmdHelp4";
            this.cmdHelp4.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp4.SmallImage")));
            this.cmdHelp4.Text = "Parametri";
            this.cmdHelp4.Click += new System.EventHandler(this.cmdHelp4_Click);
            // 
            // cmdHelp5
            // 
            this.cmdHelp5.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp5.LargeImage")));
            this.cmdHelp5.Name = "cmdHelp5";
            this.cmdHelp5.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp5.SmallImage")));
            this.cmdHelp5.Text = "Griglia Selezionati";
            this.cmdHelp5.Click += new System.EventHandler(this.cmdHelp5_Click);
            // 
            // cmdHelp6
            // 
            this.cmdHelp6.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp6.LargeImage")));
            this.cmdHelp6.Name = "cmdHelp6";
            this.cmdHelp6.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp6.SmallImage")));
            this.cmdHelp6.Text = "Descrizioni";
            this.cmdHelp6.Click += new System.EventHandler(this.cmdHelp6_Click);
            // 
            // cmdHelp7
            // 
            this.cmdHelp7.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp7.LargeImage")));
            this.cmdHelp7.Name = "cmdHelp7";
            this.cmdHelp7.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdHelp7.SmallImage")));
            this.cmdHelp7.Text = "Avanzate";
            this.cmdHelp7.Click += new System.EventHandler(this.cmdHelp7_Click);
            // 
            // ribbonGroup5
            // 
            this.ribbonGroup5.Items.Add(this.cmdLog);
            this.ribbonGroup5.Name = "ribbonGroup5";
            this.ribbonGroup5.Text = "Log Operazioni";
            // 
            // cmdLog
            // 
            this.cmdLog.LargeImage = ((System.Drawing.Image)(resources.GetObject("cmdLog.LargeImage")));
            this.cmdLog.Name = "cmdLog";
            this.cmdLog.SmallImage = ((System.Drawing.Image)(resources.GetObject("cmdLog.SmallImage")));
            this.cmdLog.Text = "Visualizza Log";
            this.cmdLog.Click += new System.EventHandler(this.cmdLog_Click);
            // 
            // pnImg
            // 
            this.pnImg.AutoScroll = true;
            this.pnImg.Controls.Add(this.imgApp);
            this.pnImg.Location = new System.Drawing.Point(230, 133);
            this.pnImg.Name = "pnImg";
            this.pnImg.Size = new System.Drawing.Size(406, 559);
            this.pnImg.TabIndex = 29;
            // 
            // imgApp
            // 
            this.imgApp.BackColor = System.Drawing.Color.White;
            this.imgApp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imgApp.Location = new System.Drawing.Point(1, -1);
            this.imgApp.Name = "imgApp";
            this.imgApp.Size = new System.Drawing.Size(403, 560);
            this.imgApp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgApp.TabIndex = 16;
            this.imgApp.TabStop = false;
            this.imgApp.WaitOnLoad = true;
            // 
            // imgSize
            // 
            this.imgSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgSize.AutoSize = false;
            this.imgSize.LargeChange = 1;
            this.imgSize.Location = new System.Drawing.Point(6, 667);
            this.imgSize.Maximum = 2;
            this.imgSize.Name = "imgSize";
            this.imgSize.Size = new System.Drawing.Size(220, 23);
            this.imgSize.TabIndex = 36;
            this.imgSize.TickStyle = System.Windows.Forms.TickStyle.None;
            this.imgSize.Value = 1;
            this.imgSize.ValueChanged += new System.EventHandler(this.imgSize_ValueChanged);
            // 
            // dgFile
            // 
            this.dgFile.AllowDrop = true;
            this.dgFile.AllowUserToAddRows = false;
            this.dgFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cFarm,
            this.cSeq,
            this.cCod,
            this.cLibera,
            this.cCartella,
            this.cFile,
            this.cTipo});
            this.dgFile.Location = new System.Drawing.Point(641, 254);
            this.dgFile.MultiSelect = false;
            this.dgFile.Name = "dgFile";
            this.dgFile.RowHeadersWidth = 20;
            this.dgFile.Size = new System.Drawing.Size(439, 270);
            this.dgFile.TabIndex = 55;
            this.dgFile.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgFile_CellBeginEdit);
            this.dgFile.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFile_CellContentClick);
            this.dgFile.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgFile_RowsAdded);
            this.dgFile.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgFile_RowsRemoved);
            this.dgFile.SelectionChanged += new System.EventHandler(this.dgFile_SelectionChanged);
            this.dgFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgFile_DragDrop);
            this.dgFile.DragOver += new System.Windows.Forms.DragEventHandler(this.dgFile_DragOver);
            this.dgFile.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgFile_MouseClick);
            this.dgFile.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgFile_MouseDown);
            this.dgFile.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dgFile_MouseMove);
            // 
            // cFarm
            // 
            this.cFarm.HeaderText = "Arch.";
            this.cFarm.Name = "cFarm";
            this.cFarm.ReadOnly = true;
            this.cFarm.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.cFarm.Width = 36;
            // 
            // cSeq
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.cSeq.DefaultCellStyle = dataGridViewCellStyle1;
            this.cSeq.HeaderText = "Seq.";
            this.cSeq.Name = "cSeq";
            this.cSeq.ReadOnly = true;
            this.cSeq.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cSeq.Width = 48;
            // 
            // cCod
            // 
            this.cCod.HeaderText = "Descr.Codificata";
            this.cCod.Name = "cCod";
            this.cCod.ReadOnly = true;
            this.cCod.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cCod.Width = 150;
            // 
            // cLibera
            // 
            this.cLibera.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cLibera.HeaderText = "DescrLibera";
            this.cLibera.MaxInputLength = 39;
            this.cLibera.Name = "cLibera";
            this.cLibera.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cCartella
            // 
            this.cCartella.HeaderText = "Cartella";
            this.cCartella.Name = "cCartella";
            this.cCartella.ReadOnly = true;
            this.cCartella.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cCartella.Visible = false;
            // 
            // cFile
            // 
            this.cFile.HeaderText = "File";
            this.cFile.Name = "cFile";
            this.cFile.ReadOnly = true;
            this.cFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cFile.Visible = false;
            // 
            // cTipo
            // 
            this.cTipo.HeaderText = "Tipo";
            this.cTipo.Name = "cTipo";
            this.cTipo.ReadOnly = true;
            this.cTipo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.cTipo.Visible = false;
            // 
            // lbFileSpediti
            // 
            this.lbFileSpediti.BackColor = System.Drawing.Color.White;
            this.lbFileSpediti.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbFileSpediti.ForeColor = System.Drawing.Color.Black;
            this.lbFileSpediti.Location = new System.Drawing.Point(1010, 578);
            this.lbFileSpediti.Name = "lbFileSpediti";
            this.lbFileSpediti.Size = new System.Drawing.Size(60, 20);
            this.lbFileSpediti.TabIndex = 66;
            this.lbFileSpediti.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(960, 584);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(48, 13);
            this.label8.TabIndex = 65;
            this.label8.Text = "Elaborati";
            // 
            // lbFileDaSpedire
            // 
            this.lbFileDaSpedire.BackColor = System.Drawing.Color.White;
            this.lbFileDaSpedire.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbFileDaSpedire.ForeColor = System.Drawing.Color.Black;
            this.lbFileDaSpedire.Location = new System.Drawing.Point(868, 578);
            this.lbFileDaSpedire.Name = "lbFileDaSpedire";
            this.lbFileDaSpedire.Size = new System.Drawing.Size(60, 20);
            this.lbFileDaSpedire.TabIndex = 64;
            this.lbFileDaSpedire.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(797, 584);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 13);
            this.label7.TabIndex = 63;
            this.label7.Text = "Da Elaborare";
            // 
            // lbFileDaElaborare
            // 
            this.lbFileDaElaborare.BackColor = System.Drawing.Color.White;
            this.lbFileDaElaborare.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbFileDaElaborare.ForeColor = System.Drawing.Color.Black;
            this.lbFileDaElaborare.Location = new System.Drawing.Point(717, 578);
            this.lbFileDaElaborare.Name = "lbFileDaElaborare";
            this.lbFileDaElaborare.Size = new System.Drawing.Size(60, 20);
            this.lbFileDaElaborare.TabIndex = 62;
            this.lbFileDaElaborare.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbTipo1
            // 
            this.lbTipo1.AutoSize = true;
            this.lbTipo1.ForeColor = System.Drawing.Color.White;
            this.lbTipo1.Location = new System.Drawing.Point(648, 583);
            this.lbTipo1.Name = "lbTipo1";
            this.lbTipo1.Size = new System.Drawing.Size(58, 13);
            this.lbTipo1.TabIndex = 61;
            this.lbTipo1.Text = "Selezionati";
            // 
            // cmdAssegna
            // 
            this.cmdAssegna.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdAssegna.FlatAppearance.BorderSize = 0;
            this.cmdAssegna.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAssegna.ForeColor = System.Drawing.Color.Yellow;
            this.cmdAssegna.Location = new System.Drawing.Point(642, 613);
            this.cmdAssegna.Name = "cmdAssegna";
            this.cmdAssegna.Size = new System.Drawing.Size(116, 20);
            this.cmdAssegna.TabIndex = 69;
            this.cmdAssegna.Text = "Assegna &Descrizione";
            this.cmdAssegna.UseVisualStyleBackColor = true;
            this.cmdAssegna.Click += new System.EventHandler(this.cmdAssegna_Click);
            // 
            // cbDescr
            // 
            this.cbDescr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDescr.FormattingEnabled = true;
            this.cbDescr.Items.AddRange(new object[] {
            ""});
            this.cbDescr.Location = new System.Drawing.Point(764, 613);
            this.cbDescr.Name = "cbDescr";
            this.cbDescr.Size = new System.Drawing.Size(302, 21);
            this.cbDescr.TabIndex = 67;
            // 
            // cmdSalva
            // 
            this.cmdSalva.Location = new System.Drawing.Point(645, 200);
            this.cmdSalva.Name = "cmdSalva";
            this.cmdSalva.Size = new System.Drawing.Size(111, 26);
            this.cmdSalva.TabIndex = 72;
            this.cmdSalva.Text = "Salva modifiche";
            this.cmdSalva.UseVisualStyleBackColor = true;
            this.cmdSalva.Click += new System.EventHandler(this.cmdSalva_Click);
            // 
            // cmdRuota
            // 
            this.cmdRuota.Location = new System.Drawing.Point(645, 168);
            this.cmdRuota.Name = "cmdRuota";
            this.cmdRuota.Size = new System.Drawing.Size(111, 26);
            this.cmdRuota.TabIndex = 71;
            this.cmdRuota.Text = "Ruota di 180°";
            this.cmdRuota.UseVisualStyleBackColor = true;
            this.cmdRuota.Click += new System.EventHandler(this.cmdRuota_Click);
            // 
            // cmdZoom
            // 
            this.cmdZoom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.cmdZoom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdZoom.Location = new System.Drawing.Point(645, 136);
            this.cmdZoom.Name = "cmdZoom";
            this.cmdZoom.Size = new System.Drawing.Size(111, 26);
            this.cmdZoom.TabIndex = 70;
            this.cmdZoom.Text = "Dimensioni Originali";
            this.cmdZoom.UseVisualStyleBackColor = true;
            this.cmdZoom.Click += new System.EventHandler(this.cmdZoom_Click);
            // 
            // cmdSeleziona
            // 
            this.cmdSeleziona.Location = new System.Drawing.Point(7, 637);
            this.cmdSeleziona.Name = "cmdSeleziona";
            this.cmdSeleziona.Size = new System.Drawing.Size(212, 26);
            this.cmdSeleziona.TabIndex = 73;
            this.cmdSeleziona.Text = "Seleziona tutte le Immagini";
            this.cmdSeleziona.UseVisualStyleBackColor = true;
            this.cmdSeleziona.Click += new System.EventHandler(this.cmdSeleziona_Click);
            // 
            // cmdElimina
            // 
            this.cmdElimina.Location = new System.Drawing.Point(648, 530);
            this.cmdElimina.Name = "cmdElimina";
            this.cmdElimina.Size = new System.Drawing.Size(131, 28);
            this.cmdElimina.TabIndex = 75;
            this.cmdElimina.Text = "Annulla File Selezionati";
            this.cmdElimina.UseVisualStyleBackColor = true;
            this.cmdElimina.Click += new System.EventHandler(this.cmdElimina_Click);
            // 
            // cmdElabora
            // 
            this.cmdElabora.Location = new System.Drawing.Point(940, 530);
            this.cmdElabora.Name = "cmdElabora";
            this.cmdElabora.Size = new System.Drawing.Size(131, 28);
            this.cmdElabora.TabIndex = 74;
            this.cmdElabora.Text = "&Elabora File";
            this.cmdElabora.UseVisualStyleBackColor = true;
            this.cmdElabora.Click += new System.EventHandler(this.cmdElabora_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbStato});
            this.statusStrip1.Location = new System.Drawing.Point(0, 695);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1085, 22);
            this.statusStrip1.TabIndex = 76;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbStato
            // 
            this.lbStato.AutoSize = false;
            this.lbStato.BackColor = System.Drawing.Color.White;
            this.lbStato.Name = "lbStato";
            this.lbStato.Size = new System.Drawing.Size(300, 17);
            // 
            // ffImmagini
            // 
            this.ffImmagini.FileOk += new System.ComponentModel.CancelEventHandler(this.ffImmagini_FileOk);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(1022, 133);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 42);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 77;
            this.pictureBox1.TabStop = false;
            // 
            // cmdUscita
            // 
            this.cmdUscita.Location = new System.Drawing.Point(956, 200);
            this.cmdUscita.Name = "cmdUscita";
            this.cmdUscita.Size = new System.Drawing.Size(111, 26);
            this.cmdUscita.TabIndex = 79;
            this.cmdUscita.Text = "Uscita";
            this.cmdUscita.UseVisualStyleBackColor = true;
            this.cmdUscita.Click += new System.EventHandler(this.cmdUscita_Click);
            // 
            // lbTipo
            // 
            this.lbTipo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTipo.ForeColor = System.Drawing.Color.White;
            this.lbTipo.Location = new System.Drawing.Point(780, 139);
            this.lbTipo.Name = "lbTipo";
            this.lbTipo.Size = new System.Drawing.Size(228, 37);
            this.lbTipo.TabIndex = 81;
            // 
            // frmGdLite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(1085, 717);
            this.Controls.Add(this.lbTipo);
            this.Controls.Add(this.cmdUscita);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.cmdElimina);
            this.Controls.Add(this.cmdElabora);
            this.Controls.Add(this.cmdSeleziona);
            this.Controls.Add(this.cmdSalva);
            this.Controls.Add(this.cmdRuota);
            this.Controls.Add(this.cmdZoom);
            this.Controls.Add(this.cmdAssegna);
            this.Controls.Add(this.cbDescr);
            this.Controls.Add(this.lbFileSpediti);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lbFileDaSpedire);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lbFileDaElaborare);
            this.Controls.Add(this.lbTipo1);
            this.Controls.Add(this.dgFile);
            this.Controls.Add(this.imgSize);
            this.Controls.Add(this.pnImg);
            this.Controls.Add(this.c1Ribbon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGdLite";
            this.Text = "Gestione Documentale";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGdLite_FormClosing);
            this.Load += new System.EventHandler(this.frmGdLite_Load);
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon)).EndInit();
            this.pnImg.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imgApp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgFile)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1Ribbon.C1Ribbon c1Ribbon;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab c1Tab1;
        private C1.Win.C1Ribbon.RibbonGroup c1Tab1G1;
        private C1.Win.C1Ribbon.RibbonGroup c1Tab1G2;
        private C1.Win.C1Ribbon.RibbonTab c1Tab2;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        private C1.Win.C1Ribbon.RibbonGroup c1Tab1G3;
        private C1.Win.C1Ribbon.RibbonCheckBox ckLocale;
        private C1.Win.C1Ribbon.RibbonCheckBox ckMultiPdf;
        private C1.Win.C1Ribbon.RibbonCheckBox ckPagina;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar2;
        private C1.Win.C1Ribbon.RibbonButton cmdDirImmagini;
        private C1.Win.C1Ribbon.RibbonTextBox txtDirImmagini;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar1;
        private C1.Win.C1Ribbon.RibbonButton cmdCapture;
        private C1.Win.C1Ribbon.RibbonButton cmdNewImg;
        private C1.Win.C1Ribbon.RibbonButton cmdAnnulla;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar3;
        private C1.Win.C1Ribbon.RibbonButton cmdCartella;
        private C1.Win.C1Ribbon.RibbonTextBox txtDirDaFile;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar4;
        private C1.Win.C1Ribbon.RibbonButton cmdFilePdf;
        private C1.Win.C1Ribbon.RibbonTextBox txtFilePdf;
        private C1.Win.C1Ribbon.RibbonTextBox txtTitolo;
        private C1.Win.C1Ribbon.RibbonTextBox txtSoggetto;
        private C1.Win.C1Ribbon.RibbonTextBox txtAutore;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup2;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup3;
        private C1.Win.C1Ribbon.RibbonButton cmdPanel;
        private C1.Win.C1Ribbon.RibbonButton cmdDefault;
        private C1.Win.C1Ribbon.RibbonButton cmdReset;
        private C1.Win.C1Ribbon.RibbonTextBox lbScannerName;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar5;
        private C1.Win.C1Ribbon.RibbonCheckBox ckADF;
        private C1.Win.C1Ribbon.RibbonCheckBox ckDuplex;
        private C1.Win.C1Ribbon.RibbonButton cmdDuplex;
        private C1.Win.C1Ribbon.RibbonComboBox comboDpi;
        private C1.Win.C1Ribbon.RibbonComboBox comboScan;
        private System.Windows.Forms.Panel pnImg;
        private System.Windows.Forms.PictureBox imgApp;
        private System.Windows.Forms.TrackBar imgSize;
        private System.Windows.Forms.DataGridView dgFile;
        private System.Windows.Forms.Label lbFileSpediti;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbFileDaSpedire;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbFileDaElaborare;
        private System.Windows.Forms.Label lbTipo1;
        private System.Windows.Forms.Button cmdAssegna;
        private System.Windows.Forms.ComboBox cbDescr;
        private System.Windows.Forms.Button cmdSalva;
        private System.Windows.Forms.Button cmdRuota;
        private System.Windows.Forms.Button cmdZoom;
        private System.Windows.Forms.Button cmdSeleziona;
        private System.Windows.Forms.Button cmdElimina;
        private System.Windows.Forms.Button cmdElabora;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.OpenFileDialog ffImmagini;
        private System.Windows.Forms.FolderBrowserDialog fdImmagini;
        private System.Windows.Forms.PictureBox pictureBox1;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar6;
        private C1.Win.C1Ribbon.RibbonButton ribbonButton1;
        private System.Windows.Forms.Button cmdUscita;
        private C1.Win.C1Ribbon.RibbonTab c1Tab3;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup4;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp1;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp2;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp3;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp4;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp5;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp6;
        private C1.Win.C1Ribbon.RibbonButton cmdHelp7;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup5;
        private C1.Win.C1Ribbon.RibbonButton cmdLog;
        private System.Windows.Forms.DataGridViewCheckBoxColumn cFarm;
        private System.Windows.Forms.DataGridViewTextBoxColumn cSeq;
        private System.Windows.Forms.DataGridViewTextBoxColumn cCod;
        private System.Windows.Forms.DataGridViewTextBoxColumn cLibera;
        private System.Windows.Forms.DataGridViewTextBoxColumn cCartella;
        private System.Windows.Forms.DataGridViewTextBoxColumn cFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn cTipo;
        private System.Windows.Forms.ToolStripStatusLabel lbStato;
        private System.Windows.Forms.Label lbTipo;
    }
}
