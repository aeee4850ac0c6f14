/*
 * Shows one help topic, chosen by number, in a read-only text box. titoli and testi are parallel
 * arrays, so topic n uses index n − 1 of both.
 */
using System;
using System.Windows.Forms;

namespace GdLiteN
{
    /// <summary>
    /// Pagine di aiuto della procedura (argomenti 1-7, come i pulsanti cmdHelp1-7).
    /// </summary>
    public partial class frmHelp : Form
    {
        /// <summary>
        /// The order must match testi, and a new topic must be added to both arrays.
        /// </summary>
        private static readonly string[] titoli =
        {
            "Importazione da Scanner", "Gestione File Immagine", "Importazione da File", "Parametri",
            "Griglia Selezionati", "Descrizioni", "Avanzate"
        };

        /// <summary>
        /// Lines are separated with \r\n, which the multiline TextBox needs to break lines.
        /// </summary>
        private static readonly string[] testi =
        {
            "Scegliere con \"....\" la cartella deposito delle immagini da Scanner.\r\n" +
            "\"Nuova Sessione\" crea la cartella S<nnnn> e avvia lo Scanner: le pagine vengono salvate come .Tiff (bianco e nero) o .Jpeg (grigi e colore) e compaiono come miniature a sinistra.\r\n" +
            "\"Aggiunge Pagina\" acquisisce un'altra pagina nella stessa sessione, \"Annulla Sessione\" cancella i file e la cartella della sessione.",

            "Un clic su una miniatura la mostra nell'anteprima; con Maiusc+clic il file viene aggiunto o tolto dalla griglia.\r\n" +
            "Il tasto destro apre il menu: Proprietà, Cancella Immagine, Stampa Immagine.\r\n" +
            "Nell'anteprima: \"Dimensioni Originali\" / \"Dimensioni Frame\", \"Ruota di 180°\" e \"Salva modifiche\". La barra sotto le miniature ne cambia la dimensione.",

            "Con \"....\" nel gruppo \"Cartella file già scannerizzati\" si scelgono uno o più file dal disco: vengono aggiunti alla griglia dei file da elaborare.",

            "\"Lasciare i file sul Disco Locale\": i file vengono copiati e non spostati nella cartella di elaborazione.\r\n" +
            "\"Creare file PDF unico\": tutti i file della griglia formano un solo PDF (riga gialla), salvato nella cartella scelta con \"....\".\r\n" +
            "\"Note nel File Pdf Unico\": aggiunge al PDF una prima pagina riepilogativa.\r\n" +
            "Le impostazioni vengono salvate all'uscita.",

            "La griglia elenca i file da elaborare. Le righe si riordinano trascinandole, la numerazione si aggiorna.\r\n" +
            "Il tasto destro apre il menu: Proprietà, Escludi da Lista, Cancella File, Visualizza File.\r\n" +
            "\"Annulla File Selezionati\" svuota l'elenco, \"Elabora File\" invia i file all'archivio documentale.",

            "Scegliere una descrizione codificata nell'elenco e premere \"Assegna Descrizione\" per la riga selezionata (o per il PDF unico).\r\n" +
            "La descrizione libera si scrive direttamente nella colonna DescrLibera della griglia.",

            "Nella scheda Avanzate: titolo, soggetto e autore del PDF unico; \"Scelta Scanner\", \"Scanner di Default\" e \"Reset Scanner\"; " +
            "le opzioni dello scanner: risoluzione, tipo colore, introduttore automatico e fronte/retro."
        };

        public frmHelp(int argomento)
        {
            InitializeComponent();
            // Out-of-range numbers are clamped: 0 or negative shows topic 1, and 9 shows topic 7
            // (index 6).
            int i = Math.Max(1, Math.Min(titoli.Length, argomento)) - 1;
            this.Text = "Help - " + titoli[i];
            txtHelp.Text = testi[i];
            // Puts the caret at the start of the text.
            txtHelp.SelectionStart = 0;
        }
    }
}
