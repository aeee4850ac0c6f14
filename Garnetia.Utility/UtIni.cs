/*
 * Reads and writes Windows INI files through the kernel32 profile-string functions. A default
 * section, PrgIni, is used whenever a call passes none. FileIni must be called first, since it
 * sets the path that every other call hands to Windows.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Garnetia.Utility
{
    public class UtIni
    {
        private string _PrgIni = string.Empty;
        private string Path;
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);
        
        public string PrgIni
        {
            get  { return _PrgIni; }
            set { _PrgIni = value.Trim(); }
        
        }

        /// <summary>
        /// The path is stored even when the file is missing, so Write can still create it.
        /// </summary>
        public bool FileIni(string IniPath)
        {
            Path = IniPath;
            return File.Exists(Path);
        }
        
        public string Read(string Key, string Section = null)
        {
            // Values longer than 254 characters come back cut to fit the buffer. A missing key
            // returns the empty default, so KeyExists is also false for a key whose value is
            // empty.
            StringBuilder RetVal = new StringBuilder(255);
            GetPrivateProfileString(Section ?? _PrgIni, Key, "", RetVal, 255, Path);
            return RetVal.ToString();
        }

        public void Write( string Key, string Value, string Section = null)
        {
            WritePrivateProfileString(Section ?? _PrgIni, Key, Value, Path);
        }

        /// <summary>
        /// A null value tells Windows to remove the key. DeleteSection passes a null key, which
        /// removes the whole section.
        /// </summary>
        public void DeleteKey( string Key, string Section = null)
        {
            Write(Key, null, Section ?? _PrgIni);
        }

        public void DeleteSection(string Section = null)
        {
            Write(null, null, Section ?? _PrgIni);
        }

        public bool KeyExists(string Key, string Section = null)
        {
            return Read(Key, Section).Length > 0;
        }
    }

}
