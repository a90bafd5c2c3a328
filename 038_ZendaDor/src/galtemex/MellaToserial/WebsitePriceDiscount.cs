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
    public class WebsitePriceDiscount {
        
        private EnPriceType typeField;
        
        private bool isDiscountField;
        
        private decimal roundedPriceField;
        
        public EnPriceType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        public bool IsDiscount {
            get {
                return this.isDiscountField;
            }
            set {
                this.isDiscountField = value;
            }
        }
        
        public decimal RoundedPrice {
            get {
                return this.roundedPriceField;
            }
            set {
                this.roundedPriceField = value;
            }
        }
    }
}
