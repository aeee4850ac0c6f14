/*
 * Lists a file's properties from one semicolon-separated string, pairing the fields in order with
 * the labels in etichette.
 */
using System;
using System.Windows.Forms;

namespace GdLiteN
{
    /// <summary>
    /// Proprietà di un file: "data;dimensione KB;estensione;altezza;larghezza;dpi orizzontali;dpi verticali;percorso".
    /// </summary>
    public partial class frmPopUpProp : Form
    {
        private static readonly string[] etichette = { "Data", "Dimensione", "Estensione", "Altezza", "Larghezza", "DPI Orizzontali", "DPI Verticali", "Percorso" };

        public frmPopUpProp(string proprieta)
        {
            InitializeComponent();
            string[] valori = proprieta.Split(';');
            for (int i = 0; i < etichette.Length; i++)
            {
                // Missing fields show as empty and extra ones are ignored: "a;b" fills only Data
                // and Dimensione.
                lvProprieta.Items.Add(new ListViewItem(new[] { etichette[i], i < valori.Length ? valori[i].Trim() : "" }));
            }
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
