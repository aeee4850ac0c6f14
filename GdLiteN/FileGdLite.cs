using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GdLiteN
{
    /// <summary>
    /// File Guida (AGD): testo ANSI (code page 1252, senza BOM), un record per riga, campi
    /// separati da ';' e numerati da 0.
    /// </summary>
    public static class FileGdLite
    {
        #region "Variabili"
        private const char separatore = ';';

        public static string nomeIn = string.Empty;
        public static string nomeOut = string.Empty;
        public static List<string> recordGdLiteIN = new List<string>();
        public static List<string> recordGdLiteOUT = new List<string>();
        public static string recordOriginale = string.Empty;
        #endregion

        #region "Lettura"
        /// <summary> Legge il File Guida nomeIn: false se manca o è vuoto </summary>
        public static bool LeggiFile()
        {
            recordGdLiteIN = new List<string>();
            try
            {
                if (!File.Exists(nomeIn))
                {
                    return false;
                }
                foreach (string riga in File.ReadAllLines(nomeIn, Encoding.GetEncoding(1252)))
                {
                    if (riga.Trim() != "")
                    {
                        recordGdLiteIN.Add(riga);
                    }
                }
            }
            catch
            {
                return false;
            }
            return recordGdLiteIN.Count > 0;
        }

        public static string LeggiCampo(int record, int campo)
        {
            return Campo(recordGdLiteIN[record], campo);
        }

        public static string LeggiCampoOUT(int record, int campo)
        {
            return Campo(recordGdLiteOUT[record], campo);
        }

        private static string Campo(string record, int campo)
        {
            string[] campi = record.Split(separatore);
            return campo < campi.Length ? campi[campo] : string.Empty;
        }
        #endregion

        #region "Scrittura"
        /// <summary> Cambia il campo del recordOriginale: false se il campo non esiste </summary>
        public static bool ModificaValore(int campo, string valore)
        {
            string[] campi = recordOriginale.Split(separatore);
            if (campo < 0 || campo >= campi.Length)
            {
                return false;
            }
            campi[campo] = valore;
            recordOriginale = string.Join(separatore.ToString(), campi);
            return true;
        }

        /// <summary> Scrive i record di uscita in nomeOut: false se non è possibile scrivere </summary>
        public static bool ScriviFile()
        {
            try
            {
                // righe chiuse da CR LF come su Windows (sotto Mono WriteAllLines usa solo LF)
                File.WriteAllText(nomeOut, string.Join("\r\n", recordGdLiteOUT) + "\r\n", Encoding.GetEncoding(1252));
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
