#pragma warning disable 1591

namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.pelvolor.ir/")]
    public partial class CustomerAccess {
        
        private bool customer_SeeField;
        
        private bool customer_InsertField;
        
        private bool customer_DeleteField;
        
        private bool customer_UpdateField;
        
        private bool customer_PrintField;
        
        private bool customer_SeeGardeshField;
        
        private bool customer_PrintGardeshField;
        
        private bool customer_SeeGardeshDetailField;
        
        private bool customer_PrintGardeshDetailField;
        
        private bool customer_DastrasiBeAshkhaseKhasField;
        
        private bool customer_UpdateFirstAccountField;
        
        private bool customer_SelectionListField;
        
        private bool customer_Sell_ReportField;
        
        private bool customer_Buy_ReportField;
        
        private bool customer_BSell_ReportField;
        
        private bool customer_BBuy_ReportField;
        
        private bool customer_Sood_ReportField;
        
        private bool customer_Last_ReportField;
        
        private bool customer_Bedehi_GenerationField;
        
        private bool customer_ExcelField;
        
        public CustomerAccess() {
            this.customer_SeeField = true;
            this.customer_InsertField = true;
            this.customer_DeleteField = true;
            this.customer_UpdateField = true;
            this.customer_PrintField = true;
            this.customer_SeeGardeshField = true;
            this.customer_PrintGardeshField = true;
            this.customer_SeeGardeshDetailField = true;
            this.customer_PrintGardeshDetailField = true;
            this.customer_DastrasiBeAshkhaseKhasField = true;
            this.customer_UpdateFirstAccountField = true;
            this.customer_SelectionListField = true;
            this.customer_Sell_ReportField = true;
            this.customer_Buy_ReportField = true;
            this.customer_BSell_ReportField = true;
            this.customer_BBuy_ReportField = true;
            this.customer_Sood_ReportField = true;
            this.customer_Last_ReportField = true;
            this.customer_Bedehi_GenerationField = true;
            this.customer_ExcelField = true;
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_See {
            get {
                return this.customer_SeeField;
            }
            set {
                this.customer_SeeField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Insert {
            get {
                return this.customer_InsertField;
            }
            set {
                this.customer_InsertField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Delete {
            get {
                return this.customer_DeleteField;
            }
            set {
                this.customer_DeleteField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Update {
            get {
                return this.customer_UpdateField;
            }
            set {
                this.customer_UpdateField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Print {
            get {
                return this.customer_PrintField;
            }
            set {
                this.customer_PrintField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_SeeGardesh {
            get {
                return this.customer_SeeGardeshField;
            }
            set {
                this.customer_SeeGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_PrintGardesh {
            get {
                return this.customer_PrintGardeshField;
            }
            set {
                this.customer_PrintGardeshField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_SeeGardeshDetail {
            get {
                return this.customer_SeeGardeshDetailField;
            }
            set {
                this.customer_SeeGardeshDetailField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_PrintGardeshDetail {
            get {
                return this.customer_PrintGardeshDetailField;
            }
            set {
                this.customer_PrintGardeshDetailField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_DastrasiBeAshkhaseKhas {
            get {
                return this.customer_DastrasiBeAshkhaseKhasField;
            }
            set {
                this.customer_DastrasiBeAshkhaseKhasField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_UpdateFirstAccount {
            get {
                return this.customer_UpdateFirstAccountField;
            }
            set {
                this.customer_UpdateFirstAccountField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_SelectionList {
            get {
                return this.customer_SelectionListField;
            }
            set {
                this.customer_SelectionListField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Sell_Report {
            get {
                return this.customer_Sell_ReportField;
            }
            set {
                this.customer_Sell_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Buy_Report {
            get {
                return this.customer_Buy_ReportField;
            }
            set {
                this.customer_Buy_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_BSell_Report {
            get {
                return this.customer_BSell_ReportField;
            }
            set {
                this.customer_BSell_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_BBuy_Report {
            get {
                return this.customer_BBuy_ReportField;
            }
            set {
                this.customer_BBuy_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Sood_Report {
            get {
                return this.customer_Sood_ReportField;
            }
            set {
                this.customer_Sood_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Last_Report {
            get {
                return this.customer_Last_ReportField;
            }
            set {
                this.customer_Last_ReportField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Bedehi_Generation {
            get {
                return this.customer_Bedehi_GenerationField;
            }
            set {
                this.customer_Bedehi_GenerationField = value;
            }
        }
        
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool Customer_Excel {
            get {
                return this.customer_ExcelField;
            }
            set {
                this.customer_ExcelField = value;
            }
        }
    }
}

#pragma warning restore 1591
