// Ambiente dei test del programma: il server FTP di prova su 127.0.0.1:21 con i dati di
// stubs/ftp/seme, la chiave di registro App Paths\GDLite verso il sostituto di GdHAt, le pagine
// dello scanner di prova; e Finestra, che apre frmGdLite come fa Program.Main e risponde ai dialoghi.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace GdLiteN.Tests
{
    [CollectionDefinition("Programma")]
    public class ProgrammaCollection : ICollectionFixture<Programma> { }

    public class Programma : IDisposable
    {
        public const string ChiaveGdHAt = @"Software\Microsoft\Windows\CurrentVersion\App Paths\GDLite";
        public readonly ServerFtp Ftp;
        public readonly string Repo = ServerFtp.CartellaRepo();
        public readonly string Lavoro = Path.Combine(Path.GetTempPath(), "GdLiteNProva_" + Guid.NewGuid().ToString("N"));
        public string CartellaGdHAt => Path.Combine(Repo, "stubs", "GdHAt", "bin", "Debug", "net48") + "/";
        public string Guida => Path.Combine(Repo, "stubs", "esempio", "Guida.agd");

        public Programma()
        {
            Ftp = new ServerFtp(21, "gdlite", "gdlite");
            CopiaCartella(Path.Combine(Repo, "stubs", "ftp", "seme"), Ftp.Root);
            Registry.LocalMachine.CreateSubKey(ChiaveGdHAt).SetValue("Path", CartellaGdHAt);
            Environment.SetEnvironmentVariable("GARNETIA_TWAIN_PAGES", Path.Combine(Repo, "stubs", "esempio", "pagine"));
            Directory.CreateDirectory(Lavoro);
        }

        /// <summary> Valori di Program come li imposta Main, con cartelle nuove per immagini e Pdf </summary>
        public void Imposta(string modo)
        {
            Program.gFileAGD = Guida;
            Program.gParametri = new[] { "a", "b", "c" };
            Program.LeggiImpostazioni();
            Program.gServerFarm = modo;
            Program.gDirImmagini = Cartella("imm");
            Program.gDirPdf = Cartella("pdf");
            Program.gDirDaFile = Path.Combine(Repo, "stubs", "esempio", "pagine");
            Program.gFileLocale = true;
            Program.gFileUnicoPdf = false;
            Program.gPaginaPdf = false;
        }

        public string Cartella(string nome)
        {
            string dir = Path.Combine(Lavoro, nome + "_" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Xdotool(string argomenti)
        {
            var psi = new System.Diagnostics.ProcessStartInfo("xdotool", argomenti) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var x = System.Diagnostics.Process.Start(psi))
            {
                string uscita = x.StandardOutput.ReadToEnd();
                x.WaitForExit();
                return uscita.Trim();
            }
        }

        public static void CopiaCartella(string da, string a)
        {
            Directory.CreateDirectory(a);
            foreach (string f in Directory.GetFiles(da)) File.Copy(f, Path.Combine(a, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(da)) CopiaCartella(d, Path.Combine(a, Path.GetFileName(d)));
        }

        public void Dispose()
        {
            Ftp.Dispose();
            try { Directory.Delete(Lavoro, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// frmGdLite aperta come da Program.Main; un timer risponde ai dialoghi modali (MessageBox e
    /// form) con le risposte in coda, altrimenti Sì, e ne registra tipo, titolo e testi.
    /// </summary>
    public sealed class Finestra : IDisposable
    {
        private const BindingFlags Privato = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        public readonly frmGdLite Form;
        public readonly List<string> Dialoghi = new List<string>();
        public readonly Queue<DialogResult> Risposte = new Queue<DialogResult>();
        public Action<Form> SuDialogo;
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public Finestra(params DialogResult[] risposte)
        {
            foreach (var r in risposte) Risposte.Enqueue(r);
            timer.Tick += Rispondi;
            timer.Start();
            Form = new frmGdLite();
            Form.Show();
            Attendi(() => StatoScanner >= 4, 5000);
        }

        private void Rispondi(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f == Form || !f.Modal || !f.Visible) continue;
                var testo = f.GetType().GetField("msgbox_text", Privato)?.GetValue(f) as string ?? Testi(f);
                Dialoghi.Add(f.GetType().Name + "|" + f.Text + "|" + testo);
                SuDialogo?.Invoke(f);
                f.DialogResult = Risposte.Count > 0 ? Risposte.Dequeue() : DialogResult.Yes;
                return;
            }
        }

        private static string Testi(Control c)
        {
            string t = c is Form ? "" : c.Text + " ";
            foreach (Control figlio in c.Controls) t += Testi(figlio);
            return t;
        }

        public int StatoScanner => Campo<Garnetia.Twain.TW_Session>("_scannerSession")?.State ?? 0;

        public T Campo<T>(string nome) => (T)typeof(frmGdLite).GetField(nome, Privato).GetValue(Form);

        public void Imposta(string nome, object valore) => typeof(frmGdLite).GetField(nome, Privato).SetValue(Form, valore);

        /// <summary> Esegue un metodo della finestra, come fa il suo gestore di evento </summary>
        public object Esegui(string metodo, params object[] argomenti)
        {
            var m = typeof(frmGdLite).GetMethod(metodo, Privato);
            if (argomenti.Length == 0 && m.GetParameters().Length == 2) argomenti = new object[] { null, EventArgs.Empty };
            try { return m.Invoke(Form, argomenti); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary> Fa girare i messaggi finché la condizione è vera o scade il tempo </summary>
        public bool Attendi(Func<bool> condizione, int millisecondi)
        {
            DateTime limite = DateTime.Now.AddMilliseconds(millisecondi);
            while (!condizione())
            {
                if (DateTime.Now > limite) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
            return true;
        }

        /// <summary> Tiene premuto o rilascia il tasto Maiusc sul display (xdotool), come l'utente </summary>
        public void Maiuscolo(bool premuto)
        {
            Form.Activate();
            Attendi(() => Form.ContainsFocus, 2000);
            Programma.Xdotool((premuto ? "keydown" : "keyup") + " shift");
            Attendi(() => ((Control.ModifierKeys & Keys.Shift) != 0) == premuto, 3000);
        }

        public bool Dialogo(string parte) => Dialoghi.Exists(d => d.Contains(parte));

        public void Dispose()
        {
            timer.Stop();
            // la chiusura passa da Uscita, che termina il processo: qui la finestra si chiude senza
            Form.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), Form, "frmGdLite_FormClosing");
            Form.Dispose();
            timer.Dispose();
            Application.DoEvents();
        }
    }
}
