/*
 * Update notice: shows the version in _Versione next to the running version, with one OK button.
 */
using System;
using System.Windows.Forms;

namespace GdLiteN
{
    /// <summary>
    /// Avviso di aggiornamento: la versione _Versione è disponibile sul server.
    /// </summary>
    public partial class frmAggBox : Form
    {
        /// <summary>
        /// Must be set before the form is shown, because the message is built in the Load handler.
        /// </summary>
        public string _Versione = string.Empty;

        public frmAggBox()
        {
            InitializeComponent();
        }

        private void frmAggBox_Load(object sender, EventArgs e)
        {
            lbMessaggio.Text = "E' disponibile la versione " + _Versione + " del programma." + Environment.NewLine +
                               "Versione attuale: " + Application.ProductVersion;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
