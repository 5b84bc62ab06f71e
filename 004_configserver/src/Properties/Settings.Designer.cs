namespace config_server.Properties
{
    // Where the wizard downloads its files from (config_server.exe.config, applicationSettings).
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/repositorio/mysql/mysql-5.5.62-winx64.msi")]
        public string url_mysql
        {
            get { return ((string)(this["url_mysql"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/repositorio/sql/sysmon_db.sql")]
        public string url_sql
        {
            get { return ((string)(this["url_sql"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/repositorio/intranet/www.zip")]
        public string url_intranet
        {
            get { return ((string)(this["url_intranet"])); }
        }
    }
}
