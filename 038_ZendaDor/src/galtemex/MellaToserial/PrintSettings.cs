namespace ZendaDor.galtemex.MellaToserial {
    using System.Diagnostics;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class PrintSettings {

        private string sellFooterStringField;

        private string buyFooterStringField;

        private string backSellFooterStringField;

        private string backBuyFooterStringField;

        private string receptionFooterStringField;

        private string paymentFooterStringField;

        private string pishFactorFooterStringField;

        public string SellFooterString {
            get {
                return this.sellFooterStringField;
            }
            set {
                this.sellFooterStringField = value;
            }
        }

        public string BuyFooterString {
            get {
                return this.buyFooterStringField;
            }
            set {
                this.buyFooterStringField = value;
            }
        }

        public string BackSellFooterString {
            get {
                return this.backSellFooterStringField;
            }
            set {
                this.backSellFooterStringField = value;
            }
        }

        public string BackBuyFooterString {
            get {
                return this.backBuyFooterStringField;
            }
            set {
                this.backBuyFooterStringField = value;
            }
        }

        public string ReceptionFooterString {
            get {
                return this.receptionFooterStringField;
            }
            set {
                this.receptionFooterStringField = value;
            }
        }

        public string PaymentFooterString {
            get {
                return this.paymentFooterStringField;
            }
            set {
                this.paymentFooterStringField = value;
            }
        }

        public string PishFactorFooterString {
            get {
                return this.pishFactorFooterStringField;
            }
            set {
                this.pishFactorFooterStringField = value;
            }
        }
    }
}
