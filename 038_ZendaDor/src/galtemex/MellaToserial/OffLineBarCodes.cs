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
    public class OffLineBarCodes {
        
        private string formatField;
        
        private string controlCharField;
        
        private double zaribRialField;
        
        private double zaribVaznField;
        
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
        
        public double ZaribVazn {
            get {
                return this.zaribVaznField;
            }
            set {
                this.zaribVaznField = value;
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
}
