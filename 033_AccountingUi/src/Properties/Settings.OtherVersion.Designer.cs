namespace AccountingUi.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"DECLARE @T TABLE
		(
			PRDID		integer,
			DPTID		smallint,
			
			SellSum		decimal(18,3),
			SellQT		float,
			
			BSellSum		decimal(18,3),
			BSellQT		float,
			
			BuySum		decimal(18,3),
			BuyQT		float,
			
			BBuySum		decimal(18,3),
			BBuyQT		float,
			
			SellSood		decimal(18,3),
			BSellZian		decimal(18,3),
			
			ZayeatSum		Decimal(18,3),
			ZayeatQT		float,

			TolidVorodSum	decimal(18,3),
			TolidVorodQT	float,
			
			TolidKhorojSum	decimal(18,3),
			TolidKhorojQT	float,

			PishFactorSum	decimal(18,3),
			PishFactorQT	float
		)
")]
        public string RPT_Query_Kardex_1_Dec_t
        {
            get
            {
                return ((string)(this["RPT_Query_Kardex_1_Dec_t"]));
            }
            set
            {
                this["RPT_Query_Kardex_1_Dec_t"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color Level1FC
        {
            get
            {
                return ((global::System.Drawing.Color)(this["Level1FC"]));
            }
            set
            {
                this["Level1FC"] = value;
            }
        }
    }
}
