namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserOrderSettings {
        
        private short firstField;
        
        private short sencondField;
        
        private short thirdField;

        public short First {
            get {
                return this.firstField;
            }
            set {
                this.firstField = value;
            }
        }
        
        public short Sencond {
            get {
                return this.sencondField;
            }
            set {
                this.sencondField = value;
            }
        }
        
        public short Third {
            get {
                return this.thirdField;
            }
            set {
                this.thirdField = value;
            }
        }
    }
}
