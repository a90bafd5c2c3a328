namespace AccountingUi.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DECLARE @T TABLE\r\n\t\t(\r\n\t\t\tPRDID\t\tinteger,\r\n\t\t\tDPTID\t\tsmallint,\r\n\t\t\t\r\n\t\t\tSellSum\t\tdecimal(18,3)" +
            ",\r\n\t\t\tSellQT\t\tfloat,\r\n\t\t\t\r\n\t\t\tBSellSum\t\tdecimal(18,3),\r\n\t\t\tBSellQT\t\tfloat,\r\n\t\t\t\r\n\t\t\t" +
            "BuySum\t\tdecimal(18,3),\r\n\t\t\tBuyQT\t\tfloat,\r\n\t\t\t\r\n\t\t\tBBuySum\t\tdecimal(18,3),\r\n\t\t" +
            "\tBBuyQT\t\tfloat,\r\n\t\t\t\r\n\t\t\tSellSood\t\tdecimal(18,3),\r\n\t\t\tBSellZian\t\tdecimal(18,3),\r\n" +
            "\t\t\t\r\n\t\t\tZayeatSum\t\tDecimal(18,3),\r\n\t\t\tZayeatQT\t\tfloat,\r\n\r\n\t\t\tTolidVorodSum\t" +
            "decimal(18,3),\r\n\t\t\tTolidVorodQT\tfloat,\r\n\t\t\t\r\n\t\t\tTolidKhorojSum\tdecimal(18,3),\r\n\t" +
            "\t\tTolidKhorojQT\tfloat,\r\n\r\n\t\t\tPishFactorSum\tdecimal(18,3),\r\n\t\t\tPishFactorQT\tfloat\r\n\t\t" +
            ")\r\n")]
        public string RPT_Query_Kardex_1_Dec_t {
            get {
                return ((string)(this["RPT_Query_Kardex_1_Dec_t"]));
            }
            set {
                this["RPT_Query_Kardex_1_Dec_t"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color Level1FC {
            get {
                return ((global::System.Drawing.Color)(this["Level1FC"]));
            }
            set {
                this["Level1FC"] = value;
            }
        }
    }
}
