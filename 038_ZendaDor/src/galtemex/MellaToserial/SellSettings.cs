namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class SellSettings {
        
        private bool showKholaseGardeshCustomerField;
        
        private bool selectDefMotefaregheField;
        
        private bool factorByCodeField;
        
        private bool showKholaseGardeshCustomerExceptionMotafaregheField;
        
        private bool showKholaseGardeshCustomerSumOfSellField;
        
        private bool showKholaseGardeshCustomerAvgSell3MonthField;
        
        private bool showKholaseGardeshCustomerSumOfCheckBargashtiField;
        
        private bool showKholaseGardeshCustomerCountOfCheckBargashtiField;
        
        private bool showKholaseGardeshCustomerCountOfCheckPasNashodeField;
        
        private bool showKholaseGardeshCustomerSumOfCheckPasShodeField;
        
        private bool showKholaseGardeshCustomerSumOfCheckPasNaShodeField;
        
        private bool showKholaseGardeshCustomerCountOfCheckPasShodeField;
        
        private bool showKholaseGardeshCustomerDateAndLastSellField;
        
        private bool segestSellPriceQTField;
        
        private bool segestSellPriceField;
        
        private decimal sell1MinSegestField;
        
        private decimal sell1MaxSegestField;
        
        private decimal sell2MinSegestField;
        
        private decimal sell2MaxSegestField;
        
        private decimal sell3MinSegestField;
        
        private decimal sell3MaxSegestField;
        
        private decimal sell4MinSegestField;
        
        private decimal sell4MaxSegestField;
        
        private decimal sell5MinSegestField;
        
        private decimal sell5MaxSegestField;
        
        private decimal sell6MinSegestField;
        
        private decimal sell6MaxSegestField;
        
        private decimal sell7MinSegestField;
        
        private decimal sell7MaxSegestField;
        
        private decimal sell8MinSegestField;
        
        private decimal sell8MaxSegestField;
        
        private double orderSellDefaultQTField;
        
        private double taxPercentField;
        
        private System.Guid taxHesabTreeGuidField;
        
        private double avarezPercentField;
        
        private System.Guid avarezHesabTreeGuidField;
        
        private System.Guid kerayeHesabTreeGuidField;
        
        public bool ShowKholaseGardeshCustomer {
            get {
                return this.showKholaseGardeshCustomerField;
            }
            set {
                this.showKholaseGardeshCustomerField = value;
            }
        }
        
        public bool SelectDefMotefareghe {
            get {
                return this.selectDefMotefaregheField;
            }
            set {
                this.selectDefMotefaregheField = value;
            }
        }
        
        public bool FactorByCode {
            get {
                return this.factorByCodeField;
            }
            set {
                this.factorByCodeField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerExceptionMotafareghe {
            get {
                return this.showKholaseGardeshCustomerExceptionMotafaregheField;
            }
            set {
                this.showKholaseGardeshCustomerExceptionMotafaregheField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerSumOfSell {
            get {
                return this.showKholaseGardeshCustomerSumOfSellField;
            }
            set {
                this.showKholaseGardeshCustomerSumOfSellField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerAvgSell3Month {
            get {
                return this.showKholaseGardeshCustomerAvgSell3MonthField;
            }
            set {
                this.showKholaseGardeshCustomerAvgSell3MonthField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerSumOfCheckBargashti {
            get {
                return this.showKholaseGardeshCustomerSumOfCheckBargashtiField;
            }
            set {
                this.showKholaseGardeshCustomerSumOfCheckBargashtiField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerCountOfCheckBargashti {
            get {
                return this.showKholaseGardeshCustomerCountOfCheckBargashtiField;
            }
            set {
                this.showKholaseGardeshCustomerCountOfCheckBargashtiField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerCountOfCheckPasNashode {
            get {
                return this.showKholaseGardeshCustomerCountOfCheckPasNashodeField;
            }
            set {
                this.showKholaseGardeshCustomerCountOfCheckPasNashodeField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerSumOfCheckPasShode {
            get {
                return this.showKholaseGardeshCustomerSumOfCheckPasShodeField;
            }
            set {
                this.showKholaseGardeshCustomerSumOfCheckPasShodeField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerSumOfCheckPasNaShode {
            get {
                return this.showKholaseGardeshCustomerSumOfCheckPasNaShodeField;
            }
            set {
                this.showKholaseGardeshCustomerSumOfCheckPasNaShodeField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerCountOfCheckPasShode {
            get {
                return this.showKholaseGardeshCustomerCountOfCheckPasShodeField;
            }
            set {
                this.showKholaseGardeshCustomerCountOfCheckPasShodeField = value;
            }
        }
        
        public bool ShowKholaseGardeshCustomerDateAndLastSell {
            get {
                return this.showKholaseGardeshCustomerDateAndLastSellField;
            }
            set {
                this.showKholaseGardeshCustomerDateAndLastSellField = value;
            }
        }
        
        public bool SegestSellPriceQT {
            get {
                return this.segestSellPriceQTField;
            }
            set {
                this.segestSellPriceQTField = value;
            }
        }
        
        public bool SegestSellPrice {
            get {
                return this.segestSellPriceField;
            }
            set {
                this.segestSellPriceField = value;
            }
        }
        
        public decimal Sell1MinSegest {
            get {
                return this.sell1MinSegestField;
            }
            set {
                this.sell1MinSegestField = value;
            }
        }
        
        public decimal Sell1MaxSegest {
            get {
                return this.sell1MaxSegestField;
            }
            set {
                this.sell1MaxSegestField = value;
            }
        }
        
        public decimal Sell2MinSegest {
            get {
                return this.sell2MinSegestField;
            }
            set {
                this.sell2MinSegestField = value;
            }
        }
        
        public decimal Sell2MaxSegest {
            get {
                return this.sell2MaxSegestField;
            }
            set {
                this.sell2MaxSegestField = value;
            }
        }
        
        public decimal Sell3MinSegest {
            get {
                return this.sell3MinSegestField;
            }
            set {
                this.sell3MinSegestField = value;
            }
        }
        
        public decimal Sell3MaxSegest {
            get {
                return this.sell3MaxSegestField;
            }
            set {
                this.sell3MaxSegestField = value;
            }
        }
        
        public decimal Sell4MinSegest {
            get {
                return this.sell4MinSegestField;
            }
            set {
                this.sell4MinSegestField = value;
            }
        }
        
        public decimal Sell4MaxSegest {
            get {
                return this.sell4MaxSegestField;
            }
            set {
                this.sell4MaxSegestField = value;
            }
        }
        
        public decimal Sell5MinSegest {
            get {
                return this.sell5MinSegestField;
            }
            set {
                this.sell5MinSegestField = value;
            }
        }
        
        public decimal Sell5MaxSegest {
            get {
                return this.sell5MaxSegestField;
            }
            set {
                this.sell5MaxSegestField = value;
            }
        }
        
        public decimal Sell6MinSegest {
            get {
                return this.sell6MinSegestField;
            }
            set {
                this.sell6MinSegestField = value;
            }
        }
        
        public decimal Sell6MaxSegest {
            get {
                return this.sell6MaxSegestField;
            }
            set {
                this.sell6MaxSegestField = value;
            }
        }
        
        public decimal Sell7MinSegest {
            get {
                return this.sell7MinSegestField;
            }
            set {
                this.sell7MinSegestField = value;
            }
        }
        
        public decimal Sell7MaxSegest {
            get {
                return this.sell7MaxSegestField;
            }
            set {
                this.sell7MaxSegestField = value;
            }
        }
        
        public decimal Sell8MinSegest {
            get {
                return this.sell8MinSegestField;
            }
            set {
                this.sell8MinSegestField = value;
            }
        }
        
        public decimal Sell8MaxSegest {
            get {
                return this.sell8MaxSegestField;
            }
            set {
                this.sell8MaxSegestField = value;
            }
        }
        
        public double OrderSellDefaultQT {
            get {
                return this.orderSellDefaultQTField;
            }
            set {
                this.orderSellDefaultQTField = value;
            }
        }
        
        public double TaxPercent {
            get {
                return this.taxPercentField;
            }
            set {
                this.taxPercentField = value;
            }
        }
        
        public System.Guid TaxHesabTreeGuid {
            get {
                return this.taxHesabTreeGuidField;
            }
            set {
                this.taxHesabTreeGuidField = value;
            }
        }
        
        public double AvarezPercent {
            get {
                return this.avarezPercentField;
            }
            set {
                this.avarezPercentField = value;
            }
        }
        
        public System.Guid AvarezHesabTreeGuid {
            get {
                return this.avarezHesabTreeGuidField;
            }
            set {
                this.avarezHesabTreeGuidField = value;
            }
        }
        
        public System.Guid KerayeHesabTreeGuid {
            get {
                return this.kerayeHesabTreeGuidField;
            }
            set {
                this.kerayeHesabTreeGuidField = value;
            }
        }
    }
}
