using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Reflection;

namespace Garnetia.UtFtp
 {
    public class UtFtp
    {
        #region "-  ERRORI  -"
        /// <summary>
        /// Each FtpException writes its message to the log as soon as it is constructed, before it
        /// is thrown or caught.
        /// </summary>
        public class FtpException : Exception
         {
            public FtpException(string message)
                : base(message)
            {
                exLog(message);
            }
            public FtpException(string message, Exception innerException)
                : base(message, innerException)
            {
                exLog(message + " - ex=" + innerException.Message);
            }
            private void exLog(string rowexLog)
             {
                 // Same line format as WriteLog but without the user name: "HH.mm.ss|text".
                 // Nothing is written while logging is off or no file name is set.
                 if (!FLAGLOG) return;
                 if (FILELOG.Trim() == "") return;
                using (StreamWriter writer = File.AppendText(FILELOG))
                {
                    writer.WriteLine(DateTime.Now.ToString("HH.mm.ss") + "|" + rowexLog);
                    writer.Flush();
                    writer.Dispose();
                }
            }
        }
        #endregion

        #region "-  PARAMETRI INTERNI - DICTIONARIES  -"
        private static int BUFFER_SIZE = 2048;
        private static Encoding ASCII = Encoding.ASCII;

        private string message = null;  //Message array when reading response
        private string result = null;   //Result set when reading response
        private string msgDic = null;  
        private string procName = null;   //Process Name for Log

        private int bytes = 0;          //Byte when reading response
        private int resultCode = 0;    //Result code after reading response
        private int timeoutSeconds = 0; //Timeout for reading responses (0=none)

        private int numFileUpload = 0;   //Contatore interno numero file uploadati (upDir)

        /// <summary>
        /// FILELOG and FLAGLOG are static because the nested FtpException has no reference to a
        /// UtFtp instance. The _LogFtp and _LogFile setters copy their values here, and the last
        /// instance to set them decides where exceptions are logged.
        /// </summary>
        private static string FILELOG = "";  //Nome file Log
        private static bool FLAGLOG = false;

        private bool loggedIn = false;  //Internal logged flag
        private bool binMode = false;   //Internal memory of current type flag

        private bool LogFtp = false;  //LogFile Abilitato
        private bool eventUpLoadFile = false;  //Abilita Eventi upload file
        private bool eventDownLoadFile = false; //Abilita Eventi download file
        private bool eventUpLoadDir = false;   //Abilita Eventi upload Directory
        private bool cmdlogFile = false;     //Abilita log comandi Ftp

        private bool flagRecursive = false;  //Indicazione pubblica ricorsività
        /// <summary>
        /// This field is static, so _ResultStatus shows the code stored by the last setMsgDic call
        /// of any instance in the process.
        /// </summary>
        private static int resultStatus = 0; //Public Restituisce esito operazione
        
        #endregion 

        #region "-  VARIABILI PUBBLICHE  -"
        /// <summary> Nome del Server </summary>
        private string server = "";

        /// <summary> Path Remoto </summary>
        private string remotePath = "/";

        /// <summary> Username </summary>
        private string userName = "anonymous";

        /// <summary> Password </summary>
        private string password = "";

        /// <summary> Nome file di Log </summary>
        private string logFile = "";

        /// <summary>  Porta di connessione </summary>
        private int port = 21;
 
        private bool passiveMode = true; //Modo passivo del server
        private Socket clientSocket = null;
        /// <summary>
        /// One buffer per instance is shared by control replies, listings and file transfers, so
        /// calls on one instance must not run at the same time.
        /// </summary>
        private byte[] buffer = new byte[BUFFER_SIZE];  //Buffer di lettura/scrittura

        Dictionary<int, string> ErrFtp = new Dictionary<int, string>();  //Dictionary errori Ftp
        Dictionary<int, string> CmdFtp = new Dictionary<int, string>();  //Dictionary Comandi Ftp
        Dictionary<int, string> Metodo = new Dictionary<int, string>();  //Dictionary Metodi Ftp
        Dictionary<int, string> RetCode = new Dictionary<int, string>();  //Dictionary RetCode Interno

        /// <summary> LogFtp (true/false) </summary>
        public bool _LogFtp { get { return LogFtp; } set { LogFtp = value; FLAGLOG = value; } }        
        /// <summary> Nome file di Log </summary>
        public string _LogFile { get { return logFile; } set { logFile = value; FILELOG = value; } }
        /// <summary> LogCmdFtp (true/false) </summary>
        public bool _CmdLogFile { get { return cmdlogFile; } set { cmdlogFile = value; } }
        /// <summary> Nome del Processo per Log </summary>
        public string _ProcName { get { return procName; } set { procName = value; } }
        /// <summary> Attiva la modalità passiva/attiva </summary>
        public bool _PassiveMode { get { return passiveMode; } set { passiveMode = value; } }
        /// <summary> Attiva Eventi su UploadFile </summary>
        public bool _AddEventUpFile { get { return eventUpLoadFile; } set { eventUpLoadFile = value; } }
        /// <summary> Attiva Eventi su UploadDirectory </summary>
        public bool _AddEventUpDir { get { return eventUpLoadDir; } set { eventUpLoadDir = value; } }
        /// <summary> Attiva Eventi su DownloadFile </summary>
        public bool _AddEventDownFile { get { return eventDownLoadFile; } set { eventDownLoadFile = value; } }
        /// <summary> Porta di Connessione al Server </summary>
        public int _Port { get { return port; } set { port = value; } }
        /// <summary> TimeoutSeconds  </summary>
        public int _Timeout { get { return timeoutSeconds; } set { timeoutSeconds = value; } }
        /// <summary> Nome del Server </summary>
        public string _Server { get { return server; } set { server = value; } }
        /// <summary> Path Remoto Corrente </summary>
        public string _RemotePath { get { return remotePath; } }
        /// <summary> UserName </summary>
        public string _Username { get { return userName; } set { userName = value; } }
        /// <summary> Password </summary>
        public string _Password { get { return password; } set { password = value; } }
        /// <summary> ModoBinario </summary>
        public bool _BinaryMode
        {
            get { return binMode; }
            set
            {
                if (binMode == value) return;
                if (value) sendCommand("TYPE I", 19); else sendCommand("TYPE A", 19);
                // Substring(4) drops the three-digit code and the separator that follows it.
                if (resultCode != 200) throw new FtpException(result.Substring(4));
                binMode = value;
            }
        }
        /// <summary> ResultCode interno </summary>
        public int _ResultStatus { get { return resultStatus; } }
        /// <summary> Numero file Uploadati da uploadDirectory </summary>
        public int _NumFileUpload { get { return numFileUpload; } }
        #endregion

        #region "-  COSTRUTTORI - DISTRUTTORI  -"  
        /// <summary> Inizializza un nuovo oggetto UtFtp </summary>
        public UtFtp() { }

        /// <summary> Inizializza un nuovo oggetto UtFtp con i parametri di connessione </summary>
        /// <param name="Server">nome del server</param>  
        /// <param name="UserName">username</param>
        /// <param name="PassWord">password</param>
        public UtFtp(string Server, string UserName, string PassWord)
        { server = Server; userName = UserName; password = PassWord;}

        /// <summary> Inizializza un nuovo oggetto UtFtp con i parametri di connessione </summary>
        /// <param name="Server">Nome del Server</param>
        /// <param name="UserName">Username</param>
        /// <param name="PassWord">Password</param>
        /// <param name="TimeoutSeconds">Timeout in secondi</param>
        /// <param name="Port">Porta di connessione</param>
        public UtFtp(string Server, string UserName, string PassWord, int TimeoutSeconds, int Port)
        { server = Server; userName = UserName; password = PassWord; timeoutSeconds = TimeoutSeconds; port = Port; }

        #endregion

        #region "-  METODI - Disconnessioni  -"

        ~UtFtp()
        {
            // The finalizer only closes the socket; no QUIT is sent.
            cleanup();
        }
        #endregion

        #region "-  METODI - LOGGING   -"
        /// <summary> Scrive una riga di log </summary>
        /// <param name="LogRow">Descrizione del Log</param>
        public void WriteLog(string LogRow)
        {
            // Each call opens the file, appends one line "HH.mm.ss|user|text" and closes it. With
            // LogFtp off or a blank file name it does nothing, which is why callers such as Close
            // can call it unguarded.
            if (!LogFtp) return;
            if (logFile.Trim() == "") return;
            using (StreamWriter writer = File.AppendText(logFile))
            {
                writer.WriteLine(DateTime.Now.ToString("HH.mm.ss") + "|" + Environment.UserName + "|" + LogRow);
                writer.Flush();
                writer.Dispose();
            }
        }
        #endregion

        #region "-  METODI - Connessione   -"
        /// <summary> Si Connette al Server Ftp </summary>  
        /// <remarks> Utilizza le variabili impostate </remarks>
        public void Login()
        {
            // Calling Login on a connected instance sends QUIT and reconnects. The lookup
            // dictionaries are rebuilt on every login.
            if (loggedIn) Close();  //Se Connesso Disconnetti
            LoadErrFtp();  //Carica Dictionary Errori
            LoadRetCode(); //Carica Dictionary RetCodeInterni

            if (LogFtp)
            {
                WriteLog(" ");
                WriteLog("================================================");
                WriteLog("StartUp GARNETIA FtpClient");
                WriteLog("================================================");
                // Every public property is written through reflection, so a new property shows up
                // in the log without extra code. _Password is masked.
                foreach (PropertyInfo pi in this.GetType().GetProperties()) 
                {
                    string pname = pi.Name; string pvalue = Convert.ToString(pi.GetValue(this, null));
                    if (pname == "_Password") pvalue = "********";
                    WriteLog(pname + " = " + pvalue);
                }
            }

            if (LogFtp)
            {
                WriteLog("================================================");
                WriteLog(callingPrg());
                WriteLog("Apertura Connessione a: " + server);
            }
            
            //MEDODO CREAZIONE PORTA X COMUNICAZIONE PASSIVA o ATTIVA
            IPAddress addr = null;
            //CONNESSIONE DEL SOCKET
            IPEndPoint ep = null;

            try
            {
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                binMode = false;  //Nuova connessione: il server riparte in modo ASCII, TYPE I va rimandato
                // A server string that parses as an IP address is used directly. Otherwise the
                // first address DNS returns for the name is used.
                bool isIp = !string.IsNullOrEmpty(server) && IPAddress.TryParse(server, out addr);  //testa se NomeServer è un IP
                if (!isIp) addr = Dns.GetHostEntry(server).AddressList[0];  //Se non è un IP converte "Nome host" in IP
                ep = new IPEndPoint(addr, port);  //Compone EndPonit di connessione
                clientSocket.Connect(ep);
             }
             catch (SocketException ex)
             {
                if (clientSocket != null && clientSocket.Connected) clientSocket.Close();
                throw new FtpException("Impossibile connettersi al Server Ftp", ex);
             }

            //START CONNESSIONE AL SERVER FTP
            readResponse();
            // Handshake order: a 220 greeting comes first, then USER. USER answers 331 when a
            // password is needed or 230 when the user is already accepted. PASS is sent only in
            // the first case and must answer 230 or 202.
            if (resultCode != 220) { Close(); throw new FtpException(setMsgDic(0)); } //Service ready
            sendCommand("USER " + userName, 1);
            if (resultCode != 331 && resultCode != 230) { cleanup(); throw new FtpException(setMsgDic(0)); } //User name ok, need password  User loggedin, proceed
            if (resultCode != 230) //user logged in
            {
                sendCommand("PASS " + password, 2);
                if (resultCode != 230 && resultCode != 202)  //Not logged in Success logged in
                { cleanup(); throw new FtpException(setMsgDic(0)); } //user logged in, already logged in
            }

            if (passiveMode)
            {
                // Each transfer requests its own passive port in createDataSocket, whatever this
                // flag says. Here the flag only decides whether a PASV is tried once at login, and
                // a refusal aborts the login and closes the control socket.
                sendCommand("PASV", 3); //Impostazione Modo Passivo
                if (resultCode != 227)  //Entering passive mode (127, 0 ,0 ,1, a1, a2)
                {
                    cleanup(); throw new FtpException(setMsgDic(0)); //Can't enter passive mode"
                }
            }
            loggedIn = true;
            if (LogFtp) WriteLog("Connesso a: " + server);
            if (LogFtp) WriteLog(setMsgDic(0));
       }

        /// <summary> Disconnettesi dal Server Ftp </summary>
        public void Close()
        {
            if(LogFtp) WriteLog(callingPrg());
            if (LogFtp) WriteLog("Disconnessione da: " + server);
            // QUIT is sent only while a control socket exists. cleanup then closes that socket.
            if (clientSocket != null) sendCommand("QUIT", 4);
            WriteLog("================================================");
            WriteLog("End GARNETIA FtpClient");
            WriteLog("================================================");
            WriteLog(" ");
            cleanup();
        }

        #endregion

        #region "-  METODI - Info -"
        /// <summary> Restituisce informazioni sul Server Ftp </summary>
        public string[] GetSystem()
        {
            // Like most public methods, this logs in on first use when no session is open, using
            // the current connection properties.
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
            
            string info = "";
            sendCommand("STAT",20);
            if (resultCode == 211)
                info = result.Substring(4);
            else throw new FtpException(setMsgDic(0));

            string system = "";
            sendCommand("SYST", 5);
            if (resultCode == 215)
                system = result.Substring(4);
            else throw new FtpException(setMsgDic(0));

            // The STAT text is split into lines, the last three pieces are dropped and the SYST
            // reply is added at the end. A STAT text of 6 pieces yields 3 STAT lines plus the
            // system line, 4 entries. With fewer than three pieces, Array.Resize is given a
            // negative length and throws.
            string[] arrInfo = info.Replace("\r", "").Split('\n');
            Array.Resize(ref arrInfo, arrInfo.Length - 3);
            Array.Resize(ref arrInfo, arrInfo.Length + 1);
            arrInfo[arrInfo.Length - 1] = system;

            if (LogFtp)
            {
                WriteLog("Info Server Ftp: " + server);
                for (int ii = 0; ii < arrInfo.Length; ii++)
                {
                    arrInfo[ii] = arrInfo[ii].Trim();
                    WriteLog(arrInfo[ii]);
                }
            }

            return arrInfo;
        }

        /// <summary> Restituisce informazioni su un file selezionato </summary>
        /// <param name="fileName">nome del file per verificare esistenza compresa directory</param>  
        public string[] GetFileInfo(string fileName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
            
            string info = "";            
            sendCommand("MDTM " + fileName,19);  //Comando Info Ftp
            if (resultCode != 213)
                throw new FtpException(setMsgDic(0));  //Errore di elaborazione...
            info = message.Substring(4);
            info = info.Replace("\r", "");

            string[] arrInfo = new string[3];
            // The MDTM reply "213 yyyyMMddHHmmss" is reshaped to "dd/MM/yyyy" and "HH:mm:ss". Any
            // fraction after the seconds is ignored.
            string strData = info.Substring(0,8);
            arrInfo[0] = strData.Substring(6, 2) + "/" + strData.Substring(4, 2) + "/" + strData.Substring(0, 4);
            string strOra = info.Substring(8);
            arrInfo[1] = strOra.Substring(0, 2) + ":" + strOra.Substring(2, 2) + ":" + strOra.Substring(4, 2);
            // The size comes from a separate SIZE command, so a file that MDTM accepts but SIZE
            // refuses still throws.
            arrInfo[2] = GetFileSize(fileName).ToString();
            
            if (LogFtp)
            { 
                WriteLog("Info File: " + fileName); WriteLog("Data: " + arrInfo[0]);
                WriteLog("Ora: " + arrInfo[1]); WriteLog("Bytes: " + arrInfo[2]);
            }

            return arrInfo;
        }       

        #endregion

        #region "-  METODI - GetFileList Directory -"
        /// <summary> Restituisce la lista dei file nella directory attuale (solo nomi file) </summary>
        /// <param name="fileMask">Maschera Ricerca.</param>
        public string[] GetDirList(string fileMask)
        {
            if (TestIllegalChar(fileMask)) throw new FtpException(setMsgDic(10));

            string[] listFile = GetDirList(fileMask, TipoLista.File, VerboseList.Ridotto);
            return listFile;
        }

        /// <summary> Restituisce la lista dei file o/e cartelle nella directory attuale (solo nomi file) </summary>
        /// <param name="fileMask">Maschera Ricerca.</param>
        /// <param name="typeList">Tipo lista 0=Cartelle  1=File.</param>
        public string[] GetDirList(string fileMask, TipoLista typeList)
        {
            if (TestIllegalChar(fileMask)) throw new FtpException(setMsgDic(10));
            
            string[] listFile = new string[0];
            if (typeList == TipoLista.Cartelle) listFile = GetDirList(fileMask, TipoLista.Cartelle, VerboseList.Ridotto);
            if (typeList == TipoLista.File) listFile = GetDirList(fileMask, TipoLista.File, VerboseList.Ridotto);

            return listFile;
        }

        /// <summary> Restituisce la lista dei file o/e cartelle nella directory attuale e varie informazioni </summary>
        /// <param name="fileMask">Maschera Ricerca.</param>
        /// <param name="typeList">Tipo lista 0=Cartelle  1=File.</param>
        /// <param name="verboseList">Tipo Info.</param>
        public string[] GetDirList(string fileMask, TipoLista typeList, VerboseList verboseList)
        {
          if (TestIllegalChar(fileMask)) throw new FtpException(setMsgDic(10));
          if (!loggedIn) Login();
          if (LogFtp) WriteLog(callingPrg());

            Socket socket = createDataSocket();
            // LIST is sent without the mask. The full listing is read and then filtered locally by
            // FilterFile.
            sendCommand("LIST ", 6);
            if (resultCode != 150 && resultCode != 125 && resultCode != 226)
                throw new FtpException(setMsgDic(0));

            message = "";
            // The listing is read until the server closes the data connection (Receive returns 0).
            // With a timeout, reading also stops when the deadline passes.
            if (timeoutSeconds == 0)
            {
                do
                {
                    bytes = socket.Receive(buffer, buffer.Length, 0);
                    message += ASCII.GetString(buffer, 0, bytes);
                    Thread.Sleep(100);
                } while (bytes > 0);
            }
            else
            {
                DateTime dt1 = DateTime.Now.AddSeconds(timeoutSeconds);
                while (dt1 > DateTime.Now)
                {
                    int readBytes = socket.Receive(buffer, buffer.Length, 0);
                    message += ASCII.GetString(buffer, 0, readBytes);
                    Thread.Sleep(100);
                    if (readBytes <= 0) break;
                }
            }

            string[] files = message.Replace("\r", "").Split('\n');
            
            // The data socket is closed before the final reply is read from the control
            // connection.
            socket.Close();
            // This text in the listing means the folder or mask gave no match, and an empty array
            // is returned once the final reply has been read.
            if (message.IndexOf("No such file or directory") != -1)  //Messaggio errore nessun file presente
            {
                if (resultCode != 226) readResponse();  //Risposta finale del LIST
                files = new string[0]; 
                if (LogFtp) WriteLog("Lista File: " + fileMask + " - File non trovati");
                return files;
            }
            // The 226 may already have come in the same receive as the LIST reply (readLine keeps
            // only the last line); then it is not waited for again.
            if (resultCode != 226) readResponse();
           
           // Only a 226 completion reply yields a listing. Any other code returns an empty array
           // rather than throwing.
           if (resultCode != 226 || files.Length == 0)  //Chiusura connessione e lunghezza = 0
            {
               files = new string[0];
               if (LogFtp) WriteLog("Lista File: " + fileMask + " - File non trovati");
               return files;
            }

           files = FilterFile(fileMask, files, typeList.ToString(), verboseList.ToString());
           if (LogFtp) WriteLog("Lista File: " + fileMask + " - " + files.Length + " Files");
                        
           return files;
        }

        #endregion

        #region "-  METODI - File Lista/info   -"
        /// <summary> Restituisce la grandezza di un file selezionato  </summary>
        /// <param name="fileName">nome del file per verificare grandezza.</param>  
        public long GetFileSize(string fileName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
                 
            // SIZE is sent in binary mode: servers may refuse it in ASCII mode (RFC 3659).
            _BinaryMode = true;
            long size = 0;
            sendCommand("SIZE " + fileName,8);
            if (resultCode == 213)
                size = long.Parse(result.Substring(4));
            else
                throw new FtpException(setMsgDic(0) + " - " + fileName);

            if (LogFtp) WriteLog("File: " + fileName + " - " + size + " bytes");
            return size;
        }


        /// <summary> Restituisce il numero di File contenuti in una Directory </summary>  
        /// <remarks> si posiziona sulla directory e poi torna a quella attuale nel remotePath </remarks>
        /// <param name="dirName">Nome della Directory remota</param>  
        /// <param name="fileMask">Maschera ricerca</param>
        public long CountFile(string dirName, string fileMask)
        {
            if (TestIllegalChar(fileMask)) throw new FtpException(setMsgDic(10));
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            long total = 0; string oldRemDir = "";
            // The folder is changed only when dirName is non-empty and differs from remotePath as
            // an exact string.
            if (!dirName.Equals("") && !dirName.Equals(remotePath))
            {
                oldRemDir = remotePath;
                ChangeDir(dirName);
            }

            string[] listFile = GetDirList(fileMask, TipoLista.File, VerboseList.Ridotto);
            total = listFile.Length;
            if (LogFtp) WriteLog("File nella Directory: " + dirName + " = " + total);
            
            // The saved folder is entered again afterwards, but only when the folder was changed
            // above.
            if(!oldRemDir.Equals("") && !oldRemDir.Equals(remotePath)) ChangeDir(oldRemDir);
            return total;
        }

        #endregion

        #region "-  METODI - File Download/Upload   -"

        /// <summary> Downloading di un file dal Ftp Server </summary>
        /// <param name="remFileName">Nome del file remoto per il download </param>  
        public void Download(string remFileName, string locDirName, string locFileName, bool resume)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
           
            _BinaryMode = true;
            long totBytes = 0; //Totali byte per Eventi
            // The remote size is read first, so a missing remote file throws before any local file
            // is created.
            long fsize = GetFileSize(remFileName);

            // An empty local name reuses the remote name. A trailing backslash on the folder is
            // removed before the path is built.
            if (locFileName.Equals("")) locFileName = remFileName;
            if (locDirName.Substring(locDirName.Length - 1, 1) == "\\")
                locDirName = locDirName.Substring(0, locDirName.Length - 1);

            DirectoryInfo di = new DirectoryInfo(locDirName);
            if (di.Exists)
            {
                locFileName = di.ToString() + "\\" + locFileName;
            }
            else
            { throw new FtpException(setMsgDic(2)); }  //Non esiste Directory Locale

            //Anticipa eventi di aggiornamento Download
            if (eventDownLoadFile) downloadFileStarted(fsize);
            if (LogFtp) WriteLog("Download file " + remFileName + "(" + fsize + " bytes) dal Server " + server + "/" + remotePath);
            FileStream output = null;
            // A missing file is created. An existing one is opened without truncation when
            // resuming and truncated otherwise.
            if (!File.Exists(locFileName))
            {
                output = File.Create(locFileName);
            }
            else
            {
                output = new FileStream(locFileName, resume ? FileMode.Open : FileMode.Create);
            }

            // PASV is issued first, and REST and RETR follow it on the control connection.
            Socket socket = createDataSocket();
            long offset = 0;
            if (resume)
            {
                // The resume point is the current length of the local file. An empty file skips
                // REST.
                offset = output.Length;
                if (offset > 0)
                {
                    sendCommand("REST " + offset, 9);
                    // 350 means the server accepted the restart point. On any other reply the
                    // offset drops to 0, and the stream is still at position 0, so the download
                    // writes the file again from the start.
                    if (resultCode != 350)
                    {
                        //The server doesen't seem to support resume.
                        offset = 0;
                        if (LogFtp) WriteLog("Resuming non supportato:" + result.Substring(4));
                    }
                    else
                    {
                        if (LogFtp) WriteLog("Ripartenza dall'offset: " + offset);
                        output.Seek(offset, SeekOrigin.Begin);
                    }
                }
            }
            
            sendCommand("RETR " + remFileName, 10);
            if (resultCode != 150 && resultCode != 125 && resultCode != 226)
            { output.Close(); socket.Close(); throw new FtpException(setMsgDic(0)); }

            // With no timeout, the loop ends when Receive returns 0, that is, when the server
            // closes the data connection at end of file.
            if (timeoutSeconds == 0)
            { //infinite timeout -> wait till transmission completes
                do
                {
                    bytes = socket.Receive(buffer, buffer.Length, 0);
                    output.Write(buffer, 0, bytes);
                    // totBytes counts only the bytes received in this call. After a resume,
                    // progress therefore starts at 0 while fsize is the full remote size.
                    totBytes += bytes;
                    if (eventDownLoadFile) downloadFileProgress(fsize, totBytes);
                } while (bytes > 0);
            }
            else
            {
                //check until timeout
                DateTime dt1 = DateTime.Now.AddSeconds(timeoutSeconds);
                // The deadline covers the whole transfer, not the gap between reads. When it
                // passes, the loop ends even if data is still arriving.
                while (dt1 > DateTime.Now)
                {
                    bytes = socket.Receive(buffer, buffer.Length, 0);
                    output.Write(buffer, 0, bytes);
                    totBytes += bytes;
                    if (eventDownLoadFile) downloadFileProgress(fsize, totBytes);
                    if (bytes <= 0) break;
                }
            }
            // The file and the data socket are closed before the final reply is read. The 226 or
            // 250 completion reply follows the end of the data connection, unless it already came
            // in the same receive as the RETR reply (readLine keeps only the last line).
            output.Close();
            if (socket.Connected) socket.Close();

            if (resultCode != 226) readResponse();
            if (resultCode != 226 && resultCode != 250)
                throw new FtpException(setMsgDic(0));

            long localFileSize = 0;
            // The completed event reports the local file length, which after a resume includes the
            // bytes kept from before.
            localFileSize = new FileInfo(locFileName).Length;
            if (LogFtp) WriteLog("File locale: " + locFileName + "(" + localFileSize + " bytes)");
           //Scatena Eventi di Download
            if (eventDownLoadFile) downloadFileCompleted(localFileSize);
        }

        /// <summary> Upload di un file sul Ftp Server </summary>
        /// <param name="locFileName">Nome del file locale per l'upload </param>  
        public void UploadFile(string locDirName, string locFileName, string remFileName, bool overWrite, bool testSize)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            // Binary mode makes files go out byte for byte.
            _BinaryMode = true;
            long totBytes = 0;  //Totali byte per Eventi

            DirectoryInfo di = new DirectoryInfo(locDirName);
            if (!di.Exists) { throw new FtpException(setMsgDic(2)); }  //Non esiste Directory Locale
            if (locFileName.Equals("")) { throw new FtpException(setMsgDic(6)); }  //File Locale non Specificato
            if (remFileName.Equals("")) remFileName = locFileName;
            if (locDirName.Substring(locDirName.Length - 1, 1) == "\\") locDirName = locDirName.Substring(0, locDirName.Length - 1);

            FileInfo fi = new FileInfo(di.ToString() + "\\" + locFileName);
            if (!fi.Exists) { throw new FtpException(setMsgDic(4)); }  //Non esiste File Locale
            long fsize = fi.Length;  //Grandezza file in Byte 

            FileStream input =
            new FileStream(di.ToString() + "\\" + locFileName, FileMode.Open, FileAccess.Read);

            //Anticipa eventi di aggiornamento UpLoad File
            if (eventUpLoadFile) uploadFileStarted(fsize);   //Scatena Evento
            if (LogFtp) WriteLog("UpLoad File " + di.ToString()+"\\"+locFileName + " (" + fsize + " bytes) sul Server " + server + "/" + remotePath + "/"+ remFileName);
            if (LogFtp) WriteLog("OverWrite = " + overWrite);
            
            // Existence is tested with SIZE. An existing file is deleted first when overWrite is
            // set; otherwise the upload stops with internal code 12.
            if (FileExist(remFileName))
            {
                if (overWrite) DeleteFile(remFileName);
                else { input.Close(); throw new FtpException(setMsgDic(12)); }  //Il File remoto esiste già e non deve essere sostituito
            }

            Socket socket = createDataSocket();
            sendCommand("STOR " + remFileName, 11);
            if (!(resultCode == 125 || resultCode == 150))
            { input.Close(); socket.Close(); throw new FtpException(setMsgDic(0)); }

            // The file goes out in 2048-byte chunks, and progress reports the running total
            // against the local size.
            while ((bytes = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                socket.Send(buffer, bytes, 0);
                totBytes += bytes;
                if (eventUpLoadFile) uploadFileProgress(fsize, totBytes);   //Scatena Evento
            }
            input.Close();
            // Closing the data socket marks end of file for the server, which then answers 226 or
            // 250 on the control connection.
            if (socket.Connected) { socket.Close(); }

            readResponse();
            if (resultCode != 226 && resultCode != 250)  //ROUTINE 226 = 250 = PASV  - 150 = 125 = ACTIVE
            { throw new FtpException(setMsgDic(0)); }

            long remoteFileSize = 0;
            // The completed event gets the remote size only when testSize is set; otherwise it
            // reports 0.
            if (testSize)
            {
                remoteFileSize = GetFileSize(remFileName);
                if (LogFtp) WriteLog("File Remoto: " + remFileName + "(" + remoteFileSize + " bytes)");
            }
            //Scatena Eventi di Upload
            if (eventUpLoadFile) uploadFileCompleted(remoteFileSize);

        }
        /// <summary> Upload di una intera directory e i suoi file sul Ftp Server </summary>
        /// <param name="locDirName">Nome della directory locale per l'upload </param>  
        public void UploadDirectory(string locDirName, bool recursive, bool createSubDir, string fileMask)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            _BinaryMode = true;

            // Nested calls set flagRecursive before recursing, so they keep adding to the same
            // numFileUpload count. Each call clears it on entry, so the next call on this instance
            // counts from 0 again, also after a call stopped by an error in a sub-folder.
            if (!flagRecursive) numFileUpload = 0;
            flagRecursive = false;

            DirectoryInfo di = new DirectoryInfo(locDirName);
            if (!di.Exists) { throw new FtpException(setMsgDic(2)); }  //Non esiste Directory Locale
            // The remote folder at entry is saved and entered again at the end, so each level
            // leaves the caller in the folder it started from.
            string oldDir = CurrentDir(); //Salva Directory Remota Corrente

            //Crea la Sub-Directory
            if (createSubDir)
            {
                string nameDir = new DirectoryInfo(locDirName).Name;
                ChangeDir(oldDir);  //Torna a Directory originale
                if (!DirExist(nameDir)) MakeDir(nameDir); //Crea Sub-Directory remota
                ChangeDir(nameDir); //Posizionati su Directory remota
            }

            //Single File
            string[] files = Directory.GetFiles(locDirName, fileMask);
            // The mask is applied locally by Directory.GetFiles with its own wildcard rules. It is
            // not passed through TestIllegalChar.
            foreach (string locFileName in files)
            {
                string locFileNamePath = Path.GetFileName(locFileName);
                // overWrite and testSize are both false here. An existing remote file stops the
                // whole folder upload, and each file's completed event reports 0.
                UploadFile(locDirName, locFileNamePath, "", false, false);
                numFileUpload++;
                if (eventUpLoadDir) uploadDirProgress(numFileUpload);
            }

            //File all'interno delle sotto-directory
            if (recursive)
            {
                string[] sourceDirSubs = Directory.GetDirectories(locDirName);
                foreach (string subLocDirName in sourceDirSubs)
                {
                    flagRecursive = true;
                    UploadDirectory(subLocDirName, recursive, createSubDir, fileMask);
                }
            }

            ChangeDir(oldDir);  //Torna a Directory originale
            if (eventUpLoadDir) uploadDirCompleted(numFileUpload);
        }

        #endregion

        #region "-  METODI - File Rename/Delete   -"

        /// <summary> Testa se il file esiste </summary>  
        /// <param name="fileName">Nome del file remoto </param>  
        public bool FileExist(string fileName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            bool fileExist = false;
            _BinaryMode = true;  //SIZE in modo binario, come in GetFileSize
            sendCommand("SIZE " + fileName, 8);
            // Any reply other than 213, including a refusal of SIZE itself, counts as "does not
            // exist".
            if (resultCode == 213)  //File esiste
            {
                fileExist = true;
                if (LogFtp) WriteLog("File: " + fileName + " Esiste");
            }
            else  //"File non Esiste"
            {
                if (LogFtp) WriteLog("File: " + fileName + " Non Esiste");
            }
            return fileExist;
        }


        /// <summary> Cancella un file dal Ftp Server </summary>  
        /// <param name="fileName">Nome del file remoto </param>  
        public void DeleteFile(string fileName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            sendCommand("DELE " + fileName,12);
            // Only 250 counts as success, and the exception carries the server text without its
            // code.
            if (resultCode != 250)  //Delete ok
            {
                throw new FtpException(result.Substring(4));
            }
            if (LogFtp) WriteLog("File Cancellato " + fileName);
        }


        /// <summary> Rinomina un file dal Ftp Server (anche struttura directory) </summary>  
        /// <param name="oldFileName">Vecchio Nome del file</param>  
        /// <param name="newFileName">Nuovo Nome del file </param>  
        /// <param name="overwrite">Sostituisce se File esiste già</param>  
        public void RenameFile(string oldFileName, string newFileName, bool overwrite)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
 
            // Without overwrite, a listing of newFileName in the current folder that returns any
            // file stops the rename. It comes before RNFR, because RNTO must follow RNFR at once.
            if (!overwrite && GetDirList(newFileName, TipoLista.File, VerboseList.Ridotto).Length > 0)
            { throw new FtpException(setMsgDic(12)); }  //Il File remoto esiste già e non deve essere sostituito
 
            sendCommand("RNFR " + oldFileName,13);
            // 350 means the server holds the old name and is waiting for RNTO.
            if (resultCode != 350) { throw new FtpException(result.Substring(4)); }  //Rename ok
            sendCommand("RNTO " + newFileName,14);
            if (resultCode != 250) { throw new FtpException(result.Substring(4)); }  //Rename ok
            if (LogFtp) WriteLog("File Rinominato da: " + oldFileName + " a " + newFileName);
        }

        #endregion

        #region "-  METODI - Path Remoto      -"
        /// <summary> Testa se una Directory esiste </summary>  
        /// <param name="dirName">Nome della Directory remota</param>  
        public bool DirExist(string dirName)
        {
            if (LogFtp) WriteLog(callingPrg());
            
            bool dirExist = false;
            // null, empty or "." are rejected before any server command.
            if (dirName ==null || dirName.Equals(".") || dirName.Length == 0)
            {
                if(LogFtp)  WriteLog("ERRORE: Nome Directory non valido: dirName=" + dirName);
                throw new FtpException(setMsgDic(3)); //"Directory Remota non presente"
            }

            if (!loggedIn) Login();

            //Salva Directory Corrente per tornare
            string currentDir = CurrentDir();

            // Existence is tested by entering the folder. On success, the folder saved above is
            // entered again, so the current remote folder stays the same.
            sendCommand("CWD " + dirName, 17);
            if (resultCode == 250)
            {
                dirExist = true;
                if (LogFtp) WriteLog("La Directory: " + dirName + " esiste");
                sendCommand("CWD " + currentDir,17);
            }
            else
            {
                if (LogFtp) WriteLog("La Directory: " + dirName + " non esiste");
            
                dirExist = false;
            }

            return dirExist;
        }


        /// <summary> Crea una directory remota </summary>  
        /// <param name="dirName">Nome della Directory remota</param>  
        public void MakeDir(string dirName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());

            sendCommand("MKD " + dirName, 15);
            // 257 is the usual reply for a created folder; 250 is accepted as well.
            if (resultCode != 250 && resultCode != 257)
            { throw new FtpException(result.Substring(4)); }  //creato ok
            if (LogFtp) WriteLog("Directory creata: " + dirName);
        }


        /// <summary> Cancella Directory remota  </summary>  
        /// <param name="dirName">Nome della Directory remota</param>  
        public void RemoveDir(string dirName)
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
 
            sendCommand("RMD " + dirName, 16);
            if (resultCode != 250) { throw new FtpException(result.Substring(4)); }  //cancellato ok
            if (LogFtp) WriteLog("Directory Cancellata: " + dirName);
        }


        /// <summary> Cambia la Directory remota corrente</summary>  
        /// <param name="dirName">Nome della Directory remota</param>  
        public void ChangeDir(string dirName)
        {
            if (LogFtp) WriteLog(callingPrg());
   
            if (dirName ==null || dirName.Equals(".") || dirName.Length == 0)
            {
                if(LogFtp)  WriteLog("ERRORE: Nome Directory non valido: dirName=" + dirName);
                throw new FtpException(setMsgDic(3));
            }
 
            if(!loggedIn) Login();
  
            sendCommand("CWD " + dirName,17);
            if (resultCode != 250)
            { throw new FtpException(setMsgDic(0)); }
            // remotePath is refreshed from PWD, so it holds the server's absolute path even when
            // dirName was relative.
            remotePath = CurrentDir();
        }

        /// <summary> Restituisce la Directory remota corrente</summary>
        /// <returns></returns>
        public string CurrentDir()
        {
            if (!loggedIn) Login();
            if (LogFtp) WriteLog(callingPrg());
   
            sendCommand("PWD",18);
            if (resultCode != 257) { throw new FtpException(setMsgDic(0));  } 
            // PWD answers 257 with the path in double quotes, and the path is the text between the
            // first pair. For 257 "/pub" is current directory, it is /pub.
            remotePath = message.Split('"')[1];
            if (LogFtp) WriteLog("La Directory corrente è: " + remotePath);

            return(remotePath);
         }
       
        #endregion


        #region "-  FUNZIONI PRIVATE/DICTIONARY  -"

        private void LoadErrFtp()
        {
            ErrFtp.Clear();
            ErrFtp.Add(120, "Il servizio sarà disponibile tra poco");  ErrFtp.Add(125, "Connessione già aperta"); ErrFtp.Add(150, "Stato Ok"); ErrFtp.Add(202, "Comando invalido");
            ErrFtp.Add(211, "Stato Sistema"); ErrFtp.Add(212, "Stato Directory"); ErrFtp.Add(213, "Stato File"); ErrFtp.Add(214, "Messaggio di aiuto"); ErrFtp.Add(215, "Nome Sistema");
            ErrFtp.Add(220, "Il servizio è disponibile"); ErrFtp.Add(221, "Il servizio ha chiuso la connessione");  ErrFtp.Add(225, "Connessione aperta");  ErrFtp.Add(226, "Connessione chiusa"); 
            ErrFtp.Add(227, "Modo Passivo"); ErrFtp.Add(228, "Modo Passivo Lungo"); ErrFtp.Add(229, "Modo Passivo Esteso");
            ErrFtp.Add(230, "Utente Loggato"); ErrFtp.Add(231, "Utente Disconnesso Servizio Terminato");  ErrFtp.Add(232, "Logout pendente");  
            ErrFtp.Add(250, "Operazione completata"); ErrFtp.Add(257, "PathName creato");
            ErrFtp.Add(331, "Login corretto, manca password");  ErrFtp.Add(332, "Login assente o incorretto");   ErrFtp.Add(350, "Richiesta pendente");  
            ErrFtp.Add(421, "Il servizio non è disponibile e/o superato numero Login");
            ErrFtp.Add(425, "Impossibile accedere al Server");  ErrFtp.Add(426, "Connessione chiusa: operazione abortita");
            ErrFtp.Add(430, "Login e/o Password errati");  ErrFtp.Add(434, "Richiesta non accettata");
            ErrFtp.Add(450, "File e/o Directory non valida"); ErrFtp.Add(451, "Richiesta abortita: errore locale"); ErrFtp.Add(452, "Errore file system(spazio e/o diritti)");
            ErrFtp.Add(501, "Errore di sintassi nel comando e/o nei parametri"); ErrFtp.Add(502, "Comando non implementato"); ErrFtp.Add(503, "Sequenza comandi errata"); 
            ErrFtp.Add(504, "Parametri comando errati");
            ErrFtp.Add(530, "Login non effettuato (Password errata?)");  ErrFtp.Add(532, "Login necessario per scrivere");
            ErrFtp.Add(550, "File e/o Directory non accessibili e/o non presenti");  ErrFtp.Add(551, "Tipo pagina sconosciuto: richiesta abortita");
            ErrFtp.Add(552, "Spazio su disco insufficente"); ErrFtp.Add(553, "Nome file e/o Directory errato");
            ErrFtp.Add(10054, "Connessione chiusa dal Server");  ErrFtp.Add(10060, "Impossibile collegarsi al server");  
            ErrFtp.Add(10061, "Impossibile collegarsi al server: porta ftp"); ErrFtp.Add(10066, "La Directory non è vuota"); ErrFtp.Add(10068, "Troppi Utenti connessi");
        }
        private void LoadCmdFtp()
        {
            CmdFtp.Clear();
            CmdFtp.Add(1, "USER - Connessione: Invia nome login");
            CmdFtp.Add(2, "PASS - Connessione: Invia password");
            CmdFtp.Add(3, "PASV - Attiva Passive Mode");
            CmdFtp.Add(4, "QUIT - Disconnessione");        
            CmdFtp.Add(5, "SYST - Fornisce informazioni sul server Ftp");
            CmdFtp.Add(6, "LIST - Fornisce informazioni su un file");
            CmdFtp.Add(7, "NLST - Restituisce il contenuto di una directory");
            CmdFtp.Add(8, "SIZE - Restituisce le dimensioni un file");  
            CmdFtp.Add(9, "REST - Imposta punto di ripartenza per Down/Up");  
            CmdFtp.Add(10, "RETR - Download di un file");
            CmdFtp.Add(11, "STOR - Upload di un file");
            CmdFtp.Add(12, "DELE - Cancellazione di un file");
            CmdFtp.Add(13, "RNFR - Rinomina un file dal vecchio nome");
            CmdFtp.Add(14, "RNTO - Rinomina un file con il nuovo nome");
            CmdFtp.Add(15, "MKD - Crea una directory");
            CmdFtp.Add(16, "RMD - Cancella una directory");
            CmdFtp.Add(17, "CWD - Cambia directory");
            CmdFtp.Add(18, "PWD - Restituisce il path corrente");
            CmdFtp.Add(19, "MDTM - Restituisce Data e Ora del file");
            CmdFtp.Add(20, "STAT - Restituisce Informazioni sul Server Ftp");
            CmdFtp.Add(21, "TYPE - Imposta il modo di trasferimento (Ascii / Binario)");
        }

        private void LoadMetodo()
        {
            Metodo.Clear();
            Metodo.Add(10, "Login"); Metodo.Add(11, "Close");  
            Metodo.Add(20, "GetSystem");
            Metodo.Add(30, "GetFileInfo"); Metodo.Add(31, "GetFileSize"); Metodo.Add(32, "GetDirLIst"); Metodo.Add(33, "CountFile");
            Metodo.Add(40, "GetCurrentDir"); Metodo.Add(41, "ChangeDir"); Metodo.Add(42, "RenameDir"); Metodo.Add(43, "MakeDir");
            Metodo.Add(50, "DownLoad"); Metodo.Add(51, "UpLoad"); Metodo.Add(52, "RenameFile"); Metodo.Add(53, "DeleteFile"); 
        }

        private void LoadRetCode()
        {
            RetCode.Clear();
            RetCode.Add(0, "Operazione Completata");  RetCode.Add(1, "Errore Ftp");  RetCode.Add(2, "Non Esiste Directory Locale"); 
            RetCode.Add(3, "Non Esiste Directory Remota"); RetCode.Add(4, "Non Esiste File Locale"); RetCode.Add(5, "Non Esiste File Remoto");
            RetCode.Add(6, "File Locale non Specificato"); RetCode.Add(7, "File Remoto non Specificato");
            RetCode.Add(10, "Caratteri non validi in FileMask"); RetCode.Add(11, "Parametri errati in chiamata");
            RetCode.Add(12, "Il File Remoto esiste già");
        }

        /// <summary>
        /// A positive number is an internal RetCode key. 0 means the last server reply is described
        /// through ErrFtp. A code missing from the dictionary throws KeyNotFoundException, which is
        /// caught here, and the raw reply line is returned instead. In both cases the number is
        /// stored in resultStatus.
        /// </summary>
        private string setMsgDic(int numOfError = 0)
        {
            if (numOfError > 0)
            {
                resultStatus = numOfError;
                try { msgDic = numOfError + " " + RetCode[numOfError]; }
                catch { msgDic = result; }
            }
            else
            {
                resultStatus = resultCode;
                try { msgDic = resultCode + " " + ErrFtp[resultCode]; }
                catch { msgDic = result; }
            }
            return msgDic;
        }

        private void readResponse()
        {
            // message is cleared once per reply, so readLine can append across several receives
            // and its own recursive calls.
            message = "";
            result = readLine();

            // resultCode comes from the first three characters, so every reply must start with a
            // three-digit code. A line of three characters or fewer sets result to null and leaves
            // resultCode at the value of the previous reply.
            if (result.Length > 3)
                resultCode = int.Parse(result.Substring(0, 3));  //How do I find pattern BEGINNING WITH three digit number at beginning of message
            else
                result = null;
        }
        /// <summary> Restituisce una riga del Server </summary>  
        private string readLine()
        {
            // A receive that fills the whole 2048-byte buffer is taken as a sign that more data is
            // waiting. The first shorter read ends the reply.
            do
            {
                bytes = clientSocket.Receive(buffer, buffer.Length, 0);
                message += ASCII.GetString(buffer, 0, bytes);
            } while (bytes >= buffer.Length);

            // Replies to STAT (211) span several lines and are kept whole; they may arrive in
            // several receives, so reading goes on until their last line "211 ..." is complete.
            // Any other reply is cut down to its last complete line. The text ends in "\n", so the
            // last split piece is empty and the one before it is used: "150 Opening\r\n226
            // Done\r\n" gives "226 Done\r".
            if (message.Substring(0, 3) != "211")
            {
                string[] splitMsg = message.Split('\n');
                if (message.Length > 2)
                    message = splitMsg[splitMsg.Length - 2];
                else
                    message = splitMsg[0];

                // A line whose fourth character is not a space, such as "230-Welcome", belongs to
                // a multi-line reply, so another read follows. message is not cleared: the line kept
                // so far gets its "\n" back, the new data is appended after it and the split is done
                // again.
                if(message.Length > 4 &&  !message.Substring(3, 1).Equals(" ")) { message += "\n"; return readLine(); } //Altra riga del blocco ...
            }
            else if (!Regex.IsMatch(message, @"(^|\n)211 [^\n]*\n$")) return readLine(); //Ultima riga 211 non ancora arrivata
            return message;
        }

        private void sendCommand(String command, int CodCmd )
        {
            // CR and LF are removed from the whole command, so an argument such as a file name
            // cannot end the line early and reach the server as a second command.
            command = command.Replace("\r", "").Replace("\n", "");
            if (cmdlogFile)
            {
                // Code 2 is PASS, and the password is never written to the command log.
                if (CodCmd == 2)  WriteLog("Comando: " + CodCmd + " - PASS ********");
                else  WriteLog("Comando: " + CodCmd + " - " + command);
            }
            
            // Each command goes out as ASCII ending in CRLF, and its reply is read straight away,
            // so resultCode and result describe the last command sent.
            byte[] cmdBytes = Encoding.ASCII.GetBytes(command + "\r\n");
            clientSocket.Send(cmdBytes, cmdBytes.Length, 0);
            readResponse();
        }
        
        /// <summary> Creates the data socket. </summary> 
        private Socket createDataSocket()
        {
            sendCommand("PASV", 3);
            if (resultCode != 227)  //Entering Passive Mode
                throw new FtpException(setMsgDic(0));

            // The six numbers are taken from between the first "(" and the first ")" of the 227
            // reply.
            int index1 = result.IndexOf('(');
            int index2 = result.IndexOf(')');
            string ipData =
            result.Substring(index1 + 1, index2 - index1 - 1);

            int[] parts = new int[6];

            int len = ipData.Length;
            int partCount = 0;
            string buf = "";

            // Digits are collected into buf, and each comma, or the end of the text, closes one
            // number. Any other character throws. An empty field such as ",," makes int.Parse
            // fail, and a seventh number makes the store into parts fail; both are reported as the
            // same FtpException.
            for (int i = 0; i < len && partCount <= 6; i++)
            {
                char ch = char.Parse(ipData.Substring(i, 1));
                if (char.IsDigit(ch))
                    buf += ch;
                else if (ch != ',')
                    throw new FtpException("Formato Errato PASV: " + result);

                if (ch == ',' || i + 1 == len)
                {
                    try
                    {
                        parts[partCount++] = int.Parse(buf);
                        buf = "";
                    }
                    catch (Exception ex)
                    {
                        throw new FtpException("Formato Errato PASV (non supportato?): " + result, ex);
                    }
                }
            }

            // The last two PASV numbers give the data port as high byte times 256 plus low byte.
            // If they are 19 and 137, the port is 19*256+137 = 5001.
            int port = (parts[4] << 8) + parts[5];

            Socket s = null;
            IPEndPoint ep = null;

            try
            {
                s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The first four PASV numbers are parsed but not used. The data connection goes to
                // the address the control socket is connected to, and only the port comes from the
                // reply.
                IPAddress controlAddress = ((IPEndPoint)clientSocket.RemoteEndPoint).Address;
                ep = new IPEndPoint(controlAddress, port);
                s.Connect(ep);
            }
            catch (Exception ex)
            {
                if (s != null && s.Connected)
                    s.Close();

                throw new FtpException("Impossibile connettersi al Server remoto", ex);
            }
            return s;
        }

        private void cleanup()
        {
            // Closes the control socket without sending QUIT and clears loggedIn, so the next
            // public call logs in again.
            if (clientSocket != null)
            {
                clientSocket.Close();
                clientSocket = null;
            }
            loggedIn = false;
        }
        private string callingPrg()
        {
            StackTrace st1 = new StackTrace();
            // Frame 1 is the method that called callingPrg, so the log shows the routine being
            // run.
            StackFrame fr1 = st1.GetFrame(1);
            MethodBase methBase = fr1.GetMethod();
            string methodCall = "Routine: " + methBase.Name;
            return methodCall;
        }

        private bool TestIllegalChar(string mask)
        {
            // Any of these characters anywhere in the mask rejects it before login and before any
            // server command.
            string[] illegalChars = new string[] { ",", "/", "@", "^", "&", "\\", ";", "(", ")", ":", "|", "[", "]", "{", "}" };
            bool illegalChar = false;
            for (int ii = 0; ii < illegalChars.GetLength(0); ii++)
            {
                if (mask.Contains(illegalChars[ii])) { illegalChar = true; break; }
            }

            return illegalChar;
        }

        /// Filtra nomi file con maschera ricerca e tipo lista
        private string[] FilterFile(string mask, string[] nomiFile, string tipo, string verb)
        {
            List<string> arrFilterLista = new List<string>(0);
            Regex mascheraFile = FilterFileToRegex.Convert(mask);
            // A folder line is recognised by "<DIR>" followed by whitespace, in any letter case.
            Regex dirSearch = new Regex(@"([<]dir[>])\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (tipo == "Cartelle")
            {
                foreach (string file in nomiFile)
                {
                    // The offsets assume a fixed-width DOS-style listing line: date in columns
                    // 0-7, time in 11-17, "<DIR>" at 24 or the size in 18-37, and the name from
                    // column 39 on. The Completo form joins them as name|size or <DIR>|date|time.
                    if (dirSearch.IsMatch(file) && mascheraFile.IsMatch(file.Substring(39)))
                    {
                        if(verb == "Ridotto") arrFilterLista.Add(file.Substring(39));
                        else arrFilterLista.Add(file.Substring(39) + '|' + file.Substring(24, 5) + '|' + file.Substring(0, 8) + '|' + file.Substring(11, 7));
                    }
                }
            }

            if (tipo == "File")
            {
                foreach (string file in nomiFile)
                {
                    // Empty lines, such as the piece after the final newline, are skipped here. In
                    // the folder branch they are left out because they cannot match "<dir>".
                    if (!dirSearch.IsMatch(file) && !string.IsNullOrEmpty(file) && mascheraFile.IsMatch(file.Substring(39)))
                    {
                        if(verb == "Ridotto") arrFilterLista.Add(file.Substring(39));
                        else arrFilterLista.Add(file.Substring(39) + '|' + file.Substring(18, 20).Trim() + '|' + file.Substring(0, 8) + '|' + file.Substring(11, 7));
                    }
                }
            }
            return arrFilterLista.ToArray();
        }

        #endregion

        #region "-   UtilityRegex  -"

        internal static class FilterFileToRegex
        {
            /// <summary>
            /// Converts a filter string (e.g. "*.txt", "*abc*.???", "abc?def.*" etc. "*" means any amount of any characters, "?" means one any character. [^.]* will be added at tail)
            /// into a regular expression.
            /// </summary>
            /// <param name="pattern">the original filter pattern string.</param>
            /// <returns>a regular expression that parses strings that match the filter.</returns>
            public static Regex Convert(string pattern)
            {
                pattern = pattern.Trim();
                // Captures the text after the last dot, so "a.b.txt" has the extension "txt".
                bool patternHasExtension = CatchExtentionRegex.IsMatch(pattern); //Verifica pattern con estenzione
                bool hasWildcardInPattern = false;

                if (HasQuestionMarkRegEx.IsMatch(pattern))
                {
                    //the original pattern contains a question mark anywhere. treat just as the same as Regex.
                    hasWildcardInPattern = true;
                }
                else if (patternHasExtension)
                {
                    //the original pattern uses old 8.3 style extension (3 letters max)
                    //then any filenames that more than 3 letters in extension shouldn't be matched.
                    //I.E. pattern "abc.xy" shouldn't match "abc.xyz"
                    hasWildcardInPattern = !(CatchExtentionRegex.Match(pattern).Groups[1].Length == 3);
                }

                //1)  . --> \.    * --> .*   ? --> .      (Order:1,2,3)  ...and escape (and [, ], (, ) etc.)
                string newPattern = Regex.Escape(pattern);
                // Escaping first makes dots, brackets and other regex characters literal. Only
                // then are the escaped "\*" and "\?" turned back into ".*" and ".".
                newPattern = "^" + Regex.Replace(newPattern, @"\\\*", ".*");
                newPattern = Regex.Replace(newPattern, @"\\\?", ".");

                // Worked examples: "*.txt" has a three-letter extension and no "?", so it becomes
                // "^.*\.txt[^.]*$". "abc.xy" becomes "^abc\.xy$". "a?c.txt" becomes "^a.c\.txt$".
                if (!hasWildcardInPattern)
                {
                    //2) append [^.]* to the tail of a parttern which is
                    //   wihout any wildcards (? and *) nor without an extension.
                    //   This is based on the implementation of DOS (c.f. FindFirstFile Win32 API)
                    //   which patterns "hoge" == "hoge*"  and  "hoge.foo" == "hoge.foo*"  and  "hoge.???" == "hoge.???*"
                    if (patternHasExtension)
                    {
                        newPattern += NonDotCharacters;
                    }
                }

                newPattern += "$";

                // Matching ignores letter case.
                return new Regex(newPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            }

            /// <summary>
            /// Regex to test existence of question mark
            /// </summary>
            static Regex HasQuestionMarkRegEx = new Regex(@"\?", RegexOptions.Compiled);
            
            /// <summary>
            /// Regex to test and extract extension
            /// </summary>
            static Regex CatchExtentionRegex = new Regex(@"^\s*.+\.([^\.]+)\s*$", RegexOptions.Compiled);
            
            /// <summary>
            /// Non-dot characters
            /// </summary>
            static string NonDotCharacters = @"[^.]*";
        }


        #endregion
        #region "-  EVENTI   -"
        /// <summary> Bytes del File da Downloadare </summary>
        /// <param name="totalBytes">Bytes da Downloadare</param>
        public delegate void DownloadFileStartedDelegate(long totalBytes);

        /// <summary> Avanzamento Return File Downloaded </summary>  
        /// <param name="totalBytes">Totale File Download </param>
        /// <param name="writedBytes">Totale File Download </param>
        public delegate void DownloadFileProgressDelegate(long totalBytes, long writedBytes);

        /// <summary> Fine Downloaded </summary>  
        /// <param name="totalBytes">Totale File</param>
        public delegate void DownloadFileCompletedDelegate(long totalBytes);


        /// <summary> Bytes del File da Uploadare </summary>
        /// <param name="totalBytes">Bytes da Uploadare</param>
        public delegate void UploadFileStartedDelegate(long totalBytes);

        /// <summary> Avanzamento Upload File </summary>  
        /// <param name="totalBytes">Totale File Uploaded </param>
        /// <param name="sendBytes">Totale File Uploaded </param>
        public delegate void UploadFileProgressDelegate(long totalBytes, long sendBytes);

        /// <summary> Fine Uploaded </summary>  
        /// <param name="totalBytes">Totale File</param>
        public delegate void UploadFileCompletedDelegate(long totalBytes);


        /// <summary> Avanzamento Return Number File Uploaded </summary>  
        /// <param name="numFile">Numero file uploadati</param>
        public delegate void UploadDirProgressDelegate(int numFile);

        /// <summary> Fine Uploaded </summary>  
        /// <param name="numFile">Numero file totale</param>
        public delegate void UploadDirCompletedDelegate(int numFile);

        public event DownloadFileStartedDelegate downloadFileStarted;
        public event DownloadFileProgressDelegate downloadFileProgress;
        public event DownloadFileCompletedDelegate downloadFileCompleted;

        public event UploadFileStartedDelegate uploadFileStarted;
        public event UploadFileProgressDelegate uploadFileProgress;
        public event UploadFileCompletedDelegate uploadFileCompleted;

        public event UploadDirProgressDelegate uploadDirProgress;
        public event UploadDirCompletedDelegate uploadDirCompleted;

        #endregion

        #region "-  ENUMS   -"
        /// <summary> Tipo Output per Lista File in Directory </summary>
        public enum TipoLista
        {
            /// <summary> Solo Cartelle </summary>
            Cartelle = 0,
            /// <summary> Solo File </summary>
            File = 1
        }
        /// <summary> Verbosità Output in Lista File in Directory </summary>
        public enum VerboseList
        {
            /// <summary> completo </summary>
            Completo = 0,
            /// <summary> ridotto</summary>
            Ridotto = 1
        }
        #endregion
    }
}
