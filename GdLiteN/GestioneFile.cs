using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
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

        #region "Risoluzione"
        /// <summary>
        /// Scrive nell'immagine appena salvata la risoluzione di img, come GDI+ su Windows: libgdiplus
        /// non la scrive né nel JPEG (densità JFIF) né nel TIFF (XResolution, YResolution, ResolutionUnit).
        /// </summary>
        public void ScriviRisoluzione(Stream file, Image img)
        {
            byte[] testa = new byte[18];
            file.Position = 0;
            if (img.HorizontalResolution <= 0 || file.Read(testa, 0, testa.Length) < testa.Length)
            {
                return;
            }
            if (testa[0] == 0xFF && testa[1] == 0xD8 && testa[3] == 0xE0 && testa[6] == (byte)'J' && testa[13] == 0)
            {
                // JFIF senza unità: punti per pollice
                file.Position = 13;
                file.Write(new byte[] { 1, (byte)((int)img.HorizontalResolution >> 8), (byte)img.HorizontalResolution, (byte)((int)img.VerticalResolution >> 8), (byte)img.VerticalResolution }, 0, 5);
            }
            else if (testa[0] == (byte)'I' && testa[1] == (byte)'I' && testa[2] == 42)
            {
                // TIFF: la directory, con i tre tag in più, è riscritta in coda al file
                var lettore = new BinaryReader(file);
                file.Position = BitConverter.ToUInt32(testa, 4);
                var voci = new SortedDictionary<ushort, byte[]>();
                for (int n = lettore.ReadUInt16(); n > 0; n--)
                {
                    byte[] voce = lettore.ReadBytes(12);
                    voci[BitConverter.ToUInt16(voce, 0)] = voce;
                }
                uint prossima = lettore.ReadUInt32();
                if (voci.ContainsKey(282))
                {
                    return;
                }
                uint valori = (uint)(file.Length + 1) & ~1u;
                voci[282] = Voce(282, 5, valori);
                voci[283] = Voce(283, 5, valori + 8);
                voci[296] = Voce(296, 3, 2);
                var scrittore = new BinaryWriter(file);
                file.Position = valori;
                scrittore.Write(new uint[] { (uint)img.HorizontalResolution, 1, (uint)img.VerticalResolution, 1 }.SelectMany(BitConverter.GetBytes).ToArray());
                scrittore.Write((ushort)voci.Count);
                foreach (byte[] voce in voci.Values)
                {
                    scrittore.Write(voce);
                }
                scrittore.Write(prossima);
                file.Position = 4;
                scrittore.Write(valori + 16);
                scrittore.Flush();
            }
        }

        private static byte[] Voce(ushort tag, ushort tipo, uint valore)
        {
            return BitConverter.GetBytes(tag).Concat(BitConverter.GetBytes(tipo)).Concat(BitConverter.GetBytes(1u)).Concat(BitConverter.GetBytes(valore)).ToArray();
        }
        #endregion
    }
}
