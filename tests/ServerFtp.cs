// Fixture condivisa: avvia stubs/ftp/server_ftp.py (pyftpdlib) su una porta libera di 127.0.0.1,
// con una cartella radice temporanea, e lo ferma alla fine. Le classi di test che la usano stanno
// nella collection "Ftp", quindi girano in sequenza (UtFtp ha log e resultStatus statici).
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace GdLiteN.Tests
{
    [CollectionDefinition("Ftp")]
    public class FtpCollection : ICollectionFixture<ServerFtp> { }

    public class ServerFtp : IDisposable
    {
        public string Root { get; }
        public int Port { get; }
        public string User { get; } = "gdlite";
        public string Password { get; } = "pwd.prova";

        private readonly Process processo;

        public ServerFtp() : this(PortaLibera(), "gdlite", "pwd.prova") { }

        /// <summary> Server sulla porta data: il programma usa la porta di default 21 </summary>
        /// <remarks> internal: xunit vuole un solo costruttore pubblico nelle fixture </remarks>
        internal ServerFtp(int porta, string utente, string password)
        {
            Port = porta; User = utente; Password = password;
            Root = Path.Combine(Path.GetTempPath(), "GdLiteNFtp_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);

            string script = Path.Combine(CartellaRepo(), "stubs", "ftp", "server_ftp.py");
            ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3",
                "\"" + script + "\" \"" + Root + "\" " + User + " " + Password + " " + Port)
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            processo = Process.Start(psi);
            // Il log di pyftpdlib va letto, altrimenti a pipe piena il server si blocca.
            processo.OutputDataReceived += (s, e) => { };
            processo.ErrorDataReceived += (s, e) => { };
            processo.BeginOutputReadLine(); processo.BeginErrorReadLine();

            DateTime limite = DateTime.Now.AddSeconds(15);
            while (true)
            {
                if (processo.HasExited) throw new InvalidOperationException("Server FTP terminato: " + script);
                try { using (TcpClient c = new TcpClient()) { c.Connect(IPAddress.Loopback, Port); } return; }
                catch (SocketException)
                {
                    if (DateTime.Now > limite) { Dispose(); throw new TimeoutException("Server FTP non risponde sulla porta " + Port); }
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary> UtFtp già connesso al server, con il log Ftp spento </summary>
        public Garnetia.UtFtp.UtFtp Connetti()
        {
            // _LogFtp e _LogFile impostano anche i valori statici usati da FtpException.
            var ftp = new Garnetia.UtFtp.UtFtp("127.0.0.1", User, Password, 0, Port) { _LogFtp = false, _LogFile = "" };
            ftp.Login();
            return ftp;
        }

        /// <summary> Crea (vuota) una cartella sotto Root e ne restituisce il percorso locale </summary>
        public string Cartella(string nome)
        {
            string dir = Path.Combine(Root, nome);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Porta libera: la assegna il sistema e la si rilascia subito.
        private static int PortaLibera()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start(); int porta = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
            return porta;
        }

        public static string CartellaRepo()
        {
            DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (d != null && !File.Exists(Path.Combine(d.FullName, "GdLiteN.slnx"))) d = d.Parent;
            if (d == null) throw new DirectoryNotFoundException("GdLiteN.slnx non trovato");
            return d.FullName;
        }

        public void Dispose()
        {
            try { if (!processo.HasExited) { processo.Kill(); processo.WaitForExit(5000); } } catch (InvalidOperationException) { }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
