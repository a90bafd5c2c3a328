#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class HavaleBeyneAnbarAccess {
        
        private bool havaleBeyneAnbar_InsertField;
        
        private bool havaleBeyneAnbar_DeleteField;
        
        private bool havaleBeyneAnbar_UpdateField;
        
        private bool havaleBeyneAnbar_Update_SelfField;
        
        private bool havaleBeyneAnbar_Delete_SelfField;
        
        private bool havaleBeyneAnbar_PrintField;
        
        private bool havaleBeyneAnbar_Print_SelfField;
        
        private bool havaleBeyneAnbar_ReportField;
        
        private bool havaleBeyneAnbar_ReportSelfField;
        
        private bool havaleBeyneAnbar_KardexPriceField;
        
        private bool editPriceField;
        
        public HavaleBeyneAnbarAccess() {
            this.havaleBeyneAnbar_InsertField = true;
            this.havaleBeyneAnbar_DeleteField = true;
            this.havaleBeyneAnbar_UpdateField = true;
            this.havaleBeyneAnbar_Update_SelfField = true;
            this.havaleBeyneAnbar_Delete_SelfField = true;
            this.havaleBeyneAnbar_PrintField = true;
            this.havaleBeyneAnbar_Print_SelfField = true;
            this.havaleBeyneAnbar_ReportField = true;
            this.havaleBeyneAnbar_ReportSelfField = true;
            this.havaleBeyneAnbar_KardexPriceField = true;
            this.editPriceField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Insert {
            get {
                return this.havaleBeyneAnbar_InsertField;
            }
            set {
                this.havaleBeyneAnbar_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Delete {
            get {
                return this.havaleBeyneAnbar_DeleteField;
            }
            set {
                this.havaleBeyneAnbar_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Update {
            get {
                return this.havaleBeyneAnbar_UpdateField;
            }
            set {
                this.havaleBeyneAnbar_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Update_Self {
            get {
                return this.havaleBeyneAnbar_Update_SelfField;
            }
            set {
                this.havaleBeyneAnbar_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Delete_Self {
            get {
                return this.havaleBeyneAnbar_Delete_SelfField;
            }
            set {
                this.havaleBeyneAnbar_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Print {
            get {
                return this.havaleBeyneAnbar_PrintField;
            }
            set {
                this.havaleBeyneAnbar_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Print_Self {
            get {
                return this.havaleBeyneAnbar_Print_SelfField;
            }
            set {
                this.havaleBeyneAnbar_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_Report {
            get {
                return this.havaleBeyneAnbar_ReportField;
            }
            set {
                this.havaleBeyneAnbar_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_ReportSelf {
            get {
                return this.havaleBeyneAnbar_ReportSelfField;
            }
            set {
                this.havaleBeyneAnbar_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool HavaleBeyneAnbar_KardexPrice {
            get {
                return this.havaleBeyneAnbar_KardexPriceField;
            }
            set {
                this.havaleBeyneAnbar_KardexPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool EditPrice {
            get {
                return this.editPriceField;
            }
            set {
                this.editPriceField = value;
            }
        }
    }
}

#pragma warning restore 1591
