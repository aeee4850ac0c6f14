using System;
using System.Windows.Forms;

namespace GdLiteN
{
    static class Program
    {
        #region "Variabili Globali"
        // File Guida e parametri passati dal programma chiamante
        public static string gFileAGD = string.Empty;
        public static char[] gSep = { '/' };
        public static string[] gParametri = { "", "", "" };

        // Impostazioni utente: salvate da Uscita e rilette alla partenza
        public static string gDirImmagini = string.Empty;
        public static string gDirDaFile = string.Empty;
        public static string gDirPdf = string.Empty;
        public static bool gFileLocale;
        public static bool gFileUnicoPdf;
        public static bool gPaginaPdf;
        public static string gTitolo = string.Empty;
        public static string gSoggetto = string.Empty;
        public static string gAutore = string.Empty;

        // Impostazioni applicazione: modo di archiviazione, cliente e accessi Ftp
        public static string gServerFarm = string.Empty;
        public static string gCliente = string.Empty;
        public static string gLoginGarnetia = string.Empty;
        public static string gftpPwdGarnetia = string.Empty;
        public static string gLoginFenvobex = string.Empty;
        public static string gftpPwdFenvobex = string.Empty;

        // File sul server nella cartella Prg: aggiornamenti (INI, sezione GdLite) e descrizioni codificate
        public static string gNomeFileAgg = "GdLiteN.Agg";
        public static string gNomeFileCodificate = "DescrXXXX.Txt";
        public static int gSessione;
        #endregion

        /// <summary>
        /// Punto di ingresso: args[0] è il File Guida, args[1] i tre parametri nella forma "/p1/p2/p3".
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            gFileAGD = args.Length > 0 ? args[0] : string.Empty;
            string[] valori = (args.Length > 1 ? args[1] : string.Empty).Split(gSep);
            for (int i = 0; i < gParametri.Length; i++)
            {
                gParametri[i] = i + 1 < valori.Length ? valori[i + 1] : string.Empty;
            }

            LeggiImpostazioni();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmGdLite());
        }

        public static void LeggiImpostazioni()
        {
            var s = Properties.Settings.Default;
            gDirImmagini = s.DirImmagini;
            gDirDaFile = s.DirDaFile;
            gDirPdf = s.DirPdf;
            gFileLocale = s.FileLocale;
            gFileUnicoPdf = s.FileUnicoPdf;
            gPaginaPdf = s.PaginaPdf;
            gTitolo = s.Titolo;
            gSoggetto = s.Soggetto;
            gAutore = s.Autore;

            gServerFarm = s.ServerFarm.Trim().ToUpper();
            gCliente = s.Cliente;
            gLoginGarnetia = s.LoginGarnetia;
            gftpPwdGarnetia = s.FtpPwdGarnetia;
            gLoginFenvobex = s.LoginFenvobex;
            gftpPwdFenvobex = s.FtpPwdFenvobex;
        }
    }
}
