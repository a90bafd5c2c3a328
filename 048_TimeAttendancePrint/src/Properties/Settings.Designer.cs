namespace TimeAttendancePrint.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.13.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("select\t(select Val from SettingAttendance where name =\'TitleSaleMali\') a" +
            "s N\'عنوان شرکت\',\r\n\t\t(select Val from SettingAttendance where name =\'CodeEkh\') as" +
            " N\'کد اقتصادی\',\r\n\t\t(select Val from SettingAttendance where name =\'TelSH\') as N\'" +
            "تلفن\',\r\n\t\t(select Val from SettingAttendance where name =\'AddSh\') as N\'آدرس\',\r\n" +
            "\t\t(select Val from SettingAttendance where name =\'FaxSH\') as N\'فکس\',\r\n\t\t(select" +
            " Val from SettingAttendance where name =\'DescSH\') as N\'شرح شرکت\',\r\n        (sele" +
            "ct Val from SettingAttendance where name =\'SabtNO\') as N\'شماره ثبت شرکت\'")]
        public string SQLQuery_Company {
            get {
                return ((string)(this["SQLQuery_Company"]));
            }
        }
    }
}
