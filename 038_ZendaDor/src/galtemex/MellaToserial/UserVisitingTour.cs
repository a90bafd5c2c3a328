namespace ZendaDor.galtemex.MellaToserial {
    using System.Xml.Serialization;

    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.vendor.example/")]
    public partial class UserVisitingTour {
        
        private bool isTempFactorField;

        public bool IsTempFactor {
            get {
                return this.isTempFactorField;
            }
            set {
                this.isTempFactorField = value;
            }
        }
    }
}
