// Sostituto del programma di archiviazione locale GdHAt: riceve il File Guida e i parametri
// "/p1/p2/p3/BTCH" come li passa GdLiteN, e registra in GdHAt.Log, accanto a sé, gli argomenti e,
// per ogni record del File Guida, il file (campo 17) e la descrizione (campo 16). Non archivia nulla.
using System;
using System.IO;
using System.Text;

namespace GdHAt
{
    static class Program
    {
        static int Main(string[] args)
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GdHAt.Log");
            var righe = new StringBuilder();
            righe.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + "|Argomenti|" + string.Join(" ", args));
            int rc = 0;
            try
            {
                foreach (string record in File.ReadAllLines(args[0], Encoding.GetEncoding(1252)))
                {
                    string[] campi = record.Split(';');
                    if (campi.Length > 17)
                    {
                        righe.AppendLine("File|" + campi[17] + "|Descrizione|" + campi[16]);
                    }
                }
            }
            catch (Exception ex)
            {
                righe.AppendLine("Errore|" + ex.Message);
                rc = 1;
            }
            File.AppendAllText(log, righe.ToString());
            return rc;
        }
    }
}
