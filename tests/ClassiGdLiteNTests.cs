// Test delle classi del programma: File Guida (FileGdLite) e cartelle di sessione (GestioneFile).
using System;
using System.Collections.Generic;
using System.IO;
using GdLiteN;
using Xunit;

namespace GdLiteN.Tests
{
    [Collection("Programma")]
    public class ClassiGdLiteNTests : IDisposable
    {
        /// <summary>
        /// Every test gets its own empty temporary folder with a random name, so leftovers from one
        /// run are never seen by another; xUnit builds a new instance per test, so the constructor
        /// and Dispose bracket each test.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "gdl_" + Guid.NewGuid().ToString("N"));

        public ClassiGdLiteNTests() { Directory.CreateDirectory(dir); }

        /// <summary>
        /// The recursive delete also removes the session subfolders and any files that the tests
        /// wrote.
        /// </summary>
        public void Dispose() { Directory.Delete(dir, true); }

        [Fact]
        public void FileGuida_LeggeCampiEScriveRecordModificati()
        {
            string guida = Path.Combine(dir, "Guida.agd");
            // One record of 24 semicolon fields (indexes 0 to 23) is followed by a blank line, and
            // the blank line must not count as a record.
            File.WriteAllText(guida, "AGD;1;ANAG730;;RSSMRA80A01H501U;;ROSSI;;;;;;;;;;;;CHIAVE;;P;;operatore;S\r\n\r\n");
            FileGdLite.nomeIn = guida;
            Assert.True(FileGdLite.LeggiFile());
            Assert.Single(FileGdLite.recordGdLiteIN);
            Assert.Equal("RSSMRA80A01H501U", FileGdLite.LeggiCampo(0, 4));
            Assert.Equal("operatore", FileGdLite.LeggiCampo(0, 22));

            // The edits are expected to act on recordOriginale, so the record is placed there
            // first and the edited result is then queued in recordGdLiteOUT.
            FileGdLite.recordOriginale = FileGdLite.recordGdLiteIN[0];
            Assert.True(FileGdLite.ModificaValore(17, "DGL_S0000_0000.Jpeg"));
            Assert.True(FileGdLite.ModificaValore(23, "N"));
            // Index 24 is one past the last field, so the edit is refused rather than adding a
            // field.
            Assert.False(FileGdLite.ModificaValore(24, "X"));
            // The output list is static and can still hold records from an earlier test.
            FileGdLite.recordGdLiteOUT.Clear();
            FileGdLite.recordGdLiteOUT.Add(FileGdLite.recordOriginale);
            FileGdLite.nomeOut = Path.Combine(dir, "AGD_operatore_1.Tmp");
            Assert.True(FileGdLite.ScriviFile());

            string[] scritto = File.ReadAllLines(FileGdLite.nomeOut);
            Assert.Single(scritto);
            // Editing replaces values in place, so the record still splits into 24 fields.
            Assert.Equal(24, scritto[0].Split(';').Length);
            Assert.Equal("DGL_S0000_0000.Jpeg", FileGdLite.LeggiCampoOUT(0, 17));
            Assert.Equal("N", scritto[0].Split(';')[23]);
        }

        [Theory]
        [InlineData("manca.agd", null)]
        [InlineData("vuoto.agd", "")]
        public void FileGuida_MancanteOVuoto_NonSiLegge(string nome, string contenuto)
        {
            // The null case leaves no file at all, while the empty case writes a zero-length file;
            // both must make LeggiFile return false.
            if (contenuto != null) File.WriteAllText(Path.Combine(dir, nome), contenuto);
            FileGdLite.nomeIn = Path.Combine(dir, nome);
            Assert.False(FileGdLite.LeggiFile());
        }

        [Fact]
        public void FileGuida_CartellaInesistente_NonSiScrive()
        {
            // The subfolder "manca" is never created, so ScriviFile must report false instead of
            // throwing.
            FileGdLite.nomeOut = Path.Combine(dir, "manca", "AGD.Tmp");
            FileGdLite.recordGdLiteOUT.Add("a;b");
            Assert.False(FileGdLite.ScriviFile());
        }

        [Fact]
        public void Sessioni_NumerateDopoLUltimaEVuoteEliminate()
        {
            var gf = new GestioneFile();
            Directory.CreateDirectory(Path.Combine(dir, "S0003"));
            Directory.CreateDirectory(Path.Combine(dir, "S0007"));
            Directory.CreateDirectory(Path.Combine(dir, "Altro"));
            File.WriteAllText(Path.Combine(dir, "S0007", "p1.Jpeg"), "x");
            File.WriteAllText(Path.Combine(dir, "S0007", "p2.Jpeg"), "x");

            // The test expects the empty session folder S0003 to go, while S0007 stays because it
            // holds pages and the empty "Altro" stays because it is not a session name.
            gf.CancellaDirVuote(dir);
            Assert.False(Directory.Exists(Path.Combine(dir, "S0003")));
            Assert.True(Directory.Exists(Path.Combine(dir, "S0007")));
            Assert.True(Directory.Exists(Path.Combine(dir, "Altro")));

            // Numbering continues after the highest session rather than filling the gap left by
            // S0003: 7 + 1 gives 8, and the folder is created.
            Assert.True(gf.CreaSessione(dir, out int sessione));
            Assert.Equal(8, sessione);
            Assert.True(Directory.Exists(Path.Combine(dir, "S0008")));
            // NumPagina returns the next page number: 3 for the two files in S0007 and 1 for the
            // new, empty S0008.
            Assert.Equal(3, gf.NumPagina(dir, 7));
            Assert.Equal(1, gf.NumPagina(dir, 8));
            Assert.False(gf.CreaSessione(Path.Combine(dir, "manca"), out sessione));
        }

        [Fact]
        public void CancellaFile_MascheraComeSuWindows()
        {
            var gf = new GestioneFile();
            foreach (string f in new[] { "a.Log", "b.LOG", "c.txt", "senza" }) File.WriteAllText(Path.Combine(dir, f), "x");
            // The lower-case mask still removes a.Log and b.LOG, matching without regard to case
            // as on Windows.
            gf.CancellaFile(dir, "*.log");
            Assert.Equal(new[] { "c.txt", "senza" }, Nomi());
            // The mask "*.*" also removes "senza", which has no extension, as on Windows.
            gf.CancellaFile(dir, "*.*");
            Assert.Empty(Nomi());
            Assert.False(gf.TestDirAccess(Path.Combine(dir, "manca")));
            Assert.True(gf.TestDirAccess(dir));
        }

        private string[] Nomi()
        {
            var nomi = new List<string>();
            foreach (string f in Directory.GetFiles(dir)) nomi.Add(Path.GetFileName(f));
            // An ordinal sort gives the same order on every platform for the comparison with the
            // expected arrays.
            nomi.Sort(StringComparer.Ordinal);
            return nomi.ToArray();
        }
    }
}
