#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class BuyAccess {
        
        private bool buy_InsertField;
        
        private bool buy_DeleteField;
        
        private bool buy_UpdateField;
        
        private bool buy_Update_SelfField;
        
        private bool buy_Delete_SelfField;
        
        private bool buy_PrintField;
        
        private bool buy_Print_SelfField;
        
        private bool buy_ReportField;
        
        private bool buy_ReportSelfField;
        
        private bool buy_EditPriceField;
        
        private bool buy_EditDiscountField;
        
        private bool buy_EditAghlamDiscountField;
        
        private bool buy_EditTaxField;
        
        private bool buy_EditAvarezField;
        
        public BuyAccess() {
            this.buy_InsertField = true;
            this.buy_DeleteField = true;
            this.buy_UpdateField = true;
            this.buy_Update_SelfField = true;
            this.buy_Delete_SelfField = true;
            this.buy_PrintField = true;
            this.buy_Print_SelfField = true;
            this.buy_ReportField = true;
            this.buy_ReportSelfField = true;
            this.buy_EditPriceField = true;
            this.buy_EditDiscountField = true;
            this.buy_EditAghlamDiscountField = true;
            this.buy_EditTaxField = true;
            this.buy_EditAvarezField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Insert {
            get {
                return this.buy_InsertField;
            }
            set {
                this.buy_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Delete {
            get {
                return this.buy_DeleteField;
            }
            set {
                this.buy_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Update {
            get {
                return this.buy_UpdateField;
            }
            set {
                this.buy_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Update_Self {
            get {
                return this.buy_Update_SelfField;
            }
            set {
                this.buy_Update_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Delete_Self {
            get {
                return this.buy_Delete_SelfField;
            }
            set {
                this.buy_Delete_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Print {
            get {
                return this.buy_PrintField;
            }
            set {
                this.buy_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Print_Self {
            get {
                return this.buy_Print_SelfField;
            }
            set {
                this.buy_Print_SelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_Report {
            get {
                return this.buy_ReportField;
            }
            set {
                this.buy_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_ReportSelf {
            get {
                return this.buy_ReportSelfField;
            }
            set {
                this.buy_ReportSelfField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_EditPrice {
            get {
                return this.buy_EditPriceField;
            }
            set {
                this.buy_EditPriceField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_EditDiscount {
            get {
                return this.buy_EditDiscountField;
            }
            set {
                this.buy_EditDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_EditAghlamDiscount {
            get {
                return this.buy_EditAghlamDiscountField;
            }
            set {
                this.buy_EditAghlamDiscountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_EditTax {
            get {
                return this.buy_EditTaxField;
            }
            set {
                this.buy_EditTaxField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Buy_EditAvarez {
            get {
                return this.buy_EditAvarezField;
            }
            set {
                this.buy_EditAvarezField = value;
            }
        }
    }
}

#pragma warning restore 1591
