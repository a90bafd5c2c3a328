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
    public class TotalBarcodes {
        
        private string formatField;
        
        private string controlCharField;
        
        private double zaribRialField;
        
        private bool statusField;
        
        public string Format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }
        
        public string ControlChar {
            get {
                return this.controlCharField;
            }
            set {
                this.controlCharField = value;
            }
        }
        
        public double ZaribRial {
            get {
                return this.zaribRialField;
            }
            set {
                this.zaribRialField = value;
            }
        }
        
        public bool Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public class BarCodeSettings {
        
        private TotalBarcodes[] totalBarcodesField;
        
        private OffLineBarCodes[] offLineBarcodesField;
        
        private bool barcodeEnableNEWField;
        
        private bool barcodeAlarmIfNotDefinedField;
        
        private bool barcodeAlarmIfWithOutPriceField;
        
        public TotalBarcodes[] TotalBarcodes {
            get {
                return this.totalBarcodesField;
            }
            set {
                this.totalBarcodesField = value;
            }
        }
        
        public OffLineBarCodes[] OffLineBarcodes {
            get {
                return this.offLineBarcodesField;
            }
            set {
                this.offLineBarcodesField = value;
            }
        }
        
        public bool BarcodeEnableNEW {
            get {
                return this.barcodeEnableNEWField;
            }
            set {
                this.barcodeEnableNEWField = value;
            }
        }
        
        public bool BarcodeAlarmIfNotDefined {
            get {
                return this.barcodeAlarmIfNotDefinedField;
            }
            set {
                this.barcodeAlarmIfNotDefinedField = value;
            }
        }
        
        public bool BarcodeAlarmIfWithOutPrice {
            get {
                return this.barcodeAlarmIfWithOutPriceField;
            }
            set {
                this.barcodeAlarmIfWithOutPriceField = value;
            }
        }
    }
}
