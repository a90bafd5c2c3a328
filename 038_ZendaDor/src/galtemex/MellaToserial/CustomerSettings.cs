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
    public class CustomerSettings {
        
        private string homeTellField;
        
        private string workTellField;
        
        private string mob1Field;
        
        private string mob2Field;
        
        private string homeAddressField;
        
        private string workAddressField;
        
        private string faxField;
        
        private string tell1Field;
        
        private string tell2Field;
        
        private string tell3Field;
        
        private string tell4Field;
        
        private string tell5Field;
        
        private string tell6Field;
        
        private string tell7Field;
        
        private string tell8Field;
        
        private string tell9Field;
        
        private string tell10Field;
        
        private string zipField;
        
        private string descriptionField;
        
        public string HomeTell {
            get {
                return this.homeTellField;
            }
            set {
                this.homeTellField = value;
            }
        }
        
        public string WorkTell {
            get {
                return this.workTellField;
            }
            set {
                this.workTellField = value;
            }
        }
        
        public string Mob1 {
            get {
                return this.mob1Field;
            }
            set {
                this.mob1Field = value;
            }
        }
        
        public string Mob2 {
            get {
                return this.mob2Field;
            }
            set {
                this.mob2Field = value;
            }
        }
        
        public string HomeAddress {
            get {
                return this.homeAddressField;
            }
            set {
                this.homeAddressField = value;
            }
        }
        
        public string WorkAddress {
            get {
                return this.workAddressField;
            }
            set {
                this.workAddressField = value;
            }
        }
        
        public string Fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        
        public string Tell1 {
            get {
                return this.tell1Field;
            }
            set {
                this.tell1Field = value;
            }
        }
        
        public string Tell2 {
            get {
                return this.tell2Field;
            }
            set {
                this.tell2Field = value;
            }
        }
        
        public string Tell3 {
            get {
                return this.tell3Field;
            }
            set {
                this.tell3Field = value;
            }
        }
        
        public string Tell4 {
            get {
                return this.tell4Field;
            }
            set {
                this.tell4Field = value;
            }
        }
        
        public string Tell5 {
            get {
                return this.tell5Field;
            }
            set {
                this.tell5Field = value;
            }
        }
        
        public string Tell6 {
            get {
                return this.tell6Field;
            }
            set {
                this.tell6Field = value;
            }
        }
        
        public string Tell7 {
            get {
                return this.tell7Field;
            }
            set {
                this.tell7Field = value;
            }
        }
        
        public string Tell8 {
            get {
                return this.tell8Field;
            }
            set {
                this.tell8Field = value;
            }
        }
        
        public string Tell9 {
            get {
                return this.tell9Field;
            }
            set {
                this.tell9Field = value;
            }
        }
        
        public string Tell10 {
            get {
                return this.tell10Field;
            }
            set {
                this.tell10Field = value;
            }
        }
        
        public string Zip {
            get {
                return this.zipField;
            }
            set {
                this.zipField = value;
            }
        }
        
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
