using System;
using System.IO;
using System.Text.RegularExpressions;
using Garnetia.Utility;

namespace GdLiteN
{
    /// <summary>
    /// Operazioni sulle cartelle del programma: pulizia, sessioni di scansione, pagine.
    /// </summary>
    public class GestioneFile
    {
        #region "Cancellazioni"
        /// <summary> Cancella i file della cartella che rispondono alla maschera (come su Windows, senza distinguere maiuscole) </summary>
        public void CancellaFile(string cartella, string maschera)
        {
            if (!Directory.Exists(cartella))
            {
                return;
            }
            // "*.*" su Windows comprende anche i file senza estensione
            string modello = maschera == "*.*" ? "*" : maschera;
            var regola = new Regex("^" + Regex.Escape(modello).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            foreach (string file in Directory.GetFiles(cartella))
            {
                if (regola.IsMatch(Path.GetFileName(file)))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                        // file in uso: resta
                    }
                }
            }
        }

        /// <summary> Elimina le cartelle di sessione S<nnnn> rimaste vuote </summary>
        public void CancellaDirVuote(string cartella)
        {
            if (!Directory.Exists(cartella))
            {
                return;
            }
            foreach (string dir in Directory.GetDirectories(cartella))
            {
                if (NumeroSessione(dir) > 0 && Directory.GetFileSystemEntries(dir).Length == 0)
                {
                    Directory.Delete(dir);
                }
            }
        }
        #endregion

        #region "Sessioni"
        /// <summary> Prova di scrittura nella cartella tramite UtLog.TestDirAccess </summary>
        public bool TestDirAccess(string cartella)
        {
            try
            {
                UtLog.TestDirAccess(cartella);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary> Crea la cartella della sessione successiva S<nnnn> </summary>
        public bool CreaSessione(string cartella, out int sessione)
        {
            sessione = 0;
            try
            {
                int ultima = 0;
                foreach (string dir in Directory.GetDirectories(cartella))
                {
                    ultima = Math.Max(ultima, NumeroSessione(dir));
                }
                sessione = ultima + 1;
                Directory.CreateDirectory(Path.Combine(cartella, "S" + sessione.ToString("0000")));
                return true;
            }
            catch
            {
                sessione = 0;
                return false;
            }
        }

        /// <summary> Numero della prossima pagina: i file della sessione più uno </summary>
        public int NumPagina(string cartella, int sessione)
        {
            string dir = Path.Combine(cartella, "S" + sessione.ToString("0000"));
            return (Directory.Exists(dir) ? Directory.GetFiles(dir).Length : 0) + 1;
        }

        private static int NumeroSessione(string dir)
        {
            Match m = Regex.Match(Path.GetFileName(dir), @"^S(\d{4})$");
            return m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
        #endregion
    }
}
