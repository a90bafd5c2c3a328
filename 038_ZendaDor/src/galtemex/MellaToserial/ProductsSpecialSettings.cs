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
    public class ProductsSpecialSettings {
        
        private int[] productsIdsField;
        
        private System.Guid[] productsGuidsField;
        
        private string listNameField;
        
        private int levelField;
        
        public int[] ProductsIds {
            get {
                return this.productsIdsField;
            }
            set {
                this.productsIdsField = value;
            }
        }
        
        public System.Guid[] ProductsGuids {
            get {
                return this.productsGuidsField;
            }
            set {
                this.productsGuidsField = value;
            }
        }
        
        public string ListName {
            get {
                return this.listNameField;
            }
            set {
                this.listNameField = value;
            }
        }
        
        public int Level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
            }
        }
    }
}
