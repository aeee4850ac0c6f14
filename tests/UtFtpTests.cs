// Test di Garnetia.UtFtp contro il server FTP di prova (stubs/ftp/server_ftp.py, fixture ServerFtp):
// un test per lavoro 27-33, poi le regole e i casi d'errore su cui poggiano.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Ftp = Garnetia.UtFtp.UtFtp;

namespace GdLiteN.Tests
{
    /// <summary>
    /// The Ftp collection shares one ServerFtp fixture, and tests in the same collection do not run
    /// in parallel with each other.
    /// </summary>
    [Collection("Ftp")]
    public class UtFtpTests : IDisposable
    {
        private readonly ServerFtp srv;
        // Cartella locale propria di ogni test
        private readonly string loc = Path.Combine(Path.GetTempPath(), "GdLiteNLoc_" + Guid.NewGuid().ToString("N"));

        public UtFtpTests(ServerFtp srv) { this.srv = srv; Directory.CreateDirectory(loc); }

        public void Dispose()
        {
            // Runs before loc is deleted, so a log file a test placed inside loc is not written to
            // afterwards; the instance itself is discarded.
            new Ftp { _LogFtp = false, _LogFile = "" };  // spegne il log statico di FtpException
            Directory.Delete(loc, true);
        }

        /// <summary>
        /// Deterministic bytes that vary with position: i = 1 gives 7, and i = 37 gives 259, which
        /// becomes 3 as a byte. A truncated or shifted copy would not compare equal.
        /// </summary>
        private static byte[] Dati(int n) => Enumerable.Range(0, n).Select(i => (byte)(i * 7 + i / 251)).ToArray();
        /// <summary>
        /// Fixed UTC time stamped on server files, so the listed dates and times are predictable in
        /// the assertions.
        /// </summary>
        private static readonly DateTime Ora = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);

        private static string Leggi(string dir, string nome) => File.ReadAllText(Path.Combine(dir, nome));

        /// <summary>
        /// Changing into the bare folder name relies on each session starting at the server root,
        /// as the /j33 checks below confirm.
        /// </summary>
        private Ftp Connetti(string cartella) { Ftp ftp = srv.Connetti(); ftp.ChangeDir(cartella); return ftp; }

        // j29: quattro file, un file con estensione di 2 lettere e una cartella
        private string PreparaJ29()
        {
            string dir = srv.Cartella("j29");
            // Five files of 5 bytes each; c.tx checks that a two-letter extension mask and .txt do
            // not match each other.
            foreach (string f in new[] { "a.txt", "abc.txt", "axc.dat", "b.log", "c.tx" })
            {
                File.WriteAllText(Path.Combine(dir, f), "12345");
                File.SetLastWriteTimeUtc(Path.Combine(dir, f), Ora);
            }
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            Directory.SetLastWriteTimeUtc(Path.Combine(dir, "sub"), Ora);
            return dir;
        }

        // ---- 27. Login / Close e log Ftp

        [Fact]
        public void LoginClose_ScrivonoIlLogFtpSenzaPassword()
        {
            string log = Path.Combine(loc, "ftp.log");
            var ftp = new Ftp("127.0.0.1", srv.User, srv.Password, 0, srv.Port) { _LogFile = log, _LogFtp = true, _CmdLogFile = true };
            ftp.Login();
            ftp.Close();

            // Commands are numbered in the order they are sent: USER is 1, PASS is 2 and QUIT is
            // 4. The password itself must appear nowhere, only in masked form.
            string testo = File.ReadAllText(log);
            Assert.Contains("|" + Environment.UserName + "|StartUp GARNETIA FtpClient", testo);
            Assert.Contains("_Password = ********", testo);
            Assert.Contains("Comando: 1 - USER " + srv.User, testo);
            Assert.Contains("Comando: 2 - PASS ********", testo);
            Assert.Contains("Connesso a: 127.0.0.1", testo);
            Assert.Contains("Comando: 4 - QUIT", testo);
            Assert.Contains("End GARNETIA FtpClient", testo);
            Assert.DoesNotContain(srv.Password, testo);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PasswordErrata_FtpException_NelLogSoloSeAttivo(bool logAttivo)
        {
            string log = Path.Combine(loc, "ftp.log");
            var ftp = new Ftp("127.0.0.1", srv.User, "sbagliata", 0, srv.Port) { _LogFile = log, _LogFtp = logAttivo };

            // The server's 530 reply becomes both the exception message and _ResultStatus.
            var ex = Assert.Throws<Ftp.FtpException>(() => ftp.Login());
            Assert.Equal("530 Login non effettuato (Password errata?)", ex.Message);
            Assert.Equal(530, ftp._ResultStatus);
            // With logging on, the last log line starts with a dotted stamp of three two-digit
            // groups and then the error. With logging off, the log file is never created.
            if (logAttivo) Assert.Matches(@"^\d\d\.\d\d\.\d\d\|530 Login non effettuato", File.ReadAllLines(log).Last());
            else Assert.False(File.Exists(log));
        }

        // ---- 28. GetSystem, GetFileInfo, GetFileSize

        [Fact]
        public void GetSystem_GetFileInfo_GetFileSize()
        {
            string dir = srv.Cartella("j28");
            File.WriteAllBytes(Path.Combine(dir, "info.bin"), Dati(1234));
            File.SetLastWriteTimeUtc(Path.Combine(dir, "info.bin"), Ora);
            Ftp ftp = Connetti("j28");

            // La risposta a STAT arriva in più pezzi: più chiamate di fila sulla stessa sessione.
            string[] sys = null;
            for (int i = 0; i < 20; i++) sys = ftp.GetSystem();
            Assert.Equal("FTP server status:", sys[0].Trim());
            Assert.Contains(sys, r => r.Trim() == "Logged in as: " + srv.User);
            Assert.Equal("UNIX Type: L8", sys[sys.Length - 1].Trim());

            // GetFileInfo returns date, time and size as separate strings with the day before the
            // month, unlike the month-first full listing tested further down.
            Assert.Equal(new[] { "04/03/2021", "05:06:07", "1234" }, ftp.GetFileInfo("info.bin"));
            Assert.Equal(1234, ftp.GetFileSize("info.bin"));
        }

        // ---- 29. GetDirList e CountFile

        [Fact]
        public void GetDirList_CountFile()
        {
            PreparaJ29();
            Ftp ftp = Connetti("j29");
            // abc.txt matches *.txt, while axc.dat, c.tx and the folder sub do not.
            Assert.Equal(new[] { "a.txt", "abc.txt" }, ftp.GetDirList("*.txt"));
            // Cartella corrente (nessun cambio), poi una relativa: si torna sempre a quella di prima.
            Assert.Equal(2, ftp.CountFile("/j29", "*.txt"));
            ftp.ChangeDir("/");
            // The mask * counts the five files but not the folder sub.
            Assert.Equal(5, ftp.CountFile("j29", "*"));
            Assert.Equal("/", ftp.CurrentDir());
        }

        [Theory]
        [InlineData("*.txt", "a.txt,abc.txt")]
        [InlineData("*.tx", "c.tx")]            // estensione di 2 lettere: niente "txt"
        [InlineData("a?c.*", "abc.txt,axc.dat")]
        [InlineData("B.LOG", "b.log")]          // nome esatto, maiuscole ignorate
        [InlineData("abc", "")]                 // senza estensione: solo quel nome
        public void GetDirList_Maschere(string maschera, string attesi)
        {
            PreparaJ29();
            // The names are joined with commas, so an empty result compares as the empty string,
            // as in the abc case.
            Assert.Equal(attesi, string.Join(",", Connetti("j29").GetDirList(maschera)));
        }

        [Fact]
        public void GetDirList_CartelleOFile_RidottoOCompleto()
        {
            PreparaJ29();
            Ftp ftp = Connetti("j29");
            // Of the six entries, sub is the only folder and the other five are files.
            Assert.Equal(new[] { "sub" }, ftp.GetDirList("*", Ftp.TipoLista.Cartelle));
            Assert.Equal(5, ftp.GetDirList("*", Ftp.TipoLista.File).Length);
            // Completo returns name|size or <DIR>|date|time. The date is month-first with a
            // two-digit year, and the time is in minutes with AM/PM.
            Assert.Equal(new[] { "sub|<DIR>|03-04-21|05:06AM" }, ftp.GetDirList("*", Ftp.TipoLista.Cartelle, Ftp.VerboseList.Completo));
            Assert.Equal(new[] { "b.log|5|03-04-21|05:06AM" }, ftp.GetDirList("b.*", Ftp.TipoLista.File, Ftp.VerboseList.Completo));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(30)]  // con _Timeout
        public void GetDirList_ListaPiuLungaDiUnBuffer(int timeout)
        {
            // 150 long names make the listing longer than one read, and GetDirList must join the
            // pieces both with and without _Timeout.
            string dir = srv.Cartella("j29l");
            for (int i = 0; i < 150; i++) File.WriteAllText(Path.Combine(dir, "documento_numero_" + i + ".txt"), "x");
            Ftp ftp = Connetti("j29l");
            ftp._Timeout = timeout;

            Assert.Equal(150, ftp.GetDirList("*.txt").Length);
            // The mask 1?? needs exactly two characters after the 1, so only 100 to 149 match,
            // which is 50 files; 1 and 10 to 19 do not.
            Assert.Equal(50, ftp.CountFile("", "documento_numero_1??.txt"));
            // A target name that only appears late in the long listing must still be found, giving
            // code 12 and leaving the source untouched.
            var ex = Assert.Throws<Ftp.FtpException>(() => ftp.RenameFile("documento_numero_0.txt", "documento_numero_149.txt", false));
            Assert.Equal("12 Il File Remoto esiste già", ex.Message);
            Assert.Equal("x", Leggi(dir, "documento_numero_0.txt"));
        }

        [Fact]
        public void GetDirList_CarattereNonValido_Codice10()
        {
            Ftp ftp = srv.Connetti();
            // The semicolon gives code 10 in both the message and _ResultStatus.
            var ex = Assert.Throws<Ftp.FtpException>(() => ftp.GetDirList("*.txt;*.log"));
            Assert.Equal("10 Caratteri non validi in FileMask", ex.Message);
            Assert.Equal(10, ftp._ResultStatus);
        }

        // ---- 30. Download

        [Fact]
        public void Download_FileEdEventi()
        {
            byte[] dati = Dati(5000);
            File.WriteAllBytes(Path.Combine(srv.Cartella("j30"), "dati.bin"), dati);
            Ftp ftp = Connetti("j30");
            long inizio = -1, fine = -1; var avanz = new List<long>();
            // The flag is set so that the three download events are raised; each handler records
            // the value the assertion reads.
            ftp._AddEventDownFile = true;
            ftp.downloadFileStarted += n => inizio = n;
            ftp.downloadFileProgress += (tot, n) => avanz.Add(n);
            ftp.downloadFileCompleted += n => fine = n;

            ftp.Download("dati.bin", loc + "\\", "copia.bin", false);  // come il programma: cartella con "\"
            Assert.Equal(dati, File.ReadAllBytes(Path.Combine(loc, "copia.bin")));
            // For a full download, the start event, the last progress value and the completion
            // event all report the total of 5000 bytes.
            Assert.Equal(new long[] { 5000, 5000, 5000 }, new[] { inizio, avanz.Last(), fine });
        }

        [Fact]
        public void Download_Resume_AccodaAlFileLocaleParziale()
        {
            byte[] dati = Dati(5000);
            File.WriteAllBytes(Path.Combine(srv.Cartella("j30r"), "dati.bin"), dati);
            // The local file holds the first 1000 bytes, so the resumed download continues from
            // byte 1000.
            File.WriteAllBytes(Path.Combine(loc, "dati.bin"), dati.Take(1000).ToArray());
            Ftp ftp = Connetti("j30r");
            long fine = -1; var avanz = new List<long>();
            ftp._AddEventDownFile = true;
            ftp.downloadFileStarted += n => { };
            ftp.downloadFileProgress += (tot, n) => avanz.Add(n);
            ftp.downloadFileCompleted += n => fine = n;

            ftp.Download("dati.bin", loc, "", true);
            Assert.Equal(dati, File.ReadAllBytes(Path.Combine(loc, "dati.bin")));
            Assert.Equal(4000, avanz.Last());  // ricevuti solo i byte mancanti
            // The completion event reports the full size: the 1000 bytes already present plus the
            // 4000 received.
            Assert.Equal(5000, fine);
        }

        [Fact]
        public void TypeI_UnaVoltaPerConnessione()
        {
            string dir = srv.Cartella("j30t"), log = Path.Combine(loc, "ftp.log");
            File.WriteAllBytes(Path.Combine(dir, "dati.bin"), Dati(3000));
            var ftp = new Ftp("127.0.0.1", srv.User, srv.Password, 0, srv.Port) { _LogFile = log, _LogFtp = true, _CmdLogFile = true };
            for (int i = 0; i < 2; i++)  // la seconda connessione riparte in ASCII: TYPE I di nuovo
            {
                ftp.Login(); ftp.ChangeDir("j30t");
                ftp.Download("dati.bin", loc, "", false);
                ftp.UploadFile(loc, "dati.bin", "copia" + i + ".bin", false, true);
                ftp.Close();
            }
            Assert.Equal(2, File.ReadLines(log).Count(r => r.EndsWith(" - TYPE I")));
            // copy1.bin comes from the second connection, so binary mode held after reconnecting.
            Assert.Equal(Dati(3000), File.ReadAllBytes(Path.Combine(dir, "copia1.bin")));
        }

        // ---- 31. UploadFile e UploadDirectory

        [Fact]
        public void UploadFile_FileEdEventiConTestSize()
        {
            byte[] dati = Dati(3000);
            File.WriteAllBytes(Path.Combine(loc, "up.bin"), dati);
            string dir = srv.Cartella("j31");
            Ftp ftp = Connetti("j31");
            long inizio = -1, fine = -1; var avanz = new List<long>();
            ftp._AddEventUpFile = true;
            ftp.uploadFileStarted += n => inizio = n;
            ftp.uploadFileProgress += (tot, n) => avanz.Add(n);
            ftp.uploadFileCompleted += n => fine = n;

            using (new FileStream(Path.Combine(loc, "up.bin"), FileMode.Open, FileAccess.Read, FileShare.Read))  // aperto anche da chi lo legge
                ftp.UploadFile(loc, "up.bin", "", false, true);
            Assert.Equal(dati, File.ReadAllBytes(Path.Combine(dir, "up.bin")));
            // As with downloads, the start, last progress and completion values all equal the file
            // size of 3000.
            Assert.Equal(new long[] { 3000, 3000, 3000 }, new[] { inizio, avanz.Last(), fine });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadFile_RemotoEsistente_SoloConOverwrite(bool overwrite)
        {
            File.WriteAllText(Path.Combine(loc, "up.txt"), "nuovo contenuto");
            string dir = srv.Cartella("j31o");
            File.WriteAllText(Path.Combine(dir, "up.txt"), "vecchio");
            Ftp ftp = Connetti("j31o");
            long fine = -1;
            ftp._AddEventUpFile = true;
            ftp.uploadFileStarted += n => { };
            ftp.uploadFileProgress += (tot, n) => { };
            ftp.uploadFileCompleted += n => fine = n;

            if (overwrite)
            {
                // Overwrite true with testSize false replaces the remote file.
                ftp.UploadFile(loc, "up.txt", "", true, false);
                Assert.Equal("nuovo contenuto", Leggi(dir, "up.txt"));
                Assert.Equal(0, fine);  // senza testSize l'evento finale riporta 0
            }
            else
            {
                // Without overwrite, the existing remote file gives code 12 and keeps its old
                // content.
                var ex = Assert.Throws<Ftp.FtpException>(() => ftp.UploadFile(loc, "up.txt", "", false, false));
                Assert.Equal("12 Il File Remoto esiste già", ex.Message);
                Assert.Equal("vecchio", Leggi(dir, "up.txt"));
                File.WriteAllText(Path.Combine(loc, "up.txt"), "libero");  // il file locale non resta aperto
            }
        }

        [Fact]
        public void RetrEStorRifiutati_NonLascianoApertoIlFileLocale()
        {
            string dir = srv.Cartella("j31r"), locale = Path.Combine(loc, "corto.txt");
            File.WriteAllText(Path.Combine(dir, "corto.txt"), "12");
            Directory.CreateDirectory(Path.Combine(dir, "cartella"));
            File.WriteAllText(locale, "12345");
            Ftp ftp = Connetti("j31r");

            // Ripresa oltre la fine del file remoto: RETR rifiutato
            Assert.StartsWith("554", Assert.Throws<Ftp.FtpException>(() => ftp.Download("corto.txt", loc, "", true)).Message);
            // This write checks that the failed transfer released the local file.
            File.WriteAllText(locale, "libero");
            // STOR su un nome che è una cartella remota: rifiutato
            Assert.StartsWith("550", Assert.Throws<Ftp.FtpException>(() => ftp.UploadFile(loc, "corto.txt", "cartella", true, false)).Message);
            File.WriteAllText(locale, "libero");
        }

        [Theory]
        [InlineData("UploadFile", "manca", "up.txt", "2 Non Esiste Directory Locale")]
        [InlineData("UploadFile", "", "", "6 File Locale non Specificato")]
        [InlineData("UploadFile", "", "manca.txt", "4 Non Esiste File Locale")]
        [InlineData("UploadDirectory", "manca", "", "2 Non Esiste Directory Locale")]
        [InlineData("Download", "manca", "", "2 Non Esiste Directory Locale")]
        public void UploadDownload_ErroriLocali_Codici(string metodo, string sottoCartella, string nomeLocale, string atteso)
        {
            File.WriteAllText(Path.Combine(srv.Cartella("j31e"), "remoto.txt"), "r");
            string cartella = Path.Combine(loc, sottoCartella);
            Ftp ftp = Connetti("j31e");
            // The cast on the last branch gives the conditional expression a delegate type, which
            // lambdas alone do not have.
            Action chiamata = metodo == "UploadFile" ? () => ftp.UploadFile(cartella, nomeLocale, "", true, false)
                : metodo == "UploadDirectory" ? () => ftp.UploadDirectory(cartella, true, true, "*")
                : (Action)(() => ftp.Download("remoto.txt", cartella, "", false));
            var ex = Assert.Throws<Ftp.FtpException>(chiamata);
            Assert.Equal(atteso, ex.Message);
            // The status code is the number before the first space of the message, e.g. 2 for a
            // missing local folder.
            Assert.Equal(int.Parse(atteso.Split(' ')[0]), ftp._ResultStatus);
        }

        [Fact]
        public void UploadDirectory_RicorsivoRicostruisceLAlberoEContaIFile()
        {
            string src = Path.Combine(loc, "src");
            // "vuota" non ha file propri, solo una sotto-cartella
            foreach (string f in new[] { "a.txt", "b.txt", "x.log", "sub/c.txt", "vuota/deep/d.txt" })
            {
                // Parent folders are created first, and each file's content is its own relative
                // path, which is checked later for sub/c.txt.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(src, f)));
                File.WriteAllText(Path.Combine(src, f), f);
            }
            string dir = srv.Cartella("j31d");
            Ftp ftp = Connetti("j31d");
            int fine = -1;
            ftp._AddEventUpDir = true;
            ftp.uploadDirProgress += n => { };
            ftp.uploadDirCompleted += n => fine = n;

            ftp.UploadDirectory(src, true, true, "*.txt");
            // Remote paths are made relative to the test folder and sorted ordinally, so the
            // comparison does not depend on listing order.
            var remoti = Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f, StringComparer.Ordinal);
            // x.log is left out by the mask, and the nested d.txt shows that a folder holding only
            // a sub-folder is still descended into.
            Assert.Equal(new[] { "src/a.txt", "src/b.txt", "src/sub/c.txt", "src/vuota/deep/d.txt" }, remoti);
            Assert.Equal("sub/c.txt", Leggi(dir, "src/sub/c.txt"));
            // _NumFileUpload and the completion event both give 4, and the remote current folder
            // is back at /j31d after the recursion.
            Assert.Equal(4, ftp._NumFileUpload);
            Assert.Equal(4, fine);
            Assert.Equal("/j31d", ftp.CurrentDir());

            // Una seconda chiamata sulla stessa istanza conta da capo.
            ftp.MakeDir("bis"); ftp.ChangeDir("bis");
            ftp.UploadDirectory(Path.Combine(src, "sub"), true, false, "*.txt");
            Assert.Equal(1, ftp._NumFileUpload);
            // Anche dopo una chiamata fermata in una sotto-cartella (c.txt è già in "bis").
            Assert.Throws<Ftp.FtpException>(() => ftp.UploadDirectory(src, true, false, "*.txt"));
            // Only x.log matches *.log, so a count of 1 shows the counter restarted rather than
            // adding to the stopped call's total.
            ftp.UploadDirectory(src, false, false, "*.log");
            Assert.Equal(1, ftp._NumFileUpload);
        }

        // ---- 32. FileExist, DeleteFile, RenameFile

        [Fact]
        public void FileExist_RenameFile_DeleteFile()
        {
            string dir = srv.Cartella("j32");
            File.WriteAllText(Path.Combine(dir, "f.txt"), "f");
            Ftp ftp = Connetti("j32");
            // Logging is switched on after connecting, so the log only holds the commands from
            // here on.
            string log = ftp._LogFile = Path.Combine(loc, "ftp.log");
            ftp._LogFtp = ftp._CmdLogFile = true;

            Assert.True(ftp.FileExist("f.txt"));
            ftp.RenameFile("f.txt", "g.txt", false);
            Assert.Matches(@"RNFR f\.txt\r?\n[^\n]*RNTO g\.txt", File.ReadAllText(log));  // RNTO subito dopo RNFR
            Assert.False(ftp.FileExist("f.txt"));
            Assert.True(ftp.FileExist("g.txt"));
            ftp.DeleteFile("g.txt");
            Assert.False(ftp.FileExist("g.txt"));
            // After the delete the server folder is empty, so the rename moved the file rather
            // than copying it.
            Assert.Empty(Directory.GetFiles(dir));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RenameFile_SuFileEsistente_SoloConOverwrite(bool overwrite)
        {
            string dir = srv.Cartella("j32o");
            File.WriteAllText(Path.Combine(dir, "guida.Tmp"), "nuova");
            File.WriteAllText(Path.Combine(dir, "guida.Dat"), "vecchia");
            Ftp ftp = Connetti("j32o");

            if (overwrite)
            {
                // With overwrite the target is replaced, and only guida.Dat remains, holding the
                // new content.
                ftp.RenameFile("guida.Tmp", "guida.Dat", true);
                Assert.Equal(new[] { "guida.Dat" }, Directory.GetFiles(dir).Select(Path.GetFileName));
                Assert.Equal("nuova", Leggi(dir, "guida.Dat"));
            }
            else
            {
                // Without overwrite the rename gives code 12, and both files keep their contents.
                var ex = Assert.Throws<Ftp.FtpException>(() => ftp.RenameFile("guida.Tmp", "guida.Dat", false));
                Assert.Equal("12 Il File Remoto esiste già", ex.Message);
                Assert.Equal("vecchia", Leggi(dir, "guida.Dat"));
                Assert.Equal("nuova", Leggi(dir, "guida.Tmp"));
            }
        }

        // ---- 33. DirExist, MakeDir, RemoveDir, ChangeDir, CurrentDir

        [Fact]
        public void Cartelle_DirExistNonCambiaLaCorrente()
        {
            string dir = srv.Cartella("j33");
            Ftp ftp = Connetti("j33");

            ftp.MakeDir("nuova");
            Assert.True(Directory.Exists(Path.Combine(dir, "nuova")));
            // DirExist does not leave the current folder, whether or not the folder it checks
            // exists.
            Assert.True(ftp.DirExist("nuova"));
            Assert.Equal("/j33", ftp.CurrentDir());
            Assert.False(ftp.DirExist("manca"));
            Assert.Equal("/j33", ftp.CurrentDir());

            ftp.ChangeDir("nuova");  // relativa
            Assert.Equal("/j33/nuova", ftp.CurrentDir());
            // Goes back to the parent before removing nuova, which until now was the current
            // folder.
            ftp.ChangeDir("..");
            ftp.RemoveDir("nuova");
            Assert.False(Directory.Exists(Path.Combine(dir, "nuova")));
            Assert.False(ftp.DirExist("nuova"));
        }
    }
}
