namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserCheckSettings {
        
        private bool canPardakhtOutOfDasteCheckField;
        
        private bool displayONLoadField;
        
        private bool checkBedehiTalabStartEnableField;
        
        private int daysCountField;
        
        private bool dontDisplayIfEmptyField;
        
        private bool printVagozariField;
        
        private bool aghsatM_RoundField;
        
        private bool aghsatM_ReceptionField;
        
        private bool aghsatM_SanadField;
        
        private string darVajheField;
        
        public UserCheckSettings() {
            this.displayONLoadField = true;
            this.dontDisplayIfEmptyField = true;
            this.printVagozariField = true;
            this.aghsatM_RoundField = true;
            this.darVajheField = "";
        }

        public bool CanPardakhtOutOfDasteCheck {
            get {
                return this.canPardakhtOutOfDasteCheckField;
            }
            set {
                this.canPardakhtOutOfDasteCheckField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DisplayONLoad {
            get {
                return this.displayONLoadField;
            }
            set {
                this.displayONLoadField = value;
            }
        }
        
        public bool CheckBedehiTalabStartEnable {
            get {
                return this.checkBedehiTalabStartEnableField;
            }
            set {
                this.checkBedehiTalabStartEnableField = value;
            }
        }
        
        public int DaysCount {
            get {
                return this.daysCountField;
            }
            set {
                this.daysCountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool DontDisplayIfEmpty {
            get {
                return this.dontDisplayIfEmptyField;
            }
            set {
                this.dontDisplayIfEmptyField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PrintVagozari {
            get {
                return this.printVagozariField;
            }
            set {
                this.printVagozariField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool AghsatM_Round {
            get {
                return this.aghsatM_RoundField;
            }
            set {
                this.aghsatM_RoundField = value;
            }
        }
        
        public bool AghsatM_Reception {
            get {
                return this.aghsatM_ReceptionField;
            }
            set {
                this.aghsatM_ReceptionField = value;
            }
        }
        
        public bool AghsatM_Sanad {
            get {
                return this.aghsatM_SanadField;
            }
            set {
                this.aghsatM_SanadField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute("")]
        public string DarVajhe {
            get {
                return this.darVajheField;
            }
            set {
                this.darVajheField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UserSettings))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class SerializableOfUserSettings {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserSettings : SerializableOfUserSettings {
        
        private UserCheckSettings checksField;
        
        private UserVisitingTour visitingTourField;
        
        private UserCustomerSettings customerSField;
        
        private UserPrintSettings printField;
        
        private UserProductSettings productsField;
        
        private UserSellSettings sellField;
        
        private UserOrderSettings orderField;
        
        private UserBarcodeSettings barcodeField;
        
        private UserOtherSettings otherSettingsField;
        
        private UserHesabSettings hesabsField;
        
        private System.DateTime modifiedField;
        
        private System.Guid[] cusMotafaregheListField;

        public UserCheckSettings Checks {
            get {
                return this.checksField;
            }
            set {
                this.checksField = value;
            }
        }
        
        public UserVisitingTour VisitingTour {
            get {
                return this.visitingTourField;
            }
            set {
                this.visitingTourField = value;
            }
        }
        
        public UserCustomerSettings CustomerS {
            get {
                return this.customerSField;
            }
            set {
                this.customerSField = value;
            }
        }
        
        public UserPrintSettings Print {
            get {
                return this.printField;
            }
            set {
                this.printField = value;
            }
        }
        
        public UserProductSettings Products {
            get {
                return this.productsField;
            }
            set {
                this.productsField = value;
            }
        }
        
        public UserSellSettings Sell {
            get {
                return this.sellField;
            }
            set {
                this.sellField = value;
            }
        }
        
        public UserOrderSettings Order {
            get {
                return this.orderField;
            }
            set {
                this.orderField = value;
            }
        }
        
        public UserBarcodeSettings Barcode {
            get {
                return this.barcodeField;
            }
            set {
                this.barcodeField = value;
            }
        }
        
        public UserOtherSettings OtherSettings {
            get {
                return this.otherSettingsField;
            }
            set {
                this.otherSettingsField = value;
            }
        }
        
        public UserHesabSettings Hesabs {
            get {
                return this.hesabsField;
            }
            set {
                this.hesabsField = value;
            }
        }
        
        public System.DateTime Modified {
            get {
                return this.modifiedField;
            }
            set {
                this.modifiedField = value;
            }
        }
        
        public System.Guid[] CusMotafaregheList {
            get {
                return this.cusMotafaregheListField;
            }
            set {
                this.cusMotafaregheListField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class ZayeatAccess {
        
        private bool zayeat_InsertField;
        
        private bool zayeat_DeleteField;
        
        private bool zayeat_UpdateField;
        
        private bool zayeat_Update_SelfField;
        
        private bool zayeat_Delete_SelfField;
        
        private bool zayeat_PrintField;
        
        private bool zayeat_Print_SelfField;
        
        private bool zayeat_ReportField;
        
        private bool zayeat_ReportSelfField;
        
        private bool zayeat_ReportPreviuseDayField;
        
        private bool zayeat_EditPriceField;
        
        public ZayeatAccess() {
            this.zayeat_InsertField = true;
            this.zayeat_DeleteField = true;
            this.zayeat_UpdateField = true;
            this.zayeat_Update_SelfField = true;
            this.zayeat_Delete_SelfField = true;
            this.zayeat_PrintField = true;
            this.zayeat_Print_SelfField = true;
            this.zayeat_ReportField = true;
            this.zayeat_ReportSelfField = true;
            this.zayeat_ReportPreviuseDayField = true;
            this.zayeat_EditPriceField = true;
        }

        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Insert {
            get {
                return this.zayeat_InsertField;
            }
            set {
                this.zayeat_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Delete {
            get {
                return this.zayeat_DeleteField;
            }
            set {
                this.zayeat_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Update {
            get {
                return this.zayeat_UpdateField;
            }
            set {
                this.zayeat_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Update_Self {
            get {
                return this.zayeat_Update_SelfField;
            }
            set {
                this.zayeat_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Delete_Self {
            get {
                return this.zayeat_Delete_SelfField;
            }
            set {
                this.zayeat_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Print {
            get {
                return this.zayeat_PrintField;
            }
            set {
                this.zayeat_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Print_Self {
            get {
                return this.zayeat_Print_SelfField;
            }
            set {
                this.zayeat_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_Report {
            get {
                return this.zayeat_ReportField;
            }
            set {
                this.zayeat_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_ReportSelf {
            get {
                return this.zayeat_ReportSelfField;
            }
            set {
                this.zayeat_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_ReportPreviuseDay {
            get {
                return this.zayeat_ReportPreviuseDayField;
            }
            set {
                this.zayeat_ReportPreviuseDayField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Zayeat_EditPrice {
            get {
                return this.zayeat_EditPriceField;
            }
            set {
                this.zayeat_EditPriceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserAccess {
        
        private bool user_SeeField;
        
        private bool user_InsertField;
        
        private bool user_DeleteField;
        
        private bool user_UpdateField;
        
        private bool user_AccessField;
        
        public UserAccess() {
            this.user_SeeField = true;
            this.user_InsertField = true;
            this.user_DeleteField = true;
            this.user_UpdateField = true;
            this.user_AccessField = true;
        }

        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool User_See {
            get {
                return this.user_SeeField;
            }
            set {
                this.user_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool User_Insert {
            get {
                return this.user_InsertField;
            }
            set {
                this.user_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool User_Delete {
            get {
                return this.user_DeleteField;
            }
            set {
                this.user_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool User_Update {
            get {
                return this.user_UpdateField;
            }
            set {
                this.user_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool User_Access {
            get {
                return this.user_AccessField;
            }
            set {
                this.user_AccessField = value;
            }
        }
    }
}
