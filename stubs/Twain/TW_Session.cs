// Sostituto della libreria TWAIN Garnetia.Twain e dello scanner: sessione TWAIN con sorgenti virtuali.
// Le pagine arrivano dal ciclo dei messaggi (Timer WinForms), una per passo, come da uno scanner vero.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Garnetia.Twain.Enum;
using Garnetia.Twain.Enum.Cap;
using Garnetia.Twain.Structure;

namespace Garnetia.Twain
{
    #region "Eccezioni, eventi e gruppi di operazioni"

    public class TW_ExceptionBase : Exception { public TW_ExceptionBase(string m) : base(m) { } }

    /// <summary>Chiamata fatta in uno stato TWAIN non valido.</summary>
    public class TW_ExceptionState : TW_ExceptionBase { public TW_ExceptionState(string m) : base(m) { } }

    public class TW_EventTransferReady : EventArgs { }

    /// <summary>Trasferimento nativo: Data è il DIB, FilePath resta vuoto.</summary>
    public class TW_EventTransferred : EventArgs
    {
        internal TW_EventTransferred(IntPtr data) { Data = data; }
        public IntPtr Data { get; }
        public string FilePath => "";
    }

    public sealed class TW_DGControl { internal TW_DGControl(TW_Session s) { Identity = new TW_DGIdentity { S = s }; } public TW_DGIdentity Identity { get; } }

    public sealed class TW_DGImage { internal TW_DGImage(TW_Session s) { ImageInfo = new TW_DGImageInfo { S = s }; } public TW_DGImageInfo ImageInfo { get; } }

    public sealed class TW_DGIdentity
    {
        internal TW_Session S;
        internal TW_DGIdentity() { }
        public ReturnCode GetDefault(out TWIdentity id) => S.ScegliSorgente(false, out id);
        public ReturnCode UserSelect(out TWIdentity id) => S.ScegliSorgente(true, out id);
    }

    public sealed class TW_DGImageInfo
    {
        internal TW_Session S;
        internal TW_DGImageInfo() { }

        /// <summary>Tipo pixel della pagina in arrivo: valido solo negli stati 6-7.</summary>
        public ReturnCode Get(ref TWImageInfo info)
        {
            if (S.State < 6) return S.Errore("ImageInfo.Get");
            (info = info ?? new TWImageInfo()).PixelType = S.Pixel;
            // Only PixelType is written; TWAIN's image info also reports the page's size,
            // resolution and bit depth, which this stub leaves at whatever info already held.
            return ReturnCode.Success;
        }
    }

    #endregion

    public class TW_Session : IMessageFilter
    {
        #region "Variabili Private"

        private static readonly int[] Risoluzioni = { 75, 100, 150, 200, 240, 300, 600 };
        private static readonly PixelType[] TipiPixel = { PixelType.BW, PixelType.Gray, PixelType.RGB };
        private readonly TWIdentity _appId;
        private IWin32Window _finestra;
        private ScannerVirtuale _scanner;
        private int _dpi;
        private bool _feeder, _duplex;
        private Compression _compressione;
        private Queue<string> _pagine;      // pagine ancora da consegnare
        private Timer _timer;

        #endregion

        public TW_Session(TWIdentity appId)
        {
            _appId = appId ?? throw new TW_ExceptionBase("Identità applicazione mancante");
            DGControl = new TW_DGControl(this);
            DGImage = new TW_DGImage(this);
        }

        #region "Proprietà ed eventi"

        /// <summary>Stato TWAIN: 2 gestore chiuso, 3 aperto, 4 sorgente aperta, 5-7 acquisizione.</summary>
        public int State { get; private set; } = 2;
        public TWIdentity SourceId => _scanner?.Id;
        public TW_DGControl DGControl { get; }
        public TW_DGImage DGImage { get; }
        internal PixelType Pixel { get; private set; }

        public event EventHandler<TW_EventTransferred> DataTransferred;
        public event EventHandler<TW_EventTransferReady> TransferReady;
        public event EventHandler SourceDisabled;

        /// <summary>Le ultime due solo per la sorgente con alimentatore.</summary>
        public IList<CapabilityId> SupportedCaps =>
            _scanner == null ? new CapabilityId[0] : new[] { CapabilityId.ICapPixelType, CapabilityId.ICapXResolution,
                CapabilityId.ICapYResolution, CapabilityId.ICapXferMech, CapabilityId.ICapImageFileFormat, CapabilityId.ICapCompression,
                CapabilityId.CapUIControllable, CapabilityId.CapFeederEnabled, CapabilityId.CapDuplex }.Take(_scanner.Feeder ? 9 : 7).ToArray();

        /// <summary>Le pagine viaggiano col Timer: nessun messaggio da filtrare.</summary>
        public bool PreFilterMessage(ref Message m) => false;

        #endregion

        #region "Gestore e sorgente"

        public ReturnCode OpenManager(HandleRef hWnd)
        {
            if (State != 2) return Errore("OpenManager");
            _finestra = hWnd.Wrapper as IWin32Window;
            TW_Log.Scrivi("");
            return Stato(3, "OpenManager " + _appId.ProductName);
        }

        public ReturnCode CloseManager() => State != 3 ? Errore("CloseManager") : Stato(2, "CloseManager");

        internal ReturnCode ScegliSorgente(bool dialogo, out TWIdentity id)
        {
            id = null;
            if (State < 3) return Errore(dialogo ? "UserSelect" : "GetDefault");
            // GetDefault always yields the first virtual source, whereas the TWAIN source manager
            // returns the source the user last picked, so a UserSelect choice is not remembered
            // here.
            id = (dialogo ? ScannerVirtuale.Seleziona(_finestra) : ScannerVirtuale.Elenco[0])?.Id;
            TW_Log.Scrivi("Sorgente scelta: " + (id?.ToString() ?? "annullato"));
            return id == null ? ReturnCode.Cancel : ReturnCode.Success;
        }

        public ReturnCode OpenSource(TWIdentity id)
        {
            if (State != 3 || id == null) return Errore("OpenSource");
            _scanner = ScannerVirtuale.Elenco.FirstOrDefault(v => v.Id.ProductName == id.ProductName);
            if (_scanner == null) return Errore("OpenSource " + id);
            // Valori di partenza a ogni apertura, come uno scanner appena acceso.
            _dpi = 200;
            Pixel = PixelType.RGB;
            _feeder = _duplex = false;
            _compressione = Compression.None;
            return Stato(4, "OpenSource " + id);
        }

        /// <summary>Chiusa durante l'acquisizione, la sorgente lascia cadere le pagine rimaste.</summary>
        public ReturnCode CloseSource()
        {
            // TWAIN accepts closing a source only in state 4; this stub also accepts it in states
            // 5 to 7, where disposing the timer ends the transfers.
            if (State < 4) return Errore("CloseSource");
            _timer?.Dispose();
            _scanner = null;
            return Stato(3, "CloseSource");
        }

        #endregion

        #region "Capability"

        public T GetCurrentCap<T>(CapabilityId cap)
        {
            if (!Leggi(SupportedCaps).Contains(cap)) throw new TW_ExceptionBase("Capability non supportata: " + cap);
            object v = cap == CapabilityId.ICapXResolution || cap == CapabilityId.ICapYResolution ? _dpi
                : cap == CapabilityId.ICapPixelType ? Pixel
                : cap == CapabilityId.CapFeederEnabled ? _feeder
                : cap == CapabilityId.ICapXferMech ? XferMech.Native
                : cap == CapabilityId.ICapImageFileFormat ? ImageFileFormat.Bmp
                : cap == CapabilityId.ICapCompression ? _compressione
                : (object)true;     // CapUIControllable, CapDuplex (presenza del fronte/retro, non se è attivo)
            return typeof(T).IsEnum ? (T)System.Enum.ToObject(typeof(T), v) : (T)Convert.ChangeType(v, typeof(T));
        }

        public IList<int> CapGetDPIs() => Leggi(Risoluzioni);
        public IList<PixelType> CapGetPixelTypes() => Leggi(TipiPixel);
        public IList<XferMech> CapGetImageXferMech() => Leggi(new[] { XferMech.Native, XferMech.File });
        public IList<ImageFileFormat> CapGetImageFileFormat() => Leggi(new[] { ImageFileFormat.Bmp, ImageFileFormat.Tiff });
        public IList<Compression> CapGetCompression() => Leggi(new[] { Compression.None, Compression.Lzw });

        /// <summary>Una risoluzione fuori elenco è portata alla più vicina (CheckStatus).</summary>
        public ReturnCode CapSetDPI(int dpi)
        {
            var rc = Imposta(dpi, true, () => _dpi = Risoluzioni.OrderBy(r => Math.Abs(r - dpi)).First());
            return rc == ReturnCode.Success && _dpi != dpi ? ReturnCode.CheckStatus : rc;
        }

        public ReturnCode CapSetPixelType(PixelType tipo) => Imposta(tipo, TipiPixel.Contains(tipo), () => Pixel = tipo);
        public ReturnCode CapSetImageCompression(Compression c) => Imposta(c, true, () => _compressione = c);
        public ReturnCode CapSetDuplex(bool attivo) => Imposta(attivo, _scanner?.Feeder == true, () => _duplex = attivo);
        public ReturnCode CapSetFeeder(bool attivo) => Imposta(attivo, _scanner?.Feeder == true, () => _feeder = attivo);

        private ReturnCode Imposta(object valore, bool valido, Action imposta, [CallerMemberName] string nome = "")
        {
            if (State != 4 || !valido) return Errore(nome + " " + valore);
            imposta();
            TW_Log.Scrivi(nome + " " + valore);
            return ReturnCode.Success;
        }

        private IList<V> Leggi<V>(IList<V> valori, [CallerMemberName] string nome = "")
        {
            if (_scanner == null) throw new TW_ExceptionState(nome + ": sorgente non aperta (stato " + State + ")");
            return valori.ToList();
        }

        #endregion

        #region "Acquisizione"

        /// <summary>
        /// Ritorna subito (stato 5); poi il Timer consegna una pagina per passo: TransferReady (stato 6),
        /// DataTransferred (stato 7), e alla fine SourceDisabled (stato 4).
        /// </summary>
        public ReturnCode EnableSource(SourceEnableMode modo, bool modale, HandleRef hWnd)
        {
            if (State != 4) return Errore("EnableSource");
            // Only the feeder flag picks the pages: duplex is just logged, so no back sides are
            // delivered, while a real duplex scanner transfers both sides of each sheet.
            _pagine = new Queue<string>(_scanner.PagineDaAcquisire(_feeder));
            Stato(5, "EnableSource " + modo + ": " + _pagine.Count + " pagine, " + _dpi + " dpi, " + Pixel +
                     (_feeder ? ", ADF" : "") + (_duplex ? ", fronte/retro" : ""));
            // The mode is only logged, and the modal flag and window are unused: no source
            // interface appears, though under TWAIN ShowUI makes the source show its own.
            _timer = new Timer { Interval = 30 };
            _timer.Tick += Passo;
            _timer.Start();
            return ReturnCode.Success;
        }

        private void Passo(object sender, EventArgs e)
        {
            // Il timer resta fermo durante il passo: i gestori chiamano Application.DoEvents.
            ((Timer)sender).Stop();
            if (State < 5) return;
            var pagina = _pagine.Dequeue();
            var dib = IntPtr.Zero;
            try
            {
                State = 6;
                TransferReady?.Invoke(this, new TW_EventTransferReady());
                if (State != 6) return;     // sorgente chiusa dal gestore
                State = 7;
                // The stub frees this DIB in the finally block once the handlers return, so a
                // handler must copy it first; under TWAIN native transfer the application owns and
                // frees the memory.
                dib = ScannerVirtuale.CreaDib(pagina, _dpi, Pixel);
                TW_Log.Scrivi("Pagina " + (Path.GetFileName(pagina) ?? "bianca") + ", " + _dpi + " dpi, " + Pixel);
                DataTransferred?.Invoke(this, new TW_EventTransferred(dib));
            }
            finally
            {
                // La memoria del DIB è liberata solo dopo il ritorno dei gestori.
                if (dib != IntPtr.Zero) Marshal.FreeHGlobal(dib);
                if (State >= 6 && _pagine.Count > 0) { State = 6; _timer.Start(); }
                else if (State >= 6)
                {
                    _timer.Dispose();
                    Stato(4, "SourceDisabled");
                    SourceDisabled?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private ReturnCode Stato(int nuovo, string testo)
        {
            State = nuovo;
            TW_Log.Scrivi(testo + ": stato " + nuovo);
            return ReturnCode.Success;
        }

        internal ReturnCode Errore(string chiamata)
        {
            TW_Log.Scrivi(chiamata + ": errore in stato " + State);
            return ReturnCode.Failure;
        }

        #endregion
    }

    #region "Log"

    /// <summary>Log della sessione, stesso contratto di UtLog: righe "HH.mm.ss|utente|testo".</summary>
    public static class TW_Log
    {
        private static string _pathLog = "", _filler = "", _fileLog = DateTime.Now.ToString("yyyyMMdd") + ".Log";

        public static string PathLog
        {
            get => _pathLog;
            set => _pathLog = string.IsNullOrEmpty(value) || value.EndsWith("\\") ? value ?? "" : value + "\\";
        }

        public static string FileLog
        {
            get => _fileLog;
            set => _fileLog = (value ?? "").Trim() + DateTime.Now.ToString("yyyyMMdd") + ".Log";
        }

        /// <summary>Riempitivo scritto al posto di un testo vuoto (al massimo 50 caratteri).</summary>
        public static string LogFiller { set => _filler = (value ?? "").Substring(0, Math.Min(50, (value ?? "").Length)); }

        internal static void Scrivi(string testo)
        {
            // Il separatore finale (\ o /) è rimesso nativo: vale su Windows e su Mono.
            var dir = _pathLog.TrimEnd('\\', '/');
            try
            {
                File.AppendAllText(dir.Length == 0 ? _fileLog : dir + Path.DirectorySeparatorChar + _fileLog, DateTime.Now.ToString("HH.mm.ss") +
                    "|" + Environment.UserName + "|" + (testo.Trim().Length == 0 ? _filler : testo) + Environment.NewLine);
            }
            catch (Exception) { }   // il log non deve fermare la scansione
        }
    }

    #endregion
}
