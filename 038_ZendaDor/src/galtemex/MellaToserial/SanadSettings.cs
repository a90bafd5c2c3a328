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
    public class SanadSettings {
        
        private short groupLenField;
        
        private short kolLenField;
        
        private short moeinLenField;
        
        private short tafsilLenField;
        
        private bool moeinNotGroupTafsilField;
        
        private System.DateTime startMaliYearDateField;
        
        private System.DateTime endMaliYearDateField;
        
        public short GroupLen {
            get {
                return this.groupLenField;
            }
            set {
                this.groupLenField = value;
            }
        }
        
        public short KolLen {
            get {
                return this.kolLenField;
            }
            set {
                this.kolLenField = value;
            }
        }
        
        public short MoeinLen {
            get {
                return this.moeinLenField;
            }
            set {
                this.moeinLenField = value;
            }
        }
        
        public short TafsilLen {
            get {
                return this.tafsilLenField;
            }
            set {
                this.tafsilLenField = value;
            }
        }
        
        public bool MoeinNotGroupTafsil {
            get {
                return this.moeinNotGroupTafsilField;
            }
            set {
                this.moeinNotGroupTafsilField = value;
            }
        }
        
        public System.DateTime StartMaliYearDate {
            get {
                return this.startMaliYearDateField;
            }
            set {
                this.startMaliYearDateField = value;
            }
        }
        
        public System.DateTime EndMaliYearDate {
            get {
                return this.endMaliYearDateField;
            }
            set {
                this.endMaliYearDateField = value;
            }
        }
    }
}
