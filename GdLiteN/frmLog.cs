using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace GdLiteN
{
    /// <summary>
    /// Visualizza, in sola lettura, il file di Log del programma.
    /// </summary>
    public partial class frmLog : Form
    {
        public frmLog(string fileLog)
        {
            InitializeComponent();
            this.Text = "Log Operazioni - " + Path.GetFileName(fileLog);
            try
            {
                // il Log può essere aperto in scrittura da UtLog: lettura condivisa
                using (var fs = new FileStream(fileLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var sr = new StreamReader(fs, Encoding.Default))
                {
                    txtLog.Text = sr.ReadToEnd();
                }
            }
            catch
            {
                txtLog.Text = "File di Log non disponibile: " + fileLog;
            }
            txtLog.SelectionStart = txtLog.TextLength;
        }
    }
}
