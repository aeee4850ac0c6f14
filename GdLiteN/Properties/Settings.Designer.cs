// Impostazioni del programma: utente (salvate all'uscita) e applicazione (App.config).

namespace GdLiteN.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirImmagini
        {
            get { return ((string)(this["DirImmagini"])); }
            set { this["DirImmagini"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirDaFile
        {
            get { return ((string)(this["DirDaFile"])); }
            set { this["DirDaFile"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirPdf
        {
            get { return ((string)(this["DirPdf"])); }
            set { this["DirPdf"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FileLocale
        {
            get { return ((bool)(this["FileLocale"])); }
            set { this["FileLocale"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FileUnicoPdf
        {
            get { return ((bool)(this["FileUnicoPdf"])); }
            set { this["FileUnicoPdf"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PaginaPdf
        {
            get { return ((bool)(this["PaginaPdf"])); }
            set { this["PaginaPdf"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Titolo
        {
            get { return ((string)(this["Titolo"])); }
            set { this["Titolo"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Soggetto
        {
            get { return ((string)(this["Soggetto"])); }
            set { this["Soggetto"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Autore
        {
            get { return ((string)(this["Autore"])); }
            set { this["Autore"] = value; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("E")]
        public string ServerFarm
        {
            get { return ((string)(this["ServerFarm"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DEMO")]
        public string Cliente
        {
            get { return ((string)(this["Cliente"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string ServerFtpGarnetia
        {
            get { return ((string)(this["ServerFtpGarnetia"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("gdlite")]
        public string LoginGarnetia
        {
            get { return ((string)(this["LoginGarnetia"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("gdlite")]
        public string FtpPwdGarnetia
        {
            get { return ((string)(this["FtpPwdGarnetia"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string ServerFtpFenvobex
        {
            get { return ((string)(this["ServerFtpFenvobex"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("fenvobex")]
        public string LoginFenvobex
        {
            get { return ((string)(this["LoginFenvobex"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("fenvobex")]
        public string FtpPwdFenvobex
        {
            get { return ((string)(this["FtpPwdFenvobex"])); }
        }
    }
}
