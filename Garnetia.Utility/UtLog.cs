/*
 * Static file logger: WriteLog appends one line of time, user name and text to the file named by
 * PathLog and FileLog. TestDirAccess probes a folder for write access, and GetListFileLog lists
 * the .log files there, newest first. All three map IO failures to a numeric StatusErr, whose
 * RetStatusErr text becomes the message of a LogException wrapping the original error. Settings
 * live in static fields and are shared by the whole process.
 */
using System;
using System.IO;
using System.Security;
using System.Linq;


namespace Garnetia.Utility
{
    public static class UtLog
    {
        //--==Variabili==--//
        private static string WriteLogRow = "";
        private static string TestLogName = "GarnetiaTestLog.Log";
        /// <summary>
        /// Indexed by _StatusErr: 0 success, 1 general IO, 2 access rights, 3 missing directory, 4
        /// invalid path characters.
        /// </summary>
        private static string[] RetStatusErr = new string[]{"Operazione eseguita con successo", 
                                                            "Errore generico di IO",
                                                            "Errore diritti di accesso",
                                                            "Errore non esiste la directory",
                                                            "Errore caratteri invalidi nella path"};


        /// <summary>
        /// Read once, when the class is first used, and written into every line.
        /// </summary>
        private static string LogUserName = Environment.UserName;

        private static Int16 _StatusErr = 0;
        private static string _PathLog = "";
        private static string _FileLog = string.Empty;
        private static string _LogFiller = string.Empty;

        //--==Properties==--//
        public static Int16 StatusErr
        {
            get { return _StatusErr;  }
        }

        public static string PathLog
        {
            get { return _PathLog; }
            // Adds a trailing backslash so the value names a folder, so 'Logs' becomes 'Logs\'. An
            // empty value stays empty, which makes WriteLog write into the current directory. A
            // null value throws.
            set
            {
                //--==Controllo il carattere ultimo di PathLog==--//
                if (value.Length == 0 || value.Substring(value.Length - 1, 1) == "\\")
                {
                    _PathLog = value;
                }
                else
                {
                    _PathLog = value + "\\";
                }

            }
        }

        public static string FileLog
        {
            get { return _FileLog; }
            set
            {
                // The date is stamped when the name is set, not at each write. Setting 'App' gives
                // 'App' plus yyyyMMdd plus '.Log', and that file stays in use until FileLog is set
                // again.
                _FileLog = value.Trim();
                _FileLog = _FileLog + DateTime.Now.ToString("yyyyMMdd") + ".Log";
            }
        }

        public static string LogFiller
        {
            // Write-only, and cut to 50 characters.
            set 
                {
                    if (value.Length > 50)
                    {
                        _LogFiller = value.Substring(0, 50);
                    }
                    else
                    {
                        _LogFiller = value;
                    }
                    

                }
        }

        //--==Exception==--//
        public class LogException : Exception
        {
            public LogException(string message) : base(message) {}
            public LogException(string message, Exception Message) : base(message, Message) { }
        }

        //--==Metodi==--//
        //--= WriteLog =--//
        public static void WriteLog(string LogRow)
        {
            
            // Line layout is HH.mm.ss|user|text. The time has no date, because the date is part of
            // the file name.
            WriteLogRow = DateTime.Now.ToString("HH.mm.ss") + "|";
            WriteLogRow += LogUserName + "|";
            // The filler goes between the user name and the text only when the row is blank.
            if (LogRow.Trim() == "")
            {
                WriteLogRow += _LogFiller;
            }
            
            try {
                // AppendText creates the file when it is missing. The using block closes it after
                // each row, so nothing stays open between calls.
                using (StreamWriter FileLog = System.IO.File.AppendText(Path.Combine(_PathLog, _FileLog)))
                {
                    FileLog.WriteLine(WriteLogRow + LogRow);
                    FileLog.Flush();
                    FileLog.Dispose();
                }
            }
            catch (ArgumentException argE)
            {
                // Raised, for example, when FileLog was never set and the combined path is empty,
                // or when the path holds invalid characters.
                _StatusErr = 4;
                throw new LogException(setMsgRc(_StatusErr), argE);
            }
            catch (DirectoryNotFoundException dire)
            {
                _StatusErr = 3;
                throw new LogException(setMsgRc(_StatusErr), dire);
            }
            catch (IOException Ioe)
            {
                // DirectoryNotFoundException derives from IOException, so its catch must stay
                // above this one, or missing folders would be reported as code 1.
                _StatusErr = 1;
                throw new LogException(setMsgRc(_StatusErr), Ioe);
            }
            catch (UnauthorizedAccessException Uae)
            {
                _StatusErr = 2;
                throw new LogException(setMsgRc(_StatusErr), Uae);
            }
        }
        /// <summary>
        /// Proves that a fixed test file can be created and deleted in pathLog. A null or empty
        /// path tests the current directory. PathLog itself is not changed.
        /// </summary>
        public static void TestDirAccess(string pathLog)
        {
            _StatusErr = 0;
            try
            {
                if (pathLog == null || pathLog.Length == 0)
                {
                    //--==Se la Path non è stata settata iolo file di TEST è positionato sulla dir corrente==--//
                    pathLog = @".\"; 
                }

                string pathCompleta = Path.Combine(pathLog, TestLogName);

                System.IO.File.Create(pathCompleta).Close();
                System.IO.File.Delete(pathCompleta);
                
            }
            catch (ArgumentException argE)
            {
                _StatusErr = 4;
                throw new LogException(setMsgRc(_StatusErr), argE);

            }
            catch (DirectoryNotFoundException dire)
            {
                _StatusErr = 3;
                throw new LogException(setMsgRc(_StatusErr), dire);

            }
            catch (IOException Ioe)
            {
                _StatusErr = 1;
                throw new LogException(setMsgRc(_StatusErr), Ioe);
            }
            catch (UnauthorizedAccessException Uae)
            {
                _StatusErr = 2;
                throw new LogException(setMsgRc(_StatusErr), Uae);
            }
        }
        public static FileInfo[] GetListFileLog(string pathLog)
        {
            FileInfo[] listFile = null;

            
                       
            if (pathLog == null || pathLog.Length == 0)
            {
                //--==Se la Path non è stata settata allora il file di Log è nella dir corrente==--//
                pathLog = @".\";
            }

            _StatusErr = 0;
            try
            {
                // The extension match ignores case, so the '.Log' files written by WriteLog are
                // included. Sorting by creation time puts the newest first.
                listFile = new DirectoryInfo(pathLog).GetFiles("*").Where(f => f.Extension.Equals(".log", StringComparison.OrdinalIgnoreCase)).OrderByDescending(f => f.CreationTime).ToArray();
                return listFile;
            }
            catch (ArgumentException argE)
            {
                _StatusErr = 4;
                throw new LogException(setMsgRc(_StatusErr), argE);

            }
            catch (DirectoryNotFoundException dire)
            {
                _StatusErr = 3;
                throw new LogException(setMsgRc(_StatusErr), dire);
            }
            catch (IOException Ioe)
            {
                _StatusErr = 1;
                throw new LogException(setMsgRc(_StatusErr), Ioe);
            }
            catch (UnauthorizedAccessException Uae)
            {
                _StatusErr = 2;
                throw new LogException(setMsgRc(_StatusErr), Uae); 
            }
            
        }
      

        //--= Private =--//

        private static string setMsgRc(int rc)
        {
            string msgRc = "";

            // An index outside RetStatusErr falls back to a generic message instead of throwing,
            // so the LogException being built still carries the original error.
            try
            {
                msgRc = RetStatusErr[rc];
                
            }
            catch {
                msgRc = "Errore generico";
            }

            return msgRc;
            

        }

    }
}
