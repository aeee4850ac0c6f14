/*
 * Tests the Garnetia.Utility helpers: file and string encryption with UtCrypt, INI files with
 * UtIni, daily log files with UtLog and millisecond conversions with UtGen. Each class that
 * touches the disk derives from UtilityTempDir, so every test gets a fresh folder that is removed
 * afterwards. Failures are checked twice: by the exception type and by the numeric status left on
 * the object or static class. All classes share the "Utility" collection, so xUnit does not run
 * them in parallel, which matters because UtLog keeps its path, file name and status in static
 * members.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Garnetia.Utility;
using Xunit;

namespace GdLiteN.Tests
{
    // Cartella temporanea propria di ogni test, cancellata alla fine
    public abstract class UtilityTempDir : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, and the "N" GUID format (32 hex digits, no
        /// hyphens) gives each test its own folder name.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "GdLiteN_" + Guid.NewGuid().ToString("N"));
        protected UtilityTempDir() { Directory.CreateDirectory(Dir); }
        protected string F(string nome) => Path.Combine(Dir, nome);
        /// <summary>
        /// Deletes recursively because tests leave several files behind; xUnit calls this after
        /// each test.
        /// </summary>
        public void Dispose() { if (Directory.Exists(Dir)) Directory.Delete(Dir, true); }
    }

    [Collection("Utility")]
    public class UtilityCryptTests : UtilityTempDir
    {
        /// <summary>
        /// The CRLF and accented letters make the round trips prove that line endings and non-ASCII
        /// text survive.
        /// </summary>
        private const string Testo = "Riga 1 del file FTP\r\nRiga 2: àèìòù";
        private readonly UtCrypt crypt = new UtCrypt();

        [Fact]
        public void File_CifraEDecifra_SuAltroFileEInPlace()
        {
            File.WriteAllText(F("chiaro.txt"), Testo);
            // This existing output must be replaced, since OverWrite is true.
            File.WriteAllText(F("cifrato.bin"), "vecchio"); // sovrascritto con OverWrite=true
            // Proves encryption leaves unrelated files in the output folder untouched.
            File.WriteAllText(F("FileDiOutput"), "dell'utente"); // file dell'utente nella cartella di output
            crypt.EncryptFile(F("chiaro.txt"), F("cifrato.bin"), "ChiaveGdLite", true);
            Assert.Equal("dell'utente", File.ReadAllText(F("FileDiOutput")));
            Assert.Equal(0, crypt._ResultStatus);
            Assert.NotEqual(File.ReadAllBytes(F("chiaro.txt")), File.ReadAllBytes(F("cifrato.bin")));
            // OverWrite false is enough here because decifrato.txt does not exist yet.
            crypt.DecryptFile(F("cifrato.bin"), F("decifrato.txt"), "ChiaveGdLite", false);
            Assert.Equal(Testo, File.ReadAllText(F("decifrato.txt")));

            // senza file di output il file viene cifrato e decifrato al suo posto
            crypt.EncryptFile(F("chiaro.txt"), "", "ChiaveGdLite", false);
            // In-place output equals the earlier cifrato.bin, so the same input and key always
            // give the same bytes.
            Assert.Equal(File.ReadAllBytes(F("cifrato.bin")), File.ReadAllBytes(F("chiaro.txt")));
            // A whitespace-only output name is treated like an empty one, so the file is decrypted
            // in place.
            crypt.DecryptFile(F("chiaro.txt"), " ", "ChiaveGdLite", false);
            Assert.Equal(Testo, File.ReadAllText(F("chiaro.txt")));
            // No file with the ".cry" suffix is left beside the input after in-place work.
            Assert.False(File.Exists(F("chiaro.txt.cry")));
            Assert.Equal(0, crypt._ResultStatus);
        }

        /// <summary>
        /// Status codes: 1 for missing input, 2 for an existing output without OverWrite, 5 for a
        /// blank key and 6 for a key over 16 characters. Encrypt and decrypt apply the same checks.
        /// </summary>
        [Theory]
        [InlineData(false, false, "ChiaveGdLite", 1)]      // file di input mancante
        [InlineData(true, true, "ChiaveGdLite", 2)]        // output esistente senza OverWrite
        [InlineData(true, false, "  ", 5)]                 // chiave vuota
        [InlineData(true, false, "12345678901234567", 6)]  // chiave oltre 16 caratteri
        public void File_Controlli_DannoCodiceErrore(bool conInput, bool conOutput, string chiave, int codice)
        {
            if (conInput) File.WriteAllText(F("in.txt"), Testo);
            if (conOutput) File.WriteAllText(F("out.bin"), "esistente");
            Assert.Throws<UtCrypt.CryptException>(() => crypt.EncryptFile(F("in.txt"), F("out.bin"), chiave, false));
            Assert.Equal(codice, crypt._ResultStatus);
            Assert.Throws<UtCrypt.CryptException>(() => crypt.DecryptFile(F("in.txt"), F("out.bin"), chiave, false));
            Assert.Equal(codice, crypt._ResultStatus);
            // A refused call must not overwrite the existing output.
            if (conOutput) Assert.Equal("esistente", File.ReadAllText(F("out.bin")));
        }

        /// <summary>
        /// A bad key must abort before the in-place file is touched.
        /// </summary>
        [Theory]
        [InlineData("  ", 5)]
        [InlineData("12345678901234567", 6)]
        public void File_InPlace_ChiaveErrata_LasciaIlFile(string chiave, int codice)
        {
            File.WriteAllText(F("chiaro.txt"), Testo);
            Assert.Throws<UtCrypt.CryptException>(() => crypt.EncryptFile(F("chiaro.txt"), "", chiave, false));
            Assert.Equal(codice, crypt._ResultStatus);
            Assert.Equal(Testo, File.ReadAllText(F("chiaro.txt")));
            Assert.False(File.Exists(F("chiaro.txt.cry")));
        }

        [Fact]
        public void Stringa_CifraEDecifra_InBase64()
        {
            string cifrata = crypt.EncryptString("utente:Password01", "ChiaveGdLite");
            Assert.NotEqual("utente:Password01", cifrata);
            Assert.True(UtCrypt.IsBase64String(cifrata));
            Assert.Equal("utente:Password01", crypt.DecryptString(cifrata, "ChiaveGdLite"));
            Assert.Equal(0, crypt._ResultStatus);
            Assert.Equal("Attività più", crypt.DecryptString(crypt.EncryptString("Attività più", "ChiaveGdLite"), "ChiaveGdLite"));
        }

        /// <summary>
        /// Rows two and three pass "testo", which is not Base64, to DecryptString, yet still get 5
        /// or 6. So the key is validated before the text; empty text gives 10.
        /// </summary>
        [Theory]
        [InlineData("", "testo", 5)]
        [InlineData("12345678901234567", "testo", 6)]
        [InlineData("ChiaveGdLite", "", 10)]
        public void Stringa_Controlli_DannoCodiceErrore(string chiave, string testo, int codice)
        {
            Assert.Throws<UtCrypt.CryptException>(() => crypt.EncryptString(testo, chiave));
            Assert.Equal(codice, crypt._ResultStatus);
            Assert.Throws<UtCrypt.CryptException>(() => crypt.DecryptString(testo, chiave));
            Assert.Equal(codice, crypt._ResultStatus);
        }

        /// <summary>
        /// Surrounding spaces are ignored, as " QUI= " passes. The length must be a multiple of 4,
        /// and '=' may appear only as trailing padding.
        /// </summary>
        [Theory]
        [InlineData("QUJD", true)]
        [InlineData(" QUI= ", true)]
        [InlineData("QUJ", false)]     // lunghezza non multipla di 4
        [InlineData("QU$D", false)]    // carattere non ammesso
        [InlineData("Q=JD", false)]    // '=' solo in coda
        public void IsBase64String_Riconosce(string testo, bool atteso)
        {
            Assert.Equal(atteso, UtCrypt.IsBase64String(testo));
        }
    }

    [Collection("Utility")]
    public class UtilityIniTests : UtilityTempDir
    {
        [Fact]
        public void Ini_ScriveLeggeCancellaChiaveESezione()
        {
            // The padded section name is trimmed, as the later Read with "GdLite" shows.
            var ini = new UtIni { PrgIni = " GdLite " };
            // Returns false for a missing file but still sets the path, so the following Writes
            // create it.
            Assert.False(ini.FileIni(F("GdLite.ini")));
            ini.Write("Server", "ftp.esempio.it");
            ini.Write("Porta", "21");
            ini.Write("Utente", "mario", "Altro");
            // Writing an existing key replaces its value instead of adding a second entry.
            ini.Write("Porta", "2121");
            Assert.True(ini.FileIni(F("GdLite.ini")));

            Assert.Equal("ftp.esempio.it", ini.Read("Server"));
            Assert.Equal("2121", ini.Read("Porta", "GdLite"));
            Assert.Equal("mario", ini.Read("Utente", "Altro"));
            Assert.True(ini.KeyExists("Porta"));
            // Without a section argument, lookups use the PrgIni section only, so "Utente" in
            // "Altro" is not found.
            Assert.False(ini.KeyExists("Utente"));

            ini.DeleteKey("Porta");
            Assert.Equal("", ini.Read("Porta"));
            Assert.Equal("ftp.esempio.it", ini.Read("Server"));

            // Removes only the default section, header included, and keeps "Altro".
            ini.DeleteSection();
            Assert.False(ini.KeyExists("Server"));
            Assert.Equal("mario", ini.Read("Utente", "Altro"));
            Assert.DoesNotContain("GdLite", File.ReadAllText(F("GdLite.ini")));
        }

        [Fact]
        public void Ini_SezioneSenzaDistinguereMaiuscole()
        {
            // file scritto a mano come su Windows; il programma cerca la sezione "Gdlite"
            File.WriteAllText(F("GdLite.ini"), "[GdLite]\r\nServer = ftp.esempio.it\r\n\r\n[Altro]\r\nX=1\r\n");
            var ini = new UtIni { PrgIni = "Gdlite" };
            // percorso composto come fa il programma: cartella + "\\" + nome
            Assert.True(ini.FileIni(Dir + "\\GdLite.ini"));
            Assert.Equal("ftp.esempio.it", ini.Read("server"));
            Assert.Equal("", ini.Read("Manca"));

            ini.Write("Porta", "21");
            Assert.Equal("21", ini.Read("Porta", "GDLITE"));
            Assert.Equal("", ini.Read("Porta", "Altro"));
            // The write must reuse the existing section rather than append a second header
            // differing only in case.
            Assert.Single(Regex.Matches(File.ReadAllText(F("GdLite.ini")), @"\[gdlite\]", RegexOptions.IgnoreCase));
        }
    }

    [Collection("Utility")]
    public class UtilityLogTests : UtilityTempDir
    {
        [Fact]
        public void WriteLog_ScriveRigheNelFileDelGiorno()
        {
            UtLog.PathLog = Dir;
            UtLog.FileLog = " GdLite ";
            UtLog.LogFiller = "-----";
            // Setting FileLog trims the value and appends today's date as yyyyMMdd plus ".Log".
            Assert.Equal("GdLite" + DateTime.Now.ToString("yyyyMMdd") + ".Log", UtLog.FileLog);

            UtLog.TestDirAccess(Dir);
            Assert.Equal(0, UtLog.StatusErr);
            UtLog.WriteLog("Avvio trasferimento");
            // A blank message is logged as the filler; the line ends with "----- ", trailing space
            // included.
            UtLog.WriteLog(" ");

            string[] righe = File.ReadAllLines(F(UtLog.FileLog));
            Assert.Equal(2, righe.Length);
            // Line format: three two-digit time fields separated by dots, then '|', the user name,
            // '|' and the message.
            Assert.Matches(@"^\d\d\.\d\d\.\d\d\|" + Regex.Escape(Environment.UserName) + @"\|Avvio trasferimento$", righe[0]);
            Assert.EndsWith("|" + Environment.UserName + "|----- ", righe[1]);

            // un riempitivo oltre 50 caratteri è tagliato ai primi 50
            UtLog.LogFiller = new string('=', 50) + "+++";
            UtLog.WriteLog("");
            Assert.EndsWith("|" + new string('=', 50), File.ReadAllLines(F(UtLog.FileLog))[2]);

            var lista = UtLog.GetListFileLog(Dir);
            Assert.Equal(0, UtLog.StatusErr);
            Assert.Equal(new[] { UtLog.FileLog }, lista.Select(f => f.Name).ToArray());
        }

        [Theory]
        [InlineData("WriteLog")]
        [InlineData("TestDirAccess")]
        [InlineData("GetListFileLog")]
        public void CartellaMancante_DaStatusErr3(string metodo)
        {
            string manca = F("manca");
            UtLog.PathLog = manca;
            UtLog.FileLog = "GdLite";
            // Picks which UtLog call to run; all three must fail on the missing folder with
            // StatusErr 3.
            Action chiamata = metodo == "WriteLog" ? () => UtLog.WriteLog("riga")
                : metodo == "TestDirAccess" ? () => UtLog.TestDirAccess(manca)
                : (Action)(() => UtLog.GetListFileLog(manca));
            Assert.Throws<UtLog.LogException>(chiamata);
            Assert.Equal(3, UtLog.StatusErr);
        }
    }

    [Collection("Utility")]
    public class UtilityGenTests
    {
        /// <summary>
        /// ConvertToTime lets hours pass 24 and drops milliseconds; the other methods return
        /// truncated totals. For 90061500 ms: 90061.5 s gives 90061, 1501.025 min gives 1501, and
        /// 25.017 h gives 25.
        /// </summary>
        [Theory]
        [InlineData(59999, "00:00:59", 0, 0, 59)]
        [InlineData(3723000, "01:02:03", 1, 62, 3723)]
        [InlineData(90061500, "25:01:01", 25, 1501, 90061)]
        public void ConvertToTime_EConvertMs(double ms, string ora, double h, double m, double s)
        {
            Assert.Equal(ora, UtGen.ConvertToTime(ms));
            Assert.Equal(h, UtGen.ConvertMsToHours(ms));
            Assert.Equal(m, UtGen.ConvertMsToMinutes(ms));
            Assert.Equal(s, UtGen.ConvertMsToSeconds(ms));
        }
    }
}
