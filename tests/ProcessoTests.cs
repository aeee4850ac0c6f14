// Test del programma avviato come processo (Uscita termina il processo con Environment.Exit):
// il File Guida mancante e l'uscita con il salvataggio delle impostazioni. I dialoghi si
// comandano sul display con xdotool, come farebbe l'utente.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace GdLiteN.Tests
{
    [Collection("Programma")]
    public class ProcessoTests
    {
        private readonly Programma p;
        private readonly string home;
        /// <summary>
        /// Build output the process runs from; FileLog also looks in this folder for the program's
        /// daily log.
        /// </summary>
        private string Bin => Path.Combine(p.Repo, "GdLiteN", "bin", "Debug", "net48");

        public ProcessoTests(Programma programma)
        {
            p = programma;
            home = p.Cartella("home");
        }

        private Process Avvia(string guida)
        {
            // The exe and guide paths are quoted so that paths with spaces stay single arguments.
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "GdLiteN.exe") + "\" \"" + guida + "\" /a/b/c") { UseShellExecute = false, WorkingDirectory = Bin };
            // HOME points at the fixture folder, so the user.config searched for later under home
            // belongs to these runs only.
            psi.EnvironmentVariables["HOME"] = home;
            // Makes Mono ignore case and backslashes in the program's file paths.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        private static string Finestra(string titolo)
        {
            // Polls for up to 150 × 200 ms = 30 s, and takes the first non-blank line of the
            // xdotool output as the window id.
            for (int i = 0; i < 150; i++)
            {
                string id = Programma.Xdotool("search --onlyvisible --name \"" + titolo + "\"").Split('\n').FirstOrDefault(s => s.Trim() != "");
                if (id != null) return id;
                Thread.Sleep(200);
            }
            throw new TimeoutException("Finestra non trovata: " + titolo);
        }

        private static void Termina(Process processo)
        {
            // Waits up to 30 s for the process to end on its own; an exit code other than 0 fails
            // the test.
            Assert.True(processo.WaitForExit(30000));
            Assert.Equal(0, processo.ExitCode);
        }

        /// <summary>
        /// The name carries today's date as yyyyMMdd, so it is computed again at each use.
        /// </summary>
        private string FileLog => Path.Combine(Bin, "GdLiteN" + DateTime.Now.ToString("yyyyMMdd") + ".Log");

        private string LogDelGiorno => File.ReadAllText(FileLog);

        [Fact]
        public void GuidaMancante_ErroreEUscita()
        {
            using (var processo = Avvia(Path.Combine(p.Lavoro, "manca.agd")))
            {
                string id = Finestra("File Guida");
                Programma.Xdotool("windowfocus " + id);
                Programma.Xdotool("key --window " + id + " Return");
                Termina(processo);
                Assert.Contains("Errore caricamento File Guida", LogDelGiorno);
            }
        }

        private void AvviaEdEsci()
        {
            // Deleting the log first means the wait below and the final Contains only see lines
            // from this start.
            File.Delete(FileLog);
            using (var processo = Avvia(p.Guida))
            {
                string id = Finestra("Gestione Documentale");
                // fine dei controlli iniziali: lo scanner è pronto
                for (int i = 0; i < 150 && !(File.Exists(FileLog) && LogDelGiorno.Contains("Creata Sessione Scanner")); i++) Thread.Sleep(200);
                // pulsante Uscita: (1011, 213) nell'area client di 1085x717 del progetto, sotto la barra del titolo
                string[] dim = Programma.Xdotool("getwindowgeometry " + id).Split('\n').Last().Split(':')[1].Trim().Split('x');
                int larghezza = int.Parse(dim[0]), altezza = int.Parse(dim[1]);
                const int titolo = 18;
                Programma.Xdotool("windowraise " + id);
                // Design coordinates are scaled to the real window. For a 1085x735 window, x stays
                // 1011 and y is 18 + 213 × 717 / 717 = 231; integer division rounds down.
                Programma.Xdotool("mousemove --window " + id + " " + (1011 * larghezza / 1085) + " " + (titolo + 213 * (altezza - titolo) / 717) + " click 1");
                Termina(processo);
            }
            Assert.Contains("|Uscita", LogDelGiorno);
        }

        [Fact]
        public void Uscita_SalvaLeImpostazioniRiletteAllAvvio()
        {
            AvviaEdEsci();
            // un'impostazione cambiata nella sessione precedente: il programma la rilegge e all'uscita la salva di nuovo
            string config = Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).Single();
            // The empty Titolo value is filled in while $1 keeps the setting's opening tag; the
            // next assert confirms that the pattern actually matched.
            string testo = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config), @"(<setting name=""Titolo""[^>]*>\s*)<value>\s*</value>", "$1<value>Pratica 730</value>");
            Assert.Contains("Pratica 730", testo);
            // Every True becomes False. If the program wrote defaults back instead of what it
            // read, a True could reappear and the DoesNotContain check below would fail.
            File.WriteAllText(config, testo.Replace("<value>True</value>", "<value>False</value>"));
            AvviaEdEsci();
            string salvato = File.ReadAllText(config);
            Assert.Contains("<value>Pratica 730</value>", salvato);
            Assert.DoesNotContain("<value>True</value>", salvato);
            Assert.Equal(9, System.Text.RegularExpressions.Regex.Matches(salvato, "<setting name=").Count);
        }
    }
}
