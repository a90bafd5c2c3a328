namespace PayamakDAL.Properties
{
    /// <summary>
    /// Application settings of the SMS data layer. CN is the connection string ClsConnection seeds the
    /// registry with when none is stored there; it has no default, so the first start creates the
    /// database (CLSBazsazi).
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [global::System.Configuration.ApplicationScopedSetting]
        [global::System.Configuration.SpecialSetting(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValue("")]
        public string CN => (string)this["CN"];
    }
}
